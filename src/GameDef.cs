/// <summary>
/// GameDef holds shared integer codes as public const int fields, plus one nested enum, with no
/// methods or state. Each name prefix (RES_, PLATFORM_, PRIZE_TYPE_, QUEST_, BADGE_, DECK_TYPE_,
/// LEAGUE_ and so on) forms its own code set. Other code compares an incoming int against the
/// matching set, and the BADGE_ set is the one group laid out as bit flags. The sets are plain ints
/// with no type checking, so a value from one group passed where another is expected still
/// compiles, and numbers repeat freely across groups. C# copies const values into the code that
/// uses them, so a changed value reaches other assemblies only once they are rebuilt against this
/// class.
/// </summary>
public class GameDef
{
	/// <summary>
	/// Success is 0, so a nonzero test separates every failure from success. This holds whether the
	/// failure is 301 or a number with no constant here.
	/// </summary>
	public const int	RES_CODE_SUCCESS															= 0;
	public const int	RES_CODE_IAP_VERIFY_FAILURE													= 301;

	/// <summary>
	/// The four result types run 0 to 3 with no gaps and no count constant.
	/// </summary>
	public const int	RES_TYPE_INFO																= 0;
	public const int	RES_TYPE_NORMAL																= 1;
	public const int	RES_TYPE_FATAL																= 2;
	public const int	RES_TYPE_MAINTENANCE														= 3;

	/// <summary>
	/// LANGUAGE_MAX equals the number of languages, so an array sized by it and indexed by
	/// LANGUAGE_JA (0) or LANGUAGE_EN (1) fits exactly. A new language needs the next index and
	/// LANGUAGE_MAX raised with it.
	/// </summary>
	public const int	LANGUAGE_JA										   							= 	0;
	public const int	LANGUAGE_EN										   							= 	1;
	public const int	LANGUAGE_MAX										    					= 	2;

	public const int	PLATFORM_NONE												 				= 0;
	public const int	PLATFORM_IOS												 				= 1;
	public const int	PLATFORM_ANDROID											 				= 2;
	public const int	PLATFORM_VITA												 				= 3;
	/// <summary>
	/// PLATFORM_PC_START (100) and PLATFORM_PC_END (103) are bounds, not platforms. The two PC
	/// platform codes, 101 and 102, sit strictly between them, so a test of start &lt; p &amp;&amp;
	/// p &lt; end picks out exactly those two. A further PC platform would need END moved up.
	/// </summary>
	public const int	PLATFORM_PC_START											 				= 100;
	public const int	PLATFORM_DMM						    					 				= 101;
	public const int	PLATFORM_YAHOO						    					 				= 102;
	public const int	PLATFORM_PC_END						    					 				= 103;

	/// <summary>
	/// Store codes are a separate numbering from the platform codes above. For example,
	/// PLATFORM_ANDROID and STORE_GOOGLE_PLAY are both 2, but nothing in this class maps a platform
	/// to a store.
	/// </summary>
	public const int	STORE_NONE													 				= 0;
	public const int	STORE_APP_STORE												 				= 1;
	public const int	STORE_GOOGLE_PLAY											 				= 2;
	public const int	STORE_PSSTORE												 				= 3;
	public const int	STORE_DMM													 				= 4;
	public const int	STORE_YAHOO_WALLET											 				= 5;

	/// <summary>
	/// Rarities 1 to 6 are consecutive, with 0 as none.
	/// </summary>
	public const int	RARITY_NONE													 				= 0;
	public const int	RARITY_1													 				= 1;
	public const int	RARITY_2													 				= 2;
	public const int	RARITY_3													 				= 3;
	public const int	RARITY_4													 				= 4;
	public const int	RARITY_5													 				= 5;
	public const int	RARITY_6													 				= 6;
	/// <summary>
	/// RARITY_MAX is one past RARITY_6, so an array of length 7 covers indexes 0 through 6.
	/// RARITY_101 lies outside that range, and indexing such an array with it would throw
	/// IndexOutOfRangeException.
	/// </summary>
	public const int	RARITY_MAX													 				= 7;
	public const int	RARITY_101													 				= 101;

	/// <summary>
	/// CARD_MAX and PRESENT_BOX_MAX_SIZE are both 200, but they are independent values. Changing
	/// one leaves the other as it is.
	/// </summary>
	public const int	CARD_MAX													 				= 200;
	public const int	PRESENT_BOX_MAX_SIZE												 		= 200;

