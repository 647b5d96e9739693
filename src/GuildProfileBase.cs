/*
 * Holds one guild's profile data and keeps its display in step. Most values are properties whose
 * setters store the value and then call a virtual SetLabel hook. The base draws leader name,
 * level, power and dates itself; the six profile fields have empty hooks for subclasses to fill. A
 * profile is filled from guild data, from a search result, or copied from another profile. Hero
 * and ship icons are created once under m_icon_grid and reused on later fills.
 */
using System;

using UnityEngine;

public class GuildProfileBase : MonoBehaviour
{
	/// <summary>
	/// Fixed captions for the profile. Each label is optional and receives its localized string
	/// once, from Awake.
	/// </summary>
	[Serializable]
	private class TitleLabel
	{
		[SerializeField]
		private UILabel m_label_leader_title = null;
		[SerializeField]
		private UILabel m_label_leader_name_title = null;
		[SerializeField]
		private UILabel m_label_leader_lv_title = null;
		[SerializeField]
		private UILabel m_label_create_time_title = null;
		[SerializeField]
		private UILabel m_label_last_access_time_title = null;
		[SerializeField]
		private UILabel m_label_power_title = null;
		[SerializeField]
		private UILabel m_label_total_power_title = null;
		[SerializeField]
        private UILabel m_label_member_num_title = null;

		public void Set()
		{
			if(m_label_leader_title)
			{
				m_label_leader_title.text = Localization.Get("GUILD_PROFILE_LEADER_TITLE");
			}
			if(m_label_leader_name_title)
			{
				m_label_leader_name_title.text = Localization.Get("GUILD_PROFILE_LEADER");
			}
			if(m_label_leader_lv_title)
			{
				m_label_leader_lv_title.text = Localization.Get("GUILD_PROFILE_LEADER_LV");
			}
			if(m_label_create_time_title)
			{
				m_label_create_time_title.text = Localization.Get("GUILD_PROFILE_CREATE_TIME");
			}
			if(m_label_last_access_time_title)
			{
				m_label_last_access_time_title.text = Localization.Get("GUILD_PROFILE_LAST_ACCESS");
			}
			if(m_label_power_title)
			{
				m_label_power_title.text =Localization.Get("GUILD_PROFILE_FIGHTING_POWER");
			}
			if(m_label_total_power_title)
			{
				m_label_total_power_title.text = Localization.Get("GUILD_PROFILE_TOTAL_FIGHTING_POWER");
			}
			if(m_label_member_num_title)
			{
				m_label_member_num_title.text =Localization.Get("GUILD_PROFILE_MEMBER");
			}
		}
	}
	
	[SerializeField]
	private TitleLabel	m_title_label;
	[SerializeField]
	private UILabel		m_label_leader_name;
	[SerializeField]
	private UILabel		m_label_leader_lv;
	[SerializeField]
	private UILabel		m_label_leader_power;
	[SerializeField]
	private UILabel		m_label_create_time;
	[SerializeField]
	private UILabel		m_label_last_access_time;
	[SerializeField]
	private UIGrid		m_icon_grid;
	[SerializeField]
	private UIWidget		m_bg;
	/// <summary>
	/// When set, the matching icon is never created, but its hero or ship data is still recorded so
	/// copies and power calculation can use it.
	/// </summary>
	[SerializeField]
	private bool m_ignore_hero_icon = false;
	[SerializeField]
	private bool m_ignore_ship_icon = false;
	/// <summary>
	/// Passed to the icons' setup and SetActiveCollider calls to decide whether they react to
	/// touch.
	/// </summary>
	[SerializeField]
	private bool m_touch_hero_icon = false;
	[SerializeField]
	private bool m_touch_ship_icon = false;

	private int m_guild_id;
	public int GuildID
	{
		get { return m_guild_id; }
	}

	private SvGuildMember m_leader;
	public SvGuildMember Leader
	{
		get { return m_leader; }
	}

