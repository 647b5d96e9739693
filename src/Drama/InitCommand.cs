/*
 * Parses the INIT row, which needs a text asset named in column 2. Column 0 gives the branch and
 * column 1 is not read.
 */
namespace Drama
{

    public class InitCommand : ITextRequier
    {
        public string Branch { get; private set; }
        public COMMAND CmdType { get { return COMMAND.INIT; } }
        public ASSET AssetRequierment { get { return ASSET.TEXT; } }

        public string DramaTextName { get; private set; }

        public void Parse(string[] datas)
        {
            Branch = datas[0];
            int index = 1;
            DramaTextName = datas[++index];
        }
    }

}