	/// <summary>
	/// Specialist kinds run from 0 to 42 with no gaps and no count constant. A table indexed by
	/// them needs 43 slots, and a new kind should take 43.
	/// </summary>
	public const int	CREW_SPECIALIST_NONE										 		= 0;
	public const int	CREW_SPECIALIST_HP_CHANGE									 		= 1;
	public const int	CREW_SPECIALIST_ATK_CHANGE									 		= 2;
	public const int	CREW_SPECIALIST_CANNONEER_ATK								 		= 3;
	public const int	CREW_SPECIALIST_CANNONEER_ATK_SPEED							 		= 4;
	public const int	CREW_SPECIALIST_DAMAGE_CHANGE_SHIP							 		= 5;
	public const int	CREW_SPECIALIST_DAMAGE_CHANGE_HERO							 		= 6;
	public const int	CREW_SPECIALIST_DAMAGE_CHANGE_MONSTER						 		= 7;
	public const int	CREW_SPECIALIST_DAMAGE_CUT_SHIP								 		= 8;
	public const int	CREW_SPECIALIST_DAMAGE_CUT_HERO								 		= 9;
	public const int	CREW_SPECIALIST_DAMAGE_CUT_MONSTER							 		= 10;
	public const int	CREW_SPECIALIST_SKILL_RELOAD								 		= 11;
	public const int	CREW_SPECIALIST_MOVE_SPEED									 		= 12;
	public const int	CREW_SPECIALIST_SWIM_SPEED									 		= 13;
	public const int	CREW_SPECIALIST_CRITICAL									 		= 14;
	public const int	CREW_SPECIALIST_EXP_CHANGE									 		= 15;
	public const int	CREW_SPECIALIST_PARALYSIS_RESIST							 		= 16;
	public const int	CREW_SPECIALIST_POISON_RESIST								 		= 17;
	public const int	CREW_SPECIALIST_DEBUFF_RESIST								 		= 18;
	public const int	CREW_SPECIALIST_CHAIN_HEAL									 		= 19;
	public const int	CREW_SPECIALIST_DAMAGE_CUT_HERO_IGNORE						 		= 20;
	public const int	CREW_SPECIALIST_DAMAGE_CUT_HERO_HERO_IGNORE					 		= 21;
	public const int	CREW_SPECIALIST_DAMAGE_CUT_HERO_SHIP_IGNORE					 		= 22;
	public const int	CREW_SPECIALIST_DAMAGE_CUT_SHIP_IGNORE						 		= 23;
	public const int	CREW_SPECIALIST_DAMAGE_CUT_SHIP_HERO_IGNORE					 		= 24;
	public const int	CREW_SPECIALIST_DAMAGE_CUT_SHIP_SHIP_IGNORE					 		= 25;
	public const int	CREW_SPECIALIST_LIFE_DRAIN									 		= 26;
	public const int	CREW_SPECIALIST_LIFE_DRAIN_HERO								 		= 27;
	public const int	CREW_SPECIALIST_LIFE_DRAIN_SHIP								 		= 28;
	public const int	CREW_SPECIALIST_PERCENT_DAMAGE_CUT							 		= 29;
	public const int	CREW_SPECIALIST_PERCENT_DAMAGE_ADD							 		= 30;
	public const int	CREW_SPECIALIST_AUTO_HEAL									 		= 31;
	public const int	CREW_SPECIALIST_CRITICAL_DAMAGE_CUT							 		= 32;
	public const int	CREW_SPECIALIST_HP_BARRIER_UP								 		= 33;
	public const int	CREW_SPECIALIST_ALL_SPPED									 		= 34;
	public const int	CREW_SPECIALIST_CREW_STATUS_UP								 		= 35;
	public const int	CREW_SPECIALIST_CONVERT_FROM_ATK_TO_CANNONEER_ATK					= 36;
	public const int	CREW_SPECIALIST_CONVERT_FROM_CANNONEER_ATK_TO_ATK					= 37;
	public const int	CREW_SPECIALIST_HP_CHANGE_SHIP										= 38;
	public const int	CREW_SPECIALIST_CRITICAL_DAMAGE						 				= 39;
	public const int	CREW_SPECIALIST_ATK_SPEED_CHANGE					 				= 40;
	public const int	CREW_SPECIALIST_BURN_RESIST							 				= 41;
	public const int	CREW_SPECIALIST_HEALED_RATE_UP						 				= 42;

	public const int	ITEM_UNIT_NONE								 				 		= 0;
	public const int	ITEM_UNIT_KO								 				 		= 1;
	public const int	ITEM_UNIT_MAI								 				 		= 2;
	public const int	ITEM_UNIT_TAI								 				 		= 3;

	/// <summary>
	/// Landmark types run from 0 to 31 with no gaps and no count constant.
	/// </summary>
	public const int	LANDMARKTYPE_NONE									 				= 0;
	public const int	LANDMARKTYPE_PUB									 				= 1;
	public const int	LANDMARKTYPE_BUILDERSHUT							            = 2;
	public const int	LANDMARKTYPE_INN									 				= 3;
	public const int	LANDMARKTYPE_TRAININGCAMP							            = 4;
	public const int	LANDMARKTYPE_GOLDSHIP								 				= 5;
	public const int	LANDMARKTYPE_FOODSHIP								 				= 6;
	public const int	LANDMARKTYPE_TEMPLE									 				= 7;
	public const int	LANDMARKTYPE_MARKET									 				= 8;
	public const int	LANDMARKTYPE_HOTSPRING								 				= 9;
	public const int	LANDMARKTYPE_WINDMILL								 				= 10;
	public const int	LANDMARKTYPE_MANSION								 				= 11;
	public const int	LANDMARKTYPE_OBSERVATORY							 				= 12;
	public const int	LANDMARKTYPE_CATHEDRAL								 				= 13;
	public const int	LANDMARKTYPE_JEWELRY_STORE							 				= 14;
	public const int	LANDMARKTYPE_LIGHTHOUSE								 				= 15;
	public const int	LANDMARKTYPE_CANNON									 				= 16;
	public const int	LANDMARKTYPE_FOUNTAIN								 				= 17;
	public const int	LANDMARKTYPE_STATUE_OF_ZETH							 				= 18;
	public const int	LANDMARKTYPE_CIRCUS_TENT							 				= 19;
	public const int	LANDMARKTYPE_JOBCHANGE_VORTEX						 				= 20;
	public const int	LANDMARKTYPE_FOSSIL_HOUSE							 				= 21;
	public const int	LANDMARKTYPE_DOCKYARD								 				= 22;
	public const int	LANDMARKTYPE_INFORMATION_BOARD						 				= 23;
	public const int	LANDMARKTYPE_SAPLING						 						= 24;
	public const int	LANDMARKTYPE_REST_HOUSE								 				= 25;
	public const int	LANDMARKTYPE_GUILLOTINE								 				= 26;
	public const int	LANDMARKTYPE_CORAL_HOUSE							 				= 27;
	public const int	LANDMARKTYPE_WHALE_BABE							 					= 28;
	public const int	LANDMARKTYPE_SUBMARINE_TEMPLE						 				= 29;
	public const int	LANDMARKTYPE_RANKING_BOARD							 				= 30;
	public const int	LANDMARKTYPE_CLEARING_HOUSE							 				= 31;

