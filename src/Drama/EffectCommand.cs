/*
 * Parses an effect row: the branch in column 0, the effect resource name in column 2 and the
 * display alignment in column 3.
 */
namespace Drama
{
    public class EffectCommand : IEffectRequier
    {
        public string Branch { get; private set; }
        public COMMAND CmdType { get { return COMMAND.EFFECT; } }
        public ASSET AssetRequierment { get { return ASSET.EFFECT; } }
        // 演出リソース
        public string EffectName { get; private set; }
        // 表示位置
        public ALIGNMENT id_pos;

        public void Parse(string[] datas)
        {
            Branch = datas[0];
            int index = 1;
            EffectName = datas[++index];
            // "-1" maps to INVALID_EFFECT_ID, which is null.
            if (EffectName == "-1")
            {
                EffectName = DramaDef.INVALID_EFFECT_ID;
            }

            // Enum.Parse accepts a name or a numeric string and throws on empty text.
            id_pos = (ALIGNMENT)System.Enum.Parse(typeof(ALIGNMENT), datas[++index]);
        }
    }

}
