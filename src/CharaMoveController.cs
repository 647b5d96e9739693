/*
 * Drives one battle character's movement: it holds the velocity and acceleration, the air and
 * ocean flags, which ship cell the character is on, and several move points that SetTarget picks
 * from in a fixed order of priority. Exec chooses a branch each call (chain-win, AI-stop or
 * normal) and hands the actual steering to the abstract ExecMove_* methods that subclasses
 * implement, then pulls the character back inside the island bounds. ExecModelMove turns m_speed
 * into position changes: gravity while airborne, acceleration, floating, climbing or height
 * smoothing and braking on the ground, then ExecHosei. Load must run before Init, because Init
 * calls Init on the MovePoint objects that Load creates; Setup then fills the base point.
 */
using UnityEngine;

////////////////////////////////////////////////////////////////
// キャラ移動コントローラ
////////////////////////////////////////////////////////////////
[System.Serializable]
public abstract class CharaMoveController
{



	// 管理者
	public CharaBase m_owner;

	// 速度
	public Vector3 m_speed;

	// 加速度
	public Vector3 m_accel;

	// 空中にいるか
	public bool m_air;

	// 海にいるか
	private bool m_ocean;

	// 海に飛び込んだか
	public bool IsOcean()
	{
		return m_ocean;
	}

	// 海に飛び込んだか
	public void SetOcean( bool value )
	{
		// Every call fires one delegate, chosen by the new value, even when the flag did not
		// change, so each HitOcean fires the in-ocean delegate again; Init writes m_ocean
		// directly, so a reset fires neither delegate.
		m_ocean = value;

		if( m_ocean ){
			if( m_InOceanDelegate != null ){
				m_InOceanDelegate();
			}
		}else{
			if( m_OutOceanDelegate != null ){
				m_OutOceanDelegate();
			}
		}
	}

	// 段差
	public static float CLIMB_GAP = 0.1f;
	// 段差演出
	public float m_hosei_timer;
	/// <summary>
	/// Target position that ExecHosei eases toward while m_hosei_timer is above zero.
	/// </summary>
	public Vector3 m_hosei_pos;

	// 陸上拠点の位置（自船の場合は大砲内での位置）
	[SerializeField]
	public ShipCellPoint m_def_base_point;

	// 船の乗り降りなどで瞬間的に当たり判定なしにする
	[SerializeField]
	public bool m_chara_col_nasi;

	/// <summary>
	/// Filled by SetTargetPoint and SetForceMovePoint; in SetTarget it ranks below only the
	/// chain-win case and a valid m_mid_move_point.
	/// </summary>
	[SerializeField]
	public MovePoint m_reserve_point;

	// 目的攻撃対象
	[SerializeField]
	public MovePoint m_move_point;
	/// <summary>
	/// Used by SetTarget only when IsValidShipCell holds, and then it overrides every other point
	/// except the chain-win case.
	/// </summary>
	[SerializeField]
	public MovePoint m_mid_move_point;

	// 本来戻るべきポイント
	[SerializeField]
	public MovePoint m_return_point;

	public Mast m_tgt_mast;

	// ターゲットポイント
	[SerializeField]
	public MovePoint m_tgt_point;
	public Vector3 m_tgt_pos;

	// デフェンスレンジOFF
	[SerializeField]
	public bool m_def_range_off;

	// 段差を登攀中
	public bool m_is_climb;

	// 連撃勝ち時の移動
	[SerializeField]
	public bool m_move_chain_win;

	// 次目指すセル
	public ShipCell m_next_cell;
	// 現在いるセル
	public ShipCell m_now_cell;
	// 過去いたセル
	public ShipCell m_old_cell;
	// 現在のセルのインデックス
	public int m_now_cell_idx;
	// 次目指すセルのインデックス
	public int m_next_cell_idx;
	// 過去いたセルのインデックス
	public int m_old_cell_idx;
	// 今どれくらいの段差にいるか
	public int m_now_height_level;

	// 海に入った時・出た時の通知
	public System.Action m_InOceanDelegate;
	/// <summary>
	/// Either delegate may be null; SetOcean checks before invoking.
	/// </summary>
	public System.Action m_OutOceanDelegate;

	/// <summary>
	/// Creates new point objects, replacing any held before; Init dereferences all of them, so it
	/// needs Load to have run first.
	/// </summary>
	public virtual void Load( CharaBase owner )
	{
		m_owner = owner;
		m_reserve_point = new MovePoint();
		m_move_point = new MovePoint();
		m_mid_move_point = new MovePoint();
		m_return_point = new MovePoint();
		m_def_base_point = new ShipCellPoint();
		m_tgt_point = new MovePoint();
	}

	/// <summary>
	/// Cell indices use -1 for "no cell", the same sentinel the owner's ship indices use throughout
	/// this class.
	/// </summary>
	public virtual void Init()
	{
		m_speed = Vector3.zero;
		m_accel = Vector3.zero;
		m_air = false;
		m_ocean = false;

		m_reserve_point.Init();
		m_move_point.Init();
		m_mid_move_point.Init();
		m_return_point.Init();
		m_tgt_point.Init();
		
		m_hosei_timer = 0.0f;
		m_hosei_pos = new Vector3(0.0f,0.0f,0.0f);

		m_def_base_point.Init();

		m_tgt_mast = null;
		m_def_range_off = false;
		m_tgt_pos = Vector3.zero;
		m_move_chain_win = false;
	
		m_chara_col_nasi = false;// 船の乗り降りなどで瞬間的に当たり判定なしにする。
		m_is_climb = false;
	
		m_now_cell = null;
		m_next_cell = null;
		m_old_cell = null;
		m_now_cell_idx = -1;
		m_next_cell_idx = -1;
		m_old_cell_idx = -1;
	}
	
	/// <summary>
	/// SetTarget calls this on its stored points, so a point on a ship that has died is cleared
	/// before the priority choice and cannot be picked as a destination.
	/// </summary>
	public void DeadInitMovePointShip( ref MovePoint move_point )
	{
		// 目的の船が死んでいたら終了
		if( m_owner.CheckShipDead( move_point.m_ship_pl_idx, move_point.m_ship_idx ) ){
			move_point.Init();
		}
	}
	
