/*
 * Parses an explanation row into a UI layer and a set of texture names looked up in the
 * HelpExplainTex table.
 */
using System;


namespace Drama
{
    public class ExplanationCommand : ITexturesRequier
    {
        public string Branch { get; private set; }
        public COMMAND CmdType { get { return COMMAND.EXPLANATION; } }
        public ASSET AssetRequierment { get { return ASSET.NONE; } }

        public PANEL_TYPE Layer{ get; private set; }     // UI配置レイヤー
        public string[] TexNames{ get; private set; }        // 使用テクスチャ

        public void Parse(string[] datas)
        {
            Branch = datas[0];
            int index = 1;
            string id_textures      = datas[++index];   // テクスチャID
            string layer            = datas[++index];   // レイヤー指定

            // テクスチャ名
            int explain_id_tex;
            // Column 2 may be a number or an EXPLAIN_TEXTURES name. For example, a name is
            // converted to its enum's integer value, and that integer becomes the table key.
            if(!int.TryParse(id_textures, out explain_id_tex))
            {
                EXPLAIN_TEXTURES explain_textures = (EXPLAIN_TEXTURES)Enum.Parse(typeof(EXPLAIN_TEXTURES), id_textures);
                explain_id_tex = (int)explain_textures;
            }

            // 配置レイヤー
            Layer = PANEL_TYPE.UI_DIALOG;
            // An empty layer column keeps the UI_DIALOG default.
            if (!string.IsNullOrEmpty(layer))
                Layer = (PANEL_TYPE)Enum.Parse(typeof(PANEL_TYPE), layer);
    

            HelpExplainTex data = DataTableManager.GetData<HelpExplainTex>(explain_id_tex);
            // When the table has no entry, TexNames stays null, while Layer has already been set.
            if (data == null)
                return;

            TexNames = data.names;
        }
    }

}
