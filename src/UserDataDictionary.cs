/*
 * Plain container for one user's server data. It holds keyed collections of soldiers, ships,
 * quests, decks, items and more, plus single records for the user's parameters, league standings
 * and conquest state. Every collection field is created empty when the object is built, so code
 * can add to or clear it without a null check. The single-record fields have no initializer and
 * stay null until assigned.
 */
using System.Collections.Generic;

/// <summary>
/// ユーザーデータの実体
/// Holds the merged user data that UserDataManager fills from the server's user_data. The
/// collections start empty, so the setters can clear and fill them in place.
/// </summary>
public class UserDataDictionary
{
	public Dictionary<long, SvSoldierTeamObj>								soldiers					= new Dictionary<long, SvSoldierTeamObj>();
	public Dictionary<long, SvShipAllData>									ships						= new Dictionary<long, SvShipAllData>();
	public Dictionary<int, SvQuestAllData>									quests						= new Dictionary<int, SvQuestAllData>();
	public Dictionary<long, SvShipObjectOne>								shipObjs					= new Dictionary<long, SvShipObjectOne>();
	public Dictionary<int, List<SvDeckData>>								decks						= new Dictionary<int, List<SvDeckData>>();
	public Dictionary<int, List<SvUserInfo>>								info						= new Dictionary<int, List<SvUserInfo>>();
	public Dictionary<int, SvProductAllData>								products					= new Dictionary<int, SvProductAllData>();
	public Dictionary<long, SvLandmarkAllData>								landmarks					= new Dictionary<long, SvLandmarkAllData>();
	public Dictionary<int, SvFriendProfileData>								friends						= new Dictionary<int, SvFriendProfileData>();
	/// <summary>
	/// Maps int keys to bare flags rather than records.
	/// </summary>
	public Dictionary<int, bool>											areas						= new Dictionary<int, bool>();
	/// <summary>
	/// Two-level maps: an outer int key leads to an inner dictionary keyed by int, so a lookup
	/// needs both keys.
	/// </summary>
	public Dictionary<int, Dictionary<int, SvUnlockData>>					unlocks						= new Dictionary<int, Dictionary<int, SvUnlockData>>();
	public Dictionary<int, Dictionary<int, SvItemData>>						items						= new Dictionary<int, Dictionary<int, SvItemData>>();
	public Dictionary<int, Dictionary<int, SvUserQuestClearBonus>>			clear_bonus					= new Dictionary<int, Dictionary<int, SvUserQuestClearBonus>>();
	/// <summary>
	/// campaign is a plain list, so its entries have no key and may repeat.
	/// </summary>
	public List<SvCampaignData>												campaign					= new List<SvCampaignData>();
	/// <summary>
	/// Keyed by ranking count type, so each type holds one current ranking.
	/// </summary>
	public Dictionary<RankingCountTypeDef, SvUserCurrentRanking>			ranking						= new Dictionary<RankingCountTypeDef, SvUserCurrentRanking>();
	public Dictionary<long, SvUserCpShopOfferItem>							offers						= new Dictionary<long, SvUserCpShopOfferItem>();
	public Dictionary<int, Dictionary<int, SvGvGDefenseDeckData>>			gvg_decks					= new Dictionary<int, Dictionary<int, SvGvGDefenseDeckData>>();
	/// <summary>
	/// Only ids are kept here, unlike the keyed collections around it.
	/// </summary>
	public List<long>														conquest_defense_deck_ids	= new List<long>();
	public Dictionary<int, List<SvSortieShipData>>							conquest_decks				= new Dictionary<int, List<SvSortieShipData>>();
	public Dictionary<int, SvShipEquipNumData>								ship_equip_nums				= new Dictionary<int, SvShipEquipNumData>();

	public SvUserParam														param;
	public SvUserCP															cp;
	public SvExpedition														expedition;
	/// <summary>
	/// Three separate league records, for pvp, ga and conquest, share one type.
	/// </summary>
	public SvUserLeagueData													league_pvp;
	public SvUserLeagueData													league_ga;
	public SvUserLeagueData													league_conquest;
	public SvGvGPublicityData												gvg_publicity_data;
	public SvHonorInfo														honor_info;
	public SvUserConquest													conquest_info;
}
