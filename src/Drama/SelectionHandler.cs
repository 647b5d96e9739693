using System.Collections;

namespace Drama
{
    /// <summary>
    /// Shows the pooled choices with the question text and waits for one; its tag opens the
    /// commands of that branch. With auto select the first choice is taken at once. Skipping takes
    /// the first choice when the selection is skippable, and stops at it otherwise.
    /// </summary>
    [System.Serializable]
    public class SelectionHandler : CommandHandler
    {
        public DramaBranchSelecter m_selecter;

        private bool m_auto_select = false;

        public override bool NeedTapToFinishCommand
        {
            get
            {
                return false;
            }
        }

        public void SetAutoSelect(bool auto_select)
        {
            m_auto_select = auto_select;
        }

        public override void Init()
        {
            m_selecter.gameObject.SetActive(false);
        }

        public override IEnumerator Execute(ICommand command)
        {
            SelectionCommand cmd = TakeSelections(command);
            SelectionSetCommand selected = null;
            if (m_auto_select)
            {
                selected = cmd.selections[0];
            }
            else
            {
                m_selecter.gameObject.SetActive(true);
                m_selecter.Set(cmd, m_prop.serif_data, (SelectionSetCommand sel) => { selected = sel; });
                while (selected == null)
                {
                    yield return null;
                }
                m_selecter.gameObject.SetActive(false);
            }

            m_prop.selected_tags.Add(selected.tag);
        }

        // スキップ動作
        public override bool ExecuteSkip(ICommand command)
        {
            if (!((SelectionCommand)command).skippable)
            {
                m_prop.fade.Begin(UnityEngine.Color.clear, 1.0f, 0.0f);
                return false;
            }

            m_prop.selected_tags.Add(TakeSelections(command).selections[0].tag);
            return true;
        }

        private SelectionCommand TakeSelections(ICommand command)
        {
            SelectionCommand cmd = (SelectionCommand)command;
            cmd.selections = m_prop.sel_set_pool.ToArray();
            m_prop.sel_set_pool.Clear();
            return cmd;
        }
    }
}
