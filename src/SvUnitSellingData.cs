/// <summary>
/// Sale price by unit id, split between hero and crew.
/// </summary>
public class SvUnitSellingData
{
	public int id;				// 機兵id
	public int hero_price;		// HERO売却
	public int crew_price;		// CREW売却
}
