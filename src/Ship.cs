/*
 * Runs one battle ship. Load builds its parts from the level and server data fields: path finder,
 * effects, wake, sails, flag, cannons, ship objects, teams, barracks, movement, colliders, motion
 * and AI. Init resets per-battle state and places the ship, and Exec advances it each frame. Hit
 * points live in m_param; SetupParam seeds them as the sum of the ship objects, and ChangeHP
 * changes them. Once hp reaches zero, Exec drops the live update and walks m_sinking_state from
 * NONE through SINKING to SINKED, deactivating the object at the end. On the attacking side, Init
 * binds delgMoveReady and delgMove by move type and hooks handlers onto eventStoped, which the
 * move controller raises when the ship halts. Load must run before Init, because Init drives the
 * controllers and colliders that Load creates.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleAI.Navigation;

public class Ship : ShipBase
{
	/// <summary>
	/// Passed to EffectPlayController.Load in LoadEffectPlayController as the number of effects the
	/// controller is loaded with.
	/// </summary>
	protected const int					EFFECT_PLAY_STOCK_MAX			= 10;
	/// <summary>
	/// SetInitDir adds this to the player's initial direction for enemy ships only, so a player
	/// direction of 0 gives an enemy yaw of -180.
	/// </summary>
	protected const float				DEFFAULT_ENEMY_DIR				= -180;			// 敵船の初期向き

	#region SerializeField
	[SerializeField]
	protected ShipParam					m_param;
	[SerializeField]
	protected PassiveParam				m_passive_param;
	[SerializeField]
	protected ShipObject[]				m_ship_object;
	[SerializeField]
	protected ShipCannonManager			m_ship_cannon_manager;
	[SerializeField]
	protected Barrack[]					m_barrack;
	[SerializeField]
	protected Team[]					m_team;
	[SerializeField]
	protected ShipMoveController		m_ship_move				= null;			// 船の移動状態
	[SerializeField]
	protected ShipManager				m_ship_manager			= null;			// 船の制御

	[SerializeField]
	protected Vector3					m_forward				= Vector3.zero;	// 船が向いている方の逆ベクトル
	[SerializeField]
	protected Vector3					m_stop_pos;
	[SerializeField]
	protected PathFinder				m_path_finder			= null;			// 船の自機

	[SerializeField]
	protected TapCollider				m_tap_collider			= null;			// Colliderの管理クラス
	[SerializeField]
	protected ShipHitCollider			m_hit_collider			= null;			// Colliderの管理クラス

	[SerializeField]
	protected float						m_reserve_add_v_timer;					// 一定時間後に該当Velocityを加算する為のタイマー
	[SerializeField]
	protected Vector3					m_reserve_add_v;						// 一定時間後に加算されるVelocity

	[SerializeField]
	protected EffectPlayController		m_eff_play_controller	= null;			// エフェクトの管理
	[SerializeField]
	protected ShipWake					m_ship_wake				= null;			// 航跡

	[SerializeField]
	protected bool						m_clashed				= false;		// 敵船に衝突したか
	[SerializeField]
	protected bool						m_transported			= false;		// 上陸したか
	[SerializeField]
	protected bool						m_spawned				= false;		// すでに出航済みか
	[SerializeField]
	protected bool						m_show_route			= false;		// ルート表示フラグ
	[SerializeField]
	protected bool						m_has_weapon			= false;
	[SerializeField]
	protected bool						m_attack_range_on		= false;		// 攻撃範囲表示フラグ
	[SerializeField]
	protected SHIP_SINKING_STATE		m_sinking_state;
	[SerializeField]
	protected ShipClashPattern			m_clash_pattern;
	[SerializeField]
	protected ShipPhisicParam			m_phisic_param;
	[SerializeField]
	protected ShipMotionController		m_ship_motion			= null;
	[SerializeField]
	protected ShipAI					m_ship_ai				= null;

	//船を揺らす為に
	private float m_shake_base_x = 0.01f;								//制御強度Ｘ【控えめデフォルト：0.01】
	/// <summary>
	/// ExecShake overwrites these spring and damping values from BtlDebugParam on every live frame,
	/// so the initial values only hold until the first ExecShake.
	/// </summary>
	private float m_shake_base_z = 0.01f;								//制御強度Ｚ【控えめデフォルト：0.01】
	private float m_shake_gensui = 0.9f;								//減衰率【遅く程度デフォルト：0.1】

	/// <summary>
	/// Cleared after the first MoveToAnyLine, so later moves of a STRAIGHT_TO_ANY_LINE ship fall
	/// back to MoveByDistance; Init sets it back to true.
	/// </summary>
	private bool			m_can_move_to_any_line	= true;					// ラインをまたいで移動できるか
	/// <summary>
	/// Incremented by a stop handler. In Clash, a pushing ship that has already stopped at least
	/// once stops on contact.
	/// </summary>
	private int				m_stop_count			= 0;
	/// <summary>
	/// Spring state for ExecShake: m_shake_speed is the rate and m_shake_now the current tilt, used
	/// as degrees in the rotation.
	/// </summary>
	private Vector3			m_shake_speed			= Vector3.zero;
	private Vector3			m_shake_now				= Vector3.zero;
	/// <summary>
	/// Set from the hit position in SetVeloShakePosPow and decayed each frame in ExecShake by the
	/// same damping factor as the shake.
	/// </summary>
	private float			m_sink_speed			= 0;
	private Mast[]			m_mast;
	private DrawLine		m_route_line;

	// ----------------------------------
	//	以下ぷちおば追加要素
	// ----------------------------------
	public BTL_SORTIE_LINE_TYPE			m_current_line;			// 現在のライン

	/// <summary>
	/// Cleared in Init and passed to the defeat text in Dead, so the UI can name what last hit this
	/// ship.
	/// </summary>
	public BtlObject					m_last_atk_object;		// 最後に攻撃を受けたObject
	/// <summary>
	/// A single reused instance: GetTargetGetData rewrites its fields and returns this same object,
	/// so earlier callers see the new values.
	/// </summary>
	public TargetGetData				m_last_tgt_get_data;	// 最後にTargetGetDataを取得するのに使用した物

	/// <summary>
	/// Created empty in Load. PlayHeroVoice, SetBoardingAIStopOff and SetDefenseCounter iterate its
	/// values.
	/// </summary>
	public Dictionary<int,CharaHero>	AssignHeroes;			// 割り当てられたキャラ
	#endregion

	/// <summary>
	/// eventMoveStart receives the target of MoveToTarget, eventStoped is forwarded from the move
	/// controller, eventDead fires from Dead and SetEnemyGiveup, and eventClashed fires on the
	/// first contact in Clash.
	/// </summary>
	public event System.Action<Vector3>		eventMoveStart;
	public event System.Action				eventStoped;
	public event System.Action				eventDead;
	public event System.Action<Ship>		eventClashed;
	#region Delegate
	/// <summary>
	/// Assigned only by RegistMoveDelegate for attacking-side ships; when null, Move and MoveReady
	/// do nothing.
	/// </summary>
	protected System.Action<Vector3>					delgMove;
	protected System.Action								delgMoveReady;
	#endregion

	#region Static
	/// <summary>
	/// PlaySinkingAnimation picks one clip by BTL_RAND_I modulo the array length when no DEAD
	/// motion is available.
	/// </summary>
	protected static readonly string[]		FULL_BROKEN_ANIMATION			= new string[]{	"ship_full_broken",
																							"ship_full_broken2",
																							"ship_full_broken3"};
	protected const string					HALF_BROKEN_ANIMATION			= "ship_half_broken";

	#endregion

	#region Accessor
	public bool								IsTranspoted					{ get { return m_transported; } }
	/// <summary>
	/// Reads the ship manager that Load assigns, so it is only valid after Load.
	/// </summary>
	public bool								IsAtkSide						{ get { return m_ship_manager.IsAtkSide; } }
	#endregion

	#region Get
	public PathGrid PathGrid									{ get { return Grid.PathGrid; } }
	#endregion

	#region GetShipObject
	public ShipObject[] GetShipObject()				{ return m_ship_object; }
	#endregion

	#region GetShipCannonManager
	public ShipCannonManager GetShipCannonManager()	{ return m_ship_cannon_manager; }
	#endregion

	#region GetTeam
	public Team[]	GetTeam()						{ return m_team; }
	#endregion

	#region GetBarrack
	public Barrack[] GetBarrack()					{ return m_barrack; }
	#endregion

	public TapCollider TapCollider { get { return m_tap_collider; } }
	public ShipPhisicParam	PhisicParam		{ get { return m_phisic_param; } }
	public ShipMotionController ShipMotion { get { return m_ship_motion; } }

	#region GetMast
	public Mast[]	GetMast()						{ return m_mast; }
	#endregion

	#region GetShipObjectCount
	public int GetShipObjectCount()					{ return m_ship_object.Length; }
	#endregion

	// ロード
	public override void Load( BtlPlayer my_player, BtlPlayer en_player, int ship_id, int pl_idx, int idx, SvShipAllData ship_all_data )
	{
		// Base loading runs before any of this class's loaders, all of which read fields this
		// class does not declare, such as m_cl_ship_data, m_sv_ship_data, m_grid and the node
		// transforms.
		base.Load( my_player, en_player, ship_id, pl_idx, idx, ship_all_data );

		m_param										= new ShipParam();
		m_passive_param								= new PassiveParam();
		AssignHeroes								= new Dictionary<int ,CharaHero>();
		m_ship_manager								= my_player.m_ship_manager;
		m_last_tgt_get_data							= new TargetGetData();
		// The clash pattern and the containers above are recreated on each Load, so data from an
		// earlier load is dropped.
		m_clash_pattern								= new ShipClashPattern( this );

		SetupPathFinder();
		LoadEffectPlayController();
		LoadShipWake();
		LoadSail();
		LoadFlag();
		LoadCannonManager();

		// LoadShipObject must run before LoadBarrack, which searches the ship objects for barrack
		// nodes; LoadTeam must also run first, because LoadBarrack sizes its array from m_team.
		LoadShipObject();
		LoadTeam();
		LoadBarrack();

		// The tap collider created here supplies the bounds that GetPartOffset, SetInitPos,
		// SetVeloShakePosPow and IntersectsXZ read. Both colliders start disabled until Init.
		AddShipMoveController();
		AddTapCollider();
		AddShipHitCollider();
		AddShipMotionController();
		AddShipAI();
	}

	// 初期化
	public override void Init()
	{
		base.Init();

		// Per-battle state is reset before the controllers are initialised, so Init can run again
		// on a ship that has already sailed.
		m_clashed									= false;
		m_transported								= false;
		m_reserve_add_v_timer						= 0.0f;
		m_reserve_add_v								= Vector3.zero;
		m_spawned									= true;
		m_show_route								= false;
		m_attack_range_on							= false;
		m_shake_speed								= Vector3.zero;
		m_shake_now									= Vector3.zero;
		m_sink_speed								= 0.0f;
		// Taken before SetInitPos because the head offset used to place the ship depends on
		// m_forward.x.
		m_forward									= m_ship_manager.Forward;
		m_can_move_to_any_line						= true;
		m_stop_count								= 0;

		m_current_line		= m_cl_ship_data.sortie_line_type;
		m_sinking_state		= SHIP_SINKING_STATE.NONE;

		m_eff_play_controller.Init();
		// The wake is tied to this ship's effect controller, so wake effects are driven by the
		// m_eff_play_controller.Exec call at the end of Exec.
		m_ship_wake.Init( m_eff_play_controller );

		m_passive_param.Init();
		m_ship_move.Init();
		m_ship_cannon_manager.Init();
		if( m_ship_motion )					{ m_ship_motion.Init(); }
		if( m_ship_ai )						{ m_ship_ai.Init(); }

		// SetInitPos also sets m_stop_pos, so a ship that never sails is held on its line by
		// ExecMove.
		SetInitPos();
		SetInitDir();

		foreach( ShipObject shipObj in GetShipObject() )
		{
			if( shipObj != null ) { shipObj.Init(m_index); }
		}
		// Computed after the ship objects are initialised, so it reflects their weapon flags for
		// this battle.
		m_has_weapon = HasWeapon();

		m_last_atk_object = null;

		//出現状態から始める
		m_ship_wake.PlayStopWake();

		// コライダーを初期化する
		m_tap_collider.SetColliderEnabled( true );
		// Both colliders were disabled at creation and PlaySinking disables them again, so only a
		// ship that has gone through Init can be tapped or hit.
		m_hit_collider.SetColliderEnabled( true );

		// AIユーザーの移動方法を登録する.
		if( IsAtkSide ) { RegistMoveDelegate(); RegistStopedEvent(); }
	
		// 物理計算用パラメータの生成
		m_phisic_param = new ShipPhisicParam( m_ship_move, m_hit_collider, m_sv_ship_data.mass, m_sv_ship_data.bounciness, m_ship_object );
	}

	// 数値を実行する
	public override void Exec()
	{
		// Inactive and fully sunk ships skip everything, including the effect controller.
		if( !gameObject.activeSelf )				return;			// 非表示なら処理しない
		if( IsSinked() )							return;			// 沈没したら処理しない

		// Live ships run AI and motion before ExecMove, then apply any reserved velocity, then
		// shake; ship objects run on both branches, so they keep executing during sinking.
		if( IsLive() )
		{
			base.Exec();

			ExecAI();
			ExecMotion();

			BtlFunc.PROFILE_START( "SHIP MOVE_", 1 );
			ExecMove();
			BtlFunc.PROFILE_END( 1 );

			BtlFunc.PROFILE_START( "SHIP ADD VELOCITY_", 1 );
			ExecAddVelocity();
			BtlFunc.PROFILE_END( 1 );

			BtlFunc.PROFILE_START( "SHIP SHAKE", BtlFunc.PROFILE_LV_CATEGORY );
			ExecShake();
			BtlFunc.PROFILE_END( BtlFunc.PROFILE_LV_CATEGORY );

			BtlFunc.PROFILE_START( "SHIP OBJECT", BtlFunc.PROFILE_LV_CATEGORY );
			ExecShipObject();
			BtlFunc.PROFILE_END( BtlFunc.PROFILE_LV_CATEGORY );

			// Cannons are not run in PRODUCT mode or later.
			if( BtlMain.GetBtlMain().m_mode < BATTLE_MODE.PRODUCT )
			{
				BtlFunc.PROFILE_START( "SHIP CANNON", BtlFunc.PROFILE_LV_CLASS );
				// Cannons run only while the battle mode is below PRODUCT, as the comment above
				// states.
				m_ship_cannon_manager.Exec();
				BtlFunc.PROFILE_END( BtlFunc.PROFILE_LV_CLASS );
			}
		}
		else
		{
			//沈没演出
			BtlFunc.PROFILE_START( "SHIP SINKING", BtlFunc.PROFILE_LV_CLASS );
			// While HP is zero, the first call starts the sinking sequence and later calls wait
			// for the animation to end.
			ExecSinking();
			BtlFunc.PROFILE_END( BtlFunc.PROFILE_LV_CLASS );

			BtlFunc.PROFILE_START( "SHIP OBJECT", BtlFunc.PROFILE_LV_CATEGORY );
			ExecShipObject();
			BtlFunc.PROFILE_END( BtlFunc.PROFILE_LV_CATEGORY );
		}
		// Runs for both live and sinking ships, so sinking effects keep updating until the ship
		// reaches SINKED.
		m_eff_play_controller.Exec();
	}

	// 数値を実行する(自動操作時).
	public void ExecAuto()
	{
		// Uses the same guards as Exec, but it touches only the cannons; movement, shake and ship
		// objects are not updated in this path.
		if( !gameObject.activeSelf )				return;			// 非表示なら処理しない
		if( IsSinked() )							return;			// 沈没したら処理しない

		// Automatic mode only fires cannons, and only while the mode is below PRODUCT.
		if( IsLive()  && BtlMain.GetBtlMain().m_mode < BATTLE_MODE.PRODUCT )
		{
			m_ship_cannon_manager.ExecAuto();
		}
	}

	// バトル終了した場合の終了処理
	public void EndBattle( bool force_stop = true )
	{
		// Dead ships are left untouched. For live ones, only live ship objects have their effects
		// ended, and the ship is frozen only when force_stop is set and it is moving.
		if( IsLive() )
		{
			// 船室/大砲を全て停止する.
			foreach( ShipObject shipObj in GetShipObject() ) { if( shipObj.IsLive() ) { shipObj.EndEffectPlayAll(); } }

			// 動いていたら止める
			if( force_stop == true && IsMove())
			{
				Stop();
				m_ship_move.Freeze();
			}
		}
	}

	#region Collision
	/// <summary>
	/// Both calls go straight to the move controller; this class keeps no collision state of its
	/// own.
	/// </summary>
	public void CalcCollision( Ship opposite_ship )			{ m_ship_move.CalcCollision( opposite_ship ); }
	public void ApplyCollision()							{ m_ship_move.ApplyCollision(); }
	#endregion

	#region Checks
	// 船が生きているかどうかを返す
	public virtual bool				IsLive()				{ if( m_param.hp > 0 ) return true; return false; }
	public bool						IsSpawned()				{ return m_spawned; }
	// ------------------------------
	// ここからぷちおば追加要素
	// ------------------------------
	public bool						IsMove()				{ return m_ship_move.IsMove; }
	public bool						IsStop()				{ return m_ship_move.IsStop; }
	public bool						IsAtkForward( Vector3 dir )		{ return m_ship_manager.IsAtkForward( dir ); }
	/// <summary>
	/// Only a data value of exactly 1 allows ramming damage; any other value refuses it.
	/// </summary>
	public bool						CanAttackedByRam()		{ return m_cl_ship_data.damaged_ram==1; }
	public virtual bool				IsAtkTarget()			{ return true; }
	public virtual bool				IsShip()				{ return !IsMonster() && !IsFort(); }
	public virtual bool				IsMonster()				{ return false; }
	public virtual bool				IsFort()				{ return false; }
	public virtual bool				IsSPTreasureShip()		{ return false; }
	public virtual bool				IsPlayingIntro()		{ return false; }
	public virtual void				EndIntro() { }
	public virtual bool				IsSinked()				{ return m_sinking_state == SHIP_SINKING_STATE.SINKED; }
	/// <summary>
	/// Returns false before sinking starts. It reads only the model's Animation component, so with
	/// no such component ExecSinking finishes SINKING on the next frame.
	/// </summary>
	public virtual bool				IsPlaySinking()
	{
		if( m_sinking_state == SHIP_SINKING_STATE.NONE )		{ return false; }
		if( m_model_ship.m_mdl.GetComponent< Animation >()==null )
																{ return false; }
		return m_model_ship.m_mdl.GetComponent< Animation >().isPlaying;
	}
	#endregion

	#region Param
	public virtual void SetupParam()
	{
		// max_hp and hp are both sums over the ship objects, as worked in CalcHP, so ship objects
		// must have their HP set, for example by ApplyExpeditionData, before this runs.
		m_param.max_hp								= CalcMaxHP();
		m_param.hp									= CalcHP();

		// A ship that starts at zero HP skips the sinking sequence: it is hidden, its wake effects
		// are stopped and it goes straight to SINKED, so Exec returns at once.
		if( !IsLive() )
		{
			// 沈没しちゃってたら ShipObjectOne をアクティブにしない
			gameObject.SetActive( false );

			StopEffect( m_cl_level_data.eff_move_wake );
			StopEffect( m_cl_level_data.eff_stop_wake );

			// Players see the ship marked dead in the selector, and the barracks are told to stay
			// with the ship.
			m_sinking_state = SHIP_SINKING_STATE.SINKED;

			if( BtlFunc.IsPlayer( m_pl_idx ) )	{ BtlUI.Instance.shipSelector.SetShipDead( m_index ); }

			// 沈没してるなら、兵士を Ship と一緒にいさせる.
			foreach( Barrack barrack in m_barrack ) { barrack.GoShip( true ); }
		}
	}

	public virtual void ResetData()
	{
		// ShipObject data reset
		for( int i = 0; i < GetShipObjectCount(); i++ )
		{
			// Re-initialises ship objects and cannon data without touching m_param, so hp keeps
			// whatever value it had.
			if( m_ship_object[i] != null )				{ m_ship_object[i].Init(m_index); }
		}
		m_ship_cannon_manager.ResetData();
	}

	#region Pos

	/**
	 * 船の頭の位置を返す
	 */
	public virtual Vector3 GetHeadPosition()
	{
		// Head position is the ship position plus the head offset; see GetPartOffset.
		return GetPartPosition( SHIP_PART_TYPE.Head );
	}

	/**
	 * 船の各パーツの位置情報を返す
	 */
	public Vector3 GetPartPosition( params SHIP_PART_TYPE[] part_types )
	{
		// Offsets add up: passing Head and Left gives the ship position plus the x extent toward
		// the head and the z extent toward the left side.
		Vector3 pos = GetShipPosition();
		foreach( SHIP_PART_TYPE part in part_types )
		{
			pos += GetPartOffset( part );
		}
		return pos;
	}

	/// <summary>
	/// The offsets lie on the world x and z axes and ignore the ship's yaw. For example, with
	/// m_forward.x = -1 and collider extents x 4 and z 1.5, Head gives x -4, Tail x +4, Left z -1.5
	/// and Right z +1.5.
	/// </summary>
	public virtual Vector3 GetPartOffset( SHIP_PART_TYPE part_type )
	{
		Vector3 offset = Vector3.zero;
		Bounds bounds = m_tap_collider.Bounds;
		switch( part_type )
		{
		case SHIP_PART_TYPE.Head:
			offset.x = m_forward.x * bounds.extents.x;
			break;
		case SHIP_PART_TYPE.Tail:
			offset.x = - m_forward.x * bounds.extents.x;
			break;
		case SHIP_PART_TYPE.Left:
			offset.z =   m_forward.x * bounds.extents.z;
			break;
		case SHIP_PART_TYPE.Right:
			offset.z = - m_forward.x * bounds.extents.z;
			break;
		}
		return offset;
	}
	#endregion

	#region Chara
	/**
	 * 兵士を船に乗せる
	 */
	public void SetChara()
	{
		// 乗船
		foreach( Barrack barrack in m_barrack )
		{
			// Null barrack slots, left when LoadBarrack found no node, are skipped.
			if( barrack != null )
			{
				barrack.SpawnSoldierAll();
			}
		}
	}
	#endregion

	#region HP
	/// <summary>
	/// Same sum as CalcHP, but over max_hp.
	/// </summary>
	public int CalcMaxHP()						{ return CalcHP( true ); }
	public int CalcHP( bool calc_max_hp = false )
	{
		// Null objects and objects flagged no_hp are left out. For example, objects with hp 100
		// and 50 plus a no_hp object with 30 sum to 150.
		int ret = 0;
		for( int i = 0; i < GetShipObjectCount(); i++ )
		{
			ShipObject so = m_ship_object[i];
			if( (so) && (so.m_cl_ship_obj_data.no_hp == 0) )
			{
				int value = calc_max_hp ? so.m_param.max_hp : so.m_param.hp;
				ret += value;
			}
		}

		return ret;
	}
	public float GetHPRate()
	{
		// A ship whose objects all have no HP has max_hp 0; returning 0 avoids dividing by zero.
		if( m_param.max_hp == 0 ) { return 0; }
		return (float)m_param.hp/(float)m_param.max_hp;
	}

	public void ChangeHP( int add )
	{
		// A ship already at zero ignores further changes, so the defeat bookkeeping below runs
		// only once. Only m_param changes; the ship objects' own HP is not touched.
		if( m_param.hp <= 0 )				{ return; }

		m_param.hp +=add;

		// The cap is recomputed from the ship objects on every call. For example, hp 95, add +20
		// and max 100 gives 100.
		int max_hp = CalcMaxHP();

		// ひどいミスがあったので
		if( m_param.hp >= max_hp )			{ m_param.hp = max_hp; }

		// Level表示はしません(面倒なので)
		if( m_param.hp <= 0 )
		{
			m_param.hp	= 0;

			// For enemies reaching zero, the defeat is recorded unless the ship is an SP treasure
			// ship, and cannon ammo is returned at the ship position in both cases.
			if( BtlFunc.IsEnemy( m_pl_idx ) )
			{
				// 妖精海域なら何もしない
				if( IsSPTreasureShip() ) { }
				else
				{
					BtlMain.GetBtlMain().m_game_param.AddDefeatShip( m_ship_id, m_level );
				}
				BtlUI.Instance.shipCommand.AddBullet( BtlDef.SHIP_DEFEAT_RECOVER_CANNON, GetShipPosition() );
			}
		}

		// The game parameter receives the requested amount, not the amount after clamping: hp 10
		// with add -50 reports -50.
		BtlMain.GetBtlMain().m_game_param.ChangeHP( m_pl_idx, add );
	}

	public void DebugDamage()
	{
		if( m_param.hp <= 0 ) { return; }
		// Deals a fifth of max HP; for max_hp 500 that is ChangeHP(-100).
		ChangeHP( (int)(-m_param.max_hp*0.2f) );
	}

	public void ForceDead()
	{
		if( m_param.hp <= 0 ) { return; }
		// Sets hp directly instead of going through ChangeHP, so no defeat is recorded and the
		// game HP total is not changed. The next Exec sees IsLive false and starts sinking.
		m_param.hp = 0;

		foreach( ShipObject obj in m_ship_object )
		{
			if( obj.IsLive() )
			{
				obj.m_param.hp = 0;
				obj.Dead(null);
			}
		}
	}

	#endregion

	#region Passive
	public void SetPassiveEffect()
	{
		// Each step forwards to every ship object; the ship itself holds no passive state.
		foreach( ShipObject obj in m_ship_object )
		{
			obj.SetPassiveEffect();
		}
	}

	public void ApplyPassiveEffect_HP()
	{
		foreach( ShipObject obj in m_ship_object )
		{
			obj.ApplyPassiveEffect_HP();
		}
	}
	#endregion

	/**
	 * 遠征データをApply.
	 */
	public void ApplyExpeditionData()
	{
		//-- BtlData参照.
		var start_data = BtlMain.GetBtlMain().m_start_data;

		//-- 味方or敵の遠征データを参照して、ApplyExpeditiondData.
		long		key				= m_ship_all_data.key;
		// Player ships read the player's saved ships and enemies read the enemy's, keyed by this
		// ship's key.
		Dictionary<long, SvSaveShip> 
					save_shipdic	= null;
		if ( BtlFunc.IsPlayer(this.m_pl_idx) )
			save_shipdic	= start_data.save_my_ship;
		else
			save_shipdic	= start_data.save_enemy_ship;


		// Without saved data for this key, the objects keep the HP they were loaded with.
		if( (save_shipdic != null) &&
			(save_shipdic != null) && ( save_shipdic.ContainsKey(key) ) )
		{
			SvSaveShip	savedata = save_shipdic[key];

			//-- この船が遠征中に沈没したか判定.
			bool		bDead	= ShipUtil.IsDeadInExpedition(savedata);
			//-- オブジェクトの耐久値を更新.
			int[]	basic_hp_array = savedata.basic_facility_hp;
			int[]	add_hp_array = savedata.add_facility_hp;
			// Basic facilities and other objects each advance their own cursor. For example,
			// objects [basic, added, basic] with basic HP [80, 60] and added HP [30] get 80, 30
			// and 60. Objects past the end of an array keep their current HP.
			int basic_facility_idx = 0;
			int basic_add_idx = 0;
			foreach( ShipObject objects in m_ship_object )
			{
				// 遠征中に沈没していたら破壊されてる状態にする!
				if( bDead )	{	objects.m_param.hp = 0;	}
				else if( objects.IsBasicFacility )
				{
					if( ( basic_hp_array != null ) && ( basic_hp_array.Length > basic_facility_idx ) )
					{
							objects.m_param.hp = basic_hp_array[basic_facility_idx];
							basic_facility_idx ++;
					}
				}
				else 
				{
					if( ( add_hp_array != null ) && ( add_hp_array.Length > basic_add_idx ) )
					{
							objects.m_param.hp = add_hp_array[basic_add_idx];
							basic_add_idx ++;
					}
				}
				
				//-- HP無しのオブジェクトは物理判定を切る.
				if ( objects.IsLive() == false )
				{
					// Objects left at zero HP are hidden and the path grid under them is
					// refreshed.
					objects.SwitchModelActive( false );
					objects.UpdatePathGrid();
				}
			}

		} // endif.
	} // end function.

	#endregion

	#region Yure
	public void SetVeloShakePosPow(Vector3 hit_pos , float yure_pow)
	{
		//デバッグで振動強さを変えられるように
		if( BtlDebugParam.DBGPRM.DEBUG_YURE )
		{
			yure_pow = BtlDebugParam.DBGPRM.DEBUG_YURE_POW;
		}
		// The hit point is taken relative to the ship and rotated by the ship's yaw into
		// ship-local x and z before scaling.
		Vector3 ship_pos		= GetShipPosition();										//船の位置情報
		float rx				= hit_pos.x - ship_pos.x;									//船から被弾位置を引いてベクトルを算出
		float rz				= hit_pos.z - ship_pos.z;
		float rot				= GetShipRotY();
		Vector3 ship_direction	= Vector3.zero;
		BtlFunc.AffineTransformation( ref ship_direction.x, ref ship_direction.z, rx, rz, rot );
		Vector3 ship_size		= m_tap_collider.Bounds.size;								//ベクトルを船の物理的重心に対し平行にする

		// power compares the squared hit distance with the squared half-diagonal: 0 at the centre
		// and 1 at a corner of the collider bounds.
		float d1				= ship_direction.x * ship_direction.x + ship_direction.z * ship_direction.z;	// 分子(着弾位置と船の重心の距離)
		float d2				= (Mathf.Pow(ship_size.x / 2, 2) + Mathf.Pow(ship_size.z / 2, 2));	// 分母(船の物理的重心から角までの距離)
		float power				= d1 / d2;

		const float DEF_VALUE	= 0.3f;

		// Each axis scales from 0.3 at the centre line to 1.0 at the edge. For example, with size
		// x 10, a hit at local x 5 gives val1 1.0 and a hit at x 0 gives 0.3.
		float val1				= DEF_VALUE + (1- DEF_VALUE ) * ( Mathf.Abs( ship_direction.x ) / (ship_size.x / 2 ) );
		float val2				= DEF_VALUE + (1- DEF_VALUE ) * ( Mathf.Abs( ship_direction.z ) / (ship_size.z / 2 ) );
		// Unity's Normalize leaves a near-zero vector at zero, so a hit exactly at the centre adds
		// no shake speed.
		ship_direction.Normalize();
		m_shake_speed.x			= ship_direction.x * yure_pow * val1;							//(x,y)から(-x,-y)のベクトルに対し正規化したベクトル×最大値で移動
		m_shake_speed.z			= ship_direction.z * yure_pow * val2;


		float SINK_POWER		= BtlDebugParam.DBGPRM.DEBUG_SINK_POWER;

		// A centre hit (power 0) gives yure_pow × SINK_POWER, a corner hit (power 1) gives 0, and
		// hits farther out than a corner give a negative value.
		m_sink_speed			= yure_pow * SINK_POWER * ( 1.0f - power );					//(1-Power)の値が小さいほど強く作用する
	}

	public void SetOsiPow(float rot_y, float osi)
	{
		// ノックバック無効なら返す
		if( m_cl_ship_data.knock_back_off == 1 ) { return; }
		
		// Direction from rot_y in degrees: 0 gives (0, 0, 1) and 90 gives (1, 0, 0). It is scaled
		// by osi and applied 0.01 seconds later through the reserve.
		float rox_x = BtlFunc.BtlSin( BtlFunc.DEGtoRAD(rot_y) );
		float rox_z = BtlFunc.BtlCos( BtlFunc.DEGtoRAD(rot_y) );
		Vector3 move_dir = Vector3.zero;
		move_dir.Set( rox_x, 0.0f, rox_z );

		move_dir *= osi;

		AddVelocityReserve( move_dir, 0.01f );
	}

	public void SetVeloShake( float svx, float svz )
	{
		// Replaces the shake rate but leaves the current tilt, so the spring in ExecShake carries
		// on from the current angle.
		m_shake_speed.x = svx;
		m_shake_speed.z = svz;
	}

	public void AddVelocityReserve( Vector3 add_v, float wait_time )
	{
		// Only one reservation is kept; a new call discards any pending one.
		m_reserve_add_v = add_v;
		m_reserve_add_v_timer = wait_time;
	}

	public void AddVelocity( Vector3 add_v )
	{
		// Unlike AddVelocityReserve, this takes effect on the move controller immediately.
		m_ship_move.AddVelocity( add_v );
	}
	#endregion

	#region AttackRange
	public void ShowAttackRange()
	{
		// Each call toggles the display: the first shows every ship object's range and the cannon
		// ranges, the next hides all circles for this ship index.
		m_attack_range_on							= !m_attack_range_on;

		if( m_attack_range_on )	 
		{
			foreach( ShipObject obj in m_ship_object ) { obj.ShowAttackRange(); }
			m_ship_cannon_manager.ShowAttackRange();
		}
		else { AttackRangePool.HideAttackRangeCircle(m_index); }
	}
	#endregion

	#region Attack
	public bool HasLiveShipObject()
	{
		foreach( ShipObject obj in GetShipObject() )
		{
			if( obj.IsLive() ) { return true; }
		}
		return false;
	}

	public bool HasAttackableShipObject(bool check_cannon = true)
	{
		// Remaining cannon shots are enough on their own; otherwise a live ship object with a
		// weapon is needed. The loop is skipped when Init found no weapon at all.
		if( check_cannon && m_ship_cannon_manager.GetShotRemain() > 0 ) { return true; }

		if( m_has_weapon )
		{
			foreach( ShipObject obj in GetShipObject() )
			{
				if( obj.IsLive() && obj.m_has_weapon ) { return true; }
			}
		}

		return false;
	}

	public void SetSkillAttack( CharaHero active_skill_user, int ship_skill_attack_idx, bool is_no_time_stop )
	{
		for( int i = 0; i < GetShipObjectCount(); i++ )
		{
			ShipObject obj = m_ship_object[i];
			// Only the first live basic facility in m_ship_object order receives the skill.
			if( obj && obj.IsLive() && obj.IsBasicFacility )
			{
				obj.SetSkillAttack( active_skill_user, ship_skill_attack_idx, is_no_time_stop );
				return;
			}
		}
	}

	#endregion

	public void PlayHeroVoice()
	{
		// Plays only for the ship with index 0, and only for assigned heroes whose own index is 0.
		if( m_index != 0 ) { return; }

		foreach( CharaHero hero in AssignHeroes.Values )
		{
			if( hero != null && hero.m_index == 0 )
			HeroUtil.PlayHeroVoice( hero.m_hero_id, HERO_VOICE_ID.BATTLE_SHIP_START );
		}
	}

	#region TeamMember
	public int GetTeamMemberTotal()
	{
		int val = 0;
		
		if( m_team != null )
		{
			// With the test crew flag set, team members are counted; otherwise teams are. For
			// example, 3 teams of 4 members give 12 or 3.
			if( BtlDef.TEST_CREW_ON )
			{
				foreach( Team team in m_team )
				{
					val += team.Member.Length;
				}
			}
			else
			{
				val += m_team.Length;
			}
		}
			
		return val;
	}
	#endregion

	#region Move

	public void Clash( Ship opposite_ship )
	{
		// Contacts before the battle timer starts are ignored and do not set m_clashed.
		if( !BtlMain.GetBtlMain().IsTimerStarted() )
		{
			return;
		}

		if( !m_clashed )
		{
			// eventClashed fires on the first contact for both sides; the stop logic below applies
			// only to the attacking side.
			if( eventClashed != null ) { eventClashed( opposite_ship ); }

			if( IsAtkSide )
			{
				// Returning here leaves m_clashed false, so a later contact runs Clash again and
				// raises eventClashed again.
				if( !opposite_ship.IsLive() ) { return; }

				// A ship stops if its data says to stop on hitting enemies. A pushing ship also
				// stops if it has stopped before or if the opposite ship blocks pushing; a pushing
				// ship meeting a non-blocking enemy on its first run keeps moving.
				bool is_stop  = m_cl_ship_data.stop_hit_enemy_ship == 1;
				if( m_cl_ship_data.push == 1 )
				{
					is_stop |= m_stop_count > 0;
					is_stop |= opposite_ship.m_cl_ship_data.push_block == 1;
				}

				if( is_stop )
				{
					Stop();

					//クラッシュ音を再生
					if( m_cl_ship_data.clash_se != "NONE" ) { SeManager.PlaySE( m_cl_ship_data.clash_se ); }
					SetVeloShake( 0.1f , 0.1f );
				}

				// The transport counts as finished on any first contact, whether or not the ship
				// stopped.
				EndTransport();
			}

			m_clashed = true;
		}
	}

	public void SetClashTargetShip( Ship m_tgt_ship )
	{
		m_ship_move.m_clash_tgt_ship = m_tgt_ship;
	}
	
	public Ship	GetClashTargetShip()
	{
		return m_ship_move.m_clash_tgt_ship;
	}
	
	public void Stop()
	{
		m_ship_move.Stop();
	}
	
	//上陸
	public void EndTransport()
	{
		m_transported = true;
	}

	/*
	 *  Clash Pattern
	 **/
	public void ClearClashPattern()
	{
		// Attackers register with AddClashEnemy and CalcClashPattern runs before GetClashPostion
		// is read; ClearClashPattern empties the registrations for a new round.
		m_clash_pattern.Clear();
	}

	public void AddClashEnemy( int en_ship_index, Vector3 en_ship_pos )
	{
		m_clash_pattern.AddEnemy( en_ship_index, en_ship_pos );
	}

	public void CalcClashPattern()
	{
		m_clash_pattern.Calc();
	}

	public Vector3 GetClashPostion( int en_ship_index )
	{
		return m_clash_pattern.GetClashPostion( en_ship_index );
	}

	/*
	 *	  Movement
	 **/

	// 出航開始
	public virtual void MoveStart( Vector3 dist, bool relase_chara_ai_stop = false )
	{
		// The ship is moved first, then every barrack is told to go with it, passing through
		// whether character AI stops are released.
		Move( dist );

		foreach( Barrack barrack in m_barrack )
		{
			barrack.GoShip( relase_chara_ai_stop );
		}
	}

	public void MoveReady()
	{
		// Ships without a bound delegate (defenders, or move types with no case in
		// RegistMoveDelegate) ignore both calls.
		if( delgMoveReady != null ) { delgMoveReady(); }
	}

	public void Move( Vector3 dist )
	{
		if( delgMove != null ) { delgMove( dist ); }
	}

	public void MoveByDistance( Vector3 distance )
	{
		// The target is relative to the head: head (10, 0, 5) plus (20, 0, 0) aims the head at
		// (30, 0, 5).
		Vector3 dist = GetHeadPosition() + distance;
		MoveToTarget( dist );
	}

	private void MoveToNearestShip( Vector3 dist )
	{
		// With no clash target the ship moves straight by dist; otherwise it heads for the
		// position the target's clash pattern assigned to this ship's index.
		Ship target_ship = GetClashTargetShip();
		if( target_ship == null )
		{
			MoveByDistance( dist );
			return;
		}
		MoveToTarget( target_ship.GetClashPostion( m_index ) );
	}

	private void MoveReayToNearestShip()
	{
		// Picks the enemy nearest this ship's head by front line, registers with that enemy's
		// clash pattern, and remembers it as the clash target used by MoveToNearestShip.
		Ship target_ship = m_en_player.m_ship_manager.GetNearestShipByFrontLine( GetHeadPosition() );
		if( target_ship == null ) { return; }

		target_ship.AddClashEnemy( m_index, GetShipPosition() );
		SetClashTargetShip( target_ship );
	}

	private void MoveToAnyLine( BTL_SORTIE_LINE_TYPE move_to_line )
	{
		Ship target_ship = m_en_player.m_ship_manager.GetNearestShipByAnyLine( GetHeadPosition(), move_to_line );
		// With no enemy on that line the flag stays set, so the next Move tries the line again.
		if( target_ship == null ) { return; }

		//移動先のラインの座標を取得する
		Vector3 target_line_pos = m_en_player.m_ship_manager.CalcPosOnForwardLine( target_ship.GetHeadPosition() );
		
		//自軍の最前線から、移動先ラインの座標を足して移動先座標を決める
		Vector3 move_distance = target_line_pos - m_my_player.m_ship_manager.CalcMyFrontLine();
		// The shift from this side's front line to the target line is applied to the head. For
		// example, front line x 0, target line x 30 and head x -5 give a destination x of 25.
		Vector3 dist = GetHeadPosition() + move_distance;
		MoveToTarget( dist );

		// もう二度と移動はしない
		m_can_move_to_any_line = false;
	}

	private bool IsOverByLimitLine( Vector3 limit_line )
	{
		// True when the limit line lies outside the attack direction as judged from the head, that
		// is, the head is already past it.
		Vector3 limit_dir = limit_line - GetHeadPosition();
		return !IsAtkForward( limit_dir );
	}

	#endregion

	#region PathFind

	public void UpdatePathGridSolidity(Vector3 pos, int range_w, int range_h, bool is_solid = false )
	{
		// Empty or negative ranges do nothing, and a grid of a single cell is left alone.
		if( range_w < 1 || range_h < 1 ) { return; }
		if( Grid.CellCount == 1 ) { return; }		// 0.1* 0.1m で占有率を取ってるので、小さいほどいいかも
		if( PathGrid != null )
		{
			// A position outside the grid gives index -1, which is reported and skipped.
			int baseIdx = Grid.GetCellIndex( pos );
			if( baseIdx == -1 )
			{
				BtlFunc.DEBUG_WARNING( string.Format( "UpdatePathGridSolidity is Failed. ship_id:{0} lv:{1}", m_ship_id, m_level ) );
				BtlFunc.DEBUG_BREAK();
				return;
			}
			
			// The rectangle is centred on the base cell. For a 3×3 range with 100 columns and base
			// 505, the start is 404 and the cells are 404–406, 504–506 and 604–606; an even width
			// such as 4 covers base-2 to base+1.
			int offset_w = Mathf.FloorToInt(range_w * 0.5f);
			int offset_h = Mathf.FloorToInt(range_h * 0.5f);
			int column = Grid.ColumnCount;
			int startIdx = baseIdx  -  offset_w - offset_h * column;
			
			for( int c = 0; c < range_h; ++c )
			{
				for( int r = 0; r < range_w; ++r )
				{
					int i = startIdx + c * column + r;
					PathGrid.SetSolidity( i, is_solid );
				}
			}
		}
	}

	public Vector3 ConvertBtlWorldToPathFind(Vector3 pos)
	{
		// Removes the grid tilt from the battle position, then offsets it by the path finder's
		// position.
		Vector3 tmp = m_grid.ConvertToNoTilt(pos);

		return m_path_finder.transform.position + tmp;
	}

	public Vector3 ConvertPathFindToBtlWorld(Vector3 pos)
	{
		// Works the other way: the offset from the path finder is rotated by the grid's base yaw
		// and added to the grid origin. With a base yaw of 0 this is just origin plus offset.
		Vector3 diff = pos - m_path_finder.transform.position;
		float base_rot_y = m_grid.GetGridBaseRotY();

		float sinY = Mathf.Sin( BtlFunc.DEGtoRAD(base_rot_y) );
		float cosY = Mathf.Cos( BtlFunc.DEGtoRAD(base_rot_y) );

		Vector3 ret = m_grid.Origin;
		ret.x += diff.z * sinY + diff.x * cosY;
		ret.z += diff.z * cosY - diff.x * sinY;

		return ret;
	}

	#endregion

	/**
	 * この船の1°前方にいる一番近い敵船を返す.
	 * 0.0°だと相手で90°の船がいても当たらないので、だいたい5°のズレを許可する.
	 */
	public Ship GetForwardEnemy()
	{
		// The angle is measured in world x/z from +x, whatever the ship's heading or side. An
		// enemy at offset (100, 0, 5) is about 2.9° off and matches; one at (100, 0, 10) is about
		// 5.7° off and does not. Among matches, the smallest squared distance wins.
		Ship match = null;
		foreach( Ship target in m_en_player.m_ship )
		{
			if( target.IsLive() )
			{
				Vector3 targetDir = target.GetShipPosition() - GetShipPosition();
				float targetRad = Mathf.Atan2(targetDir.z, targetDir.x);
				float targetDeg = BtlFunc.RADtoDEG( targetRad );
				float deg = 5;
				if( BtlFunc.BtlAbsF( targetDeg ) < deg )
				{
					if (match == null)		{ match = target; }
					else
					{
						if( (match.GetShipPosition() - GetShipPosition()).sqrMagnitude > targetDir.sqrMagnitude ) { match = target; }
					}
				}
			}
		}
		return match;
	}

	public void ShowRouteLine()
	{
		// 出航した船はルートを表示しない
		if( IsSpawned() ) { return; }

		m_show_route = true;
	}

	public void HideRouteLine()
	{
		// Hides the line if one exists and clears the flag either way.
		if( m_route_line != null ) { m_route_line.Hide(); }
		m_show_route = false;
	}


	/**
	 * パスファインディングに使う為の AI を作成する .
	 */
	protected virtual void SetupPathFinder()
	{
		// Each ship gets the finder for its own player index and ship index from the path-find
		// manager, set up on this ship's grid.
		m_path_finder = BtlMain.GetBtlMain().m_path_find_manager.GetPathFinder( m_pl_idx, m_index );
		m_path_finder.Setup( m_grid );
	}

	/**
	 * エフェクトの管理クラスをロード
	 */
	protected virtual void LoadEffectPlayController()
	{
		m_eff_play_controller						= new EffectPlayController();
		// The controller is created here, before LoadShipWake and the Init calls that use it.
		m_eff_play_controller.Load( EFFECT_PLAY_STOCK_MAX );
	}

	/**
	 * 航跡のロード
	 */
	protected virtual void LoadShipWake()
	{
		m_ship_wake									= ShipWake.AddShipWakeComponent( gameObject );
		m_ship_wake.Load();
	}

	/**
	 * 帆Scriptのロード
	 */
	protected virtual void LoadSail()
	{
		// Only the first three mast nodes get a Sail; null nodes are skipped.
		for ( int i = 0; i < 3; ++i )
		{
			Transform node = m_mast_node_trans[i];
			if( node != null )
			{
				Sail sail								= node.gameObject.AddComponent< Sail >();
				sail.m_transparent_start				= m_cl_ship_data.sail_transparent_start;
				sail.m_transparent_end					= m_cl_ship_data.sail_transparent_end;
			}
		}
	}

	/**
	 * 旗のロード
	 */
	protected virtual void LoadFlag()
	{
		// The flag component is added only when the data asks for its colour to be overwritten,
		// using the server colour value.
		if( m_cl_ship_data.overwrite_flag_color == 1 )
		{
			ShipFlag flag								= gameObject.AddComponent<ShipFlag>();
			flag.Load(m_flag_node_trans, (ColorTypeDef)m_sv_ship_data.color );
		}
	}

	// 砲塔初期化
	protected virtual void LoadCannonManager()
	{
		// The cannon manager is given this ship, the level's cannon data and the cannon nodes.
		m_ship_cannon_manager						= gameObject.AddComponent<ShipCannonManager>();
		m_ship_cannon_manager.Load( this, m_cl_level_data.cannon, m_cannon_node_trans );
	}

	/**
	 * 基準施設のロード
	 */
	protected virtual ShipObject LoadShipObjectBasic( GameObject add_obj )
	{
		// Virtual hooks so a derived ship can attach a different component type for base or added
		// facilities.
		return add_obj.AddComponent< ShipObjectBasic >();
	}

	/**
	 * 追設施設のロード
	 */
	protected virtual ShipObject LoadShipObjectAdd( GameObject add_obj )
	{
		return add_obj.AddComponent< ShipObject >();
	}

	/**
	 * シップオブジェクトのロード
	 */
	protected virtual void LoadShipObject()
	{
		int total_ship_obj_cnt						= 0;
		List<ShipObject> total_ship_obj				= new List<ShipObject>();
		// Up to five base facility slots. A slot is skipped when it has no node or its level data
		// id is not positive.
		for ( int i = 0; i < 5; ++i )
		{
			Transform ship_base_obj_node_trans		= m_base_obj_node_trans[i];
			if( ship_base_obj_node_trans == null )	{ continue; }
			
			int ship_obj_id							= m_cl_level_data.base_obj[i]; 
			if( ship_obj_id <= 0 )					{ continue; }
				
			// Base ShipObject
			ShipObject ship_obj							= LoadShipObjectBasic( ship_base_obj_node_trans.gameObject );
			// Base objects take the ship's level and pass 0 for the last two values, while added
			// objects take level, HP and attack from server data.
			ship_obj.Load( this, ship_obj_id, m_pl_idx, total_ship_obj_cnt, -1, -1, m_level, 0, 0 );
			total_ship_obj.Add( ship_obj );
			total_ship_obj_cnt++;
			
			// update path grid solidity
			int grid_w = ship_obj.GetGridRangeWidth();
			int grid_h = ship_obj.GetGridRangeHeight();
			// Each placed object marks its footprint solid on the path grid.
			UpdatePathGridSolidity( ship_obj.GetPosition(), grid_w, grid_h, true );

			// The count passed here already includes the base object; its sub-objects are appended
			// to the list right after it.
			ship_obj.LoadSub(total_ship_obj_cnt);

			List<ShipObject> subShipObj = ship_obj.SubShipObjs;
			if( subShipObj != null )
			{
				for( int sub_i = 0; sub_i < subShipObj.Count; ++sub_i )
				{
					total_ship_obj.Add( subShipObj[sub_i] );
					// The grid is marked using each sub-object's own size and position.
					grid_w = subShipObj[sub_i].GetGridRangeWidth();
					grid_h = subShipObj[sub_i].GetGridRangeHeight();
					UpdatePathGridSolidity( subShipObj[sub_i].GetPosition(), grid_w, grid_h, true );
					total_ship_obj_cnt++;
				}
			}
		}

		#region Add ShipObject
		SvShipObjectOne[] svAddShipObjData			= m_ship_all_data.objdata;
		if( svAddShipObjData != null )
		{
			// Counts rams placed so far; rams use their own node list, so they must not consume
			// slots in the ordinary node list.
			int ram_cnt = 0;
			for ( int i = 0; i < svAddShipObjData.Length; ++i )
			{
				// データが設定されてなければ無視する
				if(svAddShipObjData[i] == null ) { continue; }

				int ship_obj_id							= svAddShipObjData[i].obj_id; 
				if( ship_obj_id <= 0 )					{ continue; }

				// add_index = svAddShipObjData[i].index; の数値を覚えておく
				// 数値がある場合は特定の配置が行われているもの.

				// 衝角は衝角用のノードにはる
				int node_idx							= svAddShipObjData[i].index - ram_cnt;

				// node_idx is the data index minus the rams placed before this entry. For example,
				// entry index 0 is a ram and entry index 1 is a cannon: the ram takes ram node 0
				// and the cannon takes ordinary node 1 - 1 = 0.
				bool bRam								= ShipObject.IsRam( ship_obj_id );
				Transform ship_add_obj_node_trans;
				if( bRam )
				{
					if( m_ram_node_trans.Length > ram_cnt )
					{
						ship_add_obj_node_trans			= m_ram_node_trans[ram_cnt];
						ram_cnt = ram_cnt + 1;
					}
					else
					{
						Debug.LogWarning( string.Format( "衝角があるのに,衝角用ノードが存在しません. ship_id:{0} ship_mdl_name:{1}", m_ship_id, m_cl_level_data.base_mdl ) );
						Debug.Break();
						// When the ram nodes run out, the ram falls back to the ordinary node at
						// node_idx.
						ship_add_obj_node_trans = m_ship_obj_node_trans[node_idx];
					}
				}
				else
				{
					ship_add_obj_node_trans			= m_ship_obj_node_trans[node_idx];
				}
				
				// Entries whose node is null are dropped and not counted.
				if( ship_add_obj_node_trans )
				{
					// Add ShipObject
					ShipObject add_ship_obj;
					// A ram becomes a component on its node object itself; other facilities get a
					// new GameObject that is parented to the node with zeroed local position and
					// rotation after loading.
					if (bRam)
					{
						add_ship_obj						= ship_add_obj_node_trans.gameObject.AddComponent<ShipObject>();
					}
					else
					{
						GameObject add_obj					= new GameObject("ShipObject");
						add_ship_obj						= LoadShipObjectAdd( add_obj );
					}

					add_ship_obj.Load( this, ship_obj_id, m_pl_idx, total_ship_obj_cnt, -1, -1, svAddShipObjData[i].level, svAddShipObjData[i].hp, svAddShipObjData[i].atk );
					if (bRam == false)
					{
						add_ship_obj.transform.parent			= ship_add_obj_node_trans;
						add_ship_obj.transform.localPosition	= Vector3.zero;
						add_ship_obj.transform.localRotation	= Quaternion.identity;
					}
					total_ship_obj.Add( add_ship_obj );

					total_ship_obj_cnt++;

					int grid_w = add_ship_obj.GetGridRangeWidth();
					int grid_h = add_ship_obj.GetGridRangeHeight();
					UpdatePathGridSolidity( add_ship_obj.GetPosition(), grid_w, grid_h, true );
				}
			}
		}
		#endregion

		// The final order is base objects, each followed by its sub-objects, then added objects.
		m_ship_object								= total_ship_obj.ToArray();
	}

	/**
	 * 兵士班のロード
	 */
	protected virtual void LoadTeam()
	{
		// One team per server soldier entry, indexed in the same order.
		SvSoldierTeamObj[] svTeamObjData			= m_ship_all_data.soldiers;
		m_team										= new Team[svTeamObjData.Length];
		for ( int i = 0; i < m_team.Length; ++i )
		{
			m_team[i]								= new Team();
			m_team[i].Setup( i, m_index, svTeamObjData[i] );
		}
	}
	
	/**
	 * バラックのロード
	 */
	protected virtual void LoadBarrack()
	{
		// Node choice per team: the hero node at the same index; otherwise the first barrack
		// facility without a Barrack; otherwise any ship object without one. Each Barrack added
		// here takes that object out of later searches, and a team left without a node keeps a
		// null slot.
		m_barrack									= new Barrack[m_team.Length];
		
		for ( int i = 0; i < m_barrack.Length; ++i )
		{
			Transform barrack_node_trans			= null;
			if( i < m_hero_node_trans.Length )
			{
				barrack_node_trans					= m_hero_node_trans[i];
			}

			if( barrack_node_trans == null )
			{
				foreach( ShipObject obj in GetShipObject() )
				{
					if( obj.m_cl_ship_obj_data.ship_obj_facility == SHIP_OBJ_FACILITY.BARRACK && obj.GetComponent< Barrack >() == null )
					{
						barrack_node_trans			= obj.transform;
						break;
					}
				}
			}

			if( barrack_node_trans == null )
			{
				foreach( ShipObject obj in GetShipObject() )
				{
					if( obj.GetComponent< Barrack >() == null )
					{
						barrack_node_trans			= obj.transform;
						break;
					}
				}
			}

			if( barrack_node_trans != null )
			{
				m_barrack[i]						= barrack_node_trans.gameObject.AddComponent< Barrack >();
				m_barrack[i].Load( i, this, m_team[i] );
			}
		}
	}

	// Rigidbody追加
	protected virtual void AddRigidbody()
	{
		// Gravity is off and Y position plus X/Z rotation are frozen, so the body only slides on
		// the water plane and turns about Y; mass comes from server data.
		gameObject.AddComponent<Rigidbody>();

		GetComponent<Rigidbody>().useGravity		= false;
		GetComponent<Rigidbody>().mass				= m_sv_ship_data.mass;
		GetComponent<Rigidbody>().drag				= 0.1f;
		GetComponent<Rigidbody>().angularDrag		= 0.1f;
		GetComponent<Rigidbody>().interpolation		= RigidbodyInterpolation.Interpolate;
		GetComponent<Rigidbody>().constraints		= RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
	}

	// コライダー追加
	protected virtual void AddTapCollider()
	{
		// The collider lives on a child "ship_col" under the model transform, placed at the model
		// origin, built around the grid centre node and left disabled until Init.
		Vector3 grid_center_pos = GetCenterPos();

		// ControllerColliderを動かす用
		GameObject ship_col = new GameObject( "ship_col" );
		ship_col.transform.parent					= m_model_ship.m_mdl.transform;
		ship_col.transform.localPosition			= Vector3.zero;

		// プレイヤーの時だけタッチを判定させる
		ship_col.layer								= LayersDefine.BTL_SHIP;

		m_tap_collider								= ship_col.AddComponent<ShipTapCollider>();
		m_tap_collider.SetOwner(this);
		m_tap_collider.CreateCollider( grid_center_pos, 0.0f );
		m_tap_collider.SetColliderEnabled(false);
	}

	// 船衝突コライダー追加
	protected virtual void AddShipHitCollider()
	{
		// The hit collider is built on this object around the grid centre node and left disabled
		// until Init.
		Vector3 grid_center_pos		= GetCenterPos();
		m_hit_collider				= gameObject.AddComponent<ShipHitCollider>();
		m_hit_collider.SetOwnerShip( this );
		m_hit_collider.CreateCollider( grid_center_pos );
		m_hit_collider.SetColliderEnabled(false);
	}

	// 船移動クラス追加
	protected virtual void AddShipMoveController()
	{
		// Stops are re-raised through Ship.eventStoped, so handlers that RegistStopedEvent adds
		// later are reached; the server speed is used as the acceleration.
		m_ship_move									= gameObject.AddComponent<ShipMoveController_Transform>();
		m_ship_move.Load();
		m_ship_move.eventStoped						+= ()=> { if( eventStoped != null ) { eventStoped(); } };
		m_ship_move.SetAccelration( m_sv_ship_data.speed );
	}

	protected virtual void AddShipMotionController()
	{	 
		// Without a positive motion id, m_ship_motion stays null; Init, ExecMotion and
		// PlaySinkingAnimation all check for that.
		if( 0 >= m_cl_ship_data.motion_id ){ return; }
		
		m_ship_motion = gameObject.AddComponent< ShipMotionController >();
		m_ship_motion.Load( m_cl_ship_data.motion_id );
	}

	protected virtual void AddShipAI()
	{
		// Only TRANS_ASSAULT ships get an AI component; for other move types m_ship_ai stays null
		// and ExecAI does nothing.
		switch( m_cl_ship_data.move_type )
		{
		case SHIP_MOVE_TYPE.TRANS_ASSAULT:
		{
			m_ship_ai = gameObject.AddComponent< ShipAI_TransAssault >();
			m_ship_ai.Load();
		}
		break;
		}
	}

	protected virtual Vector3 GetCenterPos()
	{
		return m_grid_center_node.position;	// 事前に設定しておいた中心
	}

	// 初期配置が手前にくるように座標を変更する
	protected virtual void SetInitPos()
	{
		if( m_my_player != null )
		{
			// The line position is for the head, so the head offset is subtracted. For example, a
			// line at x -20 with a head offset of +4 puts the ship at -24.
			Vector3 pos			= Vector3.zero;
			pos					= m_my_player.m_line_manager.GetLinePos( m_cl_ship_data.sortie_line_type, m_forward );
			pos					-= GetPartOffset( SHIP_PART_TYPE.Head );
			transform.position	= pos;
			m_stop_pos			= pos;
		}
	}

	/**
	 * 船の向きを設定する.
	 */
	protected virtual void SetInitDir()
	{
		if( m_my_player != null )
		{
			// Enemies add DEFFAULT_ENEMY_DIR to the player's initial direction before the rotation
			// is applied.
			float rot_y				= m_my_player.InitDir();

			if( BtlFunc.IsEnemy( m_pl_idx ) )
			{
				rot_y += DEFFAULT_ENEMY_DIR;
			}

			SetRotation( rot_y );
		}
	}

	// 沈没演出準備
	protected virtual void PlaySinking()
	{
		// まだ沈む時ではない
		if( IsLive() ) { return; }

		// コリジョン殺す
		m_tap_collider.SetColliderEnabled(false);
		// Colliders are disabled first, so a sinking ship can no longer be tapped or hit.
		m_hit_collider.SetColliderEnabled(false);

		// 泡ふきを消す
		m_ship_wake.StopWake();

		PlaySinkingAnimation();
		PlaySinkingSE();
		PlayEffect( m_cl_ship_data.eff_full_broken, 0, m_model_ship.m_mdl.transform, 1.0f );

		// Object の Fly 演出を即終了
		foreach( ShipObject obj in GetShipObject() )
		{
			// Any ship object still waiting to fly is cancelled, so its fly sequence ends at once.
			BtlMain.GetBtlMain().m_fly_manager.CancelWaitFlyObject( obj );
		}

		// Leaving NONE here means PlaySinking, and so Dead, run once per sinking.
		Dead();
		m_sinking_state								= SHIP_SINKING_STATE.SINKING;
	}

	// 沈没アニメーション再生
	protected virtual void PlaySinkingAnimation()
	{
		// 自母艦の沈没カメラ演出
		if( ShipUtil.IsMotherShip(m_ship_id) )
		{
			// Only the mother ship triggers the broken-ship camera animation.
			BtlMain.GetBtlMain().m_btl_camera.SetCameraAnimation( BTL_CAM_MOT_ID.CAMERA_FULL_BROKEN );
		}

		if( m_ship_motion && m_ship_motion.HasMotion( BTL_SHIP_MOTION_TYPE.DEAD ) )
		{
			m_ship_motion.PlayMotion( BTL_SHIP_MOTION_TYPE.DEAD, true );
		}
		else
		{
			int idx = BtlFunc.BTL_RAND_I()%FULL_BROKEN_ANIMATION.Length;
			string animation_name = FULL_BROKEN_ANIMATION[idx];

			Animation anim = m_model_ship.m_mdl.GetComponent<Animation>();
			if( anim != null ) { anim.Play( animation_name ); }
		}
	}

	// 沈没SE再生
	protected virtual void PlaySinkingSE()
	{
        // A data value of "NONE" means no sound.
        if( m_cl_ship_data.sink_se != "NONE" ) { SeManager.PlaySE( m_cl_ship_data.sink_se ); }
	}

	// 船の死亡時処理
	protected virtual void Dead()
	{
		// The defeat text names m_last_atk_object as the attacker. Player ships are marked dead in
		// the selector, and enemy mast-type ships count as a destroyed mast.
		BtlUI.Instance.defeatInfo.SetDefeatTextShip( m_last_atk_object, this );

		if( BtlFunc.IsPlayer( m_pl_idx ) )
		{
			BtlUI.Instance.shipSelector.SetShipDead( m_index );
		}
		else if( m_cl_ship_data.ship_type == BTL_SHIP_TYPE.MAST )
		{
			BtlMain.GetBtlMain().m_game_param.DestroyMast( this.m_pl_idx );
		}
		
		if( eventDead != null ) { eventDead(); }

		// 自分を狙っていた MAST AI 兵をターゲットから消去する。初期化もする
		BtlMain.GetBtlMain().m_sprite_manager.ResetConditionTargetMark( gameObject );
	}

	// 沈没
	protected virtual void ExecSinking()
	{
		// NONE starts the sinking, SINKING waits for the animation, and SINKED does nothing; Exec
		// already returns before this for SINKED.
		switch( m_sinking_state )
		{
		// 沈没状態開始
		case SHIP_SINKING_STATE.NONE:
			PlaySinking();
			break;

		// 沈没演出チェック
		case SHIP_SINKING_STATE.SINKING:
			// 煙が消えた時
			if( !IsPlaySinking() )
			{
				// After the animation the ship is stopped, every ship object's effects are ended
				// and the object is hidden, so later frames return early in Exec.
				Stop();

				foreach( ShipObject obj in GetShipObject() ) { obj.EndEffectPlayAll(); }

				// 表示停止
				gameObject.SetActive( false );
				m_sinking_state = SHIP_SINKING_STATE.SINKED;
			}
			break;

		// 沈没状態
		case SHIP_SINKING_STATE.SINKED:
			break;
		}
	}

	protected virtual void ExecMotion()
	{
		if( m_ship_motion != null ) { m_ship_motion.Exec(); }
	}

	protected virtual void ExecAI()
	{
		if( m_ship_ai != null ) { m_ship_ai.Exec(); }
	}

	protected virtual void ExecShake()
	{
		//ばねとダンパを使ったシミュレーションを利用
		m_shake_base_x = BtlDebugParam.DBGPRM.SHAKE_BANE_X / 100.0f;					//制御強度Ｘ【控えめデフォルト：0.01】
		m_shake_base_z = BtlDebugParam.DBGPRM.SHAKE_BANE_Z / 100.0f;					//制御強度Ｚ【控えめデフォルト：0.01】
		m_shake_gensui = BtlDebugParam.DBGPRM.SHAKE_GENSUI;						//減衰率【遅く程度デフォルト：0.1】
		
		float yure_speed = BtlDebugParam.DBGPRM.DEBUG_YURE_SPEED;

		m_shake_speed.x += (0 - m_shake_now.x) * m_shake_base_x * GetFrameTime();
		m_shake_speed.z += (0 - m_shake_now.z) * m_shake_base_z * GetFrameTime();
		// Each frame the spring pulls the tilt toward zero, the damping removes (1 - gensui) of
		// the rate per second, and the tilt moves by rate × yure_speed. For example, with k 0.01,
		// gensui 0.9, dt 1, tilt 0 and rate 1, the rate becomes 0.9 and the tilt 0.9.
		float fric3	 = (1.0f - m_shake_gensui);
		m_shake_speed.x -=  m_shake_speed.x * fric3 * GetFrameTime();
		m_shake_speed.z -=  m_shake_speed.z * fric3 * GetFrameTime();
		// The tilt becomes pitch about X (m_shake_now.z) and roll about Z (-m_shake_now.x), while
		// yaw is taken from GetShipRotY, so shaking never changes the heading.
		m_shake_now		+=  m_shake_speed * yure_speed * GetFrameTime();

		// 船の向きに波の傾きを足して、船の向きを補正する.
		float shipRotY = GetShipRotY();
		// 船のローカルで傾く事を鑑みて、船の向きから見た波の傾きに修正する.
		transform.rotation = Quaternion.Euler( m_shake_now.z, shipRotY , -m_shake_now.x );

		// SinkSpeed 処理.
		m_sink_speed -= m_sink_speed * fric3 * GetFrameTime(); 
	}

	protected virtual void ExecShipObject()
	{
		// Null entries are skipped.
		foreach( ShipObject obj in GetShipObject() )
		{
			if( obj != null )
			{
				obj.Exec();
			}
		}
	}

	protected virtual void ExecFriction()
	{
		// Speeds are capped first, then scaled by a friction factor each call; stopped ships use
		// the static factors and moving ships the dynamic ones.
		LimitVelocity();

		// 通常速度も停止中の速度のフレーム数で考慮する
		if( GetComponent<Rigidbody>().velocity.sqrMagnitude > 0.0f )
		{
			float dyn_friction						= IsStop() ? BtlDef.SHIP_STATIC_FRICTION : BtlDef.SHIP_DYNAMIC_FRICTION;
			GetComponent<Rigidbody>().velocity		*= dyn_friction;
		}

		if( GetComponent<Rigidbody>().angularVelocity.sqrMagnitude > 0.0f )
		{
			float dyn_friction						= IsStop() ? BtlDef.SHIP_STATIC_FRICTION_ROT : BtlDef.SHIP_DYNAMIC_FRICTION_ROT;
			GetComponent<Rigidbody>().angularVelocity *= dyn_friction;
		}
	}

	protected virtual void ExecMove()
	{
		// 移動中
		if( IsMove() )
		{
			// A ship that is not moving is held at m_stop_pos instead of drifting.
			m_ship_move.Exec();
		}
		else
		{
			// 動かない
			m_ship_move.KeepPos( m_stop_pos );
		}
	}

	protected virtual void ExecAddVelocity()
	{
		// The countdown uses frame time. For example, a 0.01 wait with 0.016 s frames fires on the
		// first update, and the reserve is then cleared.
		if( m_reserve_add_v_timer > 0.0f )
		{
			m_reserve_add_v_timer -= GetFrameTime();
			if( m_reserve_add_v_timer <= 0.0f )
			{
				AddVelocity( m_reserve_add_v );

				m_reserve_add_v_timer = 0.0f;
				m_reserve_add_v = Vector3.zero;
			}
		}
	}

	/// <summary>
	/// Id 0 means no effect, and an effect already playing is not restarted.
	/// </summary>
	protected void PlayEffect( int eff, float rot_y, Transform node_trans, float chara_scale = 1.0f )
	{
		// -1 もエフェクト登録を外しているので、不要
		if( eff != 0 && !m_eff_play_controller.IsEffectPlay( eff ) )
		{
			float play_speed = 1.0f;

			m_eff_play_controller.SetEffectPlay( eff, rot_y, 0.0f, node_trans, chara_scale, play_speed );
		}
	}

	/// <summary>
	/// Id 0 is ignored, and only a playing effect is ended.
	/// </summary>
	protected void StopEffect( int eff )
	{
		// -1 もエフェクト消すから、不要
		if( eff != 0 && m_eff_play_controller.IsEffectPlay( eff ) )
		{
			m_eff_play_controller.EndEffectPlay( eff );
		}
	}

	/// <summary>
	/// Id 0 is ignored; is_reverse picks the direction the animation runs.
	/// </summary>
	protected void PlayEffectAnimation( int eff, bool is_reverse )
	{
		if( eff != 0 )
		{
			// 流れる時は、false
			// 逆から流れる時は true
			m_eff_play_controller.PlayAnimation( eff, is_reverse );
		}
	}

	private void RegistStopedEvent()
	{
		// Called from Init for attacking-side ships. Handlers run in this order: transport
		// finished, wake switched, stop counted, battle restarted, stop position saved.
		eventStoped									+= EndTransport;
		eventStoped									+= m_ship_wake.SwitchWake;
		eventStoped									+= () => {m_stop_count++;};

		// AIを再開
		eventStoped									+= ()=>
		{
			// The battle restarts and boarding AI resumes only after any ship stops, and only once
			// the mode has reached BATTLE.
			if( BtlMain.GetBtlMain().m_mode >= BATTLE_MODE.BATTLE )
			{
				// Every player starts battle and every ship's assigned heroes switch to fighting,
				// but only once the mode has reached BATTLE.
				for( int i = 0; i < BtlDef.PLAYER_MAX; ++i )
				{
					BtlPlayer player				= BtlMain.GetBtlMain().GetBtlPlayer((PLAYER_TYPE)i);
					player.BattleStart();

					foreach( Ship ship in player.m_ship_manager.Ships )
					{
						ship.SetBoardingAIStopOff();
					}
				}
			}
		};

		// The halted position becomes the spot ExecMove holds the ship at.
		eventStoped									+= ()=> {m_stop_pos = GetShipPosition();};
	}

	private void RegistMoveDelegate()
	{
		// Move types without a case leave both delegates as they were, so such a ship ignores Move
		// and MoveReady unless they were bound earlier.
		switch( m_cl_ship_data.move_type )
		{
			// 通常直進
		case SHIP_MOVE_TYPE.STRAIGHT:
			// The ram check runs on every MoveReady, and a ship with a ram registers with the
			// nearest enemy each time.
			delgMoveReady = ()=>
			{
				//衝角付いてたら、敵をさがす
				//たまにあたらない時があるので一度だけの判定ではなく
				bool hasRam = false;
				foreach( ShipObject so in m_ship_object ) {	if( ShipObject.IsRam( so ) ) { hasRam = true; break; } }
				if (hasRam)	{ MoveReayToNearestShip(); }
			};

			// 前方に移動する
			delgMove = MoveByDistance;
			break;

			// 最寄りの船と戦闘開始
		case SHIP_MOVE_TYPE.TRANS_ASSAULT:
		case SHIP_MOVE_TYPE.NEAREST_SHIP:
			delgMoveReady = MoveReayToNearestShip;
			delgMove = MoveToNearestShip;
			break;

		// The first Move goes to the configured line; later ones move straight by the given
		// distance.
		case SHIP_MOVE_TYPE.STRAIGHT_TO_ANY_LINE :
			delgMoveReady = ()=>{};
			delgMove = (Vector3 dist)=>
			{
				if( m_can_move_to_any_line ) { MoveToAnyLine( m_cl_ship_data.move_to_line ); }
				else { MoveByDistance( dist ); }
			};
			break;
		}
	}

	/**
	 * 目標に向かって移動する.
	 */
	public void MoveToTarget( Vector3 tgt_pos )
	{
		// ターゲットの先頭から自分の先頭へのベクトル
		Vector3 distance = tgt_pos - GetHeadPosition();

		// ターゲットに到着済みならば移動しない
		if( m_ship_move.IsArrived( distance ) )
		{
			// Arrival is judged by the move controller on the head-to-target vector, and targets
			// outside the attack direction are also refused, so a backward MoveByDistance does
			// nothing.
			return;
		}

		// 目的地座標が相手側エリアなら移動しない
		if( !IsAtkForward( distance ) ) { return; }

		// 地面に沈み込まないように設定
		tgt_pos.y									= 0;

		// 出航開始
		gameObject.SetActive( true );

		// 移動開始
		m_ship_move.MoveToTarget( tgt_pos );

		// 航跡有効
		m_ship_wake.SwitchWake();

		// ---------------------------
		// 移動前処理を割り当てする
		// ---------------------------
		if( eventMoveStart != null ) { eventMoveStart( tgt_pos ); }

		// ---------------------------
		// ぷちおば追加要素
		// ---------------------------
		m_clashed									= false;
		// Clearing m_clashed lets the next contact run Clash again.
		m_spawned									= true;
	}

	bool IsInBoundsSortieArea()
	{
		// Positions of -10000 or below on either axis count as outside the sortie area.
		int LIM_MIN = -10000;
		return ( m_ship_all_data.atk_pos_x > LIM_MIN && m_ship_all_data.atk_pos_y > LIM_MIN ); 
	}

	/**
	 * 船の移動速度/回転速度の制御
	 */
	void LimitVelocity()
	{
		// 6400 = 80*80
		const float LIMIT = 6400;
		if( GetComponent<Rigidbody>().velocity.sqrMagnitude >= LIMIT )
		{
			BtlFunc.DEBUG_WARNING( string.Format( "船の移動が速度制限を超えてます.{0}", GetComponent<Rigidbody>().velocity ) );
			float val = LIMIT / GetComponent<Rigidbody>().velocity.sqrMagnitude;
			GetComponent<Rigidbody>().velocity = GetComponent<Rigidbody>().velocity * val;
		}

		if( GetComponent<Rigidbody>().angularVelocity.sqrMagnitude >= LIMIT )
		{
			BtlFunc.DEBUG_WARNING( string.Format( "船の回転速度が制限を超えてます.{0}", GetComponent<Rigidbody>().angularVelocity ) );
			float val = LIMIT / GetComponent<Rigidbody>().angularVelocity.sqrMagnitude;
			GetComponent<Rigidbody>().angularVelocity = GetComponent<Rigidbody>().angularVelocity * val;
		}
	}

	/// <summary>
	/// Fills the shared instance for a nearest search of any target type at long range, with ranges
	/// and angle set to -1 and a height window of ±1000, and returns that same object.
	/// </summary>
	private TargetGetData GetTargetGetData()
	{
		// m_last_tgt_get_data に必要な設定を行う
		m_last_tgt_get_data.atk_type			= ATK_TYPE.LONG;
		m_last_tgt_get_data.atk_move_type		= BTL_MOVE_TYPE.SHIP_OBJ;

		m_last_tgt_get_data.search_type			= SEARCH_TYPE.NEAREST;
		m_last_tgt_get_data.tgt_type			= BTL_TGT_TYPE.ANY;
		m_last_tgt_get_data.tgt_any				= true;
		m_last_tgt_get_data.find_type			= OBJ_FIND_TYPE.ALL;
		m_last_tgt_get_data.search_range_out	= -1.0f;
		m_last_tgt_get_data.search_range_in		= -1.0f;
		m_last_tgt_get_data.search_h_max		= 1000f;
		m_last_tgt_get_data.search_h_min		= -1000f;
		m_last_tgt_get_data.deg					= -1.0f;
		m_last_tgt_get_data.my_rot_y			= 0.0f;

		return m_last_tgt_get_data;
	}

	/**
	 * 攻撃能力を有した ShipObject を持っているか
	 */
	private bool HasWeapon()
	{
		// True as soon as any ship object has a weapon; liveness is not checked here.
		foreach( ShipObject obj in m_ship_object )
		{
			if( obj.m_has_weapon ) { return true; }
		}

		return false;
	}

	// 船防御モードの時に、AssignHeroesへの Stop 通知を防ぐ
	public void SetBoardingAIStopOff()
	{
		// Every assigned hero is switched to fighting.
		foreach( CharaHero hero in AssignHeroes.Values )
		{
			hero.SetFight();
		}
	}

	public void SetDefenseCounter( BtlObject atk_object, ATK_TYPE atk_type )
	{
		// Only a ship in DEFENSE mode counters. Every live assigned hero that accepts the attack
		// as a counter retargets to the attacker, so several heroes can switch at once.
		if( m_ad_type != AD_TYPE.DEFENSE ) { return; }

		// 割り当て兵士リストをチェックして、反撃すべき兵士がいるか確認する
		foreach( CharaHero hero in AssignHeroes.Values )
		{
			if( hero.IsLive() && hero.IsCounter( atk_object, atk_type ) )
			{
				hero.m_tgt_object = atk_object;
			}
		}
	}

	public ShipObjectWeaponSkill GetShipObjectWeaponSkill( int ship_skill_attack_idx )
	{
		// Returns the skill of the first live basic facility, or null when none is alive.
		for( int i = 0; i < GetShipObjectCount(); i++ )
		{
			ShipObject obj = m_ship_object[i];
			if( obj && obj.IsLive() && obj.IsBasicFacility )
			{
				return obj.GetShipObjectWeaponSkill( ship_skill_attack_idx );
			}
		}
		return null;
	}
	
	/*
	 * 操縦席をを取得する.
	 **/
	public ShipObject GetBasicFacility()
	{
		// First live basic facility in array order, or null when all basic facilities are down.
		foreach( ShipObject obj in m_ship_object )
		{
			if( !obj.IsLive() )					{ continue; }
			if( !obj.IsBasicFacility )			{ continue; }
			
			return obj;
		}
		return null;
	}

	/*
	 * 操縦席が狙われているかを判定する.
	 **/
	public BtlObject GetIsBasicFacilityTarget()
	{
		// Returns the target of the first live basic facility, which may itself be null.
		foreach( ShipObject obj in m_ship_object )
		{
			if( !obj.IsLive() )					{ continue; }
			if( !obj.IsBasicFacility )			{ continue; }

			return obj.GetTargetObject(); 
		}
		return null;
	}

	/*
	 * 操縦している基準施設を取得する.
	 **/
	public BtlObject GetBasicFacilityObject()
	{
		// Same search as GetBasicFacility, returned as a BtlObject.
		foreach( ShipObject obj in m_ship_object )
		{
			if( !obj.IsLive() )					{ continue; }
			if( !obj.IsBasicFacility )			{ continue; }
			
			return obj;
		}
		return null;
	}

	/**
	 * 降参.
	 */
	public void SetEnemyGiveup()
	{
		// eventDead fires without Dead's UI updates or any HP or sinking change, and each live
		// ship object is told to give up.
		if( eventDead != null ) { eventDead(); }

		ShipObject[] obj_list								= GetShipObject();

		foreach( ShipObject obj in obj_list )
		{
			// null check.
			if( obj == null )									{ continue; }

			// Dead?.
			if( !obj.IsLive() )									{ continue; }

			obj.SetEnemyGiveup();
		}
	}

	public bool CheckPathOKShip( CharaBase owner = null )
	{
		// not_jump 1 blocks everyone, not_jump 2 allows only an owner whose own ship is this one,
		// and any other value allows all.
		if( m_cl_ship_data.not_jump==1)
		{
			return false;
		}
		if( m_cl_ship_data.not_jump==2)
		{
			if( owner == null ) { return false; }
			if( owner.GetMyShip() != this ){ return false; }
		}
		return true;
	}

	/**
	 * シップオブジェクトの武装状態を更新する
	 */
	public void SetWeaponCondition()
	{
		// Every non-null ship object refreshes its weapon state, dead ones included.
		ShipObject[] obj_list								= GetShipObject();

		foreach( ShipObject obj in obj_list )
		{
			// null check.
			if( obj == null )									{ continue; }

			obj.SetWeaponCondition();
		}
	}

	/**
	 * シップ全体を敵シップ専用で攻撃するかどうか.
	 */
	public bool IsMonsterShip()
	{
		// 砲撃専用なら敵船のみに攻撃する様にする
		if( m_cl_ship_data.ship_type == BTL_SHIP_TYPE.DRAGON_TRANS ||
			m_cl_ship_data.ship_type == BTL_SHIP_TYPE.DRAGON_ARMOR ||
			m_cl_ship_data.monster_ship == 1 )
		{
			// Dragon transport and dragon armour types count as monster ships, and so does any
			// ship whose data flag is 1.
			return true;
		}
		return false;
	}

	/**
	 * 座標が、船の当たり判定に被っているか Y 軸を無視して判定する.
	 */
	public virtual bool IntersectsXZ( Vector3 pos ) {
		// The collider bounds' min and max are added to the ship position to form an axis-aligned
		// box, and Y is ignored. For example, a ship at x 10 with bounds min x -3 and max x 3
		// covers x 7 to 13.
		Vector3 		shipPos		= GetShipPosition();
		Bounds			bounds		= m_tap_collider.Bounds;
		return	pos.x >= (shipPos.x + bounds.min.x)
			&&	pos.x <= (shipPos.x + bounds.max.x)
			&&	pos.z >= (shipPos.z + bounds.min.z)
			&&	pos.z <= (shipPos.z + bounds.max.z);
	}
}
