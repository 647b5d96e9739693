/// <summary>
/// A flat table of named result codes, each a public const int, for comparing against integer
/// status values. The codes fall into numeric blocks that share a name prefix, such as friends,
/// shop, quest, guild, conquest and gacha. The blocks are declared out of numeric order. Values
/// range from negative FATAL codes to six-digit ATOM and CP codes, and several blocks leave gaps.
/// Being const, each value is compiled into every caller and can be used as a switch case label.
/// Changing a value requires rebuilding any assembly that refers to it.
/// </summary>
public class ResCode
{
	/// <summary>
	/// Block from 10000 to 10201: argument, shortage and user-name codes. 10103 is not defined.
	/// </summary>
	public const int ILLEGAL_ARGUMENT = 10000;

	public const int LESS_CP = 10100;

	public const int LESS_GOLD = 10101;

	public const int LESS_STAMINA = 10102;

	/// <summary>
	/// Skips 10103, so the LESS_ codes in this block are not consecutive.
	/// </summary>
	public const int LESS_VIP_POINT = 10104;

	/// <summary>
	/// Codes 10200 and 10201 cover user name and comment errors.
	/// </summary>
	public const int INVALID_USER_NAME = 10200;

	public const int ERR_USER_INVALID_COMMENT = 10201;

	/// <summary>
	/// Friend codes from 20000 to 20006. They are separate from the 17001 to 17009 friend block
	/// below, and no value is shared between the two.
	/// </summary>
	public const int FRIEND_ALREADY_REGISTED = 20000;

	public const int FRIEND_REQUEST_SELF = 20001;

	public const int FRIEND_OFFER_MAX_OVER = 20002;

	public const int FRIEND_REQUEST_NOT_FOUND = 20003;

	public const int FRIEND_MAX_OVER = 20004;

	public const int FRIEND_TARGET_MAX_OVER = 20005;

	public const int FRIEND_NOT_FOUND = 20006;

	/// <summary>
	/// Shop catalog codes from 50000 to 50002.
	/// </summary>
	public const int SHOP_CATALOG_NOT_FOUND = 50000;

	public const int SHOP_CATALOG_LIMIT_OVER = 50001;

	public const int SHOP_CATALOG_BUY_LIMIT_OVER = 50002;

	/// <summary>
	/// CP codes run from 50201 to 50208 without gaps.
	/// </summary>
	public const int CP_ERROR = 50201;

	public const int CP_ADD_BUY = 50202;

	public const int CP_ADD_FREE_IMM = 50203;

	public const int CP_ADD_FREE_REQ = 50204;

	public const int CP_ADD_COVER_REQ = 50205;

	public const int CP_ADD_EXEC = 50206;

	public const int CP_ADD_OVER_LIMIT = 50207;

	public const int CP_ADD_NEED_AGE = 50208;

	/// <summary>
	/// Its value, 503001, lies outside the 50201 to 50208 run above.
	/// </summary>
	public const int CP_OFFER_ALREADY_PURCHASE = 503001;

	/// <summary>
	/// ATOM codes in the 107000 range, subgrouped by tens: connection and parameter, reward
	/// internal and giftbox, preinstall, campaign and invite.
	/// </summary>
	public const int ATOM_SERVER_CONNECTION_ERROR = 107000;

	public const int ATOM_SERVER_PARAMETER_NG = 107001;

	public const int ATOM_REWARD_INTERNAL_ERROR = 107010;

	public const int ATOM_REWARD_GIFTBOX_FULL = 107011;

	public const int ATOM_REWARD_PREINST_DOUBLE = 107020;

	public const int ATOM_REWARD_PREINST_NO_REWARD = 107021;

	public const int ATOM_REWARD_CAMP_DOUBLE = 107030;

	public const int ATOM_REWARD_CAMP_NO_REWARD = 107031;

	public const int ATOM_REWARD_CAMP_MAX_REACHED = 107032;

	public const int ATOM_REWARD_INVITE_MYSELF = 107040;

	public const int ATOM_REWARD_INVITE_ALREADY_INVITED = 107041;

