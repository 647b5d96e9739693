/*
 * Parses a fade row into a direction, a colour and a duration in milliseconds.
 */
using UnityEngine;

namespace Drama
{

    public class FadeCommand : ICommand
    {
        public string Branch { get; private set; }
        public COMMAND CmdType { get { return COMMAND.FADE; } }
        public ASSET AssetRequierment { get { return ASSET.NONE; } }

        public FADE direction;
        public Color color;
        public int millisec;

        public void Parse(string[] datas)
        {
            Branch = datas[0];
            int index = 1;
            // ●フェード方向
            direction = (FADE)System.Enum.Parse(typeof(FADE), datas[++index]);
            // ●色
            COLOR col = (COLOR)System.Enum.Parse(typeof(COLOR), datas[++index]);
            // The COLOR value is split as 0xRRGGBB. For example, 0x336699 gives r=0x33;
            // subtracting 0x330000 leaves 0x6699, giving g=0x66 and b=0x99.
            uint ucol = (uint)col;
            // 色を分割
            uint r = ucol >> 16;
            ucol -= (r << 16);
            uint g = ucol >> 8;
            ucol -= (g << 8);
            uint b = ucol;
            // Each channel is divided by 255 to reach Unity's 0 to 1 range, and the three-argument
            // constructor sets alpha to 1.
            color = new Color((float)r / 255.0f, (float)g / 255.0f, (float)b / 255.0f);
            // ●フェード時間
            string tmp = datas[++index];
            // An empty duration column defaults to 500 ms.
            if (string.IsNullOrEmpty(tmp))
            {
                millisec = 500;
            }
            else
            {
                millisec = int.Parse(tmp);
            }
        }
    }
}
