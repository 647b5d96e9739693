/*
 * Builds the window for applying to join a guild. CreateAndOpen instantiates it, Setup fills the
 * target guild's cell and an editable profile with the player's own data, and Open shows it. Setup
 * takes the first hero with is_leader == 1 and the first mothership it finds as the starting
 * support hero and ship. The tab menus behind the two icons let the player swap them, and each
 * change rebuilds the icon, recomputes fighting power and refreshes the request button. Pressing
 * request hands the editable profile to eventJoinRequest subscribers, and the window destroys
 * itself when closed.
 */
using UnityEngine;
using System;

/// <summary>
/// ギルド申請ワインドウ
/// </summary>
public class GuildJoinRequestWindow : WindowContentBase
{
	[SerializeField] private GuildSearchResultCell		m_guild_cell;
	[SerializeField] private GuildProfileEditable		m_guild_profile;
	[SerializeField] private UIButton					m_request_button;
	[SerializeField] private UILabel					m_comment_caption;

	/// <summary>入団申請</summary>
	public event Action<GuildProfileBase>				eventJoinRequest;

	/// <summary>検索結果</summary>
	private SvGuildSearchResult		m_result;

	/// <summary>出撃支援ヒーロー</summary>
	private SvUserHeroData			m_select_hero;

	/// <summary>出撃支援ホーム</summary>
	private SvShipAllData			m_select_ship;

	/// <summary>
	/// 作成して開く
	/// </summary>
	public static GuildJoinRequestWindow CreateAndOpen(GuildProfileBase guild_profile)
	{
		var win = Create<GuildJoinRequestWindow>("Assets/Resources/Prefabs/Interfaces/Guild/guild_join_request_window.prefab", PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center, null);
		win.Setup(guild_profile);
		win.Open();
		return win;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		SetTitle( Localization.Get("GUILD_JOIN_REQUEST_WINDOW_TITLE") );
		
		UIEventListener.Get(m_request_button.gameObject).onClick	= OnClickRequest;


		// The caption is built from a format string that gets REQUEST_JOIN_COMMENT (20) as its
		// argument.
		m_comment_caption.text						= Localization.Get(string.Format(Localization.Get("GUILD_SEARCH_REQUEST_JOIN_INPUT_COMMENT_CAPTION"), GuildDef.MaxLength.REQUEST_JOIN_COMMENT));
	}

	/// <summary>
	/// 閉じたとき
	/// </summary>
	protected override void OnClosed()
	{
		base.OnClosed();

		DestroyWindow();
	}

	/// <summary>
	/// セットアップ
	/// </summary>
	private void Setup(GuildProfileBase guild_profile)
	{
		m_guild_cell.Setup( guild_profile, GuildUtil.AccessStatus.REQUESTED );
		m_guild_profile.SetGuildProfile(guild_profile);

		// メンバーのHeroIcon設定（リーダーの情報）
		long hero_key			= -1L;
		// If no hero has is_leader == 1, hero_key stays -1 and m_select_hero stays null, so the
		// request button stays disabled until a hero is chosen.
		foreach( var hero in UserDataManager.Heroes.Values )
		{
			if ( hero.is_leader == 1 )
			{
				hero_key		= hero.user_hero_id;
				m_select_hero	= hero;
				break;
			}
		}
		m_guild_profile.CreateHeroIcon(hero_key, 100);


		// ShipIcon設定（母艦の情報）
		long ship_key			= -1L;
		// Same pattern for the ship: without a mothership, ship_key stays -1 and m_select_ship
		// stays null.
		foreach( var ship in UserDataManager.Ships.Values )
		{
			if ( ShipUtil.IsMotherShip( ship.ship_id ) )
			{
				ship_key		= ship.key;
				m_select_ship	= ship;
				break;
			}
		}
		m_guild_profile.CreateShipIcon(ship_key);


		// Fighting power is computed only after both icons have been created from the current
		// picks.
		m_guild_profile.CalcFightingPower();
		m_guild_profile.HeroIcon.eventClicked		= OnClickHeroIcon;
		m_guild_profile.ShipIcon.eventClicked		= OnClickShipIcon;

		
		// The last two arguments are the localized comment prompt and the 20-character limit for
		// the join comment.
		m_guild_profile.SetDefaultValue(null, 0, 0, 0, 0, Localization.Get("GUILD_SEARCH_REQUEST_JOIN_INPUT_COMMENT"), GuildDef.MaxLength.REQUEST_JOIN_COMMENT);

		
		// The profile's leader fields show the applying player's own name and level, along with
		// the current time.
		m_guild_profile.LeaderName					= UserDataManager.Param.name;
		m_guild_profile.LeaderLevel					= UserDataManager.Param.level;
		m_guild_profile.CreateTime					= TimeManager.CurrentTime;

		// Sets the request button for the starting picks, so it begins disabled if either lookup
		// above found nothing.
		OnChangeButtonState();
	}

