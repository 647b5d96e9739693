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
}
