/*
 * One member row. Setup shows the member's name and level and keeps the data, and a tap on the
 * row's button opens that member's profile window.
 */
using UnityEngine;

public class DojoMemberListCell : MonoBehaviour
{
    [SerializeField]
    private UIEventListener m_button;
    [SerializeField]
    private UILabel m_member_name;
    [SerializeField]
    private Transform m_hero_icon_root;
    [SerializeField]
    private UILabel m_pl_level;
    [SerializeField]
    private UILabel m_login_time;

    private SvDojoMember m_member_data;
   
    private void Awake()
    {
        // The button is wired in Awake, so the handler is in place before Setup supplies the
        // member.
        m_button.onClick = OnProfile;
    }

    public void Setup(SvDojoMember member)
    {
        m_member_data = member;
        m_member_name.text = member.user_name;
        m_pl_level.text = string.Format(Localization.Get("GUILD_PROFILE_LEVEL"), member.user_level);
    }

    private void OnProfile(GameObject go)
    {
        DojoMemberProfileWindow.CreateAndOpen(m_member_data, null);
    }
}
