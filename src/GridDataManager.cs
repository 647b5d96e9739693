/*
 * Caches ship grid data per grid id in one static dictionary shared by the whole program.
 * GetGridData reads a text asset the first time an id is asked for and returns the cached object
 * after that. The editing helpers list, number, replace and remove entries in that cache only, and
 * none of them writes a file.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 船のグリッドデータ(グリッドIDごとのファイル)を読み込んで持つ
/// </summary>
public static class GridDataManager
{
	private const string DATA_PATH = "Assets/Download/Data/Grid/";

	private static Dictionary<int, ShipGridData> s_grid_data = new Dictionary<int, ShipGridData>();

	// グリッドデータのファイル
	public static string GetAssetPath(int grid_id)
	{
		// Grid id 12 gives Assets/Download/Data/Grid/grid_12.txt.
		return DATA_PATH + "grid_" + grid_id + ".txt";
	}

	// グリッドデータを取得(初回はファイルから読み込む)。ファイルが無ければ null
	public static ShipGridData GetGridData(int grid_id)
	{
		ShipGridData data;
		if (s_grid_data.TryGetValue(grid_id, out data))
		{
			return data;
		}

		TextAsset t = ResourceLoader.Load(GetAssetPath(grid_id)) as TextAsset;
		// A failed load is not cached, so every later call for that id tries the asset again.
		if (t == null)
		{
			BtlFunc.DEBUG_WARNING("グリッドデータが読み込めませんでした : " + grid_id);
			return null;
		}

		TextReader reader = new TextReader(t.bytes);
		data = new ShipGridData();
		data.TextRead(reader);
		reader.Close();

		s_grid_data[grid_id] = data;
		return data;
	}

	// 船レベルデータにある全グリッドデータを読み込む(編集ツール用)
	public static void LoadGriDataAll()
	{
		foreach (ClShipLevelData level_data in DataTableManager.GetDatas<ClShipLevelData>().Values)
		{
			// Ids of zero or less mean the row has no grid, so they are skipped.
			if (0 < level_data.grid_id)
			{
				GetGridData(level_data.grid_id);
			}
		}
	}

	// 読み込んでいるグリッドID(昇順)
	public static List<int> GetGridIDs()
	{
		List<int> ids = new List<int>(s_grid_data.Keys);
		ids.Sort();
		return ids;
	}

	// 未使用の次のグリッドID
	public static int NextGridID()
	{
		// Gives one past the largest cached id: ids 2 and 7 give 8, not the free 1. An empty cache
		// gives 1.
		int next = 1;
		foreach (int id in s_grid_data.Keys)
		{
			if (next <= id)
			{
				next = id + 1;
			}
		}
		return next;
	}

	// グリッドデータを置きかえる(無ければ追加)
	public static void UpdateGridData(int grid_id, ShipGridData data)
	{
		s_grid_data[grid_id] = data;
	}

	public static void RemoveGridData(int grid_id)
	{
		s_grid_data.Remove(grid_id);
	}
}
