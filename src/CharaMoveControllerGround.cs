/*
 * Drives a ground character's movement each frame by AI state: on ships, on the ocean, in the air
 * and on a ship's mast. Ship states call CalcMovePoint to pick a destination cell, then
 * ExecMove_PathFindingMove, which runs the CharaPathFinding helper and walks cell to cell through
 * MoveTarget. Ocean states use CalcFindingMovePoint, MoveMovePoint and CheckAndJumpShipOn instead.
 * On arrival, ArrivalPoint picks a jump type, speed and landing spot, and SetJumpInfo launches a
 * ballistic jump that detaches the character from its ship. Mast states live in
 * m_owner.m_obj_mast_data, and this class moves them from GO_UP to FIGHT to GO_YARD_POINT to WAIT
 * or FINISH.
 */
using UnityEngine;
using System;


[System.Serializable]
public class CharaMoveControllerGround : CharaMoveController
{
	// キャラ間の経路探索
	public CharaPathFinding m_chara_path_finding;

	/// <summary>
	/// Countdown in frame-time seconds that limits CheckAndJumpShipOn's foot-cell search to once
	/// per BtlDef.FIND_SHIP_ON_TIMER.
	/// </summary>
	public float	m_find_ship_on_timer;
	/// ================================================================ ///
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public CharaMoveControllerGround() : base()
	{
	}
	/// <summary>
	/// ロード
	/// </summary>
	/// <param name="owner"></param>
	public override void Load( CharaBase owner )
	{
		base.Load( owner );

		// The path finder is bound to the same owner as the base controller, so both read and
		// write the same character's ship and cell indices.
		m_chara_path_finding = new CharaPathFinding();
		m_chara_path_finding.Load( owner );
	}
	/// <summary>
	/// 初期化
	/// </summary>
	public override void Init()
	{
		base.Init();

		// Resetting the path finder here drops any path or request left over from an earlier life
		// of the character.
		m_chara_path_finding.Init();

		// Zero means the first ocean frame after Init searches for a ship at once instead of
		// waiting a full interval.
		m_find_ship_on_timer = 0.0f;
	}
	/// <summary>
	/// 移動処理：アイドル時（船）
	/// </summary>
	public override void ExecMove_AiStop_Ship()
	{
		// 乗っている船が壊された場合は降りる
		CheckBoardingShipDead();

		// 行動抑制を
		SetIdleMotion();
	}
	/// <summary>
	/// 移動処理：アイドル時（海上）
	/// </summary>
	public override void ExecMove_AiStop_Ocean()
	{
		// Unlike the ship idle state, no boarding-ship check is needed here, so only the motion is
		// chosen: a swim idle in the ocean, otherwise ground or gunner idle.
		SetIdleMotion();
	}
	/// <summary>
	/// 移動処理：アイドル時（空中）
	/// </summary>
	public override void ExecMove_AiStop_Air()
	{
		// An airborne character gets the same motion choice as at sea; SetIdleMotion decides it
		// from IsOcean, not from the air flag.
		SetIdleMotion();
	}
	/// <summary>
	/// 移動処理：攻撃時（海）
	/// </summary>
	public override void ExecMove_Attack_Ocean()
	{
		// 飛んでいるときは海上に行かない
		if ( !m_air ) {

			// Both the final and the mid move point go through DeadInitMovePointShip before the
			// search below, so the search starts from whatever state that call leaves them in.
			DeadInitMovePointShip( ref m_move_point );
			DeadInitMovePointShip( ref m_mid_move_point );

			// 検索中の移動
			CalcFindingMovePoint( ref m_move_point, ref m_tgt_pos, m_tgt_point );

			// MovePoint が指定されている場合はそこに移動
			MoveMovePoint();

			// 船に乗り移る
			CheckAndJumpShipOn();
		}
	}
	/// <summary>
	/// 移動処理：攻撃時（空中）
	/// </summary>
	public override void ExecMove_Attack_Air()
	{
	}
	/// <summary>
	/// 移動処理：攻撃時（船上）
	/// </summary>
	public override void ExecMove_Attack_Ship()
	{
		// 最終的な目標の船
		BtlFunc.PROFILE_START( "CHARA MOVE SHIP MOVE POINT", BtlFunc.PROFILE_LV_DETAIL ); 
		// This fills m_move_point, m_tgt_pos and m_tgt_point, and the path-finding move below
		// reads m_tgt_pos and m_tgt_point.m_radius, so the order of these two steps matters.
		CalcMovePoint( ref m_move_point, ref m_tgt_pos, ref m_tgt_point );
		BtlFunc.PROFILE_END( BtlFunc.PROFILE_LV_DETAIL ); 

		// Sampled after CalcMovePoint, whose steps read the position but do not move the
		// character.
		Vector3	my_pos = m_owner.GetPosition();
		// 経路探索を使った移動
		BtlFunc.PROFILE_START( "CHARA MOVE SHIP PATH FINDING", BtlFunc.PROFILE_LV_DETAIL ); 
		// Walks toward the point; nothing happens while m_air is set, because
		// ExecMove_PathFindingMove only handles grounded characters.
		ExecMove_PathFindingMove( m_tgt_pos, m_tgt_point.m_radius, my_pos );
		BtlFunc.PROFILE_END( BtlFunc.PROFILE_LV_DETAIL ); 
	}
	/// <summary>
	/// 移動処理：攻撃時（大砲）
	/// </summary>
	public override void ExecMove_Attack_Cannoneer()
	{
		// A cannoneer uses the same ship-bound move as an attacker; the gunner idle motion comes
		// from SetIdleMotion through m_cannoneer_mode.
		ExecMove_Attack_Ship();
	}
	/// <summary>
	/// 移動処理：防衛時（海）
	/// </summary>
	public override void ExecMove_Defense_Ocean()
	{
		// Defense at sea moves exactly as attack at sea, including the ship-boarding jump.
		ExecMove_Attack_Ocean();
	}
	/// <summary>
	/// 移動処理：防衛時（空中）
	/// </summary>
	public override void ExecMove_Defense_Air()
	{
	}
	/// <summary>
	/// 移動処理：防衛時（船上）
	/// </summary>
	public override void ExecMove_Defense_MyShip()
	{
		// Defending on one's own ship reuses the attack path, so the range-type rules in
		// CalcMovePoint pick the defense settings through GetMyAD.
		ExecMove_Attack_Ship();
	}
	/// <summary>
	/// 移動処理：防衛時（大砲）
	/// </summary>
	public override void ExecMove_Defense_Cannoneer()
	{
		// The defending cannoneer takes the same route as the attacking one.
		ExecMove_Attack_Ship();
	}
	/// <summary>
	/// 移動処理：海上での連撃移動
	/// </summary>
	public override void ExecMove_Ocean_ChainWin()
	{
		// A chain move at sea reuses the ocean attack; the m_move_chain_win flag changes which
		// target position CalcFindingMovePoint and MoveMovePoint use.
		ExecMove_Attack_Ocean();

	}
	/// <summary>
	/// 移動処理：船または空中での連撃移動
	/// </summary>
	public override void ExecMove_Etc_ChainWin()
	{
	}
	#region 移動竿

