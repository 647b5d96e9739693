using System;

/// <summary>
/// One lineup entry. Depending on what it holds, hero_data or item_data may be set.
/// </summary>
[Serializable]
public class SvGachaLineup
{
	/// <summary>
	/// データ判別用ユニークID 
	/// </summary>
	public long uniq_id; 

	/// <summary>
	/// ピックアップ中
	/// </summary>
	public int is_pickup; 

	/// <summary>
	/// セミピックアップ中
	/// </summary>
	public int is_semi_pickup; 

	public SvGachaHero hero_data; 

	public SvItemData item_data;

	/// <summary>
	/// Current and maximum counts for this entry.
	/// </summary>
	public int num_max;

	public int num_crnt;

    // 箱内のサブデータ時の番号
    public int sub_box_index;
}
