/*
 * Parses a narration row holding only a text id in column 2; int.Parse throws if that column is
 * empty.
 */
namespace Drama
{
    public class NarrationCommand : ICommand
    {
        public string Branch { get; private set; }
        public COMMAND CmdType { get { return COMMAND.NARRATION; } }
        public ASSET AssetRequierment { get { return ASSET.NONE; } }

        public int id_text;

        public void Parse(string[] datas)
        {
            Branch = datas[0];
            int index = 1;
            id_text = int.Parse(datas[++index]);
        }
    }

}
