/// <summary>
/// Plain UI enumerations with no behaviour; several set explicit starting values, so their numbers
/// differ from member position as noted on each. Here NONE is 0.
/// </summary>
public enum FRIEND_NAME_TYPE
{
	NONE,
	FRIEND,
	HELPER
}

/// <summary>
/// NONE is 0 and MAX is 6, equal to the number of members before it.
/// </summary>
public enum FilterCategoryColor
{
	NONE,
	RED,
	WHIHT,
	BLUE,
	GREEN,
	MSHIP,
	MAX
}

/// <summary>
/// NONE is -1, which shifts GUILD_POINT to 0 and GUILD_GVG_POINT to 2.
/// </summary>
public enum GuildRankingCountTypeDef
{
	NONE = -1,
	GUILD_POINT,
	GUILD_CHAIN_POINT,
	GUILD_GVG_POINT
}

/// <summary>
/// NONE is -1, so VOICE_1 is 0 and VOICE_20 is 19; the named cues run from NEW_COMMER at 20 to
/// DAMAGE at 30.
/// </summary>
public enum HERO_VOICE_ID
{
	NONE = -1,
	VOICE_1,
	VOICE_2,
	VOICE_3,
	VOICE_4,
	VOICE_5,
	VOICE_6,
	VOICE_7,
	VOICE_8,
	VOICE_9,
	VOICE_10,
	VOICE_11,
	VOICE_12,
	VOICE_13,
	VOICE_14,
	VOICE_15,
	VOICE_16,
	VOICE_17,
	VOICE_18,
	VOICE_19,
	VOICE_20,
	NEW_COMMER,
	BOARDING,
	BATTLE_SHIP_START,
	BATTLE_DAMAGE_SKILL,
	BATTLE_SUPPORT_SKILL,
	BATTLE_DEFEAT,
	BATTLE_DEAD,
	RESULT_LV_UP,
	FAILURE,
	ATTACK,
	DAMAGE
}

/// <summary>
/// Unrecognize is -1, making Normal 0, the value a zeroed field holds.
/// </summary>
public enum HeroAwakeningTypeDef
{
	Unrecognize = -1,
	Normal,
	AwakeningQuest,
	Awakening
}

public enum HeroInfoSkillType
{
	Tokusei,
	JobChangeSkill,
	ActiveSkill,
	PassiveSkill,
	AwokenQuestButton,
	SpExp,
	SpItemNum,
	SpItemRate,
	SpLegendNum,
	SpLegendRate,
	SpParam,
	LegendSkill
}

public enum HintPlacementDef
{
	NONE,
	TRAINING,
	LEAGUE_TOP,
	HERO_LIST,
	GUILD_TOP_NOT_ENTRY,
	GUILD_TOP_ENTRY,
	MAP_NORMAL,
	MAP_EVENT,
	MAP_EXPEDITION,
	MAP_JOBCHANGE_VORTEX,
	MAP_TRAVEL,
	MAP_CHEST_EVENT,
	MAP_GLORY,
	HERO_LIST_REST,
	RAID_TOP,
	RAID_EVENT,
	GUILLOTINE,
	CHARACTER_RANKING,
	MAP_GVG,
	RAID_COLLABO_TOP,
	RAID_COLLABO_EVENT,
	ABYSS_TOP,
	CONQUEST,
	SHIPYARD
}

public enum ITEM_NAME_TYPE
{
	NAME,
	HERO,
	CREW,
	SHIP,
	SHIP_OBJECT,
	LANDMARK,
	STAMINA,
	PVP,
	HERO_WANTED_POSTER,
	SHIP_DRAWING,
	TRAINING_ITEM,
	RESOURCE_TICKET,
	GACHA_TICKET,
	JOB_CHANGE,
	UNIQUE_CREW,
	KEY,
	QUEST_UNLOCK,
	EXCHANGE_POINT
}

public enum ITEM_USAGE
{
	NONE,
	USE,
	SCOUT,
	UPGRADE,
	PUB,
	TRAINING
}

public enum IconType
{
	Hero,
	Crew,
	Ship,
	SortieShip,
	Obj,
	Item,
	ItemRtsResult,
	ItemLoginBonus
}

public enum InsertionDialogType
{
	CpShopOffer,
	ComebackLoginBonus,
	LoginBonus,
	HelpedInfo,
	TodaysNews,
	LeagueResult_PvP,
	LeagueResult_GA,
	SpecialQuest,
	RentalInfo,
	GuildChainRankingReward,
	GuildGvGTermResult,
	GuildGvGSeasonResult,
	LoginDrama,
	OccuredShareQuest,
	OccuredUnlockedQuest,
	RaidBossDiscovered,
	RegulationBattle,
	RankingResults,
	LeagueResult_Conquest,
	CpCoupon,
	BattleRepeat
}

/// <summary>
/// Values are explicit and skip 5, 6 and 9, so casting those numbers gives no named member.
/// </summary>
public enum InsertionPlaceDef
{
	AGITO = 1,
	AFTER_PVP = 2,
	AFTER_GA = 3,
	AFTER_NORMAL_QUEST = 4,
	PUB = 7,
	AFTER_GACHA = 8,
	AFTER_AREA_CLEAR = 10,
	MAP_NORMAL = 11,
	MAP_EVENT = 12,
	MAP_TREASURE = 13,
	MAP_HARD = 14,
	GUILD = 15,
	MAP_VORTEX = 16,
	AGITO_LOGIN = 17,
	FIRST_LOGIN = 18
}

/// <summary>
/// HUB is 1 and members count up to KEY at 10; zero names no member.
/// </summary>
public enum MAP_HUB_TYPE
{
	HUB = 1,
	TREASURE,
	TOWN,
	PVP,
	TREASURE_GOLD,
	TREASURE_GOLD_LARGE,
	FRIEND_SHARE,
	GUILD_CHAIN,
	CHEST_EVENT,
	KEY
}

/// <summary>
/// MAP01 is 0 through MAP07 at 6, so MAX is 7, the map count.
/// </summary>
public enum MAP_ID
{
	MAP01,
	MAP02,
	MAP03,
	MAP04,
	MAP05,
	MAP06,
	MAP07,
	MAX
}

/// <summary>
/// Starting at 1 leaves the default value 0 unnamed.
/// </summary>
public enum MAP_SERIES
{
	NORMAL = 1,
	EVENT,
	EXPEDITION
}

public enum PANEL_TYPE
{
	UI_SYSTEM,
	UI_DRAMA,
	UI_DIALOG,
	UI_MAIN
}
