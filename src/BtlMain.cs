/*
 * Drives one battle scene as a frame-by-frame state machine: ChangeMode stores a BATTLE_MODE and
 * runs that mode's Init_ step once, and Update and LateUpdate then run the matching Exec_ steps
 * every frame. A battle moves from table and asset-bundle loading through a load coroutine and
 * Init, into an intro or enemy-select stage and a wait stage, then the live BATTLE, then the
 * PRODUCT end sequence. From there it goes to an optional end drama or a Grand Arena round result,
 * then the result and friend screens and finally NEXT_SCENE. ExecPlay is the shared simulation
 * tick for the intro, wait and battle modes, and its stop, slow and replay state lives in fields
 * of this class and in the static GameWork start data. Chain, Grand Arena and GvG runs pass
 * through NEXT_ROUND_LOOP while the next round is requested, and other code reaches the instance
 * through GetBtlMain.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//-----------------------------------------------------------------------------
/**
* バトルメインクラス
*/
//-----------------------------------------------------------------------------
public class BtlMain : SceneObject {
	// ==============================
	// public.
	// ==============================
	public BtlPlayer[] m_player;			//!< プレイヤー配列

	public FlyManager m_fly_manager;		//!< 弾管理.

	public BtlEffectManager m_effect_manager;		//!< エフェクト管理

	/// <summary>
	/// Taken from BtlTblLoad.Instance in Exec_LOAD_TBL, which waits until its IsLoading turns
	/// false.
	/// </summary>
	public BtlTblLoad m_tbl_loader;         //!< データ読み込みオブジェクト.

	public BtlCamera m_btl_camera;			//!< カメラ

	/// <summary>
	/// Handed to the camera in LoadCoroutine, which then calculates its size from the registered
	/// widgets.
	/// </summary>
	public UIWidget m_widget;				//!< ウィジェット

	public GameObject m_btl_world;          //!< Unit,ship 全部の親オブジェクト
	public BtlSpriteManager m_sprite_manager;	// スプライトマネージャー
	/// <summary>
	/// Loaded first in LoadCoroutine, before the bullet and effect managers.
	/// </summary>
	public PathFindManager m_path_find_manager;	// パス探索

	/// <summary>
	/// Set to RECORD or REPLAY by SetReplayMode during Init; SetRandSeed reads that mode
	/// afterwards, so the two calls must stay in that order.
	/// </summary>
	public ReplayController m_replay_controller;	// リプレイ制御
	public BtlDebugDraw m_debug_draw;			//デバッグ描画

	public SkillManager m_skill_manager;    // スキル
	/// <summary>
	/// Fetched from the UIManager singleton in LoadCoroutine; its flag is set when a stop starts
	/// and cleared in ResetStop.
	/// </summary>
	public AnimationTimeScale m_ui_anim_time_scale;	//!< UI 用の
	/// <summary>
	/// Added as a component in Start; RegistBattleAnimation fills its list with every ship
	/// Animation, and stop handling turns its flag off and back on.
	/// </summary>
	public AnimationTimeScale m_anim_time_scale;
	public ParticleSystemTimeScale m_ps_time_scale;

	public StageEffectManager m_stage_effect_manager;	// ステージエフェクト管理

	public float m_cannon_reload_sec = 10f;	// 攻撃リロード時間(設定値で変更される)

	/// <summary>
	/// Current state of the Update/LateUpdate switches; change it through ChangeMode so that the
	/// mode's Init_ step runs.
	/// </summary>
	public BATTLE_MODE m_mode;		// ゲームモード

	/// <summary>
	/// Taken in Start from the first non-null of the GameWork, PrototypeTitle and EditMain start
	/// data; Start then overwrites each side's hero role and ship attack flag.
	/// </summary>
	public BtlStartData m_start_data;		//!< バトル開始情報

	/// <summary>
	/// Created fresh in Start and initialised in Init; its timer flags and m_is_end drive the wait
	/// modes and the hand-over to PRODUCT.
	/// </summary>
	public GameParam m_game_param;		//!< ゲーム管理

	public float m_enemy_speed;			//!< 敵速度

	public Vector3 m_initial_pos_offset;		//!< 初期位置オフセット
	public float m_cannon_damage_rate;			//!< 大砲の威力調整

	/// <summary>
	/// ExecPlay skips all simulation while this is STOP; STOP_SKILL_MOTION lets the simulation
	/// continue.
	/// </summary>
	public STOP_MODE m_stop_mode;		//!< STOP のパターン

	/// <summary>
	/// Set true when the intro or chain wait starts or when a PvP, Grand Arena or GvG start is
	/// processed.
	/// </summary>
	public bool m_is_battle_started;		//!< バトルが始まったかを判定

	/// <summary>
	/// Written to player preferences in InitResult and NextChainRound for some battle types.
	/// </summary>
	public AUTO_MODE m_auto_mode;		//!< オートモード
	public SPEED_MODE m_speed_mode;		//!< スピードモード

	/// <summary>
	/// Countdown used by ExecStop: -1 means disarmed, a positive value is decremented once per
	/// ExecPlay, and the stop starts when it reaches zero.
	/// </summary>
	public int m_stop_wait_frame = -1;			// ここで指定したフレーム数後にストップする。
	/// <summary>
	/// Same countdown scheme for ExecResetStop; SetStop and SetStopClear each arm one counter and
	/// disarm the other.
	/// </summary>
	public int m_reset_stop_wait_frame = -1;	// ここで指定したフレーム数後にストップ解除する。

	/// <summary>
	/// Cached from IsFortBattle in Init and passed to the ocean's Init.
	/// </summary>
	public bool m_is_fort_battle;		//!< 要塞バトルか

	/// <summary>
	/// Added as a component in Start, loaded in LoadCoroutine, and run by ExecPlay only in frames
	/// where the battle has not ended.
	/// </summary>
	public BtlEventDrama m_event_drama;		//!< イベントドラマへのポインタ

	/// <summary>
	/// Created from the start data's background model in LoadCoroutine; GetOceanHeight measures
	/// from its transform.
	/// </summary>
	public Ocean m_ocean;	// 海

	/// <summary>
	/// Reads m_load_completed, which LoadCoroutine sets only after every load step, including the
	/// wait for effect loading.
	/// </summary>
	public bool IsLoadComplete { get { return m_load_completed; } }

	/// <summary>
	/// Set true near the end of Init, after players, sprites and UI are initialised but before the
	/// random seed is chosen.
	/// </summary>
	public bool IsInitComplete { get; private set; }

	/// <summary>
	/// Consumed by the next ExecStop, which clears it and switches m_stop_mode to
	/// STOP_SKILL_MOTION.
	/// </summary>
	public bool m_stop_mode_skill_motion;	//!< スキルモーション再生開始指示

	// ==============================
	// private.
	// ==============================

	//-----------------------------------------------------------------------------
	/**
	* 初期化
	*/
	//-----------------------------------------------------------------------------
	private void Awake()
	{
		// UIの読み込み
		UIManager.BeginGroup("battle");
		// The battle UI is created inside the "battle" group, so OnDestroy can remove it with one
		// ClearGroup call.
		UIManager.Create("Assets/Resources/Prefabs/Interfaces/BattleUIRoot.prefab", PANEL_TYPE.UI_MAIN, UIAnchor.Side.Center);
		UIManager.EndGroup();

		BtlFunc.SetTimeSpeed(1);											// 通常のタイムスピード
		BtlFunc.SetGameSpeedRate( 1.0f);									// 通常のスピード比率
		// The flag is true only when the define value equals BtlDef.BTL_MODIFIED_MANTIS_FLG_ON;
		// any other value leaves it false.
		BtlFunc.s_is_on_critical_penetrate = ( BaseDataManager.GetDefineData( DefineDataType.MODIFIED_MANTIS_NO_15522 ) == BtlDef.BTL_MODIFIED_MANTIS_FLG_ON ) ;	// クリティカル貫通効果の計算が修正されたかどうか
		// Each limit below keeps its BtlDef default unless the define table returns a positive
		// value; zero or negative values are ignored.
		float temp = BaseDataManager.GetDefineData(DefineDataType.TOTAL_ATTACK_RATE_LIMIT);
		if (temp > 0.0f)
		{
			BtlDef.TOTAL_ATTACK_RATE_LIMIT = temp;
		}
		temp = BaseDataManager.GetDefineData(DefineDataType.TOTAL_HEAL_RATE_LIMIT);
		if (temp > 0.0f)
		{
			BtlDef.TOTAL_HEAL_RATE_LIMIT = temp;
		}
		temp = BaseDataManager.GetDefineData(DefineDataType.CALC_LIMIT_OVER_HEAL_MAX);
		if (temp > 0.0f)
		{
			BtlDef.CALC_LIMIT_OVER_HEAL_MAX = temp;
		}
		temp = BaseDataManager.GetDefineData(DefineDataType.LIMIT_OVER_HEAL_MAX);
		if (temp > 0.0f)
		{
			// The float define value is truncated toward zero for this integer limit, e.g. 150.9
			// becomes 150.
			BtlDef.LIMIT_OVER_HEAL_MAX = (int)temp;
		}
		// Unlike the limits above, these two are assigned without a check, so a zero from the
		// define table becomes the limit.
		BtlDef.DAMAGE_CUT_RATE_LIMIT = BaseDataManager.GetDefineData(DefineDataType.DAMAGE_CUT_RATE_LIMIT);
		BtlDef.DAMAGE_RESIST_RATE_LIMIT = BaseDataManager.GetDefineData(DefineDataType.DAMAGE_RESIST_RATE_LIMIT);

		// The move speed bounds are also copied without a positivity check.
		BtlFunc.s_move_speed_min =  BaseDataManager.GetDefineData(DefineDataType.MOVE_SPEED_MIN);
		BtlFunc.s_move_speed_max = BaseDataManager.GetDefineData(DefineDataType.MOVE_SPEED_MAX);

		BtlFunc.s_is_on_st_change_attack = ( BaseDataManager.GetDefineData( DefineDataType.MODIFIED_MANTIS_NO_16723 ) == BtlDef.BTL_MODIFIED_MANTIS_FLG_ON ) ;

		// Pins both the target and the capture frame rate for the whole battle; ResetBtlFrameRate
		// undoes this in OnDestroy.
		SetBtlFrameRate();
	}

    /// <summary>
    /// フェードイン完了時の通信
    /// </summary>
    private void SendCompleteFadein()
    {
        // Its only effect is the TutorialManager request; no battle state changes here.
        TutorialManager.RequestIngameTutorial_RTS();
    }

	//-----------------------------------------------------------------------------
	/**
	* 終了処理
	*/
	//-----------------------------------------------------------------------------
	private void OnDestroy()
	{
		// Collision scales by Time.timeScale for slow motion, so the scale may still hold a battle
		// value when the scene is destroyed.
		Time.timeScale = 1.0f;		// とりあえず戻しておく。

		ResetBtlFrameRate();

		//===========================================
		// UI の後始末
		//===========================================
		UIManager.ClearGroup( "battle");
		// The asset-bundle unload walks the same start data as the load, so m_start_data must
		// still be set when this runs.
		m_effect_manager.Release();
		LoadAndUnloadBtlAssetBundle( false);
	}

	//-----------------------------------------------------------------------------
	/* public
	* シーン読み込みが完了したかを取得
	* @retval true	完了
	*/
	//-----------------------------------------------------------------------------
	public override bool IsSceneLoadCompleted()
	{
		// Turns true only at the end of LoadCoroutine, so the scene counts as loaded before Init
		// has run.
		return IsLoadComplete;
	}

	// ==============================
	// プライベートメソッド.
	// ==============================

	/** バトルのフレームレートを設定 */
	private void SetBtlFrameRate()
	{
		// Time.captureFramerate makes Unity advance time by a fixed 1/FRAME_RATE per frame
		// regardless of real elapsed time, so each frame is one equal simulation step.
		Application.targetFrameRate = BtlDef.FRAME_RATE;
		Time.captureFramerate = BtlDef.FRAME_RATE;
	}

	/** バトルのフレームレートを再設定 */
	private void ResetBtlFrameRate()
	{
		// Returns to Unity's defaults for the rest of the game: a 60 fps target, and a
		// captureFramerate of 0 restores real elapsed time.
		Application.targetFrameRate = 60;
		Time.captureFramerate = 0;
	}

	//-----------------------------------------------------------------------------
	/**
	* 初期化
	*/
	//-----------------------------------------------------------------------------
	private void Start() {
		// Published before anything else, so GetBtlMain() calls made from this object's own states
		// resolve to this instance.
		s_battle_main = this;

		// Fresh objects for each scene; Init calls their Init methods later, after loading.
		m_game_param = new GameParam();
		m_command_rand_seed = new ReplayCommand();
		m_command_battle_start = new ReplayCommand();
		m_command_battle_end = new ReplayCommand();

		// イベントドラマ制御の作成
		m_event_drama = gameObject.AddComponent<BtlEventDrama>();

		// NONE makes the first Update call Exec_NONE, which starts table loading; no Init_ step
		// runs for this first mode because it is set directly, not through ChangeMode.
		m_mode = BATTLE_MODE.NONE;					// 初期ゲームモード
		m_load_completed = false;                   // ロード完了フラグ
		IsInitComplete = false;			// 初期化済みフラグ
		m_slow_timer = 0.0f;		// スローモーション有効時間
		m_stop_mode = STOP_MODE.NO_STOP;

		m_stop_mode_skill_motion = false;

		m_is_battle_started = false;		// バトルが始まったか
		m_result_wait_end = false;			// リザルトの待ち

		m_auto_mode = AUTO_MODE.OFF;
		m_speed_mode = SPEED_MODE.ONE;

		m_stop_wait_frame = -1 ;			//!< ここで指定したフレーム数後にストップする。
		m_reset_stop_wait_frame = -1;		//!< ここで指定したフレーム数後にストップ解除する。

		// Cleared here and set only when Exec_PVP_GA_SELECT_ENEMY starts the battle itself;
		// SaveReplayWork then records -1 as the start frame.
		m_pvp_ga_auto_start = false;

		m_ga_skip_timer = 0.0f;

		m_anim_time_scale = gameObject.AddComponent<AnimationTimeScale>();

		BtlFunc.Init();

		// The sources are checked in this order and the first non-null one wins; none of them is
		// cleared here.
		if (GameWork.s_btl_start_data != null)
		{
			m_start_data = GameWork.s_btl_start_data;
		}
		else if (PrototypeTitle.s_btl_start_data != null)
		{
			m_start_data = PrototypeTitle.s_btl_start_data;
		}
		else if (EditMain.s_btl_start_data != null)
		{
			m_start_data = EditMain.s_btl_start_data;
		}

		// 自軍は攻撃役、敵軍は防衛役.
		m_start_data.player_data[(int)PLAYER_TYPE.PLAYER].hero_ad_type = AD_TYPE.ATTACK;
		m_start_data.player_data[(int)PLAYER_TYPE.ENEMY].hero_ad_type = AD_TYPE.DEFENSE;
		// The player side gets ship_atk equal to is_player_atk and the enemy side its negation, so
		// exactly one side attacks with ships.
		m_start_data.player_data[(int)PLAYER_TYPE.PLAYER].ship_atk = m_start_data.is_player_atk ? true : false;
		m_start_data.player_data[(int)PLAYER_TYPE.ENEMY].ship_atk = m_start_data.is_player_atk ? false : true;

		// The raid check needs a last quest; when there is no last quest the BGM starts.
		var last_quest = QuestUtil.GetLastBaseQuest();
		// When the last quest is a raid quest, no BGM is started here.
		if (last_quest != null && (last_quest.type == GameDef.QUEST_RAID || last_quest.type == GameDef.QUEST_RAID_EVNET))
		{
		}
		else
		{
			BgmManager.StartBGM(m_start_data.bgm_name);
		}
	}

