/*
 * Parses a system message row: the text id in column 2, the alignment in column 3, then speed and
 * the tap flag from fixed columns 9 and 10. Columns 4 to 8 are not read.
 */
namespace Drama
{
    public class TalkSystemCommand : ICommand
    {
        public string Branch { get; private set; }
        public COMMAND CmdType { get { return COMMAND.TALK_SYS; } }
        public ASSET AssetRequierment { get { return ASSET.NONE; } }
        public int id_text;
        public ALIGNMENT position;
        public int id_speed;
        public bool is_need_tap;

        public void Parse(string[] datas)
        {
            Branch = datas[0];
            int index = 1;
            id_text = int.Parse(datas[++index]);
            // Enum.Parse throws on an empty or unknown alignment.
            position = (ALIGNMENT)System.Enum.Parse(typeof(ALIGNMENT), datas[++index]);

            // 余りをスキップ
            ++index;

            // 会話スピード
            string tmp = datas[9];
            // An empty speed column gives 0.
            if (string.IsNullOrEmpty(tmp))
                id_speed = 0;
            else
                id_speed = int.Parse(tmp);

            // 余りをスキップ
            ++index;

            // 汎用
            tmp = datas[10];
            // An empty column 10 means the message waits for a tap.
            if (string.IsNullOrEmpty(tmp))
                is_need_tap = true;
            else
                is_need_tap = bool.Parse(tmp);
        }
    }

}
