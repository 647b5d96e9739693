/*
 * Parses a BGM-change row, taking the branch from column 0 and the BGM name from column 2; column
 * 1 is not read.
 */
namespace Drama
{
    //BGMを変える
    public class BgmCommand : ICommand
    {
        public string Branch { get; private set; }
        public COMMAND CmdType { get { return COMMAND.BGM; } }
        public ASSET AssetRequierment { get { return ASSET.BGM; } }
        public string BgmName { get; private set; }

        public void Parse(string[] datas)
        {
            Branch = datas[0];
            int index = 1;
            BgmName = datas[++index];
            // "-1" maps to DramaDef.INVALID_BGM_ID, which is null.
            if (BgmName == "-1")
            {
                BgmName = DramaDef.INVALID_BGM_ID;
            }
        }
    }

}
