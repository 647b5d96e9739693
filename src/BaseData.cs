/*
 * Holds the game's master tables as public fields, with no logic of its own. Some tables are plain
 * arrays, read by position or by scanning. Others are Dictionary<int, T> maps, looked up by an int
 * key. Nothing here fills, copies or checks the fields. Each one stays null until code that builds
 * a BaseData assigns it, so readers must allow for null on any table that was never set.
 */
using System.Collections.Generic;

public class BaseData
{
	/// <summary>
	/// Dictionary tables like this one are read by int key. The indexer throws KeyNotFoundException
	/// for a key that is not present, while TryGetValue returns false, so code that may ask for an
	/// absent key should use TryGetValue.
	/// </summary>
	public Dictionary<int, SvHeroData>	heroList;		// 抽象HeroList  SvHeroData[]
	public Dictionary<int, SvHeroPersonalData> heroPersonalList; // 個人HeroList  SvHeroPersonalData[]
	public Dictionary<int, SvCrewData>	crewList;		// 抽象CrewList  SvCrewData[]
	/// <summary>
	/// Array tables like this one have no keyed lookup. Finding a row means scanning the array and
	/// comparing a field of each entry. The order is whatever order the array was assigned in.
	/// </summary>
	public SvCrewSkillData[]			crewSkillList;	// Crew特技      SvCrewSkillData[]
	/// <summary>
	/// Each entry pairs a growth_type with its own level array, so finding the levels for a growth
	/// type means comparing that field across entries.
	/// </summary>
	public SvCrewGrowthTypeData[]       crewGrowthTypeList;     // 育成タイプ    SvCrewGrowthTypeData[]
	public SvCrewRarityTypeData[]       crewRarityTypeList;     // SvCrewRarityTypeData[]
	public Dictionary<int, SvCrewUniqueData> crewUniqueList;    // CrewUnique値  SvCrewUniqueData[]
	public Dictionary<int, SvUnitTypeData>        unitTypeList;            // 機兵タイプ    SvUnitTypeData[]
	/// <summary>
	/// Same layout as crewGrowthTypeList, but the level arrays hold SvHeroLevelData.
	/// </summary>
	public SvHeroGrowthTypeData[]		heroGrowthTypeList;	// Bbtype育成タイプSvHeroGrowthTypeData[]
	public Dictionary<int, SvHeroRarityData>	heroRarityList;	// Bsdata        SvHeroRarityData[]
	public Dictionary<int, SvHeroEvolutionData> heroEvolutionList;	// 転生          SvHeroEvolutionData[]
	public Dictionary<int, SvHeroSkillData>        heroSkillList;		// HeroSkill     SvHeroSkillData[]
	/// <summary>
	/// Rows are matched to a hero by their hero_id field; the array itself has no key.
	/// </summary>
	public SvHeroJobChangeData[]        heroJobChangeList;		// 転職          SvHeroJobChangeData[]
	public Dictionary<int, SvQuestData> questList;      // クエスト      SvQuestData[]
	public SvQuestRewardPackData[]      questRewardPackList;    // SvQuestRewardPackData[]
	public SvQuestRewardFixedData[]     questRewardFixedList;   // クエスト固定報ボーナス    SvQuestRewardFixedData[]
	public SvQuestRewardClearBonus[]    questRewardClearBonusList;	// クエストボーナスパーセンテージ  SvQuestRewardClearBonus[]
	public Dictionary<int, SvQuestLockData>   questLockList;	// クエスト解放リスト    SvQuestLockData[]
	public Dictionary<int, SvShipData>           shipList;               // 自艦データ    SvShipData[]
	public Dictionary<int, SvShipSlotOpenData>   shipSlotOpenList;       // 艦スロット開放  SvShipSlotOpenData[]
	public Dictionary<int, SvLandmarkData>       landmarkList;           // ランドマーク  SvLandmarkData[]
	public SvMapData[]                 mapList;                // マップ        SvMapData[]
	public SvMapHubData[]              mapHubList;             // Hub           SvMapHubData[]
	public SvResCodeData[]              resCodeList;          // リソースコード  SvResCodeData[]
	public SvResourceExchangeData[]     cpExchangeList;         // ジェム交換所  資源->ジェム SvResourceExchangeData[]
	public SvResourceCpRateData[]		cpRateList;				// ジェム円         SvResourceCpRateData[]
	public Dictionary<int, SvUnitSellingData> unitSellingList; // 退役          SvUnitSellingData[]
	public Dictionary<int, SvShipObjectData> shipObjectList;	// 自艦素体データ  SvShipObjectData[]
	public Dictionary<int, SvShipCannonData> shipCannonList;	// 艦砲素体データ  SvShipCannonData[]
	public SvUserLevelData[] userLevelList;				// ユーザーレベルリスト  SvUserLevelData[]
	public SvUnitCommuData[] unitCommuList;				// ユニット会話パータンデータ SvUnitCommuData[]
	public SvShopProduct[] shopProductList;				// 場所商品リスト          SvShopProduct[]
	public SvInAppProductData[] inappProductList;		// SvInAppProductData[]
	public SvDefine[] defineList;						// SvDefine[]
	public SvChatData[] chatList;						// SvChatData[]
	public SvRotationBanner[]	bannerList;				// SvRotationBanner[]
	public SvItemTrainingData[] itemTrainingList;       // SvItemTrainingData[]
	public SvItemResourceTicketData[] itemResourceTicketList;   // SvItemResourceTicketData[]
	public SvItemGachaTicketData[] itemGachaTicketList;         // SvItemGachaTicketData[]
	public Dictionary<int, SvItemJobChangeData> itemJobChangeList; // SvItemJobChangeData[]
	public SvItemKeyData[] itemKeyList;					// SvItemKeyData[]
	public SvItemQuestUnlockData[] itemQuestUnlockList; // SvItemQuestUnlockData[]
	public SvQuestSpecial[] questSpecialList;           // SvQuestSpecial[]
	/// <summary>
	/// rankingList and guildRankingList share the SvRankingData type but are separate arrays, and
	/// each can be set or left null on its own.
	/// </summary>
	public SvRankingData[] rankingList;					// SvRankingData[]
	public SvRankingData[] guildRankingList;			// SvRankingData[]
	public Dictionary<int, SvEventData> eventList;						// SvEventData[]
	public SvEventHeroEffectData[] eventHeroEffectList;	// SvEventHeroEffectData[]
	public Dictionary<int, SvGuildChainData> guildChainList;		// SvGuildChainData[]
	public SvDockyardExchageData[] dockyardExchageList;	// SvDockyardExchageData[]
	public SvLeagueData[] leagueList;					// SvLeagueData[]
	public SvBattleConditionData[] battleConditionList;	// SvBattleConditionData[]
	public SvHintData[] hintList;						// SvHintData[]
	public SvAgitoModel[] agitoModelList;				// SvAgitoModel[]
	public SvBattleMissionData[] battleMissionList;		// SvBattleMissionData[]
	public SvRaidEventData[] raidEventList;				// SvRaidEventData[]
	public SvRaidEnemyData[] raidEnemyList;				// SvRaidEnemyData[]
	public Dictionary<int, SvRegulationBattle> regulationBattleList;	// SvRegulationBattle[]
	/// <summary>
	/// The name drops the List suffix, but this is an array like the other list fields.
	/// </summary>
	public SvRegulationBattleHeroEffect[] regulationBattleHeroEffect;	// SvRegulationBattleHeroEffect[]
	public SvCroProCampaign[] croproCampaignList;		// SvCroProCampaign[]
	public Dictionary<int, SvQuestBattleStatusRateData> questBattleStatusRateList; // SvQuestBattleStatusRateData[]
	public SvItemExchangePointData[] itemExchangePointList;	// SvItemExchangePointData[]
	/// <summary>
	/// Reuses the raid event and raid enemy types, but these two arrays are separate from
	/// raidEventList and raidEnemyList.
	/// </summary>
	public SvRaidEventData[] raidHeroList;		// SvRaidEventData[]
	public SvRaidEnemyData[] raidHeroEnemyList;		// SvRaidEnemyData[]
	public SvConquestSiteBase[] conquestSiteList; // SvConquestSiteBase[]
	public SvConquestTermUseEffectBase[] conquestTermUseEffectList; // SvConquestTermUseEffectBase[]
	public SvConquestTermBase[] conquestTermList; // SvConquestTermBase[]
	public SvConquestBattleHeroEffect[]	conquestHeroEffectList;		// SvConquestBattleHeroEffect[]
}
