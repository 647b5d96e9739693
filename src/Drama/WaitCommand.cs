/*
 * Parses a wait row; column 2 holds the wait length in milliseconds and must be an integer.
 */
namespace Drama
{

    public class WaitCommand : ICommand
    {
        public string Branch { get; private set; }
        public COMMAND CmdType { get { return COMMAND.WAIT; } }
        public ASSET AssetRequierment { get { return ASSET.NONE; } }

        public int millisec;

        public void Parse(string[] datas)
        {
            Branch = datas[0];
            int index = 1;
            millisec = int.Parse(datas[++index]);
        }
    }

}
