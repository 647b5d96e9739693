/*
 * Fills one sortie target entry in a dropdown and reports its value when it becomes the selected
 * toggle in its group. Set writes the name, a localized power line and the toggle state, then
 * picks background sprites: boss takes precedence over treasure, and anything else gets the normal
 * set.
 */
using UnityEngine;
using System;

/// <summary>
/// 出撃先選択ドロップダウン項目
/// </summary>
public class EnemyListButton : MonoBehaviour {
	public UIToggle m_toggle;
	public UILabel m_name;
	public UILabel m_power;
	public GameObject m_icon;
	public UISprite m_icon_bg;
	public UISprite m_bg;
    public UISprite m_check_bg;

    private int m_value;
    private Action<int> m_value_changed;

    private string BOSS_BG = "tab_bg_06";
    private string NORMAL_BG = "tab_bg_04";
    private string TREASURE_BG = "tab_bg_08";
    private string BOSS_CHECK_BG = "tab_bg_05";
    private string NORMAL_CHECK_BG = "tab_bg_03";
    private string TREASURE_CHECK_BG = "tab_bg_07";

    private string TREASURE_ICON_BG = "gvg_box";
    private string BOSS_ICON_BG = "icon_boss";

    public void Set(string name, int power, bool is_boss,bool is_treasure , int group, int value, bool selected, Action<int> change) {
        m_name.text = name;
        m_power.text = string.Format(Localization.Get("GULID_CHAIN_SORTIE_ENEMY_POWER_LIST"), power.ToString());
        m_value = value;
        m_toggle.group = group;
        m_toggle.value = selected;
        m_value_changed = change;
        // Boss and treasure rows show the icon and set its sprite; normal rows hide the icon and
        // leave its sprite as it was.
        if (is_boss) {
            m_icon.SetActive(true);
            m_bg.spriteName = BOSS_BG;
            m_check_bg.spriteName = BOSS_CHECK_BG;
            m_icon_bg.spriteName = BOSS_ICON_BG;
        } else if (is_treasure)
        {
            m_icon.SetActive(true);
            m_bg.spriteName = TREASURE_BG;
            m_check_bg.spriteName = TREASURE_CHECK_BG;
            m_icon_bg.spriteName = TREASURE_ICON_BG;
        } else {
            m_icon.SetActive(false);
            m_bg.spriteName = NORMAL_BG;
            m_check_bg.spriteName = NORMAL_CHECK_BG;
        }

        // OnChange is registered through NGUI's EventDelegate.Add on the toggle's onChange list at
        // every Set call.
        EventDelegate.Add(m_toggle.onChange, new EventDelegate.Callback(OnChange));
    }

    void OnChange() {
        // Only a toggle turning on reports, so changing the selection within a group calls back
        // with the newly chosen entry's value.
        if (m_toggle.value) {
            if (m_value_changed != null) {
                m_value_changed(m_value);
            }
        }
    }
}
