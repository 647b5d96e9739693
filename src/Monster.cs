/*
 * Drives a ship presented as an animated monster. It loads an Animation from the model's root
 * node, optional sphere collision data, and an attack pattern table keyed by ship id. Each frame
 * it either runs the intro sound timers or runs motion, attack and attack-stop logic. Motions
 * switch through ChangeMotion, and SetNextMotion queues one to start once the current clip stops.
 * Attacks step through the pattern's weapon list, skipping weapons that no live ship object
 * carries, and wait for SetAttackReady, which MonitorAttackStop can call once attack_stop_time
 * elapses.
 */
using UnityEngine;

public class Monster : Ship
{
	/// <summary>
	/// Passed as the CrossFade fade length in SetAnimationPlay.
	/// </summary>
	private const float DAMAGE_MOTION_HP_RATE = 0.2f;
	public const string MOT_NAME_IDLE = "idle";
	private const string MOT_NAME_DEATH = "death";
	private const string MOT_NAME_SKILL_ATTACK1 = "skill_attack1";
	private const string MOT_NAME_DAMAGE = "damage";
	private const string MOT_NAME_WALK = "walk";
	private const string MOT_NAME_INTRO = "intro";


	[SerializeField]
	private string m_motion_id;
	[SerializeField]
	private string m_next_motion_id;
	[SerializeField]
	private bool m_cross_fade;
	[SerializeField]
	private Animation m_anim;
	[SerializeField]
	private string m_play_anim_name;
	[SerializeField]
	private MonsterAttackPatternData m_attack_pattern_data;
	[SerializeField]
	private int m_attack_pattern_no;
	[SerializeField]
	private bool m_is_attack_ready;
	[SerializeField]
	private float m_sp_timer;
	[SerializeField]
	private int m_last_weapon_id;
	[SerializeField]
	private float m_attack_stop_timer;
	public MonsterCollision m_collision_data;
	/// <summary>
	/// Set in Init from whether the animation holds an intro clip; without one, IsPlayingIntro
	/// always returns false.
	/// </summary>
	private bool m_has_intro_anim;
	/// <summary>
	/// One countdown per intro sound; each sound plays once, when its countdown drops to zero or
	/// below.
	/// </summary>
	private float[] m_intro_se_timer;
	private Transform m_kosi_trans;


	public override void Load( BtlPlayer my_player, BtlPlayer en_player, int ship_id, int pl_idx, int idx, SvShipAllData ship_all_data )
	{
		// base.Load runs first because the model and its node list are read below.
		base.Load( my_player, en_player, ship_id, pl_idx, idx, ship_all_data);
		LoadAnimation();

		m_attack_pattern_data = DataTableManager.GetData<MonsterAttackPatternData>( ship_id );
		// The table value "none" means the monster has no collision prefab, and m_collision_data
		// then stays null.
		if( m_cl_ship_data.monster_colli != "none" )
		{
			var col_prefab = ResourceLoader.Load( ShipBase.GetMonsterCollisionPath( m_cl_ship_data ) ) as GameObject;
			var col = SceneManager.Instantiate( col_prefab ) as GameObject;
			// Parented with zero local offset, identity rotation and unit scale, so the collision
			// data sits on the monster's own transform.
			col.transform.parent = this.transform;
			col.transform.localPosition = Vector3.zero;
			col.transform.localRotation = Quaternion.identity;
			col.transform.localScale = Vector3.one;
			m_collision_data = col.GetComponent<MonsterCollision>();
			m_collision_data.m_owner = this;
		}

		if( m_grid_base_node != null )
		{
			// The grid base node is re-parented to the waist joint so that it follows the animated
			// body.
			var trans = GetNodeTransform( BTL_NODE.KOSI );
			m_grid_base_node.parent = trans;
		}

		m_kosi_trans = GetNodeTransform( BTL_NODE.KOSI );
	}

