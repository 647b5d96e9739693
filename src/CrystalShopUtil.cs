/// <summary>
/// Codes of the premium (crystal) shop offers: what an offer is (item_type), what it is paid in
/// (point_type, an item category) and which shop sells it (shop_type).
/// </summary>
public static class CrystalShopUtil
{
	public static class Crystal_TypeEnum
	{
		public const int HERO = ItemDef.HERO;
		public const int CREW = ItemDef.CREW;
		public const int SHIP = ItemDef.SHIP;
		public const int SHIP_RENT = ItemDef.SALE_SHIP;
		public const int SHIP_DESIGN_DRAWING = ItemDef.SHIP_DESIGN_DRAWING;
		public const int SHIP_ADVANCED_DESIGN_DRAWING = ItemDef.SHIP_ADVANCED_DESIGN_DRAWING;
		public const int SHIP_SUPER_DESIGN_DRAWING = ItemDef.SHIP_SUPER_DESIGN_DRAWING;
	}

	public const int RESOURCE_GOLD = ItemDef.GOLD;
	public const int RESOURCE_FOOD = ItemDef.FOOD;
	public const int RESOURCE_GEM = ItemDef.CP;
	public const int RESOURCE_PEARL_POINT = ItemDef.FREE_GACHA_POINT;
	public const int RESOURCE_DECO_POINT = ItemDef.DECORATION_POINT;
	public const int RESOURCE_PERIDOT_POINT = ItemDef.PERIDOT_POINT;
	public const int RESOURCE_TRAVEL_POINT = ItemDef.TRAVEL_POINT;
	public const int RESOURCE_DOCKYARD_POINT = ItemDef.DOCKYARD_POINT;
	public const int RESOURCE_CONQUEST_REWARD_POINT = ItemDef.CONQUEST_EXCHANGE_POINT;

	public const int SHOP_TYPE_PREMIUM = 1;
}
