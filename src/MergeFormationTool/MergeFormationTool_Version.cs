/*
 * Holds a serialized list of branch version names, by default trunk and five rom_ver entries,
 * returned through a getter-only property.
 */
using UnityEngine;

namespace MergeFormationTool
{
    public class MergeFormationTool_Version : ScriptableObject
    {
        [SerializeField]
        private string[] romVerions = new string[]
        {
            "trunk",
            "rom_ver109",
            "rom_ver200",
            "rom_ver210",
            "rom_ver220",
            "rom_ver230"
        };

        public string[] GetVersions
        {
            get { return this.romVerions; }
        }
    }
}
