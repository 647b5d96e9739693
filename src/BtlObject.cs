/*
 * Base behaviour for battle objects: it holds shared combat state and fixed-size buffers, and
 * defines the hooks each kind of object supplies, such as position, HP, damage handling and attack
 * recalculation. Load must run before Init, because Load allocates the effect controller, damage
 * ring, sprite stock, status arrays and parameter objects that Init only resets. Each frame Exec
 * drives effect playback, then sprite display, then damage hit timers, then status changes, and
 * recalculates attack parameters last. Effects start through SetEffectPlay, which may end or keep
 * an effect with the same ID. Hits pass through CheckAndSetDamageData, which limits repeated hits
 * from one attack.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract partial class BtlObject : MonoBehaviour
{
	private const int EFFECT_PLAY_CHAIN_HEAL = 375;

	public BtlPlayer m_my_player;
	public BtlPlayer m_en_player;
	public BTL_OBJ_TYPE m_obj_type;
	public BTL_OBJ_COLI_TYPE m_coli_type;
	public int m_index;
	public int m_ship_pl_idx;
	public int m_ship_idx;
	public int m_pl_idx;
	public int m_my_ship_idx;
	public float m_height;
	public float m_radius;
	/// <summary>
	/// Set in Load from GetEffectPlayStockMax and passed to the effect controller as its stock
	/// size, so it stays 0 until Load runs.
	/// </summary>
	public int EFFECT_PLAY_STOCK_MAX     = 0;
	public SpriteDispStock[] m_sprite_stock;
	public int SPRITE_DISP_STOCK_MAX     = 0;
	/// <summary>
	/// Ring buffer of per-attack hit records, DAMAGE_DATA_MAX long, read and written by
	/// CheckAndSetDamageData and advanced each frame by ExecDamage.
	/// </summary>
	public DamageData[] m_damage_data;
	/// <summary>
	/// Slot in m_damage_data that the next new attack will overwrite; it wraps to 0 at
	/// DAMAGE_DATA_MAX.
	/// </summary>
	public int m_damage_data_top_idx;
	public int m_attack_uniq;
	public int m_attack_motion_uniq;
	public Vector3 m_base_scale;		// 元のスケール
	public float m_now_scale;			// 現在スケール (0.0〜1.0)
	public float m_velo_scale;			// 拡縮の速度   (0.0〜1.0)
	public float m_hp_disp_time;		//HPバーの表示時間 負の値だと非表示0になると表示
	public ObjMastData m_obj_mast_data;
	public EffectPlayController m_eff_play_controller;
	public AttackParam m_attack_param;
	public AttackPowerRate m_attack_power;
	public PassiveParam m_passive_param;
	public int m_target_mark_count;
	public StatusPlayData[] m_status_change;
	/// <summary>
	/// Indexed by STATUS_CHANGE_TYPE; a value above 0 means that status is active, as
	/// IsDamageInvalid and IsChangeActiveSkill test.
	/// </summary>
	public float[]   m_st_change_time	= null;
	public float[]   m_st_change_rate	= null;
	public int[]     m_st_change_count	= null;
	public string m_name;
	public BTL_TGT_TYPE m_force_tgt_type;
	public SEARCH_TYPE m_force_search_type;
	public NO_TIME_STOP_TYPE m_no_time_stop_type;
	public int m_rand_value;
	public HitBtlObjectGetData m_last_hit_get_data;
	public BtlDamageCounter m_damage_counter;
	public int m_last_attack_uniq;
	/// <summary>
	/// Cache of attack unique IDs, DEFEAT_ATK_CACHE_MAX long, where -1 marks an empty slot after
	/// Init.
	/// </summary>
	public int[] m_defeat_attack_uniq_array;
	public int m_defeat_attack_uniq_array_idx;
	public int[] m_attack_skill_uniq_array;
	public int m_attack_skill_uniq_array_idx;

	public System.Action<BtlObject, float, DAMAGE_LABEL_TYPE, float> eventDamaged;
	public System.Action eventDead;
	public System.Action<BtlObject, AttackHitData> eventDefeated;
	public System.Action<BtlObject, AttackHitData> eventKnockBack;


	//作業用
	public List<BtlObject>		m_work_btl_object_list;	//ワーク用

	public BtlObject[] m_last_skill_targets = null;		//最後に襲撃スキルを行ったターゲットのリスト
	public BtlObject			m_icon_select_skill_tgt	= null;		//スキルアイコン用ターゲット記憶用

	private float m_view_log_stage_atk_rate;
	private float m_view_log_stage_spd_rate;
	private float m_view_log_stage_guard_rate;
	/// <summary>
	/// 位置を取得
	/// </summary>
	public abstract Vector3 GetPosition();

	/// <summary>
	/// 回転のクォータニオン取得
	/// </summary>
	public abstract Quaternion GetRotation();

	/// <summary>
	/// ノード位置座標を取得.
	/// </summary>
	public virtual Vector3 GetNodePos( BTL_NODE node ) 
	{
		// By default every node, part and node rotation falls back to the object's own transform,
		// so subclasses override these only when they have real attachment points.
		return GetPosition();
	}

	public virtual Quaternion GetNodeRotation( BTL_NODE node )
	{
		return GetRotation();
	}

	public virtual Vector3 GetPartPos( OBJ_PART_TYPE OBJ_PART_TYPE )
	{
		return GetPosition();
	}

	public float GetRotY()
	{
		return this.GetRotation().eulerAngles.y;
	}

	public virtual Transform GetNodeTransform( BTL_NODE node )
	{
		return transform;
	}

	/// <summary>
	/// スプライト表示用バッファの数をデバイス、オブジェクトタイプで決める
	/// </summary>
	public virtual int GetSpriteDispStockMax() 
	{
		return BtlDef.SPRITE_DISP_STOCK_DEFAULT;
	}

	/// <summary>
	/// スプライトが表示される場合trueを返す
	/// </summary>
	public virtual bool IsSpriteDisp()
	{
		return true;
	}

	/// <summary>
	/// エフェクトに掛けるスケールを得る
	/// </summary>
	public virtual float GetScale()
	{
		return 1.0f;
	}

	/// <summary>
	/// 半径を得る
	/// </summary>
	public abstract float GetRadius();
	
	/// <summary>
	/// 身長を得る
	/// </summary>
	public abstract float GetHeight();

	/// <summary>
	/// THIS:ダメージを受けた時のコールバック
	/// </summary>
	public abstract void Damage(BtlObject atk_object, ATK_TYPE atk_type, AttackData attack_data, AttackHitData hit_data, FlyObject fly_object, AttackParam attack_param, PassiveParam passive_param, float huki_rot_y, bool is_dot = false);

	/// <summary>
	/// 生存している場合は真を返す
	/// </summary>
	public abstract bool IsLive();

	/// <summary>
	/// エフェクトプレイのストックの最大数を決める
	/// </summary>
	public abstract int GetEffectPlayStockMax();

	/// <summary>
	/// バトルオブジェクトの攻撃力や防御力を算出する
	/// </summary>
	public abstract void CalcAttackParam();

	public abstract void SetDispSpriteBaseData( ref SpriteDispStock sprite_stock, BTL_SPRITE sprite_id );

	/// <summary>
	/// 現在HP
	/// </summary>
	public abstract float GetHP();
	/// <summary>
	/// 現在HPシールド
	/// </summary>
	public abstract float GetHPShield();
	/// <summary>
	/// 現在HPバリア
	/// </summary>
	public abstract float GetHPBarrier();
	/// <summary>
	/// 最大HP
	/// </summary>
	public abstract float GetMaxHP();
	/// <summary>
	/// 最大HPバリア
	/// </summary>
	public abstract float GetMaxHPBarrier();

	public abstract int GetID();

	public abstract Vector3 GetTargetCursorPos();

	public abstract void ApplyPassiveEffect_HP();
	
	/// <summary>
	/// GetEffectPlayStockMax and GetSpriteDispStockMax are virtual, so buffer sizes come from the
	/// subclass. Calling Init before Load would dereference null arrays and parameter objects.
	/// </summary>
	public virtual void Load(
		BtlPlayer my_player,
		BtlPlayer en_player,
		BTL_OBJ_TYPE obj_type,
		int pl_idx,
		int ship_idx,
		int idx = 0 )
	{
		m_my_player			= my_player;
		m_en_player			= en_player;
		m_obj_type			= obj_type;

		//追尾攻撃のエフェクトに必要なので所有するエフェクトの数はここで決めて初期化する
		EFFECT_PLAY_STOCK_MAX = GetEffectPlayStockMax();

		//エフェクトキューイングのロード
		m_eff_play_controller = new EffectPlayController();
		m_eff_play_controller.Load(EFFECT_PLAY_STOCK_MAX);

		//ダメージ配列の生成
		m_damage_data = new DamageData[BtlDef.DAMAGE_DATA_MAX];

		//マスタデータの生成
		m_obj_mast_data = new ObjMastData();

		for ( int i = 0; i < BtlDef.DAMAGE_DATA_MAX; i++ )
		{
			m_damage_data[i] = new DamageData();
		}
		
		SPRITE_DISP_STOCK_MAX = GetSpriteDispStockMax();
		
		m_sprite_stock = new SpriteDispStock[ SPRITE_DISP_STOCK_MAX ];

		m_attack_param = new AttackParam();
		m_passive_param = new PassiveParam();

		for ( int i=0; i < SPRITE_DISP_STOCK_MAX; i++ )
		{
			m_sprite_stock[i] = new SpriteDispStock();
		}

		m_st_change_time	= new float[	(int)STATUS_CHANGE_TYPE.MAX];
		m_st_change_rate	= new float[	(int)STATUS_CHANGE_TYPE.MAX];
		m_st_change_count	= new int[	(int)STATUS_CHANGE_TYPE.MAX];
		m_status_change = new StatusPlayData[BtlDef.STATUS_COUNT_MAX];

		for ( int i = 0; i < BtlDef.STATUS_COUNT_MAX; i++ )
		{
			m_status_change[i] = new StatusPlayData();
		}
		m_obj_mast_data.Init();

		m_index				= idx;
		m_pl_idx			= pl_idx;
		m_ship_pl_idx		= pl_idx;
		m_my_ship_idx		= ship_idx;
		m_name				= "";
		m_force_tgt_type	= BTL_TGT_TYPE.NONE;

		m_work_btl_object_list = new List<BtlObject>();

		m_last_hit_get_data = new HitBtlObjectGetData();
		m_attack_power	= new AttackPowerRate();

		m_coli_type = BTL_OBJ_COLI_TYPE.SPHERE;
	}

	public virtual void Init()
	{
		m_damage_data_top_idx		= 0;
		m_attack_uniq				= -1;
		m_attack_motion_uniq		= -1;
		
		// The scale at Init time becomes the base that m_now_scale is applied to, so Init should
		// run after the transform has its intended scale.
		m_base_scale				= transform.localScale;
		m_now_scale					= 1.0f;
		m_velo_scale				= 0.0f;

		m_rand_value				= 0;

		m_no_time_stop_type			= NO_TIME_STOP_TYPE.NONE;

		m_attack_param.Init();
		m_passive_param.Init();
		m_attack_power.Init();

		m_last_skill_targets		= null;

		m_icon_select_skill_tgt		= null;

		m_eff_play_controller.Init();

		for ( int i = 0; i < BtlDef.DAMAGE_DATA_MAX; i++ )
		{
			m_damage_data[i].Init();
		}
		
		for( int i = 0; i < (int)STATUS_CHANGE_TYPE.MAX; i++ )
		{
			m_st_change_time[i]			= 0.0f;
			m_st_change_rate[i]			= 1.0f;	//かける係数は0にしない
			m_st_change_count[i]		= 0;
		}

		ClearStatusChangeZero();
		
		for ( int i = 0; i < BtlDef.STATUS_COUNT_MAX; i++ )
		{
			m_status_change[i].Init();
		}

		m_last_attack_uniq = -1;
		// These caches are allocated again on every Init rather than in Load, and each slot is
		// filled with -1 as the empty marker.
		m_defeat_attack_uniq_array = new int[BtlDef.DEFEAT_ATK_CACHE_MAX];
		for ( int i = 0; i < BtlDef.DEFEAT_ATK_CACHE_MAX; i++ )
		{
			m_defeat_attack_uniq_array[i] = -1;
		}
		m_defeat_attack_uniq_array_idx = 0;

		m_attack_skill_uniq_array = new int[BtlDef.ATTACK_SKILL_CACHE_MAX];
		for ( int i = 0; i < BtlDef.ATTACK_SKILL_CACHE_MAX; i++ )
		{
			m_attack_skill_uniq_array[i] = -1;
		}

		m_view_log_stage_atk_rate = 1.0f;
		m_view_log_stage_spd_rate = 1.0f;
		m_view_log_stage_guard_rate = 1.0f;
	}

	/// <summary>
	/// 実行.
	/// </summary>
	public virtual void Exec()
	{
		// The order matters: hit timers advance before status changes are processed, and
		// CalcAttackParam runs last so it sees this frame's status changes.
		BtlFunc.PROFILE_START( "EFFECT_PLAY", BtlFunc.PROFILE_LV_DETAIL );

		//エフェクトキューイングの実行
		m_eff_play_controller.Exec();

		BtlFunc.PROFILE_END( BtlFunc.PROFILE_LV_DETAIL );

		BtlFunc.PROFILE_START( "SPRITE_DISP", BtlFunc.PROFILE_LV_DETAIL );

		ExeDispSprite();

		BtlFunc.PROFILE_END( BtlFunc.PROFILE_LV_DETAIL );
		
		BtlFunc.PROFILE_START( "BASE DAMAGE", BtlFunc.PROFILE_LV_DETAIL );

		ExecDamage();

		BtlFunc.PROFILE_END( BtlFunc.PROFILE_LV_DETAIL );

		BtlFunc.PROFILE_START( "CHARA STATUS CHANGE", BtlFunc.PROFILE_LV_CLASS );

		ExecStatusChange();

		BtlFunc.PROFILE_END( BtlFunc.PROFILE_LV_CLASS );

		BtlFunc.PROFILE_START( "CALC ATTACK PARAM", BtlFunc.PROFILE_LV_CLASS );

		CalcAttackParam();

		BtlFunc.PROFILE_END( BtlFunc.PROFILE_LV_CLASS );
	}

	/// <summary>
	/// 後処理.
	/// </summary>
	public virtual void LateExec()
	{
	}

	/// <summary>
	/// 再生時間を決める
	/// </summary>
	public float CalcEffectPlayTime( float st_play_time, float play_time )
	{
		// A status duration above 0 extends the effect to the longer of the two times: status 5
		// and effect 2 gives 5, status 1 and effect 2 gives 2. The default of -1 keeps the
		// effect's own time.
		float ret_play_time = 0;

		//バフやデバフの場合はステータス再生時間
		if ( st_play_time > 0 )
		{
			ret_play_time = BtlFunc.Maxf( st_play_time, play_time );
		}
		else
		{
			ret_play_time = play_time;
		}

		return ret_play_time;
	}

	/// <summary>
	/// 同じバフ・デバフが再生中だった場合はそのバフ・デバフのING再生が止まり、
	/// 新規の再生に切りかわる。
	/// ただし残り時間が長い方はそのまま。
	/// </summary>
	public int CalcSameEffectPlayEffectID( int new_eff_id, float play_time )
	{
		// Returns -1 when the caller should start a new effect, or the stock index of a same-ID
		// effect that outlives play_time, in which case the caller starts nothing. Example: an
		// existing remain of 3 with a new time of 2 keeps the old effect, while a remain of 1 ends
		// it and returns -1.
		int eff_stock_idx = -1;

		for ( int i=0; i < m_status_change.Length; i++ )
		{
			//バフ・デバフが再生中
			if ( m_status_change[i].eff_play_stock_idx != -1 )
			{
				// The status slot's stock index is turned into an effect ID so it can be compared
				// with new_eff_id.
				int eff_id = m_eff_play_controller.GetEffectID( m_status_change[i].eff_play_stock_idx );

				//同じバフ・デバフで新しい再生時間よりステータスの時間が短い場合は前を消す
				if ( eff_id == new_eff_id && m_status_change[i].time < play_time )
				{
					//その前回まで再生中だったバフ・デバフを終わらせる
					eff_stock_idx = m_status_change[i].eff_play_stock_idx;
					m_status_change[i].eff_play_stock_idx = -1;
					EndEffectPlayIdx( eff_stock_idx, 0.01f );
					// Only the first matching status slot is ended, and the controller lookup
					// below is then skipped.
					return -1;
				}
			}
		}

		eff_stock_idx = m_eff_play_controller.GetEffectStockIdx( new_eff_id, play_time );
		
		if ( eff_stock_idx != -1 )
		{				
			//同IDの再生時間が残っているエフェクトのリマインタイム
			float remain_time = m_eff_play_controller.m_eff_stock[ eff_stock_idx ].GetRemainTime();

			//同IDの再生中のものが残っていて、リマインタイムがバフ・デバフの時間より短い場合
			if ( play_time > remain_time )
			{
				//前回再生中のバフ・デバフのエフェクトは終了させ新規のバフ・デバフを開始する
				EndEffectPlayIdx( eff_stock_idx, 0.01f );
				eff_stock_idx = -1;
			}
		}

		return eff_stock_idx;
	}

	/// <summary>
	/// エフェクトを再生する。再設定する場合は現在再生中のエフェクトを停止する
	/// </summary>
	public int SetEffectPlay( int _eff_play, float rot_y = 0f, float rot_z = 0f, bool no_time_stop = false, bool is_st_change = false, float st_play_time=-1.0f, bool is_active_skill=false )
	{
		EffectPlayData eff_data	= DataTableManager.GetData<EffectPlayData>( _eff_play );

		// The end frame from the data table is converted to seconds at EXCEL_FRAME_RATE before it
		// is compared with status durations.
		float play_time = BtlFunc.ChangeFrame2Sec( eff_data.eff_end_frame, BtlDef.EXCEL_FRAME_RATE);
		float new_play_time;
		
		// Stays -1 when a longer-running effect with the same ID is kept.
		int eff_play_stock_idx = -1;

		new_play_time = CalcEffectPlayTime( st_play_time, play_time );

		int same_eff_stock_idx = CalcSameEffectPlayEffectID(eff_data.eff_id, new_play_time );

		//同じIDで継続再生中のプレイデータを持つ、終了していない再生中のエフェクトが存在しない場合
		if ( same_eff_stock_idx == -1 )
		{
			// The effect is attached to the node named in the effect data, which by default is
			// this object's own transform.
			Transform inject_transform = GetNodeTransform( eff_data.eff_node );

			//当たり判定と見た目を近づける為に円にスケールをかける
			float hit_range_rate = GetHitRangeRate( is_active_skill );

			//発生時のエフェクトに対して割合を掛ける
			float scale = GetScale();

			eff_play_stock_idx = m_eff_play_controller.SetEffectPlay( this, _eff_play, rot_y, rot_z, inject_transform, scale, hit_range_rate, no_time_stop, is_st_change);
		}
		return eff_play_stock_idx;
	}

	/// <summary>
	/// エフェクト再生を終了する
	/// </summary>
	public void EndEffectPlay( int eff_play_id )
	{
		m_eff_play_controller.EndEffectPlay( eff_play_id );
	}

	public void EndEffectPlayIdx( int eff_stock_idx, float fade=0.01f )
	{
		m_eff_play_controller.EndEffectPlayIdx( eff_stock_idx,  fade );
	}

	/// <summary>
	/// エフェクト再生を即時終了する
	/// </summary>
	public void EndEffectPlayImmediate( int eff_play_id, float fade = 0.01f )
	{
		m_eff_play_controller.EndEffectPlay( eff_play_id, fade );
	}

	/// <summary>
	/// 全てのエフェクト再生を終了する
	/// </summary>
	public void EndEffectPlayAll()
	{
		m_eff_play_controller.EndEffectPlayAll();
	}

	public void CancelEffectPlay()
	{
		m_eff_play_controller.CancelEffectPlay();
	}

	/// <summary>
	/// エフェクト再生中かを返す
	/// </summary>
	public bool IsEffectPlay( int eff_play_id )
	{
		return m_eff_play_controller.IsEffectPlay( eff_play_id );
	}

	/// <summary>
	/// スプライト表示ストックの更新
	/// </summary>
	public void ExeDispSprite()
	{
		BtlMain.GetBtlMain().m_sprite_manager.ExeDispSprite( ref m_sprite_stock, this );
	}
	
	/// <summary>
	/// 表示が登録されていればリセットする、なければストックを探し表示登録する
	/// </summary>
	public virtual void SetDispSprite( BTL_SPRITE sprite_id )
	{
		// The first pass reuses an existing PLAY or READY entry for the same sprite by resetting
		// its display timer, so one sprite never takes two slots.
		for ( int i=0; i < SPRITE_DISP_STOCK_MAX; i++ )
		{
			SpriteDispStock sprite_stock = m_sprite_stock[ i ];
			
			if ( sprite_stock.sprite_id == sprite_id )
			{
				if ( ( sprite_stock.state == SPRITE_DISP_STATE.PLAY ) || ( sprite_stock.state == SPRITE_DISP_STATE.READY ) )
				{
					BtlMain.GetBtlMain().m_sprite_manager.ResetDispTimer( sprite_stock.sprite_id, sprite_stock.sprite_idx, sprite_stock.disp_timer );
					return;
				}
			}
		}

		// The second pass claims the first slot whose state is NONE or whose sprite_idx is
		// negative. If every slot is busy, the request is dropped with no error.
		for ( int i=0; i < SPRITE_DISP_STOCK_MAX; i++ )
		{
			SpriteDispStock sprite_stock = m_sprite_stock[ i ];

			if ( ( sprite_stock.state == SPRITE_DISP_STATE.NONE ) || ( sprite_stock.sprite_idx < 0 ) )
			{
				sprite_stock.Init();
				sprite_stock.sprite_id = sprite_id;
				sprite_stock.state = SPRITE_DISP_STATE.READY;
				
				SetDispSpriteBaseData( ref sprite_stock, sprite_id );

				return;
			}
		}
	}

	/// <summary>
	/// 最大HPシールドを求める
	/// </summary>
	public int GetMaxHPShield()
	{
		// Max HP times CALC_LIMIT_OVER_HEAL_MAX is truncated to int, then capped. For example, a
		// product of 500 with a cap of 300 returns 300.
		int shield_hp = (int)( GetMaxHP() * BtlDef.CALC_LIMIT_OVER_HEAL_MAX );

		//現在のHPで計算したシールドがオーバーヒールの限界値より超えた場合は限界値を代入する
		if ( shield_hp > BtlDef.LIMIT_OVER_HEAL_MAX )
		{
			shield_hp = BtlDef.LIMIT_OVER_HEAL_MAX;
		}

		return shield_hp;
	}

	/// <summary>
	/// ダメージテーブルの消化処理
	/// </summary>
	public void ExecDamage()
	{
		// Every slot's hit_timer grows by the frame time whether it is in use or not.
		// CheckAndSetDamageData compares these timers with the attack's hit gap.
		for( int i = 0; i < BtlDef.DAMAGE_DATA_MAX; i++ )
		{
			m_damage_data[i].hit_timer += GetFrameTime();
		}
	}
	
	/// <summary>
	/// ダメージテーブルをチェック＆セットする
	/// 一回目のhitの場合はダメージテーブルをセット
	/// 次のhitの場合はダメージテーブルのタイミングと気が違うならダメージテーブルをセット
	/// </summary>
	public virtual bool CheckAndSetDamageData( AttackData attack_data, AttackHitData hit_data, int attack_uniq )
	{
		//対象が生存か死亡かでダメージ処理に入って良いかの判定
		if ( IsLive() != BtlFunc.IsTargetLiveState( hit_data ) )
		{
			return false;
		}

		//死亡で復活待機状態の場合はダメージ処理に入らない
		if ( IsLive() == false )
		{
			if ( IsResurrectionWait() )
			{
				return false;
			}
		}

		//無敵中はアクティブのモーション以外のビームの当たり判定は消す
		if ( IsMuteki() )
		{
			// While IsMuteki is true, only hits marked FORCE_HIT_MUTEKI get through.
			if ( hit_data.damage_hit != DAMAGE_HIT.FORCE_HIT_MUTEKI )
			{
				return false;
			}
		}

		// Example for an attack with hit_count 3: the first hit creates a record with count 1, and
		// later hits are accepted only once the timer reaches hit_gap, converted from frames to
		// seconds. After the third hit, count 3 is no longer below 3, so further hits from that
		// attack are rejected.
		for( int i = 0; i < BtlDef.DAMAGE_DATA_MAX; i++ )
		{
			//ひとつ前に食らった攻撃ユニークIDと一致した
			if ( m_damage_data[i].attack_uniq == attack_uniq )
			{
				//食らったヒットカウントよりまだヒットしていない場合
				if ( m_damage_data[i].hit_count < attack_data.hit_count )
				{
					//ヒットタイマーがヒット間隔より短い場合は衝突判定をとらない
					if ( m_damage_data[i].hit_timer < BtlFunc.ChangeFrame2Sec( attack_data.hit_gap, BtlDef.EXCEL_FRAME_RATE ) )
					{
							return false;
					}

					m_damage_data[i].hit_count ++;
					m_damage_data[i].hit_timer = 0;
					return true;
				}
				//検索対象が見つかったので終了
				else
				{
					return false;
				}
			}
		}

		//検索の結果ヒットしていなければここで積み立てておいた 攻撃ユニークと一致していない場合
		m_damage_data[ m_damage_data_top_idx ].attack_uniq = attack_uniq;
		m_damage_data[ m_damage_data_top_idx ].hit_count   = 1;
		m_damage_data[ m_damage_data_top_idx ].hit_timer   = 0;
		m_damage_data_top_idx ++;

		if ( m_damage_data_top_idx >= BtlDef.DAMAGE_DATA_MAX )
		{
			m_damage_data_top_idx = 0;
		}

		return true;
	}

	/// <summary>
	/// 回避かどうかを判定する
	/// </summary>
	public bool CheckAvoid(
		bool surehit,
		float blind_rate,
		float stage_avoid_fly_regist,
		float stage_avoid_not_fly_regist,
		AttackHitData hit_data,
		FlyObject fly_object )
	{
		//必ず回避
		if( IsForceAvoid() )
		{
			return true;
		}

		//必ずヒット
		if( surehit || ( hit_data != null && hit_data.damage_hit == DAMAGE_HIT.SURE_HIT ) )
		{
			return false;
		}

		//食らい判定がおかしいので落ちるバグ対策
		if ( hit_data == null )
		{
			return false;
		}

		//防御一辺倒アクションはカウントダウン
		if( BtlFunc.IsBarrierCountDownAttack( hit_data ) == false )
		{
			return false;
		}

		// A rate of 0 or below skips the roll. Otherwise the rate becomes a whole percentage, so
		// 0.25 gives 25, and the hit is avoided when the roll is below it.
		float avoid_rate = GetAvoidRate( fly_object, blind_rate, stage_avoid_fly_regist, stage_avoid_not_fly_regist );
		if ( avoid_rate > 0 )
		{
			int play_prob_per = (BtlFunc.BTL_RAND_I(-1,-1)) % 100;
			int avoid_prob_per = (int)( avoid_rate * 100.0f );
			if( play_prob_per < avoid_prob_per )
			{
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// ダメージを無効化する
	/// </summary>
	public virtual bool IsDamageInvalid( float damage )
	{
		// Only positive damage is nullified while the DAMAGE_INVALID timer runs; zero or negative
		// amounts pass through.
		if ( m_st_change_time[ (int)STATUS_CHANGE_TYPE.DAMAGE_INVALID ] > 0 )
		{
			return damage > 0 ;
		}
		return false;
	}

	/// <summary>
	/// 必ず回避するかを返す
	/// </summary>
	public virtual bool IsForceAvoid()
	{
		return false;
	}
	
	/// <summary>
	/// 通常攻撃可能かを返す
	/// </summary>
	public virtual bool IsAttackActionOK()
	{
		return true;
	}

	/// <summary>
	/// 攻撃にカウンターを付与できるかを返す
	/// </summary>
	public virtual bool IsCounterOK()
	{
		return true;
	}

	/// <summary>
	/// アクティブスキル用のチャージを減らさない状態か
	/// </summary>
	public virtual bool IsChangeActiveSkill()
	{
		if ( m_st_change_time[ (int)STATUS_CHANGE_TYPE.ACTIVE_SKILL_CHANGE ] > 0 )
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// プレイヤーを返す
	/// idxに対して自分のプレイヤーが一致すればmy_playerそれ以外はen_player
	/// </summary>
	public BtlPlayer GetBtlPlayer( int idx )
	{
		// Any idx that does not match the own player's m_index returns the enemy player, including
		// values that match neither player.
		if ( m_my_player.m_index == idx )
		{
			return m_my_player;
		}
		return m_en_player;
	}

	/// <summary>
	/// プレイヤーを返す
	/// idxに対して自分のプレイヤーが一致すればen_playerそれ以外はmy_player
	/// </summary>
	public BtlPlayer GetOppositeBtlPlayer( int idx )
	{
		// This is the inverse of GetBtlPlayer: a matching idx returns the enemy player, and
		// anything else returns the own player.
		if ( m_my_player.m_index != idx )
		{
			return m_my_player;
		}
		return m_en_player;
	}

	/// <summary>
	/// 自分のADを返す
	/// </summary>
	public AD_TYPE GetMyAD()
	{
		return m_my_player.m_ad;
	}

	/// <summary>
	/// 相手のADを返す
	/// </summary>
	public AD_TYPE GetOppositeAD()
	{
		// The opponent's AD is derived from the own player's AD value and is not read from
		// m_en_player.
		AD_TYPE ennemy_ad = BtlFunc.GetOppositeAD( m_my_player.m_ad );
		return ennemy_ad;
	}

	/// <summary>
	/// 回復を受ける
	/// </summary>
	public virtual bool IsHealTarget( bool limit_over )
	{
		// The base class never accepts healing; subclasses override this to opt in, with
		// limit_over passed through.
		return false;
	}
}
