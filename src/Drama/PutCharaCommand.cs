/*
 * Parses a row that places a character texture. It reads the character id from column 2 and swaps
 * it when a hero is entering. It then reads position, texture index, balloon flag and movement
 * from columns 3 to 6.
 */
namespace Drama
{
    public class PutCharaCommand : ITextureCharaRequier
    {
        public string Branch { get; private set; }
        public COMMAND CmdType { get { return COMMAND.PUT_CHARA; } }
        public ASSET AssetRequierment { get { return ASSET.TEX_CHARA; } }

        public CHARA_POS position;
        public int index_tex;
        public bool deactivate_baloon;
        public CHARA_MOVEMENT movement;

        public int IdCharacter { get; private set; }

        public void Parse(string[] datas)
        {
            Branch = datas[0];
            int index = 1;
            IdCharacter = int.Parse(datas[++index]);

            // 主人公置き換え判定
            if (SingletonBase<DramaDataManager>.Instance.EnteringHero != null)
            {
                // Whenever EnteringHero is set, Replace's result overrides the id read from column
                // 2.
                IdCharacter = SingletonBase<DramaDataManager>.Instance.EnteringHero.Replace(IdCharacter);
            }


            string tmp = datas[++index];
            // "-1" means no position; any other text must be a CHARA_POS name or number.
            if (tmp == "-1")
                position = CHARA_POS.NONE;
            else
                position = (CHARA_POS)System.Enum.Parse(typeof(CHARA_POS), tmp);

            // int.Parse requires the texture index column to be filled.
            index_tex = int.Parse(datas[++index]);

            tmp = datas[++index];
            // Only "-1" turns the balloon off; an empty or any other value leaves it on.
            if (tmp == "-1")
                deactivate_baloon = true;
            else
                deactivate_baloon = false;

            tmp = datas[++index];
            // Only an exactly empty string gives no movement; any other text goes to Enum.Parse.
            if (tmp == string.Empty)
                movement = CHARA_MOVEMENT.NONE;
            else
                movement = (CHARA_MOVEMENT)System.Enum.Parse(typeof(CHARA_MOVEMENT), tmp);
        }
    }

}
