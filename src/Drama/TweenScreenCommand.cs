/*
 * Parses a screen movement row; column 2 must be a SCREEN_MOVEMENT name or number, or Enum.Parse
 * throws.
 */
namespace Drama
{
    public class TweenScreenCommand : ICommand
    {
        public string Branch { get; private set; }
        public COMMAND CmdType { get { return COMMAND.TWEEN_SCREEN; } }
        public ASSET AssetRequierment { get { return ASSET.NONE; } }

        public SCREEN_MOVEMENT id_tween;

        public void Parse(string[] datas)
        {
            Branch = datas[0];
            int index = 1;
            id_tween = (SCREEN_MOVEMENT)System.Enum.Parse(typeof(SCREEN_MOVEMENT), datas[++index]);
        }
    }

}
