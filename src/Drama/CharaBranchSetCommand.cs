/*
 * Parses one character-choice branch entry: the branch from column 0, then tag, personal_id and
 * type from columns 2, 3 and 4.
 */
namespace Drama
{
    //キャラクター選択肢の分岐
    public class CharaBranchSetCommand : ICommand
    {
        public string Branch { get; private set; }
        public COMMAND CmdType { get { return COMMAND.CHARA_BRANCH_SET; } }
        public ASSET AssetRequierment { get { return ASSET.NONE; } }
        public string tag;
        public int personal_id;
        public CHARA_BRANCH type;

        //デシリアライズの処理
        public void Parse(string[] datas)
        {
            Branch = datas[0];
            int index = 1;
            tag = datas[++index];
            // int.Parse and Enum.Parse throw on empty or unknown text, so columns 3 and 4 must be
            // filled.
            personal_id = int.Parse(datas[++index]);
            type = (CHARA_BRANCH)System.Enum.Parse(typeof(CHARA_BRANCH), datas[++index]);
        }
    }

}