	/// <summary>
	/// 移動：海
	/// </summary>
	private void CalcFindingMovePoint( ref MovePoint move_point, ref Vector3 move_pos, MovePoint tgt_point )
	{
		// The search is throttled by the timer stored on m_move_point: it counts down by frame
		// time, and once it reaches zero or below it is reset to MOVE_POINT_CALC_TIME and one full
		// ship search runs.
		if ( m_move_point.m_calc_timer > 0.0f ) {
 			m_move_point.m_calc_timer -= BtlFunc.GetFrameTime( false );
 		}else{
 			m_move_point.m_calc_timer = BtlDef.MOVE_POINT_CALC_TIME;
			Vector3	calc_tgt_pos = Vector3.zero;
 			// The mid waypoint is cleared before the search so CalcShipMovePoint can write a fresh
 			// one, or leave it invalid when no ship lies between the character and the target.
 			m_mid_move_point.Init();

			// 移動目標の仮取得
			SetTarget( ref m_tgt_point, ref calc_tgt_pos );


			// ターゲットかその間にいる船をチェック
			Ship	tgt_ship = GetShip( tgt_point.m_ship_pl_idx, tgt_point.m_ship_idx );
			Ship	my_ship = GetShip( m_owner.m_ship_pl_idx, m_owner.m_ship_idx );
			// Computes the final and intermediate ship points from both ships, the current
			// position and the provisional target; the path timer is cleared right after, so the
			// next walk on a ship starts a new path.
			m_chara_path_finding.CalcShipMovePoint( ref m_move_point, ref m_mid_move_point, tgt_point, my_ship, tgt_ship, m_owner.GetPosition(), calc_tgt_pos, tgt_point.m_tgt_obj );
 			m_chara_path_finding.ClearPathTime();

			// 海上の連撃移動は変わったポイントを使って移動させる
			if ( m_move_chain_win ) {
				// Only a chain move swaps in the freshly computed position; otherwise the caller's
				// target position is left as it was.
				move_pos = calc_tgt_pos;
			}
 		}
	}
	/// <summary>
	/// 移動：ターゲット指定移動
	/// </summary>
	private void CalcMovePoint( ref MovePoint move_point, ref Vector3 move_pos, ref MovePoint tgt_point )
	{
		// Captured once, before any move, and used for the ship search in the cross-ship branch.
		Vector3	my_pos = m_owner.GetPosition();
		Vector3	calc_tgt_pos = Vector3.zero;

		// 移動目標の仮取得
		SetTarget( ref tgt_point, ref calc_tgt_pos );

		// 自分がいる船を持ったとき
 		CheckBoardingShipDead();
 
		// ターゲットの船と自分がいる船が同じ場合はそのまま移動
		if ( IsSameShip( tgt_point.m_ship_pl_idx, tgt_point.m_ship_idx ) ) {

			move_point.Init();
			move_point.m_ship_pl_idx = tgt_point.m_ship_pl_idx;
			move_point.m_ship_idx = tgt_point.m_ship_idx;
			move_point.m_cell_idx = tgt_point.m_cell_idx;
			move_point.m_radius = tgt_point.m_radius;
			move_point.m_mid_ok = m_mid_move_point.IsValid();
			move_point.m_mast = tgt_point.m_mast;

			move_pos = calc_tgt_pos;

			// 前フレームで求めた行き先だった場合は、直接移動。
 			if ( m_reserve_point.IsValidShipCell() ) {
				// 予約した船にいる
				if ( m_reserve_point.m_ship_pl_idx == tgt_point.m_ship_pl_idx && m_reserve_point.m_ship_idx == tgt_point.m_ship_idx ) {
					move_point.m_tgt_ok = true;
				}
			}

		}else{

			///////////////////////////////////////////////////////////////////////////////////////////////
			// 船の移動ポイントを計算
			if ( move_point.m_calc_timer > 0.0f ) {
				move_point.m_calc_timer -= BtlFunc.GetFrameTime( false );
			}else{
 				m_mid_move_point.Init();

				// 移動目標の取得
				SetTarget( ref tgt_point, ref calc_tgt_pos );

				// ターゲットかその間にいる船をチェック
				Ship	tgt_ship = GetShip( tgt_point.m_ship_pl_idx, tgt_point.m_ship_idx );
				Ship	my_ship = GetShip( m_owner.m_ship_pl_idx, m_owner.m_ship_idx );
				m_chara_path_finding.CalcShipMovePoint( ref move_point, ref m_mid_move_point, tgt_point, my_ship, tgt_ship, my_pos, calc_tgt_pos, tgt_point.m_tgt_obj );
				m_chara_path_finding.ClearPathTime();
			}

			// 船移動時にはターゲット指定は標的の船に移動するようにする
			move_pos = m_owner.GetShipCellCenterPosition( move_point.m_ship_pl_idx, move_point.m_ship_idx, move_point.m_cell_idx );

			// 遠くにいる船に対する移動は、ジャンプを行うか、PFレイヤー以外に反応するので無効化する
			if ( !IsCheckRangeTypeOtherShip() && !m_owner.IsStatusChangeType( STATUS_CHANGE_TYPE.FORCE_PROVOKE ) ) {
				move_point.m_jump = false;
			}
		}
	}
	/// <summary>
	/// 他の船にいる敵も対象とするかを調べる
	/// </summary>
	/// <returns></returns>
	private bool IsCheckRangeTypeOtherShip()
	{
		// 乗り込んだ船のみ
		if ( m_owner.IsCheckMyShipBoarding() ) {

			// 防衛時
			if ( m_owner.GetMyAD() == AD_TYPE.DEFENSE ) {
				if ( m_owner.m_cl_unit_type_data.def_range_type == DEF_RANGE_TYPE.MY_SHIP_ONLY ) {
					return false;
				}
			}else{
				if ( m_owner.GetAttackRangeType() == ATK_RANGE_TYPE.MY_SHIP_ONLY ) {
					return false;
				}
			}
		}

		return true;
	}
	/// <summary>
	/// 移動モーションを設定
	/// </summary>
	private void SetMoveMotion()
	{
		// Swimming is chosen from IsOcean alone, so an airborne character over land still walks.
		if ( IsOcean() ) {
			m_owner.SetNextMotion( BTL_MOTION.SWIM );
		}else{
 			m_owner.SetNextMotion( BTL_MOTION.WALK );
		}
	}
	/// <summary>
	/// 停止モーションを設定
	/// </summary>
	private void SetIdleMotion()
	{	
		// The gunner idle is used only off the ocean; a cannoneer in the water gets the swim idle.
		if ( IsOcean() ) {
			m_owner.SetNextMotion( BTL_MOTION.IDLE_SWIM );
		}else{
			if ( m_owner.m_cannoneer_mode ) {
				m_owner.SetNextMotion( BTL_MOTION.GUNNER_IDLE );
			}else{
 				m_owner.SetNextMotion( BTL_MOTION.IDLE );
			}
		}
	}
	/// <summary>
	/// 上昇モーションを設定
	/// </summary>
	private void SetJumpIdleMotion()
	{
		// Uses SetForceMotion rather than SetNextMotion, so the jump pose applies at once on
		// takeoff.
		if ( IsOcean() ) {
			m_owner.SetForceMotion( BTL_MOTION.SWIM );
		}else{
 			m_owner.SetForceMotion( BTL_MOTION.IDLE );
		}
	}
	/// <summary>
	/// ジャンプ距離チェック
	/// </summary>
	/// <param name="tgt_pos"></param>
	/// <param name="my_pos"></param>
	/// <returns></returns>
	private bool IsCheckJumpDistance( Vector3 tgt_pos, Vector3 my_pos )
	{
 		// 距離チェック
 		float dx = tgt_pos.x - my_pos.x;
 		// Compares squared XZ distance with the squared minimum to avoid a square root, and
 		// ignores height. With dx 3 and dz 4 the value is 25, so it returns true only if
 		// MIN_JUMP_DIST is below 5.
 		float dz = tgt_pos.z - my_pos.z;
 		float dist = dx * dx + dz * dz;
 		float min_dist = BtlDef.MIN_JUMP_DIST * BtlDef.MIN_JUMP_DIST;
 		if ( dist > min_dist ) {
 			return true;
 		}

		return false;
	}
	/// <summary>
	/// 自分のいる船か
	/// </summary>
	/// <param name="tgt_ship_pl_idx"></param>
	/// <param name="tgt_ship_idx"></param>
	/// <returns></returns>
	private bool IsSameShip( int tgt_ship_pl_idx, int tgt_ship_idx )
	{
		// 自分のいる船以外だったらジャンプで移動
		if ( tgt_ship_pl_idx == m_owner.m_ship_pl_idx && tgt_ship_idx == m_owner.m_ship_idx ) {
			return true;
		}
		return false;
	}
	/// <summary>
	/// 強制ジャンプ移動かどうか
	/// </summary>
	/// <param name="move_point"></param>
	/// <returns></returns>
	private bool IsForceJumpMovePoint( MovePoint move_point )
	{
		// Returns true when the move point's ship is no longer live, meaning the character has to
		// jump away from it.
		Ship tgt_ship = GetShip( move_point.m_ship_pl_idx, move_point.m_ship_idx );
		if ( !tgt_ship.IsLive() ) {
			return true;
		}
		return false;
	}
	/// <summary>
	/// 着地点の設定
	/// </summary>
	/// <returns></returns>
	private Vector3 SetArrivalJumpTgt()
	{
		// The landing spot is chosen in priority order: the mid waypoint's ship, the target
		// point's ship, a target object that is on no ship, and finally the character's own ship.
		// Each ship case uses the landing cell nearest the character.
		Vector3 tgt_pos = Vector3.zero;
		Vector3 my_pos = m_owner.GetPosition();

		// 移動する場所
		int ship_pl_idx = -1;
		int ship_idx = -1;
		int cell_idx = -1;
		bool obj_ok = false;
		if ( m_mid_move_point.IsShipOK() ) {
			ship_pl_idx = m_mid_move_point.m_ship_pl_idx;
			ship_idx = m_mid_move_point.m_ship_idx;
			cell_idx = m_owner.GetNearestLandingCellIndex( ship_pl_idx, ship_idx, my_pos );
		}else if ( m_tgt_point.m_ship_pl_idx != -1 && m_tgt_point.m_ship_idx != -1 ) {
			ship_pl_idx = m_tgt_point.m_ship_pl_idx;
			ship_idx = m_tgt_point.m_ship_idx;
			cell_idx = m_owner.GetNearestLandingCellIndex( ship_pl_idx, ship_idx, my_pos );
		}else if ( m_tgt_point.m_tgt_obj != null && m_tgt_point.m_tgt_obj.m_ship_pl_idx == -1 && m_tgt_point.m_tgt_obj.m_ship_idx == -1 ) {
			tgt_pos = m_tgt_point.m_tgt_obj.GetPosition();
			obj_ok = true;
		}else{
			ship_pl_idx = m_owner.m_ship_pl_idx;
			ship_idx = m_owner.m_ship_idx;
			cell_idx = m_owner.GetNearestLandingCellIndex( ship_pl_idx, ship_idx, my_pos );
		}

		// The object case keeps the object's raw position, with no cell lookup.
		if ( obj_ok ) {
			// なし
		}else if ( ship_pl_idx != -1 && ship_idx != -1 && cell_idx != -1 ) {
			tgt_pos = m_owner.GetShipCellCenterPosition( ship_pl_idx, ship_idx, cell_idx );
		}else{
			// If any index is still -1, the character's own position is returned, which gives a
			// zero-length jump.
			tgt_pos = m_owner.GetPosition();
		}

		return tgt_pos;
	}
	#endregion


