namespace Scout
{

/// <summary>
/// An offer sold for a resource at a price.
/// </summary>
public abstract class ScoutSellingItemBase : IScoutItem
{
	public abstract PurchaceCategory PurchaseCategory { get; }
	public abstract ConsumeType Resource { get; }
	public abstract int Price { get; }
	public abstract SvUserCrewData UserCrewData { get; }
}

/// <summary>
/// A slot of the scout lineup (hero, crew or item), bought with the resource of resource_type.
/// </summary>
public class ScoutItem_Lineup : ScoutSellingItemBase
{
	private SvUserScoutItemData m_data;
	private SvUserCrewData m_crew;

	public static ScoutItem_Lineup New(SvUserScoutItemData data, SvUserCrewData[] crew_data)
	{
		ScoutItem_Lineup ret = new ScoutItem_Lineup();
		ret.m_data = data;
		// A crew slot names its crew by param_id; the crew itself comes in scout_crew_datas.
		if (crew_data != null)
		{
			ret.m_crew = System.Array.Find(crew_data, i => i.user_crew_id == data.param_id);
		}
		return ret;
	}

	public override PurchaceCategory PurchaseCategory { get { return PurchaceCategory.Normal; } }
	public override ConsumeType Resource { get { return ScoutCell.Conv2Enum(m_data.resource_type); } }
	public override int Price { get { return m_data.price; } }
	public override SvUserCrewData UserCrewData { get { return m_crew; } }

	public int Index { get { return m_data.index; } }
	public ScoutCategoryDef Category { get { return (ScoutCategoryDef)m_data.scout_category_type; } }
	public long ParamId { get { return m_data.param_id; } }
	public int ItemKind { get { return m_data.item_type; } }
	public int Num { get { return m_data.num; } }
	public int GroupId { get { return m_data.group_id; } }
}

} // end of Scout