	protected override ShipObject LoadShipObjectBasic(GameObject add_obj)
	{
		return add_obj.AddComponent<ShipObjectMonster>();
	}

	protected override ShipObject LoadShipObjectAdd(GameObject add_obj)
	{
		return add_obj.AddComponent<ShipObjectMonster>();
	}

	public Transform GetNodeTransform( BTL_NODE node )
	{
		// KOSI is first resolved by searching for a joint named j_kosi. Other nodes, or a missing
		// joint, fall back to the model's node table, which in turn falls back to the model root.
		if( node == BTL_NODE.KOSI ) {
			foreach( var trans in m_all_node_trans )
			{
				if( trans.name == "j_kosi" ) {
					return trans;
				}
			}
		}
		return m_model_ship.GetNodeTransform( node );
	}

	public override void Exec()
	{
		base.Exec();

		// While the intro clip plays, motion and attack processing are held back.
		if( IsPlayingIntro() )
		{
			ExecIntro();
		}
		else
		{
			ExecMotion();
			ExecAttack();
			MonitorAttackStop();
		}
	}

	public override void Init()
	{
		base.Init();

		// The starting motion is intro if that clip exists and idle otherwise, played without a
		// cross-fade.
		m_has_intro_anim = (m_anim.GetClip(MOT_NAME_INTRO) != null);
		m_motion_id = m_has_intro_anim ? MOT_NAME_INTRO : MOT_NAME_IDLE;
		m_next_motion_id = string.Empty;
		ChangeMotion( m_motion_id, false );

		m_attack_pattern_no = 0;
		m_is_attack_ready = true;
		// Pattern times in the table are in frames and are converted to seconds at
		// EXCEL_FRAME_RATE.
		m_sp_timer = BtlFunc.ChangeFrame2Sec( m_attack_pattern_data.sp_init_time, BtlDef.EXCEL_FRAME_RATE );
		m_attack_stop_timer = 0f;

		// intro_se_time must have at least as many entries as intro_se_id, because both are read
		// with the same index i.
		m_intro_se_timer = new float[m_attack_pattern_data.intro_se_id.Length];
		for( int i=0; i<m_intro_se_timer.Length; i++ )
		{
			m_intro_se_timer[i] = BtlFunc.ChangeFrame2Sec( m_attack_pattern_data.intro_se_time[i], BtlDef.EXCEL_FRAME_RATE );
		}

		if( m_attack_pattern_data.intro_eff_id > 0 )
		{
			PlayEffect( m_attack_pattern_data.intro_eff_id, 0f, m_model_ship.m_mdl.transform );
		}
	}

	protected override void LoadMaterial()
	{
	}
	public override void ChangeMaterial( bool is_over )
	{
	}

	public override bool IsMonster()
	{
		return true;
	}

	// 沈没再生中? [ true:再生中 | false:停止中 ]
	public override bool IsPlaySinking()
	{
		// 沈没ステートに入っていない場合は、false
		if( m_sinking_state == SHIP_SINKING_STATE.NONE )
		{
			return false;
		}
		// 沈没ステート(沈没モーション進行中)
		else if( m_sinking_state == SHIP_SINKING_STATE.SINKING )
		{
			return true;
		}
		// 沈没モーション終了中は、死亡アニメーション再生中を返す
		return IsPlayAnimation();
	}

	// イントロ再生中?
	public override bool IsPlayingIntro()
	{
		if( m_has_intro_anim == false )
		{
			return false;
		}

		// Returns true only while the intro clip itself is playing, so the intro ends when that
		// clip finishes.
		return m_anim.IsPlaying( MOT_NAME_INTRO );
	}

	// イントロ終了
	public override void EndIntro()
	{
		// Cross-fades to idle and stops the intro effect that Init started.
		ChangeMotion( MOT_NAME_IDLE, true );

		if( m_attack_pattern_data.intro_eff_id > 0 )
		{
			StopEffect( m_attack_pattern_data.intro_eff_id );
		}
	}

