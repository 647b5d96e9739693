/// <summary>
/// Defines integer item type codes used to key item data and icon lookups, such as the item_type
/// that IconTagDef.OverWriteItemId switches on. The codes are not contiguous. Values of 100 and
/// above form a separate range apart from 1 to 56.
/// </summary>
public class ItemDef
{
	// 共通
	public const int GOLD = 1;
	public const int FOOD = 2;
	public const int CP = 3;

	public const int SHIP = 4;
	public const int SHIP_OBJECT = 5;

	// かけら
	public const int HERO = 6;
	public const int CREW = 7;

	public const int STAMINA_RECOVERY_POTION = 8;
	public const int PVP_RECOVERY_POTION = 9;
	public const int GACHA_TICKET = 10;

	public const int SHIP_DESIGN_DRAWING = 17;
	public const int HERO_WANTED_POSTER = 18;
	public const int STAMINA_RECOVERY = 19;

	public const int LANDMARK = 20;

	public const int PVP_RECOVERY = 25;
	public const int FREE_GACHA_POINT = 26;
	public const int DECORATION_POINT = 27;
	public const int VIP_POINT = 28;
	public const int PERIDOT_POINT = 29;
	/// <summary>
	/// GA_COST_RECOVERY_POTION (30) is not in OverWriteItemId's list, while GA_COST_RECOVERY (31)
	/// is, so only 31 has its id set to 0.
	/// </summary>
	public const int GA_COST_RECOVERY_POTION = 30;
	public const int GA_COST_RECOVERY = 31;
	public const int TRAVEL_POINT = 32;
	public const int MY_GUILD_POINT = 33;
	public const int GUILD_POINT = 34;
	public const int JOB_CHANGE_MATERIAL = 35;
	public const int DOCKYARD_POINT = 36;

	public const int UNIQ_CREW = 37;
	public const int RENTAL_HERO = 38;
	public const int SALE_SHIP = 39;

	public const int GUILD_CHAIN_COST_RECOVERY = 40;
	public const int RECOVERY_HERO = 41;
	public const int KEY = 42;                          //コーラアニメのキー

    public const int EFFECT = 43;                       //エフェクト
    public const int GUILD_CHAIN_COST_RECOVERY_POTION = 44;
	public const int QUEST_UNLOCK = 45;
	public const int SHIP_ADVANCED_DESIGN_DRAWING = 46;
	public const int HERO_WANTED_POSTER_LEGEND = 47;
	public const int CREW_LEGEND = 48;
	public const int PRESENT_HERO = 49;
	public const int HERO_SELL_MEDAL = 50;
	public const int EXCHANGE_POINT = 51;
	public const int CONQUEST_EXCHANGE_POINT = 52;
	public const int HONOR = 53;
	public const int SHIP_SUPER_DESIGN_DRAWING = 54;
	public const int CONQUEST_MATERIAL_POINT = 55;
	public const int CREW_LIMIT_BREAK_FOOD = 56;

	// 以下、全て　架空ItemDef
	public const int MONKEY = 100;
	public const int PARROT = 200;
	public const int MONKEY_LADY = 300;
	public const int GOLD_RESOURCE_TICKET = 1000; //つかったら、GOLDアイテムが手に入る
	public const int FOOD_RESOURCE_TICKET = 2000; // つかったら、FOODアイテムが手に入る
	/// <summary>
	/// BUY_CP is in IconTagDef.OverWriteItemId's list, so its icon is looked up as (3000, 0).
	/// </summary>
	public const int BUY_CP = 3000;               // jsonに返答があるリソース一覧で使われている架空のITEM DEFF(IconTagDefの無理やり上書きで用いている)
}