	//-----------------------------------------------------------------------------
	/**
	* BtlMain のインスタンス取得
	*/
	//-----------------------------------------------------------------------------
	public static BtlMain GetBtlMain()
	{
		// Returns the instance stored by the latest Start; it is null until some BtlMain has run
		// Start.
		return( s_battle_main);
	}

	//-----------------------------------------------------------------------------
	/**
	* 毎フレーム更新
	*/
	//-----------------------------------------------------------------------------
	public void Update() {
		// When an Exec_ step calls ChangeMode, the new mode's Init_ runs at once, but its Exec_
		// first runs on the next Update.
		switch( m_mode) {
		// 初期状態.
		case BATTLE_MODE.NONE:				Exec_NONE();				break;
		// データ読み込み.
		case BATTLE_MODE.LOAD_TBL:			Exec_LOAD_TBL();			break;
		// アセットバンドル読み込み.
		case BATTLE_MODE.LOAD_ASSET_BUNDLE: Exec_LOAD_ASSET_BUNDLE();	break;
		// アセットバンドル以外の読み込み.
		case BATTLE_MODE.LOAD:				Exec_LOAD();				break;
		// 初期化.
		case BATTLE_MODE.INIT:				Exec_INIT();				break;

		// PvP, Grand Arena and first-round GvG battles pass through enemy selection and the
		// battle-wait mode instead of the quest intro.
		case BATTLE_MODE.PVP_GA_SELECT_ENEMY:	Exec_PVP_GA_SELECT_ENEMY();	break;
		case BATTLE_MODE.PVP_GA_BATTLE_WAIT:	Exec_PVP_GA_BATTLE_WAIT();	break;

		// クエストのバトルイントロ
		case BATTLE_MODE.QUEST_BATTLE_INTRO:	Exec_QUEST_BATTLE_INTRO();	break;

		// 持続時間が減りながらバトル開始を待つ.
		case BATTLE_MODE.QUEST_BATTLE_WAIT:		Exec_QUEST_BATLE_WAIT();	break;

		case BATTLE_MODE.CHAIN_BATTLE_WAIT:		Exec_CHAIN_BATTLE_WAIT();	break;

		case BATTLE_MODE.GVG_BATTLE_INTRO:		Exec_GVG_BATTLE_INTRO();	break;

		// バトル中.
		case BATTLE_MODE.BATTLE:			Exec_BATTLE();				break;
		// 成果.
		case BATTLE_MODE.PRODUCT:			Exec_PRODUCT();				break;

		// 成果ドラマ
		case BATTLE_MODE.PRODUCT_DRAMA:		Exec_PRODUCT_DRAMA();		break;

		case BATTLE_MODE.GA_ROUND_RESULT:	Exec_GA_ROUND_RESULT();		break;

		// リザルト.
		case BATTLE_MODE.RESULT:			Exec_RESULT();				break;
		// 友達申請.
		case BATTLE_MODE.FRIEND_REQUEST:	Exec_FRIEND_REQUEST();		break;
		// 次シーンに遷移.
		case BATTLE_MODE.NEXT_SCENE:		Exec_NEXT_SCENE();			break;

		// NEXT_ROUND_LOOP only keeps the scene updating while the next round is requested;
		// ChangeMode has no Init_ step for it.
		case BATTLE_MODE.NEXT_ROUND_LOOP:	Exec_NEXT_ROUND_LOOP();		break;
		}
	}

	/// <summary>
	/// Late steps exist only for the enemy-select, battle-wait and battle modes; every other mode
	/// does no late work.
	/// </summary>
	public void LateUpdate()
	{
		switch (m_mode)
		{
			// 準備中
			case BATTLE_MODE.PVP_GA_SELECT_ENEMY:	LateExec_PVP_GA_SELECT_ENEMY();	break;

			case BATTLE_MODE.PVP_GA_BATTLE_WAIT:	LateExec_PVP_GA_BATTLE_WAIT();	break;

			// バトル中.
			case BATTLE_MODE.BATTLE:				LateExec_BATTLE();				break;
		}
	}

	//-----------------------------------------------------------------------------
	/**
	* モード変更.
	*/
	//-----------------------------------------------------------------------------
	public void ChangeMode( BATTLE_MODE next_mode) {
		// The mode is stored before the Init_ step runs, so an Init_ step sees the new mode, and
		// an Init_ that calls ChangeMode itself replaces it again.
		m_mode = next_mode;

		switch( m_mode) {
		case BATTLE_MODE.NONE:              Init_NONE();            	break;
		case BATTLE_MODE.LOAD_TBL:			Init_LOAD_TBL();			break;
		case BATTLE_MODE.LOAD_ASSET_BUNDLE: Init_LOAD_ASSET_BUNDLE();	break;
		case BATTLE_MODE.LOAD:				Init_LOAD();				break;
		case BATTLE_MODE.INIT:				Init_INIT();				break;

		case BATTLE_MODE.PVP_GA_SELECT_ENEMY:	Init_PVP_GA_SELECT_ENEMY();	break;
		case BATTLE_MODE.PVP_GA_BATTLE_WAIT:	Init_PVP_GA_BATTLE_WAIT();	break;

		case BATTLE_MODE.QUEST_BATTLE_INTRO:  	Init_QUEST_INTRO();			break;

		case BATTLE_MODE.QUEST_BATTLE_WAIT:		Init_QUEST_BATTLE_WAIT();	break;

		case BATTLE_MODE.CHAIN_BATTLE_WAIT:		Init_CHAIN_BATTLE_WAIT();	break;

		case BATTLE_MODE.GVG_BATTLE_INTRO:		Init_GVG_BATTLE_INTRO();	break;

		case BATTLE_MODE.BATTLE:				Init_BATTLE();				break;
		case BATTLE_MODE.PRODUCT:				Init_PRODUCT();				break;
		case BATTLE_MODE.PRODUCT_DRAMA:			Init_PRODUCT_DRAMA();		break;

		case BATTLE_MODE.GA_ROUND_RESULT:		Init_GA_ROUND_RESULT();		break;

		case BATTLE_MODE.RESULT:				Init_RESULT();				break;
		case BATTLE_MODE.FRIEND_REQUEST:		Init_FRIEND_REQUEST();		break;
		case BATTLE_MODE.NEXT_SCENE:			Init_NEXT_SCENE();			break;
		}
	}

	//-----------------------------------------------------------------------------
	/**
	* 初期化.
	*/
	//-----------------------------------------------------------------------------
	private void Init_NONE() {
	}

	//-----------------------------------------------------------------------------
	/**
	* データ読み込み.
	*/
	//-----------------------------------------------------------------------------
	private void Exec_NONE() {
		// Leaves the initial mode on the first frame.
		ChangeMode( BATTLE_MODE.LOAD_TBL);
	}

	//-----------------------------------------------------------------------------
	/**
	* データ読み込み.
	*/
	//-----------------------------------------------------------------------------
	private void Init_LOAD_TBL() {
	}

	//-----------------------------------------------------------------------------
	/**
	* データ読み込み.
	*/
	//-----------------------------------------------------------------------------
	private void Exec_LOAD_TBL() {
		// データローダーの取得.
		m_tbl_loader = BtlTblLoad.Instance;
		// データローダーが動いているなら待機.
		if( m_tbl_loader.IsLoading) {
			// Waits frame by frame while the table loader is busy; the loader instance is fetched
			// again each frame.
			return;
		}

		ChangeMode( BATTLE_MODE.LOAD_ASSET_BUNDLE);
	}

	//-----------------------------------------------------------------------------
	/**
	* アセットバンドル読み込み
	*/
	//-----------------------------------------------------------------------------
	private void Init_LOAD_ASSET_BUNDLE()
	{
		// 読み込み開始.
		LoadAndUnloadBtlAssetBundle( true);
	}

	//-----------------------------------------------------------------------------
	/**
	* アセットバンドル読み込み
	*/
	//-----------------------------------------------------------------------------
	private void Exec_LOAD_ASSET_BUNDLE()
	{
		// 読み込みが完了しているか.
		if( !AssetBundleManager.IsDone) {
			// Polls the bundle manager each frame until the loads started in
			// Init_LOAD_ASSET_BUNDLE report done.
			return;
		}

		ChangeMode( BATTLE_MODE.LOAD);
	}

	//-----------------------------------------------------------------------------
	/**
	* お読み込み.
	*/
	//-----------------------------------------------------------------------------
	private void Init_LOAD()
	{
		// Loading runs as a coroutine so its yield points spread the work over several frames;
		// Exec_LOAD polls m_load_completed.
		StartCoroutine( LoadCoroutine());
	}

	//-----------------------------------------------------------------------------
	/**
	* 非アセットバンドル読み込み中.
	*/
	//-----------------------------------------------------------------------------
	private void Exec_LOAD()
	{
		// 読み込みが完了しているか.
		if (!m_load_completed)
		{
			return;
		}

		ChangeMode( BATTLE_MODE.INIT);
	}

	//-----------------------------------------------------------------------------
	/**
	* 初期化.
	*/
	//-----------------------------------------------------------------------------
	private void Init_INIT() {
		// Init needs the players, camera and ocean created by LoadCoroutine; the initial camera
		// and the condition marks are set after it.
		Init();

		m_btl_camera.SetInitCamera();					// 初期カメラの設定

		// condition マーク付ける
		m_game_param.SetConditionMark();
	}

	//-----------------------------------------------------------------------------
	/**
	* 初期化.
	*/
	//-----------------------------------------------------------------------------
	private void Exec_INIT()
	{
		// Example: on round 1 of a three-round chain quest with start_round 0, the intro is
		// skipped and the battle waits in CHAIN_BATTLE_WAIT; on round 0 it falls through to the
		// quest intro.
		BATTLE_MODE next_mode = BATTLE_MODE.QUEST_BATTLE_INTRO;

		if (IsPvPBattle() || IsGABattle())
		{
			next_mode = BATTLE_MODE.PVP_GA_SELECT_ENEMY;
		}
		else if (IsChainBattle() && GameWork.s_btl_start_data.round > GameWork.s_btl_start_data.start_round)
		{
			// These are the same timer switches Init_QUEST_INTRO sets, set here because later
			// chain rounds skip the intro mode.
			m_game_param.m_is_wait_timer_start = false;				// 討伐の時間は 止める.
			m_game_param.m_is_battle_wait_timer_start = true;		// 戦闘開始待ちの時間を始める。
			m_is_battle_started = true;

			next_mode = BATTLE_MODE.CHAIN_BATTLE_WAIT;
		}
		else if( IsGvGChainBattle() )
		{
			// GvG chain battles use enemy selection on their first round and the chain wait on
			// later rounds.
			if( GameWork.s_btl_start_data.round > GameWork.s_btl_start_data.start_round )
			{
				m_game_param.m_is_wait_timer_start = false;				// 討伐の時間は 止める.
				m_game_param.m_is_battle_wait_timer_start = true;		// 戦闘開始待ちの時間を始める。
				m_is_battle_started = true;

				next_mode = BATTLE_MODE.CHAIN_BATTLE_WAIT;
			}
			else
			{
				next_mode = BATTLE_MODE.PVP_GA_SELECT_ENEMY;
			}
		}
		else
		{
			next_mode = BATTLE_MODE.QUEST_BATTLE_INTRO;
		}

		ChangeMode(next_mode);
	}

	//-----------------------------------------------------------------------------
	/**
	* 初期化.
	*/
	//-----------------------------------------------------------------------------
	private void Init_PVP_GA_SELECT_ENEMY()
	{
	}

	//-----------------------------------------------------------------------------
	/**
	* 初期化.
	*/
	//-----------------------------------------------------------------------------
	private void Exec_PVP_GA_SELECT_ENEMY()
	{
		// The full simulation tick also runs during selection, and the wait-end check follows it.
		ExecPlay();

		if( m_game_param.m_is_wait_end)
		{
			// Marks the start as automatic, which makes SaveReplayWork store -1 instead of the
			// start tick for this round.
			m_pvp_ga_auto_start = true;

			// PushBattleStartButton switches to PVP_GA_BATTLE_WAIT, so this check does not run
			// again; any open dialog is then closed and touch input unlocked.
			PushBattleStartButton();

			BtlUI.Instance.CloseDlialog();
			UIManager.ForceUnlockTouch();
		}
	}

	//-----------------------------------------------------------------------------
	/**
	* 初期化.
	*/
	//-----------------------------------------------------------------------------
	private void LateExec_PVP_GA_SELECT_ENEMY()
	{
		LateExecPlay();
	}

	//-----------------------------------------------------------------------------
	/**
	* 初期化.
	*/
	//-----------------------------------------------------------------------------
	private void Init_PVP_GA_BATTLE_WAIT()
	{
	}

	//-----------------------------------------------------------------------------
	/**
	* 初期化.
	*/
	//-----------------------------------------------------------------------------
	private void Exec_PVP_GA_BATTLE_WAIT()
	{
		// Keeps the simulation ticking while _BattleStartForPvP waits one second before it calls
		// BattleStart.
		ExecPlay();
	}

	//-----------------------------------------------------------------------------
	/**
	* 初期化.
	*/
	//-----------------------------------------------------------------------------
	private void LateExec_PVP_GA_BATTLE_WAIT()
	{
		LateExecPlay();
	}