	// @brief 沈没動作の実行
	protected override void ExecSinking()
	{
		switch( m_sinking_state )
		{
			// 沈没
			case SHIP_SINKING_STATE.NONE:
				// Only the NONE state calls PlaySinking; the other states do nothing here.
				PlaySinking();
				break;
			// 沈没モーション再生中
			case SHIP_SINKING_STATE.SINKING:
				break;
			// 沈没
			case SHIP_SINKING_STATE.SINKED:
				break;
		}
	}

	// @brief 被弾用当たり判定クラスの追加
	protected override void AddTapCollider()
	{
		// The tap collider object is parented to the model root. The parent collider then builds
		// one child sphere per ship object and starts with them disabled.
		GameObject tap_col_obj = new GameObject( "monster_tap_col" );
		tap_col_obj.transform.parent = m_model_ship.m_mdl.transform;
		tap_col_obj.transform.localPosition = Vector3.zero;

		m_tap_collider = tap_col_obj.AddComponent<MonsterTapParentCollider>();
		m_tap_collider.SetOwner( this );
		m_tap_collider.CreateCollider( GetCenterPos() );
		m_tap_collider.SetColliderEnabled( false );
	}

	// @brief 船の位置の初期化
	protected override void SetInitPos()
	{
		if( m_my_player != null )
		{
			Vector3 pos = Vector3.zero;
			// pos_x is added to x and pos_y to z, so table offsets land on the horizontal plane;
			// for example, an initial position of (0,0,0) with pos_x 5 and pos_y 3 gives (5,0,3).
			pos = m_my_player.InitPos();
			pos.x += m_ship_all_data.pos_x;
			pos.z += m_ship_all_data.pos_y;
			transform.position = pos;

			m_stop_pos = pos;
		}
	}

	// @brief 船の当たり判定を取る中心位置を計算
	protected override Vector3 GetCenterPos()
	{
		// Uses the world position of the j_kosi joint as the collider centre, falling back to the
		// ship transform.
		foreach( var trans in m_all_node_trans )
		{
			if( trans.name == "j_kosi" )
			{
				return trans.position;
			}
		}
		return transform.position;
	}

	// @brief 船パーツの中心位置まで移動させるオフセット
	public override Vector3 GetPartOffset( SHIP_PART_TYPE part_type )
	{
		Vector3 ofs = Vector3.zero;
		// extents are half the size of the collider's bounds, so each offset reaches the edge of
		// the base collider.
		Vector3 size = m_hit_collider.BaseCollider.bounds.extents;

		switch( part_type )
		{
			case SHIP_PART_TYPE.Head:
				// Every part uses m_forward.x, so the offset flips with the facing along x; for
				// example, forward.x -1 with extents.x 4 gives a Head offset of x -4.
				ofs.x = m_forward.x * size.x;
				break;
			case SHIP_PART_TYPE.Tail:
				ofs.x = -m_forward.x * size.x;
				break;
			case SHIP_PART_TYPE.Left:
				ofs.z = m_forward.x * size.z;
				break;
			case SHIP_PART_TYPE.Right:
				ofs.z = -m_forward.x * size.z;
				break;
		}
		return ofs;
	}

	// @brief 船の揺れの実行
	protected override void ExecShake() {}

	// @brief モーション実行
	protected override void ExecMotion()
	{
		// Walking or idling is switched first, and a queued motion then starts only once the
		// current clip has stopped.
		MoveMotion();

		// アニメーション停止中
		if( IsPlayAnimation() == false )
		{
			// 戦闘不能
			if( IsLive() == false )
			{
				// When a dead monster's clip finishes, the animation is stopped instead of
				// starting a queued motion.
				m_anim.Stop();
			}
			// 次のモーションがセットされているか？
			else
			{
				if( m_next_motion_id != string.Empty && m_motion_id != m_next_motion_id )
				{
					ChangeMotion( m_next_motion_id, m_cross_fade );
					m_next_motion_id = string.Empty;
				}
			}
		}
	}

