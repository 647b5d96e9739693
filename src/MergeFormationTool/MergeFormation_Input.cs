/*
 * Holds the user's choice of source path: either a ROM version picked from a dropdown, resolved
 * through the context's trunk or branch path, or a typed free path. Setup fills the dropdown from
 * the context's version list and must run before Path is read in dropdown mode, since
 * GetRomVerPath uses the stored options and context. The UI callbacks update the index, free path
 * and mode, and Path picks between them on each read.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MergeFormationTool
{
    public class MergeFormation_Input : MonoBehaviour
    {
        #region Wing
        #endregion

        public string Path
        {
            get
            {
                return freeMode ? freePath : GetRomVerPath();
            }
        }

        public void Setup(MergeFormation_Context context)
        {
            this.context = context;

            //----------------
            // ドロップダウン変更
            //----------------
            options = new List<Dropdown.OptionData>();
            for (int i = 0; i < context.RomVersions.Length; i++)
            {
                options.Add(new Dropdown.OptionData()
                {
                    text = context.RomVersions[i]
                });
            }

            dropDown.options.Clear();
            dropDown.options.AddRange(options);
            dropDown.value = selcted_rom_index;
            // selcted_rom_index comes from the inspector and must lie within RomVersions, or
            // indexing options throws.
            dropDown.captionText.text = options[selcted_rom_index].text;

            //--------------
            // モード初期化
            //--------------
            freeMode = false;
        }

        public void OnChanged_FreePath(string path)
        {
            freePath = path;
        }

        public void OnChanged_DropDown(int index)
        {
            selcted_rom_index = index;
        }

        public void OnChanged_FreeMode(bool enable)
        {
            // フリーモード切替
            freeMode = enable;
            
            // modeRoots needs at least two entries: element 0 is shown in dropdown mode, element 1
            // in free mode.
            modeRoots[0].SetActive(!freeMode);
            modeRoots[1].SetActive(freeMode);
        }

        private string GetRomVerPath()
        {
            var ver = options[selcted_rom_index].text;
            // Any version containing "trunk" maps to TrunkPath; otherwise BranchPath is a format
            // string, e.g. "branches/{0}" with "1.2" gives "branches/1.2".
            if (ver.Contains("trunk"))
            {
                return context.TrunkPath;
            }
            else
            {
                return string.Format(context.BranchPath,ver);
            }            
        }

        [SerializeField]
        private GameObject[] modeRoots;

        [SerializeField]
        private int selcted_rom_index;

        [SerializeField]
        private Dropdown dropDown;

        private MergeFormation_Context context;

        private List<Dropdown.OptionData> options;
    
        private bool freeMode;
        /// <summary>
        /// Stays null until OnChanged_FreePath runs, so Path returns null in free mode before any
        /// input.
        /// </summary>
        private string freePath;
    }
}
