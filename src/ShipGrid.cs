/*
 * Maps positions onto a rectangular grid of ship cells anchored at a base Transform that may be
 * rotated, and answers passability, landing and nearest-cell queries for it. ConvertToNoTilt turns
 * world positions into unrotated grid coordinates, which GetCellIndex turns into row * columns +
 * column. GetCellPosition and the center methods go the other way, rotating cell offsets by the
 * base node and adding cell height. Passability comes from an attached PathGrid once one is set,
 * otherwise from each cell's m_pass_flg. The static helpers place a new base node so that a given
 * center node falls in the grid's middle cell.
 */
using UnityEngine;
using SimpleAI;
using SimpleAI.Navigation;

public class ShipGrid : SimpleAI.Grid
{
	/// <summary>
	/// 近隣のセル数.
	/// </summary>
	public const int NEIGHBOR_CELL_COUNT = 8;	// 近隣8セル

	// 自機グリッド基準ノード.
	Transform m_grid_base_node = null;

	// グリッドデータ.
	ShipGridData m_ship_grid_data = null;

	// パスファインダ用のグリッド.
	PathGrid m_path_grid = null;
	
	public ShipGrid()
	{
	}

	/// <summary>
	/// Origin is read when Awake is called, so the base node has to be assigned first; without it
	/// the grid would start at Vector3.zero.
	/// </summary>
	public ShipGrid(Transform grid_base_node, ShipGridData ship_grid_data)
	{
		m_grid_base_node = grid_base_node;
		m_ship_grid_data = ship_grid_data;

		// サイズ.
		m_numberOfRows = ship_grid_data.m_numberOfRows;
		m_numberOfColumns = ship_grid_data.m_numberOfColumns;
		m_cellSize = ship_grid_data.m_cellSize;

		// グリッド初期化.
		this.Awake(this.Origin, m_numberOfRows, m_numberOfColumns, m_cellSize, false);	// 最後の引数は、管により、構築方向を変更する値.
	}

	public ShipGrid(ShipBase ship, Transform grid_base_node, ShipGridData ship_grid_data)
	{
		m_grid_base_node = grid_base_node;
		m_ship_grid_data = ship_grid_data;
		
		// サイズ.
		m_numberOfRows = ship_grid_data.m_numberOfRows;
		m_numberOfColumns = ship_grid_data.m_numberOfColumns;
		m_cellSize = ship_grid_data.m_cellSize;
		
		// グリッド初期化.
		this.Awake(this.Origin, m_numberOfRows, m_numberOfColumns, m_cellSize, false);	// 最後の引数は、管により、構築方向を変更する値.
	}

	/// <summary>
	/// Row-major count: 3 rows by 4 columns gives 12, with valid indices 0 to 11.
	/// </summary>
	public int CellCount{ get{ return m_numberOfRows * m_numberOfColumns; } }
	public int RowCount{ get{ return m_numberOfRows; } }
	public int ColumnCount{ get{ return m_numberOfColumns; } }
	/// <summary>
	/// Read from the grid data on each access, so it reflects whatever cell array the data
	/// currently holds.
	/// </summary>
	public ShipCell[] ShipCells{ get{ return m_ship_grid_data.GetCells(); } }
	public PathGrid PathGrid{ get{ return m_path_grid; } }
	public int ShipSizeX{ get{ return m_ship_grid_data.m_size_x; } }
	public int ShipSizeY{ get{ return m_ship_grid_data.m_size_y; } }
	public int ShipSizeZ{ get{ return m_ship_grid_data.m_size_z; } }
	
	public void SetPathGrid(PathGrid path_grid)
	{
		m_path_grid = path_grid;
	}

	/// <summary>
	/// An attached PathGrid overrides the per-cell flag entirely; without one, the cell's
	/// m_pass_flg decides.
	/// </summary>
	public bool CanPassThrough(int cell_index)
	{
		if(m_path_grid != null){
			return !m_path_grid.IsBlocked(cell_index);
		}
		return ShipCells[cell_index].m_pass_flg;
	}

	public bool IsValidIndexRange(int index)
	{
		if(0 <= index && index < CellCount){
			return true;
		}
		return false;
	}

