/*
 * Parses a tutorial row. Column 2 is passed on as the tutorial parameter, and column 3 decides
 * whether drama touch is turned off, defaulting to true when empty.
 */
namespace Drama
{
    public class TutorialCommand : ICommand
    {
        public string Branch { get; private set; }
        public COMMAND CmdType { get { return COMMAND.TUTORIAL; } }
        public ASSET AssetRequierment { get { return ASSET.NONE; } }

        public string param;
        public bool enable_touch;

        public void Parse(string[] datas)
        {
            Branch = datas[0];
            int index = 1;
            // タグ
            param = datas[++index];
            // タッチ無効化
            string tmp = datas[++index];
            // When true, TutorialHandler turns drama touch off after starting the tutorial.
            if (string.IsNullOrEmpty(tmp))
                enable_touch = true;
            else
                enable_touch = bool.Parse(tmp);

        }
    }

}
