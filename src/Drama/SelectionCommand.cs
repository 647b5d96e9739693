/*
 * Holds the two text-choice command types. SelectionSetCommand carries one option's tag and text
 * id, and SelectionCommand carries a skippable flag and a question text id. SelectionCommand.Parse
 * fills only those two scalars and does not fill selections.
 */
namespace Drama
{
    //テキスト選択肢の分岐
    public class SelectionSetCommand : ICommand
    {
        public string Branch { get; private set; }
        public COMMAND CmdType { get { return COMMAND.SELECTION_SET; } }
        public ASSET AssetRequierment { get { return ASSET.NONE; } }
        public string tag;
        public int id_text;

        public void Parse(string[] datas)
        {
            Branch = datas[0];
            int index = 1;
            tag = datas[++index];
            // int.Parse throws when the text id column is empty.
            id_text = int.Parse(datas[++index]);
        }
    }

    public class SelectionCommand : ICommand
    {
        public string Branch { get; private set; }
        public COMMAND CmdType { get { return COMMAND.SELECTION; } }
        public ASSET AssetRequierment { get { return ASSET.NONE; } }

        public bool skippable;
        public int id_text;
        public SelectionSetCommand[] selections;

        private const int BRANCH_SETTINGS_COLUMN_COUNT = 2;
        private const int SELECTION_BEGIN_INDEX = 5;

        public void Parse(string[] datas)
        {
            Branch = datas[0];
            int index = 1;
            // bool.Parse accepts only true or false, in any case, and throws on an empty column.
            skippable = bool.Parse(datas[++index]);
            id_text = int.Parse(datas[++index]);
        }
    }

}