	/// <summary>
	/// ユーザーアイコンを押した
	/// </summary>
	private void OnClickHeroIcon( IconBase icon )
	{
		// -1 is passed when no hero is selected yet.
		long selected_key			= (m_select_hero == null) ? -1 : m_select_hero.user_hero_id;

		var select_tab_menu			= SelectTabMenu.CreateTabMenu(base.gameObject, PANEL_TYPE.UI_DIALOG);
		select_tab_menu.SetCrewSettingHeroList(selected_key, 
		( SelectTabItemPart item ) =>	// 選択
		{
			// 選択不可
			if ( SelectTabMenu.IsUnableSelectRentalHero(item) ) return;

			long hero_id		= item.m_tab_item_data.personal_id;
			// personal_id is used directly as a key into UserDataManager.Heroes, and the
			// Dictionary indexer throws if the key is missing.
			m_select_hero		= UserDataManager.Heroes[ hero_id ];

			m_guild_profile.CreateHeroIcon( hero_id, 100 );
			m_guild_profile.CalcFightingPower();
			OnChangeButtonState();

			// The menu closes only after a valid pick. For a rental hero rejected above, the menu
			// stays open.
			select_tab_menu.CloseAndDestroy();
		},
		( SelectTabItemPart item ) =>	// 詳細
		{
			// キャラ詳細をリッチ表示
			ChatHeroWindow.CreateAndOpen( item.m_tab_item_data.personal_id, true );	
		}, null, null, true );
	}

	/// <summary>
	/// 艦アイコンを押した
	/// </summary>
	private void OnClickShipIcon( IconBase icon )
	{
		long selected_key			= (m_select_ship == null) ? -1 : m_select_ship.key;

		var select_tab_menu			= SelectTabMenu.CreateTabMenu(base.gameObject, PANEL_TYPE.UI_DIALOG);
		select_tab_menu.SetShipListInHomePort(selected_key, 
		( SelectTabItemPart item ) =>	// 選択
		{
			long ship_key			= item.m_tab_item_data.personal_id;
			// Ship picks are not filtered the way hero picks are. The chosen key indexes
			// UserDataManager.Ships directly.
			m_select_ship			= UserDataManager.Ships[ ship_key ];

			m_guild_profile.CreateShipIcon( ship_key );
			m_guild_profile.CalcFightingPower();
			OnChangeButtonState();

			select_tab_menu.CloseAndDestroy();
		}, null, null, null);
	}

	/// <summary>
	/// ボタンの状態を変える
	/// </summary>
	private void OnChangeButtonState()
	{
		// Enabled only when both a hero and a ship are selected. One missing keeps the button
		// disabled.
		m_request_button.isEnabled		= (m_select_hero != null && m_select_ship != null);
	}

	/// <summary>
	/// 申請を出すボタンを押した
	/// </summary>
	private void OnClickRequest(GameObject obj)
	{
		SeManager.PlaySelect();

		// Passes m_guild_profile, which holds the comment and the icons chosen in this window.
		if ( eventJoinRequest != null ) eventJoinRequest( m_guild_profile );
	}
}
