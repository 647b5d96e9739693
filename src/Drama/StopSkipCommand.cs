/*
 * STOP_SKIP marker that needs no asset; Parse keeps only the branch from column 0.
 */
namespace Drama
{

    public class StopSkipCommand : ICommand
    {
        public string Branch { get; private set; }
        public COMMAND CmdType { get { return COMMAND.STOP_SKIP; } }
        public ASSET AssetRequierment { get { return ASSET.NONE; } }

        public void Parse(string[] datas)
        {
            Branch = datas[0];
        }
    }

}