	/// <summary>
	/// Prize types are consecutive from 0 to 48. After that the numbering leaves gaps, as the later
	/// entries show.
	/// </summary>
	public const int	PRIZE_TYPE_NONE														= 0;
	public const int	PRIZE_TYPE_GOLD														= 1;
	public const int	PRIZE_TYPE_FOOD														= 2;
	public const int	PRIZE_TYPE_CP														= 3;
	public const int	PRIZE_TYPE_SHIP														= 4;
	public const int	PRIZE_TYPE_SHIP_OBJECT												= 5;
	public const int	PRIZE_TYPE_HERO														= 6;
	public const int	PRIZE_TYPE_CREW														= 7;
	public const int	PRIZE_TYPE_STAMINA_RECOVERY_POTION									= 8;
	public const int	PRIZE_TYPE_PVP_RECOVERY_POTION 										= 9;
	public const int	PRIZE_TYPE_GACHA_TICKET	 											= 10;
	public const int	PRIZE_TYPE_GOLD_RESOURCE_TICKET_1000 								= 11;
	public const int	PRIZE_TYPE_GOLD_RESOURCE_TICKET_5000 								= 12;
	public const int	PRIZE_TYPE_GOLD_RESOURCE_TICKET_10000 								= 13;
	public const int	PRIZE_TYPE_FOOD_RESOURCE_TICKET_1000 								= 14;
	public const int	PRIZE_TYPE_FOOD_RESOURCE_TICKET_5000 								= 15;
	public const int	PRIZE_TYPE_FOOD_RESOURCE_TICKET_10000 								= 16;
	public const int	PRIZE_TYPE_SHIP_DESIGN_DRAWING 										= 17;												/* ShipDesignID	商船	×(なし)		なし	内部で船の設計図として扱う	*/
	public const int	PRIZE_TYPE_HERO_WANTED_POSTER										= 18;												/* CharaID	キャラ	×(なし)		なし	内部で船員優遇手配書として扱う	*/
	public const int	PRIZE_TYPE_STAMINA_RECOVERY											= 19;
	public const int	PRIZE_TYPE_LANDMARK													= 20;
	public const int	PRIZE_TYPE_GOLD_RESOURCE_TICKET_300									= 21;
	public const int	PRIZE_TYPE_GOLD_RESOURCE_TICKET_2000								= 22;
	public const int	PRIZE_TYPE_FOOD_RESOURCE_TICKET_300									= 23;
	public const int	PRIZE_TYPE_FOOD_RESOURCE_TICKET_2000								= 24;
	public const int	PRIZE_TYPE_PVP_RECOVERY	 											= 25;
	public const int	PRIZE_TYPE_FREE_GACHA_POINT	 										= 26;
	public const int	PRIZE_TYPE_DECORATION_POINT 										= 27;
	public const int	PRIZE_TYPE_VIP_POINT												= 28;
	public const int	PRIZE_TYPE_PERIDOT_POINT											= 29;
	public const int	PRIZE_TYPE_GA_COST_RECOVERY_POTION									= 30;
	public const int	PRIZE_TYPE_GA_COST_RECOVERY											= 31;
	public const int	PRIZE_TYPE_TRAVEL_POINT												= 32;
	public const int	PRIZE_TYPE_MY_GUILD_POINT											= 33;
	public const int	PRIZE_TYPE_GUILD_POINT												= 34;
	public const int	PRIZE_TYPE_JOB_CHANGE_MATERIAL										= 35;
	public const int	PRIZE_TYPE_DOCKYARD_POINT                                           = 36;
	public const int	PRIZE_TYPE_UNIQ_CREW												= 37;
	public const int    PRIZE_TYPE_RENTAL_HERO                                              = 38;
	public const int	PRIZE_TYPE_SALE_SHIP												= 39;	// 代替品
	public const int	PRIZE_TYPE_GUILD_CHAIN_COST_RECOVERY								= 40;	//ギルド戦
	public const int	PRIZE_TYPE_CHEST_POINT												= 41;	//宝箱
	public const int	PRIZE_TYPE_KEY							 							= 42;	//鍵
	public const int	PRIZE_TYPE_EFFECT													= 43;	// エフェクト
	public const int	PRIZE_TYPE_GUILD_CHAIN_COST_RECOVERY_POTION							= 44;	//ギルド戦強化
	public const int	PRIZE_TYPE_QUEST_UNLOCK												= 45;	// クエスト解放
	public const int	PRIZE_TYPE_SHIP_ADVANCED_DESIGN_DRAWING								= 46;	/* 船の上級設計図	*/
	public const int	PRIZE_TYPE_HERO_WANTED_POSTER_LEGEND									= 47;	/* レジェンドキャラ手配書	*/
	public const int	PRIZE_TYPE_PRIZE_PACK												= 48;	/* プライズパック	*/
	/// <summary>
	/// No constant takes 49, so 48 is followed directly by 50.
	/// </summary>
	public const int	PRIZE_TYPE_HERO_SELL_MEDAL											= 50;	/*	キャラ売却メダル	*/
	public const int	PRIZE_TYPE_EXCHANGE_POINT											= 51;	/*	交換ポイント	*/
	/// <summary>
	/// No constants take 52 or 53, so this value follows 51 with a gap.
	/// </summary>
	public const int	PRIZE_TYPE_SHIP_SUPER_DESIGN_DRAWING								= 54;	/* 船の究極設計図	<4Bytes>	*/
	public const int	PRIZE_TYPE_CONQUEST_MATERIAL_POINT									= 55;	/* 制覇素材ポイント	<4Bytes>	*/
	/// <summary>
	/// These five sit far above the consecutive prize types, at 100, 200, 300, 1000 and 2000. A
	/// table indexed by prize type would need 2001 slots to hold them. A range check such as type
	/// &lt;= 55 excludes them.
	/// </summary>
	public const int	PRIZE_TYPE_MONKEY									 				= 100;
	public const int	PRIZE_TYPE_PARROT									 				= 200;
	public const int	PRIZE_TYPE_MONKEY_LADY							 					= 300;
	public const int	PRIZE_TYPE_GOLD_RESOURCE_TICKET						 				= 1000;
	public const int	PRIZE_TYPE_FOOD_RESOURCE_TICKET						 				= 2000;