	public const int ATOM_REWARD_INVITE_EACH_OTHER = 107042;

	public const int ATOM_REWARD_INVITE_INVITER_NOT_EXIST = 107043;

	public const int ATOM_REWARD_INVITE_MAX = 107044;

	/// <summary>
	/// General codes from 1001 to 1017 for missing or invalid data, shortages, limits, expiry and a
	/// forced relogin.
	/// </summary>
	public const int PARAMETER = 1001;

	public const int LESS_FOOD = 1002;

	public const int BASE_DATA_NOT_EXIST = 1003;

	public const int DATA_NOT_EXIST = 1004;

	public const int DATA_NOT_USERS = 1005;

	public const int EXPIRED = 1006;

	public const int IS_LOCKED = 1007;

	public const int CP_NOT_MATCH_SVCL = 1008;

	public const int LESS_ITEM = 1009;

	public const int LESS_DECORATION_POINT = 1010;

	public const int LESS_FREE_GACHA_POINT = 1011;

	public const int HERO_LIMIT_OVER = 1012;

	public const int CREW_LIMIT_OVER = 1013;

	public const int SELL_NUM_OVER = 1014;

	public const int FORCE_RELOGIN = 1015;

	public const int LESS_PERIDOT_POINT = 1016;

	public const int LESS_TRAVEL_POINT = 1017;

	/// <summary>
	/// Quest and expedition codes from 1101 to 1110.
	/// </summary>
	public const int QUEST_NOT_OPEN = 1101;

	public const int QUEST_ENABLE_LOOP = 1102;

	public const int QUEST_BATTLE_ALREADY_FINISHED = 1103;

	public const int QUEST_NEED_TREASURE_BOX = 1104;

	public const int QUEST_CANNOT_EXPEDITION_RESET = 1105;

	public const int QUEST_CANNOT_EXECUTE = 1106;

	public const int SHARED_QUEST_NOT_OPEN = 1107;

	public const int QUEST_KEY_NOT_ENOUGH = 1108;

	public const int EXPEDITION_EXPIERD = 1109;

	public const int GROLY_EXPIERD = 1110;

	/// <summary>
	/// Ship building state codes from 1201 to 1203; the 1301 to 1303 block below repeats the same
	/// three states for ship objects.
	/// </summary>
	public const int SHIP_ALREADY_BUILT = 1201;

	public const int SHIP_ALREADY_BUILDING = 1202;

	public const int SHIP_NOT_BUILDING = 1203;

	public const int SHIP_OBJ_ALREADY_BUILT = 1301;

	public const int SHIP_OBJ_ALREADY_BUILDING = 1302;

	public const int SHIP_OBJ_NOT_BUILDING = 1303;

	/// <summary>
	/// PVP battle codes from 1401 to 1406. The GA block from 1451 mirrors the same order: already
	/// finished, wrong, wrong gold, wrong food, invalid opponent, required cost.
	/// </summary>
	public const int PVP_BATTLE_ALREADY_FINISHED = 1401;

	public const int PVP_BATTLE_WRONG = 1402;

	public const int PVP_BATTLE_WRONG_GOLD = 1403;

	public const int PVP_BATTLE_WRONG_FOOD = 1404;

	public const int PVP_BATTLE_OPPONENT_INVALID = 1405;

	public const int PVP_BATTLE_REQUIRE_CONSUME_PVP_COST = 1406;

	public const int GA_BATTLE_ALREADY_FINISHED = 1451;

	public const int GA_BATTLE_WRONG = 1452;

	public const int GA_BATTLE_WRONG_GOLD = 1453;

	public const int GA_BATTLE_WRONG_FOOD = 1454;

	public const int GA_BATTLE_OPPONENT_INVALID = 1455;

	public const int GA_BATTLE_REQUIRE_CONSUME_GA_COST = 1456;

	/// <summary>
	/// GA deck codes continue that block from 1457 to 1461.
	/// </summary>
	public const int GA_NO_ATTACK_DECK = 1457;

	public const int GA_NO_DEFENSE_DECK = 1458;