	// @brief モーション変更
	public void ChangeMotion( string motion_id, bool cross_fade )
	{
		SetAnimation( motion_id, cross_fade );
		m_motion_id = string.Empty;
	}

	// 現在のモーションタイマーを返す
	public float GetMotionTimer()
	{
		if( IsPlayAnimation() && m_anim.GetClip(m_play_anim_name) != null )
		{
			// Returns the clip's playback time in seconds, or 0 when nothing is playing or the
			// clip is missing.
			return m_anim[m_play_anim_name].time;
		}
			
		return 0f;
	}

	// アニメーションの読み込み
	private void LoadAnimation()
	{
		// Expects a direct child named root under the model that carries the Animation component.
		m_anim = m_model_ship.m_mdl.transform.Find( "root" ).GetComponent<Animation>();
	}

	// アニメーション再生中か？
	private bool IsPlayAnimation()
	{
		if( m_anim == null )
		{
			return false;
		}
		// A missing Animation counts as not playing.
		return m_anim.isPlaying;
	}

	// 波エフェクトを停止
	private void PlayWakeEffect()
	{
		// 移動用エフェクト
		int eff_move_wake = m_cl_level_data.eff_move_wake;

		// 停止用エフェクト
		int eff_stop_wake = m_cl_level_data.eff_stop_wake;
		
		// 動いてるか、止まってるかはとりあえず考慮しない
		StopEffect( eff_move_wake );
		StopEffect( eff_stop_wake );
	}

	// 艦砲で被弾した時
	public void SetDamageMotion( BtlObject atk_object )
	{
		// Only hits from a ShipCannon switch to the damage motion, queue idle with a cross-fade,
		// and cancel pending shots and effects on every ship object.
		if( atk_object is ShipCannon )
		{
			ChangeMotion( MOT_NAME_DAMAGE, false );
			SetNextMotion( MOT_NAME_IDLE, true );

			foreach( var object_ in GetShipObject() )
			{
				BtlMain.GetBtlMain().m_fly_manager.CancelWaitFlyObject( object_ );
				object_.CancelEffectPlay();
			}
		}
	}

	// 指定したアニメーション再生
	private void SetAnimation( string motion_id, bool cross_fade )
	{
		m_motion_id = motion_id;
		// The clip restarts when the name differs or when the same clip has stopped, so requesting
		// a clip that is already playing does nothing.
		if( m_motion_id != m_play_anim_name || m_anim.IsPlaying( m_motion_id ) == false )
		{
			m_play_anim_name = m_motion_id;
			SetAnimationPlay( cross_fade );
		}
	}

	// アニメーション再生
	private void SetAnimationPlay( bool cross_fade )
	{
		// アニメーションデータが何にもつかわれていない場合(idleだけしか入っていない時とか）があるので、必要である
		if( m_anim.GetClip(m_play_anim_name) == null )
		{
			// A missing clip only triggers a debug warning and break, and nothing is played.
			BtlFunc.DEBUG_WARNING("そのアニメーションはありません。"+ m_play_anim_name);
			BtlFunc.DEBUG_BREAK();
		}
		else if( cross_fade )
		{
			m_anim.CrossFade( m_play_anim_name, DAMAGE_MOTION_HP_RATE );
		}
		else
		{
			m_anim.Play( m_play_anim_name );
		}
	}
	
	// 次のモーションのセット
	public void SetNextMotion( string motion_id, bool cross_fade = false )
	{
		// A request that matches the current motion id is ignored, so the queued motion never
		// repeats the current one.
		if( motion_id != m_motion_id )
		{
			m_next_motion_id = motion_id;
			m_cross_fade = cross_fade;
		}
	}