	/// <summary>
	/// Shop buy conditions run 0 to 2, with 0 meaning no condition.
	/// </summary>
	public const int	SHOP_BUY_CONDITION_NONE											= 0;
	public const int	SHOP_BUY_CONDITION_USER_COUNT									= 1;
	public const int	SHOP_BUY_CONDITION_ALL_USER_SUM									= 2;

	/// <summary>
	/// Shop item effects run 0 to 7 with no gaps.
	/// </summary>
	public const int	SHOPITEM_EFFECT_NONE											= 0;
	public const int	SHOPITEM_EFFECT_ITEM											= 1;
	public const int	SHOPITEM_EFFECT_CARD_CAPACITY_UP								= 2;
	public const int	SHOPITEM_EFFECT_RECOVER_STAMINA									= 3;
	public const int	SHOPITEM_EFFECT_RECOVER_POWER									= 4;
	public const int	SHOPITEM_EFFECT_CONTINUE										= 5;
	public const int	SHOPITEM_EFFECT_CHARACTER										= 6;
	public const int	SHOPITEM_EFFECT_PRIZEPACK										= 7;

	/// <summary>
	/// Campaign add types run 0 to 4, with 0 as none.
	/// </summary>
	public const int	CP_BUY_PRIZE_ADD_TYPE_NONE 										= 0;
	public const int	CP_BUY_PRIZE_ADD_TYPE_ALWAYS									= 1;
	public const int	CP_BUY_PRIZE_ADD_TYPE_DAILY										= 2;
	public const int	CP_BUY_PRIZE_ADD_TYPE_FIRST_IN_CAMPAIGN							= 3;
	public const int	CP_BUY_PRIZE_ADD_TYPE_FIRST_FROM_BEGIN							= 4;



	/// <summary>
	/// Qualify states run 0 to 2.
	/// </summary>
	public const int	CPBUY_QUALIFY_STATE_NONE										= 0;
	public const int	CPBUY_QUALIFY_STATE_CONFIRMED									= 1;
	public const int	CPBUY_QUALIFY_STATE_AGE_QUALIFIED								= 2;


	/// <summary>
	/// The failure codes fall into three bands with gaps between them: 11 to 13, then 101, then 201
	/// to 203. None of them collides with RES_CODE_SUCCESS (0) or with 301.
	/// </summary>
	public const int	CPBUY_FAILURE_NO_PRODUCT_ID										= 11;
	public const int	CPBUY_FAILURE_TRANSACTIONID_MISMATCH							= 12;
	public const int	CPBUY_FAILURE_REQUEST_NOT_REGISTERED								= 13;
	public const int	CPBUY_FAILURE_STATUS_CODE										= 101;
	public const int	CPBUY_FAILURE_VERIFICATION										= 201;
	public const int	CPBUY_FAILURE_NOT_PURCHASE										= 202;
	public const int	CPBUY_FAILURE_ORDER_ALREADY_PROCESSED							= 203;

	/// <summary>
	/// CP destinations: 0 is none, 1 is the user resource and 2 is the present box.
	/// </summary>
	public const int	CP_DESTINATION_NONE												= 0;
	public const int	CP_DESTINATION_USER_RESOURCE									= 1;	// プレイヤーのリソース
	public const int	CP_DESTINATION_PRESENTBOX										= 2;	// プレゼントボックス


	/// <summary>
	/// Each badge value is a distinct power of two, so several can share one int mask. For example,
	/// BADGE_MAIL_BOX | BADGE_FRIEND is 1 + 16 = 17. (mask &amp; BADGE_FRIEND) != 0 then tests for
	/// the friend badge, and mask &amp; ~BADGE_FRIEND clears it.
	/// </summary>
	public const int	BADGE_MAIL_BOX													= 1;	// メールボックス
    public const int	BADGE_PVP_LOG													= 2;	// コロシアム
    public const int	BADGE_ACHIEVEMENT												= 4;	// 冒険功績
    public const int	BADGE_DAILY_MISSION												= 8;	// ヒーローのお願い
    public const int	BADGE_FRIEND													= 16;	// 仲間
    public const int	BADGE_CP_SHOP													= 32;	// SHOP
    public const int	BADGE_GA_LOG													= 64;	// 全海ギルド戦
    public const int	BADGE_GUILD_ACHIEVEMENT											= 128;	// ギルド功績（古）
    public const int	BADGE_GUILD_DAILY_MISSION										= 256;	// ギルドのお願い（古）
    public const int	BADGE_ACHIEVEMENT_NEW											= 512;	// 冒険功績（新）
    public const int	BADGE_DAILY_MISSION_NEW											= 1024;	// ギルドのお願い（新）
    public const int	BADGE_GUILD_ACHIEVEMENT_NEW										= 2048;	// ギルド功績
    public const int	BADGE_GUILD_DAILY_MISSION_NEW									= 4096;	// ギルドのお願い
	public const int	BADGE_ACHIEVEMENT_SPECIAL_NEW									= 8192; //冒険功績（スペシャル）
	public const int	BADGE_GUILD_ACHIEVEMENT_SPECIAL_NEW								= 16384;//ギルド功績（スペシャル）
	public const int    BADGE_ACHIEVEMENT_SPECIAL                                       = 32768;//功績（スペシャル）
	public const int    BADGE_GUILD_ACHIEVEMENT_SPECIAL                                 = 65536;//ギルド戦功績（スペシャル）
	/// <summary>
	/// This is 2 to the power 17, the highest flag so far. The next free bit is 262144, and an int
	/// has room for flags up to 2 to the power 30 before reaching the sign bit.
	/// </summary>
	public const int    BADGE_HONOR                                                     = 131072;//名声戦

