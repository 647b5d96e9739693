/*
 * Loads a ship for grid editing without a battle. Load fills the Ship base fields, then runs the
 * level, model, node and grid loaders in that order, gathers the ship parts under the model, and
 * attaches a hidden copy of the collision model on its own layer. LoadGrid builds the grid from
 * the grid data under edit, or falls back to the base loader when there is none. SetGrid lets the
 * editor replace the grid afterwards.
 */
using UnityEngine;

/// <summary>
/// 船グリッド編集(EditGrid)の船. 戦闘なしでモデル・ノード・当たり判定モデルを読み, グリッドは編集中のデータから作る.
/// </summary>
public class EditGridShip : Ship
{
	// 当たり判定のレイヤー (EditGridのレイが当てる)
	const int COLLISION_LAYER = 9;

	// 高さを測る当たり判定のモデル (測る時だけ出す)
	public GameObject	mesh_for_shipmdl;
	// グリッドの大きさを決めるモデル
	public Renderer		mesh_for_grid;

	// 編集中のグリッドデータ
	ShipGridData		m_edit_grid_data;

	public Transform GridNode { get { return m_grid_base_node; } }
	public Transform GridCenterNode { get { return m_grid_center_node; } }
	public Transform[] GetShipObjNode { get { return m_ship_obj_node_trans; } }

	public void SetGrid(ShipGrid grid)
	{
		m_grid = grid;
	}

	/// <summary>
	/// ロード. grid_dataがnullならマスなしの船になる.
	/// </summary>
	public void Load(BtlPlayer my_player, BtlPlayer en_player, int ship_id, int pl_idx, int idx, SvShipAllData ship_all_data, ShipGridData grid_data)
	{
		m_my_player = my_player;
		m_en_player = en_player;
		m_ship_id = ship_id;
		m_pl_idx = pl_idx;
		m_index = idx;
		m_ship_all_data = ship_all_data;
		m_level = ship_all_data.level;
		m_cl_ship_data = DataTableManager.GetData<ClShipData>(ship_id);
		m_edit_grid_data = grid_data;

		LoadLevelData();
		LoadModel();
		LoadNode();
		// The grid is built after the nodes; the override reads m_grid_center_node, which it does
		// not set itself.
		LoadGrid();

		// 船パーツはモデルに置かれているもの
		m_ship_object = GetComponentsInChildren<ShipObject>(true);
		// Overwritten with the first Renderer found under the loaded model, so a value assigned
		// before Load does not survive it.
		mesh_for_grid = m_model_ship.m_mdl.GetComponentInChildren<Renderer>();

		// 当たり判定のモデル
		GameObject col = ResourceLoader.Load(GetMdlPath(m_cl_level_data.col_mdl, m_cl_ship_data.ship_type)) as GameObject;
		// If the prefab is not found, an empty object named after col_mdl is made instead, so the
		// parenting and layer steps below still have a target.
		mesh_for_shipmdl = (col != null) ? Instantiate(col) : new GameObject(m_cl_level_data.col_mdl);
		mesh_for_shipmdl.transform.parent = transform;
		mesh_for_shipmdl.transform.localPosition = Vector3.zero;
		// The true argument includes inactive children, and the result includes the root itself,
		// so every object in the hierarchy gets the layer.
		foreach (Transform t in mesh_for_shipmdl.GetComponentsInChildren<Transform>(true))
		{
			t.gameObject.layer = COLLISION_LAYER;
		}
		mesh_for_shipmdl.SetActive(false);
	}

	protected override void LoadGrid()
	{
		// With no edited data the ship loads its grid the usual way, which gives the gridless ship
		// that Load describes for a null grid_data.
		if (m_edit_grid_data == null)
		{
			base.LoadGrid();
			return;
		}
		m_grid_base_node = ShipGrid.CreateGirdBaseNode(transform, m_grid_center_node, m_edit_grid_data.m_numberOfColumns, m_edit_grid_data.m_numberOfRows, m_edit_grid_data.m_cellSize);
		m_grid = new ShipGrid(m_grid_base_node, m_edit_grid_data);
	}
}
