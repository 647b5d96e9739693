/// <summary>
/// Gifts handed out by the shop; ITEM is the item category they are held under (the legend point
/// is item 600 of it).
/// </summary>
public class ShopGift
{
	public enum ITEM_TYPE
	{
		ITEM = ItemDef.GACHA_TICKET,
	}
}