	/// <summary>
	/// Quest kinds run from 0 to 22 with no gaps. QUEST_RAID_EVNET is spelled as it stands, and any
	/// code referring to it must use that name.
	/// </summary>
	public const int	QUEST_NONE														= 0;
	public const int	QUEST_MAIN														= 1;
	public const int	QUEST_SUB														= 2;
	public const int	QUEST_SPECIAL													= 3;
	public const int	QUEST_CHARACTER													= 4;
	public const int	QUEST_FREE														= 5;
	public const int	QUEST_EVENT														= 6;
	public const int	QUEST_WEEKLY													= 7;
	public const int	QUEST_FRIEND_SHARE												= 8;
	public const int	QUEST_EXPEDITION												= 9;
	public const int	QUEST_TREASURE													= 10;
	public const int	QUEST_EXPEDITION_TREASURE										= 11;
	public const int	QUEST_GUILD_CHAIN												= 12;
	public const int	QUEST_VORTEX													= 13;
	public const int	QUEST_VORTEX_WEEKLY												= 14;
	public const int	QUEST_RESERVE													= 15;
	public const int	QUEST_CHEST_EVENT												= 16;
	public const int	QUEST_CONDITION													= 17;
	public const int	QUEST_LOCKED													= 18;
	public const int	QUEST_GLORY														= 19;
	public const int	QUEST_RAID														= 20;
	public const int	QUEST_RAID_EVNET												= 21;
    public const int	QUEST_TOWER														= 22;

	/// <summary>
	/// Map series numbering starts at 1, so 0 is not a valid series here. It runs to 16 with no
	/// gaps.
	/// </summary>
	public const int	MAP_SERIES_NORMAL												= 1;
	public const int	MAP_SERIES_EVENT												= 2;
	public const int	MAP_SERIES_EXPEDITION											= 3;
	public const int	MAP_SERIES_ADVENT												= 4;
	public const int	MAP_SERIES_TRAVEL												= 5;
	public const int	MAP_SERIES_HARD													= 6;
	public const int	MAP_SERIES_NORMAL_2ND											= 7;
	public const int	MAP_SERIES_HARD_2ND												= 8;
	public const int	MAP_SERIES_JOBCHANGE_VORTEX										= 9;
	public const int	MAP_SERIES_CHEST_EVENT											= 10;
	public const int	MAP_SERIES_GLORY												= 11;
	public const int	MAP_SERIES_NORMAL_3RD											= 12;
	public const int	MAP_SERIES_HARD_3RD												= 13;
	public const int	MAP_SERIES_EVENT_FREE1											= 14;
	public const int	MAP_SERIES_EVENT_FREE2											= 15;
	public const int	MAP_SERIES_EVENT_FREE3											= 16;

	/// <summary>
	/// At 101, this area id lies above the map series numbers. It is a separate id space from them.
	/// </summary>
	public const int	AREA_ID_JOBCHANGE_VORTEX										= 101;

	/// <summary>
	/// Gacha point types run 0 to 5, with 0 as none.
	/// </summary>
	public const int	GACHA_POINT_TYPE_NONE											= 0;
	public const int	GACHA_POINT_TYPE_FREE											= 1;
	public const int	GACHA_POINT_TYPE_POINT											= 2;
	public const int	GACHA_POINT_TYPE_CP												= 3;
	public const int	GACHA_POINT_TYPE_MATOME											= 4;
	public const int	GACHA_POINT_TYPE_ITEM											= 5;

	/// <summary>
	/// GACHA_POINT_CATE_CP_BUY is a lone category value of 3000. No other category constant exists
	/// in this class.
	/// </summary>
	public const int	GACHA_POINT_CATE_CP_BUY											= 3000;

	/// <summary>
	/// Each name pairs a display outcome with a get outcome. The values 0 to 4 cover the pairs
	/// listed, including three variants of display allowed.
	/// </summary>
	public const int	GACHA_DISP_GET_STATUS_DISP_NG_GET_NG							= 0;
	public const int	GACHA_DISP_GET_STATUS_DISP_OK_GET_OK							= 1;
	public const int	GACHA_DISP_GET_STATUS_DISP_OK_GET_NG_LEVEL						= 2;
	public const int	GACHA_DISP_GET_STATUS_DISP_OK_GET_NG_DUNGEON						= 3;
	public const int	GACHA_DISP_GET_STATUS_DISP_OK_GET_OK_TICKET_ONLY					= 4;

	/// <summary>
	/// Discount types run 0 to 2, with 0 meaning no discount.
	/// </summary>
	public const int	GACHA_DISCOUNT_TYPE_NONE											= 0;
	public const int	GACHA_DISCOUNT_TYPE_FIRSTTIME										= 1;
	public const int	GACHA_DISCOUNT_TYPE_DAILY											= 2;

	/// <summary>
	/// Map types start at 1 and run to 4.
	/// </summary>
	public const int	MAP_TYPE_HUB													= 1;
	public const int	MAP_TYPE_TREASURE												= 2;
	public const int	MAP_TYPE_TOWN													= 3;
	public const int	MAP_TYPE_PVP													= 4;

	/// <summary>
	/// Campaign kinds run from 0 to 7, and 0 is a real kind, not a none value. A
	/// default-initialised int field therefore reads as ATOM_CAMPAIGN_NORMAL_SERIAL.
	/// </summary>
	public const int	ATOM_CAMPAIGN_NORMAL_SERIAL										= 0;
	public const int	ATOM_CAMPAIGN_NORMAL_SINGLE										= 1;
	public const int	ATOM_CAMPAIGN_PRE_REGISTRATION									= 2;
	public const int	ATOM_CAMPAIGN_PRE_REGISTRATION_EXT								= 3;
	public const int	ATOM_CAMPAIGN_INVITE											= 4;
	public const int	ATOM_CAMPAIGN_INVITED											= 5;
	public const int	ATOM_CAMPAIGN_PRE_REGISTRATION_GACHA							= 6;
	public const int	ATOM_CAMPAIGN_NORMAL_SERIAL_AND_SINGLE							= 7;

	/// <summary>
	/// Here 0 means both environments, and 1 and 2 pick one. The CPSHOP_ set below uses the same
	/// three numbers.
	/// </summary>
	public const int	ATOM_SERVER_ENV_TYPE_BOTH										= 0;
	public const int	ATOM_SERVER_ENV_TYPE_SANDBOX										= 1;
	public const int	ATOM_SERVER_ENV_TYPE_SERVICE									= 2;

