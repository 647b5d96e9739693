namespace Scout
{

/// <summary>
/// An offer of the premium (crystal) lineup shown at the front of every shop; paid in the resource
/// of point_type and sold out until tm_restock.
/// </summary>
public class PremiumShopItem : IScoutItem
{
	private SvUserPremiumItemData m_data;

	public static PremiumShopItem New(SvUserPremiumItemData data)
	{
		PremiumShopItem ret = new PremiumShopItem();
		ret.m_data = data;
		return ret;
	}

	public PurchaceCategory PurchaseCategory { get { return PurchaceCategory.PremiumItem; } }

	public int LineupId { get { return m_data.lineup_id; } }
	public int ItemType { get { return m_data.item_type; } }
	public int ItemId { get { return m_data.item_id; } }
	public int Num { get { return m_data.item_num; } }
	public int PointType { get { return m_data.point_type; } }
	public int Price { get { return m_data.price; } }
	public int ShopType { get { return m_data.shop_type; } }
	public long RestockTime { get { return m_data.tm_restock; } }
	public int Level { get { return m_data.level; } }
}

} // end of Scout
