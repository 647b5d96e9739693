/*
 * Fills one row of the GvG member list from a member record. The row shows the name, the treasure
 * points, the crush and intercept counts as icon-tagged text, a highlight frame for the logged-in
 * player, the remaining attack count and a hero icon. The hero icon is created on first use and
 * reused on later Setup calls, which matters because GvGMemberList reuses cells when it refreshes
 * the list.
 */
using UnityEngine;

/// <summary>
/// GVGメンバー情報表示セル.
/// </summary>
public class GvGMemberListCell : MonoBehaviour
{
    [SerializeField]
    private UILabel m_player_name;
    [SerializeField]
    private Transform m_iocn_node;
    [SerializeField]
    private UICustomLabel m_attack_count;
    [SerializeField]
    private UICustomLabel m_crush_count;
    [SerializeField]
    private UICustomLabel m_intersept_count;
    [SerializeField]
    private UICustomLabel m_treasure_point;
    [SerializeField]
    private UISprite m_bg;
    [SerializeField]
    private GameObject m_player_frame;
    [SerializeField]
    private UILabel m_player_label;

    private HeroIcon m_icon;

    /// <summary>
    /// Called again with a different member when the list reuses this cell, so every field is
    /// overwritten here.
    /// </summary>
    public void Setup(SvGvgMember member)
    {
        m_player_name.text = member.name;
        // The <icon=...> prefix is tag markup passed to SetTagText on the custom label, placing an
        // icon before the number.
        m_treasure_point.SetTagText("<icon=font_gvg_box_icon_24>" + member.get_point.ToString());
        m_crush_count.SetTagText("<icon=font_offense_icon_24>" + member.crush_count.ToString());
        m_intersept_count.SetTagText("<icon=font_defense_icon_24>" + member.intercept_count.ToString());

		SetPlayerFrame(member.user_id);
        SetAttackCount(member.stamina_crnt);
        SetHeroIcon(member);
    }
    
    private void SetPlayerFrame(int user_id)
    {
        // The frame is on only for the logged-in user's row. This also turns it off when a reused
        // cell shows someone else.
        m_player_frame.SetActive(user_id == UserDataManager.UserID);
        m_player_label.text = Localization.Get("GVG_LOG_PLAYER");
    }

    /// <summary>
    /// A positive count fills the localized format with the number. Zero or a negative value shows
    /// the separate zero text instead.
    /// </summary>
    private void SetAttackCount(int count)
    {
        if (count > 0)
        {
            m_attack_count.SetTagText(string.Format(Localization.Get("GVG_MEMBER_LIST_ATTACK_COUNT"), count));
        }
        else
        {
            m_attack_count.SetTagText(Localization.Get("GVG_MEMBER_LIST_ATTACK_COUNT_ZERO"));
        }
    }

    /// <summary>
    /// Creates the icon once, parented under the icon node at zero offset and unit scale, with its
    /// depth set against the background sprite.
    /// </summary>
    private void SetHeroIcon(SvGvgMember member)
    {
        if (m_icon == null)
        {
            m_icon = HeroIcon.Create();
            m_icon.transform.parent = m_iocn_node.transform;
            m_icon.transform.localPosition = Vector3.zero;
            m_icon.transform.localScale = Vector3.one;

            m_icon.SetDepth(m_bg);
        }

        // Heroes missing from the base data's hero list get a cleared icon instead of guild hero
        // details. The awakening flag is true only when the type equals
        // HeroAwakeningTypeDef.Awakening.
        if (BaseDataManager.GetBaseData().heroList.ContainsKey(member.hero_id))
        {
            m_icon.SetHeroGuild(
                        member.hero_id,
                        member.hero_level,
                        member.hero_rarity,
                        member.hero_job_level,
                        (member.hero_awakening_type == (int)HeroAwakeningTypeDef.Awakening),
                        member.roll_status,
                        0, /*greyness*/
                        0, /*intervaltime*/
                        false);
        }
        else
        {
            m_icon.SetHero(null,false,0,0,0,false);
        }
    }
}