	/// <summary>
	///  指定のセルの高さを取得　根元からの距離.
	/// </summary>
	public float GetCellPositionY (int index)
	{
		// Returns 0 when the index is at or past the end of the cell array or the cell there is
		// null.
		if(ShipCells.Length > index && ShipCells[index] != null){
			return CalcPostionY(GetColumn(index), ShipCells[index].m_height);
		}
		else{
			return 0.0f;
		}
	}

	/// <summary>
	/// ワールド座標系上での高さを算出.
	/// </summary>
	private float CalcPostionY(float width, float height)
	{
		// Uses the base node's z rotation and receives the column index as width. At 0 degrees sin
		// is 0 and cos is 1, so the result is just the cell height.
		float rot_z = BtlFunc.DEGtoRAD(m_grid_base_node.rotation.eulerAngles.z);
		float sin_val = BtlFunc.BtlSin(rot_z);
		float cos_val = BtlFunc.BtlCos(rot_z);
		
		return  height * cos_val + width * sin_val;
	}

	/// <summary>
	/// グリッド基準ノードに対する傾き付きのX軸ベクトルを取得.
	/// </summary>
	/// <returns>The k X axis.</returns>
	public Vector3 GetKXAxis()
	{
		// Falls back to world axes when no base node is set, so the gizmo grid is then drawn
		// unrotated.
		if(m_grid_base_node != null){
			return m_grid_base_node.right;
		}
		else{
			return Vector3.right;
		}
	}

	/// <summary>
	/// グリッド基準ノードに対する傾き付きのZ軸ベクトルを取得.
	/// </summary>
	/// <returns>The k Z axis.</returns>
	public Vector3 GetKZAxis()
	{
		if(m_grid_base_node != null){
			return m_grid_base_node.forward;
		}
		else{
			return Vector3.forward;
		}
	}

	/// <summary>
	/// グリッド基準ノード自体の回転角度を取得.
	/// </summary>
	/// <returns>The grid base rot.</returns>
	public float GetGridBaseRotY()
	{
		if(m_grid_base_node != null){
			// Y Euler angle in degrees; ConvertToNoTilt and the center methods convert it to
			// radians and use it as the grid's heading.
			return m_grid_base_node.rotation.eulerAngles.y;
		}
		else{
			return 0.0f;
		}
	}

	/// <summary>
	/// 指定した座標から一番近いセルのインデックスを取得.
	/// </summary>
	/// <returns>The nearest cell index.</returns>
	/// <param name="pos">Position.</param>
	/// <param name="is_landing_check">Is landing check.</param>
	public int GetNearestCellIndex(Vector3 pos, bool is_landing_check=false)
	{
		Vector3 conv_pos = Origin + ConvertToNoTilt(pos);

		// Compares squared XZ distances only, so cell height and the square root are left out.
		float min_len = float.MaxValue;
		// Starts at 0, so when no cell passes the filters the result is index 0.
		int near_idx = 0;
		
		for(int i=0; i<CellCount; ++i){
			if(!CanPassThrough(i)){
				continue;
			}
			
			// With the landing check on, cells lacking m_landing are skipped as well.
			if(is_landing_check){
				if(!ShipCells[i].m_landing){
					continue;
				}
			}
			
			// 通れる場所.
			Vector3 cell_pos = base.GetCellPosition(i);
			Vector3 vec = conv_pos - cell_pos;
			float sq_dist = vec.x * vec.x + vec.z * vec.z;
			
			if(sq_dist < min_len){
				min_len = sq_dist;
				near_idx = i;
			}
		}
		
		return near_idx;
	}