	/// <summary>
	/// ジャンプで船の上に移動の初期化
	/// </summary>
	public override void HitShip()
	{
		// After landing, the old path and both move points refer to the previous ship, so they are
		// cleared and the next frame searches from the new ship.
		base.HitShip();

		m_chara_path_finding.ClearPathTime();
		m_chara_path_finding.ResetPath();

		m_move_point.Init();
		m_mid_move_point.Init();

		// ジャンプした場所にNPFレイヤーがあったら、移動しないようにしておく
		if ( m_owner.m_ship_pl_idx != m_owner.m_pl_idx && m_owner.IsValidIndexRange( m_owner.m_ship_pl_idx, m_owner.m_ship_idx, m_now_cell_idx ) ) {

			ShipBase		ship = m_owner.GetBtlPlayer( m_owner.m_ship_pl_idx ).m_ship[m_owner.m_ship_idx];
			if ( !ship.Grid.CanPassThrough( m_now_cell_idx ) ) {
				SetNotPassFlgPath();
			}
		}
	}


	/// <summary>
	/// 経路探索のリクエストがあったらキャンセルする
	/// </summary>
	public override void CancelPathRequest()
	{
		// This and the next four overrides forward straight to m_chara_path_finding and keep no
		// state of their own.
		m_chara_path_finding.CancelPathRequest();
	}
	/// <summary>
	/// 経路探索の結果の初期化	
	/// </summary>
	public override void ResetPath()
	{
		m_chara_path_finding.ResetPath();
	}
	/// <summary>
	/// 経路探索したパスを削除
	/// </summary>
	public override void ClearPathTime()
	{
		m_chara_path_finding.ClearPathTime();
	}
	/// <summary>
	/// 経路探索で見つかった位置を移動方向に合わせる
	/// </summary>
	public override void SetMovePath()
	{
		m_chara_path_finding.SetMovePath();
	}
	/// <summary>
	/// 移動セルの探索中に次のセルの検索が必要かどうか
	/// </summary>
	/// <returns></returns>
	public override bool IsNextPoint()
	{
		return m_chara_path_finding.IsNextPoint();
	}
	/// <summary>
	/// 巡回移動
	/// </summary>
	/// <param name="pos"></param>
	/// <param name="jihatu">自発的に移動するかどうか</param>
	public override void SetPosition( Vector3 pos, bool jihatu )
	{
		// ocean_only is true while grounded or falling (negative vertical speed); a rising jump
		// skips every rule below, and so does an owner that is on no ship.
		bool set_pos = true;
		bool ocean_only = false;
		if ( !m_air || ( m_air && m_speed.y < 0.0f ) ) {
			ocean_only = true;
		}

		// 海オンリー
		if ( ocean_only && m_owner.m_ship_pl_idx != -1 && m_owner.m_ship_idx != -1 ) {

			// 現在の位置
			int nowpos_ship_cell_idx = m_owner.GetShipCellIdx( m_owner.m_ship_pl_idx, m_owner.m_ship_idx, m_owner.transform.position );
			// 移動位置
			int movepos_ship_cell_idx = m_owner.GetShipCellIdx( m_owner.m_ship_pl_idx, m_owner.m_ship_idx, pos );

			// 海からは海に移動するだけ
			if ( nowpos_ship_cell_idx != -1 && movepos_ship_cell_idx == -1 ) {
				// Moving from a ship cell to a spot outside the grid is allowed only while
				// airborne and below the ocean surface, that is when pos.y plus the unit's
				// offset_y is under the ocean height. Otherwise the move is refused.
				float oceanheight = BtlMain.GetBtlMain().GetOceanHeight();

				// 空中の場合は
				if ( m_air &&  oceanheight > pos.y + m_owner.m_cl_unit_type_data.offset_y ) {
					// 海に移動
				}else{
					set_pos = false;
				}

			}else if ( nowpos_ship_cell_idx != -1 && movepos_ship_cell_idx != -1 ) {

				// 歩けるマスから歩けないマスにはいかない
				ShipBase		ship = m_owner.GetBtlPlayer( m_owner.m_ship_pl_idx ).m_ship[m_owner.m_ship_idx];
				// Between two grid cells, stepping from a passable cell onto an impassable one is
				// refused unless the move is voluntary (jihatu). Impassable to impassable, or any
				// move from an impassable cell, is allowed.
				if ( ship.Grid.CanPassThrough( nowpos_ship_cell_idx ) && !ship.Grid.CanPassThrough( movepos_ship_cell_idx ) && !jihatu ) {
					set_pos = false;
				}
			}
		}

		// An accepted position is set directly, then MoveCollision pulls the character back
		// against the ship.
		if ( set_pos ) {

			// 位置更新
			m_owner.SetForcePosition(pos);

			// 船に寄せる
			MoveCollision();
		}
	}
	/// <summary>
	/// 船にジャンプできる限界距離で移動させる
	/// </summary>
	/// <param name="out_tgt_pos"></param>
	/// <returns></returns>
	private bool CalcJumpPoint( ref Vector3 out_tgt_pos, Vector3 my_pos )
	{
		// The target is clamped only when it is farther than JUMP_RADIUS times the square root of
		// 2 in XZ, because squared distance is compared against twice the squared radius. A
		// clamped target lies half a radius away: with a radius of 10, any target beyond about
		// 14.1 becomes a point 5 units off.
		bool jump = false;
		float jump_radius = BtlDef.JUMP_RADIUS;

		float vx = out_tgt_pos.x - my_pos.x;
		float vz = out_tgt_pos.z - my_pos.z;
		float old_dist = vx * vx + vz * vz;
		float min_dist = jump_radius * jump_radius;

		float ocean_range = 2.0f;
		float jump_range = 0.5f;


		if ( old_dist > min_dist * ocean_range ) {
			// ジャンプできるぎりぎりのポイントを求める
			Vector3 min_pos = out_tgt_pos - my_pos;
			min_pos.Normalize();
			out_tgt_pos = my_pos + min_pos * jump_radius * jump_range;
			jump = true;
			
		}
		return jump;
	}
	/// <summary>
	/// パスファインドを行うチェック
	/// </summary>
	/// <returns></returns>
	private bool CheckPassGrid()
	{
		// Returns true only when the index is valid and both the stored cell and the cell under
		// the current position are passable. Stepping toward an impassable cell returns false and
		// sends the caller to the escape handling.
		if ( m_owner.IsValidIndexRange( m_owner.m_ship_pl_idx, m_owner.m_ship_idx, m_now_cell_idx ) ) {

			ShipBase		ship = m_owner.GetBtlPlayer( m_owner.m_ship_pl_idx ).m_ship[m_owner.m_ship_idx];

			// 歩けるマスから
			if ( ship.Grid.CanPassThrough( m_now_cell_idx ) ) {

				int cell_idx = m_owner.GetShipCellIdx( m_owner.m_ship_pl_idx, m_owner.m_ship_idx, m_owner.GetPosition() );

				// 歩けないマスに移ろうとしていたらNPFレイヤーの更新を行う
				if ( ship.Grid.CanPassThrough( cell_idx ) ) {
					return true;
				}
			}
		}
		return false;
	}
	/// <summary>
	/// 経路探索をするかのチェック
	/// </summary>
	/// <param name="my_pos"></param>
	/// <returns></returns>
	private bool CheckPathFinding( Vector3 my_pos )
	{
		// The path request is skipped when the target object is already in attack range, because
		// the character will stop to attack anyway.
		if ( m_owner.m_tgt_object != null && ( m_owner.CheckAttackRange( my_pos, m_owner.m_tgt_object.GetPosition(), m_owner.m_tgt_object.GetRadius() ) ) ) {
			return false;
		}

		return true;
	}
	/// <summary>
	/// 経路探索を使用した移動（船or陸上）
	/// </summary>
	/// <param name="tgt_pos"></param>
	/// <param name="tgt_radius"></param>
	/// <param name="my_pos"></param>
	private void ExecMove_PathFindingMove( Vector3 tgt_pos, float tgt_radius, Vector3 my_pos )
	{
		// 陸上キャラ用
		if ( !m_air )
		{
			// Exec runs before IsCalcOK each frame, so the path finder advances its own work
			// first.
			m_chara_path_finding.Exec();

			// 計算OK
			if ( m_chara_path_finding.IsCalcOK() )
			{
				// 歩けるマスから歩けないマスに移るのを経路探索しておくと、気持ち悪い行動を
				// するので、移動制御で強制的に脱出させる
				bool	path_find = CheckPassGrid();
				if ( path_find ) {

					// 経路探索をするかどうか
					if ( CheckPathFinding( my_pos ) ) {
						// CalcPath comes before RequestCalcFindPath, and the request carries the
						// ship indices that the cell grid is resolved against.
						m_chara_path_finding.CalcPath();
						m_chara_path_finding.RequestCalcFindPath( my_pos, tgt_pos, m_owner.m_ship_pl_idx, m_owner.m_ship_idx );
					}
					
				}else{

					// Sets the path finder's recalculation timer to half a second and flags the
					// blocked cells, so a new path can only be planned after the character has
					// been steered off them.
					m_chara_path_finding.m_path_recalc_timer = 0.5f;

					// NPFレイヤーを更新して経路探索し直してもらう
					SetNotPassFlgPath();
				}
			}

			// リクエスト中の場合は停止モーション
			int target_cell_idx = -1;
			// While a request is pending, the motion follows the character's current movement, so
			// no new goal is set.
			if ( m_chara_path_finding.IsRequested() )
			{
				if ( m_owner.IsMoving() ) {
					SetMoveMotion();
				}else{
 					SetIdleMotion();
				}

			}else if ( m_chara_path_finding.IsCheckMove( out target_cell_idx ) ) {

				// 目標指定
				Vector3 target_pos = m_owner.GetShipCellCenterPosition( m_owner.m_ship_pl_idx, m_owner.m_ship_idx, target_cell_idx );
				MoveTarget( target_pos );

			}else{
				// With no path to follow, the character idles unless an attack is waiting.
				// Otherwise it either arrives, when within tgt_radius in XZ, or heads straight for
				// the target.
				SetIdleMotion();

				// とりあえず攻撃すべき対象がいたら目的地かどうかを検索を終わりにする
				if ( m_owner.CheckAttackCondition() && IsCheckAttackTargetRange( my_pos ) ) {
					// アタック待ち
				}else{

					// 移動先がターゲットの近ければ移動は終わり
					if ( m_owner.CheckRangeXZ( my_pos, tgt_pos, tgt_radius ) ) {
						// Arrival, and any jump, is held back while the ship the character stands
						// on is moving.
						if ( !m_owner.CheckShipMove( m_owner.m_ship_pl_idx, m_owner.m_ship_idx ) ) {
							ArrivalPoint( m_move_point, tgt_pos, m_owner.GetPosition() );
						}
					}else{
						MoveTarget( tgt_pos );
					}
				}
			}
		}
	}
	/// <summary>
	/// 到着するまでの距離を取得
	/// </summary>
	/// <returns></returns>
	private float GetArrivalDist()
	{
		// The default stop distance is ARRIVAL_DISTANCE; a first move with no target object and no
		// jump stops at MOVE_START_DISTANCE instead.
		float arrival_dist = BtlDef.ARRIVAL_DISTANCE;

		// 目標なしの最初の移動は目標地点から近い位置までの移動にとどめる
		if ( !m_owner.IsMoving() && !m_move_point.m_jump && m_tgt_point.m_tgt_obj == null ) {
			arrival_dist = BtlDef.MOVE_START_DISTANCE;
		}

		// 海上
		if ( IsOcean() ) {
			// 移動する対象がいる場合			
			if ( m_move_point.m_tgt_obj != null ) {
				arrival_dist = BtlDef.ARRIVAL_DISTANCE;
			}else{
				float range = 0.5f;
				arrival_dist = BtlDef.JUMP_RADIUS * range;
			}
		}

		return arrival_dist;
	}
	/// <summary>
	/// 攻撃対象がいるかどうか
	/// </summary>
	/// <returns></returns>
	private bool IsCheckAttackTarget()
	{
		if ( m_owner.m_tgt_object != null ) {
			return true;
		}
		return false;
	}
	/// <summary>
	/// True only for a cannoneer whose own ship is live, and it returns ExistTarget of the first
	/// live basic facility found. Later facilities are not checked, and the result is false when
	/// none qualify.
	/// </summary>
	private bool IsCheckCanneerAttackTarget()
	{
		if ( m_owner.IsCannoneer() ) {

			Ship	ship = BtlMain.GetBtlMain().GetShip( m_owner.m_pl_idx, m_owner.m_my_ship_idx );
			if ( ship.IsLive() ) {
				foreach ( ShipObject so in ship.GetShipObject() ) {
					if ( !so.IsLive() ) {
						continue;
					}

					if ( !so.IsBasicFacility ) {
						continue;
					}

					return so.ExistTarget();
				}
			}
		}

		return false;
	}
	/// <summary>
	/// 攻撃対象になる物が攻撃可能範囲内にいるかチェック
	/// </summary>
	/// <param name="my_pos"></param>
	/// <returns></returns>
	private bool IsCheckAttackTargetRange( Vector3 my_pos )
	{
		// With an attack target, the result is whether the target is within attack range, using
		// GetTargetRadius.
		if ( IsCheckAttackTarget() ) {

			Vector3			tgt_pos = m_owner.m_tgt_object.GetPosition();
			float			tgt_radius = m_owner.GetTargetRadius();

			// 終了距離チェック
			if ( m_owner.CheckAttackRange( my_pos, tgt_pos, tgt_radius ) ) {
				return true;
			}
			return false;
		}else{

			// With no target, the result is true only when neither a reservation nor a move point
			// is valid, so callers treat having nowhere to go as waiting in place.
			if ( m_reserve_point.IsValid() ) {
				return false;
			}

			if ( m_move_point.IsValid() ) {
				return false;
			}

			return true;
		}
	}
	/// <summary>
	/// 移動方向に移動
	/// </summary>
	/// <param name="tgt_pos"></param>
	private void MoveTarget( Vector3 tgt_pos )
	{
		// The checks below are tried in order: a climb in progress, then a target in attack range
		// (except during a chain move), then arrival through CalcTargetMove, and otherwise
		// walking. gravity_flag is passed as false.
		float	speed = m_owner.GetMoveSpeed( IsOcean() );
		float arrival_dist = GetArrivalDist();
		Vector3 my_pos = m_owner.GetPosition();
		bool	gravity_flag = false;

		if ( m_is_climb ) {
			// 段差エレベーター移動中は待つ
			SetMoveMotion();

		}else if ( m_owner.CheckAttackCondition() && IsCheckAttackTargetRange( my_pos ) && !m_move_chain_win ) {

			SetIdleMotion();

		}else if ( CalcTargetMove( tgt_pos, arrival_dist, speed, gravity_flag ) ) {

			SetIdleMotion();

			// ターゲットなしなら船先頭を向く
			if ( !IsCheckAttackTarget() && !IsCheckCanneerAttackTarget() ) {
				SetRotShipForward();
			}

			// 船に乗っていない場合は、船に乗る
			if ( !m_owner.CheckShipMove( m_owner.m_ship_pl_idx, m_owner.m_ship_idx ) ) {

				// 到着
				ArrivalPoint( m_move_point, tgt_pos, my_pos );
			}
		}else{
			SetMoveMotion();
		}
	}
	/// <summary>
	/// 到着時にジャンプチェック
	/// </summary>
	/// <param name="force_jump"></param>
	/// <returns></returns>
	private bool IsArrivalJump( out bool force_jump, JUMP_SHIP_OCEAN jump_type )
	{
		// Returns false, so no jump, when the target ship fails CheckPathOKShip, unless the jump
		// is SHIP_TO_OCEAN. It also returns false when the target object cannot be reached by this
		// character's move and attack type.
		force_jump = false;

		// 移動経路があったら到着しない
		if ( m_mid_move_point.IsShipOK() ) {

		}else if ( m_tgt_point.m_ship_pl_idx != -1 && m_tgt_point.m_ship_idx != -1 ) {
			Ship tgt_ship = GetShip( m_tgt_point.m_ship_pl_idx, m_tgt_point.m_ship_idx );
			if ( tgt_ship != null && !tgt_ship.CheckPathOKShip( m_owner ) ) {
				// 海以外の船はキャラがのっていても移動をとめない
				if ( jump_type != JUMP_SHIP_OCEAN.SHIP_TO_OCEAN ) {
					return false;
				}
			}
		}

		// 直接移動
		if ( !m_mid_move_point.IsShipOK() && m_owner.m_tgt_object != null ) {

			Vector3 my_pos = m_owner.GetPosition();
			Vector3 tgt_pos = m_owner.m_tgt_object.GetPosition();
			float tgt_radius = m_owner.m_tgt_object.GetRadius();

			// 移動できて空かの判定
			if ( !CharaBase.CheckTargetMoveType( m_owner, m_owner.m_tgt_object, m_owner.m_tgt_object.GetMoveType(), m_owner.GetMoveType(), m_owner.GetAttackType() ) ) {
				return false;
			}

			// A target that is close in XZ but higher than CheckRangeY allows sets force_jump, so
			// the character leaps up to it instead of stopping below.
			if ( m_owner.CheckRangeXZ( my_pos, tgt_pos, tgt_radius ) ) {
				Vector3 diff = m_owner.m_tgt_object.GetPosition() - m_owner.GetPosition();
				if ( diff.y > 0 ) {

					// 距離の問題で強制的にジャンプさせる
					if ( !m_owner.CheckRangeY( diff.y ) ) {
						force_jump = true;
						return true;
					}
				}
			}
		}

		return true;
	}
	/// <summary>
	/// 移動先に着地
	/// </summary>
	/// <param name="tgt_pos"></param>
	/// <param name="my_pos"></param>
	private void ArrivalPoint( MovePoint move_point, Vector3 tgt_pos, Vector3 my_pos )
	{
		// CalcJumpType also fills jump_tgt_pos, through SetArrivalJumpTgt and the half-radius
		// clamp. The speed and the height offset then depend on the type it returns.
		Vector3 jump_tgt_pos = Vector3.zero;
		JUMP_SHIP_OCEAN jump_type = CalcJumpType( ref	jump_tgt_pos, my_pos );
		float	jump_speed = JumpSpeed( jump_type );
		jump_tgt_pos += AddJumpTgtPos( jump_type );
		bool force_jump = false;

		// 到着時に移動ポイントがなくて、ジャンプしてもよければ
		bool arrival = IsArrivalJump( out force_jump, jump_type );
		if ( force_jump ) {
			// A forced jump aims at the raw target position, which drops the landing point and its
			// offset.
			jump_tgt_pos = tgt_pos;
		}
		// A normal jump needs arrival allowed, the move point marked for jumping, and no mid
		// waypoint; a forced jump ignores all three.
		if ( ( arrival && move_point.m_jump && !move_point.m_mid_ok ) || force_jump ) {

				// 船にジャンプ移動
			if ( IsCheckJumpDistance( jump_tgt_pos, my_pos ) ) {
				// Distances above MIN_JUMP_DIST use a speed-driven arc; shorter ones use a fixed
				// flight time, so a nearby hop still takes time to play out.
				Jump( jump_tgt_pos, my_pos, jump_speed );
			}else{
				// 高く飛べないキャラは時間で移動
				float min_dist_jump_time = BtlDef.MIN_DIST_JUMP_TIME;
				Ship ship = GetShip( m_owner.m_ship_pl_idx, m_owner.m_ship_idx );
				if ( ship != null ) {
					// Standing on a DRAGON_TRANS or DRAGON_ARMOR ship switches the short-hop time
					// to the dragon value.
					if ( ship.m_cl_ship_data.ship_type == BTL_SHIP_TYPE.DRAGON_TRANS || ship.m_cl_ship_data.ship_type == BTL_SHIP_TYPE.DRAGON_ARMOR ) {
						min_dist_jump_time = BtlDef.MIN_DIST_JUMP_TIME_DRAGON;
					}
				}
				JumpTimeLock( jump_tgt_pos, my_pos, min_dist_jump_time );
			}
		}

		// Runs whether or not a jump happened, so the arrived point is always consumed.
		ClearArrivalMovePoint();
	}
	/// <summary>
	/// 到着ポイントから予約した物を削除
	/// </summary>
	private void ClearArrivalMovePoint()
	{
		// 終点なら予約を削除
		if ( m_move_point.m_tgt_ok ) {
			m_reserve_point.Init();
			m_chara_path_finding.ClearPathTime();
			m_owner.m_tgt_recalc_timer = 0.0f;
		}

		// 途中地点なら予約を削除
		if ( m_move_point.m_mid_ok ) {
			m_mid_move_point.Init();
			m_chara_path_finding.ClearPathTime();
		}

		// マストに登るとき
		if ( m_move_point.m_mast ) {
			StartMastMode();
		}

		m_move_point.Init();
	}
	/// <summary>
	/// ジャンプ先の種類をチェック
	/// </summary>
	/// <param name="jump_pos"></param>
	private JUMP_SHIP_OCEAN CalcJumpType( ref Vector3 jump_pos, Vector3 my_pos )
	{
		// At sea the type is always OCEAN_TO_SHIP, even though CalcJumpPoint has already clamped
		// jump_pos. On a ship, a clamped, far target means SHIP_TO_OCEAN, otherwise SHIP_TO_SHIP.
		JUMP_SHIP_OCEAN ret = JUMP_SHIP_OCEAN.SHIP_TO_SHIP;

		jump_pos = SetArrivalJumpTgt();
		bool jump_ok = CalcJumpPoint( ref jump_pos, my_pos );

		// 海上
		if ( IsOcean() ) {
			ret = JUMP_SHIP_OCEAN.OCEAN_TO_SHIP;
		}else if ( jump_ok ) {
			ret = JUMP_SHIP_OCEAN.SHIP_TO_OCEAN;
		}else{
			ret = JUMP_SHIP_OCEAN.SHIP_TO_SHIP;
		}

		return ret;
	}
	/// <summary>
	/// ジャンプ移動速度の変化
	/// </summary>
	/// <param name="type"></param>
	/// <returns></returns>
	private float JumpSpeed( JUMP_SHIP_OCEAN type )
	{
		// The default is the unit's jump_v, which applies to any type not listed below.
		float speed = m_owner.m_cl_unit_type_data.jump_v;

		switch ( type )
		{
			case JUMP_SHIP_OCEAN.SHIP_TO_SHIP:
				speed = m_owner.m_cl_unit_type_data.jump_v;

				// ドラゴンの場合はとにかく速度を速くする
				Ship ship = GetShip( m_owner.m_ship_pl_idx, m_owner.m_ship_idx );
				// A dragon ship scales only ship-to-ship jumps, by DRAGON_JUMP_SPEED_RATE.
				if ( ship != null ) {
					if ( ship.m_cl_ship_data.ship_type == BTL_SHIP_TYPE.DRAGON_TRANS || ship.m_cl_ship_data.ship_type == BTL_SHIP_TYPE.DRAGON_ARMOR ) {
						speed = m_owner.m_cl_unit_type_data.jump_v * BtlDef.DRAGON_JUMP_SPEED_RATE;
					}
				}

				break;
			// Both ocean directions share OCEAN_JUMP_SPEED_RATE.
			case JUMP_SHIP_OCEAN.SHIP_TO_OCEAN:			speed = m_owner.m_cl_unit_type_data.jump_v * BtlDef.OCEAN_JUMP_SPEED_RATE;		break;
			case JUMP_SHIP_OCEAN.OCEAN_TO_SHIP:			speed = m_owner.m_cl_unit_type_data.jump_v * BtlDef.OCEAN_JUMP_SPEED_RATE;		break;
		}

		return speed;
	}
	/// <summary>
	/// ジャンプ時にターゲット位置を修正
	/// </summary>
	/// <param name="type"></param>
	/// <returns></returns>
	private Vector3 AddJumpTgtPos( JUMP_SHIP_OCEAN type )
	{
		// Only OCEAN_TO_SHIP adds an offset, 2 units of height; the other types return zero. Both
		// ArrivalPoint and CheckAndJumpShipOn use it.
		Vector3 addpos = Vector3.zero;
		switch ( type )
		{
		case JUMP_SHIP_OCEAN.SHIP_TO_SHIP:
			break;
		case JUMP_SHIP_OCEAN.SHIP_TO_OCEAN:
			break;
		case JUMP_SHIP_OCEAN.OCEAN_TO_SHIP:
			// 高めの位置に着地するとぶっとぶので、調整
			addpos.y += 2.0f;
			break;
		}

		return addpos;
	}
	/// <summary>
	/// 移動場所を移動
	/// </summary>
	private void MoveMovePoint()
	{
		// 移動地点があったら
		Vector3 tgt_pos = Vector3.zero;
		
		// 一時的な移動
		if ( m_move_point.m_tgt_obj != null ) {
			tgt_pos = m_move_point.m_tgt_obj.GetPosition();
		}else if ( m_move_point.IsValidShipCell() ) {
		
			tgt_pos = m_owner.GetShipCellCenterPosition( m_move_point.m_ship_pl_idx, m_move_point.m_ship_idx, m_move_point.m_cell_idx );
		}else if ( m_move_chain_win ) {
			tgt_pos = m_tgt_pos;
		}else{
			SetIdleMotion();
			return;
		}

		// 手うち
		MoveTarget( tgt_pos );
	}
	/// <summary>
	/// ジャンプすれば即座に届く移動
	/// </summary>
	/// <param name="tgt_pos"></param>
	/// <param name="jump_r"></param>
	/// <returns></returns>
	private bool CheckJumpOK( Vector3 tgt_pos, float jump_r )
	{
		// Only the attacking side can qualify; the check is a strict squared XZ distance test, so
		// exactly jump_r away returns false.
		if ( m_owner.GetMyAD() != AD_TYPE.ATTACK ) {
			return false;
		}

		Vector3 my_pos = m_owner.GetPosition();

		float x = tgt_pos.x - my_pos.x;
		float z = tgt_pos.z - my_pos.z;
		float dist2 = x * x + z * z;
		float jump_r2 = jump_r * jump_r;
		if (dist2 < jump_r2)	{
			return true;
		}
		return false;
	}
	/// <summary>
	/// 歩けないセル番号を設定する
	/// </summary>
	private void SetNotPassFlgPath()
	{
		// パス検索の開始点を求める
		int		start_cell_idx = -1;
		// The start cell is the next cell from the current one; if that fails, it is the nearest
		// neighbour found from the current and previous positions.
		if ( m_now_cell_idx != -1 ) {
			start_cell_idx = m_owner.CalcNextCell( m_owner.m_ship_pl_idx, m_owner.m_ship_idx, m_now_cell_idx );
		}

		if ( start_cell_idx == - 1 ) {
			start_cell_idx = m_owner.GetNearestNeighborCellIndex( m_owner.m_ship_pl_idx, m_owner.m_ship_idx, m_owner.GetPosition(), m_owner.m_old_trans_pos, BtlDef.NEAREST_NEIGHBOR_SIZE );
		}

		// The path finder gets both the blocked current cell and the start cell for its escape
		// route.
		m_chara_path_finding.SetNotPassFlgPath( m_now_cell_idx, start_cell_idx );

		// 経路探索のスタート地点を設定
		if ( m_now_cell_idx == -1 ) {
			// A character with no current cell takes the start cell as its current cell, so the
			// following ChangeCell has a real cell to resolve.
			m_now_cell_idx = start_cell_idx;
		}

		// Passing -1 as the old cell refreshes the cell references without an old cell, which also
		// skips the height-drop check in ChangeCell.
		ChangeCell( -1, m_now_cell_idx );
	}
	/// <summary>
	/// ジャンプ情報設定
	/// </summary>
	/// <param name="tgt_pos"></param>
	/// <param name="my_pos"></param>
	/// <param name="speed"></param>
	/// <param name="speed_y"></param>
	private void SetJumpInfo( Vector3 tgt_pos, Vector3 my_pos, float speed, float speed_y )
	{
		// Yは無視
		Vector3 vec = tgt_pos;
		// Height is removed before normalising, so the speed is spread over XZ only. A target
		// straight above gives a zero direction and a purely vertical jump.
		Vector3 mpos = my_pos;
		vec.y = 0.0f;
		mpos.y = 0.0f;


		// 角度を変更。
		Vector3 diff = vec - mpos;
		var    dir = Vector3.Normalize( diff );

		// スピードを設定
		m_speed.x = dir.x * speed;
		m_speed.y = speed_y;
		m_speed.z = dir.z * speed;

		// 空中にいるので、船との連携を切る
		m_owner.m_ship_pl_idx = -1;
		m_owner.m_ship_idx = -1;

		m_now_cell_idx = -1;
		m_now_height_level = -1;

		m_owner.transform.parent = BtlMain.GetBtlMain().m_btl_world.transform;

		// The character turns toward the target on Y only.
		float ty = BtlFunc.CalcTargetAngleXZ( tgt_pos, my_pos );
		m_owner.transform.rotation = Quaternion.Euler( 0.0f, ty, 0.0f );
		// 船から離れたときは空中にいるので、レイヤー変更
		m_owner.gameObject.layer = (int)PHYS_LAYER.U_AIR;

		// 古いセルをキャンセル
		m_old_cell_idx = -1;
		// m_air is set and ocean state cleared together so later frames treat the character as
		// airborne, not swimming.
		m_air = true;
		SetOcean( false );

		// ジャンプ時のモーション設定
		SetJumpIdleMotion();

		// 経路探索をとめておく
		m_chara_path_finding.ResetPath();


		// キャラ毎の処理
		m_owner.Jump();

	}
	/// <summary>
	/// 指定時間でジャンプ
	/// </summary>
	/// <param name="tgt_pos"></param>
	/// <param name="my_pos"></param>
	/// <param name="time"></param>
	private void JumpTimeLock( Vector3 tgt_pos, Vector3 my_pos, float time )
	{
		float	g = BtlDef.GRAVITY;
		float	speed = 0.0f;
		// Given a flight time, this returns the vertical speed and writes the horizontal speed
		// into speed; gravity is passed negated.
		float	speed_y = BtlFunc.CalcHoubutuLockTime( out speed, time, -g, my_pos, tgt_pos );

		SetJumpInfo( tgt_pos, my_pos, speed, speed_y );
	}
	/// <summary>
	/// ジャンプ移動
	/// </summary>
	/// <param name="tgt_pos"></param>
	/// <param name="my_pos"></param>
	/// <param name="speed"></param>
	private void Jump( Vector3 tgt_pos, Vector3 my_pos, float speed )
	{
		float	g = BtlDef.GRAVITY;
		// Keeps the given horizontal speed and solves for the vertical speed needed to reach the
		// target.
		float	speed_y = BtlFunc.CalcHoubutu( speed, -g, my_pos, tgt_pos );

		SetJumpInfo( tgt_pos, my_pos, speed, speed_y );
	}
	/// <summary>
	/// ジャンプ移動
	/// </summary>
	/// <param name="tgt_pos"></param>
	/// <param name="my_pos"></param>
	/// <param name="speed_y"></param>
	private void JumpVY( Vector3 tgt_pos, Vector3 my_pos, float speed_y )
	{
		float	g = BtlDef.GRAVITY;
		// The reverse of Jump: the vertical speed is fixed and the horizontal speed is solved.
		float	speed = BtlFunc.CalcHoubutuVY( speed_y, -g, my_pos, tgt_pos );

		SetJumpInfo( tgt_pos, my_pos, speed, speed_y );
	}
	/// <summary>
	/// 船へのジャンプ移動
	/// </summary>
	/// <param name="tgt_pos"></param>
	/// <param name="my_pos"></param>
	/// <param name="speed_y"></param>
	private void JumpShipVY( Vector3 tgt_pos, Vector3 my_pos, float speed_y )
	{
		// Yは無視
		Vector3 vec = tgt_pos;
		// Unlike SetJumpInfo, this keeps the ship indices, cell and parent unchanged; the FINISH
		// mast step reparents on its own after calling it.
		Vector3 mpos = my_pos;
		vec.y = 0.0f;
		mpos.y = 0.0f;


		// 角度を変更。
		Vector3 diff = vec - mpos;
		var    dir = Vector3.Normalize( diff );

		float	g = BtlDef.GRAVITY;
		float	len_y = tgt_pos.y - my_pos.y;

		// Solves len_y = vy·t − g·t²/2 for the later, falling root t = (vy + √(vy² − 2·g·len_y)) /
		// g. For example, vy 10, g 10, len_y −5 gives a root of 200 and t ≈ 2.41, so 12 units of
		// XZ need a speed of about 4.97.
		float	root = speed_y * speed_y - 2.0f * g * len_y;
		// A root of zero or below means the height cannot be reached with this vertical speed, and
		// the method then changes nothing.
		if ( root > 0.0f ) {

			float	t = ( speed_y + BtlFunc.BtlSqrt( root ) ) / g;

			diff.y = 0.0f;
			float	len_xz = diff.magnitude;

			float	sp_xz = len_xz / t;

			// スピードを設定
			m_speed.x = dir.x * sp_xz;
			m_speed.y = speed_y;
			m_speed.z = dir.z * sp_xz;

			m_air = true;
			SetOcean( false );


			float ty = BtlFunc.CalcTargetAngleXZ( tgt_pos, my_pos );
			m_owner.transform.rotation = Quaternion.Euler( 0.0f, ty, 0.0f );
			// 船から離れたときは空中にいるので、レイヤー変更
			m_owner.gameObject.layer = (int)PHYS_LAYER.U_AIR;

			// ジャンプ時のモーション設定
			SetJumpIdleMotion();

		}

	}
	/// <summary>
	/// 移動しているセルの変更
	/// </summary>
	/// <param name="old_cell_idx"></param>
	/// <param name="new_cell_idx"></param>
	public override void ChangeCell( int old_cell_idx, int new_cell_idx )
	{
		// The current cell comes from the new index, and the next and old references are reset
		// before being rebuilt, so stale cells never survive a change.
		m_now_cell = m_owner.GetShipCell( m_owner.m_ship_pl_idx, m_owner.m_ship_idx, new_cell_idx );
		m_next_cell = null;
		m_old_cell = null;
		m_next_cell_idx = -1;

		// The path finder is told first, so IsNextPoint below reflects the new cell.
		m_chara_path_finding.ChangeCell( new_cell_idx );

		// 前のセルの情報探索
		if ( old_cell_idx != -1 ) {
			m_old_cell = m_owner.GetShipCell( m_owner.m_ship_pl_idx, m_owner.m_ship_idx, old_cell_idx );
		}

		// 次の移動セルを判定
		if ( IsNextPoint() ) {
			// The next cell is looked up only when the path finder wants one, and only a valid
			// index is resolved to a cell.
			m_next_cell_idx = m_owner.CalcNextCell( m_owner.m_ship_pl_idx, m_owner.m_ship_idx, m_now_cell_idx );
			if ( m_next_cell_idx != -1 ) {
				m_next_cell = m_owner.GetShipCell( m_owner.m_ship_pl_idx, m_owner.m_ship_idx, m_next_cell_idx );
			}
		}

		// 移動中セルが高さが低くなったらそのままジャンプする
 		if ( m_old_cell != null ) {
 			// A non-flying character that steps down to a lower height level becomes airborne and
 			// falls. This check is skipped when there is no old cell.
 			if ( m_owner.m_cl_unit_type_data.move_type != BTL_MOVE_TYPE.FLY && m_now_cell.m_height_level < m_now_height_level ) {
 				m_air = true;
 			}
 		}
	}
	/// <summary>
	/// 船上にいるときは船の先頭を向くように設定
	/// </summary>
	private void SetRotShipForward()
	{
		// With no ship found, the character keeps its current facing.
		Ship	ship = GetShip( m_owner.m_ship_pl_idx, m_owner.m_ship_idx );
		if ( ship ) {
			float ty = ship.GetForward();
			m_owner.SetRotY( ty );
		}
	}
	/// <summary>
	/// 移動先にいる敵が海上にいるとき、その船に飛び移る
	/// </summary>
	private void CheckAndJumpShipOn()
	{
		// 海上の時しかとべない
		if ( !IsOcean() ) {
			// Only a swimming character can climb aboard this way.
			return;
		}

		// 計算タイマー
		if ( m_find_ship_on_timer > 0.0f ) {
 			m_find_ship_on_timer -= BtlFunc.GetFrameTime( false );
 		}else{
 			m_find_ship_on_timer = BtlDef.FIND_SHIP_ON_TIMER;

			int	calc_ship_pl_idx = -1;
			int calc_ship_idx = -1;
			int calc_cell_idx = -1;
			float calc_height = 0.0f;
			bool local_ok = false;

			// The search runs once per FIND_SHIP_ON_TIMER; if a ship is found under the
			// character's feet, it jumps to the nearest neighbouring cell centre, raised by the
			// OCEAN_TO_SHIP offset, in the fixed MIN_DIST_JUMP_TIME.
			local_ok = CalcMyFootCellInfo( out calc_ship_pl_idx, out calc_ship_idx, out calc_cell_idx, out calc_height );

			// ローカル座標が取得できたらジャンプ移動を行う
			if ( local_ok ) {
				Vector3 my_pos = m_owner.GetPosition();
				int cell_idx = m_owner.GetNearestNeighborCellIndex( calc_ship_pl_idx, calc_ship_idx, my_pos, m_owner.m_old_trans_pos, BtlDef.NEAREST_NEIGHBOR_SIZE );
				if ( cell_idx != -1 ) {
					Vector3 tgt_pos = m_owner.GetShipCellCenterPosition( calc_ship_pl_idx, calc_ship_idx, cell_idx );
					JUMP_SHIP_OCEAN jump_type = JUMP_SHIP_OCEAN.OCEAN_TO_SHIP;
					tgt_pos += AddJumpTgtPos( jump_type );

					JumpTimeLock( tgt_pos, my_pos, BtlDef.MIN_DIST_JUMP_TIME );
				}
			}
		}
	}
	#region マスト攻撃
	/// <summary>
	/// 移動処理：アタック時（マストを登る）
	/// </summary>
	public override void ExecMove_Attack_Mast()
	{
		// The ship is taken from the owner's current ship indices, so the character has to be on a
		// ship while in mast states.
		Ship			ship = m_owner.GetBtlPlayer( m_owner.m_ship_pl_idx ).m_ship[m_owner.m_ship_idx];


		Vector3			my_pos = m_owner.GetPosition();

		if ( m_owner.m_obj_mast_data.mast_state == MAST_STATE.WAIT ) {

			// While waiting, movement stops completely.
			m_speed = Vector3.zero;
			SetIdleMotion();

		}else if ( m_owner.m_obj_mast_data.mast_state == MAST_STATE.GO_UP ) {

			// 基準点
			Vector3		tgt_pos = ship.GetMast()[ship.m_main_mast_idx].m_yard[m_owner.m_obj_mast_data.go_up_yard_idx].m_branch_node_trans.position;

			float		sp = m_owner.GetSoldierMoveMastSpeed();

			// 速度を取得
			m_speed = CalcMastSpeed( tgt_pos, my_pos, sp );

			// ラインからずれすぎないように補正
			float		old_dist = 2.0f;
			// camera_diff points from the target toward the camera, and negating it in atan2 makes
			// the climber face away from the camera.
			Vector3		camera_pos = BtlMain.GetBtlMain().m_btl_camera.m_camera.transform.position;
			Vector3		camera_diff = camera_pos - tgt_pos;
			camera_diff.y = 0.0f;
			camera_diff.Normalize();

			// 先端を常に向く
			float		tgt_atan2_rad = BtlFunc.BtlATan2( -camera_diff.x, -camera_diff.z );
			float		tgt_atan2_ang = BtlFunc.RADtoDEG( tgt_atan2_rad );
			m_owner.transform.rotation = Quaternion.Euler( 0.0f, tgt_atan2_ang, 0.0f );

			// マスト補正位置
			// 次の行き先の取得
			Vector3		old_tgt_pos = Vector3.zero;		// 今いる位置
			// Yard indices fall going up, and yard 0 is the top. So the point already passed is
			// yard index + 1, or the mast start when climbing from the start yard.
			if ( m_owner.m_obj_mast_data.go_up_yard_idx < ship.GetMast()[ship.m_main_mast_idx].GetStartYardIdx() ) {
				old_tgt_pos = ship.GetMast()[ship.m_main_mast_idx].m_yard[m_owner.m_obj_mast_data.go_up_yard_idx+1].m_branch_node_trans.position;
			}else{
				old_tgt_pos = ship.GetMast()[ship.m_main_mast_idx].m_start_trans.position;
			}
			// The correction target is the point on the line between those two nodes at the
			// current height, pushed 2 units toward the camera, and it is applied for
			// m_hosei_timer.
			m_hosei_timer = 1.0f;
			m_hosei_pos = CalcMastHoseiPos( tgt_pos, old_tgt_pos, my_pos );
			m_hosei_pos.x += camera_diff.x * old_dist;
			m_hosei_pos.z += camera_diff.z * old_dist;

			// ギリギリは次の点にアタックして終了する
			if ( my_pos.y > tgt_pos.y ) {
				m_hosei_timer = 0.0f;
				SetIdleMotion();
				ArrivedGoUpMast();
			}else{
				SetMoveMotion();
			}

		}else if ( m_owner.m_obj_mast_data.mast_state == MAST_STATE.FIGHT ) {

			// 基準点
			Vector3		tgt_pos = my_pos;
			// With no target object the goal is the character's own position, so CalcTargetMoveXZ
			// is handled as already arrived and the character idles.
			if ( m_owner.m_tgt_object != null ) {
				tgt_pos = m_owner.m_tgt_object.GetPosition();
			}

			// モノが消えていたら、次のセルに移動する
			bool	anim_obj_none = false;
			anim_obj_none = m_owner.GetBtlPlayer( m_owner.m_ship_pl_idx ).CheckMastObjectAllDead( m_owner.m_ship_idx, ship.m_main_mast_idx, m_owner.m_obj_mast_data.yard_idx );
			// When every mast object on this yard is dead, the state moves to GO_YARD_POINT
			// instead of approaching.
			if ( anim_obj_none ) {
				StartGoYardPoint();
			}else{

				// 速度を取得
				float		sp = m_owner.GetSoldierMoveMastSpeed();
				float		range_xz = m_owner.GetAttackRange();

				// 指定地点まで移動
				if ( CalcTargetMoveXZ( tgt_pos, range_xz, sp ) ) {

					SetIdleMotion();
				}else{

					SetMoveMotion();
				}
			}


		}else if ( m_owner.m_obj_mast_data.mast_state == MAST_STATE.GO_YARD_POINT ) {

			// 基準点（次のyardポイントが中止位置）
			Vector3		tgt_pos = ship.GetMast()[ship.m_main_mast_idx].m_yard[m_owner.m_obj_mast_data.yard_idx].m_branch_node_trans.position;

			// 速度を取得
			float		sp = m_owner.GetSoldierMoveMastSpeed();
			// The character must get within 1 unit in XZ of the yard's branch node before waiting
			// for the next climb.
			float		range_xz = 1.0f;

			// 指定地点まで移動
			if ( CalcTargetMoveXZ( tgt_pos, range_xz, sp ) ) {

				SetIdleMotion();

				// 移動先のポイントの待機を開始
				StartMastWait();

			}else{

				SetMoveMotion();
			}

		}else if ( m_owner.m_obj_mast_data.mast_state == MAST_STATE.FINISH ) {

			// 通常の戦闘状態に戻す
			m_owner.m_obj_mast_data.Init();
			m_chara_col_nasi = false;

			// 制圧したセルの中心にジャンプで飛び降りる
			int cell_idx = m_owner.GetNearestLandingNeighborCellIndex( m_owner.m_ship_pl_idx, m_owner.m_ship_idx, my_pos, BtlDef.NEAREST_NEIGHBOR_SIZE );
			Vector3		jump_pos = m_owner.GetShipCellCenterPosition( m_owner.m_ship_pl_idx, m_owner.m_ship_idx, cell_idx );

			JumpShipVY( jump_pos, my_pos, m_owner.m_cl_unit_type_data.jump_ship_vy );

			m_reserve_point = new MovePoint();
			m_reserve_point.m_ship_pl_idx = m_owner.m_ship_pl_idx;
			m_reserve_point.m_ship_idx = m_owner.m_ship_idx;
			m_reserve_point.m_cell_idx = cell_idx;
			m_reserve_point.m_mast = false;

			// JumpShipVY does not reparent, so the character is moved to the battle world here,
			// off the mast transform.
			m_owner.transform.parent = BtlMain.GetBtlMain().m_btl_world.transform;
		}


	}
	/// <summary>
	/// 移動処理：ディフェンス時（マストを登る）
	/// </summary>
	public override void ExecMove_Defense_Mast()
	{
		// 早くしたほうがいいかな・・・
		m_air = false;

		// マスト攻撃はディフェンスでも必要だったら攻撃できるように
		Vector3 my_pos = m_owner.GetPosition();

		// 攻撃するかどうか判定

		bool	attack = true;
 		float	sp = m_owner.GetSoldierMoveMastSpeed();
 		float	range_xz = m_owner.GetAttackRange();

		if ( m_owner.m_tgt_object != null ) {
			// With a target, the defender moves to the target's position, but it freezes with
			// speed 0 and no attack when CheckMastObject rejects the target for this mast and
			// yard.
			bool		anim_obj_idx_ok = m_owner.GetBtlPlayer( m_owner.m_pl_idx ).CheckMastObject( m_owner.m_tgt_object, m_owner.m_ship_pl_idx, m_owner.m_ship_idx, m_owner.m_obj_mast_data.mast_idx, m_owner.m_obj_mast_data.yard_idx );

			my_pos = m_owner.m_tgt_object.GetPosition();
			if ( !anim_obj_idx_ok ) {
				attack = false;
				sp = 0.0f;
			}



		}else{
			Ship	ship = m_owner.GetBtlPlayer( m_owner.m_ship_pl_idx ).m_ship[m_owner.m_ship_idx];
			// With no target, the defender goes back to its assigned node on its yard and stops
			// within ARRIVAL_DISTANCE.
			my_pos = ship.GetMast()[ship.m_main_mast_idx].m_yard[m_owner.m_obj_mast_data.yard_idx].m_set_node_trans[m_owner.m_obj_mast_data.node_idx].position;
			range_xz = BtlDef.ARRIVAL_DISTANCE;
		}


		// 指定地点まで移動
		if ( CalcTargetMoveXZ( my_pos, range_xz, sp ) ) {
			SetIdleMotion();
			
		}else if ( attack ) {
			SetMoveMotion();
			return;
		}else{
			SetIdleMotion();
			return;
		}
	}
	/// <summary>
	/// マスト行動を開始
	/// </summary>
	private void StartMastMode()
	{
		// Mast mode drops the attack target and sets m_chara_col_nasi. The mast data is filled
		// only when the owner is on a ship, and it starts in WAIT at the start yard with a ticket
		// from the mast.
		m_owner.m_tgt_object = null;
		m_chara_col_nasi = true;

		if ( m_owner.m_ship_pl_idx != -1 && m_owner.m_ship_idx != -1 ) {

			Ship	ship = m_owner.GetBtlPlayer( m_owner.m_ship_pl_idx ).m_ship[m_owner.m_ship_idx];

			m_tgt_mast = ship.GetMast()[ship.m_main_mast_idx];
			m_owner.m_obj_mast_data.mast_state = MAST_STATE.WAIT;
			m_owner.m_obj_mast_data.mast_idx = ship.m_main_mast_idx;
			m_owner.m_obj_mast_data.go_up_yard_idx = m_tgt_mast.GetStartYardIdx();
			m_owner.m_obj_mast_data.numbered_ticket = m_tgt_mast.IssueNumberedTicket( m_owner.m_obj_mast_data.go_up_yard_idx );
		}
	}
	/// <summary>
	/// ひとつ上のアニメーションを待つ
	/// </summary>
	private void StartMastWait()
	{
		m_owner.m_obj_mast_data.mast_state = MAST_STATE.WAIT;

		// The next climb target is one yard higher, index − 1, with a new ticket; from yard 0
		// there is nothing higher, so the state becomes FINISH. Yard 2 leads to go_up 1, and yard
		// 0 leads to FINISH.
		if ( m_owner.m_obj_mast_data.yard_idx - 1 >= 0 ) {
			m_owner.m_obj_mast_data.go_up_yard_idx = m_owner.m_obj_mast_data.yard_idx -1;
			m_owner.m_obj_mast_data.numbered_ticket = m_tgt_mast.IssueNumberedTicket( m_owner.m_obj_mast_data.go_up_yard_idx );
		}else{
			m_owner.m_obj_mast_data.mast_state = MAST_STATE.FINISH;
		}
	}
	/// <summary>
	/// 移動先マストのポイントに移動する
	/// </summary>
	private void StartGoYardPoint()
	{
		m_owner.m_obj_mast_data.mast_state = MAST_STATE.GO_YARD_POINT;
	}
	/// <summary>
	/// 登りきった
	/// </summary>
	private void ArrivedGoUpMast()
	{
		m_owner.m_obj_mast_data.mast_state = MAST_STATE.FIGHT;
		// The reached yard becomes the current yard, and go_up_yard_idx is cleared to -1 until
		// StartMastWait sets it again.
		m_owner.m_obj_mast_data.yard_idx = m_owner.m_obj_mast_data.go_up_yard_idx;
		m_owner.m_obj_mast_data.go_up_yard_idx = -1;

		// 0の時は最後なのでヤードの変更
		if ( m_owner.m_obj_mast_data.yard_idx == 0 ) {
			// Only at the top yard is the character parented to the yard's branch node, so it
			// moves with that node.
			m_owner.transform.parent = m_tgt_mast.m_yard[m_owner.m_obj_mast_data.yard_idx].m_branch_node_trans;
		}
	}
	/// <summary>
	/// 注目する移動ベクトルを求める
	/// </summary>
	/// <param name="tgt_pos"></param>
	/// <param name="my_pos"></param>
	/// <param name="speed"></param>
	/// <returns></returns>
	private Vector3 CalcMastSpeed( Vector3 tgt_pos, Vector3 my_pos, float speed )
	{
		// The full 3D direction is scaled to speed, so a climb moves up and sideways at the same
		// rate; a near-zero offset normalises to zero in Unity, giving no speed.
		Vector3 ret = Vector3.zero;

		// 角度を求める
		ret.x = tgt_pos.x - my_pos.x;
		ret.y = tgt_pos.y - my_pos.y;
		ret.z = tgt_pos.z - my_pos.z;
		ret.Normalize();

		// 移動ベクトルを生成
		ret *= speed;

		return ret;		
	}
	/// <summary>
	/// マスト登り中の線形補管
	/// </summary>
	/// <param name="tgt_pos"></param>
	/// <param name="old_tgt_pos"></param>
	/// <param name="my_pos"></param>
	/// <returns></returns>
	private Vector3 CalcMastHoseiPos( Vector3 tgt_pos, Vector3 old_tgt_pos, Vector3 my_pos )
	{
		Vector3	ret = Vector3.zero;

		float	dist = tgt_pos.y - old_tgt_pos.y;
		float	my_dist = my_pos.y - old_tgt_pos.y;

		// a is the fraction of the vertical distance climbed. With old y 0, target y 10 and my y
		// 4, a is 0.4, and x and z sit 40% of the way along. Mathf.Lerp clamps a to the range 0 to
		// 1, so heights outside the segment pin to its ends.
		float	a = my_dist / dist;

		float	pos_x = Mathf.Lerp( old_tgt_pos.x, tgt_pos.x, a );
		float	pos_z = Mathf.Lerp( old_tgt_pos.z, tgt_pos.z, a );

		ret.x = pos_x;
		ret.y = my_pos.y;
		ret.z = pos_z;

		return ret;
	}
	/// <summary>
	/// マスト戦で攻撃可能かどうか
	/// </summary>
	/// <returns></returns>
	public override bool IsMastAttackOK()
	{
		// Attacks are allowed outside mast mode and during FIGHT; every other mast state blocks
		// them.
		if ( m_owner.m_obj_mast_data.mast_state != MAST_STATE.NONE ) {
			if ( m_owner.m_obj_mast_data.mast_state == MAST_STATE.FIGHT ) {
				// 戦闘中はいつでも攻撃OK
				return true;
			}
			// 戦闘中以外のマスト行動中は攻撃不可
			return false;
		}else{
			// マスト行動中でなければ攻撃OK
			return true;
		}
	}
	#endregion マスト攻撃
}
