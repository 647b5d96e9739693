using UnityEngine;

/// <summary>
/// スカウトラインナップテーブルデータ
/// </summary>
public class SvScoutLineupData
{
	public int id;						// ラインナップ（場所）
	public int scout_category_type;		// 場所の種類　総合、ギフト、名前指名
	public int resource_type;			// 通貨の種類　プレミアム、フリー
	/// <summary>
	/// Zero means no group. Entries with the same group id of 1 or more are mutually exclusive.
	/// </summary>
	public int group_id;				// 排他グループ　0はなしで、1以上は排他グループ
	public int price;					// 表示価格
}