	/// <summary>
	/// 指定した座標付近の近隣セルのインデックスを取得.
	/// </summary>
	/// <returns>The nearest cell index.</returns>
	/// <param name="pos">Position.</param>
	/// <param name="center_cell_idx">Center cell index.</param>
	/// <param name="size_r">Size r.</param>
	/// <param name="is_landing_check">Is landing check.</param>
	public int GetNearestNeighborCellIndex(Vector3 pos, int center_cell_idx, int size_r, bool is_landing_check=false)
	{
		Vector3 conv_pos = Origin + ConvertToNoTilt(pos);
		
		float min_len = float.MaxValue;
		// -1 marks that no window cell has qualified yet.
		int near_idx = -1;
		
		// Searches a (2r + 1) by (2r + 1) window. For r = 1, 10 columns and center 25, the indices
		// are 14 to 16, 24 to 26 and 34 to 36.
		int x_size = size_r * 2 + 1;
		int y_size = size_r * 2 + 1;
		
		for(int x=0; x<x_size; ++x){
			for(int y=0; y<y_size; ++y){
				int even_idx = center_cell_idx + x - size_r + (y - size_r) * ColumnCount;
				
				// Only indices outside 0 to CellCount - 1 are dropped here.
				if(even_idx >= 0 && even_idx < CellCount){
					if(!CanPassThrough(even_idx)){
						continue;
					}
					
					if(is_landing_check){
						if(!ShipCells[even_idx].m_landing){
							continue;
						}
					}
					
					// 通れる場所.
					Vector3 cell_pos = base.GetCellPosition(even_idx);
					Vector3 vec = conv_pos - cell_pos;
					float sq_dist = vec.x * vec.x + vec.z * vec.z;
					
					if(sq_dist < min_len){
						min_len = sq_dist;
						near_idx = even_idx;
					}
				}
			}

			// 近隣で通行不能の場合、通行可能なポイントを探索し、そのセルへ.
			if(near_idx == -1){
				near_idx = GetNearestCellIndex(pos, is_landing_check);
			}
		}

		return near_idx;
	}

	/// <summary>
	/// 指定した座標から一番近い着陸可能なセルのインデックスを取得.
	/// </summary>
	/// <returns>The nearest landing cell index.</returns>
	/// <param name="pos">Position.</param>
	public int GetNearestLandingCellIndex(Vector3 pos)
	{
		// The same whole-grid search, limited to cells flagged for landing.
		return GetNearestCellIndex(pos, true);
	}

	/// <summary>
	/// 指定した座標付近の近隣セルのインデックスを取得.
	/// </summary>
	/// <returns>The nearest landing cell index.</returns>
	/// <param name="pos">Position.</param>
	/// <param name="center_cell_size">Center cell index.</param>
	/// <param name="size_r">Size r.</param>
	public int GetNearestLandingNeighborCellIndex(Vector3 pos, int center_cell_size, int size_r)
	{
		return GetNearestNeighborCellIndex(pos, center_cell_size, size_r, true);
	}


	public override Vector3 Origin {
		get {
			// Origin follows the base node's current world position, so moving the node moves
			// every cell.
			return GetGridBasePostion();
		}
	}

	/// <summary>
	/// 自機のセルの中心の位置を取得
	/// (自機グリッドでオーバーライド).
	/// </summary>
	/// <returns>The nearest cell center.</returns>
	/// <param name="pos">Position.</param>
	public override Vector3 GetNearestCellCenter(Vector3 pos) {
		// -1 from GetCellIndex, meaning outside the grid, yields Vector3.zero rather than a cell
		// center.
		int idx = GetCellIndex(pos);
		if(idx < 0){
			return Vector3.zero;
		}
		Vector3 cell_center = GetCellPosition(idx);

		float half_width = m_cellSize * 0.5f;
		float half_height = m_cellSize * 0.5f;

		// 傾きを加味した座標系へ変換.
		float rot_z = BtlFunc.DEGtoRAD(GetGridBaseRotY());
		float sin_val = BtlFunc.BtlSin(rot_z);
		float cos_val = BtlFunc.BtlCos(rot_z);

		var pos_off = Vector3.zero;
		// Adds half a cell along the base node's right axis (cos, -sin) and forward axis (sin,
		// cos) in XZ, turning the cell's corner into its center. At 0 degrees with cell size 2,
		// the offset is (1, 0, 1).
		pos_off.x += half_height * sin_val + half_width * cos_val;
		pos_off.z += half_height * cos_val - half_width * sin_val;

		cell_center.x += pos_off.x;
		cell_center.z += pos_off.z;

		return cell_center;
	}


