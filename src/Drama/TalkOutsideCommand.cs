/*
 * Parses a talk row spoken from outside the character slots. It uses TalkCommand's column layout
 * but skips the texture index column 4 and the movement column 6, and requires no asset.
 */
namespace Drama
{
    public class TalkOutsideCommand : IVoiceRequier
    {
        public string Branch { get; private set; }
        public COMMAND CmdType { get { return COMMAND.TALK_OUT; } }
        public ASSET AssetRequierment { get { return ASSET.NONE; } }

        public int id_text;
        public BALLOON_TYPE balloon;
        public int id_voice;
        public int id_font_size;
        public int id_speed;
        public bool is_need_tap;

        // 汎用
        public int IdCharacter { get; private set; }
        public int IdVoice { get; private set; }

        public void Parse(string[] datas)
        {
            Branch = datas[0];
            string tmp = string.Empty;
            int index = 1;
            // インデックス
            tmp = datas[++index];
            // Unlike TalkCommand, an empty character column is allowed and gives 0. The id is also
            // not replaced for an entering hero.
            if (string.IsNullOrEmpty(tmp))
                IdCharacter = 0;
            else
                IdCharacter = int.Parse(tmp);

            tmp = datas[++index];
            // An empty text column gives INVALID_TEXT_ID, which is -1.
            if (string.IsNullOrEmpty(tmp))
                id_text = DramaDef.INVALID_TEXT_ID;
            else
                id_text = int.Parse(tmp);

            // 余りをスキップ
            ++index;

            // バルーンの種類
            tmp = datas[++index];
            // Column 5; an empty value gives a normal balloon.
            if (string.IsNullOrEmpty(tmp))
                balloon = BALLOON_TYPE.NORMAL;
            else
                balloon = (BALLOON_TYPE)System.Enum.Parse(typeof(BALLOON_TYPE), tmp);

            // 余りをスキップ
            ++index;

            // ボイスのインデックス
            tmp = datas[++index];
            // Column 7; an empty value or CANCEL_PARAM ("-1") gives INVALID_VOICE_ID.
            if (string.IsNullOrEmpty(tmp) || tmp == DramaDef.CANCEL_PARAM)
                IdVoice = DramaDef.INVALID_VOICE_ID;
            else
                IdVoice = int.Parse(tmp);

            // フォントサイズ
            tmp = datas[++index];
            if (string.IsNullOrEmpty(tmp))
                id_font_size = 0;
            else
                id_font_size = int.Parse(tmp);

            // 余りをスキップ
            ++index;

            // 会話スピード
            tmp = datas[9];
            // Index reaches 9 here as in TalkCommand, so speed comes from column 9 and defaults to
            // 0 when empty.
            if (string.IsNullOrEmpty(tmp))
                id_speed = 0;
            else
                id_speed = int.Parse(tmp);

            // 余りをスキップ
            ++index;

            // 汎用
            tmp = datas[10];
            // An empty column 10 means the line waits for a tap.
            if (string.IsNullOrEmpty(tmp))
                is_need_tap = true;
            else
                is_need_tap = bool.Parse(tmp);
        }
    }

}