	//-----------------------------------------------------------------------------
	/**
	* クエストバトルの始まりのイントロ
	*/
	//-----------------------------------------------------------------------------
	private void Init_QUEST_INTRO()
	{
		// Intro setup: the battle-wait timer runs while the other wait timer is stopped;
		// SetStartDrama may pause both again while a start drama plays.
		BtlUI.Instance.SetIntroBtlButton();
		BtlUI.Instance.timeKeeper.SetBattleWaitMode();

		m_game_param.m_is_wait_timer_start = false;				// 討伐の時間は 止める.
		m_game_param.m_is_battle_wait_timer_start = true;		// 戦闘開始待ちの時間を始める。
		m_is_battle_started = true;
		// Called last, so StartDramaEnd's timer pause overrides the flags set just above.
		SetStartDrama();
	}

	//-----------------------------------------------------------------------------
	/**
	* クエストバトルのイントロ終了待ち
	*/
	//-----------------------------------------------------------------------------
	private void Exec_QUEST_BATTLE_INTRO()
	{
		// Checked each frame: one player still playing its intro keeps the whole mode waiting.
		bool is_end = true;
		for (int pl_idx = 0; pl_idx < BtlDef.PLAYER_MAX; ++pl_idx)
		{
			BtlPlayer player = m_player[pl_idx];
			if (player.IsPlayingIntro())
			{// 1人でも再生中なら終了してない
				is_end = false;
				break;
			}
		}

		if (is_end)
		{
			// EndIntro is sent to every player together before the mode changes, and ExecPlay is
			// skipped for this frame.
			for (int pl_idx = 0; pl_idx < BtlDef.PLAYER_MAX; ++pl_idx)
			{
				m_player[pl_idx].EndIntro();
			}
			ChangeMode(BATTLE_MODE.QUEST_BATTLE_WAIT);		// クエストバトルの開幕待ちへ
		}
		else
		{
			ExecPlay();
		}
	}

	//-----------------------------------------------------------------------------
	/**
	* クエストバトルの始まりを待つ
	*/
	//-----------------------------------------------------------------------------
	private void Init_QUEST_BATTLE_WAIT()
	{
		// GetBtlMain() returns this instance; fort battles use the fort wait camera.
		BTL_CAMERA mv_camera = GetBtlMain().IsFortBattle() ? BTL_CAMERA.BATTLE_WAIT_FORT : BTL_CAMERA.BATTLE_WAIT_QUEST;
		m_btl_camera.SetCamera(mv_camera);
	}

	//-----------------------------------------------------------------------------
	/**
	* クエストバトルの始まりを待つ
	*/
	//-----------------------------------------------------------------------------
	private void Exec_QUEST_BATLE_WAIT()
	{
		// BattleStart changes the mode to BATTLE, but ExecPlay still runs below in the same frame,
		// so the first battle tick happens here.
		if (m_game_param.m_is_battle_wait_end)
		{
			// even all attack
			BtlUI.Instance.AllAttack();

			// バトルスタート.
			BattleStart();
		}

		// ゲームの進行.
		ExecPlay();
	}

	//-----------------------------------------------------------------------------
	/**
	* クエストバトルの始まりを待つ
	*/
	//-----------------------------------------------------------------------------
	private void LateExec_QUEST_BATTLE_WAIT()
	{
		LateExecPlay();
	}

	/// <summary>
	/// Same camera choice as the quest wait, plus the time keeper's wait display that
	/// Init_QUEST_INTRO would otherwise have set.
	/// </summary>
	private void Init_CHAIN_BATTLE_WAIT()
	{
		BTL_CAMERA mv_camera = GetBtlMain().IsFortBattle() ? BTL_CAMERA.BATTLE_WAIT_FORT : BTL_CAMERA.BATTLE_WAIT_QUEST;
		m_btl_camera.SetCamera(mv_camera);

		BtlUI.Instance.timeKeeper.SetBattleWaitMode();
	}

	/// <summary>
	/// Same behaviour as Exec_QUEST_BATLE_WAIT: on wait end all ships attack and BattleStart runs,
	/// then the tick runs.
	/// </summary>
	private void Exec_CHAIN_BATTLE_WAIT()
	{
		if (m_game_param.m_is_battle_wait_end)
		{
			// even all attack
			BtlUI.Instance.AllAttack();

			// バトルスタート.
			BattleStart();
		}

		// ゲームの進行.
		ExecPlay();
	}

	//-----------------------------------------------------------------------------
	/**
	* 攻城戦のバトルイントロ
	*/
	//-----------------------------------------------------------------------------
	private void Init_GVG_BATTLE_INTRO()
	{

	}

	//-----------------------------------------------------------------------------
	/**
	* 攻城戦のバトルイントロ
	*/
	//-----------------------------------------------------------------------------
	private void Exec_GVG_BATTLE_INTRO()
	{
		// Same wait logic as Exec_QUEST_BATTLE_INTRO, and it also moves on to QUEST_BATTLE_WAIT.
		bool is_end = true;
		for (int pl_idx = 0; pl_idx < BtlDef.PLAYER_MAX; ++pl_idx)
		{
			BtlPlayer player = m_player[pl_idx];
			if (player.IsPlayingIntro())
			{// 1人でも再生中なら終了してない
				is_end = false;
				break;
			}
		}

		if (is_end)
		{
			for (int pl_idx = 0; pl_idx < BtlDef.PLAYER_MAX; ++pl_idx)
			{
				m_player[pl_idx].EndIntro();
			}
			ChangeMode(BATTLE_MODE.QUEST_BATTLE_WAIT);		// クエストバトルの開幕待ちへ
		}
		else
		{
			ExecPlay();
		}
	}

	//-----------------------------------------------------------------------------
	/**
	* バトル中.
	*/
	//-----------------------------------------------------------------------------
	private void Init_BATTLE() {
	}

	//-----------------------------------------------------------------------------
	/**
	* バトル中.
	*/
	//-----------------------------------------------------------------------------
	private void Exec_BATTLE() {
		// The live battle is only the shared tick; ExecPlay itself moves to PRODUCT once
		// m_game_param.m_is_end turns true.
		ExecPlay();
	}

	//-----------------------------------------------------------------------------
	/**
	* バトル中.
	*/
	//-----------------------------------------------------------------------------
	private void LateExec_BATTLE() {
		LateExecPlay();
	}

	//-----------------------------------------------------------------------------
	/**
	* 成果.
	*/
	//-----------------------------------------------------------------------------
	private void Init_PRODUCT() {
		// 成果開始.
		InitProduct();
	}

	//-----------------------------------------------------------------------------
	/**
	* 成果.
	*/
	//-----------------------------------------------------------------------------
	private void Exec_PRODUCT() {
		// 成果.
		ExecProduct();
	}

	//-----------------------------------------------------------------------------
	/**
	* 成果ドラマ.
	*/
	//-----------------------------------------------------------------------------
	private void Init_PRODUCT_DRAMA()
	{
		// 成果ドラマ開始.
		InitProductDrama();
	}

	//-----------------------------------------------------------------------------
	/**
	* 成果ドラマ.
	*/
	//-----------------------------------------------------------------------------
	private void Exec_PRODUCT_DRAMA()
	{
		// 成果ドラマ.
		ExecProductDrama();
	}

	//-----------------------------------------------------------------------------
	/**
	* グランドアリーナのラウンド結果.
	*/
	//-----------------------------------------------------------------------------
	private void Init_GA_ROUND_RESULT()
	{
		// Init saves replay data and opens the round UI; Exec keeps the scene moving until that UI
		// ends.
		InitGrandArenaRoundResult();
	}
	private void Exec_GA_ROUND_RESULT()
	{
		ExecGrandArenaRoundResult();
	}

	//-----------------------------------------------------------------------------
	/**
	* リザルト.
	*/
	//-----------------------------------------------------------------------------
	private void Init_RESULT() {
		// リザルト開始.
		InitResult();
	}

	//-----------------------------------------------------------------------------
	/**
	* リザルト.
	*/
	//-----------------------------------------------------------------------------
	private void Exec_RESULT() {
		// リザルト.
		ExecResult();
	}

	//-----------------------------------------------------------------------------
	/**
	* 友達申請.
	*/
	//-----------------------------------------------------------------------------
	private void Init_FRIEND_REQUEST() {
		// 友達申請開始.
		InitFriendRequest();
	}

	//-----------------------------------------------------------------------------
	/**
	* 友達申請.
	*/
	//-----------------------------------------------------------------------------
	private void Exec_FRIEND_REQUEST() {
		// 友達申請.
		ExecFriendRequest();
	}

	//-----------------------------------------------------------------------------
	/**
	* 次シーンに移行.
	*/
	//-----------------------------------------------------------------------------
	private void Init_NEXT_SCENE()
	{
        // During a tutorial the mode stays NEXT_SCENE and no scene change is issued here.
        if (TutorialManager.IsTutorial)
            return;

        if (IsQuestWin())
        {
            // The drama is skipped only when the skip option is on and the quest is marked
            // cleared.
            bool skip_drama = GameFunction.IsSkipDrama() && QuestUtil.GetLastUserQuest().is_cleared == 1;

            SvQuestData quest_data = QuestUtil.GetLastBaseQuest();

            string drama_name = quest_data.end_drama_name;
            int heroId = 0;
            // Character quests pick a hero: an awakening quest takes it from the drama manager's
            // entering hero, otherwise it comes from the hero personal data linked to this quest
            // id.
            if (quest_data.type == GameDef.QUEST_CHARACTER)
            {
                if (quest_data.awaken_hero_personal_id != 0)
                {
                    // The awakening target is set only when the battle result carries result data.
                    if (GameWork.s_btl_result_data.result_data != null)
                    {
                        HeroAwakeningScene.s_target_hero_personal_id = GameWork.s_btl_result_data.result_data.awakening_personal_id;
                    }

                    if (SingletonBase<DramaDataManager>.Instance.EnteringHero != null)
                    {
                        heroId = SingletonBase<DramaDataManager>.Instance.EnteringHero.hero_id;
                        SingletonBase<DramaDataManager>.Instance.SetReplaceChara(heroId);
                    }
                }
                else
                {
                    HeroPersonalData personal_data = BaseDataManager.GetHeroPersonalDataFromQuestID(quest_data.id);
                    heroId = HeroUtil.GetUnderAwakeningQuestPlayingHeroId(personal_data.m_personal_data.id);
                }

                // For a character quest an empty end drama name is replaced with a fixed path.
                if (string.IsNullOrEmpty(drama_name))
                {
                    drama_name = "CharaStory/dummy/awakening";
                }
            }

            // The literal "NONE" and an empty name both mean no end drama, and the scene then just
            // goes back.
            if (skip_drama == false && drama_name != "NONE" && string.IsNullOrEmpty(drama_name) == false)
            {
                SingletonBase<DramaDataManager>.Instance.RequestChangeScene_Back(drama_name);
            }
            else
            {
                SceneManager.BackScene();
            }
        }
        else
        {
            // Losses and non-quest battles: simulation battles advance their map progress, PvP or
            // Grand Arena battles register a lobby window chosen by the regulation flag, and every
            // case then goes back.
            if (IsSimulationBattle())
            {
                // SMの進行状態を進める.
                GameWork.s_map_start_data.m_simulation_data.TransitionEndPoint();
            }
            else if (IsConquestBattle() == false)
            {
                if (IsPvPBattle() || IsGABattle())
                {
                    if (GameWork.GetWork<StaticWorkRegulation>().IsRegulationBattle)
                    {
                        League.Event.Regist_OpenRegulationPvPWindow();
                    }
                    else
                    {
                        League.Event.Regist_OpenPvPBtlSelectWindow();
                    }
                }
            }

            SceneManager.BackScene();
        }
    }
	/// <summary>
	/// A quest counts as won only outside PvP, Grand Arena and GvG chain battles, and only when the
	/// map start data marks the battle cleared.
	/// </summary>
	private bool IsQuestWin()
	{
		if (IsPvPBattle() || IsGABattle() || IsGvGChainBattle())
		{
			return false;
		}

		if (!GameWork.s_map_start_data.m_is_battle_cleared)
		{
			return false;
		}

		
		return true;
	}

	//-----------------------------------------------------------------------------
	/**
	* 次シーンに移行中.
	*/
	//-----------------------------------------------------------------------------
	private void Exec_NEXT_SCENE()
	{
		// 次シーン切り替え待ち.
	}

	//-----------------------------------------------------------------------------
	/**
	* 次ラウンドへの遷移中もバトルシーンの表示を更新する.
	*/
	//-----------------------------------------------------------------------------
	private void Exec_NEXT_ROUND_LOOP()
	{
		// Only display-side updates run here: without ExecPlay there is no collision, game
		// parameter update, stop handling or event drama.
		m_btl_camera.Exec();

		for (int i = 0; i < BtlDef.PLAYER_MAX; ++i)
		{
			m_player[i].Exec();
		}

		m_fly_manager.Exec();
		m_effect_manager.Exec();

		m_sprite_manager.Exec();
		m_anim_time_scale.Exec();

		BtlUI.Instance.Exec();
	}

	//-----------------------------------------------------------------------------
	/**
	* お読み込み.
	*/
	//-----------------------------------------------------------------------------
	private IEnumerator LoadCoroutine()
	{
		// Reset so that a repeated load reports incomplete until the last step below.
		m_load_completed = false;

		// 経路探査をロード.
		m_path_find_manager.Load();

		m_fly_manager.Load();

		m_effect_manager.Load();

		// スプライトマネージャーの Load
		m_sprite_manager.Load();

		// 攻撃範囲表示用のプールの作成
		AttackRangePool.Load();
		SkillAttackRangePool.Load();

		// 海を作る
		m_ocean = BtlFunc.CreateOcean( m_start_data.bg_model );

		// The yield points split the heavy steps across frames.
		yield return null;

		// プレイヤーのロード
		m_player = new BtlPlayer[BtlDef.PLAYER_MAX];
		// All players are constructed in one pass and loaded in a second one, so every entry of
		// m_player exists before any Load runs.
		for (int pl_idx = 0; pl_idx < BtlDef.PLAYER_MAX; ++pl_idx)
		{
			m_player[pl_idx] = new BtlPlayer( pl_idx);
		}
		for (int pl_idx = 0; pl_idx < BtlDef.PLAYER_MAX; ++pl_idx)
		{
			m_player[pl_idx].Load( m_start_data.player_data[pl_idx] );
		}

		// ステージエフェクト管理をロード
		m_stage_effect_manager.Load();

		// イベントドラマのロード
		m_event_drama.Load();


		// 船の物理シミュレーター
		m_ship_phisic_simulator = new ShipPhisicSimulator();
		// The simulator is given the ships of players 0 and 1 directly, so it needs PLAYER_MAX to
		// cover both indices.
		m_ship_phisic_simulator.Load(m_player[0].m_ship, m_player[1].m_ship);

		yield return null;

		// エフェクトロード終了待ち
		while ( !m_effect_manager.m_load_end )
		{
			// Waits one frame at a time until the effect manager raises m_load_end; the camera
			// setup below starts only after that.
			yield return null;
		}

		m_btl_camera.Load();						// カメラ
		m_btl_camera.AddWidgets( m_widget );		// ウィジェット

		// Must follow AddWidgets, because the size is calculated from the registered widgets.
		m_btl_camera.CalculateWidgets();			// 表示物からサイズの算出

		// スキルエフェクト生成
		m_skill_manager.Load();

		PathAgentPool.Load();

		//リプレイ用コントローラー作成
		m_replay_controller.Load();

		m_ui_anim_time_scale = SingletonBase<UIManager>.Instance.GetComponent<AnimationTimeScale>();

		// The target-search list is sized once from the sum of both players' battle object counts;
		// e.g. 30 and 45 objects give a list of 75.
		int total_btl_obj_count = 0;
		{
			for( int i = 0; i < BtlDef.PLAYER_MAX; ++i)
			{
				total_btl_obj_count += m_player[ i].GetTotalBtlObjectCount();
			}
		}
		BtlTargetSearch.CreateBtlObjectAllList( total_btl_obj_count);


		// Created while still loading; m_load_completed becomes true only after it.
		CreateReplayWork();

		// ロード完了にする。
		m_load_completed = true;
	}

