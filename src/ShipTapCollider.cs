/*
 * Builds the box colliders used to tap a ship: one base box sized from the owner's level data, and
 * one box per raised height level of the ship's grid. SetOwner must run before CreateCollider,
 * which reads the owner's level data and grid. SetColliderEnabled switches the base box and all
 * level boxes together.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShipTapCollider : TapCollider
{
	private BoxCollider m_collider;			// ベースコライダー
	private BoxCollider[] m_stair_colliders;	// 階段コライダー

	//ベースコライダーゲッター
	public override Collider BaseCollider { get { return m_collider; } }

	// ===================================================================================
	// パブリックメソッド
	// ===================================================================================
	/// <summary>
	/// コライダーの有効無効を切り替える
	/// </summary>
	/// <param name="is_enabled">true:有効、false:無効</param>
	public override void SetColliderEnabled(bool is_enabled)
	{
		m_collider.enabled = is_enabled;
		// 階段にもくっついている場合はすべてのコライダーの有効無効を切り替える
		if (m_stair_colliders != null)
		{
			foreach (var stair_collider in m_stair_colliders)
			{
				stair_collider.enabled = is_enabled;
			}
		}
	}
	
	/// <summary>
	/// オーナーを設定する
	/// </summary>
	/// <param name="owner">オーナーとなるShip</param>
	public override void SetOwner(Ship owner)
	{
		Owner = owner;
		PlIndex = Owner.m_pl_idx;
		ShipIndex = Owner.m_index;
	}
	
	/// <summary>
	/// コライダーを登録する
	/// </summary>
	/// <param name="center">中心座標</param>
	/// <param name="radius">半径（※ダミー引数 未使用）</param>
	public override void CreateCollider(Vector3 center, float radius = 0.0f)
	{
		// コライダーの作成
		var box_coll = gameObject.AddComponent<BoxCollider>();

		float x = Owner.m_cl_level_data.coll_size_x;
		float y = center.y;
		float z = Owner.m_cl_level_data.coll_size_z;
		// The box height is center.y and its center sits at half of that, so the box spans from
		// the ground at local zero up to center.y; a center.y of 4 gives a box from 0 to 4.
		box_coll.size = new Vector3(x, y, z);

		// コライダーの原点は地面。Y軸側に浮かして船の下部にも当たるようにしておく
		Vector3 ct = center;
		ct.y = y * 0.5f;
		box_coll.center = ct;
		m_collider = box_coll;
		Bounds = m_collider.bounds;

		// 段差がある場合は、段差にも当たり判定をつける レイヤーもセットしている
		CreateStairCollider(center.y, Owner.Grid);
	}
	
	// ===================================================================================
	// プライベートメソッド
	// ===================================================================================
	/// <summary>
	/// 段差を検索し、コライダー登録、管理を行う
	/// </summary>
	/// <param name="gird_y">船全体がどれだけ持ち上がっているか</param>
	/// <param name="grid">セル情報</param>
	private void CreateStairCollider(float gird_y, ShipGrid grid)
	{
		// 高さごとのコライダー情報を計算する
		Dictionary<int, StairCollWork> stair_works = CalcStairCollWork(grid);

		// コライダーの生成と設定
		m_stair_colliders = new BoxCollider[stair_works.Count];
		int index = 0;
		foreach (var w in stair_works.Values)
		{
			Vector3 start = Vector3.zero; // x, z の左下がstart (y はつかわない)
			start.x = grid.GetCellPosition(w.left).x;
			start.z = grid.GetCellPosition(w.bottom).z;

			Vector3 end = Vector3.zero; // x, z の右上がend (y はつかわない)
			// The far edges add one CellSize so the box covers the whole last cell; left and right
			// cells at x 0 and 2 with size 1 give a width of 3.
			end.x = grid.GetCellPosition(w.right).x + grid.CellSize;
			end.z = grid.GetCellPosition(w.top).z + grid.CellSize;

			float height = w.height;
			// コライダーの座標はオブジェクトの中心なのでY軸は高さの半分を足す。
			Vector3 center = Vector3.Lerp(start, end, 0.5f);
			// Each level box stands on top of the ship's lift: a height of 1.5 with gird_y of 4
			// gives a center at 4.75 and a box from 4 to 5.5.
			center.y = height * 0.5f + gird_y;

			// コライダーの作成
			var box_coll = gameObject.AddComponent<BoxCollider>();

			box_coll.center = center;
			box_coll.size = new Vector3(end.x - start.x, height, end.z - start.z);
			m_stair_colliders[index++] = box_coll;
		}
	}
	
	/// <summary>
	/// 段差コライダー計算に使うワーククラス
	/// 幅と高さからコライダーを計算する
	/// </summary>
	private class StairCollWork
	{
		public float height = -1; // 高さ
		public int top = -1; // 高さが同じ座標で一番上のセル番号
		public int bottom = -1; // 高さが同じ座標で一番下のセル番号
		public int left = -1; // 高さが同じ座標で一番左のセル番号
		public int right = -1; // 高さが同じ座標で一番右のセル番号
	}
	
	/// <summary>
	/// 段差のコライダー計算
	/// 高さ0(いままでどおり)はスキップ。
	/// </summary>
	/// <param name="grid">セル情報</param>
	/// <returns>階段コライダー計算ワークのディクショナリ</returns>
	private Dictionary<int, StairCollWork> CalcStairCollWork(ShipGrid grid)
	{
		var ret_stair_works = new Dictionary<int, StairCollWork>();
		var cells = grid.ShipCells; // 全セル情報

		// 同じ高さの四角の大きさを求める。
		for (int cell_idx = 0; cell_idx < cells.Length; cell_idx++)
		{
			// Cells are grouped by m_height_level, while the box height comes from m_height of the
			// first cell found at that level.
			int height = cells[cell_idx].m_height_level;

			// 高さ0はスキップ 元の状態と同じにする。
			if (height <= 0) { continue; }

			if (ret_stair_works.ContainsKey(height) == false)
			{
				//初回
				var newcollWork = new StairCollWork();
				newcollWork.height = cells[cell_idx].m_height;
				newcollWork.top = cell_idx;
				newcollWork.bottom = cell_idx;
				newcollWork.left = cell_idx;
				newcollWork.right = cell_idx;
				ret_stair_works.Add(height, newcollWork);
			}
			else
			{
				// 高さが一緒で条件が合うやつ 今は無差別
				if (grid.GetRow(cell_idx) > grid.GetRow(ret_stair_works[height].top))
				{
					ret_stair_works[height].top = cell_idx;
				}
				if (grid.GetRow(cell_idx) < grid.GetRow(ret_stair_works[height].bottom))
				{
					ret_stair_works[height].bottom = cell_idx;
				}
				if (grid.GetColumn(cell_idx) > grid.GetColumn(ret_stair_works[height].right))
				{
					ret_stair_works[height].right = cell_idx;
				}
				if (grid.GetColumn(cell_idx) < grid.GetColumn(ret_stair_works[height].left))
				{
					ret_stair_works[height].left = cell_idx;
				}
			}
		}
		return ret_stair_works;
	}
}
