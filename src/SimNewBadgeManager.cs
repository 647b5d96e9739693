/*
 * Keeps the main screen's badge icons in step with the badge state held by UserDataManager. Each
 * badge kind is one bit. Apply takes a mask and refreshes only the icons for the bits that are
 * set, folding the mail and friend results into the tab badge and the PvP and guild assist results
 * into the battle button badge. Start refreshes everything once. InvalidateBadge hands a mask to
 * UserDataManager and redraws those icons. Update polls NewBadgeFlags every frame and redraws all
 * badges except the friend one when the flags change.
 */
using UnityEngine;

public class SimNewBadgeManager : SingletonBase<SimNewBadgeManager>
{
	/// <summary>
	/// Each constant is a single bit, so badges combine with | and are tested with &amp;.
	/// </summary>
	private const int BADGE_MAILBOX = 1;
	private const int BADGE_PVP = 2;
	private const int BADGE_GOAL_MISSION = 4;
	private const int BADGE_AWAKE_MISSION = 8;
	private const int BADGE_FRIEND = 16;
	private const int BADGE_SHOP = 32;
	private const int BADGE_GUILD_ASSIST = 64;
	private const int BADGE_GUILD_CHAT = 128;
	private const int BADGE_GUILD_OTHER = 256;
	private const int BADGE_NEW_GOAL_MISSION = 512;
	private const int BADGE_NEW_MISSION = 1024;
	private const int BADGE_GUILD_CHALLENGE = 2048;
	private const int BADGE_GUILD_GACHA = 4096;
	private const int BADGE_NEW_AWAKE_MISSION = 8192;
	/// <summary>
	/// Sets the low 16 bits. This covers every defined badge, and the unused bits fall to the
	/// default case in Apply.
	/// </summary>
	private const int BADGE_ALL = 65535;

	#region @[SerializeField]

	[SerializeField]
	GameObject m_misison_badge;

	[SerializeField]
	GameObject m_misison_new_badge;

	[SerializeField]
	GameObject m_shop_badge;

	[SerializeField]
	GameObject m_mail_badge;

    [SerializeField]
    GameObject m_battle_btn_badge;

	[SerializeField]
	GameObject m_guild_btn_badge;

	[SerializeField]
	GameObject m_guild_btn_new_badge;

	[SerializeField]
	UIEventListener m_mail_button;
	[SerializeField]
	TweenPosition m_mail_tween;

	[SerializeField]
	GameObject m_tab_badge;

	[SerializeField]
	GameObject m_tab_friend_badge;

	[SerializeField]
	GameObject m_tab_mail_badge;
	#endregion

	/// <summary>
	/// Last NewBadgeFlags value seen, so Update redraws only when the flags change.
	/// </summary>
	int pre_new_flags;

	void Start()
	{
        if(m_mail_button)
        {
			m_mail_button.onClick = OnClickMailBoxButton;
        }

        if(m_shop_badge)
		{
			m_shop_badge.SetActive(false);
		}

		Apply(BADGE_ALL);
		// The snapshot is taken after the full refresh, so the first Update redraws nothing unless
		// the flags change in between.
		pre_new_flags = UserDataManager.NewBadgeFlags;
	}

	void OnCloseCpShop()
	{
	}

	/// <summary>
	/// The argument is a mask of BADGE_ constants. After UserDataManager.InvalidateBadge, only the
	/// matching icons are redrawn, right away.
	/// </summary>
	public void InvalidateBadge(int gm_def_badge)
	{
		UserDataManager.InvalidateBadge(gm_def_badge);
		Apply(gm_def_badge);
	}

	void Update()
	{
		if(UserDataManager.NewBadgeFlags != pre_new_flags)
		{
			// The friend badge is built from the friend list rather than from the flags, so flag
			// changes leave it out; the mask is 65535 minus 16, or 65519.
			Apply(BADGE_ALL & ~BADGE_FRIEND);
		}
		pre_new_flags = UserDataManager.NewBadgeFlags;
	}

