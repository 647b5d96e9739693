/*
 * Parses a clear row whose column 3 says which character position to remove.
 */
using System;


namespace Drama
{
    public class ClearCommand : ICommand
    {
        public string Branch { get; private set; }
        public COMMAND CmdType { get { return COMMAND.CLEAR; } }
        public ASSET AssetRequierment { get { return ASSET.NONE; } }

        public CHARA_POS position;

        public void Parse(string[] datas)
        {
            Branch = datas[0];
            int index = 1;
            // Moves index from 1 to 2, so the next ++index reads column 3.
            ++index; // 使わないパラメータはスキップ

            // 消去キャラ位置
            string pos = datas[++index];
            // Empty or "-1" becomes CHARA_POS.NONE, which ClearHandler treats as clearing both
            // sides.
            if (string.IsNullOrEmpty(pos) || pos == "-1")
                position = CHARA_POS.NONE;
            else
                position = (CHARA_POS)Enum.Parse(typeof(CHARA_POS), pos);

        }
    }

}