	// モンスターのHP残量を 1.0 ~ 0.0 の範囲で取得する
	private float GetMonsterHPRate()
	{
		int max_hp = CalcMaxHP();
		int current_hp = 0;
		for( int i = 0; i < GetShipObjectCount(); ++i )
		{
			ShipObject ship_object = m_ship_object[i];
			if( ship_object && ship_object.IsLive() && ship_object.m_cl_ship_obj_data.no_hp == 0 )
			{
				current_hp += ship_object.m_param.hp;
			}
		}
		float per = (float)current_hp / max_hp;
		return per;
	}

	private void ExecIntro()
	{
		for( int i=0; i<m_intro_se_timer.Length; i++ )
		{
			// A timer already at or below zero is skipped, so each sound fires only once per
			// intro.
			if( m_intro_se_timer[i] > 0f )
			{
				m_intro_se_timer[i] -= BtlFunc.GetFrameTime();
				if( m_intro_se_timer[i] <= 0f )
				{
					// "NONE" in the table marks a slot with no sound.
					if( m_attack_pattern_data.intro_se_id[i] != "NONE" )
					{
						SeManager.PlaySE( m_attack_pattern_data.intro_se_id[i] );
					}
				}
			}
		}
	}

	private void ExecAttack()
	{
		if( m_attack_pattern_data == null )
		{
			return;
		}

		// The special-action timer runs down every frame, even while waiting for the next attack.
		m_sp_timer -= BtlFunc.GetFrameTime();

		// m_is_attack_ready blocks a new attack until SetAttackReady is called, either from
		// outside or by MonitorAttackStop.
		if( m_is_attack_ready == false )
		{
			return;
		}

		// 攻撃番号の決定
		m_attack_pattern_no = GetNextMonsterAttackWeaponNo( m_attack_pattern_no );
		if( m_attack_pattern_no == -1 )
		{
			return;
		}

		// 攻撃武器の取得
		int atk_wait_time = 0;
		int weapon_id = GetNextMonsterAttackWeapon( m_attack_pattern_no , out atk_wait_time );
		if( weapon_id > 0 )
		{
			// 攻撃不能状態に
			m_is_attack_ready = false;

			// 次に自分がどの攻撃になるかを決定。
			// 特殊行動行った後に最初から始めるための処理なので位置は大事
			m_attack_pattern_no ++;
			if( m_attack_pattern_no >= m_attack_pattern_data.weapon_id.Length )
			{
				m_attack_pattern_no = 0;
			}

			// 攻撃指示を出す
			foreach( var object_ in GetShipObject() )
			{
				// Every monster ship object receives the same weapon id and wait time.
				if( object_ is ShipObjectMonster )
				{
					var monster_cannon = (ShipObjectMonster)object_;
					if( monster_cannon != null )
					{
						monster_cannon.SetAttackMonsterWeapon( weapon_id, atk_wait_time );
					}
				}
			}
			m_last_weapon_id = weapon_id;
			// Restarting the stop timer here sets the delay before MonitorAttackStop restores
			// readiness.
			m_attack_stop_timer = BtlFunc.ChangeFrame2Sec( m_attack_pattern_data.attack_stop_time, BtlDef.EXCEL_FRAME_RATE );
		}
	}

	// 次に行う攻撃番号の決定（前の攻撃番号から）
	private int GetNextMonsterAttackWeaponNo( int attack_pattern_no )
	{
		// 攻撃不能
		if( attack_pattern_no == -1 )
		{
			return -1;
		}

		// 前回の攻撃内容から次の有効な攻撃パターンを探す
		int pase_cnt = 0;
		int next_no = attack_pattern_no;
		// Checks each entry at most once, wrapping around. For example, with weapon_id {3, 0, 5}
		// and start 1, it tests 1, then 2, then 0, and returns the first entry whose weapon a live
		// object holds.
		while( pase_cnt < m_attack_pattern_data.weapon_id.Length )
		{
			int weapon = m_attack_pattern_data.weapon_id[next_no];
			if( weapon > 0 ) {
				foreach( var object_ in m_ship_object )
				{
					if( object_.IsLive() && object_.m_cl_ship_obj_data.weapon_id == weapon )
					{
						return next_no;
					}
				}
			}

			next_no++;
			if( next_no >= m_attack_pattern_data.weapon_id.Length )
			{
				next_no = 0;
			}
			pase_cnt++;
		}
		return -1;
	}