	//-----------------------------------------------------------------------------
	/**
	* 初期化.
	*/
	//-----------------------------------------------------------------------------
	private void Init() {
		// 初期化項目があれば行う.
		m_fly_manager.Init();							// 弾管理(エフェクト)
		m_effect_manager.Init();						// エフェクト

		m_btl_camera.Init();							// バトルカメラ.
		m_game_param.Init();							// バトルパラメータ.

		m_replay_controller.Init();
		m_command_rand_seed.Init();
		m_command_battle_start.Init();
		m_command_battle_end.Init();

		m_skill_manager.Init();						// スキルエフェクト

		// IsFortBattle scans the enemy ships, so it needs the players loaded in LoadCoroutine.
		m_is_fort_battle = IsFortBattle();				// 要塞かどうか

		m_ocean.Init(m_is_fort_battle);

		m_stage_effect_manager.Init();			// ステージエフェクト

		m_event_drama.Init();

		// Must run before SetRandSeed below, which reads the replay mode to decide where the seed
		// comes from.
		SetReplayMode();								// リプレイモード指定

		// プレイヤーの初期化.
		for (int pl_idx = 0; pl_idx < BtlDef.PLAYER_MAX; ++pl_idx)
		{
			m_player[pl_idx].Init();
		}

		// スプライトの初期化
		m_sprite_manager.Init();

		// UIの初期化.
		BtlUI.Instance.Init();

		IsInitComplete = true;

		// とりあえず未設定に
		m_stop_wait_frame = -1;
		// Any stop request made during initialisation is discarded.
		m_reset_stop_wait_frame = -1;

		// ランダムシードを決める
		SetRandSeed();


		//===========================================
		// ヒーロー関連パラメータ設定
		//===========================================
		for (int player_idx = 0; player_idx < BtlDef.PLAYER_MAX; ++player_idx)
		{
			// Applied in this fixed order for each player: passive corrections, hero stats,
			// passive HP effects, expedition data, then the own-ship sinking condition, all before
			// game parameters are set.
			m_player[player_idx].SetPassiveSkill();					// パッシブスキルによるパラメータ補正
			m_player[player_idx].SetHeroParam();					// ヒーローの計算.
			m_player[player_idx].ApplyPassiveEffect_HP();			// パッシブスキルのHP効果をここで適用
			m_player[player_idx].ApplyExpeditionData();				// 出撃データの反映
			m_player[player_idx].SetMyShipDeadCondition();			// 自艦対象の沈没条件
		}

		//===========================================
		// ゲームパラメータ設定
		//===========================================
		m_game_param.Set(m_start_data.battle_id, m_start_data.time_limit, m_start_data.player_data[0] , m_start_data.continue_data );

		//===========================================
		// UI 表示設定.
		//===========================================
		for (int i = 0; i < BtlUI.Instance.m_ship_life.Length; ++i)
		{
			// Ship life bars are filled only after hero parameters and expedition data have been
			// applied.
			BtlUI.Instance.m_ship_life[i].SetHP();
		}

		// アニメーション登録
		RegistBattleAnimation();
	
		// GvG treasure count: enemy ship objects flagged GVG_TREASURE_RECOVER are counted, and
		// those not alive at start count as opened; e.g. 5 flagged with 2 dead gives a 5-slot list
		// with 2 opened.
		if (IsGvGChainBattle())
		{
			int em_k_ship_count = 0;
			int em_k_open_ship_count = 0;

			foreach (Ship ship in GetBtlPlayer(PLAYER_TYPE.ENEMY ).m_ship)
			{
				foreach (ShipObject ship_obj in ship.GetShipObject())
				{
					if (ship_obj.m_cl_ship_obj_data.recover_data == RECOVER_DATA.GVG_TREASURE_RECOVER)
					{
						++em_k_ship_count;
						if (!ship_obj.IsLive())
						{
							++em_k_open_ship_count;
						}
					}
				}
			}
			// The opened count is written back into the static start data as well as shown in the
			// icon list.
			GameWork.s_btl_start_data.gvg_box_got = em_k_open_ship_count;
			BtlUI.Instance.gvgTreasureIcon.SetList(em_k_ship_count, em_k_open_ship_count);
		}
	}

	//-----------------------------------------------------------------------------
	/**
	* ゲームの共通項目初期化.
	*/
	//-----------------------------------------------------------------------------
	private void ResetData()
	{
		// A lighter reset than Init: only bullets, effects and each player's Reset.
		m_fly_manager.Init();							// 弾管理(エフェクト)
		m_effect_manager.Init();						// エフェクト

		// プレイヤーの初期化.
		for( int pl_idx = 0; pl_idx < BtlDef.PLAYER_MAX; ++pl_idx) {
			m_player[ pl_idx ].Reset();
		}
	}

	//-----------------------------------------------------------------------------
	/**
	* ゲーム実行.
	*/
	//-----------------------------------------------------------------------------
	private void ExecPlay() {
		// Auto control runs only outside a full stop.
		if( m_stop_mode != STOP_MODE.STOP ) {
			// 自動かしないかの操作.
			for( int i = 0; i < BtlDef.PLAYER_MAX; ++i ) {
				// オートの状態をセット(キャラクター単位)
				m_player[ i ].ExecAuto();
			}
		}

		// スプライトの更新
		m_sprite_manager.Exec();

		// UI, touch commands, camera and UI animation run even during STOP.
		BtlUI.Instance.Exec();

		BtlUI.Instance.touchOperator.ExecCreateCommand();
		BtlUI.Instance.touchOperator.ExecCommand();

		// カメラの更新
		m_btl_camera.Exec();
		m_skill_manager.ExecCamera();
		// Slow, stop and stop-release handling follow; a stop that fires in ExecStop already
		// counts in the check below, so the frame that starts the stop runs no simulation.
		m_ui_anim_time_scale.Exec();
		// スローモーションの実行
		ExecSlow();

		// ストップの実行
		ExecStop();

		// ストップ解除の実行
		ExecResetStop();

		// Simulation order per frame: skills, ship physics, players, stage effects, bullets and
		// effects, then collision after all movement, then game parameters.
		if( m_stop_mode != STOP_MODE.STOP ) {
			// スキルエフェクト
			m_skill_manager.Exec();

			// 船の物理挙動
			m_ship_phisic_simulator.Exec();

			// プレイヤー実行.
			for( int i = 0; i < BtlDef.PLAYER_MAX; ++i) {
				m_player[ i ].Exec();
			}

			m_stage_effect_manager.Exec();

			m_fly_manager.Exec();
			m_effect_manager.Exec();
			Collision();
			m_game_param.Exec();

			m_anim_time_scale.Exec();
		}

		// Checked even during a stop; once m_is_end is true the event drama stops running and
		// PRODUCT takes over.
		if (m_game_param.m_is_end)
		{
			// 成果物をセットする(プロダクト用);
			ChangeMode(BATTLE_MODE.PRODUCT);
		}
		else
		{
			// イベントドラマの実行
			m_event_drama.Exec();
		}
	}

	//-----------------------------------------------------------------------------
	/**
	* ゲーム実行.
	*/
	//-----------------------------------------------------------------------------
	private void LateExecPlay()
	{
		// Late player updates pause with the simulation, while sprites keep their late update.
		if (m_stop_mode != STOP_MODE.STOP)
		{
			// プレイヤー実行.
			for (int i = 0; i < BtlDef.PLAYER_MAX; ++i)
			{
				m_player[i].LateExec();
			}
		}

		// スプライトの後更新
		m_sprite_manager.LateExec();
	}

	//-----------------------------------------------------------------------------
	/**
	* 初期化.
	*/
	//-----------------------------------------------------------------------------
	private void InitProduct() {
		// タイムスピードや倍率を元に戻しておく.
		BtlFunc.SetTimeSpeed( 1);											// 通常のタイムスピード
		BtlFunc.SetGameSpeedRate( 1.0f);									// 通常のスピード比率

		// スキル表のメッセージを閉じる
		UIBattleMenu.CloseWindow();

		// 終了演出用の時間ストップフラグ
		m_anim_time_scale.SetFlag( true );

		// 消してはいけない系
		m_sprite_manager.HideSprite(
			BTL_SPRITE.HP_BAR_ATTACK,
			BTL_SPRITE.HP_BAR_DEFENSE,
			BTL_SPRITE.HP_BAR_LEADER_ATTACK,
			BTL_SPRITE.HP_BAR_LEADER_DEFENSE
		);

		// ストップ演出を止める
		for (int pl_idx = 0; pl_idx < BtlDef.PLAYER_MAX; ++ pl_idx)
		{
			// Only player-side characters have their status-change effects stopped.
			if (! BtlFunc.IsPlayer( pl_idx ))
			{
				continue;
			}

			// プレイヤー側の状態変化エフェクトを止める.
			foreach (CharaBase chara in m_player[pl_idx].m_soldier)
			{
				chara.StopStatusChangeEffect(false);
			}
		}

		for (int pl_idx = 0; pl_idx < BtlDef.PLAYER_MAX; ++pl_idx)
		{
			// AI停止
			m_player[pl_idx].m_ai_stop = true;

			// result stays false for non-player sides, so only the player side can receive a win.
			bool result = false;
			if ( BtlFunc.IsPlayer( pl_idx ) ) {
				// プレイヤー側かどうか.
				result = m_game_param.IsWin();
			}

			// Mid-chain win example: with chain_round_end 3, a win in round 0 or 1 starts
			// ChainEndCoroutine instead of the game-clear calls, while round 2 is final and goes
			// through SetGameClear.
			if (pl_idx == 0 && IsChainBattle() && result && GameWork.s_btl_start_data.round < GameWork.s_btl_start_data.chain_round_end - 1)
			{// 連戦で途中にリザルトあり
				StartCoroutine(ChainEndCoroutine());
			}
			else
			{
				// 各キャラクターに、ゲームクリアであることを伝える.
				foreach (CharaBase chara in m_player[pl_idx].m_soldier)
				{
					chara.SetGameClear(result);
				}
			}
		}

		// 投了ダイアログを開いていないなら開く(時間差で)
		if (!BtlUI.Instance.m_is_giveup_open && !m_game_param.IsWin())
		{
			// After a loss the give-up dialog opens one second later, unless it is already open.
			StartCoroutine(OpenGiveUpDialogCoroutine());
		}
		

		// 勝っていたら
		if ( m_game_param.IsWin() && ! m_game_param.m_give_up_enemy ) {
			// Victory effects play only when the enemy did not give up; mission battles show
			// mission clear and others the normal win.
			if (m_game_param.IsMissionBattle())
			{
				// ミッションクリアーかどうか.
				BtlUI.Instance.SetMissionClear();
				SeManager.PlaySE( "BTL_41" );
			}
			else
			{
				// クエストクリアーかどうか
				BtlUI.Instance.SetWinComplete();
				SeManager.PlaySE( "BTL_41" );
			}
		}

		// 終了演出を待つ.
		StartCoroutine( CalcProductWait());
	}

	private IEnumerator OpenGiveUpDialogCoroutine()
	{
		// WaitForSeconds counts scaled time, so the delay follows Time.timeScale.
		yield return new WaitForSeconds(1.0f);
		BtlUI.Instance.OpenGiveUpDialog();
	}

	//-----------------------------------------------------------------------------
	/**
	* 成果.
	*/
	//-----------------------------------------------------------------------------
	private void ExecProduct() {
		// カメラの更新
		m_btl_camera.Exec();
		// During PRODUCT the scene keeps animating without collision, game parameter updates or
		// stop handling.
		m_skill_manager.Exec();
		m_ui_anim_time_scale.Exec();

		// 船の物理挙動
		BtlFunc.PROFILE_START( "SHIP PHISIC", BtlFunc.PROFILE_LV_CATEGORY);
		{
			m_ship_phisic_simulator.Exec();
		}
		BtlFunc.PROFILE_END( BtlFunc.PROFILE_LV_CATEGORY);

		// プレイヤー.
		for( int i = 0; i < BtlDef.PLAYER_MAX; ++i) {
			m_player[ i ].Exec();
		}
		m_fly_manager.Exec();
		m_effect_manager.Exec();

		m_sprite_manager.Exec();
		m_anim_time_scale.Exec();
		BtlUI.Instance.Exec();

		// Routing waits until CalcProductWait has set m_result_wait_end.
		if( !m_result_wait_end) {
			return;
		}

        // During the intro tutorial the result screens are skipped.
        if (TutorialManager.IsTutorial && TutorialManager.IsIntroTutorialPlaying(TutorialIntroDef.RTS_0))
        {
            ChangeMode(BATTLE_MODE.NEXT_SCENE);
            return;
        }

		if( GameWork.s_btl_start_data.replay) {
			if( !GameWork.s_btl_start_data.ga_replay_all) {
				ChangeMode( BATTLE_MODE.NEXT_SCENE);
			} else {
				// Replay of all GA rounds: the next round starts only if it is below GA_ROUND_MAX
				// and has a logged result of zero or more; the mode moves to NEXT_SCENE either
				// way.
				int next_round = GameWork.s_btl_start_data.replay_round + 1;

				if( next_round < BtlDef.GA_ROUND_MAX && GameWork.s_btl_start_data.round_log_data[ next_round].result >= 0) {
					BtlStart.StartGrandArenaReplayNext( next_round);
				}

				ChangeMode( BATTLE_MODE.NEXT_SCENE);
			}
		} else {
			// Chain battles go on to the next round when IsNextChainRound allows it and otherwise
			// end like a quest; Grand Arena always goes to its round result.
			if (IsChainBattle() )
			{
				if( IsNextChainRound()) {
					NextChainRound();
				} else {
					if( IsEndDramaPlay()) {
						ChangeMode( BATTLE_MODE.PRODUCT_DRAMA);
					} else {
						ChangeMode( BATTLE_MODE.RESULT);
					}
				}
			} else if( IsGABattle()) {
				ChangeMode( BATTLE_MODE.GA_ROUND_RESULT);
			} else if( IsEndDramaPlay()) {
				ChangeMode( BATTLE_MODE.PRODUCT_DRAMA);
			} else {
				ChangeMode( BATTLE_MODE.RESULT);
			}
		}
	}