	public void DeadInitShipCell( ref ShipCellPoint cell_point )
	{
		// 目的の船が死んでいたら終了
		if( m_owner.CheckShipDead( cell_point.m_ship_pl_idx, cell_point.m_ship_idx ) ){
			cell_point.Init();
		}
	}

	/// <summary>
	/// Only defense-side characters and cannoneers get a base point here; other attackers keep
	/// m_def_base_point as Init left it.
	/// </summary>
	public virtual void Setup( int cell_idx )
	{
		// その他の初期化

		if( m_owner.GetMyAD() == AD_TYPE.DEFENSE ){
			
			// 陸上初期拠点の設定
			SetDefBasePoint( cell_idx );

		}else if( m_owner.IsCannoneer() ){	// 大砲
			
			// 陸上初期拠点の設定
			SetDefBasePoint( cell_idx );
			
		}
		
	}
	
	/// <summary>
	/// The base point is the ship the owner is on when this runs, plus the given cell.
	/// </summary>
	private void SetDefBasePoint( int cell_idx )
	{
		m_def_base_point.m_ship_pl_idx = m_owner.m_ship_pl_idx;
		m_def_base_point.m_ship_idx = m_owner.m_ship_idx;
		m_def_base_point.m_cell_idx = cell_idx;
	}

	/// <summary>
	/// Default for subclasses; the airborne integration in this class reads m_owner.GetGravity(),
	/// not this method.
	/// </summary>
	public virtual float GetGravity()
	{
		return BtlDef.GRAVITY;
	}
	
	// 移動判定（移動確定してから処理を行う）
	public void MoveCollision()
	{
		// 死んでいる時は当たり判定をしない
		if( !m_owner.IsLive() ){
			return;
		}

		// エアコリジョン
		if( m_air ){

			// コリジョン
			int found_pl_idx = -1;
			// Both stay -1 unless CalcMoveCollision reports which ship was touched; the sweep runs
			// from the owner's previous transform position to the current one, offset by the
			// unit's offset_y.
			int found_ship_idx = -1;

			// モデルコリジョン
			COLLISION_HIT_TYPE hit_type = BtlFunc.CalcMoveCollision( ref found_pl_idx, ref found_ship_idx, m_owner.GetPosition(), m_owner.m_old_trans_pos, m_owner.m_cl_unit_type_data.offset_y );
			// An ocean hit goes to the owner's HitOcean; a ship hit lands on that ship only when
			// both indices were found; any unlisted hit type triggers DEBUG_BREAK.
			switch( hit_type ){
			case COLLISION_HIT_TYPE.NO_HIT:
				break;

			case COLLISION_HIT_TYPE.OCEAN:

				// 海ヒット
				m_owner.HitOcean();
				break;

			case COLLISION_HIT_TYPE.SHIP:

				// モデルに触れた船に着艦する。
				if( found_pl_idx != -1 && found_ship_idx != -1 ){
					Ship ship = m_owner.GetBtlPlayer( found_pl_idx ).m_ship[found_ship_idx];
					m_owner.HitShip( found_pl_idx, found_ship_idx, ship.GetMdlNode() );
				}
				break;

			default:
				BtlFunc.DEBUG_BREAK();
				break;
			}
		}
	}
	
	public virtual void SetFight()
	{
		// なにしない
	}

	/// <summary>
	/// Runs only while the owner is on a ship. ChangeCell is called only when the index changes to
	/// a valid cell: going from cell 5 to -1 updates the index without a call, and then going from
	/// -1 to 7 calls ChangeCell(-1, 7).
	/// </summary>
	private void CalcNowCellIdx()
	{
		if( m_owner.m_ship_pl_idx != -1 && m_owner.m_ship_idx != -1 ){
			// セルチェンジ判定
			int old_cell_idx = m_now_cell_idx;
			m_now_cell_idx = m_owner.GetShipCellIdx( m_owner.m_ship_pl_idx, m_owner.m_ship_idx, m_owner.GetPosition() );
			
			if( m_now_cell_idx != old_cell_idx ){
				
				// セルの変更
				if( m_now_cell_idx != -1 ){
					ChangeCell( old_cell_idx, m_now_cell_idx ); 
				}
			}
		}
	}

	public void Exec()
	{
		// Chain-win movement overrides the AI-stop state; for the defense side ExecMoveChainWin
		// does nothing, but MoveLimit still runs at the end for every branch.
		if( m_move_chain_win ){
			// 連撃勝ち時移動
			ExecMoveChainWin();
		}else{
			// 移動処理
			if( m_owner.IsNotAiStop() ){
				// ExecMove: in mast state it skips cell tracking and path setup and steers only
				// when move_lock is 0; otherwise it updates the cell, calls SetMovePath, and when
				// move_lock is 0 dispatches on side, ship, ocean, air and cannoneer state.
				ExecMove();
			}else{
				// ExecMoveAiStop has no move_lock check and no SetMovePath, uses the same branches
				// for both sides, and does nothing in mast state.
				ExecMoveAiStop();
			}
		}

		// 移動範囲制限（島の範囲外に出ないように）
		MoveLimit();
	}

	// 実移動処理
	void ExecMove()
	{
		// 龍の塔入り口までは自動で移動させる
		if( m_owner.m_obj_mast_data.mast_state != MAST_STATE.NONE ){

			// 移動制限中の龍の塔移動はしない
			if( m_owner.m_motion_data.move_lock == 0 ){

				// 攻撃側
				if( m_owner.GetMyAD() == AD_TYPE.ATTACK ){
					ExecMove_Attack_Mast();

				}else{ // 防御側

					ExecMove_Defense_Mast();
				}
			}
			
		}else{
			
			// セル判定
			CalcNowCellIdx();
			
			// 移動する経路を確定させる
			SetMovePath();
			
			// 通常移動（アクションによる行動不可は除く）
			if( m_owner.m_motion_data.move_lock == 0 ){

				// 攻撃軍の移動
				if( m_owner.GetMyAD() == AD_TYPE.ATTACK ){

					// An attacker with no ship is sent to the ocean handler when IsOcean is set
					// and to the air handler in every other case, whatever m_air holds.
					if( m_owner.m_ship_pl_idx == -1 ){

						if( IsOcean() ){
							
							// 海攻撃側キャラ移動
							BtlFunc.PROFILE_START( "CHARA MOVE OCEAN ATK",BtlFunc.PROFILE_LV_DETAIL );
							// Each handler call is wrapped in a PROFILE_START/PROFILE_END pair
							// labelled with its branch.
							ExecMove_Attack_Ocean();
							BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_DETAIL);

						}else{

							// 空中攻撃側キャラ移動
							BtlFunc.PROFILE_START( "CHARA MOVE AIR ATK",BtlFunc.PROFILE_LV_DETAIL );
							ExecMove_Attack_Air();
							BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_DETAIL);
						}
						
					}else{

						if( m_owner.m_cannoneer_mode ){

							BtlFunc.PROFILE_START( "CHARA MOVE CANNON ATK",BtlFunc.PROFILE_LV_DETAIL );
							ExecMove_Attack_Cannoneer();
							BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_DETAIL);

						}else{

							// 船攻撃側キャラ移動
							BtlFunc.PROFILE_START( "CHARA MOVE SHIP ATK",BtlFunc.PROFILE_LV_DETAIL );
							ExecMove_Attack_Ship();
							BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_DETAIL);
						}
					}
					