	// @brief モンスターの攻撃武器と、その待ち時間を決定する
	// @param[in] attack_pattern_no 攻撃パターン番号
	// @param[out] atk_wait_time 攻撃後の待機時間（Frame単位）
	// @return 攻撃武器のIndex
	private int GetNextMonsterAttackWeapon( int attack_pattern_no, out int atk_wait_time )
	{
		// 基本攻撃処理データ
		int weapon_id = m_attack_pattern_data.weapon_id[ attack_pattern_no ];
		atk_wait_time = m_attack_pattern_data.wait_time[ attack_pattern_no ];

		// 攻撃武器が配置されていなければループの先頭に戻す
		if( weapon_id <= 0 )
		{
			// 先頭に戻す
			m_attack_pattern_no = 0;
			// A non-positive entry resets the pattern position and reads entry 0 instead.
			weapon_id = GetNextMonsterAttackWeapon( m_attack_pattern_no, out atk_wait_time );
		}

		// 特殊行動
		if( m_sp_timer <= 0f )
		{
			m_sp_timer = BtlFunc.ChangeFrame2Sec( m_attack_pattern_data.sp_time, BtlDef.EXCEL_FRAME_RATE );

			// 特殊行動攻撃武器が配置されているか
			foreach( var object_ in m_ship_object )
			{
				if( object_.IsLive() && object_.m_cl_ship_obj_data.weapon_id == m_attack_pattern_data.sp_weapon_id )
				{
					weapon_id = m_attack_pattern_data.sp_weapon_id;
					atk_wait_time = m_attack_pattern_data.sp_wait_time;
				}
			}
		}

		return weapon_id;
	}

	// @brief 攻撃準備完了にする
	public void SetAttackReady()
	{
		m_is_attack_ready = true;
	}

	// 沈没モーションの再生
	protected override void PlaySinkingAnimation()
	{
		// The death clip cross-fades in as the sinking motion.
		ChangeMotion(MOT_NAME_DEATH, true);
		SetNextMotion(string.Empty, false);
	}

	//移動モーション
	private void MoveMotion()
	{
		if( m_ship_move.IsMove )
		{
			// Walk starts only from idle and is also queued so that it resumes after a stop. The
			// switch back to idle happens only from walk, leaving other motions such as damage
			// untouched.
			if( m_play_anim_name == MOT_NAME_IDLE )
			{
				this.ChangeMotion( MOT_NAME_WALK, true );
				this.SetNextMotion( MOT_NAME_WALK, false );
			}
		}
		else
		{
			if( m_play_anim_name == MOT_NAME_WALK )
			{
				this.ChangeMotion( MOT_NAME_IDLE, true );
			}
		}
	}

	public override Transform GetMdlNode()
	{
		return m_kosi_trans;
	}

	private void MonitorAttackStop()
	{
		// 攻撃停止無しの場合はなんも処理しない
		if( m_attack_pattern_data.attack_stop_time < 1 )
		{
			return;
		}

		// 戦闘中でないなら抜ける
		if( BtlMain.GetBtlMain().m_mode != BATTLE_MODE.BATTLE )
		{
			return;
		}

		// カウントダウンが始まっていないなら抜ける
		if( BtlMain.GetBtlMain().IsTimerStarted() != true )
		{
			return;
		}

		// 歩き中ならどうでもいいので抜ける
		if( m_play_anim_name == MOT_NAME_WALK )
		{
			return;
		}

		m_attack_stop_timer -= BtlFunc.GetFrameTime();
		// Once the timer is negative, readiness is restored on every call until the next attack
		// resets it.
		if( m_attack_stop_timer < 0.0f )
		{
			SetAttackReady();
		}
	}
}