	public const int	QUEST_BATTLE_RECOVERY_TYPE_CONTINUE								= 1;
	public const int	QUEST_BATTLE_RECOVERY_TYPE_FULL_RECOVERY						= 2;

	public const int	CPSHOP_SERVER_ENV_TYPE_BOTH										= 0;
	public const int	CPSHOP_SERVER_ENV_TYPE_SANDBOX									= 1;
	public const int	CPSHOP_SERVER_ENV_TYPE_SERVICE									= 2;
	/// <summary>
	/// The GOOGLE_PLAY_SERVICE pair has no both entry, so 0 has no name in that set.
	/// </summary>
	public const int	GOOGLE_PLAY_SERVICE_SERVER_ENV_TYPE_SANDBOX						= 1;
	public const int	GOOGLE_PLAY_SERVICE_SERVER_ENV_TYPE_SERVICE						= 2;


	public const int	LOGIN_BONUS_OFFSET_HOUR											= 5;
	/// <summary>
	/// QUEST_HARD_ID_OFFSET is 1,000,000. Added to a quest id such as 1234 it gives 1001234, and
	/// ids under 1,000,000 stay distinct from one another after the shift.
	/// </summary>
	public const int	QUEST_HARD_ID_OFFSET											= 1000000;

	public const int	HARD_MODE_ACHIEVEMENT_TYPE										= 32;

	/// <summary>
	/// Friend request sources run 1 to 7, and none of them is 0.
	/// </summary>
	public const int	APOLLO_FRIEND_REQ_SEARCH										= 1; // 友達検索
	public const int	APOLLO_FRIEND_REQ_AFTER_QUEST									= 2; // クエスト終了時
	public const int	APOLLO_FRIEND_REQ_AFTER_PVP										= 3; // PVP終了時
	public const int	APOLLO_FRIEND_REQ_PVP_DEFENCE_LOG								= 4; // PVP防衛ログからの友達申請
	public const int	APOLLO_FRIEND_REQ_PVP_ATTACK_LOG								= 5; // PVP攻撃ログからの友達申請
	public const int	APOLLO_FRIEND_REQ_CHAT											= 6; // チャットからの友達申請
	public const int	APOLLO_FRIEND_REQ_GUILD_TOP										= 7; // ギルドページからの友達申請

	/// <summary>
	/// Ship placement is 0 for the warehouse and 1 for home. A default int field therefore reads as
	/// the warehouse.
	/// </summary>
	public const int	SHIP_PLACEMENT_WAREHOUSE                            			= 0;
	public const int	SHIP_PLACEMENT_HOME                                 			= 1;

	// デッキタイプ
	public const int	DECK_TYPE_QUEST												= 0;
	/// <summary>
	/// Deck types are consecutive from 0 to 13. DECK_TYPE_FREE sits apart at 99, so a range test of
	/// 0 to 13 excludes it.
	/// </summary>
	public const int	DECK_TYPE_PVP_ATTACK										= 1;
	public const int	DECK_TYPE_PVP_DEFENCE										= 2;
	public const int	DECK_TYPE_GA_ATTACK											= 3;
	public const int	DECK_TYPE_GA_DEFENCE										= 4;
	public const int	DECK_TYPE_GVG_ATTACK										= 5;
	public const int	DECK_TYPE_GVG_DEFENSE										= 6;
	public const int	DECK_TYPE_RAID												= 7;
	public const int	DECK_TYPE_REGULATION_PVP_ATTACK								= 8;
	public const int	DECK_TYPE_REGULATION_PVP_DEFENCE							= 9;
 	public const int	DECK_TYPE_REGULATION_GA_ATTACK								= 10;
	public const int	DECK_TYPE_REGULATION_GA_DEFENCE								= 11;
	public const int	DECK_TYPE_CONQUEST_ATTACK									= 12;
	public const int	DECK_TYPE_CONQUEST_DEFENSE									= 13;
	public const int	DECK_TYPE_FREE												= 99;

	/// <summary>
	/// The three officer ranks are 1 to 3, and a normal member is 100. Sorting members by this
	/// value in ascending order lists the leader first and normal members last.
	/// </summary>
	public const int	GUILD_MEMBER_STATUS_LEADER									= 1;
	public const int	GUILD_MEMBER_STATUS_SUB_LEADER								= 2;
	public const int	GUILD_MEMBER_STATUS_OFFICER									= 3;
	public const int	GUILD_MEMBER_STATUS_NORMAL									= 100;

    /// <summary>
    /// Guild attribute statuses run 1 to 4.
    /// </summary>
    public const int    GUILD_ATTRIBUTE_STATUS_FREE                                 = 1;
    public const int    GUILD_ATTRIBUTE_STATUS_MYPACE                               = 2;
    public const int    GUILD_ATTRIBUTE_STATUS_MEDIUM                               = 3;
    public const int    GUILD_ATTRIBUTE_STATUS_HARD                                 = 4;

	/// <summary>
	/// Guild level conditions run 1 to 5, first through fifth.
	/// </summary>
	public const int	GUILD_LEVEL_CONDITION_FIRST									= 1;
	public const int	GUILD_LEVEL_CONDITION_SECOND								= 2;
	public const int	GUILD_LEVEL_CONDITION_THIRD									= 3;
	public const int	GUILD_LEVEL_CONDITION_FOURTH								= 4;
	public const int	GUILD_LEVEL_CONDITION_FIFTH									= 5;

	/// <summary>
	/// ON is 1 and OFF is 2, so both are nonzero. A plain nonzero test cannot tell them apart, so
	/// compare against each constant.
	/// </summary>
	public const int	GUILD_ROOKIE_CONDITION_ON									= 1;
	public const int	GUILD_ROOKIE_CONDITION_OFF									= 2;

	/// <summary>
	/// Approve statuses run 1 to 4. A default int of 0 matches none of them.
	/// </summary>
	public const int	GUILD_APPROVE_STATUS_AUTO									= 1;
	public const int	GUILD_APPROVE_STATUS_MANUAL									= 2;
	public const int	GUILD_APPROVE_STATUS_OFF									= 3;
	public const int	GUILD_APPROVE_STATUS_DISABLE									= 4;

