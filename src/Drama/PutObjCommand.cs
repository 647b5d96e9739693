/*
 * Parses an object texture row. Column 2 names the texture, and "-1" maps it to INVALID_OBJ_ID,
 * which is null.
 */
namespace Drama
{
    public class PutObjCommand : ITextureObjectRequier
    {
        public string Branch { get; private set; }
        public COMMAND CmdType { get { return COMMAND.PUT_OBJ; } }
        public ASSET AssetRequierment { get { return ASSET.TEX_OBJ; } }
        public string TexName { get; private set; }

        public void Parse(string[] datas)
        {
            Branch = datas[0];
            int index = 1;
            TexName = datas[++index];
            if (TexName == "-1")
            {
                TexName = DramaDef.INVALID_OBJ_ID;
            }
        }
    }

}