	private string m_guild_name;
	public string GuildName
	{
		get { return m_guild_name; }
		set
		{
			m_guild_name = value;
			SetLabel_GuildName(m_guild_name);
		}
	}
	private int m_attribute;
	public int Attribute
	{
		get { return m_attribute; }
		set
		{
			m_attribute = value;
			SetLabel_Attribute(m_attribute);
		}
	}
	private int m_level_condition;
	public int LevelCondition
	{
		get { return m_level_condition; }
		set
		{
			m_level_condition = value;
			SetLabel_LevelCondition(m_level_condition);
		}
	}
	private int m_rookie_condition;
	public int RookieCondition
	{
		get { return m_rookie_condition; }
		set
		{
			m_rookie_condition = value;
			SetLabel_RookieCondition(m_rookie_condition);
		}
	}
	private int m_approve_status;
	public int ApproveStatus
	{
		get { return m_approve_status; }
		set
		{
			m_approve_status = value;
			SetLabel_ApproveStatus(m_approve_status);
		}
	}
	private string m_comment;
	public string Comment
	{
		get { return m_comment; }
		set
		{
			m_comment = value;
			SetLabel_Comment(m_comment);
		}
	}
	/// <summary>
	/// Settable only through SetMemberNum, which subclasses override to show the numbers.
	/// </summary>
	public int MemberNum { get; private set; }
	public int MemberMaxNum { get; private set; }
	private string m_leader_name;
	public string LeaderName
	{
		get { return m_leader_name; }
		set
		{
			m_leader_name = value;
			SetLabel_LeaderName(m_leader_name);
		}
	}
	private int m_leader_lv;
	public int LeaderLevel
	{
		get { return m_leader_lv; }
		set
		{
			m_leader_lv = value;
			SetLabel_LeaderLevel(m_leader_lv);
		}
	}
	private int m_power;
	public int Power
	{
		get { return m_power; }
		set
		{
			m_power = value;
			SetLabel_Power(m_power);
		}
	}
	private long m_create_time;
	public long CreateTime
	{
		get { return m_create_time; }
		set
		{
			m_create_time = value;
			SetLabel_CreateTime(m_create_time);
		}
	}
	private long m_last_access_time;
	public long LastAccessTime
	{
		get { return m_last_access_time; }
		set
		{
			m_last_access_time = value;
			SetLabel_LastAccessTime(m_last_access_time);
		}
	}

        /// <summary>
        /// Set by the long overloads of CreateHeroIcon and CreateShipIcon, or copied in
        /// SetGuildProfile. CalcFightingPower uses these IDs to find the player's own hero, crew
        /// and ship, and 0 means none.
        /// </summary>
        public long UserHeroID { get; private set; }
	public int HeroID { get; private set; }
	public int HeroLevel { get; private set; }
	public int HeroRarity { get; private set; }
	public int HeroJobLevel { get; private set; }
	public int HeroAwakeingType { get; private set; }
	public int RollStatus{ get; private set; }

        public long UserShipID { get; private set; }
	public int ShipID { get; private set; }
	public int ShipLevel { get; private set; }

	/// <summary>
	/// Created lazily on first use and then reused, so repeated fills update one icon instead of
	/// adding more.
	/// </summary>
	public HeroIcon HeroIcon { get; private set; }
	