	/// <summary>
	/// Guild status is 0 for another guild, 1 for the member's own guild and 2 for a pending
	/// request.
	/// </summary>
	public const int	GUILD_STATUS_OTHER											= 0;
	public const int	GUILD_STATUS_MY_GUILD										= 1;
	public const int	GUILD_STATUS_REQUEST										= 2;

	public const int	MISSION_PLACE_AGITO											= 0;
	public const int	MISSION_PLACE_GUILD											= 1;

	/// <summary>
	/// Sort order 0 is by date, newest first, and 1 is by point, highest first.
	/// </summary>
	public const int	GUILD_CHAIN_BATTLE_LOG_SORT_DATE_DESC						= 0;
	public const int	GUILD_CHAIN_BATTLE_LOG_SORT_POINT_DESC						= 1;

	/// <summary>
	/// The causes fall into two bands with gaps between them, 1 to 3 and 90 to 99. 92 to 94 have no
	/// name, and 99 is the catch-all other.
	/// </summary>
	public const int	INVALID_USER_CAUSE_IP_ADDRESS									= 1;
	public const int	INVALID_USER_CAUSE_ACCESS_COUNT								= 2;
	public const int	INVALID_USER_CAUSE_BLACKLIST_IP								= 3;
	public const int	INVALID_USER_CAUSE_PUT_CREW_PARAM								= 90;
	public const int	INVALID_USER_CAUSE_PUT_CREW_NUM								= 91;
	public const int	INVALID_USER_CAUSE_BATTLE_END_PARAM								= 95;
	public const int	INVALID_USER_CAUSE_QUEST_TIME									= 96;
	public const int	INVALID_USER_CAUSE_TUTORIAL_TIME								= 97;
	public const int	INVALID_USER_CAUSE_NAME											= 98;
	public const int	INVALID_USER_CAUSE_OTHER										= 99;

	// バナー表示グループ
	public const int 	BANNER_DISPLAY_GROUP_SIM_MAIN									= 1;
	/// <summary>
	/// Banner groups run from 1 (the first entry, above) up to 6.
	/// </summary>
	public const int 	BANNER_DISPLAY_GROUP_TRAVEL_MAP									= 2;
	public const int 	BANNER_DISPLAY_GROUP_CHARA_RANKING								= 3;
	public const int 	BANNER_DISPLAY_GROUP_FREE1										= 4;
	public const int 	BANNER_DISPLAY_GROUP_FREE2										= 5;
	public const int 	BANNER_DISPLAY_GROUP_FREE3										= 6;

	// ドッグ並び替え基準
	public const int 	DOCKYARD_LINEUP_SHIP_DESIGN_DRAWING								= 4;			// 船設計図不足
	/// <summary>
	/// The stay entries, 101 and 102, do not follow from the regular ones, 4 and 5, by a fixed
	/// offset. The difference is 97 in both cases, not 100, so each must be referenced by its own
	/// constant.
	/// </summary>
	public const int 	DOCKYARD_LINEUP_SHIP											= 5;			// 建造できる船がある
	public const int 	DOCKYARD_LINEUP_STAY_SHIP_DESIGN_DRAWING						= 101;			// 待機船設計図不足
	public const int 	DOCKYARD_LINEUP_STAY_SHIP										= 102;			// 待機建造できる船がある
	
	/// <summary>
	/// GvG phases run 1 to 3, in the order provision, battle and result.
	/// </summary>
	public const int 	GVG_PHASE_PROVISION												= 1;
	public const int 	GVG_PHASE_BATTLE												= 2;
	public const int 	GVG_PHASE_RESULT												= 3;

	/// <summary>
	/// The sortie and defense limits are both 5, and the default stamina is 4. Nothing here ties
	/// these numbers together.
	/// </summary>
	public const int		GVG_SORTIE_MAX												= 5;
	public const int		GVG_DEFENSE_MAX												= 5;
	public const int		GVG_STAMINA_DEFAULT											= 4;

	/// <summary>
	/// 10 happens to equal GVG_DEFENSE_DECK_COUNT times GVG_DEFENSE_MAX (2 x 5). No expression
	/// links them, so changing one does not update the other.
	/// </summary>
	public const int		GVG_DEFENSE_DECK_COUNT										= 2;
	public const int		GVG_LOCATION_DECK_COUNT										= 10;

	/// <summary>
	/// League types are 1, 3, 6 and 8, with gaps between them. They cannot serve as dense array
	/// indexes.
	/// </summary>
	public const int	LEAGUE_TYPE_PVP													= 1;
	public const int	LEAGUE_TYPE_GVG													= 3;
	public const int	LEAGUE_TYPE_GA													= 6;
	public const int	LEAGUE_TYPE_CONQUEST											= 8;

	/// <summary>
	/// STOP is -1, below READY at 0. A test such as state &gt;= LEAGUE_STATE_READY therefore
	/// excludes a stopped league, and the other states rise from 0 to 3.
	/// </summary>
	public const int	LEAGUE_STATE_STOP												= -1;
	public const int	LEAGUE_STATE_READY												= 0;
	public const int	LEAGUE_STATE_OPEN												= 1;
	public const int	LEAGUE_STATE_AGGREGATE											= 2;
	public const int	LEAGUE_STATE_END												= 3;

	/// <summary>
	/// Ranking views run 0 to 2: top, bottom and around.
	/// </summary>
	public const int	LEAGUE_RANK_SORT_TOP											= 0;
	public const int	LEAGUE_RANK_SORT_BOTTOM											= 1;
	public const int	LEAGUE_RANK_SORT_AROUND											= 2;

	/// <summary>
	/// Rank change status is 0 for none, 1 for up and 2 for down.
	/// </summary>
	public const int 	LEAGUE_RANK_STATUS_NONE											= 0;
	public const int 	LEAGUE_RANK_STATUS_UP											= 1;
	public const int 	LEAGUE_RANK_STATUS_DOWN											= 2;

