using System.IO;
using UnityEngine;

/// <summary>
/// 編成エディットのデータ保存: 陣形データを Tool/EditFormation/Data/GameConst/formation_data.txt に書く.
/// </summary>
public static class EditSaveFormationData
{
	/// <summary>
	/// マージツールがまとめた陣形データを保存する. 形は読み込み側 (DataTableLoader, マージツール) と同じ: 型名, 件数, 各レコード.
	/// </summary>
	public static void SaveFromMergeTool(BtlShipFormationData[] datas)
	{
		string path = Path.Combine(Application.dataPath, "Tool", "EditFormation", "Data", "GameConst", "formation_data.txt");
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		using (TextWriter tw = new TextWriter(path))
		{
			tw.WriteString(typeof(BtlShipFormationData).Name);
			tw.WriteInt32(datas.Length);
			foreach (BtlShipFormationData data in datas)
			{
				data.TextWrite(tw);
			}
		}
		Debug.Log(path + " を保存しました");
	}
}
