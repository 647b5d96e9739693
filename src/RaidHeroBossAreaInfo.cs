/*
 * Shows a tagged text line of raid-hero boss icons on a background sized to fit the content. The
 * object stays hidden until Setup finds the player at or above the required level and the icon
 * names are non-empty.
 */
using UnityEngine;

public class RaidHeroBossAreaInfo : MonoBehaviour
{
    /// <summary>
    /// 画像のサイズ
    /// </summary>
    private const int IconWidth = 32;
    /// <summary>
    /// 画像間のスペースの合計値
    /// </summary>
    private const int IconSpaceWidth = 4;
    /// <summary>
    /// 半角文字のサイズ（「。」は半角文字なのか少し大きいので、別途調整して代用）
    /// </summary>
    private const int CharaWidth = 16;

    [SerializeField] private UICustomLabel m_info;
    [SerializeField] private UISprite m_bg;

    private void Awake()
    {
        m_info.SetTagText(string.Empty);
        gameObject.SetActive(false);
    }

    public void Setup()
    {
        // Below the required level, the object stays hidden as set in Awake.
        if(UserDataManager.Param.level < Raid.Util.GetRaidHeroRequireLevel()) return;

        string[] icon_names = Raid.Util.GetRaidHeroBossIconNames(IconWidth);
        if(icon_names != null)
        {
            int width = 0;
            string names = string.Empty;

            foreach(var name in icon_names)
            {
                names += name;
                // The width grows by one icon width for each name, even an empty one.
                width += IconWidth;
            }

            if(string.IsNullOrEmpty(names) == false)
            {
                string str = Localization.Get("RAID_AREA_INFO");

                m_info.SetTagText(string.Format(str, names));

                // 「。」は少し大きく反映されるので、サイズを補正
                int len = str.Replace("{0}", string.Empty).Length + 1;

                // For example, three icons and a format string "AB{0}C" give len 3 + 1 = 4, so the
                // width is 96 + 64 + 12 = 172.
                m_bg.width = width + (len * CharaWidth) + (icon_names.Length * IconSpaceWidth);
                gameObject.SetActive(true);
            }
        }
    }
}
