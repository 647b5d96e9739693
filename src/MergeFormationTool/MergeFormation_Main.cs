/*
 * Connects the tool's buttons to the Cs check component: it loads when the scene starts and on
 * diff check, and saves on diff save.
 */
using System.Xml.Serialization;
using UnityEngine;

namespace MergeFormationTool
{
    public class MergeFormation_Main : MonoBehaviour
    {
		#region Wing
		#endregion

        private void Start()
        {
            m_cs_check.Load();
        }

        public void OnClicked_Merge()
        {
        }

        public void OnClicked_DiffCheck()
        {
            m_cs_check.Load();
        }

        /// <summary>
        /// 差分保存
        /// </summary>
        public void OnClicked_DiffSave()
        {
            m_cs_check.Save();
        }

        [SerializeField]
        private MergeFormation_Context context;

		/// <summary>
		/// Assigned in the inspector; Start calls Load on it right away.
		/// </summary>
		public MergeFormation_Cs_Check m_cs_check;
    }
}