	//-----------------------------------------------------------------------------
	/**
	* 初期化.
	*/
	//-----------------------------------------------------------------------------
	private void InitProductDrama() {
		// 成果ドラマ開始.
		SetEndDrama();
	}

	//-----------------------------------------------------------------------------
	/**
	* 成果ドラマ.
	*/
	//-----------------------------------------------------------------------------
	private void ExecProductDrama() {
		// ドラマ終了待ち.
		if( DramaDataManager.IsFinished) {
			// The result follows as soon as the drama manager reports finished.
			ChangeMode( BATTLE_MODE.RESULT);
		}
	}

	/** 連戦の終了演出コルーチン */
	private IEnumerator ChainEndCoroutine()
	{
		// Chain end sequence: after one second the own fleet moves on unless this is a fort
		// battle, soldiers get the chain clear state, every live defending ship is force-sunk, and
		// after 1.5 more seconds SetChainKaihuku runs on player 0.
		yield return new WaitForSeconds(1.0f);

		if (!IsFortBattle())
		{// 要塞バトルなら母艦は移動しない
			m_player[0].m_ship_manager.MoveToNextBattle();
		}

		foreach (CharaBase soldier in m_player[0].m_soldier)
		{
			soldier.SetGameClearChain();
		}

		// 敵母艦を強制沈没させる
		foreach (Ship ship in GetBtlPlayerAD(AD_TYPE.DEFENSE).m_ship)
		{
			if (ship.IsLive())
			{
				ship.ForceDead();
			}
		}

		yield return new WaitForSeconds(1.5f);

		m_player[0].SetChainKaihuku();
	}

	private void InitGrandArenaRoundResult()
	{
		// リプレイ策定用にセーブ
		SaveReplayWork();

		// 勝敗比由来の結果
		GameWork.s_btl_start_data.ga_win[ GameWork.s_btl_start_data.round] = m_game_param.IsWin() ? 1 : 0;

		// スキル表のメッセージを閉じる
		UIBattleMenu.CloseWindow();
		UIManager.ForceUnlockTouch();

		// The UI object is kept in m_ui_result_grand_arena and polled each frame by
		// ExecGrandArenaRoundResult.
		m_ui_result_grand_arena = UIResultGrandArenaRound.Create();
	}
	private void ExecGrandArenaRoundResult()
	{
		// カメラの更新
		m_btl_camera.Exec();
		m_skill_manager.Exec();
		m_ui_anim_time_scale.Exec();

		for( int i = 0; i < BtlDef.PLAYER_MAX; ++i) {
			m_player[ i ].Exec();
		}

		m_fly_manager.Exec();
		m_effect_manager.Exec();

		m_sprite_manager.Exec();
		m_anim_time_scale.Exec();

		BtlUI.Instance.Exec();

		//===========================================
		// 一定時間で自動的に次へ進む
		//===========================================
		if( !m_ui_result_grand_arena.IsUIResultExploitOpen()) {
			// Auto-advance: the timer grows by frame time only while the exploit window is closed,
			// and reaching GA_SKIP_TIME resets it and presses next.
			m_ga_skip_timer += BtlFunc.GetFrameTime();

			if( BtlDef.GA_SKIP_TIME <= m_ga_skip_timer) {
				m_ga_skip_timer = 0.0f;

				m_ui_result_grand_arena.ClickNextCore();
			}
		}


		if( m_ui_result_grand_arena.IsEnd) {
			// UIResultGrandArenaRound の終了
			UIResultGrandArenaRound.Clear();

			// Asked after ga_win for this round is already stored; IsNextGARound counts earlier
			// rounds from ga_win and this round from IsWin.
			bool is_next_round = IsNextGARound();

			// セーブデータ作成
			string outerSeparator = is_next_round ? "|" : string.Empty;
			// Round strings are joined with "|" only when another round follows, e.g. three rounds
			// A, B and C give A|B|C.
			GameWork.s_btl_start_data.ga_object_param.Append( UIResult.GetResultObjectParamString( false) + outerSeparator);
			GameWork.s_btl_start_data.ga_damage.Append( UIResult.GetResultDamageString() + outerSeparator);
			GameWork.s_btl_start_data.ga_fighting_power.Append( UIResult.GetResultFightingPowerString() + outerSeparator);

			if( is_next_round) {
				NextGARound();
			} else {
				ChangeMode( BATTLE_MODE.RESULT);
			}
		}

	}

	private bool IsNextGARound()
	{
		// No further round once round reaches GA_ROUND_MAX.
		if( BtlDef.GA_ROUND_MAX <= GameWork.s_btl_start_data.round) {
			return false;
		}

		int win_cnt = 0;
		int lose_cnt = 0;

		// Earlier rounds: 1 counts as a win, 0 as a loss, and any other value as neither.
		for( int i = 0; i < GameWork.s_btl_start_data.round; ++i) {
			if( GameWork.s_btl_start_data.ga_win[ i] == 1) {
				++win_cnt;
			} else if( GameWork.s_btl_start_data.ga_win[ i] == 0) {
				++lose_cnt;
			}
		}
		bool is_win = m_game_param.IsWin();

		if( is_win) {
			++win_cnt;
		} else {
			++lose_cnt;
		}

		// Majority threshold from the ga_win length: a length of 3 gives 3/2+1 = 2, so a win then
		// a win in round 1 ends the series, while a win then a loss continues it.
		int win_count = GameWork.s_btl_start_data.ga_win.Length/2+1;

		if( win_count <= win_cnt || win_count <= lose_cnt) {
			return false;
		}

		return true;
	}

	//-----------------------------------------------------------------------------
	/**
	* リザルト.
	*/
	//-----------------------------------------------------------------------------
	public void InitResult() {
		// リプレイ策定用にセーブ
		SaveReplayWork();

		for( int i = 0; i < BtlDef.PLAYER_MAX; ++i) {
			m_player[ i ].m_ship_manager.EndBattle();
		}

		BtlUI.Instance.ReleaseTapEvent();

		BtlUI.Instance.CloseDlialog();
		BtlUI.FadeOut();

		// タイムスピードや倍率を元に戻しておく.
		BtlFunc.SetTimeSpeed( 1);											// 通常のタイムスピード
		BtlFunc.SetGameSpeedRate( 1.0f);									// 通常のスピード比率

		// スキル表のメッセージを閉じる
		UIBattleMenu.CloseWindow();
		UIManager.ForceUnlockTouch();

		// リザルト表示.
		UIManager.BeginGroup( "result" );
		// The result window is created in its own "result" group, which InitFriendRequest clears
		// before it opens the friend dialog.
		GameObject result_window = UIManager.Create("Assets/Resources/Prefabs/Interfaces/Battle/result_window", PANEL_TYPE.UI_MAIN, UIAnchor.Side.Center );

		m_ui_result = result_window.GetComponent<UIResult>();
		UIManager.EndGroup();

		//===========================================
		// 試練の3周目の発動があるクエストウェーブかどうか
		//===========================================
		bool is_quest_3bai_ok = BtlUI.Instance.IsQuest3baiOK();

		//セーブプレイ人か（リプレイ見てる人か
		//セーブしないよ）
		bool notSaveData = !(GameWork.s_btl_start_data != null && GameWork.s_btl_start_data.replay);

		// PvP and conquest settings are saved only outside replays; notSaveData is true when there
		// is no start data or its replay flag is off.
		bool is_pvp_ga_battle = GetBtlMain().IsPvPBattle() && notSaveData;
		bool is_conquest_battle = GetBtlMain().IsConquestBattle() && notSaveData;

		// Only the first matching case saves: quest waves and conquest store both auto and speed,
		// PvP stores auto only.
		if (is_quest_3bai_ok)
		{// クエスト関係のバトルならオートとスピードを保存
			UnityEngine.PlayerPrefs.SetInt("btl_skill_auto", (int)m_auto_mode);
			UnityEngine.PlayerPrefs.SetInt("btl_speed", (int)m_speed_mode);
		}
		else if (is_conquest_battle)
		{// 天下人バトルならオートとスピードを保存
			UnityEngine.PlayerPrefs.SetInt("btl_skill_auto", (int)m_auto_mode);
			UnityEngine.PlayerPrefs.SetInt("btl_speed", (int)m_speed_mode);
		}
		else if(is_pvp_ga_battle)
		{// pvpならパイレーツ以外はオートを保存する.
			UnityEngine.PlayerPrefs.SetInt("btl_skill_auto", (int)m_auto_mode);
		}
	}

	//-----------------------------------------------------------------------------
	/**
	* リザルト.
	*/
	//-----------------------------------------------------------------------------
	public void ExecResult() {
		BtlFunc.PROFILE_START( "SHIP", BtlFunc.PROFILE_LV_CATEGORY);
		for( int i = 0; i < BtlDef.PLAYER_MAX; ++i) {
			m_player[ i ].m_ship_manager.Exec();
		}
		BtlFunc.PROFILE_END( BtlFunc.PROFILE_LV_CATEGORY);

		m_ui_anim_time_scale.Exec();
		m_anim_time_scale.Exec();
		// Polled every frame; the friend-request step follows once the result UI raises m_end.
		if( m_ui_result.m_end) {
			// リザルト終了.
			ChangeMode( BATTLE_MODE.FRIEND_REQUEST);
		}
	}

	//-----------------------------------------------------------------------------
	/**
	* 友達申請.
	*/
	//-----------------------------------------------------------------------------
	public void InitFriendRequest() {
		// 通常クエストのみ
		if( ( int)m_start_data.battle_id == 0) {
			// ヘルパーがいる場合のみ.
			SvFriendProfileData hp_data = GetBtlPlayer(0).m_start_data.helper_data;
			// A friend request is offered only for battle id 0 with a helper whose user id is
			// positive and whose status is not 3; otherwise the flow goes straight to NEXT_SCENE.
			if( hp_data != null && hp_data.user_id > 0 && hp_data.status != 3) {
				UIManager.ClearGroup( "result" );

				UIManager.BeginGroup( "result_friend" );
				GameObject result_window = UIManager.Create("Assets/Resources/Prefabs/Interfaces/Battle/result_friend", PANEL_TYPE.UI_MAIN, UIAnchor.Side.Center );

				m_ui_result_friend = result_window.GetComponent<UIResultFriend>();

				// ヘルパーのデータもセットしておく.
				m_ui_result_friend.Open( hp_data );

				// グループの読み込みを終了させる.
				UIManager.EndGroup();
				// Returning leaves the mode at FRIEND_REQUEST, so ExecFriendRequest polls the
				// dialog.
				return;
			}
		}

		ChangeMode( BATTLE_MODE.NEXT_SCENE);
	}

	//-----------------------------------------------------------------------------
	/**
	* 友達申請.
	*/
	//-----------------------------------------------------------------------------
	public void ExecFriendRequest() {
		BtlFunc.PROFILE_START( "SHIP", BtlFunc.PROFILE_LV_CATEGORY);
		for( int i = 0; i < BtlDef.PLAYER_MAX; ++i) {
			m_player[ i ].m_ship_manager.Exec();
		}
		BtlFunc.PROFILE_END( BtlFunc.PROFILE_LV_CATEGORY);

		// Ship managers keep updating behind the dialog until it raises m_end.
		if( m_ui_result_friend.m_end) {
			// リザルト終了.
			ChangeMode( BATTLE_MODE.NEXT_SCENE);
		}
	}

	//-----------------------------------------------------------------------------
	/**
	* 当たり判定
	*/
	//-----------------------------------------------------------------------------
	private void Collision() {
		// 全キャラとの当たり判定.
		for( int i = 0; i < BtlDef.PLAYER_MAX; ++i) {
			// Every ordered pair of soldiers over all player pairs goes to CharaCollision,
			// same-team pairs included; e.g. teams of 3 and 4 give 7×7 = 49 calls per frame.
			for( int j = 0; j < BtlDef.PLAYER_MAX; ++j) {
				// キャラクター同士の当たり判定
				for( int k1 = 0; k1 < m_player[ i ].m_soldier_count; ++k1) {
					CharaBase chara_1 = m_player[ i ].m_soldier[ k1 ];
					for( int k2 = 0; k2 < m_player[ j ].m_soldier_count; ++k2) {
						CharaBase chara_2 = m_player[ j ].m_soldier[ k2 ];
						CharaBase.CharaCollision( chara_1, chara_2);
					}

					//===========================================
					// モンスター出現バトル
					//===========================================
					if (IsMonsterBattle())
					{
						Monster monster = GetMonster();
						if (null != monster)
						{
							// The push rate scales with Time.timeScale: at a time scale of 0.5 it
							// is 0.1.
							float rate = 0.2f * Time.timeScale;	//スローモーション対応用計算
							BtlFunc.CalcCharaMonsterCollision(chara_1, monster, rate);
						}
					}
				}
			}
		}
	}

	/**
	* 指定したプレイヤータイプを持つプレイヤーの取得.
	* @param [in] pl_type	プレイヤータイプ.
	* @return プレイヤー.
	*/
	public BtlPlayer GetBtlPlayer( PLAYER_TYPE pl_type) {
		// PLAYER_TYPE values are used directly as m_player indices.
		return GetBtlPlayer( (int)pl_type);
	}

	/**
	* 指定したプレイヤーの取得.
	* @param [in] pl_idx	プレイヤーインデックス.
	* @return プレイヤー.
	*/
	public BtlPlayer GetBtlPlayer( int pl_idx) {
		return m_player[ pl_idx];
	}

	/**
	* 指定したプレイヤーのAD取得
	* @param [in] pl_idx	プレイヤーインデックス.
	* @return AD
	*/
	public AD_TYPE GetPlayerAD( int pl_idx) {
		return m_player[ pl_idx].m_ad;
	}

