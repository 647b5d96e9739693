/*
 * Marker LOG_CLEAR command with an empty branch and no asset need; Parse reads nothing.
 */
namespace Drama
{
    public class LogClearCommand : ICommand
    {
        public string Branch { get { return string.Empty; } }
        public COMMAND CmdType { get { return COMMAND.LOG_CLEAR; } }
        public ASSET AssetRequierment { get { return ASSET.NONE; } }
        public void Parse(string[] datas)
        {
        }
    }
}
