/*
 * Finds one character's path on a ship's cell grid in steps. When IsCalcOK allows it,
 * RequestCalcFindPath turns positions into start and goal cells. A later Exec runs the search,
 * SetMovePath adopts the result, IsCheckMove gives the next cell and ChangeCell advances along the
 * path. All instances share one search budget per frame, which FrameStart must reset every frame,
 * and CalcPath starts the wait before the next request.
 */
using SimpleAI.Navigation;
using UnityEngine;

/// <summary>
/// キャラ1人の船上の経路探索
/// RequestCalcFindPath で頼んだ探索を Exec で船の経路グリッド(PathGrid)上で行い、
/// SetMovePath で移動に使う経路にする。IsCheckMove が次に向かうセルを返す。
/// 探索は1フレームに CALC_MAX_PER_FRAME 件まで (FrameStart で数え直す)
/// </summary>
public class CharaPathFinding
{
	private const int	CALC_MAX_PER_FRAME = 4;		// 1フレームの探索数
	/// <summary>
	/// Shared by all characters; if FrameStart is not called, no search runs once
	/// CALC_MAX_PER_FRAME is reached.
	/// </summary>
	private static int	s_calc_count = 0;			// このフレームの探索数

	public float	m_path_recalc_timer;			// 次の探索ができるまでの時間

	private CharaBase	m_owner;

	// 探索の依頼
	private bool		m_requested;
	private int			m_req_ship_pl_idx;
	private int			m_req_ship_idx;
	private int			m_req_start_cell_idx;
	private int			m_req_goal_cell_idx;

	// 経路 (セル番号の並び)
	private int[]		m_found_path;				// 探索結果(まだ使っていない)
	private int[]		m_path;						// 移動中の経路
	private int			m_path_pos;					// 経路上の今のセルの位置

	// 歩けないセルにいる時の探索開始セル
	private int			m_not_pass_start_cell_idx;

	/// <summary>
	/// フレームの始め (探索数を数え直す)
	/// </summary>
	public static void FrameStart()
	{
		s_calc_count = 0;
	}

	public void Load( CharaBase owner )
	{
		m_owner = owner;
	}

	public void Init()
	{
		m_path_recalc_timer = 0.0f;
		m_not_pass_start_cell_idx = -1;
		CancelPathRequest();
		ResetPath();
	}

	/// <summary>
	/// 毎フレーム: 再探索の待ち時間と、依頼された探索
	/// </summary>
	public void Exec()
	{
		if ( m_path_recalc_timer > 0.0f ) {
			m_path_recalc_timer -= BtlFunc.GetFrameTime( false );
		}

		// Requests over the cap stay pending for a later frame; e.g. six requests in one frame run
		// four now and two in the next frame.
		if ( !m_requested || s_calc_count >= CALC_MAX_PER_FRAME ) {
			return;
		}
		s_calc_count++;
		// The request is consumed before searching, so a failed search leaves m_found_path null
		// instead of retrying.
		m_requested = false;

		PathGrid path_grid = GetPathGrid( m_req_ship_pl_idx, m_req_ship_idx );
		int[] path = ( path_grid != null ) ? path_grid.FindPath( m_req_start_cell_idx, m_req_goal_cell_idx ) : null;

		// 長すぎる経路は途中まで
		if ( path != null && path.Length > BtlDef.MOVE_PATH_MAX ) {
			// Only the first MOVE_PATH_MAX cells are kept.
			System.Array.Resize( ref path, BtlDef.MOVE_PATH_MAX );
		}
		// Replaces any earlier result that SetMovePath has not taken yet.
		m_found_path = path;
	}

	/// <summary>
	/// 新しい探索を頼めるか
	/// </summary>
	public bool IsCalcOK()
	{
		return !m_requested && m_path_recalc_timer <= 0.0f;
	}

	/// <summary>
	/// 探索をする (次の探索は PATH_RECALC_TIME 後)
	/// </summary>
	public void CalcPath()
	{
		// Only starts the wait; the search itself runs in Exec after RequestCalcFindPath.
		m_path_recalc_timer = BtlDef.PATH_RECALC_TIME;
	}

