/*
 * Builds the battle result panel and animates the player's level gauge from pre-battle to
 * post-battle values. CreateNormal or CreateRaid fills the panel from UIResult.s_old_user_param
 * and a snapshot of each sortied ship's first hero, and sets the gauge to the old fraction.
 * StartLevelUp must come afterwards: it reads the updated UserDataManager data, starts each hero
 * card's own level-up and arms the gauge animation. Update then calls ExecLevelUp every frame.
 * ExecLevelUp steps the gauge with CalcLevelUp and opens a UIResultLevelAnim popup when a level is
 * crossed, until the target is reached.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


// =============================================================
public class UIResultLevel : MonoBehaviour {

	// ==============================
	// 定数定義
	private const float EXP_BAR_SPEED	= 0.5f;		// 経験値のゲージが上がる速度(1.0f := クリアペースで行き渡る)

	/// <summary>
	/// When fewer than this many hero cards are built, SetResultHeroList disables each card's box
	/// collider; with seven or more the colliders stay enabled.
	/// </summary>
	private const int LIST_SCROLL_COUNT	= 7;

	// ==============================
	// 公開パラメタ
	public UIResult	m_owner;

	public GameObject m_hero_grid;
	public GameObject m_hero_prefab;
	/// <summary>
	/// Rebuilt by SetResultHeroList with one card per entry of m_hero_old_list, in that order;
	/// StartLevelUp expects its length to equal the post-battle hero list.
	/// </summary>
	public UIResultHero[] m_hero_obj_list;

	public UILabel m_title_win_label;
	public UILabel m_title_lose_label;
	public UILabel m_title_raid_win_label;
	public UILabel m_title_raid_lose_label;

	public UILabel m_gold_label;
	public UILabel m_food_label;
	public UILabel m_rank_label;
	public UILabel m_raid_num_label;
	public UILabel m_raid_point_label;

	public UILabel m_user_name_label;
	public UILabel m_user_lv_label;
	public UILabel m_user_lv_up_label;
	public GameObject m_user_lv_up_obj;
	/// <summary>
	/// Collected by SetUserInfo, inactive children included, and replayed from the start on every
	/// level crossing in ExecLevelUp.
	/// </summary>
	public UITweener[] m_user_lv_up_tweeners;

	public UISprite m_user_lv_gauge;

	public GameObject m_star_root;
	public GameObject[] m_star_obj;
	public GameObject m_medal_root;
	public GameObject[] m_medal_obj;
	/// <summary>
	/// Indexed by the earned star count in SetClearTime, so it needs an entry for every count from
	/// zero up to the largest possible.
	/// </summary>
	public float[]	m_medal_anim_wait_time;		// メダルを入手した時の演出待ち時間

	public GameObject m_clear_time_obj;
	public UILabel m_clear_time_label;

	public GameObject m_levelup_prefab;
	public UIResultLevelAnim m_levelup_obj;
	public UILabel m_exp_label;  // 獲得経験値
	public GameObject m_campaign_obj;  // キャンペーンオブジェクト
	public UILabel m_campaign_exp_label;  // 獲得経験値
	public GameObject m_win_balloon;
    public UILabel m_win_balloon_label;

	public UISprite m_campaign_bg;
	public UILabel m_campaign_title;
	/// <summary>
	/// The two sprite names that SetCampaign chooses between for the campaign background.
	/// </summary>
	private string CAMPAIGN_NORMAL_SPR = "campaign_bg_02";
	private string CAMPAIGN_COMMAND_SPR = "guild_campaign_bg_02";

	[SerializeField]
	private UIGrid m_grid_for_disp_objs;

	[SerializeField]
	private GameObject[] m_quest_disp_objs;

	[SerializeField]
	private GameObject[] m_guild_chain_disp_objs;

	[SerializeField]
	private UICustomLabel m_guild_chain_point_labels;

	[SerializeField]
	private GameObject[] m_raid_disp_objs;

	[SerializeField]
	private UICustomLabel m_raid_point_labels;
	[SerializeField]
	private UILabel m_guild_chain_point_name_label;

	// ==============================
	// テンポラリ
	private System.Collections.Generic.List<SvUserHeroData> 	m_hero_list;
	/// <summary>
	/// Holds new objects filled with pre-battle values, unlike m_hero_list above, which holds the
	/// hero objects read from UserDataManager when StartLevelUp runs.
	/// </summary>
	private System.Collections.Generic.List<SvUserHeroData> 	m_hero_old_list;

	/// <summary>
	/// Gates ExecLevelUp; set by StartLevelUp and cleared once the gauge reaches its target.
	/// </summary>
	private bool 	m_level_up_play;
	/// <summary>
	/// Gauge position currently shown, as a level plus a fill fraction, advanced each frame by
	/// CalcLevelUp.
	/// </summary>
	private int 	m_draw_lv;
	private float	m_draw_exp_amount;

	/// <summary>
	/// Position where the animation stops, set by StartLevelUp from the post-battle level and exp.
	/// </summary>
	private int 	m_tgt_lv;
	private float	m_tgt_exp_amount;


	// -------------------------------------------------------
	// Use this for initialization
	void Start () {
		// Unity runs Start before this component's first Update, so state armed by StartLevelUp
		// before then would be reset here.
		m_level_up_play		= false;
		m_draw_lv			= 0;
		m_draw_exp_amount	= 0.0f;
		m_tgt_lv			= 0;
		m_tgt_exp_amount	= 0.0f;

		// Null means no level-up popup is open; OpenLevelUpAnim creates one only in that state.
		m_levelup_obj		= null;
		return;
	}


	// -------------------------------------------------------
	void OnDestory () {

	}


	// -------------------------------------------------------
	// Update is called once per frame
	void Update () {
		// Per-frame driver of the gauge animation; it returns at once until StartLevelUp sets
		// m_level_up_play.
		ExecLevelUp();
		return;
	}

	// -------------------------------------------------------
	public void CreateNormal() {
		// Order matters: SetResultHeroList reads the snapshot made by CreateOldHeroList, and
		// SetExpGauge sets the fill amount that StartLevelUp later takes as the animation start.
		CreateOldHeroList();

		SetResultHeroList();

		SetWinLoseLabel();

		SetUserInfo();

		SetExpGauge();

		SetMedal();

		SetCampaign();

		SetChainWinCount();
	}

	// -------------------------------------------------------
	public void CreateRaid() {
		// Same sequence as CreateNormal, with the raid title in place of the win/lose title and
		// without medals.
		CreateOldHeroList();

		SetResultHeroList();

		SetRaidTitle();

		SetUserInfo();

		SetExpGauge();

		SetCampaign();

		SetChainWinCount();
	}

	// -------------------------------------------------------
	public void SetScale() {
		for( int i = 0; i < m_hero_obj_list.Length; ++i ) {
			m_hero_obj_list[i].gameObject.transform.localScale = Vector3.one;
		}
		return;
	}

	// -------------------------------------------------------
	public void SetGuildChainQuestResultData( SvGuildChainQuestResultData guild_chain_result_data ) {
		m_guild_chain_point_name_label.text = Localization.Get( "RESULT_GUILD_CHAIN_POINT_NAME" );
		m_guild_chain_point_labels.SetTagText( guild_chain_result_data.guild_chain_point.ToString() );
		return;
	}

	// -------------------------------------------------------
	public void SetGvGChainResultData( int point ) {
		m_guild_chain_point_name_label.text = Localization.Get( "RESULT_GVG_POINT_NAME" );
		// The GvG point is prefixed with an icon tag for SetTagText, e.g. a point of 120 gives the
		// tag followed by 120.
		string text = "<icon=font_gvg_box_icon_24>";
		text += point;
		m_guild_chain_point_labels.SetTagText( text );
		return;
	}

	// -------------------------------------------------------
	public void SetDispObjs( UIResult.ResultType type ) {
		// Each case hides the other two groups before showing its own; a type outside these three
		// leaves every group as it was.
		switch( type ) {
			case UIResult.ResultType.QUEST:
			foreach( GameObject obj in m_guild_chain_disp_objs ) {
				obj.SetActive( false );
			}
			foreach( GameObject obj in m_raid_disp_objs ) {
				obj.SetActive( false );
			}
			foreach( GameObject obj in m_quest_disp_objs ) {
				obj.SetActive( true );
			}
			break;
			case UIResult.ResultType.GUILD:
			foreach( GameObject obj in m_quest_disp_objs ) {
				obj.SetActive( false );
			}
			foreach( GameObject obj in m_raid_disp_objs ) {
				obj.SetActive( false );
			}
			foreach( GameObject obj in m_guild_chain_disp_objs ) {
				obj.SetActive( true );
			}
			break;
			case UIResult.ResultType.RAID:
			foreach( GameObject obj in m_quest_disp_objs ) {
				obj.SetActive( false );
			}
			foreach( GameObject obj in m_guild_chain_disp_objs ) {
				obj.SetActive( false );
			}
			foreach( GameObject obj in m_raid_disp_objs ) {
				obj.SetActive( true );
			}
			break;
		}
		// Re-lays out the grid because the set of active children changed.
		m_grid_for_disp_objs.Reposition();
		return;
	}

	// -------------------------------------------------------
	/*!
	 * @brief ユーザーのフレンドを除くユーザの全英雄のリストをシステムから取得する。
	 */
	private void CreateOldHeroList() {
		// Takes only soldier index 0 of each ship whose sortie_index is not -1 and whose soldiers
		// array exists. Copying the fields into a new object keeps the pre-battle values even if
		// the hero object held by UserDataManager is changed later.
		m_hero_old_list = new List<SvUserHeroData>();

		foreach (SvShipAllData ship_all_data in UserDataManager.Ships.Values) {
			if (ship_all_data.sortie_index == -1) {
				continue;
			}
			
			if (ship_all_data.soldiers == null) {
				continue;
			}
			
			for (int s = 0; s < ship_all_data.soldiers.Length; ++s) {
				if ( s == 0) {
					SvUserHeroData old_hero = new SvUserHeroData();			
					old_hero.user_hero_id = ship_all_data.soldiers[s].hero.user_hero_id;
					old_hero.hero_id = ship_all_data.soldiers[s].hero.hero_id;
					old_hero.level = ship_all_data.soldiers[s].hero.level;
					old_hero.exp = ship_all_data.soldiers[s].hero.exp;
					old_hero.rarity = ship_all_data.soldiers[s].hero.rarity;
					old_hero.job_level = ship_all_data.soldiers[s].hero.job_level;

					m_hero_old_list.Add( old_hero ) ;				
				}
			}
		}

		return;
	}

	/*!
	 * @brief ユーザーのフレンドを除くユーザの全英雄のリストをシステムから取得する。
	 */
	private void CreateHeroList() {
		// Same filter as CreateOldHeroList, but it stores the hero objects themselves;
		// StartLevelUp matches them to cards by user_hero_id rather than by position.
		m_hero_list  = new List<SvUserHeroData>();

		foreach (SvShipAllData ship_all_data in UserDataManager.Ships.Values) {

			if (ship_all_data.sortie_index == -1) {
				continue;
			}
			
			if (ship_all_data.soldiers == null) {
				continue;
			}
			
			for (int s = 0; s < ship_all_data.soldiers.Length; ++s) {
				if ( s == 0) {
					m_hero_list.Add( ship_all_data.soldiers[s].hero );
				}
			}
		}
		
		return;
	}

	// -------------------------------------------------------
	private void SetResultHeroList() {
		SvUserHeroData[] hero_list = m_hero_old_list.ToArray();
		
		// One card per snapshot hero; an empty snapshot gives an empty array and no cards.
		m_hero_obj_list = new UIResultHero[hero_list.Length];
		
		UIGrid grid = m_hero_grid.GetComponent<UIGrid>();

		for( int i = 0; i < m_hero_obj_list.Length; ++i ) {

			SvUserHeroData user_hero_data = hero_list[i];

			GameObject obj		= SceneManager.Instantiate ( m_hero_prefab ) as GameObject;

			m_hero_obj_list[i]	= obj.GetComponent<UIResultHero>();
			grid.AddChild( m_hero_obj_list[i].gameObject.transform );
			// Scale and position are reset after AddChild has placed the card under the grid.
			m_hero_obj_list[i].gameObject.transform.localScale		= Vector3.one;
			m_hero_obj_list[i].gameObject.transform.localPosition	= Vector3.zero;
			m_hero_obj_list[i].m_owner		= this;
			m_hero_obj_list[i].SetResultHero( user_hero_data );

			// With fewer than LIST_SCROLL_COUNT cards every collider is turned off, e.g. 4 heroes
			// give 4 cards with colliders disabled.
			if( hero_list.Length < LIST_SCROLL_COUNT )
			{
				m_hero_obj_list[i].m_box_collider.enabled = false;
			}
		}
		
		return;
	}

	// -------------------------------------------------------
	private void SetWinLoseLabel() {
		// The raid titles are hidden so only one quest title shows; PvP battles use the PvP text
		// keys.
		m_title_raid_win_label.gameObject.SetActive( false );
		m_title_raid_lose_label.gameObject.SetActive( false );

		if (m_owner.IsWin()) {
			m_title_win_label.gameObject.SetActive( true );
			m_title_lose_label.gameObject.SetActive( false );
			if( BtlMain.GetBtlMain().IsPvPBattle() ) {
				m_title_win_label.text = Localization.Get( "RESULT_PVP_WIN" );
			} else {
				m_title_win_label.text = Localization.Get( "RESULT_QUEST_WIN" );
			}

		} else {
			m_title_win_label.gameObject.SetActive( false );
			m_title_lose_label.gameObject.SetActive( true );
			if( BtlMain.GetBtlMain().IsPvPBattle() ) {
				m_title_lose_label.text = Localization.Get( "RESULT_PVP_LOSE" );
			} else {
				m_title_lose_label.text = Localization.Get( "RESULT_QUEST_LOSE" );
			}
		}

		return;
	}

	// -------------------------------------------------------
	private void SetRaidTitle() {
		m_title_win_label.gameObject.SetActive( false );
		m_title_lose_label.gameObject.SetActive( false );

		if (m_owner.IsWin()) {
			m_title_raid_win_label.gameObject.SetActive( true );
			m_title_raid_lose_label.gameObject.SetActive( false );

			m_title_raid_win_label.text = Localization.Get( "RAID_RESULT" );

		} else {
			m_title_raid_win_label.gameObject.SetActive( false );
			m_title_raid_lose_label.gameObject.SetActive( true );

			// A raid loss reuses the PvP lose text key.
			m_title_raid_lose_label.text = Localization.Get( "RESULT_PVP_LOSE" );
		}
	}

	// -------------------------------------------------------
	private void SetUserInfo() {
		m_user_name_label.text = UserDataManager.Param.name + Localization.Get("BTL_LBL_PIRATES");
		// The level label shows the pre-battle level; the level-up object stays hidden until
		// ExecLevelUp reaches a new level.
		m_user_lv_label.text	= Localization.Get("RESULT_LV") + UIResult.s_old_user_param.level;
		m_user_lv_up_tweeners	= m_user_lv_up_obj.GetComponentsInChildren<UITweener>(true);
		m_user_lv_up_obj.SetActive ( false );
	}

	// -------------------------------------------------------
	private void SetMedal() {
		// The first got_medal_num medal objects are shown and the rest hidden, e.g. 2 stars with 3
		// objects show indices 0 and 1; zero or less hides all.
		int got_medal_num = m_owner.m_result_data.m_got_star_count;

		m_star_root.SetActive ( false );
		m_medal_root.SetActive( true );

		for(int i = 0; i < m_medal_obj.Length; ++i ) {
			if (i < got_medal_num) {
				m_medal_obj[i].SetActive( true );
			}
			else {
				m_medal_obj[i].SetActive( false );
			}
		}
	}

	// -------------------------------------------------------
	public void StartLevelUp() {
		// The gauge animates from the fill amount SetExpGauge left on it to the fraction within
		// the new level, e.g. from Lv.5 at 0.8 to Lv.6 at 0.2.
		int old_lv			= UIResult.s_old_user_param.level;
		int new_lv			= UserDataManager.Param.level;
		int exp				= UserDataManager.Param.exp;

		int lower_lv		= new_lv;
		int upper_lv		= lower_lv + 1;

		m_draw_lv			= old_lv;
		m_draw_exp_amount	= m_user_lv_gauge.fillAmount;

		m_tgt_lv			= new_lv;
		m_tgt_exp_amount	= CalcUserLevelAmount( lower_lv, upper_lv, exp );

		m_level_up_play		= true;


		CreateHeroList();

		SvUserHeroData[] hero_list = m_hero_list.ToArray();

		// On a count mismatch the gauge animation still plays, since m_level_up_play is already
		// set, but hero cards, the gained exp label and the event tracking are skipped.
		if( m_hero_obj_list.Length != hero_list.Length ) {
			BtlFunc.DEBUG_WARNING( "出撃前にリストアップした英雄と出撃後にもらったUserDataManagerからリストアップした英雄数がちがう" );
			BtlFunc.DEBUG_WARNING( "OLD = " + m_hero_obj_list.Length + " : NEW = " + hero_list.Length );
			BtlFunc.DEBUG_BREAK();
			return;
		}

		for( int i = 0; i < m_hero_obj_list.Length; ++i ) {
			// Cards are matched by user_hero_id; a card with no match keeps its pre-battle state.
			SvUserHeroData new_hero_data = FindNewUserHeroData( m_hero_obj_list[i].m_old_user_hero_data.user_hero_id );
			if( new_hero_data != null ) {
				m_hero_obj_list[i].StartLevelUp( new_hero_data );
			}
		}

		// The shown gain is new minus old exp, e.g. 1500 - 1200 shows 300.
		int exp_diff = UserDataManager.Param.exp - UIResult.s_old_user_param.exp;
		string exp_diff_txt = exp_diff.ToString();
		m_exp_label.text = exp_diff_txt;

		// アジャストイベント
		if( old_lv < 3 && new_lv >= 3 ) {
			AdjustHelper.TrackEvent( AdjustHelper.TOKEN_KEY.LV_3 );
		}

		return;
	}

	// -------------------------------------------------------
	private SvUserHeroData FindNewUserHeroData( long old_user_hero_id ) {
		// Linear search returning the first hero with the given id, or null.
		for( int i = 0; i < m_hero_list.Count; ++i ) {
			if( m_hero_list[i].user_hero_id == old_user_hero_id ) {
				return m_hero_list[i];
			}
		}
		return null;
	}

	// -------------------------------------------------------
	private float CalcUserLevelAmount( int lv, int next_lv, int exp ) {
		// Returns the fraction of the way from lv's req_exp to next_lv's req_exp, e.g. 1000 and
		// 1500 with exp 1250 give 0.5. Missing data for lv gives 0. Missing data for next_lv is
		// treated as the maximum level and gives a full gauge.
		SvUserLevelData level_data		= BaseDataManager.GetSvUserLevelData( lv );
		SvUserLevelData next_level_data	= BaseDataManager.GetSvUserLevelData( next_lv );

		int				req_exp			= 0;
		int				next_req_exp	= 0;
		bool			is_max_lv		= false;
		bool			no_level_data	= false;

		if( level_data != null ) {
			req_exp			= level_data.req_exp;
		} else {
			BtlFunc.DEBUG_WARNING( "ユーザーレベルデータがありません。 : Lv." + lv );
			BtlFunc.DEBUG_BREAK();
			no_level_data	= true;
		}

		if( next_level_data != null ) {
			next_req_exp	= next_level_data.req_exp;
		} else {
			is_max_lv		= true;
		}

		if( no_level_data ) {
			return 0.0f;
		} else if( is_max_lv ) {
			return 1.0f;
		} else {
			return CalcExpAmount( exp, req_exp, next_req_exp );
		}
	}

	// -------------------------------------------------------
	public void SetResouce() {
		m_gold_label.gameObject.SetActive( true );
		m_food_label.gameObject.SetActive( true );
		m_raid_num_label.gameObject.SetActive( false );
		m_raid_point_label.gameObject.SetActive( false );
		
		// Index 0 of m_got_resouce is shown as gold and index 1 as food.
		m_gold_label.text		= m_owner.m_result_data.m_got_resouce[ 0 ].ToString();
		m_food_label.text		= m_owner.m_result_data.m_got_resouce[ 1 ].ToString();

		m_rank_label.text		= "999";
	}

	// -------------------------------------------------------
	public void SetRaidPoint() {
		m_raid_num_label.gameObject.SetActive( true );
		m_raid_point_label.gameObject.SetActive( true );
		m_gold_label.gameObject.SetActive( false );
		m_food_label.gameObject.SetActive( false );
		
		m_raid_num_label.text		= "$100";
		m_raid_point_label.text		= "$100";
		m_rank_label.text		= "999";
	}

	// -------------------------------------------------------
	private void SetExpGauge() {
		int old_exp	= UIResult.s_old_user_param.exp;
		int old_lv	= UIResult.s_old_user_param.level;
		int old_upper_lv = old_lv + 1;

		// Initial gauge from the pre-battle level and exp; StartLevelUp starts its animation from
		// this value.
		m_user_lv_gauge.fillAmount	= CalcUserLevelAmount( old_lv, old_upper_lv, old_exp );
	}

	// -------------------------------------------------------
	public void SetDamageRate() {
		// The damage rate is 1 minus the HP ratio of ship index 0. On a win it is clamped to 0 to
		// 0.99, so a ratio of 0 shows 0.99 rather than 1.
		float damage_rate   = 1.0f - BtlMain.GetBtlMain().m_game_param.m_ship_hps[0].GetRatio();
		if( m_owner.IsWin() ){
			damage_rate = BtlFunc.Clampf(damage_rate, 0f, 0.99f);
		}
		m_clear_time_label.text = String.Format(Localization.Get("RESULT_DAMAGE_RATE"), damage_rate);
	}

	// -------------------------------------------------------
	public void SetClearTime() {
		if( m_owner.IsWin() ) {
			float limit_time	= BtlMain.GetBtlMain().m_game_param.m_time_limit;
			// The remaining time is the limit minus the elapsed timer rounded down, e.g. limit 180
			// and timer 62.7 give 118.
			float timer			= Mathf.Floor( BtlMain.GetBtlMain().m_game_param.m_timer );

			m_clear_time_label.text = UITimeKeeper.FormatToTimeLeftText( limit_time - timer, Localization.Get( "RESULT_CLEAR_TIME" ) );

			int got_star_num = m_owner.m_result_data.m_got_star_count;
			
			// The label's slide-in is delayed by the medal animation time for the earned star
			// count.
			m_clear_time_label.GetComponent<TweenPosition>().delay = m_medal_anim_wait_time[ got_star_num ];
			
			m_clear_time_label.gameObject.SetActive( true );
		} else {
			m_clear_time_label.gameObject.SetActive( false );
		}
	}

	// -------------------------------------------------------
	public static int CalcLevelUpLv( int exp, int[] exp_list ) {
		// Returns the index of the first threshold above exp, e.g. {0,100,300} with exp 150 gives
		// 2; exp at or above every threshold gives 1.
		for( int i = 0; i < exp_list.Length; ++i ) {
			if( exp < exp_list[ i ] ) {
				return i;
			}
		}
		return 1;
	}

	// -------------------------------------------------------
	public static float CalcExpAmount( int exp, int start_exp, int end_exp ) {
		// Unclamped fraction of exp between start_exp and end_exp; an empty or reversed range
		// gives 1.
		int diff = end_exp - start_exp;
		if( diff > 0 ) {
			float amount = ( float )( exp - start_exp ) / ( float )diff;
			return amount;
		}
		return 1.0f;
	}

	// -------------------------------------------------------
	public static void CalcLevelUp( out bool is_end, out bool just_lv_up, ref int draw_lv, ref float draw_amount, int tgt_lv, float tgt_amount, int old_lv ) {
		// Positions are measured in levels above old_lv plus the fill fraction. Each call moves
		// the fill by a tenth of the remaining distance, clamped to 0.001 to 100, so the gauge
		// slows near the target but keeps moving forward. E.g. old 5, drawn Lv.5 at 0.4, target
		// Lv.6 at 0.3: the distance is 1.3 - 0.4 = 0.9, the step is 0.09 and the fill becomes
		// 0.49.
		is_end	= false;

		just_lv_up	= false;

		int tgt_lv_diff		= tgt_lv - old_lv;
		int draw_lv_diff	= draw_lv - old_lv;

		float tgt_exp		= tgt_lv_diff * 1.0f + tgt_amount;
		float draw_exp		= draw_lv_diff * 1.0f + draw_amount;

		float diff_exp		= ( tgt_exp - draw_exp ) * 0.1f;

		draw_amount  		= draw_amount + BtlFunc.Clampf( diff_exp, 0.001f, 100.0f );

		// Below the target level the fill wraps to 0 and the level advances when it reaches 1; at
		// the target level it snaps to tgt_amount and reports the end.
		if( draw_lv < tgt_lv ) {
			if( draw_amount >= 1.0f ) {
				++draw_lv;
				draw_amount = 0.0f;

				just_lv_up = true;
			}
		} else if( draw_amount >= tgt_amount ) {
			draw_amount = tgt_amount;
			is_end = true;
		}

		return;
	}

	// -------------------------------------------------------
	private void ExecLevelUp() {
		if( !m_level_up_play ) {
			return;
		}

		bool is_end, just_lv_up;
		// The pre-battle level is the origin against which the drawn and target positions are
		// compared.
		CalcLevelUp( out is_end, out just_lv_up, ref m_draw_lv, ref m_draw_exp_amount, m_tgt_lv, m_tgt_exp_amount, UIResult.s_old_user_param.level );

		m_user_lv_gauge.fillAmount	= m_draw_exp_amount;

		if( just_lv_up ) {
			m_user_lv_up_obj.SetActive( true );
			// Null until SetUserInfo has run.
			if(m_user_lv_up_tweeners != null)
			{
				foreach(UITweener tweener in m_user_lv_up_tweeners)
				{
					tweener.ResetToBeginning();
					tweener.PlayForward();
				}
			}

			// Shows the level just reached, which can be below the final level when several levels
			// are gained.
			m_user_lv_up_label.text = Localization.Get("RESULT_LV") + m_draw_lv;

			// -1 marks a value that did not grow; SetLevelUpAnimText adds a line only for values
			// above 0.
			int stamina_max = -1;
			int friend_max = -1;
			if( m_owner.m_sv_levelup_data != null ) {
				int diff_stamina_max = m_owner.m_sv_levelup_data.stamina_max - m_owner.m_sv_levelup_data.stamina_max_before;
				int diff_friend_max = m_owner.m_sv_levelup_data.friend_max - m_owner.m_sv_levelup_data.friend_max_before;

				if( diff_stamina_max > 0 ) {
					stamina_max = m_owner.m_sv_levelup_data.stamina_max;
				}

				if( diff_friend_max > 0 ) {
					friend_max = m_owner.m_sv_levelup_data.friend_max;
				}
			}

			OpenLevelUpAnim( stamina_max, friend_max );
		}

		if( is_end ) {
			m_level_up_play		= false;
		}

		return;
	}

	// -------------------------------------------------------
	private void OpenLevelUpAnim( int stamina_max, int friend_max ) {
		// A popup is created only when none is open; a later level crossing while it is still open
		// neither creates another nor updates its text.
		if( m_levelup_obj == null ) {
			GameObject obj			= SceneManager.Instantiate( m_levelup_prefab ) as GameObject;
			obj.transform.parent	= this.transform;
			obj.transform.localPosition		= Vector3.zero;
			obj.transform.localScale		= Vector3.one;

			m_levelup_obj			= obj.GetComponent< UIResultLevelAnim >();
			m_levelup_obj.SetLevelUpAnimText( stamina_max, friend_max );
			m_levelup_obj.m_levelup_listener.onClick += new UIEventListener.VoidDelegate ( OnClickedLevelUpAnim );
		}
		return;
	}

	// -------------------------------------------------------
	public void	OnClickedLevelUpAnim( GameObject go ) {
		if( m_levelup_obj != null ) {
			// Unsubscribes and clears the reference so the next level crossing can open a fresh
			// popup.
			m_levelup_obj.m_levelup_listener.onClick -= new UIEventListener.VoidDelegate ( OnClickedLevelUpAnim );
			UnityEngine.Object.Destroy( m_levelup_obj.gameObject );
			m_levelup_obj			= null;
		}
		return;
	}

	// -------------------------------------------------------
	private void SetCampaign() {// キャンペーンがあれば
		// ギルドチェインの場合はキャンペーンは無効にする。
		if( BtlMain.GetBtlMain().IsGvGChainBattle() ) {
			return;
		}
		SvCampaignData data;
		// For a QUEST_EXP_RATE campaign, {0} in its text is replaced by param1, and is_guild_cmd
		// of 1 switches to the command sprite and title.
		bool is_campaign = CampaignUtil.IsBattleCampaign( out data, CampaignTypeDef.QUEST_EXP_RATE );
		if( is_campaign ) {
			m_campaign_obj.SetActive( true );

			string text = data.text;
			int param = data.param1;
			text	= text.Replace( "{0}", param.ToString() );
			m_campaign_exp_label.text = text;

			if( data.is_guild_cmd == 1 ) {
				m_campaign_bg.spriteName = CAMPAIGN_COMMAND_SPR;
				m_campaign_title.text = Localization.Get( "COMMON_COMMAND_LABEL" );
			} else {
				m_campaign_bg.spriteName = CAMPAIGN_NORMAL_SPR;
				m_campaign_title.text = Localization.Get( "COMMON_CAMPAIN_LABEL" );
			}
		}

		return;
	}

	// -------------------------------------------------------
	private void SetChainWinCount() {
		// Guild and GvG chains count the rounds since start_round, while plain chains count from
		// round; a win adds one. E.g. start_round 2, round 4 and a win give 3.
		int win_count = 0;
		if( BtlMain.GetBtlMain().IsGuildChainBattle() ) {
			win_count = GameWork.s_btl_start_data.round - GameWork.s_btl_start_data.start_round;
			if( m_owner.IsWin() ) {
				++win_count;
			}
		} else if( BtlMain.GetBtlMain().IsGvGChainBattle() ) {
			win_count = GameWork.s_btl_start_data.round - GameWork.s_btl_start_data.start_round;
			if( m_owner.IsWin() ) {
				++win_count;
			}
		} else if(BtlMain.GetBtlMain().IsChainBattle()) {
			win_count = GameWork.s_btl_start_data.round;
			if( m_owner.IsWin() ) {
				++win_count;
			}
		} else {
			win_count = 0;
		}
		SetWinCount( win_count );
	}

	// -------------------------------------------------------
	private void SetWinCount( int win_count ) {
		// The balloon appears only for a positive count; GvG chains use their own text key.
		if( win_count > 0 ) {
            if(BtlMain.GetBtlMain().IsGvGChainBattle()) {
	            m_win_balloon.SetActive( true );
	            string text = Localization.Get( "BTL_LBL_GVG_WIN_COUNT" );
	            text	= text.Replace( "{0}", win_count.ToString() );
	            m_win_balloon_label.text	= text;            	
            }
            else {
	            m_win_balloon.SetActive( true );
	            string text = Localization.Get( "BTL_LBL_CHAIN_WIN_COUNT" );
	            text	= text.Replace( "{0}", win_count.ToString() );
	            m_win_balloon_label.text	= text;
			}
		} else {
			m_win_balloon.SetActive( false );
		}
	}
}
