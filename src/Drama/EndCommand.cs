/*
 * Marker END command with an empty branch and no asset need; Parse reads nothing.
 */
namespace Drama
{

    public class EndCommand : ICommand
    {
        public string Branch { get { return string.Empty; } }
        public COMMAND CmdType { get { return COMMAND.END; } }
        public ASSET AssetRequierment { get { return ASSET.NONE; } }
        public void Parse(string[] datas)
        {
        }
    }

}