	public const int GA_DECK_PARAM_ERROR1 = 1459;

	public const int GA_DECK_PARAM_ERROR2 = 1460;

	public const int GA_DECK_PARAM_ERROR3 = 1461;

	/// <summary>
	/// 1501 is the only gacha code in the 1500s; the other gacha codes sit in the 40000 block.
	/// </summary>
	public const int GACHA_BOX_EMPTY = 1501;

	/// <summary>
	/// Codes from 1601 to 1609 for awakening, drama progress, evolution, combine and job change.
	/// </summary>
	public const int AWAKENING_LEVEL_ALREADY_MAX = 1601;

	public const int COMMU_DRAMA_PROGRESS_NOT_MATCH = 1602;

	public const int EVOLUTION_NOT_LEVEL_MAX = 1603;

	public const int EVOLUTION_MATERIAL_SAME = 1604;

	public const int EVOLUTION_RARITY_NOT_SAME = 1605;

	public const int EVOLUTION_RARITY_MAX = 1606;

	public const int EVOLUTION_MATERIAL_SHORT = 1607;

	public const int COMBINE_RARITY_NOT_MATCH = 1608;

	public const int JOB_CHANGE_MAX = 1609;

	/// <summary>
	/// Campaign, premium item and exchange codes from 1701 to 1705.
	/// </summary>
	public const int CAMPAIGN_EXPIRE = 1701;

	public const int PREMIUM_ITEM_EXPIERD = 1702;

	public const int PREMIUM_ITEM_RESTOCK_NOT_YET = 1703;

	public const int CAMPAIGN_EXPIER_TITLE = 1704;

	public const int EXCHANGE_ITEM_NO_STOCK = 1705;

	/// <summary>
	/// Second friend block, 17001 to 17009, with values distinct from the 20000 block.
	/// </summary>
	public const int FRIEND_MAX = 17001;

	public const int FRIEND_REQUEST_MAX = 17002;

	public const int OPPONENT_FRIEND_MAX = 17003;

	public const int OPPONENT_FRIEND_RECEIVABLE_MAX = 17004;

	public const int ALREADY_FRIEND = 17005;

	public const int CANNOT_FRIEND_ACCEPT = 17006;

	public const int CANNOT_FRIEND_DENY = 17007;

	public const int CANNOT_FIND_FRIEND = 17008;

	public const int CANNOT_REQUEST_MYSELF = 17009;

	/// <summary>
	/// Combine codes 18001 and 18002, separate from COMBINE_RARITY_NOT_MATCH at 1608.
	/// </summary>
	public const int COMBINE_SAME_BASE_AND_MATERIAL = 18001;

	public const int COMBINE_LEADER_CAN_NOT_USE_MATERIAL = 18002;

	/// <summary>
	/// 19001 is the only code in its block.
	/// </summary>
	public const int SCOUT_AUTO_REFRESHABLE = 19001;

	/// <summary>
	/// The only negative codes, from -201 down to -205, all prefixed FATAL.
	/// </summary>
	public const int FATAL_GACHA_LOT_FAILED = -201;

	public const int FATAL_INVALID_LIST_MAP = -202;

	public const int FATAL_INVALID_CARD_ARRAY = -203;

	public const int FATAL_INVALID_TYPE = -204;

	public const int FATAL_INVALID_GACHA_ID = -205;

	/// <summary>
	/// Gacha codes in the 40000 block: 40000, 40003, 40011 and 40013 to 40015. The values in
	/// between are not defined.
	/// </summary>
	public const int GACHA_ERROR = 40000;

	public const int GACHA_LESS_CLEAR_TICKET = 40003;

	public const int GACHA_TICKET_ONLY = 40011;

	public const int GACHA_CONTINUOUS_DISCOUNT_FINISH = 40013;

	public const int GACHA_LIMIT_COUNT_OVER = 40014;

	public const int GACHA_FINISH = 40015;

	/// <summary>
	/// Chat codes from 1801 to 1803.
	/// </summary>
	public const int CHAT_AUTH_ERROR = 1801;

