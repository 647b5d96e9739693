/*
 * Parses a scene-change row, keeping column 2 as the scene name; SceneChangeHandler later turns it
 * into a Scene value with Enum.Parse.
 */
namespace Drama
{
    public class SceneChangeCommand : ICommand
    {
        public string Branch { get; private set; }
        public COMMAND CmdType { get { return COMMAND.SCENE_CHANGE; } }
        public ASSET AssetRequierment { get { return ASSET.NONE; } }

        public string scene_name;

        public void Parse(string[] datas)
        {
            Branch = datas[0];
            int index = 1;
            // ●シーン
            scene_name = datas[++index];
        }
    }

}