				// 防御軍の移動
				}else{

					// 海防御側キャラ移動
					if( IsOcean() ){

						// 海防御側キャラ移動
						BtlFunc.PROFILE_START( "CHARA MOVE OCEAN DEF",BtlFunc.PROFILE_LV_DETAIL );
						ExecMove_Defense_Ocean();
						BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_DETAIL);
						
					}else{

						// 空中防御側キャラ移動
						if( m_air ){

							BtlFunc.PROFILE_START( "CHARA MOVE AIR DEF",BtlFunc.PROFILE_LV_DETAIL );
							ExecMove_Defense_Air();
							BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_DETAIL);
							
						}else{

							if( m_owner.m_cannoneer_mode ){

								// 防御側大砲キャラ移動
								BtlFunc.PROFILE_START( "CHARA MOVE CANNON DEF",BtlFunc.PROFILE_LV_DETAIL );
								ExecMove_Defense_Cannoneer();
								BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_DETAIL);
								
							}else{

								// 防御側キャラ移動
								BtlFunc.PROFILE_START( "CHARA MOVE SHIP DEF",BtlFunc.PROFILE_LV_DETAIL );
								ExecMove_Defense_MyShip();
								BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_DETAIL);
							}
						}
					}
				}
			}
		}
	}
	
	// 動かない際の移動処理
	void ExecMoveAiStop()
	{
		// 龍の塔入り口までは自動で移動させる
		if( m_owner.m_obj_mast_data.mast_state != MAST_STATE.NONE ){
			
		}else{
			
			CalcNowCellIdx();
			
			if( m_owner.m_ship_pl_idx == -1 ){
				
				if( IsOcean() ){
					
					// 海攻撃側キャラ移動
					ExecMove_AiStop_Ocean();
					
				}else{
					
					// 空中攻撃側キャラ移動
					ExecMove_AiStop_Air();
				}
				
			}else{
				
				// 船攻撃側キャラ移動
				ExecMove_AiStop_Ship();
			}
		}
	}

	// 連撃勝ち時移動
	void ExecMoveChainWin()
	{
		// 攻撃側
		if( m_owner.GetMyAD() == AD_TYPE.ATTACK ){

			// 海攻撃側キャラ移動
			if( IsOcean() ){

				// 海攻撃側キャラ移動
				ExecMove_Ocean_ChainWin();
				
			}else{

				// 空中攻撃側キャラ移動
				if( m_air ){
					
					// 空中攻撃側キャラ移動
					ExecMove_AiStop_Air();

				}else{

					// 連撃勝ち時の船上移動
					ExecMove_Etc_ChainWin();
					// After the chain-win ship move, a character whose ship has died is switched
					// to airborne unless it is on a fort.
					CheckBoardingShipDead();
				}
			}
		}
	}
	
	// 移動に伴う床高さの調整
	public void ExecModelMove()
	{
		// The mast branch moves by m_speed through SetForcePosition with no gravity or brake; the
		// air branch adds gravity to m_speed.y each call before moving; the ground branch applies
		// acceleration, then height handling, then movement and braking.
		if( m_owner.m_obj_mast_data.mast_state != MAST_STATE.NONE ){
			// 龍の塔移動
			ExecModelMove_Mast();
		}else{
			// 空中
			if( m_air ){

				// 空中
				ExecModelMove_Air();
				
			}else{

				// 床の上
				ExecModelMove_Ground();
			}
		}
		
		// Runs after every branch, including mast movement.
		ExecHosei();
	}
	
	void ExecHosei()
	{
		// Each call moves the character 10% of the remaining distance to m_hosei_pos, whatever the
		// frame time: from x 0 toward 10 it goes to 1, then 1.9. It stops when the timer runs out,
		// whether or not the target was reached.
		if( m_hosei_timer > 0.0f ){
			const float speed = 0.1f;
			
			m_hosei_timer -= m_owner.GetFrameTime();
			
			Vector3 pos_old = m_owner.GetPosition();
			SetPosition( pos_old + ( m_hosei_pos - pos_old ) * speed, true );
		}
	}

	// 龍の塔移動
	void ExecModelMove_Mast()
	{
		// ポジション移動
		m_owner.SetForcePosition( m_owner.GetPosition() + m_speed * m_owner.GetFrameTime() );
	}

	// 空中
	void ExecModelMove_Air()
	{
		// 重力
		m_speed.y += -m_owner.GetGravity() * m_owner.GetFrameTime();
		
		// ポジション移動
		SetPosition( m_owner.GetPosition() + m_speed * m_owner.GetFrameTime(), true );
		// Once the unit starts falling, its GameObject is moved to the BTL_CHARA layer.
		if( m_speed.y <= 0.0f ){
			m_owner.gameObject.layer = LayersDefine.BTL_CHARA;
		}
	}

	// 床の上
	void ExecModelMove_Ground()
	{
		// 加速度と速度の調整
		m_speed += m_accel * m_owner.GetFrameTime();
		
		// 海の中なら浮かせる
		Vector3 pos = m_owner.GetPosition();
		
		// In the ocean, y moves halfway to the ocean height on each call: from y 4 toward 0 it
		// goes 2, then 1.
		if( IsOcean() ){
			const float speed = 0.5f;
			
			float tgt_y = pos.y + ( BtlMain.GetBtlMain().GetOceanHeight() - pos.y ) * speed;
			pos.y = tgt_y;
			
			m_owner.SetForcePosition( pos );
		}
		
		// On a fort the character steps between height levels with ClimbMove; on other ships
		// SmoothMove eases y toward the current cell. Speed is then applied and multiplied by
		// CHARA_SPEED_BRAKE, so velocity added by the steering decays unless it is added again.
		if( IsBordingFort() ){
			// 砦 上り降りスムーズ移動
			ClimbMove();
		}else{
			// 航船 スムーズ移動
			SmoothMove();
		}
		
		// ポジション移動
		SetPosition( m_owner.GetPosition() + m_speed * m_owner.GetFrameTime(), true );
		
		// スピードブレーキ
		m_speed *= BtlDef.CHARA_SPEED_BRAKE;
	}
	
	// 砦に乗り込んでいるか
	public bool IsBordingFort()
	{
		// True only while the owner is on a ship of type FORT and standing on a valid cell.
		if( m_owner.m_ship_pl_idx != -1 && m_owner.m_ship_idx != -1 && m_now_cell_idx != -1 ){
			Ship ship = m_owner.GetBtlPlayer( m_owner.m_ship_pl_idx ).m_ship[m_owner.m_ship_idx];
			
			BTL_SHIP_TYPE ship_type = ship.GetShipType();
			if( ship_type == BTL_SHIP_TYPE.FORT ){
				return true;
			}
		}

		return false;
	}

	// のぼり降り
	void ClimbMove()
	{
		// のぼろう
		m_is_climb = false;
		
		// Climbs only upward (current level below the next cell's level) and only while walking.
		// It reads m_next_cell whenever m_next_cell_idx is not -1, so the two must be set
		// together. m_is_climb is cleared on every call and set again only when the climb logic
		// ran.
		if( m_owner.m_ship_pl_idx != -1 && m_owner.m_ship_idx != -1 &&
			m_next_cell_idx != -1 && m_now_height_level < m_next_cell.m_height_level ){
			
			if( m_owner.m_motion_id == BTL_MOTION.WALK ){
				
				// 船のセルの目的地の高さを求める
				Vector3 tgt_pos = m_owner.GetShipCellCenterPosition( m_owner.m_ship_pl_idx, m_owner.m_ship_idx, m_next_cell_idx );
				
				// 自らの位置を求める
				Vector3 pos = m_owner.GetPosition();
				
				// 距離を求める
				float climb_gap = CLIMB_GAP * BtlDef.TIME_SPEED;
				
				// When within climb_gap (CLIMB_GAP scaled by TIME_SPEED) of the target height, the
				// character snaps to 0.2 above it and takes the next cell's level. Otherwise all
				// speed is replaced by a vertical 5 toward the target: with y 1.5 and target 2,
				// speed becomes (0, 5, 0).
				if( Mathf.Abs( tgt_pos.y - pos.y ) < climb_gap ){
					
					// 目的セルのレベルにする
					m_now_height_level = m_next_cell.m_height_level;
					
					// ちょっとだけ高くしておく
					pos.y = tgt_pos.y + 0.2f;
					
					// 高さの強制移動
					m_owner.SetForcePosition( pos );
					
				}else{
					
					// スピードをリセット
					m_speed = Vector3.zero;
					const float climb_speed = 5.0f;
					m_speed.y = Mathf.Sign( tgt_pos.y - pos.y ) * climb_speed;
				}

				m_is_climb = true;
			}
		}
	}

	
	void SmoothMove()
	{
		// Unlike ExecHosei, the easing here is scaled by frame time: each call closes
		// MOVE_Y_SPEED_RATE times the frame time of the height gap to the current cell's center.
		if( m_owner.m_ship_pl_idx != -1 && m_owner.m_ship_idx != -1 && m_now_cell_idx != -1 ){
			
			// 船のセルの目的地の高さを求める
			Vector3 tgt_pos = m_owner.GetShipCellCenterPosition( m_owner.m_ship_pl_idx, m_owner.m_ship_idx, m_now_cell_idx );
			
			// 自らの位置を求める
			Vector3 pos = m_owner.GetPosition();
			
			// 距離
			pos.y += ( tgt_pos.y - pos.y ) * BtlDef.MOVE_Y_SPEED_RATE * m_owner.GetFrameTime();
			
			// 高さの強制移動
			m_owner.SetForcePosition( pos );
		}
	}

	/// <summary>
	/// Resolves one destination in priority order: chain-win, mid point, reserve point, owner's
	/// target object, base point, return point, and finally a freshly computed return point.
	/// tgt_point is reset first, so any field a branch does not set keeps its Init value, for
	/// example the radius in the base and return branches.
	/// </summary>
	public void SetTarget( ref MovePoint tgt_point, ref Vector3 tgt_pos )
	{
		tgt_point.Init();

		DeadInitMovePointShip( ref m_mid_move_point );
		DeadInitMovePointShip( ref m_reserve_point );
		DeadInitMovePointShip( ref m_return_point );
		DeadInitShipCell( ref m_def_base_point );
		
		if( m_move_chain_win ){

			// 連撃勝ち時移動
			tgt_point.m_ship_pl_idx = -1;
			tgt_point.m_ship_idx = -1;
			tgt_point.m_cell_idx = -1;
			tgt_point.m_radius = 2.0f;
			tgt_point.m_tgt_obj = null;
			// With x at 10000 and radius 2 the point is never reached, so chain-win movement keeps
			// going.
			tgt_pos = Vector3.zero;
			
			// 勝ちモーションに移行し、連続カメラモードでは、
			// 移動距離が遠いのでその前に移動を完了して、待機モードしてもらう
			tgt_pos.x = 10000;

		}else if( m_mid_move_point.IsValidShipCell() ){


			// 中間地点
			// 目的船セルがあるか
			tgt_point.m_ship_pl_idx = m_mid_move_point.m_ship_pl_idx;
			tgt_point.m_ship_idx = m_mid_move_point.m_ship_idx;
			tgt_point.m_cell_idx = m_mid_move_point.m_cell_idx;
			tgt_point.m_radius = m_mid_move_point.m_radius;
			tgt_point.m_tgt_obj = null;

			// 目的ポイント
			tgt_pos = m_owner.GetShipCellCenterPosition( tgt_point.m_ship_pl_idx, tgt_point.m_ship_idx, tgt_point.m_cell_idx );
			
			
		}else if( m_reserve_point.IsValid() ){

			// 移動できない（砲撃不可）状態、または対象に近づける状態の時は
			// ターゲットロストしている可能性もあるので、まずは目の前の対象から移動させる
			// 目的船セルがあるか
			tgt_point.m_ship_pl_idx = m_reserve_point.m_ship_pl_idx;
			tgt_point.m_ship_idx = m_reserve_point.m_ship_idx;
			tgt_point.m_cell_idx = m_reserve_point.m_cell_idx;
			tgt_point.m_radius = m_reserve_point.m_radius;
			tgt_point.m_tgt_obj = m_reserve_point.m_tgt_obj;
			
			// 目的ポイント
			tgt_pos = m_owner.GetShipCellCenterPosition( tgt_point.m_ship_pl_idx, tgt_point.m_ship_idx, tgt_point.m_cell_idx );
			
			// Only this branch copies the mast flag into the target point.
			tgt_point.m_mast = m_reserve_point.m_mast;
			

		}else if( m_owner.m_tgt_object != null ){ // 目標地点れべる

			// For an object target the radius comes from the object. For a flying hero, that
			// hero's ship and cell are replaced by the highest cell beneath it, or by -1 if none
			// is found.
			tgt_point.m_ship_pl_idx = m_owner.m_tgt_object.m_ship_pl_idx;
			tgt_point.m_ship_idx = m_owner.m_tgt_object.m_ship_idx;
			tgt_point.m_radius = m_owner.m_tgt_object.GetRadius();
			tgt_point.m_tgt_obj = m_owner.m_tgt_object;
			tgt_point.m_cell_idx = -1;

			// 目的ポイント
			tgt_pos = m_owner.m_tgt_object.GetPosition();
			
			if( tgt_point.m_tgt_obj != null ){
				// 飛行系の場合は、乗船パスになるように乗り物探し
				CharaHero tgt_hero = tgt_point.m_tgt_obj as CharaHero;
				if( tgt_hero != null && tgt_hero.m_cl_unit_type_data.unit_type == UNIT_TYPE.FLY ){
					
					// 探す
					float tgt_y;
					tgt_hero.m_move_controller.CalcMyFootCellInfo( out tgt_point.m_ship_pl_idx, out tgt_point.m_ship_idx, out tgt_point.m_cell_idx, out tgt_y );
				}
			}

			// When a ship is known, the cell is recomputed from the target's position, replacing
			// any foot cell found above.
			if( ( tgt_point.m_ship_pl_idx != -1 && tgt_point.m_ship_idx != -1 ) ){
				// 自分の位置を加味して探す。
				tgt_point.m_cell_idx = m_owner.GetShipCellIdx( tgt_point.m_ship_pl_idx, tgt_point.m_ship_idx, tgt_pos );
			}
		
		}else if( m_def_base_point.IsValid() ){
			
			// 帰還処理
			
			// 目的船セルがあるか
			tgt_point.m_ship_pl_idx = m_def_base_point.m_ship_pl_idx;
			tgt_point.m_ship_idx = m_def_base_point.m_ship_idx;
			tgt_point.m_cell_idx = m_def_base_point.m_cell_idx;
			
			// 目的ポイント
			tgt_pos = m_owner.GetShipCellCenterPosition( m_def_base_point.m_ship_pl_idx, m_def_base_point.m_ship_idx, m_def_base_point.m_cell_idx );
			
			// 目的オブジェクトはセルを目指していない
			tgt_point.m_tgt_obj = null;

		}else if( m_return_point.IsValid() ){


			tgt_point.m_ship_pl_idx = m_return_point.m_ship_pl_idx;
			tgt_point.m_ship_idx = m_return_point.m_ship_idx;
			tgt_point.m_cell_idx = m_return_point.m_cell_idx;
			
			// 目的ポイント
			tgt_pos = m_owner.GetShipCellCenterPosition( m_return_point.m_ship_pl_idx, m_return_point.m_ship_idx, m_return_point.m_cell_idx );
			
			// 目的オブジェクトはセルを目指していない
			tgt_point.m_tgt_obj = null;


		}else{

			// 向かうべき自船なり母船を探す
			if( m_owner.GetMyAD() == AD_TYPE.DEFENSE ){
				
				// 防御側
				CalcBackShip( ref m_return_point );
				
			}else if( m_owner.IsCannoneer() ){
				
				// 大砲
				CalcBackShipCannoneer( ref m_return_point );
			}
			
			// 帰還ポイントが見つかっていれば
			if( m_return_point.IsValid() ){


				tgt_point.m_ship_pl_idx = m_return_point.m_ship_pl_idx;
				tgt_point.m_ship_idx = m_return_point.m_ship_idx;
				tgt_point.m_cell_idx = m_return_point.m_cell_idx;
				
				// 目的ポイント
				tgt_pos = m_owner.GetShipCellCenterPosition( m_return_point.m_ship_pl_idx, m_return_point.m_ship_idx, m_return_point.m_cell_idx );

				// 目的オブジェクトはセルを目指していない
				tgt_point.m_tgt_obj = null;

			}else{

				// そのまま動かない
				tgt_pos = m_owner.GetPosition();
				// Radius -1 together with the owner's own position marks "stay where you are".
				tgt_point.m_radius = -1.0f;
				tgt_point.m_ship_pl_idx = -1;
				tgt_point.m_ship_idx = -1;
				tgt_point.m_cell_idx = -1;
				tgt_point.m_tgt_obj = null;
			}
		}
	}

	// 帰る船を算出する
	public void CalcBackShip( ref MovePoint return_point )
	{
		// 自船あるか
		Ship owner_ship = BtlMain.GetBtlMain().GetMotherShip( m_owner.m_pl_idx ); 
		
		// The return type comes from the unit data and depends on which ship survives: own ship
		// first, then mother ship, otherwise the both-dead type.
		if( !m_owner.CheckShipDead( m_owner.m_pl_idx, m_owner.m_my_ship_idx ) ){
			// 自船が生きていれば
			SetBackShipType( ref return_point, m_owner.m_cl_unit_type_data.return_type_my_ship_ok );
			
		}else if( !m_owner.CheckShipDead( owner_ship.m_pl_idx, owner_ship.m_index ) ){
			// 母艦が生きていれば
			SetBackShipType( ref return_point, m_owner.m_cl_unit_type_data.return_type_owner_ship_ok );
			
		}else{
			
			// 両方死んでいれば
			SetBackShipType( ref return_point, m_owner.m_cl_unit_type_data.return_type_both_ship_ng );
		}
	}

	/// <summary>
	/// The point is filled only when both the own ship and the base object are alive; otherwise
	/// return_point is left as it was passed in.
	/// </summary>
	public void CalcBackShipCannoneer( ref MovePoint return_point )
	{
		// 自船あるか
		if( !m_owner.CheckShipDead( m_owner.m_pl_idx, m_owner.m_my_ship_idx ) ){

			// 大砲が生きていれば
			BtlObject block_obj = m_owner.GetMyShipBaseObject();
			if( block_obj != null && block_obj.IsLive() ){
			
				// 大砲が生きていれば
				SetBackShipType( ref return_point, m_owner.m_cl_unit_type_data.return_type_my_ship_ok );
			}
		}
	}

	/// <summary>
	/// The point is always reset first. MY_SHIP copies the base point, MOTHER_SHIP and NEAREST_SHIP
	/// take the landing cell nearest the character, and WAIT or no nearby ship leaves the reset
	/// point.
	/// </summary>
	public void SetBackShipType( ref MovePoint return_point, RETURN_SHIP_TYPE type )
	{
		Ship owner_ship = BtlMain.GetBtlMain().GetMotherShip( m_owner.m_pl_idx );
		Vector3 pos = m_owner.GetPosition();
		return_point.Init();
		
		switch( type )
		{
		case RETURN_SHIP_TYPE.MY_SHIP:
			// 自船が生きていれば
			return_point.m_ship_pl_idx = m_def_base_point.m_ship_pl_idx;
			return_point.m_ship_idx = m_def_base_point.m_ship_idx;
			return_point.m_cell_idx = m_def_base_point.m_cell_idx;
			break;
			
		case RETURN_SHIP_TYPE.MOTHER_SHIP:
			// 母艦が生きていれば
			return_point.m_ship_pl_idx = owner_ship.m_pl_idx;
			return_point.m_ship_idx = owner_ship.m_index;
			return_point.m_cell_idx = m_owner.GetNearestLandingCellIndex( return_point.m_ship_pl_idx, return_point.m_ship_idx, pos );
			break;
			
		case RETURN_SHIP_TYPE.NEAREST_SHIP:
			// 近い場所の味方の船
			Ship ship = m_owner.m_my_player.GetNearestShip( pos );
			if( ship != null ){
				return_point.m_ship_pl_idx = ship.m_pl_idx;
				return_point.m_ship_idx = ship.m_index;
				return_point.m_cell_idx = m_owner.GetNearestLandingCellIndex( return_point.m_ship_pl_idx, return_point.m_ship_idx, pos );
			}
			break;
			
		case RETURN_SHIP_TYPE.WAIT:
			// 自船があるのに股下死していた場合は待機
			break;
		}
	}
	
	// 強制的に移動
	public void SetForceMovePoint( RETURN_SHIP_TYPE type )
	{
		// The reserve point is cleared on every call. For MY_SHIP and MOTHER_SHIP it is refilled
		// only if that ship lives or the battle is in INIT mode; any other type leaves it cleared.
		m_reserve_point.Init();

		switch( type )
		{
		case RETURN_SHIP_TYPE.MY_SHIP:
			// 自船が生きていれば
			if( !m_owner.CheckShipDead( m_owner.m_pl_idx, m_owner.m_my_ship_idx ) ||
				BtlMain.GetBtlMain().m_mode == BATTLE_MODE.INIT ){

				SetBackShipType( ref m_owner.m_move_controller.m_reserve_point, type );
				m_reserve_point.m_tgt_ok = true;
			}

			break;
			
		case RETURN_SHIP_TYPE.MOTHER_SHIP:
			// 母艦が生きていれば

			{
				Ship owner_ship = BtlMain.GetBtlMain().GetMotherShip( m_owner.m_pl_idx );
				if( !m_owner.CheckShipDead( owner_ship.m_pl_idx, owner_ship.m_index ) ||
					BtlMain.GetBtlMain().m_mode == BATTLE_MODE.INIT ){
					SetBackShipType( ref m_reserve_point, type );
					m_reserve_point.m_tgt_ok = true;
				}
			}

			break;
			
		case RETURN_SHIP_TYPE.NEAREST_SHIP:
			// 近い場所の味方の船
			SetBackShipType( ref m_reserve_point, type );
			m_reserve_point.m_tgt_ok = true;
			break;
		}
	}
	
	// 目的の位置に移動する：XZ
	public bool CalcTargetMoveXZ( Vector3 tgt_pos, float arrival_range, float speed )
	{
		Vector3 pos = m_owner.GetPosition();
		Vector3 vec = tgt_pos - pos;
		vec.y = 0.0f;
		float sqr_dist = vec.sqrMagnitude;
		
		// 方向ベクトル
		float vec_x = tgt_pos.x - pos.x;
		float vec_z = tgt_pos.z - pos.z;
		float atan = BtlFunc.BtlATan2( vec_x, vec_z );
		float deg = BtlFunc.RADtoDEG(atan);

		m_owner.transform.rotation = Quaternion.Euler( 0.0f, deg, 0.0f );

		// 攻撃よりも近付いていなければ攻撃
		if( sqr_dist > arrival_range * arrival_range ){
			
			// 移動
			Vector3 normalize_v = Vector3.Normalize( vec );
			m_speed.x += normalize_v.x * speed;
			m_speed.z += normalize_v.z * speed;

			return false;
			
		}else{
			
			// 移動しない
			return true;
		}
	}
	
	// 目的の位置に移動する
	public bool CalcTargetMove( Vector3 tgt_pos, float arrival_range, float speed, bool force_move )
	{
		Vector3 pos = m_owner.GetPosition();
		Vector3 vec = tgt_pos - pos;
		vec.y = 0.0f;
		float sqr_dist = vec.sqrMagnitude;
		
		// 方向ベクトル
		float vec_x = tgt_pos.x - pos.x;
		float vec_z = tgt_pos.z - pos.z;
		float atan = BtlFunc.BtlATan2( vec_x, vec_z );
		float deg = BtlFunc.RADtoDEG(atan);
		
		// 攻撃よりも近付いていなければ攻撃
		if( sqr_dist > arrival_range * arrival_range || force_move ){
			
			// 移動
			Vector3 normalize_v = Vector3.Normalize( vec );
			m_speed.x += normalize_v.x * speed;
			m_speed.z += normalize_v.z * speed;
			
			// 攻撃しない
			
			m_owner.SetRotY( deg );
			
			return false;
			
		}else{
			
			return true;
		}
	}
	
	// 母艦を目指します
	public virtual void StartGoUpMast()
	{
		// From this point ExecMove and ExecModelMove take their mast branches, because mast_state
		// is no longer NONE.
		m_owner.m_obj_mast_data.mast_state = MAST_STATE.GO_UP;
			
		// チケットは無効値に
		m_owner.m_obj_mast_data.numbered_ticket = -1;

		m_air = false;
	}

	
	// 飛行系：ヒットしたら空中判定を消す。
	public virtual void HitShip()
	{
		// 空中から海上に
		m_speed *= BtlDef.JUMP_LANDING_SPEED_RATE;
		// Landing keeps the horizontal speed scaled by JUMP_LANDING_SPEED_RATE and drops all
		// vertical speed.
		m_speed.y = 0.0f;

		// The owner's ship indices must already name the landed ship and the position must lie
		// over a cell, because m_now_cell is read below for its height level.
		m_now_cell_idx = m_owner.GetShipCellIdx( m_owner.m_ship_pl_idx, m_owner.m_ship_idx, m_owner.GetPosition() );
		m_next_cell_idx = -1;
		m_old_cell_idx = -1;

		m_now_cell = m_owner.GetShipCell( m_owner.m_ship_pl_idx, m_owner.m_ship_idx, m_now_cell_idx );
		m_next_cell = null;
		m_old_cell = null;

		// 甲板の何処かに着陸する。
		Vector3 pos = m_owner.GetShipCellCenterPosition( m_owner.m_ship_pl_idx, m_owner.m_ship_idx, m_now_cell_idx );
		Vector3 pos_old = m_owner.GetPosition();
		pos_old.y = pos.y;
		SetPosition( pos_old, true );
		m_now_height_level = m_now_cell.m_height_level;

		// Setting the timer to 0 makes the move point be worked out again.
		m_move_point.m_calc_timer = 0.0f;	// 移動ポイントの再判定

		m_air = false;
		m_is_climb = false;
		
		Ship ship = m_owner.GetBtlPlayer( m_owner.m_ship_pl_idx ).m_ship[m_owner.m_ship_idx];
		// Shakes the ship at the landing spot with the unit's yure_pow.
		ship.SetVeloShakePosPow( pos_old, m_owner.m_cl_unit_type_data.yure_pow );
	}

	// 攻撃経路キャンセル
	public virtual void CancelPathRequest()
	{
		// 無反応
	}
	
	// 現状の経路はリセットされる
	public virtual void ResetPath()
	{
		// 無反応
	}
	
	// 今居るセルから次のセルへ変更
	public virtual void ChangeCell(int old_cell_idx, int new_cell_idx)
	{
		// 無反応
	}

	// 経路探索タイム消去
	public virtual void ClearPathTime()
	{
		// なにしない
	}
	
	// 経路決定
	public virtual void SetMovePath()
	{
		// 無反応
	}
	
	// 次の移動位置が確定しているか
	public virtual bool IsNextPoint()
	{
		// なにもしない
		return false;
	}

	// 目的位置算出：乗り込む前の探索処理。
	public bool CalcMyFootCellInfo( out int found_pl_idx, out int found_ship_idx, out int found_cell_idx, out float tgt_y )
	{
		// Scans every player's live, spawned ships that pass CheckPathOKShip, or all of them for
		// flyers, and keeps the highest cell center under the character. tgt_y starts at 0, so
		// cells at or below 0 are never chosen: cells at heights 3 and 5 give 5.
		bool ret = false;

		found_pl_idx = -1;
		found_ship_idx = -1;
		found_cell_idx = -1;
		tgt_y = 0.0f;
		
		for( int player_idx=0; player_idx<BtlDef.PLAYER_MAX; player_idx++ ){
			
			
			BtlPlayer p = m_owner.GetBtlPlayer( player_idx );
			
			// 生存船チェック
			for( int j=0; j<p.m_ship.Length; j++ ) {
				Ship ship = p.m_ship[j];
				
				// 生きていて、出現している船のみ処理
				if( ship.IsLive() && ship.IsSpawned() ){
					
					// 通路が通っている船か（飛行キャラはパス不要になっているため、飛行キャラは通る判定を何もしなくても行われる）
					if( ship.CheckPathOKShip( m_owner ) || m_owner.m_cl_unit_type_data.unit_type == UNIT_TYPE.FLY ){
						
						// 自分の足元セルを取得
						int cell_idx = m_owner.GetShipCellIdx( player_idx, j, m_owner.GetPosition() );
						
						if( cell_idx != -1 ){
							// 取得
							Vector3 cell_pos = m_owner.GetShipCellCenterPosition( player_idx, j, cell_idx );
							
							if( tgt_y < cell_pos.y ){
								tgt_y = cell_pos.y;
								
								ret = true;
								
								found_pl_idx = player_idx;
								found_ship_idx = j;
								found_cell_idx = cell_idx;
							}
						}
					}
				}
			}
		}

		return ret;
	}
	
	// 母艦or自艦の移動制限
	public Ship GetShip( int ship_pl_idx, int ship_idx )
	{
		// 制限なし
		if( ship_pl_idx == -1 || ship_idx == -1 ){
			// Returns null when either index is -1, otherwise that player's ship at the given
			// index.
			return null;
		}
		
		return m_owner.GetBtlPlayer( ship_pl_idx ).m_ship[ship_idx];
	}

	// ターゲット見つけた
	public void FoundTarget()
	{
		// 固定キャラの場合はデフェンスレンジを消しておく
		if( m_owner.m_cl_unit_type_data.def_range_type == DEF_RANGE_TYPE.MY_SHIP_ONLY ){
			// Turned on only for units whose defense range type is MY_SHIP_ONLY; nothing here
			// turns it back off except Init.
			m_def_range_off = true;
		}
	}
	
	// 海に突入した
	public virtual void HitOcean()
	{
		// Entering the ocean drops all cell tracking and sets the height level to -1, so climbing
		// starts over after the next landing.
		m_air = false;
		SetOcean( true );
		
		m_speed.y = 0.0f;
		
		m_now_cell = null;
		m_next_cell = null;
		m_old_cell = null;
		m_now_cell_idx = -1;
		m_next_cell_idx = -1;
		m_old_cell_idx = -1;
		m_now_height_level = -1;
		m_is_climb = false;
	}
	
	// 龍の塔攻撃可能かどうか
	public virtual bool IsMastAttackOK()
	{
		return false;
	}

	// 船に乗り込んでいる状態で死んだ場合処理
	public void CheckBoardingShipDead()
	{
		// 死んでいて、砦上り降り中でない場合

		// 木っ端微塵になったり、リスポーンしても、船上にいる扱いになるか、着陸地点で生き続けることになるので
		// 落下していないうちに船に乗れなかった場合も強制的に飛行扱いにさせる。
		if( m_owner.CheckShipDead( m_owner.m_ship_pl_idx, m_owner.m_ship_idx ) && !IsBordingFort() ){
			// Forts are exempt; on any other dead ship the character becomes airborne and loses
			// its ship, so the next air collision can land it elsewhere or in the ocean.
			m_air = true;

			// 船上にいるのを打ち切る
			m_owner.m_ship_pl_idx = -1;
			m_owner.m_ship_idx = -1;
		}
	}

	// ターゲット位置
	public Vector3 GetTargetPos()
	{
		// Falls back from the reserve point to the owner's target object and then to its own
		// position. A valid reserve point without a ship cell is expected to carry a target
		// object.
		Vector3 ret = m_owner.GetPosition();

		if( m_reserve_point.IsValid() ){
			if( m_reserve_point.IsValidShipCell() ){
				ret = m_owner.GetShipCellCenterPosition( m_reserve_point.m_ship_pl_idx, m_reserve_point.m_ship_idx, m_reserve_point.m_cell_idx );
			}else{
				ret = m_reserve_point.m_tgt_obj.GetPosition();
			}
		}else if( m_owner.m_tgt_object != null ){
			ret = m_owner.m_tgt_object.GetPosition();
		}
		
		return ret;
	}
	
	// ターゲット半径
	public float GetTargetRadius()
	{
		// A reserve ship cell uses ARRIVAL_DISTANCE; a target object uses its own radius; with
		// neither the result is 0.
		float ret = 0.0f;
		
		if( m_reserve_point.IsValid() ){
			if( m_reserve_point.IsValidShipCell() ){
				ret = BtlDef.ARRIVAL_DISTANCE;
			}else{
				ret = m_reserve_point.m_tgt_obj.GetRadius();
			}
		}else if( m_owner.m_tgt_object != null ){
			ret = m_owner.m_tgt_object.GetRadius();
		}
		
		return ret;
	}

	// 目的地点を設定
	public void SetTargetPoint( int pl_idx, int ship_idx, Vector3 tgt_pos, bool mast )
	{
		// Ignored in mast state. Clearing the owner's target object ensures SetTarget keeps using
		// this reserve point. The cell is the one nearest tgt_pos, weighed against the character's
		// position.
		if( m_owner.m_obj_mast_data.mast_state == MAST_STATE.NONE ){
			
			// 船の通常ターゲット情報はここで消す
			m_owner.m_tgt_object = null;
			
			m_reserve_point.Init();
			
			// 予約追加
			m_reserve_point.m_ship_pl_idx = pl_idx;
			m_reserve_point.m_ship_idx = ship_idx;
			if( pl_idx != -1 && ship_idx != -1 ){
				m_reserve_point.m_cell_idx = m_owner.GetNearestNeighborCellIndex( m_reserve_point.m_ship_pl_idx, m_reserve_point.m_ship_idx, tgt_pos, m_owner.GetPosition(), BtlDef.NEAREST_NEIGHBOR_SIZE );
			}else{
				m_reserve_point.m_cell_idx = -1;
			}
			m_reserve_point.m_mast = mast;
		}
	}

	// 移動範囲制限
	public void MoveLimit()
	{
		// Soft bounds: x in [-80, 280] and z in [-80, 80]; outside them, 10% of the overshoot is
		// removed per call, so x 300 becomes 298. SetPosition is called even when nothing changed.
		Vector3 pos = m_owner.GetPosition();

		// 現在島
		float move_limit_top = 280.0f;
		float move_limit_bottom = -80.0f;
		float move_limit_right = 80.0f;
		float move_limit_left = -80.0f;
		
		const float move_speed = 0.1f;

		// 横
		if( pos.x > move_limit_top ){
			pos.x += ( move_limit_top - pos.x ) * move_speed;
		}else if( pos.x < move_limit_bottom ){
			pos.x += ( move_limit_bottom - pos.x ) * move_speed;
		}
		
		// 前後
		if( pos.z > move_limit_right ){
			pos.z += ( move_limit_right - pos.z ) * move_speed;
		}else if( pos.z < move_limit_left ){
			pos.z += ( move_limit_left - pos.z ) * move_speed;
		}

		SetPosition( pos, false );
	}

	/// <summary>
	/// The flag is true when called from movement and ExecHosei, and false from MoveLimit.
	/// </summary>
	public abstract void SetPosition( Vector3 pos, bool jihatu );

	/// <summary>
	/// The ExecMove_* methods are the per-state steering handlers that Exec dispatches to; they are
	/// expected to change m_speed, for example through CalcTargetMove.
	/// </summary>
	public abstract void ExecMove_AiStop_Ship();

	public abstract void ExecMove_AiStop_Ocean();

	public abstract void ExecMove_AiStop_Air();

	public abstract void ExecMove_Attack_Ocean();

	public abstract void ExecMove_Attack_Air();

	public abstract void ExecMove_Attack_Ship();

	public abstract void ExecMove_Attack_Cannoneer();

	public abstract void ExecMove_Defense_Ocean();

	public abstract void ExecMove_Defense_Air();

	public abstract void ExecMove_Defense_MyShip();

	public abstract void ExecMove_Attack_Mast();

	public abstract void ExecMove_Defense_Mast();

	public abstract void ExecMove_Defense_Cannoneer();

	public abstract void ExecMove_Ocean_ChainWin();

	public abstract void ExecMove_Etc_ChainWin();
}
