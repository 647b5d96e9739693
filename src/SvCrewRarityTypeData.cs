/// <summary>
/// Groups a rarity type number with its array of crew rarity entries.
/// </summary>
public class SvCrewRarityTypeData
{
	public int rarity_type;				// レアリティタイプ
	public SvCrewRarityData[] rarity;		// レアリティ
}