	/// <summary>
	/// 指定したインデックスのセルの中心座標取得
	/// (自機グリッドでオーバーライド).
	/// </summary>
	/// <returns>The cell center.</returns>
	/// <param name="index">Index.</param>
	public override Vector3 GetCellCenter(int index) {
		// The same half-cell offset as GetNearestCellCenter, applied to a known index.
		Vector3 cell_center = GetCellPosition(index);

		float half_width = m_cellSize * 0.5f;
		float half_height = m_cellSize * 0.5f;

		// 傾きを加味した座標系へ変換.
		float rot_z = BtlFunc.DEGtoRAD(GetGridBaseRotY());
		float sin_val = BtlFunc.BtlSin(rot_z);
		float cos_val = BtlFunc.BtlCos(rot_z);

		var pos_off = Vector3.zero;
		pos_off.x += half_height * sin_val + half_width * cos_val;
		pos_off.z += half_height * cos_val - half_width * sin_val;

		cell_center.x += pos_off.x;
		cell_center.z += pos_off.z;

		return cell_center;
	}

	/// <summary>
	/// 指定したインデックスのセルの原点位置取得
	/// (自機グリッドでオーバーライド).
	/// </summary>
	/// <returns>The cell position.</returns>
	/// <param name="index">Index.</param>
	public override Vector3 GetCellPosition(int index) {
		int row = GetRow(index);
		int col = GetColumn(index);
		
		// The local offset is column along X, row along Z and the cell's height along Y. Column 2,
		// row 1, cell size 2 and height 0.5 give (4, 0.5, 2) before the base node's full rotation
		// is applied.
		float cell_size_x = col * m_cellSize;
		float cell_size_z = row * m_cellSize;
		float cell_size_y = ShipCells[index].m_height;

		Matrix4x4 mt = Matrix4x4.identity;
		mt.SetTRS (Vector3.zero, m_grid_base_node.rotation, Vector3.one);

		return Origin + mt.MultiplyPoint(new Vector3(cell_size_x, cell_size_y, cell_size_z));
	}
	
	// 指定の位置を含むセルのインデックスを返す
	public override int GetCellIndex(Vector3 pos) {
		// 変換
		Vector3 conv_pos = Origin + ConvertToNoTilt(pos);

		// Out-of-bounds positions return -1, which GetNearestCellCenter checks for.
		if(!base.IsInBounds(conv_pos)){
			return -1;
		}
		
		// This is the unrotated offset again, and the int casts truncate toward zero. With cell
		// size 2 and 4 columns, an offset of (5, y, 3) gives x 2, z 1 and index 6.
		Vector3 normPos = conv_pos - Origin;
		int x = (int)(normPos.x / m_cellSize);
		int z = (int)(normPos.z / m_cellSize);
		
		int index = (z * m_numberOfColumns) + x;
		return index;
	}


	public override bool IsInBounds(Vector3 pos) {
		// Positions are unrotated first so the base bounds check works on an axis-aligned grid.
		Vector3 conv_pos = Origin + ConvertToNoTilt(pos);
		return base.IsInBounds(conv_pos);
	}


	/// <summary>
	/// エディタモードで、Gizmoでグリッドを描画.
	/// </summary>
	public override void OnDrawGizmos() {
		DrawGrid(Origin, m_numberOfRows, m_numberOfColumns, m_cellSize, Gizmos.color);
	}


