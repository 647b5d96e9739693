/// <summary>
/// Cost and materials of one job change.
/// </summary>
public class SvHeroJobChangeData
{
	public int hero_id;			// クルーID
	public int job_change_price;	// 転職費用
	public int job_level;		// 目標クルーレベル
	public SvItemData[] materials;	// 材料
}
