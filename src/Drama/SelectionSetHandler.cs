using System.Collections;

namespace Drama
{
    /// <summary>
    /// Adds one choice to the pool that the next SELECTION shows.
    /// </summary>
    public class SelectionSetHandler : CommandHandler
    {
        public override bool NeedTapToFinishCommand
        {
            get
            {
                return false;
            }
        }

        public override IEnumerator Execute(ICommand command)
        {
            m_prop.sel_set_pool.Add((SelectionSetCommand)command);
            yield break;
        }

        // スキップ動作
        public override bool ExecuteSkip(ICommand command)
        {
            m_prop.sel_set_pool.Add((SelectionSetCommand)command);
            return true;
        }
    }
}
