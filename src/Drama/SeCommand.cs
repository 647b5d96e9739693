/*
 * Parses a sound-effect row. Column 2 gives the effect name, and "-1" becomes the string "NONE"
 * rather than null as in the background and BGM rows.
 */
namespace Drama
{
    public class SeCommand : ICommand
    {
        public string Branch { get; private set; }
        public COMMAND CmdType { get { return COMMAND.SE; } }
        public ASSET AssetRequierment { get { return ASSET.NONE; } }
        public string SeName { get; private set; }

        public void Parse(string[] datas)
        {
            Branch = datas[0];
            int index = 1;
            string tmp = datas[++index];
            if (tmp == "-1")
            {
                SeName = "NONE";
            }
            else
            {
                SeName = tmp;
            }
        }
    }

}
