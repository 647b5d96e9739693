/*
 * Marker command of type AWAKENING with no branch and no asset need; Parse ignores its row.
 */
namespace Drama
{

    public class AwakeningCommand : ICommand
    {
        public string Branch { get { return string.Empty; } }
        public COMMAND CmdType { get { return COMMAND.AWAKENING; } }
        public ASSET AssetRequierment { get { return ASSET.NONE; } }
        public void Parse(string[] datas)
        {
        }
    }

}
