namespace Scout
{

/// <summary>
/// A slot of the decoration point shop, paid in decoration points.
/// </summary>
public class DecorationPointItem : IScoutItem
{
	private SvUserPubShopItem m_data;

	public static DecorationPointItem New(SvUserPubShopItem data)
	{
		DecorationPointItem ret = new DecorationPointItem();
		ret.m_data = data;
		return ret;
	}

	public PurchaceCategory PurchaseCategory { get { return PurchaceCategory.DecorationPoint; } }

	public int Index { get { return m_data.index; } }
	public int ItemType { get { return m_data.item_type; } }
	public int ItemId { get { return m_data.item_id; } }
	public int Num { get { return m_data.item_num; } }
	public int Price { get { return m_data.price; } }
}

/// <summary>
/// A slot of the GA (peridot point) shop, paid in peridot points.
/// </summary>
public class GaShopItem : IScoutItem
{
	private SvUserPubShopItem m_data;

	public static GaShopItem New(SvUserPubShopItem data)
	{
		GaShopItem ret = new GaShopItem();
		ret.m_data = data;
		return ret;
	}

	public PurchaceCategory PurchaseCategory { get { return PurchaceCategory.GaShop; } }

	public int Index { get { return m_data.index; } }
	public int ItemType { get { return m_data.item_type; } }
	public int ItemId { get { return m_data.item_id; } }
	public int Num { get { return m_data.item_num; } }
	public int Price { get { return m_data.price; } }
}

} // end of Scout
