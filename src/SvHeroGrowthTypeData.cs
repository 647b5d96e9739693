/// <summary>
/// Groups a growth type number with its array of hero level entries.
/// </summary>
public class SvHeroGrowthTypeData
{
	public int growth_type;							// 育成タイプ
	public SvHeroLevelData[] level;					// レベルマスター
}
