/*
 * Shows one MergeCsData entry as a row: a message chosen by its merge state and a toggle that
 * mirrors and edits the entry's isMerge flag, which GetString reads when the merged file is
 * written.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MergeFormationTool
{
    public class MergeFormation_Cs_Check_ScroolItem : MonoBehaviour
    {
        [SerializeField]
        Text m_Text;
        [SerializeField]
        Toggle m_Toggle;

        [SerializeField]
        MergeCsData m_Cs_Data;

        public void SetUp(MergeCsData data)
        {
            m_Cs_Data = data;
            m_Toggle.isOn = m_Cs_Data.isMerge;

            switch (m_Cs_Data.State)
            {
                case MergeState.None:
                    m_Text.text = "[ID:" + m_Cs_Data.IdKey + "]のデータが追加されています。";
                    break;
                case MergeState.Diff:
                    m_Text.text = "[ID:" + m_Cs_Data.IdKey + "]で差分が出ています。";
                    break;
                case MergeState.Delete:
                    m_Text.text = "[ID:" + m_Cs_Data.IdKey + "]でTrunk側のデータが削除されています。";
                    break;
                case MergeState.Equal:
                    m_Text.text = "[ID:" + m_Cs_Data.IdKey + "]で変更はありませんが表示されているのはおかしい。";
                    break;
                default: break;
            }
        }

        public void OnCheckChanege(bool ison)
        {
            // Reads the toggle itself rather than the ison argument. The entry is the same object
            // held in the Cs_Check merge map, so Save writes this choice.
            m_Cs_Data.isMerge = m_Toggle.isOn;
        }

        void Start()
        {

        }

        void Update()
        {

        }
    }
}
