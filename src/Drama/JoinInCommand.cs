/*
 * Marker JOIN_IN command with an empty branch and no asset need; Parse ignores the row.
 */
namespace Drama
{

    public class JoinInCommand : ICommand
    {
        public string Branch { get { return string.Empty; } }
        public COMMAND CmdType { get { return COMMAND.JOIN_IN; } }
        public ASSET AssetRequierment { get { return ASSET.NONE; } }
        public void Parse(string[] datas)
        {
        }
    }

}