	/// <summary>
	/// 探索の依頼
	/// </summary>
	public void RequestCalcFindPath( Vector3 my_pos, Vector3 tgt_pos, int ship_pl_idx, int ship_idx )
	{
		ShipGrid grid = GetShipGrid( ship_pl_idx, ship_idx );
		if ( grid == null ) {
			return;
		}

		int start_cell_idx = grid.GetCellIndex( my_pos );
		// Off the grid or on a blocked cell, the start becomes the stored not-pass cell if there
		// is one; otherwise an off-grid position uses the nearest cell, and a blocked cell on the
		// grid is kept.
		if ( start_cell_idx == -1 || !grid.CanPassThrough( start_cell_idx ) ) {
			// 歩けないところにいるときは SetNotPassFlgPath で決めた所から
			if ( m_not_pass_start_cell_idx != -1 ) {
				start_cell_idx = m_not_pass_start_cell_idx;
			} else if ( start_cell_idx == -1 ) {
				start_cell_idx = grid.GetNearestCellIndex( my_pos );
			}
		}

		m_req_ship_pl_idx		= ship_pl_idx;
		m_req_ship_idx			= ship_idx;
		m_req_start_cell_idx	= start_cell_idx;
		m_req_goal_cell_idx		= grid.GetNearestCellIndex( tgt_pos );
		// Without both a valid start and a valid goal, no request is left pending, which also
		// drops any earlier request.
		m_requested				= ( start_cell_idx != -1 && m_req_goal_cell_idx != -1 );
	}

	public bool IsRequested()
	{
		return m_requested;
	}

	public void CancelPathRequest()
	{
		m_requested = false;
	}

	/// <summary>
	/// 探索結果を移動する経路にする
	/// </summary>
	public void SetMovePath()
	{
		if ( m_found_path == null ) {
			return;
		}
		m_path		= m_found_path;
		// Position 0 is the start cell, so the first target is index 1.
		m_path_pos	= 0;
		m_found_path = null;
	}

	/// <summary>
	/// 経路の結果の初期化
	/// </summary>
	public void ResetPath()
	{
		m_found_path	= null;
		m_path			= null;
		m_path_pos		= 0;
	}

	/// <summary>
	/// 再探索の待ち時間を消す (すぐ探索し直せる)
	/// </summary>
	public void ClearPathTime()
	{
		m_path_recalc_timer = 0.0f;
	}

	/// <summary>
	/// 経路の次に向かうセル
	/// </summary>
	public bool IsCheckMove( out int target_cell_idx )
	{
		target_cell_idx = -1;
		if ( !IsNextPoint() ) {
			return false;
		}
		target_cell_idx = m_path[ m_path_pos + 1 ];
		return true;
	}

	/// <summary>
	/// 経路の次のセルが決まっているか
	/// </summary>
	public bool IsNextPoint()
	{
		return m_path != null && m_path_pos + 1 < m_path.Length;
	}

	/// <summary>
	/// キャラのいるセルが変わった: 経路の先のセルなら進める、外れたら経路を捨てて探索し直す
	/// </summary>
	public void ChangeCell( int new_cell_idx )
	{
		if ( m_path == null ) {
			return;
		}

		// The search begins at the current position, so cells behind are ignored and skipped cells
		// are passed over; e.g. on path 5,6,7,8 at position 1, entering cell 8 moves to position
		// 3. Leaving the path clears the wait, so a new search can be requested at once.
		int idx = System.Array.IndexOf( m_path, new_cell_idx, m_path_pos );
		if ( idx != -1 ) {
			m_path_pos = idx;
			m_not_pass_start_cell_idx = -1;
		} else {
			ResetPath();
			ClearPathTime();
		}
	}

	/// <summary>
	/// 歩けないセルにいる: 探索を start_cell_idx から始めるようにしてすぐ探索し直す
	/// </summary>
	public void SetNotPassFlgPath( int now_cell_idx, int start_cell_idx )
	{
		// A start of -1 falls back to the current cell.
		m_not_pass_start_cell_idx = ( start_cell_idx != -1 ) ? start_cell_idx : now_cell_idx;
		CancelPathRequest();
		ResetPath();
		ClearPathTime();
	}

