/*
 * Movement for flying units: most attack, defense and mast states route into ExecMove_Fly, while
 * the idle states only set the IDLE motion. ExecMove_Fly first steers toward a reserved point or
 * the current target through the inherited CalcTargetMove. It then adjusts height on its own:
 * toward the target's height when the target has a mast state, otherwise toward a height taken
 * from the ship cell below or from the ocean surface. Every position write goes through
 * SetPosition, which forces the position and then runs MoveCollision. Ship and ocean hits, and
 * SetFight, reparent or reset the unit so it stays airborne.
 */
using UnityEngine;

[System.Serializable]
public class CharaMoveControllerFly : CharaMoveController {
	public CharaMoveControllerFly() {
	}

	public override void Load( CharaBase owner ) {
		base.Load( owner );
	}

	// 初期化
	public override void Init() {
		base.Init();
	}

	// 待機時の移動行動

	public override void ExecMove_AiStop_Ship() {                           // 海賊船にへばり付く
		CheckBoardingShipDead();
		m_owner.SetNextMotion( BTL_MOTION.IDLE );
	}
	public override void ExecMove_AiStop_Ocean() {                          // 海上待機
		m_owner.SetNextMotion( BTL_MOTION.IDLE );
	}
	public override void ExecMove_AiStop_Air() {                            // 空中待機
		m_owner.SetNextMotion( BTL_MOTION.IDLE );
	}

	// 攻撃時の移動行動
	public override void ExecMove_Attack_Ocean() {
		ExecMove_Fly();
	}
	public override void ExecMove_Attack_Air() {
		ExecMove_Fly();
	}
	public override void ExecMove_Attack_Ship() {
		ExecMove_Fly();
	}
	public override void ExecMove_Attack_Cannoneer() {                      // 大砲担ぎ
	}

	// 防御時の移動行動
	public override void ExecMove_Defense_Air() {
		ExecMove_Fly();
	}
	public override void ExecMove_Defense_MyShip() {
		ExecMove_Fly();
	}
	public override void ExecMove_Defense_Ocean() {
		ExecMove_Fly();
	}

	// 帆を攻撃しているとき
	public override void ExecMove_Attack_Mast() {
		ExecMove_Fly();
	}

	// 帆を守っているとき
	public override void ExecMove_Defense_Mast() {
		ExecMove_Fly();
	}

	// 大砲担いでいるときの防御時の移動行動
	public override void ExecMove_Defense_Cannoneer() {                     // 大砲担ぎ
	}

	// 海の移動時の移動行動
	// 連鎖戦闘勝利
	public override void ExecMove_Ocean_ChainWin() {
		// 海上の目的地
		Vector3 	tgt_pos = Vector3.zero;
		// The destination is a fixed point far along +x, so the unit keeps moving with the WALK
		// motion until CalcTargetMove reports arrival.
		tgt_pos.x 			= 10000.0f;

		float		target_radius	= GetTargetRadius();

		float		speed		= m_owner.GetMoveSpeed();
		float		next_radius	= m_owner.GetAttackRange();

		// ベクトル補間して移動します。
		bool		far			= ( m_owner.CheckAttackRange( m_owner.GetPosition(), tgt_pos, target_radius ) == false );
		if ( CalcTargetMove( tgt_pos, next_radius, speed, far ) ) {
			// 到着
		}
		else {
			m_owner.SetNextMotion( BTL_MOTION.WALK );
		}
	}
	// 連鎖戦闘勝利
	public override void ExecMove_Etc_ChainWin() {
		ExecMove_Ocean_ChainWin();
	}

	// ターゲットへ移動しているか？
	private bool IsTargetMove() {
		bool target_move = false;
		// Either a valid reserved point or a target object makes the unit steer; with neither,
		// only the height adjustment below runs.
		if ( m_reserve_point.IsValid() )				target_move = true;			// 予約ポイントがある場合のみ
		else if ( m_owner.m_tgt_object != null )		target_move = true;			// ターゲットが存在する場合は、通常移動を行う
		return target_move;
	}

	// 帆を破壊に向かっているか？
	private bool IsMastMove() {
		if ( m_owner.m_tgt_object != null
			&& m_owner.m_tgt_object.m_obj_mast_data.mast_state != MAST_STATE.NONE )
		{
			return true;
		}
		return false;
	}

	// 空ユニットの移動
	private void ExecMove_Fly() {
		// 目的地
		bool	target_move = IsTargetMove();
		if ( target_move ) {
			Vector3		tgt_pos			= GetTargetPos();
			float		target_radius	= GetTargetRadius();

			float		speed			= m_owner.GetMoveSpeed();
			float		next_radius		= m_owner.GetAttackRange();

			// When the reserved point is flagged m_tgt_ok, the stop radius shrinks from the attack
			// range to 0.5, so the unit flies almost onto the point.
			if ( m_reserve_point.m_tgt_ok == true ) next_radius = 0.5f;

			// ベクトル補間して移動します。
			bool		far				= ( m_owner.CheckAttackRange( m_owner.GetPosition(), tgt_pos, target_radius ) == false );
			if ( CalcTargetMove( tgt_pos, next_radius, speed, far ) ) {
				// 到着
				if ( m_reserve_point.IsValid() ) {
					// Arriving at a reserved point clears it and zeroes the target recalc timer.
					m_reserve_point.Init();
					m_owner.m_tgt_recalc_timer = 0.0f;
				}
				m_owner.SetNextMotion( BTL_MOTION.IDLE );
			}
			else {
				m_owner.SetNextMotion( BTL_MOTION.WALK );
			}
		}

		// 帆が攻撃可能なら

		bool	mast_move		= IsMastMove();
		// Height is adjusted on every call, even when no horizontal move happened above.
		if ( mast_move ) {
			ExecMove_Fly_Mast();
		}
		else {
			ExecMove_Fly_Normal();
		}
	}