	public ShipIcon ShipIcon { get; private set; }

	
	/// <summary>
	/// Used for the player's own guild. The leader name and level fall back to empty and 1 when
	/// there is no leader, and the icons are then left as they are.
	/// </summary>
	public virtual void SetGuildData(SvGuildData guild_data)
	{
		m_guild_id = guild_data.guild_id;
		// The leader is picked out of the member list, while Power is worked out from the whole
		// list through GetGuildLeaderPower.
		m_leader = GuildUtil.GetLeader(guild_data.guild_member);
		LeaderName = (m_leader != null) ? m_leader.user_name : string.Empty;
		LeaderLevel = (m_leader != null) ? m_leader.user_level : 1;
		Power = GuildUtil.GetGuildLeaderPower(guild_data.guild_member);
		CreateTime = guild_data.guild_header.create_time;
		LastAccessTime = guild_data.guild_header.last_access_time;
		SetProfileContents(guild_data.guild_profile);
		SetMemberNum(guild_data.guild_header.member_num, guild_data.guild_header.max_member_num);
		if(m_leader != null)
		{
			CreateHeroIcon(m_leader.hero_id, m_leader.hero_level, m_leader.hero_rarity,m_leader.hero_job_level, m_leader.hero_awakening_type,m_leader.roll_status);
			CreateShipIcon(m_leader.ship_id, m_leader.ship_level);
		}

		// Reads back the values SetProfileContents just stored. Only this fill path calls
		// SetDefaultValue, which does nothing in the base.
		SetDefaultValue(GuildName, Attribute, LevelCondition, RookieCondition, ApproveStatus, Comment);
	}
	public virtual void SetGuildSearchResult(SvGuildSearchResult guild_search_result)
	{
		m_guild_id = guild_search_result.guild_id;
		// A search result carries the leader directly. With no leader, power falls back to 0 and
		// the icons are left as they were.
		m_leader = guild_search_result.guild_member;
		LeaderName = (m_leader != null) ? m_leader.user_name : string.Empty;
		LeaderLevel = (m_leader != null) ? m_leader.user_level : 1;
		Power = (m_leader != null) ? GuildUtil.GetMemberPower(m_leader) : 0;
		CreateTime = guild_search_result.guild_header.create_time;
		LastAccessTime = guild_search_result.guild_header.last_access_time;
		SetProfileContents(guild_search_result.guild_profile);
		SetMemberNum(guild_search_result.guild_header.member_num, guild_search_result.guild_header.max_member_num);
		if(m_leader != null)
		{
			CreateHeroIcon(m_leader.hero_id, m_leader.hero_level, m_leader.hero_rarity,m_leader.hero_job_level, m_leader.hero_awakening_type,m_leader.roll_status);
			CreateShipIcon(m_leader.ship_id, m_leader.ship_level);
		}
	}
	/// <summary>
	/// Copies another profile field by field through the setters, so the labels refresh too. Icons
	/// are rebuilt from the stored hero and ship numbers without a new lookup. The user IDs are
	/// copied separately because the int overloads never set them.
	/// </summary>
	public virtual void SetGuildProfile(GuildProfileBase guild_profile)
	{
		m_guild_id = guild_profile.GuildID;
		m_leader = guild_profile.Leader;
		LeaderName = guild_profile.LeaderName;
		LeaderLevel = guild_profile.LeaderLevel;
		Power = guild_profile.Power;
		CreateTime = guild_profile.CreateTime;
		LastAccessTime = guild_profile.LastAccessTime;
		GuildName = guild_profile.GuildName;
		Attribute = guild_profile.Attribute;
		LevelCondition = guild_profile.LevelCondition;
		RookieCondition = guild_profile.RookieCondition;
		ApproveStatus = guild_profile.ApproveStatus;
		Comment = guild_profile.Comment;
		SetMemberNum(guild_profile.MemberNum, guild_profile.MemberMaxNum);
		UserHeroID = guild_profile.UserHeroID;
		CreateHeroIcon( guild_profile.HeroID, guild_profile.HeroLevel, guild_profile.HeroRarity,guild_profile.HeroJobLevel, guild_profile.HeroAwakeingType, guild_profile.RollStatus );
		UserShipID = guild_profile.UserShipID;
		CreateShipIcon( guild_profile.ShipID, guild_profile.ShipLevel );
	}

	/// <summary>
	/// Virtual so that GuildProfile can also show the numbers; overrides must call this base to
	/// keep the two properties current.
	/// </summary>
	public virtual void SetMemberNum(int num, int max)
	{
		MemberNum = num;
		MemberMaxNum = max;
	}

