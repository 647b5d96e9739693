/*
 * Fills game response objects from a key/value dictionary, with one static coroutine per response
 * type in this part of ServerResponseParseHelper. Each coroutine first hands the dictionary and
 * target to ParseClass_ServerWebResponse for the shared base fields. It then reads that response's
 * own keys in a fixed order through typed helpers (ParseInt, ParseLong, ParseFloat, ParseString,
 * ParseStruct_* and ParseStructArray_*), writing each value straight into a target field by ref.
 * After every helper call it yields null, so a caller that steps the enumerator, such as a Unity
 * coroutine, spreads one response's parsing over several steps. The target is only fully filled
 * once the enumerator has run to its end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;


public partial class ServerResponseParseHelper
{
    /// <summary>
    /// Reads the battle-ready reply for a quest: the base fields, the enemy ship list, the enemy's
    /// x and y position and direction as three separate floats, and the helper list. That makes six
    /// yields. MoveNext returns true six times, helper_list is assigned during the sixth call, and
    /// the seventh call returns false. Every field is written through target, so target must not be
    /// null.
    /// </summary>
    public static IEnumerator ParseClass_GameReadyQuestBattleResponse(Dictionary<string, object> dictionary, GameReadyQuestBattleResponse target)
    {
        // Iterator bodies run lazily, so this buffer is created and parsing starts only on the
        // first MoveNext; calling the method without enumerating it leaves target untouched. The
        // buffer lives for this one call and is passed by ref to every helper below, so they all
        // share it.
        StringBuilder stringBuf = new StringBuilder();
        // ServerWebResponse
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuf);
        // The base ServerWebResponse fields are read first, before any response-specific key, and
        // every method in this file keeps that order.
        yield return null;
        // *List<SvShipAllData>
        ParseStructArray_SvShipAllData(dictionary, "enemy_ships", ref target.enemy_ships, ref stringBuf);
        // Each yield follows a completed helper call, so a pause never falls in the middle of one
        // field's parse.
        yield return null;
        // float
        ParseFloat(dictionary, "enemy_pos_x", ref target.enemy_pos_x, ref stringBuf);
        yield return null;
        // float
        ParseFloat(dictionary, "enemy_pos_y", ref target.enemy_pos_y, ref stringBuf);
        yield return null;
        // float
        ParseFloat(dictionary, "enemy_dir", ref target.enemy_dir, ref stringBuf);
        yield return null;
        // *List<SvFriendProfileData>
        ParseStructArray_SvFriendProfileData(dictionary, "helper_list", ref target.helper_list, ref stringBuf);
        // After this last yield, the next MoveNext runs off the end of the body and returns false,
        // which marks target as complete.
        yield return null;
    }
    /// <summary>
    /// Reads only the base ServerWebResponse fields, so it yields once: the first MoveNext parses
    /// and returns true, and the second returns false. Many methods below share this one-step shape
    /// and differ only in the target type passed to the base parser.
    /// </summary>
    public static IEnumerator ParseClass_GameResetUserExpeditionResponse(Dictionary<string, object> dictionary, GameResetUserExpeditionResponse target)
    {
        StringBuilder stringBuf = new StringBuilder();
        // ServerWebResponse
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuf);
        yield return null;
    }
    public static IEnumerator ParseClass_GameSetDeckResponse(Dictionary<string, object> dictionary, GameSetDeckResponse target)
    {
        StringBuilder stringBuf = new StringBuilder();
        // ServerWebResponse
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuf);
        yield return null;
    }
    /// <summary>
    /// Reads the expedition battle start reply: quest_battle_id as a long, the enemy ship list, and
    /// a single SvSoldierTeamObj under friend_hero. Unlike the quest start reply, it reads no enemy
    /// position, direction, victory condition or drama keys, so it takes four yields in total.
    /// </summary>
    public static IEnumerator ParseClass_GameStartExpeditionBattleResponse(Dictionary<string, object> dictionary, GameStartExpeditionBattleResponse target)
    {
        StringBuilder stringBuf = new StringBuilder();
        // ServerWebResponse
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuf);
        yield return null;
        // long
        ParseLong(dictionary, "quest_battle_id", ref target.quest_battle_id, ref stringBuf);
        yield return null;
        // *List<SvShipAllData>
        ParseStructArray_SvShipAllData(dictionary, "enemy_ships", ref target.enemy_ships, ref stringBuf);
        yield return null;
        // *SvSoldierTeamObj
        ParseStruct_SvSoldierTeamObj(dictionary, "friend_hero", ref target.friend_hero, ref stringBuf);
        yield return null;
    }
    /// <summary>
    /// Reads the quest battle start reply in ten steps: the base fields, then quest_battle_id, the
    /// enemy ships, the three enemy position and direction floats, friend_hero, victory_conditions,
    /// sp_ship_num and drama. For example, after three MoveNext calls the base fields,
    /// quest_battle_id and enemy_ships are set, while the floats still hold whatever target had
    /// before. ParseClass_GameStartRaidQuestBattleResponse reads the same keys in the same order,
    /// and a change to one method is not carried over to the other.
    /// </summary>
    public static IEnumerator ParseClass_GameStartQuestBattleResponse(Dictionary<string, object> dictionary, GameStartQuestBattleResponse target)
    {
        StringBuilder stringBuf = new StringBuilder();
        // ServerWebResponse
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuf);
        yield return null;
        // long
        ParseLong(dictionary, "quest_battle_id", ref target.quest_battle_id, ref stringBuf);
        yield return null;
        // *List<SvShipAllData>
        ParseStructArray_SvShipAllData(dictionary, "enemy_ships", ref target.enemy_ships, ref stringBuf);
        yield return null;
        // float
        ParseFloat(dictionary, "enemy_pos_x", ref target.enemy_pos_x, ref stringBuf);
        yield return null;
        // float
        ParseFloat(dictionary, "enemy_pos_y", ref target.enemy_pos_y, ref stringBuf);
        yield return null;
        // float
        ParseFloat(dictionary, "enemy_dir", ref target.enemy_dir, ref stringBuf);
        yield return null;
        // *SvSoldierTeamObj
        ParseStruct_SvSoldierTeamObj(dictionary, "friend_hero", ref target.friend_hero, ref stringBuf);
        yield return null;
        // *List<SvVictoryCondition>
        ParseStructArray_SvVictoryCondition(dictionary, "victory_conditions", ref target.victory_conditions, ref stringBuf);
        yield return null;
        // int
        ParseInt(dictionary, "sp_ship_num", ref target.sp_ship_num, ref stringBuf);
        yield return null;
        // *List<SvBattleEventDramaData>
        ParseStructArray_SvBattleEventDramaData(dictionary, "drama", ref target.drama, ref stringBuf);
        yield return null;
    }
    /// <summary>
    /// Reads opponent_data as a single SvPvPBattleData struct, while
    /// ParseClass_GameReadyRegulationPvPBattleResponse reads the same key as a list, so the helper
    /// chosen decides the shape rather than the key name. Points, leader data and
    /// next_ready_req_gold follow, for five yields in all.
    /// </summary>
    public static IEnumerator ParseClass_DbgDbgReadyRegulationPvPBattleResponse(Dictionary<string, object> dictionary, DbgDbgReadyRegulationPvPBattleResponse target)
    {
        StringBuilder stringBuf = new StringBuilder();
        // ServerWebResponse
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuf);
        yield return null;
        // *SvPvPBattleData
        ParseStruct_SvPvPBattleData(dictionary, "opponent_data", ref target.opponent_data, ref stringBuf);
        yield return null;
        // *SvPvPPointData
        ParseStruct_SvPvPPointData(dictionary, "points", ref target.points, ref stringBuf);
        yield return null;
        // *SvPvPLeaderData
        ParseStruct_SvPvPLeaderData(dictionary, "leader", ref target.leader, ref stringBuf);
        yield return null;
        // int
        ParseInt(dictionary, "next_ready_req_gold", ref target.next_ready_req_gold, ref stringBuf);
        yield return null;
    }
    /// <summary>
    /// Reads one SvPvPResultData under the key result. Other methods in this file read the same key
    /// as SvQuestResultData, SvUserPremiumItemData or SvUserHeroData, so the target type decides
    /// how result is interpreted.
    /// </summary>
    public static IEnumerator ParseClass_GameEndRegulationPvPBattleResponse(Dictionary<string, object> dictionary, GameEndRegulationPvPBattleResponse target)
    {
        StringBuilder stringBuf = new StringBuilder();
        // ServerWebResponse
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuf);
        yield return null;
        // *SvPvPResultData
        ParseStruct_SvPvPResultData(dictionary, "result", ref target.result, ref stringBuf);
        yield return null;
    }
    /// <summary>
    /// Reads three ints after the base fields, in this order: ranking, entried, regulation_id. That
    /// makes four yields, and regulation_id is set on the fourth.
    /// </summary>
    public static IEnumerator ParseClass_GameGetRegulationBattleMenuResponse(Dictionary<string, object> dictionary, GameGetRegulationBattleMenuResponse target)
    {
        StringBuilder stringBuf = new StringBuilder();
        // ServerWebResponse
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuf);
        yield return null;
        // int
        ParseInt(dictionary, "ranking", ref target.ranking, ref stringBuf);
        yield return null;
        // int
        ParseInt(dictionary, "entried", ref target.entried, ref stringBuf);
        yield return null;
        // int
        ParseInt(dictionary, "regulation_id", ref target.regulation_id, ref stringBuf);
        yield return null;
    }
    /// <summary>
    /// Reads the attack and defence log lists under logs_attack and logs_defence as GA log types.
    /// ParseClass_GameGetRegulationPvPLogResponse reads the same two keys as PvP log types, so only
    /// the helper distinguishes the two.
    /// </summary>
    public static IEnumerator ParseClass_GameGetRegulationGALogResponse(Dictionary<string, object> dictionary, GameGetRegulationGALogResponse target)
    {
        StringBuilder stringBuf = new StringBuilder();
        // ServerWebResponse
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuf);
        yield return null;
        // *List<SvGABattleAttackLog>
        ParseStructArray_SvGABattleAttackLog(dictionary, "logs_attack", ref target.logs_attack, ref stringBuf);
        yield return null;
        // *List<SvGABattleDefenceLog>
        ParseStructArray_SvGABattleDefenceLog(dictionary, "logs_defence", ref target.logs_defence, ref stringBuf);
        yield return null;
    }
    /// <summary>
    /// Same keys as the GA log reply, parsed into SvPvPBattleAttackLog and SvPvPBattleDefenceLog
    /// lists; three yields.
    /// </summary>
    public static IEnumerator ParseClass_GameGetRegulationPvPLogResponse(Dictionary<string, object> dictionary, GameGetRegulationPvPLogResponse target)
    {
        StringBuilder stringBuf = new StringBuilder();
        // ServerWebResponse
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuf);
        yield return null;
        // *List<SvPvPBattleAttackLog>
        ParseStructArray_SvPvPBattleAttackLog(dictionary, "logs_attack", ref target.logs_attack, ref stringBuf);
        yield return null;
        // *List<SvPvPBattleDefenceLog>
        ParseStructArray_SvPvPBattleDefenceLog(dictionary, "logs_defence", ref target.logs_defence, ref stringBuf);
        yield return null;
    }
    /// <summary>
    /// Reads only the base fields, so it finishes after one yield; the PvP log open reply below has
    /// the same shape.
    /// </summary>
    public static IEnumerator ParseClass_GameOpenRegulationGALogResponse(Dictionary<string, object> dictionary, GameOpenRegulationGALogResponse target)
    {
        StringBuilder stringBuf = new StringBuilder();
        // ServerWebResponse
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuf);
        yield return null;
    }
    public static IEnumerator ParseClass_GameOpenRegulationPvPLogResponse(Dictionary<string, object> dictionary, GameOpenRegulationPvPLogResponse target)
    {
        StringBuilder stringBuf = new StringBuilder();
        // ServerWebResponse
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuf);
        yield return null;
    }
    /// <summary>
    /// Reads a list of SvPvPBattleData under opponent_data, then next_ready_req_gold as an int;
    /// three yields.
    /// </summary>
    public static IEnumerator ParseClass_GameReadyRegulationPvPBattleResponse(Dictionary<string, object> dictionary, GameReadyRegulationPvPBattleResponse target)
    {
        StringBuilder stringBuf = new StringBuilder();
        // ServerWebResponse
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuf);
        yield return null;
        // *List<SvPvPBattleData>
        ParseStructArray_SvPvPBattleData(dictionary, "opponent_data", ref target.opponent_data, ref stringBuf);
        yield return null;
        // int
        ParseInt(dictionary, "next_ready_req_gold", ref target.next_ready_req_gold, ref stringBuf);
        yield return null;
    }
    /// <summary>
    /// Reads pvp_battle_id as a long and then a single opponent struct under opponent_data; three
    /// yields.
    /// </summary>
    public static IEnumerator ParseClass_GameStartRegulationPvPBattleResponse(Dictionary<string, object> dictionary, GameStartRegulationPvPBattleResponse target)
    {
        StringBuilder stringBuf = new StringBuilder();
        // ServerWebResponse
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuf);
        yield return null;
        // long
        ParseLong(dictionary, "pvp_battle_id", ref target.pvp_battle_id, ref stringBuf);
        yield return null;
        // *SvPvPBattleData
        ParseStruct_SvPvPBattleData(dictionary, "opponent_data", ref target.opponent_data, ref stringBuf);
        yield return null;
    }
    /// <summary>
    /// Reads the raid quest end reply: result as SvQuestResultData, the level-up struct,
    /// open_quest_id and the discovered raid boss. That is five yields, and all four fields are set
    /// only after the fifth.
    /// </summary>
    public static IEnumerator ParseClass_GameEndRaidQuestBattleResponse(Dictionary<string, object> dictionary, GameEndRaidQuestBattleResponse target)
    {
        StringBuilder stringBuf = new StringBuilder();
        // ServerWebResponse
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuf);
        yield return null;
        // *SvQuestResultData
        ParseStruct_SvQuestResultData(dictionary, "result", ref target.result, ref stringBuf);
        yield return null;
        // *SvLevelupData
        ParseStruct_SvLevelupData(dictionary, "levelup", ref target.levelup, ref stringBuf);
        yield return null;
        // int
        ParseInt(dictionary, "open_quest_id", ref target.open_quest_id, ref stringBuf);
        yield return null;
        // *SvRaidBoss
        ParseStruct_SvRaidBoss(dictionary, "discovered_enemy", ref target.discovered_enemy, ref stringBuf);
        yield return null;
    }
    /// <summary>
    /// Reads the largest set of keys in this file: the base fields plus twelve keys, so MoveNext
    /// returns true thirteen times before returning false. The boss, deck and enemy ship lists come
    /// first, then the selected quest id, the quest and boss, the legend crew reward list, four
    /// ints and the next travel-point reward struct. A reader that stops stepping early sees only a
    /// leading part of these filled.
    /// </summary>
    public static IEnumerator ParseClass_GameGetRaidMapResponse(Dictionary<string, object> dictionary, GameGetRaidMapResponse target)
    {
        StringBuilder stringBuf = new StringBuilder();
        // ServerWebResponse
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuf);
        yield return null;
        // *List<SvRaidBoss>
        ParseStructArray_SvRaidBoss(dictionary, "enemies", ref target.enemies, ref stringBuf);
        yield return null;
        // *List<SvDeckData>
        ParseStructArray_SvDeckData(dictionary, "decks", ref target.decks, ref stringBuf);
        yield return null;
        // *List<SvShipAllData>
        ParseStructArray_SvShipAllData(dictionary, "enemy_ships", ref target.enemy_ships, ref stringBuf);
        yield return null;
        // int
        ParseInt(dictionary, "select_qid", ref target.select_qid, ref stringBuf);
        yield return null;
        // *SvQuestAllData
        ParseStruct_SvQuestAllData(dictionary, "quest", ref target.quest, ref stringBuf);
        yield return null;
        // *SvRaidBoss
        ParseStruct_SvRaidBoss(dictionary, "select_enemy", ref target.select_enemy, ref stringBuf);
        yield return null;
        // *List<SvRaidItemCrew>
        ParseStructArray_SvRaidItemCrew(dictionary, "legend_crew_reward_list", ref target.legend_crew_reward_list, ref stringBuf);
        yield return null;
        // int
        ParseInt(dictionary, "is_event", ref target.is_event, ref stringBuf);
        yield return null;
        // int
        ParseInt(dictionary, "is_info_enable", ref target.is_info_enable, ref stringBuf);
        yield return null;
        // int
        ParseInt(dictionary, "my_point", ref target.my_point, ref stringBuf);
        yield return null;
        // int
        ParseInt(dictionary, "my_rank", ref target.my_rank, ref stringBuf);
        yield return null;
        // *SvTravelPointNextReward
        ParseStruct_SvTravelPointNextReward(dictionary, "next_reward", ref target.next_reward, ref stringBuf);
        yield return null;
    }
    /// <summary>
    /// Reads area_id and hub_id before the quest list and the legend crew reward list; five yields.
    /// </summary>
    public static IEnumerator ParseClass_GameGetRaidQuestResponse(Dictionary<string, object> dictionary, GameGetRaidQuestResponse target)
    {
        StringBuilder stringBuf = new StringBuilder();
        // ServerWebResponse
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuf);
        yield return null;
        // int
        ParseInt(dictionary, "area_id", ref target.area_id, ref stringBuf);
        yield return null;
        // int
        ParseInt(dictionary, "hub_id", ref target.hub_id, ref stringBuf);
        yield return null;
        // *List<SvQuestAllData>
        ParseStructArray_SvQuestAllData(dictionary, "quests", ref target.quests, ref stringBuf);
        yield return null;
        // *List<SvRaidItemCrew>
        ParseStructArray_SvRaidItemCrew(dictionary, "legend_crew_reward_list", ref target.legend_crew_reward_list, ref stringBuf);
        yield return null;
    }
    /// <summary>
    /// Uses the same keys, helpers and order as ParseClass_GameReadyQuestBattleResponse, applied to
    /// the raid response type; six yields.
    /// </summary>
    public static IEnumerator ParseClass_GameReadyRaidQuestBattleResponse(Dictionary<string, object> dictionary, GameReadyRaidQuestBattleResponse target)
    {
        StringBuilder stringBuf = new StringBuilder();
        // ServerWebResponse
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuf);
        yield return null;
        // *List<SvShipAllData>
        ParseStructArray_SvShipAllData(dictionary, "enemy_ships", ref target.enemy_ships, ref stringBuf);
        yield return null;
        // float
        ParseFloat(dictionary, "enemy_pos_x", ref target.enemy_pos_x, ref stringBuf);
        yield return null;
        // float
        ParseFloat(dictionary, "enemy_pos_y", ref target.enemy_pos_y, ref stringBuf);
        yield return null;
        // float
        ParseFloat(dictionary, "enemy_dir", ref target.enemy_dir, ref stringBuf);
        yield return null;
        // *List<SvFriendProfileData>
        ParseStructArray_SvFriendProfileData(dictionary, "helper_list", ref target.helper_list, ref stringBuf);
        yield return null;
    }
    /// <summary>
    /// Raid counterpart of the quest start reply, with identical keys and order; ten yields, with
    /// drama assigned on the tenth step.
    /// </summary>
    public static IEnumerator ParseClass_GameStartRaidQuestBattleResponse(Dictionary<string, object> dictionary, GameStartRaidQuestBattleResponse target)
    {
        StringBuilder stringBuf = new StringBuilder();
        // ServerWebResponse
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuf);
        yield return null;
        // long
        ParseLong(dictionary, "quest_battle_id", ref target.quest_battle_id, ref stringBuf);
        yield return null;
        // *List<SvShipAllData>
        ParseStructArray_SvShipAllData(dictionary, "enemy_ships", ref target.enemy_ships, ref stringBuf);
        yield return null;
        // float
        ParseFloat(dictionary, "enemy_pos_x", ref target.enemy_pos_x, ref stringBuf);
        yield return null;
        // float
        ParseFloat(dictionary, "enemy_pos_y", ref target.enemy_pos_y, ref stringBuf);
        yield return null;
        // float
        ParseFloat(dictionary, "enemy_dir", ref target.enemy_dir, ref stringBuf);
        yield return null;
        // *SvSoldierTeamObj
        ParseStruct_SvSoldierTeamObj(dictionary, "friend_hero", ref target.friend_hero, ref stringBuf);
        yield return null;
        // *List<SvVictoryCondition>
        ParseStructArray_SvVictoryCondition(dictionary, "victory_conditions", ref target.victory_conditions, ref stringBuf);
        yield return null;
        // int
        ParseInt(dictionary, "sp_ship_num", ref target.sp_ship_num, ref stringBuf);
        yield return null;
        // *List<SvBattleEventDramaData>
        ParseStructArray_SvBattleEventDramaData(dictionary, "drama", ref target.drama, ref stringBuf);
        yield return null;
    }
    /// <summary>
    /// Reads the shop lineup: the pub shop item list, the premium item list, refresh_unix_time as a
    /// long and is_renewed as an int, for five yields. ParseClass_GameGetUserGaShopLineupResponse
    /// reads exactly the same keys through the same helpers.
    /// </summary>
    public static IEnumerator ParseClass_GameGetUserDecorationPointShopLineupResponse(Dictionary<string, object> dictionary, GameGetUserDecorationPointShopLineupResponse target)
    {
        StringBuilder stringBuf = new StringBuilder();
        // ServerWebResponse
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuf);
        yield return null;
        // *List<SvUserPubShopItem>
        ParseStructArray_SvUserPubShopItem(dictionary, "shop_items", ref target.shop_items, ref stringBuf);
        yield return null;
        // *List<SvUserPremiumItemData>
        ParseStructArray_SvUserPremiumItemData(dictionary, "premium_items", ref target.premium_items, ref stringBuf);
        yield return null;
        // long
        ParseLong(dictionary, "refresh_unix_time", ref target.refresh_unix_time, ref stringBuf);
        yield return null;
        // int
        ParseInt(dictionary, "is_renewed", ref target.is_renewed, ref stringBuf);
        yield return null;
    }
    public static IEnumerator ParseClass_GameGetUserGaShopLineupResponse(Dictionary<string, object> dictionary, GameGetUserGaShopLineupResponse target)
    {
        StringBuilder stringBuf = new StringBuilder();
        // ServerWebResponse
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuf);
        yield return null;
        // *List<SvUserPubShopItem>
        ParseStructArray_SvUserPubShopItem(dictionary, "shop_items", ref target.shop_items, ref stringBuf);
        yield return null;
        // *List<SvUserPremiumItemData>
        ParseStructArray_SvUserPremiumItemData(dictionary, "premium_items", ref target.premium_items, ref stringBuf);
        yield return null;
        // long
        ParseLong(dictionary, "refresh_unix_time", ref target.refresh_unix_time, ref stringBuf);
        yield return null;
        // int
        ParseInt(dictionary, "is_renewed", ref target.is_renewed, ref stringBuf);
        yield return null;
    }
    /// <summary>
    /// Reads refresh_unix_time before the lists, unlike the shop lineups, which read it after them.
    /// It then reads the scout items, scout crew data, premium items, is_renewed and reset_cp, for
    /// seven yields in all.
    /// </summary>
    public static IEnumerator ParseClass_GameGetUserScoutLineupResponse(Dictionary<string, object> dictionary, GameGetUserScoutLineupResponse target)
    {
        StringBuilder stringBuf = new StringBuilder();
        // ServerWebResponse
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuf);
        yield return null;
        // long
        ParseLong(dictionary, "refresh_unix_time", ref target.refresh_unix_time, ref stringBuf);
        yield return null;
        // *List<SvUserScoutItemData>
        ParseStructArray_SvUserScoutItemData(dictionary, "scout_items", ref target.scout_items, ref stringBuf);
        yield return null;
        // *List<SvUserCrewData>
        ParseStructArray_SvUserCrewData(dictionary, "scout_crew_datas", ref target.scout_crew_datas, ref stringBuf);
        yield return null;
        // *List<SvUserPremiumItemData>
        ParseStructArray_SvUserPremiumItemData(dictionary, "premium_items", ref target.premium_items, ref stringBuf);
        yield return null;
        // int
        ParseInt(dictionary, "is_renewed", ref target.is_renewed, ref stringBuf);
        yield return null;
        // int
        ParseInt(dictionary, "reset_cp", ref target.reset_cp, ref stringBuf);
        yield return null;
    }
    public static IEnumerator ParseClass_GamePurchaseDecorationPointShopItemResponse(Dictionary<string, object> dictionary, GamePurchaseDecorationPointShopItemResponse target)
    {
        StringBuilder stringBuf = new StringBuilder();
        // ServerWebResponse
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuf);
        yield return null;
    }
    public static IEnumerator ParseClass_GamePurchaseGaShopItemResponse(Dictionary<string, object> dictionary, GamePurchaseGaShopItemResponse target)
    {
        StringBuilder stringBuf = new StringBuilder();
        // ServerWebResponse
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuf);
        yield return null;
    }
    /// <summary>
    /// Reads one SvUserPremiumItemData under result through the single-struct helper, not the list
    /// helper used for premium_items in the lineup replies.
    /// </summary>
    public static IEnumerator ParseClass_GamePurchasePremiumItemResponse(Dictionary<string, object> dictionary, GamePurchasePremiumItemResponse target)
    {
        StringBuilder stringBuf = new StringBuilder();
        // ServerWebResponse
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuf);
        yield return null;
        // *SvUserPremiumItemData
        ParseStruct_SvUserPremiumItemData(dictionary, "result", ref target.result, ref stringBuf);
        yield return null;
    }
    /// <summary>
    /// The reset reply reads only the scout item list, the scout crew list and reset_cp. It skips
    /// the refresh time, premium items and is_renewed read by the lineup reply, so it takes four
    /// yields.
    /// </summary>
    public static IEnumerator ParseClass_GameResetUserScoutLineupResponse(Dictionary<string, object> dictionary, GameResetUserScoutLineupResponse target)
    {
        StringBuilder stringBuf = new StringBuilder();
        // ServerWebResponse
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuf);
        yield return null;
        // *List<SvUserScoutItemData>
        ParseStructArray_SvUserScoutItemData(dictionary, "scout_items", ref target.scout_items, ref stringBuf);
        yield return null;
        // *List<SvUserCrewData>
        ParseStructArray_SvUserCrewData(dictionary, "scout_crew_datas", ref target.scout_crew_datas, ref stringBuf);
        yield return null;
        // int
        ParseInt(dictionary, "reset_cp", ref target.reset_cp, ref stringBuf);
        yield return null;
    }
    /// <summary>
    /// Reads the hero struct and then the used_item struct; three yields.
    /// </summary>
    public static IEnumerator ParseClass_GameScoutUseWantedPosterResponse(Dictionary<string, object> dictionary, GameScoutUseWantedPosterResponse target)
    {
        StringBuilder stringBuf = new StringBuilder();
        // ServerWebResponse
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuf);
        yield return null;
        // *SvUserHeroData
        ParseStruct_SvUserHeroData(dictionary, "hero", ref target.hero, ref stringBuf);
        yield return null;
        // *SvItemData
        ParseStruct_SvItemData(dictionary, "used_item", ref target.used_item, ref stringBuf);
        yield return null;
    }
    public static IEnumerator ParseClass_GameScoutUserCrewResponse(Dictionary<string, object> dictionary, GameScoutUserCrewResponse target)
    {
        StringBuilder stringBuf = new StringBuilder();
        // ServerWebResponse
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuf);
        yield return null;
        // *SvUserCrewData
        ParseStruct_SvUserCrewData(dictionary, "crew", ref target.crew, ref stringBuf);
        yield return null;
    }
    public static IEnumerator ParseClass_GameScoutUserHeroResponse(Dictionary<string, object> dictionary, GameScoutUserHeroResponse target)
    {
        StringBuilder stringBuf = new StringBuilder();
        // ServerWebResponse
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuf);
        yield return null;
        // *SvUserHeroData
        ParseStruct_SvUserHeroData(dictionary, "hero", ref target.hero, ref stringBuf);
        yield return null;
    }
    /// <summary>
    /// Reads only the base fields; no item data is taken from the dictionary for this reply.
    /// </summary>
    public static IEnumerator ParseClass_GameScoutUserItemResponse(Dictionary<string, object> dictionary, GameScoutUserItemResponse target)
    {
        StringBuilder stringBuf = new StringBuilder();
        // ServerWebResponse
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuf);
        yield return null;
    }
    public static IEnumerator ParseClass_DbgDbgUserShipResponse(Dictionary<string, object> dictionary, DbgDbgUserShipResponse target)
    {
        StringBuilder stringBuf = new StringBuilder();
        // ServerWebResponse
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuf);
        yield return null;
    }
    public static IEnumerator ParseClass_GameResponse(Dictionary<string, object> dictionary, GameResponse target)
    {
        StringBuilder stringBuf = new StringBuilder();
        // ServerWebResponse
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuf);
        yield return null;
    }
    /// <summary>
    /// Reads user_ship_id as a long, the only field beyond the base ones; two yields.
    /// </summary>
    public static IEnumerator ParseClass_GameBuildUserShipResponse(Dictionary<string, object> dictionary, GameBuildUserShipResponse target)
    {
        StringBuilder stringBuf = new StringBuilder();
        // ServerWebResponse
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuf);
        yield return null;
        // long
        ParseLong(dictionary, "user_ship_id", ref target.user_ship_id, ref stringBuf);
        yield return null;
    }
    /// <summary>
    /// Reads user_ship_obj_id as a long, the only field beyond the base ones; two yields.
    /// </summary>
    public static IEnumerator ParseClass_GameBuildUserShipObjResponse(Dictionary<string, object> dictionary, GameBuildUserShipObjResponse target)
    {
        StringBuilder stringBuf = new StringBuilder();
        // ServerWebResponse
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuf);
        yield return null;
        // long
        ParseLong(dictionary, "user_ship_obj_id", ref target.user_ship_obj_id, ref stringBuf);
        yield return null;
    }
    public static IEnumerator ParseClass_GameCancelUserShipResponse(Dictionary<string, object> dictionary, GameCancelUserShipResponse target)
    {
        StringBuilder stringBuf = new StringBuilder();
        // ServerWebResponse
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuf);
        yield return null;
    }
    public static IEnumerator ParseClass_GameCancelUserShipObjResponse(Dictionary<string, object> dictionary, GameCancelUserShipObjResponse target)
    {
        StringBuilder stringBuf = new StringBuilder();
        // ServerWebResponse
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuf);
        yield return null;
    }
    /// <summary>
    /// Reads the ship list and a list of SvSoldierTeamObj under soldiers. Elsewhere in this file,
    /// SvSoldierTeamObj is read only as a single struct under friend_hero.
    /// </summary>
    public static IEnumerator ParseClass_GameGetDefenseUserShipResponse(Dictionary<string, object> dictionary, GameGetDefenseUserShipResponse target)
    {
        StringBuilder stringBuf = new StringBuilder();
        // ServerWebResponse
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuf);
        yield return null;
        // *List<SvShipAllData>
        ParseStructArray_SvShipAllData(dictionary, "ships", ref target.ships, ref stringBuf);
        yield return null;
        // *List<SvSoldierTeamObj>
        ParseStructArray_SvSoldierTeamObj(dictionary, "soldiers", ref target.soldiers, ref stringBuf);
        yield return null;
    }
    /// <summary>
    /// Reads ships as a list of SvShipAllData; the immediate-build and upgrade replies use the same
    /// key and helper.
    /// </summary>
    public static IEnumerator ParseClass_GameGetUserShipResponse(Dictionary<string, object> dictionary, GameGetUserShipResponse target)
    {
        StringBuilder stringBuf = new StringBuilder();
        // ServerWebResponse
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuf);
        yield return null;
        // *List<SvShipAllData>
        ParseStructArray_SvShipAllData(dictionary, "ships", ref target.ships, ref stringBuf);
        yield return null;
    }
    public static IEnumerator ParseClass_GameImmediateBuildUserShipResponse(Dictionary<string, object> dictionary, GameImmediateBuildUserShipResponse target)
    {
        StringBuilder stringBuf = new StringBuilder();
        // ServerWebResponse
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuf);
        yield return null;
        // *List<SvShipAllData>
        ParseStructArray_SvShipAllData(dictionary, "ships", ref target.ships, ref stringBuf);
        yield return null;
    }
    public static IEnumerator ParseClass_GameImmediateBuildUserShipObjResponse(Dictionary<string, object> dictionary, GameImmediateBuildUserShipObjResponse target)
    {
        StringBuilder stringBuf = new StringBuilder();
        // ServerWebResponse
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuf);
        yield return null;
    }
    public static IEnumerator ParseClass_GameMoveUserShipResponse(Dictionary<string, object> dictionary, GameMoveUserShipResponse target)
    {
        StringBuilder stringBuf = new StringBuilder();
        // ServerWebResponse
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuf);
        yield return null;
    }
    public static IEnumerator ParseClass_GameMoveUserShipObjResponse(Dictionary<string, object> dictionary, GameMoveUserShipObjResponse target)
    {
        StringBuilder stringBuf = new StringBuilder();
        // ServerWebResponse
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuf);
        yield return null;
    }
    public static IEnumerator ParseClass_GameNotifyShipDisplayResponse(Dictionary<string, object> dictionary, GameNotifyShipDisplayResponse target)
    {
        StringBuilder stringBuf = new StringBuilder();
        // ServerWebResponse
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuf);
        yield return null;
    }
    public static IEnumerator ParseClass_GameSetDefenseFormationResponse(Dictionary<string, object> dictionary, GameSetDefenseFormationResponse target)
    {
        StringBuilder stringBuf = new StringBuilder();
        // ServerWebResponse
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuf);
        yield return null;
    }
    public static IEnumerator ParseClass_GameSetUserFormationResponse(Dictionary<string, object> dictionary, GameSetUserFormationResponse target)
    {
        StringBuilder stringBuf = new StringBuilder();
        // ServerWebResponse
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuf);
        yield return null;
    }
    public static IEnumerator ParseClass_GameUpgradeUserShipResponse(Dictionary<string, object> dictionary, GameUpgradeUserShipResponse target)
    {
        StringBuilder stringBuf = new StringBuilder();
        // ServerWebResponse
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuf);
        yield return null;
        // *List<SvShipAllData>
        ParseStructArray_SvShipAllData(dictionary, "ships", ref target.ships, ref stringBuf);
        yield return null;
    }
    public static IEnumerator ParseClass_GameUpgradeUserShipObjResponse(Dictionary<string, object> dictionary, GameUpgradeUserShipObjResponse target)
    {
        StringBuilder stringBuf = new StringBuilder();
        // ServerWebResponse
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuf);
        yield return null;
    }
    public static IEnumerator ParseClass_DbgDbgUserHeroResponse(Dictionary<string, object> dictionary, DbgDbgUserHeroResponse target)
    {
        StringBuilder stringBuf = new StringBuilder();
        // ServerWebResponse
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuf);
        yield return null;
    }
    /// <summary>
    /// Reads the hero struct under result and then result_msg, the only string field parsed in this
    /// file; three yields.
    /// </summary>
    public static IEnumerator ParseClass_GameChangeUserHeroJobResponse(Dictionary<string, object> dictionary, GameChangeUserHeroJobResponse target)
    {
        StringBuilder stringBuf = new StringBuilder();
        // ServerWebResponse
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuf);
        yield return null;
        // *SvUserHeroData
        ParseStruct_SvUserHeroData(dictionary, "result", ref target.result, ref stringBuf);
        yield return null;
        // string
        ParseString(dictionary, "result_msg", ref target.result_msg, ref stringBuf);
        yield return null;
    }
    /// <summary>
    /// Reads is_great_success as an int before the hero list. Here hero is read as a list, while
    /// the evolve, scout and wanted-poster replies read it as a single SvUserHeroData.
    /// </summary>
    public static IEnumerator ParseClass_GameCombineResponse(Dictionary<string, object> dictionary, GameCombineResponse target)
    {
        StringBuilder stringBuf = new StringBuilder();
        // ServerWebResponse
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuf);
        yield return null;
        // int
        ParseInt(dictionary, "is_great_success", ref target.is_great_success, ref stringBuf);
        yield return null;
        // *List<SvUserHeroData>
        ParseStructArray_SvUserHeroData(dictionary, "hero", ref target.hero, ref stringBuf);
        yield return null;
    }
    /// <summary>
    /// Reads one hero struct in two yields: the second MoveNext assigns hero and the third returns
    /// false.
    /// </summary>
    public static IEnumerator ParseClass_GameEvolveResponse(Dictionary<string, object> dictionary, GameEvolveResponse target)
    {
        StringBuilder stringBuf = new StringBuilder();
        // ServerWebResponse
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuf);
        yield return null;
        // *SvUserHeroData
        ParseStruct_SvUserHeroData(dictionary, "hero", ref target.hero, ref stringBuf);
        yield return null;
    }
}