	// ログインドラマ発生後のアクション
	public const int LOGIN_DRAMA_AFTER_ACTION_NONE										= 0;
	/// <summary>
	/// After-drama actions are 0 for none, 1 for quest and 2 for place.
	/// </summary>
	public const int LOGIN_DRAMA_AFTER_ACTION_QUEST										= 1;
	public const int LOGIN_DRAMA_AFTER_ACTION_PLACE										= 2;

	// 場所への自動遷移
	public const int 	JUMP_PLACE_AGITO												= 1;
	/// <summary>
	/// Jump targets run from 1 (the first entry, above) up to 13. JUMP_PLACE_DOGYARD is spelled as
	/// it stands.
	/// </summary>
	public const int 	JUMP_PLACE_MAP_1ST_NORMAL										= 2;
	public const int 	JUMP_PLACE_MAP_2ND_NORMAL										= 3;	
	public const int 	JUMP_PLACE_MAP_1ST_HARD											= 4;
	public const int 	JUMP_PLACE_MAP_2ND_HARD											= 5;
	public const int 	JUMP_PLACE_MAP_TREASURE											= 6;
	public const int 	JUMP_PLACE_MAP_BLOOD_LINE										= 7;	
	public const int 	JUMP_PLACE_MAP_VORTEX											= 8;
	public const int 	JUMP_PLACE_GACHA												= 9;	
	public const int 	JUMP_PLACE_COMPOSE												= 10;
	public const int 	JUMP_PLACE_SCOUT												= 11;
	public const int 	JUMP_PLACE_GUILD												= 12;
	public const int 	JUMP_PLACE_DOGYARD												= 13;

	//ギルド招待ステータス
	public const int 	GUILD_INVITE_STATUS_SEND_REQUEST								= 0;
	/// <summary>
	/// Invite statuses run from 0 (the first entry, above) up to 2.
	/// </summary>
	public const int 	GUILD_INVITE_STATUS_AUTO_ACCEPT 								= 1;
	public const int 	GUILD_INVITE_STATUS_SEND_REQUEST_CAUSE_MEMBER_MAX 				= 2;

	/// <summary>
	/// Quest reward types run 0 to 3, with 0 as none.
	/// </summary>
	public const int 	QUEST_REWARD_TYPE_NONE											= 0;
	public const int 	QUEST_REWARD_TYPE_FIXED											= 1;
	public const int 	QUEST_REWARD_TYPE_CLEAR_BONUS_FIRST								= 2;
	public const int 	QUEST_REWARD_TYPE_CLEAR_BONUS_NUM								= 3;

	// 決着ドラマの発生タイミング
	public const int	BATTLE_EVENT_DRAMA_TYPE_NONE									= 0;
	/// <summary>
	/// Drama triggers run from 0 (the first entry, above) up to 4.
	/// </summary>
	public const int	BATTLE_EVENT_DRAMA_TYPE_TIME									= 1;
	public const int	BATTLE_EVENT_DRAMA_TYPE_CHARA_HP								= 2;
	public const int	BATTLE_EVENT_DRAMA_TYPE_DAMAGE_TEKI								= 3;
	public const int	BATTLE_EVENT_DRAMA_TYPE_DAMAGE_MIKATA							= 4;

	//イベントタイプ
	public const int EVENT_TYPE_NONE													= 0;
	/// <summary>
	/// Event types run 0 to 8, then jump to 10 to 12. No constant takes 9.
	/// </summary>
	public const int EVENT_TYPE_TRAVEL													= 1;
	public const int EVENT_TYPE_CHEST													= 2;
	public const int EVENT_TYPE_BLOOD_LINE												= 3;
	public const int EVENT_TYPE_GLORY_LINE												= 4;
	public const int EVENT_TYPE_CONDITIONAL_PVP											= 5;
	public const int EVENT_TYPE_CONDITIONAL_GA											= 6;
	public const int EVENT_TYPE_TOWER													= 7;
	public const int EVENT_TYPE_EXPEDITION												= 8;
	public const int EVENT_TYPE_EVENT_FREE1												= 10;
	public const int EVENT_TYPE_EVENT_FREE2												= 11;
	public const int EVENT_TYPE_EVENT_FREE3												= 12;

	// コンフィグタイプ
	public const int 	CONFIG_TYPE_NONE											    = 0;
	/// <summary>
	/// Config type 0 is none, and 1 is the only named setting.
	/// </summary>
	public const int 	CONFIG_TYPE_SIMULATION_BATTLE_FLAG							    = 1;

	// レイドエリア
	public const int 	RAID_AREA_ZERO_OUT_START							            = 100;
	/// <summary>
	/// The raid zero-out bounds are 100 and 1000. The raid area values 700 and 701 below lie inside
	/// that range.
	/// </summary>
	public const int 	RAID_AREA_ZERO_OUT_END											= 1000;

	// レイド
	public const int 	RAID_AREA_700_OUT_MAP											= 700;
	/// <summary>
	/// This shares the value 700 with RAID_AREA_700_OUT_MAP. Both names cannot appear as case
	/// labels in one switch, since C# rejects duplicate case values, and an equality test cannot
	/// tell them apart.
	/// </summary>
	public const int 	RAID_AREA_EVNET_FIRST_HALF										= 700;
	public const int 	RAID_AREA_EVNET_SECOND_HALF										= 701;

	/// <summary>
	/// The name gives no unit. Read as milliseconds, 1,800,000 is 30 minutes.
	/// </summary>
	public const int		CONQUEST_BATTLE_TIME_LIMIT									= 1800000;

	// レイヤー (the numbers are chosen: no scene of this version gives them)
	public enum Layer
	{
		/// <summary>
		/// Both members have explicit values, 17 and 18. Reordering or adding members does not
		/// shift them, and casting gives those ints, so (int)Layer.TapObj is 17.
		/// </summary>
		TapObj	= 17,	// シム背景前面 (タップ対象)
		Read	= 18,	// 3DUI
	}
}