	/// <summary>
	/// 別の船にいる目標へ向かう移動先: 間に他の船があればその船(途中地点)、なければ目標の船の
	/// 自分に近い着地できるセルに飛び移る
	/// </summary>
	public void CalcShipMovePoint( ref MovePoint move_point, ref MovePoint mid_move_point, MovePoint tgt_point,
								   Ship my_ship, Ship tgt_ship, Vector3 my_pos, Vector3 tgt_pos, BtlObject tgt_obj )
	{
		// Cleared first, so a null target ship leaves an empty move point.
		move_point.Init();
		if ( tgt_ship == null ) {
			return;
		}

		Ship mid_ship = SearchMidShip( my_ship, tgt_ship, my_pos, tgt_pos );
		Ship next_ship = ( mid_ship != null ) ? mid_ship : tgt_ship;

		// A landing cell is preferred, and the nearest cell is used otherwise.
		int cell_idx = next_ship.Grid.GetNearestLandingCellIndex( my_pos );
		if ( cell_idx == -1 ) {
			cell_idx = next_ship.Grid.GetNearestCellIndex( my_pos );
		}

		move_point.m_ship_pl_idx	= next_ship.m_pl_idx;
		move_point.m_ship_idx		= next_ship.m_index;
		move_point.m_cell_idx		= cell_idx;
		move_point.m_jump			= ( my_ship != next_ship );
		move_point.m_calc_timer		= BtlDef.MOVE_POINT_CALC_TIME;

		// Through a mid ship, only the mid flag is set and the point is copied to mid_move_point;
		// target radius, mast and object are filled in only when heading for the target ship.
		if ( mid_ship != null ) {
			move_point.m_mid_ok = true;
			mid_move_point.Copy( move_point );
		} else {
			move_point.m_radius		= tgt_point.m_radius;
			move_point.m_mast		= tgt_point.m_mast;
			move_point.m_tgt_obj	= tgt_obj;
			move_point.m_tgt_ok		= true;
		}
	}

	//-----------------------------------------------------------------------------
	// 自分から目標までの間(目標の船より手前)にある、生きている他の船
	private Ship SearchMidShip( Ship my_ship, Ship tgt_ship, Vector3 my_pos, Vector3 tgt_pos )
	{
		Vector3 dir = tgt_pos - my_pos;
		dir.y = 0.0f;
		float length = dir.magnitude;
		if ( length <= 0.0f ) {
			return null;
		}

		// Samples the flat line every target cell size (1 if that is not positive), stopping short
		// of the target; e.g. length 10 and step 2 test 2, 4, 6 and 8. Reaching the target ship's
		// bounds ends the search with no mid ship.
		float step = tgt_ship.Grid.m_cellSize > 0.0f ? tgt_ship.Grid.m_cellSize : 1.0f;
		for ( float d = step; d < length; d += step ) {
			Vector3 pos = my_pos + dir * ( d / length );
			if ( tgt_ship.Grid.IsInBounds( pos ) ) {
				return null;			// 目標の船に着いた
			}

			for ( int pl_idx = 0; pl_idx < BtlDef.PLAYER_MAX; pl_idx++ ) {
				foreach ( Ship ship in BtlMain.GetBtlMain().GetBtlPlayer( pl_idx ).m_ship ) {
					// Own, target, dead and gridless ships are skipped, and players are checked in
					// index order.
					if ( ship == null || ship == my_ship || ship == tgt_ship || !ship.IsLive() || ship.Grid == null ) {
						continue;
					}
					if ( ship.Grid.IsInBounds( pos ) ) {
						return ship;
					}
				}
			}
		}
		return null;
	}

	private ShipGrid GetShipGrid( int ship_pl_idx, int ship_idx )
	{
		// An index of -1 means no ship.
		if ( ship_pl_idx == -1 || ship_idx == -1 ) {
			return null;
		}
		return m_owner.GetBtlPlayer( ship_pl_idx ).m_ship[ ship_idx ].Grid;
	}

	private PathGrid GetPathGrid( int ship_pl_idx, int ship_idx )
	{
		ShipGrid grid = GetShipGrid( ship_pl_idx, ship_idx );
		return ( grid != null ) ? grid.PathGrid : null;
	}
}
