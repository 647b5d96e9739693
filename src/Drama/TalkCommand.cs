/*
 * Parses a character talk row into text, texture index, balloon, motion, voice, font size, speed
 * and tap settings, and requires both voice and character texture assets. Most columns are read
 * through a running index, but speed and the tap flag come from fixed columns 9 and 10.
 */
namespace Drama
{
    public class TalkCommand : IVoiceRequier, ITextureCharaRequier
    {
        public string Branch { get; private set; }
        public COMMAND CmdType { get { return COMMAND.TALK; } }
        public ASSET AssetRequierment { get { return (ASSET.VOICE | ASSET.TEX_CHARA); } }

        public int id_text;
        public int index_tex;
        public BALLOON_TYPE balloon;
        public CHARA_MOVEMENT tween;
        public int id_voice;
        public int id_font_size;
        public int id_speed;
        public bool is_need_tap;

        public int IdCharacter { get; private set; }
        public int IdVoice { get; private set; }

        public void Parse(string[] datas)
        {
            Branch = datas[0];
            string tmp = string.Empty;
            int index = 1;
            // Columns 2 and 3, the character and text ids, must be numeric; the later columns
            // mostly fall back to defaults when empty.
            IdCharacter = int.Parse(datas[++index]);

            // 主人公置き換え判定
            if (SingletonBase<DramaDataManager>.Instance.EnteringHero != null)
            {
                // Whenever EnteringHero is set, Replace's result overrides the id read from column
                // 2.
                IdCharacter = SingletonBase<DramaDataManager>.Instance.EnteringHero.Replace(IdCharacter);
            }

            id_text = int.Parse(datas[++index]);

            // テキストのインデックス
            tmp = datas[++index];
            if (string.IsNullOrEmpty(tmp))
                index_tex = 0;
            else
                index_tex = int.Parse(tmp);

            // バルーンの種類
            tmp = datas[++index];
            if (string.IsNullOrEmpty(tmp))
                balloon = BALLOON_TYPE.NORMAL;
            else
                balloon = (BALLOON_TYPE)System.Enum.Parse(typeof(BALLOON_TYPE), tmp);

            // キャラクターの動き
            tmp = datas[++index];
            if (string.IsNullOrEmpty(tmp))
                tween = CHARA_MOVEMENT.NONE;
            else
                tween = (CHARA_MOVEMENT)System.Enum.Parse(typeof(CHARA_MOVEMENT), tmp);

            // ボイスのインデックス
            tmp = datas[++index];
            // An empty column or CANCEL_PARAM ("-1") gives INVALID_VOICE_ID.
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
            // After font size in column 8 and the skip, index is 9, so the value read from
            // datas[9] is the column the index would reach. Speed defaults to 0 when empty.
            if (string.IsNullOrEmpty(tmp))
                id_speed = 0;
            else
                id_speed = int.Parse(tmp);

            // 余りをスキップ
            ++index;

            // 汎用
            tmp = datas[10];
            // An empty column 10 means the line waits for a tap; otherwise bool.Parse decides.
            if (string.IsNullOrEmpty(tmp))
                is_need_tap = true;
            else
                is_need_tap = bool.Parse(tmp);
        }
    }

}