	/**
	* 指定したプレイヤーの逆側のAD取得
	* @param [in] pl_idx	プレイヤーインデックス.
	* @return AD
	*/
	public AD_TYPE GetOppositePlayerAD( int pl_idx) {
		return BtlFunc.GetOppositeAD( m_player[ pl_idx].m_ad);
	}

	/**
	* 指定したADを持つプレイヤーの取得.
	* @param [in] pl_idx	プレイヤーインデックス.
	* @return AD
	*/
	public BtlPlayer GetBtlPlayerAD( AD_TYPE ad_type) {
		for( int i = 0; i < BtlDef.PLAYER_MAX; ++i) {
			if( m_player[ i].m_ad == ad_type) {
				return m_player[ i];
			}
		}

		// エラー
		BtlFunc.DEBUG_BREAK();
		// When no player has the requested AD type, the debug break fires and player 0 is
		// returned.
		return m_player[ 0];
	}

	/**
	* 指定したプレイヤーの反対側のプレイヤーの取得.
	* @param [in] pl_idx	プレイヤーインデックス.
	* @return プレイヤー.
	*/
	public BtlPlayer GetOppositeBtlPlayer( int pl_idx) {
		// 相手のプレイヤーインデックス.
		int opposite_pl_idx = BtlFunc.GetOppositePlIdx( pl_idx);
		return m_player[ opposite_pl_idx];
	}

	/**
	* 指定したプレイヤーのADの取得.
	* @param [in] pl_idx	プレイヤーインデックス.
	* @return プレイヤー.
	*/
	public AD_TYPE GetADType( int pl_idx) {
		// Reads the role set in Start from the start data, not the live player's m_ad.
		return m_start_data.player_data[ pl_idx].hero_ad_type;
	}

	/**
	* 指定したAD_TYPEのプレイヤーインデックス取得.
	* @param [in]
	* @return	プレイヤーインデックス.
	*/
	public int GetPlayerIdxADType( AD_TYPE ad_type) {
		foreach( BtlPlayer player in m_player) {
			if( player.m_ad == ad_type) {
				return player.m_index;
			}
		}

		// エラー
		BtlFunc.DEBUG_BREAK();
		// -1 is returned when no player matches, so callers must check it before indexing.
		return -1;
	}

	/**
	* 指定した船の取得
	* @param [in] pl_idx	プレイヤーインデックス.
	* @param [in] ship_idx	船インデックス.
	* @return 船.
	*/
	public Ship GetShip( int pl_idx, int ship_idx) {
		return m_player[ pl_idx].m_ship[ ship_idx];
	}

	/**
	* 母艦のインデックス取得
	* @param [in] pl_idx	プレイヤーインデックス.
	* @return 母艦インデックス.
	*/
	public int GetMotherShipIdx( int pl_idx) {
		return m_player[ pl_idx].m_mother_ship_index;
	}

	/**
	* 母艦のインデックス取得
	* @param [in] pl_idx	プレイヤーインデックス.
	* @return 母艦インデックス.
	*/
	public int GetMotherShipIdx( AD_TYPE ad_type) {
		return GetBtlPlayerAD( ad_type).m_mother_ship_index;
	}

	/**
	* 母艦の取得
	* @param [in] pl_idx	プレイヤーインデックス.
	* @return 母艦.
	*/
	public Ship GetMotherShip( int pl_idx) {
		// Goes from the player's AD type back to the player holding that AD, then indexes with the
		// mother ship index of pl_idx.
		return GetBtlPlayerAD( GetPlayerAD( pl_idx)).m_ship[ GetMotherShipIdx( pl_idx) ];
	}

	/**
	* 母艦の取得
	* @param [in] pl_idx	プレイヤーインデックス.
	* @return 母艦インデックス.
	*/
	public Ship GetMotherShip( AD_TYPE ad_type) {
		return GetBtlPlayerAD( ad_type).m_ship[ GetMotherShipIdx( ad_type) ];
	}

	/**
	* 母艦の取得
	* @param [in] pl_type	プレイヤータイプ.
	* @return 母艦.
	*/
	public Ship GetMotherShip( PLAYER_TYPE pl_type) {
		return GetBtlPlayer( pl_type).m_ship[ m_player[ (int)pl_type].m_mother_ship_index ];
	}

	/**
	* 母艦かどうか.
	* @param [in] pl_idx	プレイヤーインデックス.
	* @param [in] ship_idx	船インデックス.
	* @retval TRUE	母艦
	*/
	public bool IsMotherShip( int pl_idx, int ship_idx) {
		return ( GetMotherShip( pl_idx).m_index == ship_idx);
	}

	/**
	* 指定したプレイヤーの指定した兵士のインスタンス取得
	* @param [in] pl_idx	プレイヤーインデックス.
	* @param [in] soldier_idx	兵士インデックス.
	* @return 兵士のインスタンス.
	*/
	public CharaBase GetCharaSoldier( int pl_idx, int soldier_idx) {
		return m_player[ pl_idx].m_soldier[ soldier_idx];
	}

	/**
	* 残り時間が減り始めたかどうか.
	* @retval TRUE 減り始めている.
	*/
	public bool IsTimerStarted() {
		return m_game_param.m_is_timer_start;
	}

	/**
	* 残り時間を減らす.
	*/
	public void StartTimer() {
		m_game_param.m_is_timer_start = true;
	}

	/**
	* 残り時間を減らす.
	*/
	public void StartBattleWaitTimer() {
		m_game_param.m_is_battle_wait_timer_start = true;
	}

	//-----------------------------------------------------------------------------
	/**
	* スローモーション指定
	* @param rate スロー比率
	* @param time 有効フレーム
	*/
	//-----------------------------------------------------------------------------
	public void SetSlow( float rate, float time)
	{
		// The stored timer is the duration times the rate: a rate of 0.5 with a time of 60 gives
		// 30, which ExecSlow then drains.
		m_slow_timer = time * rate;
		BtlFunc.SetGameSpeedRate( rate);
	}

	//-----------------------------------------------------------------------------
	/**
	* スロー実行
	*/
	//-----------------------------------------------------------------------------
	private void ExecSlow() {
		if( m_slow_timer > 0.0f) {
			// Drained by BtlFunc.GetFrameTime; at or below zero the time speed returns to
			// BtlDef.TIME_SPEED.
			m_slow_timer -= BtlFunc.GetFrameTime();	// 非経過時間で減らしたいので

			if( m_slow_timer <= 0.0f) {
				// 時間を元に戻す.
				BtlFunc.SetTimeSpeed( BtlDef.TIME_SPEED);
			}
		}
	}
	/**
	* ストップ指定
	*/
	public void SetStop()
	{
		m_reset_stop_wait_frame = -1;
		// A count of 1 makes the stop take effect on the next ExecStop call; any pending release
		// is cancelled.
		m_stop_wait_frame = 1;
	}
	/**
	* ストップ解除指定
	*/
	public void SetStopClear()
	{
		m_stop_wait_frame = -1;
		// Mirror of SetStop: the release happens on the next ExecResetStop, and any pending stop
		// is cancelled.
		m_reset_stop_wait_frame = 1;
	}

	/**
	* スキルストップ
	*/
	public void SetSkillStop()
	{
		m_stop_mode_skill_motion = true;
	}

	//-----------------------------------------------------------------------------
	/**
	* ストップ実行
	*/
	//-----------------------------------------------------------------------------
	private void ExecStop( ) {
		// Trace for a count of 2: the first call goes 2→1, the second goes 1→0, starts the stop
		// and parks the counter at -1.
		if( m_stop_wait_frame > 0 ) {
			// タイマー減らす.
			m_stop_wait_frame --;

			// ストップ開始.
			if( m_stop_wait_frame <= 0 ) {
				m_stop_wait_frame = -1;

				// その場で止める
				BtlFunc.SetGameStop();
				// The UI animation list is recalculated before its flag is set; battle animations
				// are frozen and the end, auto and speed buttons are disabled.
				m_ui_anim_time_scale.CalcAnimationList();
				m_ui_anim_time_scale.SetFlag( true );

				m_stop_mode = STOP_MODE.STOP;

				BtlUI.Instance.SetBtlEndButtonState( false);
				BtlUI.Instance.SetAutoButtonState( false);
				BtlUI.Instance.SetSpeedButtonState( false);

				m_anim_time_scale.SetFlag( false );

				m_skill_manager.CalcStopRequest();
				
				BtlFunc.DEBUG_WARNING( "EXEC STOP : FRAME = " + BtlMain.GetBtlMain().m_game_param.GetFrame() );
			}
		}

		// A skill-motion request replaces STOP in the same call, so the simulation runs in this
		// frame's ExecPlay.
		if( m_stop_mode_skill_motion) {
			// スキルモーション再生開始指示
			m_stop_mode_skill_motion = false;
			m_stop_mode = STOP_MODE.STOP_SKILL_MOTION;
		}
	}

	//-----------------------------------------------------------------------------
	/**
	* ストップ解除実行
	*/
	//-----------------------------------------------------------------------------
	private void ExecResetStop( ) {
		if( m_reset_stop_wait_frame > 0 ) {
			// タイマー減らす.
			m_reset_stop_wait_frame --;

			// ストップ解除.
			if( m_reset_stop_wait_frame <= 0 ) {
				ResetStop();
			}
		}
	}

	//-----------------------------------------------------------------------------
	/**
	* ストップ解除
	*/
	//-----------------------------------------------------------------------------
	public void ResetStop()
	{
		// Public so a stop can also be released at once without the countdown; it re-enables the
		// three buttons and the battle animations.
		m_reset_stop_wait_frame = -1;

		m_stop_mode = STOP_MODE.NO_STOP;
		BtlFunc.SetTimeSpeed( BtlDef.TIME_SPEED);
		m_ui_anim_time_scale.SetFlag( false );

		m_skill_manager.CalcStopRequest();

		BtlUI.Instance.SetBtlEndButtonState( true);
		BtlUI.Instance.SetAutoButtonState( true);
		BtlUI.Instance.SetSpeedButtonState( true);

		m_anim_time_scale.SetFlag( true);

		BtlFunc.DEBUG_WARNING( "RESET STOP : FRAME = " + BtlMain.GetBtlMain().m_game_param.GetFrame() );
	}

	/**
	* 海の高さの取得
	* @return 海の高さ
	*/
	public float GetOceanHeight( ) {
		// The ocean surface height is the ocean transform's y minus BtlDef.DOWN_OCEAN_HEIGHT.
		return m_ocean.transform.position.y - BtlDef.DOWN_OCEAN_HEIGHT;
	}

	/**
	* リプレイモード指定
	*/
	private void SetReplayMode( ) {
		if( GameWork.s_btl_start_data.replay) {
			// データからの再生
			if( IsGABattle()) {
				// GA replays rebuild the seed, start and end commands for the current round from
				// the stored arrays while the controller is in RECORD mode; other replays load the
				// stored command string; both then switch to REPLAY.
				int round = IsGABattle() ? GameWork.s_btl_start_data.round : 0;
				int rand_seed = GameWork.s_btl_start_data.replay_rand_seed[ round];
				int battle_start_frame = GameWork.s_btl_start_data.replay_start_frame[ round];
				int battle_end_frame = GameWork.s_btl_start_data.replay_end_frame[ round];

				ReplayCommand command = new ReplayCommand();

				m_replay_controller.SetReplayMode( REPLAY_MODE.RECORD);

				m_replay_controller.SetCommandRandSeed( ref command, 0, rand_seed);
				m_replay_controller.SetCommand( command);

				m_replay_controller.SetCommandBattleStart( ref command, battle_start_frame);
				m_replay_controller.SetCommand( command);

				m_replay_controller.SetCommandBattleEnd( ref command, battle_end_frame);
				m_replay_controller.SetCommand( command);
			} else {
				m_replay_controller.SetReplayCommandString( GameWork.s_btl_start_data.replay_cmd);
			}

			m_replay_controller.SetReplayMode( REPLAY_MODE.REPLAY);
		} else {
			// 記録モード
			m_replay_controller.SetReplayMode( REPLAY_MODE.RECORD);
		}
	}

	/**
	* ランダムシード取得
	*/
	private void SetRandSeed( ) {
		int rand_seed = 0;
		int tick = 0;

		// Replay takes the seed from the RAND_SEED command at tick 0; otherwise the seed is chosen
		// here and recorded at tick 0.
		if( m_replay_controller.GetReplayMode() == REPLAY_MODE.REPLAY ) {
			ReplayCommand command = m_replay_controller.SearchCommand( tick, REPLAY_CMD_TYPE.RAND_SEED );
			rand_seed = command.tmp_idx[ 0 ];
		} else {
			if( IsGABattle() || IsPvPBattle()) {
				// ラウンドに応じたリプレイに必要な乱数シード
				int round = m_start_data.round;
				// PvP and GA use the seed stored for the current round, so that round plays out
				// from the same seed when replayed.
				rand_seed = m_start_data.replay_rand_seed[ round];
			} else {
				// The cast keeps only the low 32 bits of the tick count.
				rand_seed = (int)System.DateTime.Now.Ticks;	// 時間を元にランダムシードを得る.
			}

			m_replay_controller.SetCommandRandSeed( ref m_command_rand_seed, tick, rand_seed );
			m_replay_controller.SetCommand( m_command_rand_seed );
		}

		// The chosen seed is applied in both branches.
		BtlFunc.BTL_RAND_SEED( rand_seed );
	}

	/**
	* 次の敵へ行く
	*/
	public void NextEnemy() {
		SceneManager.ChangeScene( "next_enemy", SceneManager.Type.Object);
	}

	/**
	* グランドアリーナの次ラウンド
	*/
	public void NextGARound() {
		// The round counter advances before BtlStart prepares the next battle.
		++GameWork.s_btl_start_data.round;
		BtlStart.SetGrandAreanaNextBattle();
		SceneManager.ChangeScene( "next_enemy", SceneManager.Type.Object);
		// NEXT_ROUND_LOOP keeps the scene updating while the next enemy loads.
		ChangeMode( BATTLE_MODE.NEXT_ROUND_LOOP);
	}

	/**
	* バトルの開始待ち状態に.
	*/
	public void BattleWaitStart() {
		// Quest path of the start button: wait mode first, then the ready camera replaces the wait
		// camera set by Init_QUEST_BATTLE_WAIT.
		ChangeMode( BATTLE_MODE.QUEST_BATTLE_WAIT);
		BTL_CAMERA mv_camera = IsFortBattle() ? BTL_CAMERA.BATTLE_READY_FORT : BTL_CAMERA.BATTLE_READY_QUEST;
		m_btl_camera.SetCamera( mv_camera);
		BtlUI.Instance.timeKeeper.SetBattleWaitMode();
	}