	public const int CHAT_GROUPROOM_NOT_EXIST = 1802;

	public const int CHAT_GROUPROOM_CREATE_ALREADY_EXIST = 1803;

	/// <summary>
	/// Codes from 1901 to 1903 for leader deletion, job change and awakening.
	/// </summary>
	public const int LEADER_CAN_NOT_DELETE = 1901;

	public const int UNABLE_JOB_CHANGE = 1902;

	public const int HERO_NOT_AWAKEN = 1903;

	/// <summary>
	/// 2001 is the only code in its block.
	/// </summary>
	public const int PRESENT_EXPIRED = 2001;

	/// <summary>
	/// Guild codes run from 2101 to 2132 without gaps.
	/// </summary>
	public const int GUILD_ALREADY_SENT_USER = 2101;

	public const int GUILD_ALREADY_SENT_MAX = 2102;

	public const int GUILD_DUPLICATE_CREATION = 2103;

	public const int GUILD_LEVEL_CONDITION_ERROR = 2104;

	public const int GUILD_NAME_MAX_LENGTH_OVER = 2105;

	public const int GUILD_COMMENT_MAX_LENGTH_OVER = 2106;

	public const int GUILD_NAME_NG_WORD = 2107;

	public const int GUILD_COMMENT_NG_WORD = 2108;

	public const int GUILD_PERMISSION_DENIED = 2109;

	public const int GUILD_ITEM_SHOP_RESTOCK_NOT_YET = 2110;

	public const int GUILD_LESS_MY_GUILD_POINT = 2111;

	public const int GUILD_LESS_GUILD_POINT = 2112;

	public const int GUILD_SHOP_ITEM_OUT_OF_STOCK = 2113;

	public const int GUILD_SHOP_ITEM_EXPIERD = 2114;

	public const int GUILD_SHOP_COMMAND_ALREADY_ACTIVE = 2115;

	public const int GUILD_SHOP_COMMAND_OUT_OF_STOCK = 2116;

	public const int GUILD_SHOP_COMMAND_EXPIERD = 2117;

	public const int GUILD_APPROVE_OFF = 2118;

	public const int GUILD_REQUEST_RECEIVE_MAX = 2119;

	public const int GUILD_REQUEST_SEND_MAX = 2120;

	public const int GUILD_MEMBER_MAX = 2121;

	public const int GUILD_DUPLICATE_REQUEST = 2122;

	public const int GUILD_REQUEST_OFF = 2123;

	public const int GUILD_ALREADY_JOINED = 2124;

	public const int GUILD_ALREADY_LEFT = 2125;

	public const int GUILD_REQUEST_REJECT = 2126;

	public const int GUILD_PERMISSION_DENIED_FORCE_TITLE = 2127;

	public const int GUILD_COMMAND_CAMPAIGN_EXPIRE = 2128;

	public const int GUILD_DICTATE_COMMENT_MAX_LENGTH_OVER = 2129;

	public const int GUILD_INVITE_PERMISSION_DENIED = 2130;

	public const int GUILD_INVITE_MESEGE_TIME = 2131;

	public const int GUILD_ITEM_RECEIVE_DENIED = 2132;

	/// <summary>
	/// Guild chain codes from 2201 to 2207.
	/// </summary>
	public const int GUILD_CHAIN_MULTIPLE_SORTIE = 2201;

	public const int GUILD_CHAIN_STATUS_CHANGED = 2202;

	public const int GUILD_CHAIN_TIME_OVER = 2203;

	public const int GUILD_CHAIN_NOT_FOUND = 2204;

	public const int GUILD_CHAIN_ALL_END = 2205;

	public const int GUILD_CHAIN_PERMISSION_DENIED = 2206;

	public const int GUILD_CHAIN_GUILD_NOT_FOUND = 2207;

	/// <summary>
	/// GVG codes from 2301 to 2313. The first seven follow the same order as the guild chain codes
	/// from 2201.
	/// </summary>
	public const int GVG_MULTIPLE_SORTIE = 2301;

	public const int GVG_STATUS_CHANGED = 2302;