	/// <summary>
	/// Looks up one of the player's own heroes. UserHeroID is recorded even when the lookup yields
	/// null; in that case the other hero fields and the icon keep their previous values.
	/// </summary>
	public virtual void CreateHeroIcon(long user_hero_id, int roll_status = 1)
	{
		UserHeroID = user_hero_id;
		SvUserHeroData user_hero = UserDataManager.Heroes[user_hero_id];
		if(user_hero == null)	return;

		CreateHeroIcon(user_hero.hero_id, user_hero.level, user_hero.rarity, user_hero.job_level, user_hero.awakening_type, roll_status);
	}
	public virtual void CreateHeroIcon(int hero_id, int hero_lv, int hero_rarity, int hero_job_level, int hero_awakening_type, int roll_status = 1)
	{
		// The fields are stored before the ignore check, so the data survives even when no icon is
		// shown.
		HeroID = hero_id;
		HeroLevel = hero_lv;
		HeroRarity = hero_rarity;
		HeroAwakeingType = hero_awakening_type;
		RollStatus = roll_status;
		HeroJobLevel = hero_job_level;
		if(m_ignore_hero_icon)	return;

		// A HeroID of 0 or less sets no new content, so an existing icon keeps what it showed
		// before. The grid is still asked to reposition.
		if(HeroID > 0)
		{
			if(HeroIcon == null)
			{
				HeroIcon = HeroIcon.Create();
				SetIconParent(HeroIcon);
			}
			HeroIcon.FrameVisible = true;
			HeroIcon.SetHeroGuild(HeroID, HeroLevel, HeroRarity, HeroJobLevel, HeroUtil.IsAwoken((HeroAwakeningTypeDef)HeroAwakeingType), roll_status, HeroUtil.GetEventEffectValue_ItemDrop(HeroID), HeroUtil.GetEventEffectValue_Exp(HeroID), m_touch_hero_icon);
		}
		// Flags the grid to lay out its children again, since an icon may have just been added.
		m_icon_grid.repositionNow = true;
	}

	/// <summary>
	/// Same pattern as the hero overload: UserShipID is kept even when the ship lookup yields null.
	/// </summary>
	public virtual void CreateShipIcon(long user_ship_id)
	{
		UserShipID = user_ship_id;
		SvShipAllData user_ship = UserDataManager.Ships[UserShipID];
		if(user_ship == null)	return;

		CreateShipIcon(user_ship.ship_id, user_ship.level);
	}

	public virtual void CreateShipIcon(int ship_id, int ship_lv)
	{
		ShipID = ship_id;
		ShipLevel = ship_lv;
		if(m_ignore_ship_icon)	return;

		if(ShipID > 0)
		{
			if(ShipIcon == null)
			{
				ShipIcon = ShipIcon.Create();
				SetIconParent(ShipIcon);
			}

			ShipIcon.SetShip(ShipID, ShipLevel, m_touch_ship_icon);
		}
		m_icon_grid.repositionNow = true;
	}

	/// <summary>
	/// Shows blank placeholders in both slots, creating the icons if needed. The stored hero and
	/// ship fields are left untouched.
	/// </summary>
	public virtual void CreateEmptyIcon()
	{
		if(!m_ignore_hero_icon)
		{
			if(HeroIcon == null)
			{
				HeroIcon = HeroIcon.Create();
				SetIconParent(HeroIcon);
			}
			HeroIcon.SetNone();
			HeroIcon.SetActiveCollider(m_touch_hero_icon);
		}
		if(!m_ignore_ship_icon)
		{
			if(ShipIcon == null)
			{
				ShipIcon = ShipIcon.Create();
				SetIconParent(ShipIcon);
			}
			ShipIcon.SetNone();
			ShipIcon.SetActiveCollider(m_touch_ship_icon);
		}
		m_icon_grid.repositionNow = true;
	}