	/**
	 * シミュレーションバトルなのか判定.
	 * @retval	TRUE	はい
	 */
	public bool IsSimulationBattle() {
		return GameWork.s_map_start_data.IsSimulationBattle;
	}

	/**
	 * PvPバトルなのか判定.
	 * @retval	TRUE	はい
	 */
	public bool IsPvPBattle() {
		return GameWork.s_map_start_data.m_is_pvp_battle;
	}

	/**
	 * グランドアリーナバトルなのか判定.
	 * @retval	TRUE	はい
	 */
	public bool IsGABattle() {
		return GameWork.s_map_start_data.m_is_ga_battle;
	}

	/**
	 * 通常連戦クエストなのか判定.
	 * @retval	TRUE	はい
	 */
	public bool IsChainBattle() {
		// More than one round means a chain: a chain_round_end of 1 is a single battle.
		return m_start_data.chain_round_end > 1;
	}

	/**
	 * 海賊連戦クエストなのか判定.
	 * @retval	TRUE	はい
	 */
	public bool IsGuildChainBattle()
	{
		return GameWork.s_map_start_data.m_is_guild_chain_battle;
	}

	/**
	 * 戦乱バトルかどうか
	 * @retval TRUE	はい
	 */
	public bool IsGvGChainBattle()
	{
		// With no map start data this reports false.
		return (null != GameWork.s_map_start_data) ? GameWork.s_map_start_data.m_is_gvg_chain_battle : false;
	}

	/**
	 * 天下統一バトルかどうか.
	 * @retval TRUE	はい
	 */
	public bool IsConquestBattle()
	{
		return (null != m_start_data) ? m_start_data.battle_id == BATTLE_ID.CONQUEST : false;
	}

	/**
	 * 通常クエストバトルなのか判定(ゲリラ含む).
	 * @retval	TRUE	はい
	 */
	public bool IsQuestBattle() {
		// A quest battle is anything that is not PvP, Grand Arena, guild chain or GvG chain.
		if( IsPvPBattle() || IsGABattle() || IsGuildChainBattle() || IsGvGChainBattle()) {
			return false;
		}

		return true;
	}

	/**
	 * グランドアリーナリベンジなのか判定.
	 * @retval	TRUE	はい
	 */
	public bool IsRevengeBattle() {
		return ( ( IsPvPBattle() || IsGABattle()) && GameWork.s_map_start_data.m_is_revenge_battle);
	}

	/**
	* バトル開始ボタンを押された.
	*/
	public void PushBattleStartButton()
	{
		// GvG is tested before GA and PvP; these three switch to PVP_GA_BATTLE_WAIT and start
		// through the delayed coroutine, while every other battle goes to the quest wait.
		if (IsGvGChainBattle())
		{
			ChangeMode(BATTLE_MODE.PVP_GA_BATTLE_WAIT);
			m_is_battle_started = true;
			BattleStartForPvP();
		}
		else if (IsGABattle())
		{
			ChangeMode(BATTLE_MODE.PVP_GA_BATTLE_WAIT);
			m_is_battle_started = true;
			if( GameWork.s_btl_start_data.round == 0 && !GameWork.s_btl_start_data.replay) {
				BattleStartForPvP();
			} else {
				BattleStartForPvP();
			}
		}
		else if (IsPvPBattle())
		{
			ChangeMode(BATTLE_MODE.PVP_GA_BATTLE_WAIT);

			BattleStartForPvP();

			m_is_battle_started = true;
		}
		else
		{
			BattleWaitStart();
		}
	}

	/**
	* バトルスタート.
	*/
	public void BattleStart() {
		// Guards against a second call, e.g. from both a wait mode and _BattleStartForPvP.
		if (m_mode == BATTLE_MODE.BATTLE)
			return;
		ChangeMode( BATTLE_MODE.BATTLE);

		// 全員にバトルスタートを伝達
		foreach (BtlPlayer player in m_player)
		{
			player.EndIntro();
			player.AllAttack();
		}

		BtlUI.Instance.timeKeeper.SetBattleMode();
		if (!IsGABattle())
		{
			BtlUI.Instance.SetBattleStart();
		}

		// Only player 0 receives BattleStartMode.
		GetBtlPlayer( 0).BattleStartMode();

		// アイコン以外はタップで非表示
		m_sprite_manager.SetHpBarNameFlag(BTL_SPRITE.HP_BAR_LEADER_ATTACK, false);
		m_sprite_manager.SetHpBarNameFlag(BTL_SPRITE.HP_BAR_LEADER_DEFENSE, false);
		m_sprite_manager.m_status_change_mgr.m_start_ok = true;

		//===============================================
		// 大海賊：撃沈ゲージ表示開始
		//===============================================
		BtlUI.Instance.defeatInfo.m_start_ok = true;

		BtlUI.Instance.m_achive_label.gameObject.SetActive( false);
		BtlUI.Instance.m_start_btn.gameObject.SetActive( false);

		SeManager.PlaySE( "BTL_34" );

		// Expedition quests put player 1 on auto at battle start outside PvP, and GvG chain
		// battles always do.
		if (!IsPvPBattle())
		{// 展示では海賊は最初から自動
			SvQuestData quest = QuestUtil.GetLastBaseQuest();
			if (quest != null && quest.type == GameDef.QUEST_EXPEDITION)
			{
				BtlMain.GetBtlMain().GetBtlPlayer(1).SetAutoMode(true);
			}
		}

		if( IsGvGChainBattle() ) 
		{
			BtlMain.GetBtlMain().GetBtlPlayer(1).SetAutoMode(true);
		}
	}

	/** バトルスタート(パイプドパイパー対策) */
	public void BattleStartForPvP()
	{
		StartCoroutine(_BattleStartForPvP());
	}
	private IEnumerator _BattleStartForPvP()
	{
		BtlUI.Instance.m_start_btn.gameObject.SetActive(false);
		BtlUI.Instance.m_select_btn.gameObject.SetActive(false);

		BtlUI.Instance.SetActive_PvPPointInfo(false);

		BtlUI.Instance.SetBattleStart();
		m_btl_camera.SetCamera(BTL_CAMERA.BATTLE_READY_PVP);

		// After one second of scaled time, the battle starts only if the mode's underlying enum
		// value is still below BATTLE, so a start already made elsewhere is not repeated.
		yield return new WaitForSeconds(1.0f);

		// フェードアウト検知で攻撃操作をすべての船が行う。
		if ((int)m_mode < (int)BATTLE_MODE.BATTLE)
		{
			BtlUI.Instance.AllAttack();
			BattleStart();
		}

		// Player 1 is switched to auto whether or not this coroutine started the battle.
		BtlMain.GetBtlMain().GetBtlPlayer(1).SetAutoMode(true);
	}
	/**
	* バトルで使用するアセットバンドルを読み込み
	* @param load	読み込みならTRUE. 解放ならFALSE
	*/
	private void LoadAndUnloadBtlAssetBundle( bool load) {
		// 船.
		for( int i = 0; i < m_start_data.player_data.Length; ++i) {
			// Walks every side's ships and each ship's soldier heroes, using the same start data
			// for loading and for unloading.
			BtlStartPlayerData pl_data = m_start_data.player_data[ i];
			for( int j = 0; j < pl_data.ship_data.Length; ++j) {
				LoadAndUnloadBtlAssetBundleShip( load, pl_data.ship_data[ j].ship_all_data, i);

				// 艦隊メンバー(ヒーロー).
				for( int k = 0; k < pl_data.ship_data[ j].ship_all_data.soldiers.Length; ++k) {
					SvSoldierTeamObj soldier = pl_data.ship_data[ j].ship_all_data.soldiers[ k];
					int hero_id = soldier.hero.hero_id;
					bool is_awaken = CharaHero.IsAwokenHero( soldier.hero);
					LoadAndUnloadBtlAssetBundleHero( load, i, hero_id, is_awaken);
				}
			}
		}

		// 宝箱ゲットで使うモデル
		if( 0 < GetSPTreasureShipCount()) {
			// The special treasure ship model is added for the enemy side when at least one such
			// ship is expected.
			LoadAndUnloadBtlAssetBundleShip( load, SPTreasureShip.SP_TREASURE_SHIP, (int)PLAYER_TYPE.ENEMY);
		}

		// 敵マークのスプライト.
		AssetBundleManager.LoadStorageOrDownloadFile( BtlSkillTargetIconManager.GetAssetPath, true);

		// The files are only queued above; loading starts, or the unload executes, here in one
		// batch.
		if( load) {
			AssetBundleManager.LoadStorageOrDownloadStart();
		} else {
			AssetBundleManager.UnloadExec();
		}
	}

	/**
	* バトルで使用するアセットバンドルをヒーロー分読み込み
	* @param load		読み込みならTRUE. 解放ならFALSE
	* @param pl_idx		プレイヤーインデックス
	* @param hero_id	ヒーローID
	* @param awaken	覚醒しているならTRUE
	*/
	private void LoadAndUnloadBtlAssetBundleHero( bool load, int pl_idx, int hero_id, bool awaken) {
		// Hero base data is indexed by hero_id in heroList.
		SvHeroData hero_data = BaseDataManager.GetBaseData().heroList[ hero_id ];
		ClUnitTypeData unit_type_data = DataTableManager.GetData<ClUnitTypeData>( hero_data.unit_type );

		List<string> asset_bundle_name_list = CharaHero.GetAssetPathAll( hero_data, unit_type_data, pl_idx, awaken);
		if( load) {
			// 読み込み.
			foreach( string asset_bundle_name in asset_bundle_name_list) {
				AssetBundleManager.LoadStorageOrDownloadFile( asset_bundle_name, true);
			}
		} else {
			// 開放.
			foreach( string asset_bundle_name in asset_bundle_name_list) {
				AssetBundleManager.UnloadFile( asset_bundle_name);
			}
		}
	}

	/**
	* バトルで使用するアセットバンドルを船分読み込み
	* @param load		読み込みならTRUE. 解放ならFALSE
	* @param pl_idx		プレイヤーインデックス
	* @param ship_all_data	船の全データへのポインタ
	*/
	private void LoadAndUnloadBtlAssetBundleShip( bool load, SvShipAllData ship_all_data, int pl_idx) {
		// Asset paths depend on the player type derived from pl_idx.
		List<string> asset_bundle_name_list = ShipBase.GetAssetPathAll( ship_all_data, BtlFunc.GetPlayerType( pl_idx));
		if( load) {
			// 読み込み.
			foreach( string asset_bundle_name in asset_bundle_name_list) {
				AssetBundleManager.LoadStorageOrDownloadFile( asset_bundle_name, true);
			}
		} else {
			// 開放.
			foreach( string asset_bundle_name in asset_bundle_name_list) {
				AssetBundleManager.UnloadFile( asset_bundle_name);
			}
		}
	}

	/**
	* 成果の処理を待つ.
	*/
	private IEnumerator CalcProductWait() {
		// 勝敗で待ち時間は異なる.
		float start_wait_time = 0;
		// Wait before the blackout: 1.5 seconds right after a give-up scene and 2.0 otherwise;
		// e.g. a normal end waits 2.0 + 0.5 seconds before the results.
		if( m_game_param.m_is_give_up_end) {		// 投了シーン再生直後
			start_wait_time = 1.5f;
		} else {
			start_wait_time = 2.0f;
		}

		yield return new WaitForSeconds( start_wait_time);

		// 負けた方の演出
		if( !BtlUI.Instance.m_is_giveup_open ) {
		// 降参演出が出ている時は暗くしない
			BtlUI.Instance.CloseDlialog();
		// ブラックアウト.
			BtlUI.FadeOut();
			yield return new WaitForSeconds( 0.5f);
		}
		else
		{
			// With the give-up window open there is no fade, and the coroutine waits until the
			// window closes.
			while (BtlUI.Instance.m_is_giveup_open)
			{
				// 投了ウィンドウを閉じきるまで待ち
				yield return null;
			}
		}

		// 戦闘終了.
		m_result_wait_end = true;
	}

	//-----------------------------------------------------------------------------
	/*!
	* 特殊お宝の場所の所数を取得
	*/
	//-----------------------------------------------------------------------------
	public int GetSPTreasureShipCount() {
		// The test flag forces one special ship regardless of the start data.
		if( BtlDef.TEST_FORCE_SPSHIP) {
			return 1;
		}
		return m_start_data.sp_ship_num;
	}

	//-----------------------------------------------------------------------------
	/*!
	* 船艦隊か判定
	*/
	//-----------------------------------------------------------------------------
	public bool IsShipBattle()
	{
		BtlPlayer enem_player = GetBtlPlayer( PLAYER_TYPE.ENEMY );
		foreach ( Ship ship in enem_player.m_ship )
		{
			if( ship != null && ship.IsShip() )
			{
				return true;
			}
		}
		return false;
	}

	//-----------------------------------------------------------------------------
	/*!
	* 要塞バトルか判定
	*/
	//-----------------------------------------------------------------------------
	public bool IsFortBattle()
	{
		BtlPlayer enem_player = GetBtlPlayer( PLAYER_TYPE.ENEMY );
		foreach ( Ship ship in enem_player.m_ship )
		{
			if( ship != null && ship.IsFort() )
			{
				return true;
			}
		}
		return false;
	}

	/**
	* モンスターバトルか判定.
	*/
	public bool IsMonsterBattle()
	{
		BtlPlayer enem_player = GetBtlPlayer(PLAYER_TYPE.ENEMY);
		foreach (Ship ship in enem_player.m_ship)
		{
			if (ship != null && ship.IsMonster())
			{
				return true;
			}
		}
		return false;
	}

	/**
	* ジャンプ無効モンスターか判定
	*/
	public bool IsJumpNGMonster()
	{
		BtlPlayer enem_player = GetBtlPlayer(PLAYER_TYPE.ENEMY);
		foreach (Ship ship in enem_player.m_ship)
		{
			// Only monster ships whose not_jump equals 1 count.
			if (ship != null && ship.IsMonster() && ship.m_cl_ship_data.not_jump == 1)
			{
				return true;
			}
		}
		return false;
	}


	/**
	* モンスターを返します.
	*/
	public Monster GetMonster()
	{
		BtlPlayer enem_player = GetBtlPlayer(PLAYER_TYPE.ENEMY);
		foreach (Ship ship in enem_player.m_ship)
		{
			if (ship != null && ship.IsMonster())
			{
				// The first monster in the enemy ship list is returned; null when there is none.
				return (Monster)ship;
			}
		}
		return null;
	}