	private void ExecMove_Fly_Mast() {
		// 帆へ向かう場合は、単純に上下移動させる

		float		tgt_pos_y	=  m_owner.m_tgt_object.GetPosition().y + m_owner.m_cl_unit_type_data.offset_y;
		Vector3		myPosition	=  m_owner.GetPosition();
		// The vertical step is a fraction of the remaining gap, capped at move speed times
		// MAST_MOVE_SPEED_RATE, so the unit eases toward the mast target's height plus its own
		// offset.
		float		y_brend		= ( tgt_pos_y - myPosition.y ) * BtlDef.FLY_Y_SPEED_RATE;
		float		limit		=  m_owner.GetMoveSpeed() * BtlDef.MAST_MOVE_SPEED_RATE;
		y_brend					=  BtlFunc.Clampf( y_brend, -limit, limit );

		myPosition.y			+= y_brend;

		SetPosition( myPosition, true );
	}

	private void ExecMove_Fly_Normal() {
		bool	on_ship					= false;
		int		my_pl					= -1;
		int		my_ship					=  0;
		int		cell					= -1;
		float	y						=  0;

		// 自分の足元の船、海の上判定を取得する

		on_ship					= CalcMyFootCellInfo( out my_pl, out my_ship, out cell, out y );

		if ( on_ship ) {
			// The bow-side check runs only over the opposing player's ship. If the next cell's
			// center is higher, its height is used so the unit does not dip below that deck.
			int		tgt_pl				= BtlFunc.GetOppositePlIdx( m_owner.m_pl_idx );
			if ( my_pl == tgt_pl ) {
				// 船に乗ってる場合、船の船首側のセルの方が高い場合は、船首側のセルを敵船の最大高さと仮定する
				int next_cell			= m_owner.CalcNextCell( my_pl, my_ship, cell );
				if ( next_cell != -1 ) {
					Vector3	next_pos	= m_owner.GetShipCellCenterPosition( my_pl, my_ship, next_cell );
					if ( next_pos.y > y ) {
						cell			= next_cell;
						y				= next_pos.y;
					}
				}
			}
			y						+= GetFlyOffsetY( 0 );

			ShipBase	local_ship	= BtlMain.GetBtlMain().m_player[ my_pl ].m_ship[ my_ship ];
			// Height is corrected only when the grid reports the cell as ship; otherwise this
			// frame leaves y alone.
			if ( local_ship.Grid.IsShip( cell ) ) {
				SetTargetYLerp( y );
			}
		}
		else {
			// ちゃんとした補正を行う
			y						= BtlMain.GetBtlMain().GetOceanHeight() + BtlDef.DOWN_OCEAN_HEIGHT;
			y						+= GetFlyOffsetY( 1 );

			SetTargetYLerp( y );
		}
	}

	// Y軸を上下に動かす
	private float GetFlyOffsetY( int ocean ) {
		float	offset_y				= m_owner.m_cl_unit_type_data.offset_y;

		// FLY_HEIGHT_DOWN applies only when its time slot is exactly 1.0. Then its rate is added,
		// and the ocean height is added once more when ocean is 1. Example: offset 3, rate -1,
		// ocean height 2 gives 2 over a ship and 4 over water.
		if ( m_owner.m_st_change_time[ (int)STATUS_CHANGE_TYPE.FLY_HEIGHT_DOWN ] == 1.0f ) {
			float base_height       = BtlMain.GetBtlMain().GetOceanHeight();
			offset_y                = offset_y + m_owner.m_st_change_rate[ (int)STATUS_CHANGE_TYPE.FLY_HEIGHT_DOWN ] + ocean * base_height;
		}

		return offset_y;
	}

	// Y軸を補正する
	private void SetTargetYLerp( float tgt_y ) {
		Vector3		myPosition			= m_owner.GetPosition();
		float		y_brend				= ( tgt_y - myPosition.y ) * BtlDef.FLY_Y_SPEED_RATE;
		// The step is clamped to half the move speed. For example, at speed 4 the unit moves at
		// most 2 per call, whatever the gap.
		float		limit				=  m_owner.GetMoveSpeed() * 0.5f;
		y_brend							= BtlFunc.Clampf( y_brend, -limit, limit );

		myPosition.y					+= y_brend;

		SetPosition( myPosition, true );
	}

	// 空中に滞在
	public void SetParentWorld() {				// Update系じゃないとダメ
		// Clearing both ship indices to -1 and parenting to the battle world detaches the unit
		// from any ship it was on.
		m_owner.m_ship_pl_idx			= -1;
		m_owner.m_ship_idx				= -1;
		m_owner.transform.parent		= BtlMain.GetBtlMain().m_btl_world.transform;
	}
	public override void SetPosition( Vector3 pos, bool jihatu ) {
		// The jihatu flag is ignored here; the position is forced, then collision is re-run.
		m_owner.SetForcePosition( pos );
		MoveCollision();
	}
	public override float GetGravity() {
		return BtlDef.GRAVITY;
	}
	public override void SetFight() {
		SetParentWorld();
		SetOcean( false );
	}
	public override void HitOcean() {
		// 海判定
		base.HitOcean();
		SetOcean( false );
	}
	public override bool IsMastAttackOK() {
		return true;
	}
	public override void HitShip() {
		// 船に乗っていたら通常に戻す
		base.HitShip();
		SetParentWorld();
	}
}