	/// <summary>
	/// Recomputes Power from the player's own ship, hero and crew, found by UserShipID and
	/// UserHeroID. An ID of 0 leaves that part null, so a hero with no ship gives
	/// CalcFightingPower(null, hero, crew). Setting Power also refreshes the power label.
	/// </summary>
	public virtual void CalcFightingPower()
	{
		SvShipAllData							ship = null;
		SvUserHeroData							hero = null;
		SvUserCrewData[]						soldiers = null;
		
		if( UserShipID > 0 )
		{
			ship							= UserDataManager.Ships[ UserShipID ];
		}
		if( UserHeroID > 0 )
		{
			hero							= UserDataManager.Heroes[ UserHeroID ];
			soldiers						= UserDataManager.Soldiers[ UserHeroID ].crew_list;
		}
		
		Power = FightingPower.CalcFightingPower( ship, hero, soldiers );
	}

	/// <summary>
	/// Hook for subclasses to receive the starting values of the editable fields; the base ignores
	/// them.
	/// </summary>
	public virtual void SetDefaultValue(string guild_name, int attribute, int level_condition, int rookie_condition, int approve_status, string comment, int max_len_comment = 156) {}
	
	protected void Awake()
	{
		if (m_title_label != null)
		{
			m_title_label.Set();
		}
	}

	/// <summary>
	/// Empty in the base, so a view without these labels needs no override.
	/// </summary>
	protected virtual void SetLabel_GuildName(string guild_name) {}
	protected virtual void SetLabel_Attribute(int attribute) {}
	protected virtual void SetLabel_LevelCondition(int level_condition) {}
	protected virtual void SetLabel_RookieCondition(int rookie_condition) {}
	protected virtual void SetLabel_ApproveStatus(int approve_status) {}
	protected virtual void SetLabel_Comment(string comment) {}

	protected virtual void SetLabel_LeaderName(string leader_name)
	{
		if (m_label_leader_name)
		{
			m_label_leader_name.text = leader_name;
		}
	}
	protected virtual void SetLabel_LeaderLevel(int leader_lv)
	{
		if (m_label_leader_lv)
		{
			m_label_leader_lv.text = leader_lv.ToString();
		}
	}
	protected virtual void SetLabel_Power(int power)
	{
		if (m_label_leader_power)
		{
			m_label_leader_power.text = power.ToString();
		}
	}
	protected virtual void SetLabel_CreateTime(long create_time)
	{
		if (m_label_create_time)
		{
			// The stored time is converted through TimeUtil.GetDateTime and shown in the DATE
			// format only.
			m_label_create_time.text = TimeUtil.Date2String(TimeUtil.GetDateTime(create_time, true), TimeUtil.DATE_TYPE.DATE);
		}
	}
	protected virtual void SetLabel_LastAccessTime(long access_time)
	{
		if (m_label_last_access_time)
		{
			m_label_last_access_time.text = TimeUtil.Date2String(TimeUtil.GetDateTime(access_time, true),TimeUtil.DATE_TYPE.DATE);
		}
	}

	/// <summary>
	/// Assigns through the properties, so every field also reaches its label hook.
	/// </summary>
	private void SetProfileContents(SvGuildProfile profile)
	{
		GuildName = profile.guild_name;
		Attribute = profile.attribute;
		LevelCondition = profile.level_condition;
		RookieCondition = profile.rookie_condition;
		ApproveStatus = profile.approve_status;
		Comment = profile.comment;
	}

	private void SetIconParent(IconBase icon)
	{
		// Places the icon under m_icon_grid at zero offset and unit scale, and takes its drawing
		// depth from m_bg.
		icon.gameObject.transform.parent = m_icon_grid.gameObject.transform;
		icon.gameObject.transform.localPosition = Vector3.zero;
		icon.gameObject.transform.localScale = UnityEngine.Vector3.one;
		icon.SetDepth(m_bg);
	}
}
