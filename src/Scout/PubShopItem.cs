namespace Scout
{

/// <summary>
/// A slot of a shop whose lineup is a SvUserPubShopItem list.
/// </summary>
public abstract class PubShopItem : IScoutItem
{
	protected SvUserPubShopItem m_data;

	public abstract PurchaceCategory PurchaseCategory { get; }

	public int Index { get { return m_data.index; } }
	public int ItemType { get { return m_data.item_type; } }
	public int ItemId { get { return m_data.item_id; } }
	public int Num { get { return m_data.item_num; } }
	public int Price { get { return m_data.price; } }
}

/// <summary>
/// A slot of the decoration point shop, paid in decoration points.
/// </summary>
public class DecorationPointItem : PubShopItem
{
	public static DecorationPointItem New(SvUserPubShopItem data)
	{
		DecorationPointItem ret = new DecorationPointItem();
		ret.m_data = data;
		return ret;
	}

	public override PurchaceCategory PurchaseCategory { get { return PurchaceCategory.DecorationPoint; } }
}

/// <summary>
/// A slot of the GA (peridot point) shop, paid in peridot points.
/// </summary>
public class GaShopItem : PubShopItem
{
	public static GaShopItem New(SvUserPubShopItem data)
	{
		GaShopItem ret = new GaShopItem();
		ret.m_data = data;
		return ret;
	}

	public override PurchaceCategory PurchaseCategory { get { return PurchaceCategory.GaShop; } }
}

} // end of Scout
