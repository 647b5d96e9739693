/// <summary>
/// Groups a growth type number with its array of crew level entries.
/// </summary>
public class SvCrewGrowthTypeData
{
	public int growth_type;								// 育成タイプ
	public SvCrewLevelData[] level;						// レベルマスター
}