	public const int GVG_TIME_OVER = 2303;

	public const int GVG_EVENT_NOT_FOUND = 2304;

	public const int GVG_ALL_END = 2305;

	public const int GVG_PERMISSION_DENIED = 2306;

	public const int GVG_GUILD_NOT_FOUND = 2307;

	public const int GVG_DEFENSE_DECK_LIMIT = 2308;

	public const int GVG_PHASE_PERMISSION_DENIED = 2309;

	public const int GVG_GUILD_CHANGE = 2310;

	public const int GVG_RIVAL_NOT_FOUND = 2311;

	public const int GVG_BATTLE_PHASE_END = 2312;

	public const int GVG_EVENT_NOT_FOUND_FORCE_QUIT = 2313;

	/// <summary>
	/// PLAYBIT codes from 3000 to 3105. Unlike the error codes, 3000 is named SUCCESS.
	/// </summary>
	public const int PLAYBIT_SUCCESS = 3000;

	public const int PLAYBIT_NORMAL_ERROR = 3001;

	public const int PLAYBIT_TRADE_ID_ERROR = 3002;

	/// <summary>
	/// The PLAYBIT block jumps from 3002 to 3100; 3100 to 3105 continue it.
	/// </summary>
	public const int PLAYBIT_METHOD_ERROR = 3100;

	public const int PLAYBIT_DATABASE_ERROR = 3101;

	public const int PLAYBIT_ACCESSKEY_ERROR = 3102;

	public const int PLAYBIT_PARAMETER_ERROR = 3103;

	public const int PLAYBIT_ORDER_CANCEL = 3104;

	public const int PLAYBIT_ALREADY_USED = 3105;

	/// <summary>
	/// 2401 sits on its own, declared after the 3000 block.
	/// </summary>
	public const int REGULATION_EXPIERD = 2401;

	/// <summary>
	/// Conquest codes run from 9001 to 9025 without gaps. Some of them use a LESS_ or LACK_OF_
	/// prefix instead of CONQUEST_.
	/// </summary>
	public const int CONQUEST_NOT_PROVISION_PERIOD = 9001;

	public const int CONQUEST_NO_BASE_EXISTS = 9002;

	public const int CONQUEST_INCORRECT_HERO_SELECTED = 9003;

	public const int CONQUEST_DEFENSE_DECK_INVALID = 9004;

	public const int CONQUEST_NOT_BATTLE_PERIOD = 9005;

	public const int CONQUEST_NOT_SET_DEFENSE_DECK = 9006;

	public const int CONQUEST_INVALID_BASE = 9007;

	public const int CONQUEST_DUPLICATE_IN_BATTLE_STATUS = 9008;

	public const int CONQUEST_INVALID_OPPONENT_DEFENSE_DECK = 9009;

	public const int CONQUEST_ALREADY_DESTROYED_BASE = 9010;

	public const int CONQUEST_GET_RECORD_FAILED = 9011;

	public const int CONQUEST_HERO_USED_NUM_EXCEEDED = 9012;

	public const int CONQUEST_INVALID_BATTLE_PROCESS = 9013;

	public const int CONQUEST_NO_ATTACK_DECK = 9014;

	public const int LESS_CONQUEST_MATERIAL_POINT = 9015;

	public const int CONQUEST_NOT_MATCHING_CANDIDATE = 9016;

	public const int LACK_OF_CONQUEST_POINT = 9017;

	public const int CONQUEST_INVALID_LEAGUE = 9018;

	public const int CONQUEST_UNABLE_TO_UPGRADE_BASE = 9019;

	public const int CONQUEST_INCLUDING_DEFENSE_HEROES = 9020;

	public const int CONQUEST_USING_NONSELECTED_SKILLS = 9021;

	public const int CONQUEST_UNLOCKED_SKILLS = 9022;

	public const int CONQUEST_VIOLATE_SKILL_RESTRICTION = 9023;

	public const int CONQUEST_EXCESS_SKILL_USE_NUM = 9024;

	public const int CONQUEST_NOT_OPEN_CONDITION = 9025;
}