	void Apply(int gm_def_badge)
	{
		// These collect results across the loop, and they are written out only after it and only
		// when the mask holds one of their source bits. Apply(BADGE_SHOP) therefore leaves the tab
		// and battle badges unchanged.
		bool tab_badge = false;
        bool battle_badge = false;
		// Walks the bits from low to high, stopping once mask passes gm_def_badge. Example:
		// 4+16=20 visits masks 1, 2, 4, 8 and 16. Bits that are not set give flag 0 and fall to
		// default. The plain mission and guild badges read the NEW flags directly, so they defer
		// to their NEW variants whatever the order.
		for(int mask=1; mask <= gm_def_badge; mask <<= 1) {
			int flag = gm_def_badge&mask;
            switch (flag)
            {
            // Any of the three NEW mission bits recomputes the icon from all three. When it shows,
            // the plain mission icon is hidden so both never appear together.
            case BADGE_NEW_MISSION:
            case BADGE_NEW_GOAL_MISSION:
            case BADGE_NEW_AWAKE_MISSION:
                if (m_misison_new_badge)
                {
                    bool badge_flg = UserDataManager.IsBadgeValid(BADGE_NEW_MISSION);
                    badge_flg |= UserDataManager.IsBadgeValid(BADGE_NEW_GOAL_MISSION);
                    badge_flg |= UserDataManager.IsBadgeValid(BADGE_NEW_AWAKE_MISSION);
                    m_misison_new_badge.SetActive(badge_flg);
                    if (badge_flg) {
                            m_misison_badge.SetActive(false);
                    }
                }
                break;
            // Example: goal mission valid and NEW_MISSION valid hides the plain icon; goal mission
            // valid with no NEW flag shows it.
            case BADGE_GOAL_MISSION:
            case BADGE_AWAKE_MISSION:
                if (m_misison_badge)
                {
                    var badge_flg = UserDataManager.IsBadgeValid(BADGE_GOAL_MISSION);
                    badge_flg |= UserDataManager.IsBadgeValid(BADGE_AWAKE_MISSION);
                    if (badge_flg && m_misison_new_badge && (UserDataManager.IsBadgeValid(BADGE_NEW_MISSION) || UserDataManager.IsBadgeValid(BADGE_NEW_GOAL_MISSION) || UserDataManager.IsBadgeValid(BADGE_NEW_AWAKE_MISSION)))//NEWのほうとバッティングしそうだったら非表示
                    {
                        m_misison_badge.SetActive(false);
                    }
                    else
                    {
                        m_misison_badge.SetActive(badge_flg);
                    }
                }
                break;
            // The mail icon and its tween follow the flag, playing forward when the badge is valid
            // and in reverse otherwise. m_mail_tween is used whenever m_mail_badge is assigned.
            case BADGE_MAILBOX:
				{
					bool b = UserDataManager.IsBadgeValid(BADGE_MAILBOX);

                    if (m_mail_badge)
                    {
                        m_mail_badge.SetActive(b);
                        if (b)
                        {
                            m_mail_tween.PlayForward();
                        }
                        else
                        {
                            m_mail_tween.PlayReverse();
                        }
                    }

                    if (m_tab_mail_badge)
                    {
                        m_tab_mail_badge.SetActive(b);
                    }

					tab_badge |= b;
				}
				break;
			// PvP has no icon of its own. It counts toward the battle button only while the PvP
			// feature is enabled.
			case BADGE_PVP:
				{
					bool b = UserDataManager.IsBadgeValid(BADGE_PVP);
                    bool enabled = GameFunction.IsEnabled(GameFunction.EnableType.PVP);
                    if (enabled)
                    {
                        battle_badge |= b;
                    }
                }
				break;
			case BADGE_GUILD_ASSIST:
				{
					bool b = UserDataManager.IsBadgeValid(BADGE_GUILD_ASSIST);
					bool enabled = GameFunction.IsEnabled(GameFunction.EnableType.GA);
					if(enabled)
					{
						battle_badge |= b;
					}
				}
				break;
			// The friend badge shows if any friend has is_new equal to 1, and the scan stops at
			// the first match. It feeds the tab badge only when its icon is assigned.
			case BADGE_FRIEND:
                if (m_tab_friend_badge)
                {
                    bool b = false;
                    foreach (var item in UserDataManager.Friends.Values)
                    {
                        if (item.is_new == 1)
                        {
                            b = true;
                            break;
                        }
                    }
                    m_tab_friend_badge.SetActive(b);
                    tab_badge |= b;
                }
				break;
			case BADGE_SHOP:
                if (m_shop_badge)
                {
                    bool b = UserDataManager.IsBadgeValid(BADGE_SHOP);
                    m_shop_badge.SetActive(b);
                }
				break;
            case BADGE_GUILD_CHALLENGE:
            case BADGE_GUILD_GACHA:
                if (m_guild_btn_new_badge)
                {
                    // With no guild, the icon is hidden and continue moves on to the next mask
                    // bit, skipping the switch's break.
                    if (UserDataManager.GuildID == 0)
                    {
                        m_guild_btn_new_badge.SetActive(false);
                        continue;
                    }

                    bool b = UserDataManager.IsBadgeValid(BADGE_GUILD_CHALLENGE);
                    b |= UserDataManager.IsBadgeValid(BADGE_GUILD_GACHA);

                    if (m_guild_btn_new_badge)
                    {
                        m_guild_btn_new_badge.SetActive(b);
                        if (b)
                        {
                            m_guild_btn_badge.SetActive(false);
                        }
                    }
                    else
                    {
                        m_guild_btn_badge.SetActive(b);
                    }
                }
                break;
            case BADGE_GUILD_CHAT:
            case BADGE_GUILD_OTHER:
				{
                    if (m_guild_btn_badge)
                    {
                        if (UserDataManager.GuildID == 0)
                        {
                            m_guild_btn_badge.SetActive(false);
                            continue;
                        }

                        bool b = UserDataManager.IsBadgeValid(BADGE_GUILD_CHAT);
                        bool e = UserDataManager.IsBadgeValid(BADGE_GUILD_OTHER);
                        bool badge = b | e;
                        // The plain guild icon yields to the NEW guild icon: it is hidden when a
                        // challenge or gacha badge is also valid and that icon exists.
                        bool new_enabled = m_guild_btn_new_badge && (UserDataManager.IsBadgeValid(BADGE_GUILD_CHALLENGE) || UserDataManager.IsBadgeValid(BADGE_GUILD_GACHA));
                        if (badge && new_enabled)
                        {
                            m_guild_btn_badge.SetActive(false);
                        }
                        else
                        {
                            m_guild_btn_badge.SetActive(badge);
                        }
                    }
				}
				break;
            default:
                break;
            }
		}
        if ((gm_def_badge & BADGE_PVP) != 0
            || (gm_def_badge & BADGE_GUILD_ASSIST) != 0
            )
        {
            if (m_battle_btn_badge)
            {
                m_battle_btn_badge.SetActive(battle_badge);
            }
        }
        // Update's mask leaves out the friend bit, so a redraw triggered there sets the tab badge
        // from the mail flag alone.
        if ((gm_def_badge & BADGE_MAILBOX) != 0
            || (gm_def_badge & BADGE_FRIEND) != 0
            )
        {
            if (m_tab_badge)
            {
                m_tab_badge.SetActive(tab_badge);
            }
        }
    }

    private void OnClickMailBoxButton(GameObject go)
    {
        PresentBoxWindow.CreateAndOpen();
    }
}
