/*
 * Parses a background-change row. Column 0 is the branch, column 1 is not read, column 2 is the
 * background resource name and column 3 says whether to fade.
 */
namespace Drama
{
    public class BgCommand : IBgRequier
    {
        public string Branch { get; private set; }
        public COMMAND CmdType { get { return COMMAND.BG; } }
        public ASSET AssetRequierment { get { return ASSET.BG; } }
        // 背景画像リソース名
        public string BgName { get; private set; }
        // 背景の切り替わり時にフェードアウトするか
        public bool do_fade = true;

        public void Parse(string[] datas)
        {
            Branch = datas[0];
            int index = 1;
            BgName = datas[++index];
            // "-1" means no background and maps to DramaDef.INVALID_BG_ID, which is null.
            if (BgName == "-1")
            {
                BgName = DramaDef.INVALID_BG_ID;
            }

            string tmp = datas[++index];
            // An empty fade column defaults to fading; any other text must suit bool.Parse or it
            // throws.
            if (tmp == string.Empty)
            {
                do_fade = true;
            }
            else
            {
                do_fade = bool.Parse(tmp);
            }
        }
    }

}