	/// <summary>
	/// 指定の座標から、傾いていないvector3座標を算出.
	/// </summary>
	/// <returns>Vector3.</returns>
	/// <param name="pos">Position.</param>
	public Vector3 ConvertToNoTilt(Vector3 pos)
	{
		// Projects pos onto the line of the grid's X edge and the line of its Z edge, both
		// starting at Origin with y set to 0, and takes each projection's distance from the origin
		// as the unrotated x and z.
		Vector3 conv_vec = Vector3.zero;
		
		float rot_z = BtlFunc.DEGtoRAD(GetGridBaseRotY());
		float sin_val = Mathf.Sin(rot_z);
		float cos_val = Mathf.Cos(rot_z);

		Vector3 grid_origin = Origin;
		grid_origin.y = 0.0f;

		// グリッドの中心と、グリッド右側の線分との交点を算出.
		Vector3 grid_x_end_pos = grid_origin;
		grid_x_end_pos.x += Width * cos_val;
		grid_x_end_pos.z -= Width * sin_val;

		Vector3 pos_on_grid_x = GetNearestPosOnLine(pos, grid_origin, grid_x_end_pos);
		conv_vec.x = (pos_on_grid_x - grid_origin).magnitude;

		// グリッドの中心と、グリッド左側の線分との交点を算出.
		Vector3 grid_z_end_pos = grid_origin;
		grid_z_end_pos.x += Height * sin_val;
		grid_z_end_pos.z += Height * cos_val;
		Vector3 pos_on_grid_z = GetNearestPosOnLine(pos, grid_origin, grid_z_end_pos);
		conv_vec.z = (pos_on_grid_z - grid_origin).magnitude;
		
		// x座標が正の領域に補正.
		float normalAmAn_x = Height * sin_val;
		float normalAmAn_z = Height * cos_val;
		
		// The cross product of the Z edge with (projection + Z edge - origin) reduces to -Height
		// times the signed distance along the X edge. It is therefore >= 0 exactly when the
		// projection lies at or behind the origin, and x is then made negative.
		float tempx2 = pos_on_grid_x.x + normalAmAn_x - grid_origin.x;
		float tempy2 = pos_on_grid_x.z + normalAmAn_z - grid_origin.z;
		float condval = normalAmAn_x * tempy2 - tempx2 * normalAmAn_z;
		if(condval >= 0.0f)
		{
			conv_vec.x = -conv_vec.x;
		}

		// z座標が負の領域に補正.
		float normalAmAn2_x = Width * cos_val;
		float normalAmAn2_z = Width * sin_val;
		
		// The same test for z: the value reduces to -Width times the signed distance along the Z
		// edge, so a projection at or behind the origin gives a negative z.
		float tempx3 = pos_on_grid_z.x - normalAmAn2_x - grid_origin.x;
		float tempz3 = pos_on_grid_z.z + normalAmAn2_z - grid_origin.z;
		float condval2 = -normalAmAn2_x * tempz3 - tempx3 * normalAmAn2_z;
		
		if(condval2 >= 0.0f){
			conv_vec.z = -conv_vec.z;
		}

		return conv_vec;
	}

	public Vector3 GetNearestPosOnLine(Vector3 point, Vector3 va, Vector3 vb)
	{
		Vector3 vec_a = Vector3.zero;
		Vector3 vec_b = Vector3.zero;

		vec_a.x = vb.x - va.x;
		vec_a.z = vb.z - va.z;

		vec_b.x = point.x - va.x;
		vec_b.z = point.z - va.z;

		// Works in the XZ plane only; input y is ignored and the result has y 0. If va and vb
		// coincide, the normalized direction is zero and va's XZ position is returned.
		Vector3 line_unit = vec_a.normalized;
		float dot_val = Vector3.Dot(line_unit, vec_b);

		Vector3 line_result = Vector3.zero;
		line_result.x = va.x + (line_unit.x * dot_val);
		line_result.z = va.z + (line_unit.z * dot_val);
		line_result.y = 0.0f;

		return line_result;
	}

	public void GetPassNeighborCellIdx(ref int[] out_neighbor_cell_idx, int center_cell_idx)
	{
		// The output array must hold exactly eight entries; otherwise the debug break runs and the
		// array is left unchanged.
		if (out_neighbor_cell_idx.Length != NEIGHBOR_CELL_COUNT)
		{
			// 配列サイズが不正.

			BtlFunc.DEBUG_BREAK ();
			return;
		}

		// Neighbors in row-major order: the row above left to right, then left and right, then the
		// row below. With 4 columns and center 10, these are 5, 6, 7, 9, 11, 13, 14, 15.
		int[] all_neighbor_cell_idx = new int[NEIGHBOR_CELL_COUNT] {
			center_cell_idx - ColumnCount - 1, center_cell_idx - ColumnCount,center_cell_idx - ColumnCount + 1,
			center_cell_idx - 1,												 center_cell_idx + 1,
			center_cell_idx + ColumnCount - 1, center_cell_idx + ColumnCount, center_cell_idx + ColumnCount + 1
		};

		for(int i=0; i<NEIGHBOR_CELL_COUNT; ++i)
		{
			bool is_pass = false;
			
			// 配置可能判定
			if(IsValidIndexRange(all_neighbor_cell_idx[i])){
				if(CanPassThrough(all_neighbor_cell_idx[i])){
					is_pass = true;
				}
			}
			
			// 配置不可能な場合、セル番号を算出.
			if(is_pass){
				out_neighbor_cell_idx[i] = all_neighbor_cell_idx[i];
			}
			else{
				// Slots that are out of range or not passable get -1, so each direction keeps a
				// fixed position in the output.
				out_neighbor_cell_idx[i] = -1;
			}
		}
	}


