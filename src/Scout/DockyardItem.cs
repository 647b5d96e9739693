namespace Scout
{

/// <summary>
/// A slot of the dockyard lineup (ship or design drawing), bought with the resource of
/// resource_type.
/// </summary>
public class DockyardItem : IScoutItem
{
	private SvUserDockyardItemData m_data;

	public static DockyardItem New(SvUserDockyardItemData data)
	{
		DockyardItem ret = new DockyardItem();
		ret.m_data = data;
		return ret;
	}

	public PurchaceCategory PurchaseCategory { get { return PurchaceCategory.Dockyard; } }

	public int Index { get { return m_data.index; } }
	public long ItemId { get { return m_data.param_id; } }
	public int ItemType { get { return m_data.item_type; } }
	public int Num { get { return m_data.num; } }
	public int Level { get { return m_data.level; } }
	public ConsumeType Resource { get { return ScoutCell.Conv2Enum(m_data.resource_type); } }
	public int Price { get { return m_data.price; } }
	public int DockyardCategoryType { get { return m_data.dockyard_category_type; } }
	public int GroupId { get { return m_data.group_id; } }
}

} // end of Scout