	//-----------------------------------------------------------------------------
	// ハードモード倍率用のマップデータ取得.
	//-----------------------------------------------------------------------------
	public SvMapData GetHardModeRatioMapData(){
		// PvP and GA return null without consulting quest data.
		if(IsPvPBattle()||IsGABattle()){
			return null;
		}
		return QuestUtil.GetLastMapData();

	}
	
	//-----------------------------------------------------------------------------
	// クエストバトルのステータス倍率データ取得.
	//-----------------------------------------------------------------------------
	public SvQuestBattleStatusRateData GetQuestBattleStatusRateData(){
		if(IsPvPBattle()||IsGABattle()){
			return null;
		}
		return QuestUtil.GetLastQuestBattleRateData();
	}

	public ConquestBattleSiteEffectData GetConquestBattleSiteEffectData(){
		if( IsConquestBattle() && m_start_data != null ){
			return m_start_data.conquest_battle_site_effect_data;
		}
		return null;
	}

	//-----------------------------------------------------------------------------
	/*!
	* リプレイ用コマンドワークの作成
	*/
	//-----------------------------------------------------------------------------
	private void CreateReplayWork()
	{
		if( IsGABattle() || IsPvPBattle() || IsGvGChainBattle() )
		{
			// Work slots: GA_ROUND_MAX for GA and PvP, chain_round_end for GvG.
			int work_num = BtlDef.GA_ROUND_MAX;
			if( IsGvGChainBattle() )
			{
				work_num = GameWork.s_btl_start_data.chain_round_end;
			}
			// Replays create the work every time and set round to replay_round; live battles
			// create it only when round equals start_round.
			if( GameWork.s_btl_start_data.replay )
			{
				ReplayController.CreateReplayCommandWork( work_num );
				// リプレイ時は再生するラウンドに設定する
				GameWork.s_btl_start_data.round = GameWork.s_btl_start_data.replay_round;
			}
			else if( GameWork.s_btl_start_data.round == GameWork.s_btl_start_data.start_round )
			{
				ReplayController.CreateReplayCommandWork( work_num );
			}
		}
	}

	//-----------------------------------------------------------------------------
	/*!
	* リプレイ用にパート記録
	*/
	//-----------------------------------------------------------------------------
	private void SaveReplayWork()
	{
		if( IsGABattle() || IsPvPBattle() )
		{
			int round = GameWork.s_btl_start_data.round;
			m_replay_controller.SaveReplayWork( round);

			int rand_seed = 0;
			int tick = 0;
			int frame = 0;
			m_replay_controller.GetReplayData( out rand_seed, out tick, out frame);
			// The start tick is stored only for round 0 when the start was not automatic;
			// auto-started rounds and later rounds store -1.
			if( round != 0 || m_pvp_ga_auto_start) {
				GameWork.s_btl_start_data.replay_start_frame[ round] = -1;		// [0]ラウンドだけバトル開始を記録する
			} else {
				GameWork.s_btl_start_data.replay_start_frame[ round] = tick;
			}

			GameWork.s_btl_start_data.replay_end_frame[ round] = frame;
		}
	}

	//-----------------------------------------------------------------------------
	/*!
	* 次の連戦ラウンドへ
	* @retval TRUE	次ラウンドあり
	*/
	//-----------------------------------------------------------------------------
	private bool IsNextChainRound()
	{
		// 次ラウンド有りかどうか
		if( !m_game_param.IsWin())
		{
			return false;
		}

		// Example with chain_round_end 3: rounds 0 and 1 continue after a win, and round 2 is the
		// last.
		if( GameWork.s_btl_start_data.round >= GameWork.s_btl_start_data.chain_round_end - 1)
		{
			return false;
		}

		return true;
	}

	//-----------------------------------------------------------------------------
	/*!
	* 次の連戦ラウンドへ
	*/
	//-----------------------------------------------------------------------------
	private void NextChainRound()
	{
		// round is incremented before saving and requesting, so both already use the next round's
		// number.
		++GameWork.s_btl_start_data.round;

		// パラメータをサーバーへ送信するデータへ保存
		SaveChainData();

		bool is_quest_3bai_ok = BtlUI.Instance.IsQuest3baiOK();
		if( is_quest_3bai_ok )
		{
			UnityEngine.PlayerPrefs.SetInt( "btl_skill_auto", (int)m_auto_mode);
			UnityEngine.PlayerPrefs.SetInt( "btl_speed", (int)m_speed_mode);
		}

		// 連戦のパラメータを通信で送る。
		if( IsGuildChainBattle() )
		{
			BtlStart.RequestGuildChainNextQuestBattle();
		}
		else if( IsGvGChainBattle() )
		{
			BtlStart.RequestGvGChainNextBattle();
		}
		else
		{
			BtlStart.RequestNextChainBattle();
		}

		// 次ラウンドの読み込みが終わるまで表示の更新を続ける
		ChangeMode( BATTLE_MODE.NEXT_ROUND_LOOP);
	}

	//-----------------------------------------------------------------------------
	/*!
	* 連戦ラウンドデータの保存
	*/
	//-----------------------------------------------------------------------------
	private void SaveChainData()
	{
		// serverに保存する出撃データを更新する。
		UIResult.SaveSvExpeditionSaveShip( GameWork.s_btl_start_data.save_my_ship, BtlMain.GetBtlMain().GetBtlPlayer( PLAYER_TYPE.PLAYER ).m_ship, false, false );
		// Player ship and hero states are saved for the next round, the enemy saves are cleared,
		// and the mother ship's remaining cannon shots carry over.
		UIResult.SaveSvExpeditionSaveHero( GameWork.s_btl_start_data.save_my_hero, BtlMain.GetBtlMain().GetBtlPlayer( PLAYER_TYPE.PLAYER ).m_hero, true, false );
		GameWork.s_btl_start_data.save_enemy_ship.Clear();
		GameWork.s_btl_start_data.save_enemy_hero.Clear();
		GameWork.s_btl_start_data.chain_mother_bullet = GetMotherShip( PLAYER_TYPE.PLAYER ).GetShipCannonManager().GetShotRemain();
	}

	//-----------------------------------------------------------------------------
	/*!
	* 演出ドラマの再生をセット
	*/
	//-----------------------------------------------------------------------------
	private void SetStartDrama()
	{
		if (QuestUtil.GetLastUserQuest() == null)
		{// クエストー覧からの起動
			return;
		}

		bool is_skip_drama = GameFunction.IsSkipDrama() && QuestUtil.GetLastUserQuest().is_cleared == 1;

        //コンティニュー時は演出を飛ばす
		if (GameWork.s_btl_start_data.continue_count > 0)
		{
			is_skip_drama = true;
		}

		if (!is_skip_drama)
		{
			SvQuestData quest_data = QuestUtil.GetLastBaseQuest();
			// Only a non-empty start drama name plays; the coroutine starts before Load, so the
			// timers are already paused in this frame.
			if (quest_data != null && quest_data.battle_start_drama_name != string.Empty)
			{
				BtlUI.Instance.SetBattleDramaButton( false);

				StartCoroutine( StartDramaEnd() );
				SingletonBase<DramaDataManager>.Instance.Load(quest_data.battle_start_drama_name, true);
			}
		}
	}

	//-----------------------------------------------------------------------------
	/*!
	* 終了演出ドラマの再生をセット
	*/
	//-----------------------------------------------------------------------------
	private void SetEndDrama()
	{
		if( IsEndDramaPlay()) {
			SvQuestData quest_data = QuestUtil.GetLastBaseQuest();
			if( quest_data != null ){
				SingletonBase<DramaDataManager>.Instance.Load(quest_data.battle_end_drama_name, true);
			}
		}
	}

	//-----------------------------------------------------------------------------
	/*!
	* 終了演出ドラマの再生
	* @retval TRUE	再生処理あり
	*/
	//-----------------------------------------------------------------------------
	private bool IsEndDramaPlay()
	{
		// The end drama plays only for a won quest with a non-empty end drama name, outside PvP
		// and GA, and only when skipping does not apply.
		if( IsPvPBattle() || IsGABattle())
		{
			return false;
		}

		SvQuestAllData last_quest_data = QuestUtil.GetLastUserQuest();
		if (last_quest_data == null)
		{// クエストー覧からの起動
			return false;
		}

		bool is_skip_drama = GameFunction.IsSkipDrama() && last_quest_data.is_cleared == 1;
		if (is_skip_drama)
		{
			return false;
		}

		if ( m_game_param.IsWin() )
		{
			SvQuestData quest_data = QuestUtil.GetLastBaseQuest();
			if (quest_data != null && quest_data.battle_end_drama_name != string.Empty)
			{
				return true;
			}
		}

		return false;
	}

	/** 開始演出を待つ */
	private IEnumerator StartDramaEnd()
	{
		// バトルタイマーは止めて演出終了を待つ。演出終了後再生する。
		m_game_param.m_is_battle_wait_timer_start = false;
		m_game_param.m_is_wait_timer_start = false;

		// One frame passes before IsFinished is polled.
		yield return null;

		while (!DramaDataManager.IsFinished)
		{
			yield return null;
		}

		// Both timers are turned back on once the drama finishes.
		m_game_param.m_is_battle_wait_timer_start = true;
		m_game_param.m_is_wait_timer_start = true;
		BtlUI.Instance.SetBattleDramaButton( true);
	}

	/** アニメーション登録 */
	private void RegistBattleAnimation()
	{
		m_anim_time_scale.SetFlag( true );	// スローモーションを開始する
		m_anim_time_scale.SetNoStateSpeed( true );	// ステートによる再生速度の変更を禁止する

		for (int pl_idx = 0; pl_idx < BtlDef.PLAYER_MAX; pl_idx++)
		{
			for (int s_idx = 0; s_idx < m_player[ pl_idx ].m_ship.Length; s_idx++)
			{
				// １隻のアニメーションすべてについて停止(タイミングはまだ)
				Animation[] anim = m_player[ pl_idx ].m_ship[s_idx].GetComponentsInChildren<Animation>();
                for (int a_idx = 0; a_idx < anim.Length; a_idx++) {
						foreach (AnimationState state in anim[a_idx]) {
                        // Every animation state of each ship starts frozen at speed 0, and the
                        // ship's animations are then added to the time scale's list.
                        state.speed = 0.0f;								// 開始時間を停止させるようにしておく.
                    }
				}
                m_anim_time_scale.m_anim_list.AddRange(anim);
			}
		}
	}

    /// <summary>
    /// On resume (pauseStatus false) during enemy select, a wait mode or the battle, the
    /// quit-button handler runs unless this is a Grand Arena battle or a drama is playing.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
		{
        // アプリケーション開放時にバトル中なら.離脱処理を行う.
			if( !pauseStatus) {
            // コルーチン動作しないので、ここのモード確認で離脱判定を行うようにする.
				if( m_mode == BATTLE_MODE.BATTLE || m_mode == BATTLE_MODE.QUEST_BATTLE_WAIT || m_mode	 == BATTLE_MODE.CHAIN_BATTLE_WAIT || m_mode == BATTLE_MODE.PVP_GA_BATTLE_WAIT || m_mode == BATTLE_MODE.PVP_GA_SELECT_ENEMY) {
                    if ( !IsGABattle() && !DramaDataManager.IsPlaying ) {
                    // GA以外なら
                    // ドラマ再生中でないなら.
                    BtlUI.Instance.OnQuitClicked(gameObject);
                    // 離脱ボタン処理を行う. これでリソースとかコルーチンとかの放棄も終了処理もやってくれるはずだから.
                    }
                }
            }
        }

	//-----------------------------------------------------------------------------
	/**
	* ドラマ演出による戦闘を止めるために使用 
	*/
	//-----------------------------------------------------------------------------
    public void SetDramaTimeStop()
    {
    	// その場で止める
    	BtlFunc.SetGameStop();
    	// The same freeze as ExecStop, but m_stop_mode and the buttons are left alone, so ExecPlay
    	// keeps running.
    	GetBtlMain().m_ui_anim_time_scale.CalcAnimationList();
    	GetBtlMain().m_ui_anim_time_scale.SetFlag(true);
		GetBtlMain().m_anim_time_scale.SetFlag(false);
    }
    //-----------------------------------------------------------------------------
    /**
	* ドラマ演出によって止めた戦闘を動かせます 
	*/
	//-----------------------------------------------------------------------------
    public void SetDramaTimeStart()
    {
    	// Restores with SetGameSpeedRate(1.0f), while ResetStop restores with SetTimeSpeed.
    	BtlFunc.SetGameSpeedRate(1.0f);
    	GetBtlMain().m_ui_anim_time_scale.SetFlag(false);
    	GetBtlMain().m_anim_time_scale.SetFlag(true);
    }

	// ==============================
	// private.
	// ==============================

	// 定数.
	private const float RESULT_UI_WAIT_TIME = 2.0f;			//!< リザルトUI表示時間

	private const float RESULT_SHIP_SINK_TIME = 0.5f;		//!< リザルト船沈没時間

	/// <summary>
	/// Set in Start and read by GetBtlMain.
	/// </summary>
	private static BtlMain s_battle_main;	// インスタンス

	/// <summary>
	/// Written only by LoadCoroutine.
	/// </summary>
	bool m_load_completed;			// ロード完了フラグ
	private float m_slow_timer;		// スローモーション有効時間

	/// <summary>
	/// Filled by SetRandSeed with the chosen seed at tick 0 outside replays.
	/// </summary>
	public ReplayCommand m_command_rand_seed;		// ランダムシードコマンド(最後に保存しておく)
	public ReplayCommand m_command_battle_start;	// バトル開始
	public ReplayCommand m_command_battle_end;		// バトル終了

	/// <summary>
	/// Set true by CalcProductWait; ExecProduct does no routing before that.
	/// </summary>
	public bool m_result_wait_end;		// リザルトの待ち
	public UIResult m_ui_result;		//!< リザルト UI.
	private UIResultFriend m_ui_result_friend;		//!< リザルト 友達申請 UI.
	private UIResultGrandArenaRound m_ui_result_grand_arena;		//!< リザルト ラウンド終了.

	private bool m_pvp_ga_auto_start;	//!< PVPかGAは自動開始のチェックなし

	/// <summary>
	/// Created in LoadCoroutine and run by ExecPlay outside stops and by ExecProduct.
	/// </summary>
	private ShipPhisicSimulator m_ship_phisic_simulator;		//!< 船の物理演算

	/// <summary>
	/// Accumulates frame time in ExecGrandArenaRoundResult and resets to zero on each auto-advance.
	/// </summary>
	public float m_ga_skip_timer;			//!< GAのラウンド間で操船を触っていないでスキップするまでのタイミング
}
