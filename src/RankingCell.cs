/*
 * Displays one row of a ranking list, either a player entry or a guild entry, and a player row can
 * expand to show that player's PvP party as ship icons. A RankingWindow calls Setup with the row's
 * data, which fills the name, rank, hero icon, the point layout matching the window's selected
 * ranking type, and the league labels. Open records this row's index on the window as the expanded
 * cell, then builds ship icons from the window's party cache, or after the window fetches party
 * data. Close clears that index and destroys the icons, and dragging or scrolling on the cell asks
 * the window to collapse any expanded cell.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RankingCell : OpenAjustCell
{
	private const int LIST_SCROLL_COUNT = 7;

	/// <summary>
	/// Background sprite names: Setup uses Strech for expandable rows and Normal for the rest.
	/// </summary>
	class BgSpriteName
	{
		public const string Normal = "log_mail_bg_02"; 
		public const string Strech = "log_cell_bg_3";
	}

	/// <summary>
	/// Holds one frame root per Type value, plus PvP and GA labels indexed the same way. The label
	/// getters index by the stored type, which stays Common until SetActiveFrame runs, so
	/// SetActiveFrame should be called first.
	/// </summary>
	[System.Serializable]
	class LeagueFrame
	{
		public enum Type
		{
			Common,
			Tower,
		}

		Type m_type;
		public GameObject[] m_frame_root;
		public UILeagueLabel[] m_league_pvp;
		public UILeagueLabel[] m_league_ga;

		public void SetActiveFrame(Type type)
		{
			m_type = type;

			// Only the root whose array index equals the enum value stays active, so the order of
			// m_frame_root must follow Type.
			for(int i = 0; i < m_frame_root.Length; i++)
			{
				m_frame_root[i].SetActive(i == (int)type);
			}
		}

		public UILeagueLabel GetPvpLabel()
		{
			return m_league_pvp[(int)m_type];
		}

		public UILeagueLabel GetGaLabel()
		{
			return m_league_ga[(int)m_type];
		}
	}

	/// <summary>
	/// One layout variant of the point area. m_frames is indexed by Frame.Type, so Tower (3)
	/// selects m_frames[3]. Each case fills ones[0] and, in two-value layouts, ones[1].
	/// </summary>
	[System.Serializable]
	class Frame
	{
		public enum Type
		{
			Player,
			PointOnly,
			WithCaption,
			Tower,
		}

		[System.Serializable]
		public class OneObj
		{
			[SerializeField] UILabel label;
			[SerializeField] UISprite icon;

			public void SetLabelText(string text)
			{
				// The null checks let a layout omit its label or icon, and a call on the missing
				// part does nothing.
				if(label)
				{
					label.text = text;
				}
			}

			public void SetIconSprite(string sprite_name)
			{
				if(icon)
				{
					icon.spriteName = sprite_name;
				}
			}
		}

	
		public GameObject obj;
		public OneObj[] ones;
	}


	//---------------------------------------------------------------------------

	[SerializeField] UILabel m_name;
	[SerializeField] UILabel m_guild_name;
	[SerializeField] UILabel m_rank;
	[SerializeField] UILabel m_time;
	[SerializeField] Transform m_icon_node;
	/// <summary>
	/// Highlight shown when the row belongs to the local user or to their guild.
	/// </summary>
	[SerializeField] GameObject			m_player_cell_frame;
	[SerializeField] UIButton m_button_visit;
	[SerializeField] UIGrid m_icon_grid;
	[SerializeField] UIScrollView m_scroll_view;
	[SerializeField] UISprite m_bg;

	[SerializeField] GameObject m_league_root;
	[SerializeField] LeagueFrame m_league_frame;

	[SerializeField] Frame[] m_frames;

	/// <summary>
	/// Its drag and scroll callbacks, set in Awake, collapse the expanded row.
	/// </summary>
	[SerializeField] UIEventListener			m_event_listener;

	/// <summary>
	/// Set by Setup. Open, Close and the visit click all read it, so Setup must come first.
	/// </summary>
	RankingWindow m_window;
	/// <summary>
	/// Row index, matched against the window's OpenStrechCellIndex and passed to the party cache to
	/// find user IDs.
	/// </summary>
	int m_index;

	/// <summary>
	/// Only one of these two is filled, depending on which Setup overload ran.
	/// </summary>
	SvRankingPlayer m_user_ranking_data;
	SvRankingGuild m_guild_ranking_data;
	HeroIcon m_icon;

	/// <summary>
	/// Makes SetDepth take effect once per cell.
	/// </summary>
	bool m_set_depth_onece;

	/// <summary>
	/// Ship icons owned by this cell. Created in Awake, filled by CreateShipIcon, emptied by
	/// DestroyShipIcon.
	/// </summary>
	List<ShipIcon> m_icon_list;

	/// <summary>
	/// Gates Open and Update, so a non-expandable row never expands or runs the base update.
	/// </summary>
	bool m_can_strech;

	//---------------------------------------------------------------------------

	public override void Open()
	{
		if(!m_can_strech) return;
		base.Open();
		// Storing the index lets Setup reopen this row when it is set up again for the same index.
		m_window.OpenStrechCellIndex = m_index;
		m_window.SetDepth(m_scroll_view.gameObject, 2);

		m_button_visit.defaultColor = Color.white;
		int user_id = m_user_ranking_data.user_id;
		// Visiting is disabled on the user's own row.
		m_button_visit.isEnabled = (user_id != UserDataManager.UserID);

		var party_cache = m_window.PartyCache;	//缓存信息
		if(party_cache.IsAlreadyCache(user_id))		//用户ID缓存
		{
			CreateShipIcon(party_cache.GetPvPParty(user_id));
		}
		else	//API获取用户信息
		{
			// On a cache miss the cache supplies a batch of user IDs for this tab and row, and the
			// window fetches them together. The callback then reads this row's party from the
			// cache.
			int[] user_id_list = party_cache.GetUserID(m_window.SelectTabIndex,m_index);
			// If no IDs come back, no request is made and the party grid stays empty.
			if(user_id_list != null && user_id_list.Length > 0)
			{
				m_window.GetPvPPartyData(user_id_list, () => {CreateShipIcon(party_cache.GetPvPParty(user_id));});
			}
		}
	}

	public override void Close()
	{
		// -1 means no row is expanded, so a later Setup will not reopen this index.
		m_window.OpenStrechCellIndex = -1;
		base.Close();
		DestroyShipIcon();

	}

	public override void Awake ()
	{
		base.Awake();

		m_icon_list = new List<ShipIcon>();
		UIEventListener.Get(m_button_visit.gameObject).onClick += OnClickVisitButton;
		// The m_window check covers input that arrives before Setup has assigned a window.
		m_event_listener.onDrag = (GameObject go, Vector2 delta) => 
		{
			if(m_window)
			{
				m_window.CloseStrechCell();
			}
		};
		m_event_listener.onScroll = (GameObject go, float delta) => 
		{
			if(m_window)
			{
				m_window.CloseStrechCell();
			}
		};

		// League labels start hidden, and only the player Setup turns them on.
		SetLeagueParam(false);
	}

	protected override void Update ()
	{
		if(!m_can_strech) return;
		base.Update();
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		m_icon_list = null;
	}

	/// <summary>
	/// Fills the row for a player entry. It ends by setting the background and league labels, and
	/// reopens the row if the window still marks this index as expanded.
	/// </summary>
	public void Setup(RankingWindow window, int index, SvRankingPlayer ranking, bool can_strech, bool is_player = false)
	{
		m_window = window;
		m_index = index;
		m_user_ranking_data = ranking;
		m_can_strech = can_strech;

		SetName(m_user_ranking_data.name);
		SetRank(m_user_ranking_data.rank);
		// Awakened is passed as true only when hero_awakening equals 2.
		SetHeroIcon(m_user_ranking_data.hero_id, m_user_ranking_data.hero_rarity, m_user_ranking_data.hero_level, m_user_ranking_data.hero_awakening==2, m_user_ranking_data.hero_job_level);
		m_icon_node.gameObject.SetActive(true);

		// The row counts as the user's own when the caller says so or when the user ID matches the
		// logged-in user. This drives the highlight and the two-value Player layout.
		is_player = is_player || m_user_ranking_data.user_id == UserDataManager.UserID;

		SetFrame_User(window, is_player);

		SetPlayerCellFrame(is_player);
		
		if(m_can_strech && m_window.OpenStrechCellIndex == m_index)
		{
			Open();
		}

		m_bg.spriteName = (m_can_strech) ? BgSpriteName.Strech : BgSpriteName.Normal;
		SetLeagueParam(true);
	}

	/// <summary>
	/// Variant for the user's own row: it is never expandable and always highlighted.
	/// </summary>
	public void SetupForPlayer(RankingWindow window, int index, SvRankingPlayer ranking)
	{
		Setup(window, index, ranking, false, true);
	}

	/// <summary>
	/// Guild variant: hides the hero icon and league labels and matches on guild ID. Unlike the
	/// player overload it never calls Open, although can_strech still chooses the background and
	/// allows a later Open.
	/// </summary>
	public void Setup(RankingWindow window, int index, SvRankingGuild ranking, bool can_strech, bool is_player = false)
	{
		m_window = window;
		m_index = index;
		m_guild_ranking_data = ranking;
		m_can_strech = can_strech;

		SetGuildName(m_guild_ranking_data.name);
		SetRank(m_guild_ranking_data.rank);

		m_icon_node.gameObject.SetActive(false);

		is_player = is_player || m_guild_ranking_data.guild_id == UserDataManager.GuildID;

		SetFrame_Guild(window, is_player);

		SetPlayerCellFrame(is_player);

		m_bg.spriteName = (m_can_strech) ? BgSpriteName.Strech : BgSpriteName.Normal;

		SetLeagueParam(false);
	}

	public void SetupForPlayer(RankingWindow window, int index, SvRankingGuild ranking)
	{
		Setup(window, index, ranking, false, true);
	}
	public void SetDepth(int depth)
	{
		// Later calls are ignored. Calling with 10 and then 20 leaves every widget at +10, not
		// +30.
		if(!m_set_depth_onece)
		{
			var widgets = transform.GetComponentsInChildren<UIWidget>();
			foreach(var w in widgets)
			{
				w.depth += depth;
			}
			if(m_icon)
			{
				m_icon.SetDepth(depth);
			}
			m_set_depth_onece = true;
		}
	}

	public void Dispose()
	{
		DestroyShipIcon();
		if(m_icon != null)
		{
			m_icon.Dispose();
			m_icon = null;
		}
	}

	void SetName(string name)
	{
		m_guild_name.gameObject.SetActive(false);
		m_name.gameObject.SetActive(true);
		m_name.text = name;
	}

	void SetGuildName(string name)
	{
		m_name.gameObject.SetActive(false);
		m_guild_name.gameObject.SetActive(true);
		m_guild_name.text = name;
	}

	void SetRank(int rank)
	{
		// A zero or negative rank shows the localized not-submitted text instead of a number.
		if (rank > 0)
		{
			m_rank.text = rank.ToString();
		}
		else
		{
			m_rank.text = Localization.Get("RANKING_INFO_RANK_NO_SUBMIT");
		}
	}

	void SetHeroIcon(int id, int rarity, int level, bool is_awaken, int job_level)
	{
		// The hero icon is created once, under m_icon_node, and reused by later Setups. It is
		// given a fixed depth of 5.
		if(m_icon == null)
		{
			m_icon = HeroIcon.Create();
			Transform t = m_icon.transform;
			t.parent = m_icon_node;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			m_icon.SetDepth(5);
		}
		// Only id, rarity, level and job level are copied into a fresh hero record for the icon.
		SvUserHeroData hero = new SvUserHeroData();
		hero.rarity = rarity;
		hero.level = level;
		hero.hero_id = id;
		hero.job_level = job_level;

		m_icon.SetHero(hero, is_awaken, HeroUtil.GetEventEffectValue_ItemDrop(id));
	}

	void SetFrame_Guild(RankingWindow window, bool is_player)
	{
		m_time.gameObject.SetActive(false);

		// Every guild type uses the WithCaption layout. The default case shows the window's
		// ranking name and the raw point number without a unit format.
		switch((GuildRankingCountTypeDef)window.SelectRankingType)
		{
		case GuildRankingCountTypeDef.GUILD_POINT:
			{
				var frame = SelectFrame((int)Frame.Type.WithCaption);
				frame.ones[0].SetLabelText(Localization.Get("RANKING_CELL_CAPTION_GUILD_POINT"));
				frame.ones[1].SetLabelText(GetPointText("RANKING_CELL_POINT_UNIT_GUILD", m_guild_ranking_data.point));
			}
			break;
		case GuildRankingCountTypeDef.GUILD_CHAIN_POINT:
			{
				var frame = SelectFrame((int)Frame.Type.WithCaption);
				frame.ones[0].SetLabelText(Localization.Get("RANKING_CELL_CAPTION_GUILD_CHAIN"));
				frame.ones[1].SetLabelText(GetPointText("RANKING_CELL_POINT_UNIT_GUILD_CHAIN", m_guild_ranking_data.point));
			}
			break;
		case GuildRankingCountTypeDef.GUILD_GVG_POINT:
			{
				var frame = SelectFrame((int)Frame.Type.WithCaption);
				frame.ones[0].SetLabelText(Localization.Get("RANKING_CELL_CAPTION_GVG"));
				frame.ones[1].SetLabelText(GetPointText("RANKING_CELL_POINT_UNIT_GVG", m_guild_ranking_data.point));
			}
			break;
		default:
			{
				var frame = SelectFrame((int)Frame.Type.WithCaption);
				frame.ones[0].SetLabelText(window.SelectRankingName);
				frame.ones[1].SetLabelText(m_guild_ranking_data.point.ToString());
			}
			break;
		}
	}

	void SetFrame_User(RankingWindow window, bool is_player)
	{
		// Time is hidden on tab index 3. On the user's own row it is also hidden unless
		// IsEntryRanking is true.
		bool is_disp_time = (window.SelectTabIndex != 3);
		if(is_player)
		{
			is_disp_time = is_disp_time && window.IsEntryRanking;
		}
		m_time.gameObject.SetActive(is_disp_time);

		switch((RankingCountTypeDef)window.SelectRankingType)
		{
		case RankingCountTypeDef.PVP_POINT:
			{
				// The user's own row gets the two-value Player layout, which adds their current
				// decoration points from UserDataManager. Other rows show rank points only.
				if(is_player)
				{
					var frame = SelectFrame((int)Frame.Type.Player);
					frame.ones[0].SetIconSprite("icon_rank");
					frame.ones[1].SetIconSprite("icon_decoration_point");
					frame.ones[0].SetLabelText(GetPointText("RANKING_CELL_POINT_UNIT_PVP", m_user_ranking_data.point));
					frame.ones[1].SetLabelText(GetPointText("RANKING_CELL_POINT_UNIT_PVP", UserDataManager.Param.deco_point));
				}
				else
				{
					var frame = SelectFrame((int)Frame.Type.PointOnly);
					frame.ones[0].SetIconSprite("icon_rank");
					frame.ones[0].SetLabelText(GetPointText("RANKING_CELL_POINT_UNIT_PVP", m_user_ranking_data.point));
				}

				if(is_disp_time)
				{
					// Battle-type rankings show the attack time, and resource-type rankings show
					// the login time.
					SetAttackTime(m_user_ranking_data.time);
				}
			}
			break;
		case RankingCountTypeDef.CONQUEST_POINT:
			{
				if(is_player)
				{
					var frame = SelectFrame((int)Frame.Type.Player);
					frame.ones[0].SetIconSprite("icon_rank");
					frame.ones[1].SetIconSprite("icon_decoration_point_conquest");
					frame.ones[0].SetLabelText(GetPointText("CONQUEST_USER_RANK_POINT_TEXT", m_user_ranking_data.point));
					frame.ones[1].SetLabelText(GetPointText("CONQUEST_USER_RANK_POINT_TEXT", UserDataManager.Param.conquest_reward_point));
				}
				else
				{
					var frame = SelectFrame((int)Frame.Type.PointOnly);
					frame.ones[0].SetIconSprite("icon_rank");
					frame.ones[0].SetLabelText(GetPointText("CONQUEST_USER_RANK_POINT_TEXT", m_user_ranking_data.point));
				}

				if(is_disp_time)
				{
					SetAttackTime(m_user_ranking_data.time);
				}
			}
			break;

		case RankingCountTypeDef.GOLD:
			{
				var frame = SelectFrame((int)Frame.Type.PointOnly);
				frame.ones[0].SetIconSprite("icon_gold");
				frame.ones[0].SetLabelText(GetPointText("RANKING_CELL_POINT_UNIT_GOLD", m_user_ranking_data.point));
				if(is_disp_time)
				{
					SetLoginTime(m_user_ranking_data.time);
				}
			}
			break;
		case RankingCountTypeDef.FOOD:
			{
				var frame = SelectFrame((int)Frame.Type.PointOnly);
				frame.ones[0].SetIconSprite("icon_food");
				frame.ones[0].SetLabelText(GetPointText("RANKING_CELL_POINT_UNIT_FOOD", m_user_ranking_data.point));
				if(is_disp_time)
				{
					SetLoginTime(m_user_ranking_data.time);
				}
			}
			break;
		case RankingCountTypeDef.EXP:
			{
				var frame = SelectFrame((int)Frame.Type.WithCaption);
				frame.ones[0].SetLabelText(Localization.Get("RANKING_CELL_CAPTION_EXP"));
				frame.ones[1].SetLabelText(GetPointText("RANKING_CELL_POINT_UNIT_EXP", m_user_ranking_data.point));
				if(is_disp_time)
				{
					SetLoginTime(m_user_ranking_data.time);
				}
			}
			break;
		case RankingCountTypeDef.WANTED_POSTER:
			{
				var frame = SelectFrame((int)Frame.Type.WithCaption);
				frame.ones[0].SetLabelText(Localization.Get("RANKING_CELL_CAPTION_WANTED_POSTER"));
				frame.ones[1].SetLabelText(GetPointText("RANKING_CELL_POINT_UNIT_WANTED_POSTER", m_user_ranking_data.point));
				if(is_disp_time)
				{
					SetLoginTime(m_user_ranking_data.time);
				}
			}
			break;
		case RankingCountTypeDef.GRAND_ARENA:
			{
				if(is_player)
				{
					var frame = SelectFrame((int)Frame.Type.Player);
					frame.ones[0].SetIconSprite("icon_rank_arena");
					frame.ones[1].SetIconSprite("icon_decoration_point_arena");
					frame.ones[0].SetLabelText(GetPointText("RANKING_CELL_POINT_UNIT_GRAND_ARENA", m_user_ranking_data.point));
					frame.ones[1].SetLabelText(GetPointText("RANKING_CELL_POINT_UNIT_GRAND_ARENA", UserDataManager.Param.peridot_point));
				}
				else
				{
					var frame = SelectFrame((int)Frame.Type.PointOnly);
					frame.ones[0].SetIconSprite("icon_rank_arena");
					frame.ones[0].SetLabelText(GetPointText("RANKING_CELL_POINT_UNIT_GRAND_ARENA", m_user_ranking_data.point));
				}

				if(is_disp_time)
				{
					SetAttackTime(m_user_ranking_data.time);
				}
			}
			break;

		case RankingCountTypeDef.TRAVEL_POINT:
			{
				var frame = SelectFrame((int)Frame.Type.PointOnly);
				frame.ones[0].SetIconSprite("ab_travel_icon");
				frame.ones[0].SetLabelText(GetPointText("RANKING_CELL_POINT_UNIT_TRAVEL", m_user_ranking_data.point));
				if(is_disp_time)
				{
					SetLoginTime(m_user_ranking_data.time);
				}
			}
			break;
		case RankingCountTypeDef.REGULATION_PVP:
			{
				if(is_player)
				{
					var frame = SelectFrame((int)Frame.Type.Player);
					frame.ones[0].SetIconSprite("icon_rank");
					frame.ones[1].SetIconSprite("icon_decoration_point");
					frame.ones[0].SetLabelText(GetPointText("RANKING_CELL_POINT_UNIT_REGULATION_PVP", m_user_ranking_data.point));
					frame.ones[1].SetLabelText(GetPointText("RANKING_CELL_POINT_UNIT_REGULATION_PVP", UserDataManager.Param.deco_point));
				}
				else
				{
					var frame = SelectFrame((int)Frame.Type.PointOnly);
					frame.ones[0].SetIconSprite("icon_rank");
					frame.ones[0].SetLabelText(GetPointText("RANKING_CELL_POINT_UNIT_REGULATION_PVP", m_user_ranking_data.point));
				}

				if(is_disp_time)
				{
					SetAttackTime(m_user_ranking_data.time);
				}
			}
			break;
		case RankingCountTypeDef.REGULATION_GA:
			{
				if(is_player)
				{
					var frame = SelectFrame((int)Frame.Type.Player);
					frame.ones[0].SetIconSprite("icon_rank_arena");
					frame.ones[1].SetIconSprite("icon_decoration_point_arena");
					frame.ones[0].SetLabelText(GetPointText("RANKING_CELL_POINT_UNIT_REGULATION_GA", m_user_ranking_data.point));
					frame.ones[1].SetLabelText(GetPointText("RANKING_CELL_POINT_UNIT_REGULATION_GA", UserDataManager.Param.peridot_point));
				}
				else
				{
					var frame = SelectFrame((int)Frame.Type.PointOnly);
					frame.ones[0].SetIconSprite("icon_rank_arena");
					frame.ones[0].SetLabelText(GetPointText("RANKING_CELL_POINT_UNIT_REGULATION_GA", m_user_ranking_data.point));
				}

				if(is_disp_time)
				{
					SetAttackTime(m_user_ranking_data.time);
				}
			}
			break;
		case RankingCountTypeDef.TOWER_EVNET_POINT:
			{
				var frame = SelectFrame((int)Frame.Type.Tower);
				// Tower rows read points[0] and points[1] instead of point, so the entry must
				// carry at least two values.
				frame.ones[0].SetLabelText(GetPointText("RANKING_CELL_POINT_UNIT_TOWER_LEVEL", m_user_ranking_data.points[0]));
				frame.ones[1].SetLabelText(GetPointText("RANKING_CELL_POINT_UNIT_TOWER_POINT", m_user_ranking_data.points[1]));
				if(is_disp_time)
				{
					SetLoginTime(m_user_ranking_data.time);
				}
			}
			break;
		default:
			{
				var frame = SelectFrame((int)Frame.Type.WithCaption);
				frame.ones[0].SetLabelText(window.SelectRankingName);
				frame.ones[1].SetLabelText(m_user_ranking_data.point.ToString());
				if(is_disp_time)
				{
					SetLoginTime(m_user_ranking_data.time);
				}
			}
			break;
		}

		// League labels switch to the Tower frame when the ranking type is 10 and to Common
		// otherwise. This runs before SetLeagueParam in Setup, which reads the labels for the
		// chosen frame.
		m_league_frame.SetActiveFrame((window.SelectRankingType == 10) ? LeagueFrame.Type.Tower : LeagueFrame.Type.Common);
	}

	/// <summary>
	/// Activates only the frame at that index and returns it. frame_type must be within m_frames.
	/// </summary>
	Frame SelectFrame(int frame_type)
	{
		for(int i = 0; i < m_frames.Length; i++)
		{
			m_frames[i].obj.SetActive(i == frame_type);
		}

		return m_frames[frame_type];
	}

	void SetAttackTime(long time)
	{
		SetTime(time, "RANKING_ATTACK_TIME");
	}

	void SetLoginTime(long time)
	{
		SetTime(time, "RANKING_LOGIN_TIME");
	}

	void SetTime(long time,string msg_key)
	{
		// TimeUtil converts the stored time to a DateTime. The pattern shows month, day and hour
		// without leading zeros and minutes with two digits, appended to the localized prefix.
		DateTime date_time = TimeUtil.GetDateTime(time, true);
		m_time.text = Localization.Get(msg_key) + date_time.ToString("yyyy/M/d H:mm");
	}

	string GetPointText(string localize_ley, int point)
	{
		// The localized string is used as a format string, and its first placeholder receives the
		// point.
		return (string.Format(Localization.Get(localize_ley), point));
	}

	void SetPlayerCellFrame(bool is_active)
	{
		m_player_cell_frame.SetActive( is_active );
	}

	void SetLeagueParam(bool active)
	{
		// Labels are filled only when active, because guild rows carry no player league data. The
		// root is shown or hidden in either case.
		if(active)
		{
			m_league_frame.GetPvpLabel().SetLeagueData(League.Type.PvP, m_user_ranking_data.pvp);
			m_league_frame.GetGaLabel().SetLeagueData(League.Type.GA, m_user_ranking_data.ga);
		}

		m_league_root.gameObject.SetActive(active);
	}

	//===========================================================
	//PvP队伍
	void CreateShipIcon(SvPvPParty pvp_party)
	{
		// A null party from the cache adds no icons.
		if(pvp_party == null) return;

        SvShipAllData[] partyData = pvp_party.party;

		foreach(var data in partyData)
		{
			// Entries for which ShipUtil.IsResouce returns true are skipped.
			if(ShipUtil.IsResouce(data.ship_id)) continue;

			ShipIcon icon = ShipIcon.Create();
			icon.SetShip(data, false);
			icon.SetHeroIcon();
			icon.SetActiveCollider(false);

			icon.gameObject.transform.parent = m_icon_grid.gameObject.transform;
			icon.gameObject.transform.localScale = Vector3.one;
			icon.gameObject.transform.localPosition = Vector3.zero;
			// Icons are display-only: the collider and button are turned off so taps fall through
			// to the cell.
			icon.GetButton().enabled = false;
			icon.SetDepth(5);

			m_icon_list.Add(icon);
		}

		// Requests a grid relayout, then refreshes the scrollbars when it finishes so the scroll
		// extents fit the new icons.
		m_icon_grid.repositionNow = true;
		m_icon_grid.onReposition = onReposition;
	}

	void onReposition()
	{
		m_scroll_view.UpdateScrollbars();
	}

	void DestroyShipIcon()
	{
		// Destroys every icon this cell created and empties the list, so the next Open builds a
		// fresh set.
		for(int i = 0; i < m_icon_list.Count; i++)
		{
			GameObject.Destroy(m_icon_list[i].gameObject);
		}
		m_icon_list.Clear();
	}


	//===========================================================
	//用户页面
	void OnClickVisitButton(GameObject go)
	{
		SeManager.PlaySelect();
		// The window's optional eventVisitFriend hook runs before the visit starts.
		if(m_window.eventVisitFriend != null)
		{
			m_window.eventVisitFriend();
		}
		FriendUtil.VisitFriend(m_user_ranking_data.user_id, m_user_ranking_data.name, m_user_ranking_data.level);
	}
}