	public bool IsShip(int index)
	{
		return ShipCells[index].IsShip;
	}
	
	public bool IsOcean(int index)
	{
		return ShipCells[index].IsOcean;
	}



	Vector3 GetGridBasePostion()
	{
		// Without a base node, the grid sits at the world origin.
		if(m_grid_base_node != null){
			return m_grid_base_node.position;
		}
		return Vector3.zero;
	}

	/// <summary>
	/// 指定の原点・セルサイズからグリッドを描画.
	/// </summary>
	/// <param name="origin">Origin.</param>
	/// <param name="rows">Rows.</param>
	/// <param name="cols">Cols.</param>
	/// <param name="cell_size">Cell size.</param>
	/// <param name="color">Color.</param>
	private void DrawGrid(Vector3 origin, int rows, int cols, float cell_size, Color color) {
		float width = cols * cell_size;
		float height = rows * cell_size;
		int i;
		// Drawing rows + 1 lines along the X axis and columns + 1 along Z closes every cell's
		// border; Debug.DrawLine shows them in the scene view.
		for (i = 0; i < rows + 1; ++i) {
			Vector3 start = origin + i * cell_size * GetKZAxis();
			Vector3 end = start + width * GetKXAxis();
			Debug.DrawLine(start, end, color);
		}
		for (i = 0; i < cols + 1; ++i) {
			Vector3 start = origin + i * cell_size * GetKXAxis();
			Vector3 end = start + height * GetKZAxis();
			Debug.DrawLine(start, end, color);
		}
	}

	private float CrossXZ(float ax, float az, float bx, float bz)
	{
		return (ax * bz - bx * az);
	}
	
	public static Transform CreateGirdBaseNode(Transform parent, Transform grid_center_node, int column, int row, float cell_size)
	{
		GameObject grid_base = new GameObject("grid_base");
		grid_base.transform.parent = parent;
		// The world position is computed without rotation, and the identity localRotation makes
		// the node take on the parent's rotation.
		grid_base.transform.position = CalcGridBaseNodePosition(grid_center_node, column, row, cell_size);
		grid_base.transform.localRotation = Quaternion.identity;
		return grid_base.transform;
	}

	/// <summary>
	/// グリッド基準ノードの座標を計算.
	/// </summary>
	/// <returns>The grid base node position.</returns>
	/// <param name="grid_center_node">Grid center node.</param>
	/// <param name="column">Column.</param>
	/// <param name="row">Row.</param>
	/// <param name="cell_size">Cell size.</param>
	public static Vector3 CalcGridBaseNodePosition(Transform grid_center_node, int column, int row, float cell_size)
	{
		// グリッド中心から、左下ピクセルをまず求める.
		Vector3 left_under_pos = grid_center_node.position;
		// Subtracting half a cell turns the center node into the corner of the middle cell, then
		// (column - 1) / 2 and (row - 1) / 2 whole cells reach the grid corner. Center (10, 0,
		// 10), 5 columns, 3 rows and cell size 2 give (9, 0, 9), offsets 2 and 1, and a base at
		// (5, 0, 7). For an even count such as 4, the offset truncates to 1.
		left_under_pos.x -= cell_size * 0.5f;
		left_under_pos.z -= cell_size * 0.5f;
		
		// 左下ピクセルを基点に、[0, 0] となるような座標補正を算出.
		int pivot_offset_col = (column - 1) / 2;
		int pivot_offset_row = (row - 1) / 2;
		
		Vector3 calc_node_pos = Vector3.zero;
		calc_node_pos.x = left_under_pos.x - (pivot_offset_col * cell_size);
		calc_node_pos.z = left_under_pos.z - (pivot_offset_row * cell_size);
		calc_node_pos.y = left_under_pos.y;
		
		return calc_node_pos;
	}
}
