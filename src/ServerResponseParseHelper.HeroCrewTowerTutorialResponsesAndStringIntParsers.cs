/*
 * Turns a server response that has already been decoded into a string-keyed dictionary of plain
 * objects into typed response objects. There is one coroutine per response type, plus the scalar
 * and array readers those coroutines call. Each coroutine builds its own StringBuilder, passes the
 * target to ParseClass_ServerWebResponse first, then reads that type's own keys in a fixed order,
 * yielding null after every step so whoever drives the enumerator can spread the work over several
 * frames or calls. The readers share one pattern: a missing key gives a default (an empty string,
 * zero or a null array), and a present key is converted from its ToString text. When a number
 * fails to convert, a "convert error" line naming the key is appended to the shared builder
 * instead of an exception being thrown. Nothing is written to the target until the caller starts
 * moving the enumerator, and fields after the last step reached keep whatever they held before.
 */
using System.Text;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// 属性序列化
/// </summary>
public partial class ServerResponseParseHelper
{
    /// <summary>
    /// As an iterator, none of this body runs when the method is called: the first MoveNext creates
    /// the builder and runs the base parse, and the second MoveNext finishes the sequence. Only
    /// what ParseClass_ServerWebResponse fills is set on the target here.
    /// </summary>
    public static IEnumerator ParseClass_GameFireUserCrewsResponse(Dictionary<string, object> dictionary, GameFireUserCrewsResponse target)
    {
        // A fresh builder per call keeps conversion errors from one response out of the next;
        // every reader invoked in this method appends to this one instance through the ref
        // parameter.
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
        // The yield after the base parse is the only step of this method, so a caller advancing
        // once sees the work done and a second advance ends it.
        yield return null;
    }
    
    /// <summary>
    /// Same one-step shape as the crew variant above; no key beyond the base ones is read.
    /// </summary>
    public static IEnumerator ParseClass_GameFireUserHerosResponse(Dictionary<string, object> dictionary, GameFireUserHerosResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
        yield return null;
    }
    
    /// <summary>
    /// Two steps: base fields on the first MoveNext, the "teams" array on the second.
    /// </summary>
    public static IEnumerator ParseClass_GameGetFormationTeamListResponse(Dictionary<string, object> dictionary, GameGetFormationTeamListResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
        yield return null;
        // Because "teams" is read only after the first yield, a caller that stops enumerating
        // early leaves target.teams at its previous value while the base fields are already
        // updated.
        ParseStructArray_SvSoldierFormation(dictionary, "teams", ref target.teams, ref stringBuilder);
        yield return null;
    }
    
    public static IEnumerator ParseClass_GameGetHeroLoungeResponse(Dictionary<string, object> dictionary, GameGetHeroLoungeResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
        yield return null;
        // The lounge, user soldier and soldier formation responses all read the same "soldiers"
        // key with the same array reader, so a change to that reader's rules affects all three.
        ParseStructArray_SvSoldierTeamObj(dictionary, "soldiers", ref target.soldiers, ref stringBuilder);
        yield return null;
    }
    
    public static IEnumerator ParseClass_GameGetUserSoldierResponse(Dictionary<string, object> dictionary, GameGetUserSoldierResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
        yield return null;
        ParseStructArray_SvSoldierTeamObj(dictionary, "soldiers", ref target.soldiers, ref stringBuilder);
        yield return null;
    }
    
    public static IEnumerator ParseClass_GameGetUserSoldierFormationResponse(Dictionary<string, object> dictionary, GameGetUserSoldierFormationResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
        yield return null;
        // Same "soldiers" read as the two responses above, still as the second and last step.
        ParseStructArray_SvSoldierTeamObj(dictionary, "soldiers", ref target.soldiers, ref stringBuilder);
        yield return null;
    }
    
    public static IEnumerator ParseClass_GameLimitBreakUserCrewResponse(Dictionary<string, object> dictionary, GameLimitBreakUserCrewResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
        yield return null;
        // The "crew" key and ParseStruct_SvUserCrewData are shared with the reset and upgrade
        // responses below, so each of the three fills target.crew the same way.
        ParseStruct_SvUserCrewData(dictionary, "crew", ref target.crew, ref stringBuilder);
        yield return null;
    }
    
    public static IEnumerator ParseClass_GameLockFavoriteHeroResponse(Dictionary<string, object> dictionary, GameLockFavoriteHeroResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
        yield return null;
    }
    
    public static IEnumerator ParseClass_GameOpenDramaEncountResponse(Dictionary<string, object> dictionary, GameOpenDramaEncountResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
        yield return null;
    }
    
    public static IEnumerator ParseClass_GameOpenDramaRentalResponse(Dictionary<string, object> dictionary, GameOpenDramaRentalResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
        yield return null;
    }
    
    public static IEnumerator ParseClass_GameOpenUnitCommunicationResponse(Dictionary<string, object> dictionary, GameOpenUnitCommunicationResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
        yield return null;
        // "hero" is read as one struct, while the gacha tutorial response further down reads
        // "heroes" as an array of the same struct type.
        ParseStruct_SvUserHeroData(dictionary, "hero", ref target.hero, ref stringBuilder);
        yield return null;
    }
    
    public static IEnumerator ParseClass_GamePutUserCrewsResponse(Dictionary<string, object> dictionary, GamePutUserCrewsResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
        yield return null;
        // A single team object is read here with the struct reader, not the array reader used for
        // "soldiers", so the value under "team" is treated as one object rather than a list.
        ParseStruct_SvSoldierTeamObj(dictionary, "team", ref target.team, ref stringBuilder);
        yield return null;
    }
    
    public static IEnumerator ParseClass_GamePutUserHeroResponse(Dictionary<string, object> dictionary, GamePutUserHeroResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
        yield return null;
    }
    
    public static IEnumerator ParseClass_GamePutUserHeroesResponse(Dictionary<string, object> dictionary, GamePutUserHeroesResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
        yield return null;
    }
    
    public static IEnumerator ParseClass_GameReleaseUserCrewsResponse(Dictionary<string, object> dictionary, GameReleaseUserCrewsResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
        yield return null;
    }
    
    public static IEnumerator ParseClass_GameResetUserCrewResponse(Dictionary<string, object> dictionary, GameResetUserCrewResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
        yield return null;
        ParseStruct_SvUserCrewData(dictionary, "crew", ref target.crew, ref stringBuilder);
        yield return null;
    }
    
    public static IEnumerator ParseClass_GameSellUserCrewsResponse(Dictionary<string, object> dictionary, GameSellUserCrewsResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
        yield return null;
        // ParseInt leaves total_price at 0 when the key is absent. When the value's text is
        // rejected by int.TryParse, such as "12.5", it also ends at 0 but adds "convert error
        // total_price" to the builder, so the two cases look the same on the target.
        ParseInt(dictionary, "total_price", ref target.total_price, ref stringBuilder);
        yield return null;
    }
    
    public static IEnumerator ParseClass_GameSellUserHeroesResponse(Dictionary<string, object> dictionary, GameSellUserHeroesResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
        yield return null;
        // The two prices are separate steps, so a caller pausing between MoveNext calls can
        // observe total_hero_price set one step before total_crew_price.
        ParseInt(dictionary, "total_hero_price", ref target.total_hero_price, ref stringBuilder);
        yield return null;
        ParseInt(dictionary, "total_crew_price", ref target.total_crew_price, ref stringBuilder);
        yield return null;
    }
    
    public static IEnumerator ParseClass_GameSetHeroLoungeResponse(Dictionary<string, object> dictionary, GameSetHeroLoungeResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
        yield return null;
    }
    
    public static IEnumerator ParseClass_GameSetLeaderResponse(Dictionary<string, object> dictionary, GameSetLeaderResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
        yield return null;
    }
    
    public static IEnumerator ParseClass_GameTakeUserHeroResponse(Dictionary<string, object> dictionary, GameTakeUserHeroResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
        yield return null;
    }
    
    public static IEnumerator ParseClass_GameUpgradeUserCrewResponse(Dictionary<string, object> dictionary, GameUpgradeUserCrewResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
        yield return null;
        // Identical to the limit-break and reset responses: base fields, then "crew" as the last
        // of two steps.
        ParseStruct_SvUserCrewData(dictionary, "crew", ref target.crew, ref stringBuilder);
        yield return null;
    }
    
    /// <summary>
    /// This and the other Dbg-prefixed responses that carry no keys of their own each finish after
    /// the single base step.
    /// </summary>
    public static IEnumerator ParseClass_DbgDbgClearUserQuestResponse(Dictionary<string, object> dictionary, DbgDbgClearUserQuestResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
        yield return null;
    }
    
    public static IEnumerator ParseClass_DbgDbgConsumeResourceResponse(Dictionary<string, object> dictionary, DbgDbgConsumeResourceResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
        yield return null;
        // "param" is read as a single struct in the second step.
        ParseStruct_SvUserParam(dictionary, "param", ref target.param, ref stringBuilder);
        yield return null;
    }
    
    /// <summary>
    /// Eight steps in all, one per key, in the order listed below plus the base step.
    /// </summary>
    public static IEnumerator ParseClass_DbgDbgGetRtsChainFormationResponse(Dictionary<string, object> dictionary, DbgDbgGetRtsChainFormationResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
        yield return null;
        // first_ships is read as one SvGuildChainRoundData, while follow_ships at the end is an
        // array of the same struct, so the server sends the lead entry separately from the rest.
        ParseStruct_SvGuildChainRoundData(dictionary, "first_ships", ref target.first_ships, ref stringBuilder);
        yield return null;
        ParseFloat(dictionary, "enemy_pos_x", ref target.enemy_pos_x, ref stringBuilder);
        yield return null;
        ParseFloat(dictionary, "enemy_pos_y", ref target.enemy_pos_y, ref stringBuilder);
        yield return null;
        ParseFloat(dictionary, "enemy_dir", ref target.enemy_dir, ref stringBuilder);
        yield return null;
        // round and end_round go through ParseInt, so each is 0 when its key is missing and 0 plus
        // a logged error when its text is not a whole number in int range.
        ParseInt(dictionary, "round", ref target.round, ref stringBuilder);
        yield return null;
        ParseInt(dictionary, "end_round", ref target.end_round, ref stringBuilder);
        yield return null;
        ParseStructArray_SvGuildChainRoundData(dictionary, "follow_ships", ref target.follow_ships, ref stringBuilder);
        yield return null;
    }
    
    public static IEnumerator ParseClass_DbgDbgGetRtsFormationResponse(Dictionary<string, object> dictionary, DbgDbgGetRtsFormationResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
        yield return null;
        // The enemy block of enemy_ships, enemy_pos_x, enemy_pos_y and enemy_dir is read in the
        // same order here and in the tower ready and start responses, one step per key.
        ParseStructArray_SvShipAllData(dictionary, "enemy_ships", ref target.enemy_ships, ref stringBuilder);
        yield return null;
        ParseFloat(dictionary, "enemy_pos_x", ref target.enemy_pos_x, ref stringBuilder);
        yield return null;
        ParseFloat(dictionary, "enemy_pos_y", ref target.enemy_pos_y, ref stringBuilder);
        yield return null;
        ParseFloat(dictionary, "enemy_dir", ref target.enemy_dir, ref stringBuilder);
        yield return null;
        // victory_conditions is the last of six steps, so it is only filled once the caller has
        // advanced past all enemy values.
        ParseStructArray_SvVictoryCondition(dictionary, "victory_conditions", ref target.victory_conditions, ref stringBuilder);
        yield return null;
    }
    
    public static IEnumerator ParseClass_DbgDbgInitAccountResponse(Dictionary<string, object> dictionary, DbgDbgInitAccountResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
        yield return null;
    }
    
    public static IEnumerator ParseClass_DbgDbgRankingCommandResponse(Dictionary<string, object> dictionary, DbgDbgRankingCommandResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
        yield return null;
    }
    
    public static IEnumerator ParseClass_DbgDbgUserAdditionShortcutResponse(Dictionary<string, object> dictionary, DbgDbgUserAdditionShortcutResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
        yield return null;
    }
    
    public static IEnumerator ParseClass_DbgDbgUserCrewResponse(Dictionary<string, object> dictionary, DbgDbgUserCrewResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
        yield return null;
    }
    
    public static IEnumerator ParseClass_DbgDbgUserItemResponse(Dictionary<string, object> dictionary, DbgDbgUserItemResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
        yield return null;
    }
    
    public static IEnumerator ParseClass_DbgDbgUserLandmarkResponse(Dictionary<string, object> dictionary, DbgDbgUserLandmarkResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
        yield return null;
    }
    
    public static IEnumerator ParseClass_DbgDbgUserPresentResponse(Dictionary<string, object> dictionary, DbgDbgUserPresentResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
        yield return null;
    }
    
    public static IEnumerator ParseClass_DbgDbgUserQuestResponse(Dictionary<string, object> dictionary, DbgDbgUserQuestResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
        yield return null;
    }
    
    public static IEnumerator ParseClass_DbgDbgUserRankingResponse(Dictionary<string, object> dictionary, DbgDbgUserRankingResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
        yield return null;
    }
    
    public static IEnumerator ParseClass_GameGetDatetimeResponse(Dictionary<string, object> dictionary, GameGetDatetimeResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
        yield return null;
        // datetime is copied through ParseString, so a missing key gives string.Empty. Any present
        // value, even a number, becomes its ToString text; no date parsing happens here.
        ParseString(dictionary, "datetime", ref target.datetime, ref stringBuilder);
        yield return null;
    }
    
    public static IEnumerator ParseClass_GameGetResCodeResponse(Dictionary<string, object> dictionary, GameGetResCodeResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
        yield return null;
    }
    
    /// <summary>
    /// Six steps: base, result, levelup, open_quest_id, discovered_enemy and tower_result, each
    /// filled only when the caller advances to it.
    /// </summary>
    public static IEnumerator ParseClass_GameEndTowerQuestBattleResponse(Dictionary<string, object> dictionary, GameEndTowerQuestBattleResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
        yield return null;
        ParseStruct_SvQuestResultData(dictionary, "result", ref target.result, ref stringBuilder);
        yield return null;
        ParseStruct_SvLevelupData(dictionary, "levelup", ref target.levelup, ref stringBuilder);
        yield return null;
        // open_quest_id stays 0 when the key is absent, the same value it gets from a failed
        // conversion.
        ParseInt(dictionary, "open_quest_id", ref target.open_quest_id, ref stringBuilder);
        yield return null;
        ParseStruct_SvRaidBoss(dictionary, "discovered_enemy", ref target.discovered_enemy, ref stringBuilder);
        yield return null;
        ParseStructArray_SvTowerResult(dictionary, "tower_result", ref target.tower_result, ref stringBuilder);
        yield return null;
    }
    
    public static IEnumerator ParseClass_GameGetTowerQuestResponse(Dictionary<string, object> dictionary, GameGetTowerQuestResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
        yield return null;
        // area_id and hub_id are consecutive ParseInt steps, each defaulting to 0 when its key is
        // missing.
        ParseInt(dictionary, "area_id", ref target.area_id, ref stringBuilder);
        yield return null;
        ParseInt(dictionary, "hub_id", ref target.hub_id, ref stringBuilder);
        yield return null;
        ParseStructArray_SvQuestAllData(dictionary, "quests", ref target.quests, ref stringBuilder);
        yield return null;
        // display_reward and ranking_info are the last two steps, after the quest list.
        ParseStructArray_SvDisplayReward(dictionary, "display_reward", ref target.display_reward, ref stringBuilder);
        yield return null;
        ParseStructArray_SvRankingInfo(dictionary, "ranking_info", ref target.ranking_info, ref stringBuilder);
        yield return null;
    }
    
    public static IEnumerator ParseClass_GameReadyTowerQuestBattleResponse(Dictionary<string, object> dictionary, GameReadyTowerQuestBattleResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
        yield return null;
        ParseStructArray_SvShipAllData(dictionary, "enemy_ships", ref target.enemy_ships, ref stringBuilder);
        yield return null;
        ParseFloat(dictionary, "enemy_pos_x", ref target.enemy_pos_x, ref stringBuilder);
        yield return null;
        ParseFloat(dictionary, "enemy_pos_y", ref target.enemy_pos_y, ref stringBuilder);
        yield return null;
        ParseFloat(dictionary, "enemy_dir", ref target.enemy_dir, ref stringBuilder);
        yield return null;
        // helper_list is read after the enemy block, so a caller stopping early can hold enemy
        // positions without the helper list.
        ParseStructArray_SvFriendProfileData(dictionary, "helper_list", ref target.helper_list, ref stringBuilder);
        yield return null;
    }
    
    public static IEnumerator ParseClass_GameStartTowerQuestBattleResponse(Dictionary<string, object> dictionary, GameStartTowerQuestBattleResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
        yield return null;
        // quest_battle_id is the first key after the base step, ahead of every enemy value.
        ParseLong(dictionary, "quest_battle_id", ref target.quest_battle_id, ref stringBuilder);
        yield return null;
        ParseStructArray_SvShipAllData(dictionary, "enemy_ships", ref target.enemy_ships, ref stringBuilder);
        yield return null;
        ParseFloat(dictionary, "enemy_pos_x", ref target.enemy_pos_x, ref stringBuilder);
        yield return null;
        ParseFloat(dictionary, "enemy_pos_y", ref target.enemy_pos_y, ref stringBuilder);
        yield return null;
        ParseFloat(dictionary, "enemy_dir", ref target.enemy_dir, ref stringBuilder);
        yield return null;
        // friend_hero is one SvSoldierTeamObj, the same struct type that other responses read as
        // arrays under "soldiers".
        ParseStruct_SvSoldierTeamObj(dictionary, "friend_hero", ref target.friend_hero, ref stringBuilder);
        yield return null;
        ParseStructArray_SvVictoryCondition(dictionary, "victory_conditions", ref target.victory_conditions, ref stringBuilder);
        yield return null;
        // sp_ship_num goes through ParseInt, defaulting to 0 when absent.
        ParseInt(dictionary, "sp_ship_num", ref target.sp_ship_num, ref stringBuilder);
        yield return null;
        ParseStructArray_SvBattleEventDramaData(dictionary, "drama", ref target.drama, ref stringBuilder);
        yield return null;
    }
    
    public static IEnumerator ParseClass_DbgDbgUserIngameTutorialResponse(Dictionary<string, object> dictionary, DbgDbgUserIngameTutorialResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
        yield return null;
    }
    
    public static IEnumerator ParseClass_GameGachaTutorialResponse(Dictionary<string, object> dictionary, GameGachaTutorialResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
        yield return null;
        // "heroes" is an array of SvUserHeroData, read as the second and last step.
        ParseStructArray_SvUserHeroData(dictionary, "heroes", ref target.heroes, ref stringBuilder);
        yield return null;
    }
    
    public static IEnumerator ParseClass_GameNotifyIngameTutorialResponse(Dictionary<string, object> dictionary, GameNotifyIngameTutorialResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
        yield return null;
    }
    
    public static IEnumerator ParseClass_GameNotifyTutorialPhaseResponse(Dictionary<string, object> dictionary, GameNotifyTutorialPhaseResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
        yield return null;
    }
    
    /// <summary>
    /// The raw value's ToString becomes the field with no check, so this path never appends to the
    /// builder. A boxed 42 becomes "42" and a boxed true becomes "True", while a null stored under
    /// the key throws NullReferenceException instead of yielding a default.
    /// </summary>
    static private void ParseString_Core(object item, string stName, ref string fieldString, ref StringBuilder stringBuilder)
    {
        fieldString = item.ToString();
    }

    /// <summary>
    /// A missing key gives string.Empty here, whereas ParseStringArray gives null, so a single
    /// string field cannot distinguish an absent key from an empty value.
    /// </summary>
    static public void ParseString(Dictionary<string, object> dictionary, string stName, ref string fieldString, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            ParseString_Core(dictionary[stName], stName, ref fieldString, ref stringBuilder);
        }
        else
        {
            fieldString = string.Empty;
        }
    }

    /// <summary>
    /// The value under the key must be a List&lt;object&gt;; any other type throws
    /// InvalidCastException from the cast below. An empty list yields a zero-length array and a
    /// missing key yields null, so those two cases stay distinguishable.
    /// </summary>
    static public void ParseStringArray(Dictionary<string, object> dictionary, string stName, ref string[] fieldStringArray, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            var field_array_list_obj = (List<object>)dictionary[stName];
            // The array is sized from the list's Count before the loop, so every index the loop
            // writes is within bounds.
            fieldStringArray = new string[field_array_list_obj.Count];
            var i = 0;
            // Elements are read by the counter i, which advances in step with the enumeration, so
            // position i in the list lands at index i in the array and is reported as, for
            // example, "tags[2]".
            foreach (var item in field_array_list_obj)
            {
                ParseString_Core(field_array_list_obj[i], stName + "[" + i + "]", ref fieldStringArray[i], ref stringBuilder);
                ++i;
            }
        }
        else
        {
            fieldStringArray = null;
        }
    }

    /// <summary>
    /// TryParse writes its out parameter straight into the caller's field, so on failure the field
    /// becomes 0 rather than keeping its old value. For example, "200" lies outside sbyte's -128 to
    /// 127 range, fails, sets 0 and appends "convert error " followed by stName.
    /// </summary>
    static private void ParseSbyte_Core(object item, string stName, ref sbyte fieldSbyte, ref StringBuilder stringBuilder)
    {
        if (!sbyte.TryParse(item.ToString(), out fieldSbyte))
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// A missing key sets 0 silently; only a present but unconvertible value is logged to the
    /// builder.
    /// </summary>
    static public void ParseSbyte(Dictionary<string, object> dictionary, string stName, ref sbyte fieldSbyte, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            ParseSbyte_Core(dictionary[stName], stName, ref fieldSbyte, ref stringBuilder);
        }
        else
        {
            fieldSbyte = 0;
        }
    }

    /// <summary>
    /// Each element is converted on its own, so one bad element becomes 0 with its own indexed
    /// error line while the rest of the array is still filled.
    /// </summary>
    static public void ParseSbyteArray(Dictionary<string, object> dictionary, string stName, ref sbyte[] fieldSbyteArray, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            var field_array_list_obj = (List<object>)dictionary[stName];
            fieldSbyteArray = new sbyte[field_array_list_obj.Count];
            var i = 0;
            foreach (var item in field_array_list_obj)
            {
                ParseSbyte_Core(field_array_list_obj[i], stName + "[" + i + "]", ref fieldSbyteArray[i], ref stringBuilder);
                ++i;
            }
        }
        else
        {
            fieldSbyteArray = null;
        }
    }

    /// <summary>
    /// Builds a jagged array from a list of lists; rows may differ in length. For example,
    /// [[1,2],[3]] gives a row of two and a row of one, and a failure at row 1, column 0 is logged
    /// as stName followed by "[1][0]".
    /// </summary>
    static public void ParseSbyteMultiArray(Dictionary<string, object> dictionary, string stName, ref sbyte[][] fieldSbyteArray, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            var field_array_list_obj = (List<object>)dictionary[stName];
            fieldSbyteArray = new sbyte[field_array_list_obj.Count][];
            var i = 0;
            foreach (var item in field_array_list_obj)
            {
                // Every outer element must itself be a List<object>; a scalar in the outer list
                // throws InvalidCastException here.
                var field_array_list_secend_obj = (List<object>)field_array_list_obj[i];
                // Each row is sized from its own inner list, so no row is padded to match another.
                fieldSbyteArray[i] = new sbyte[field_array_list_secend_obj.Count];
                var j = 0;
                foreach (var second_item in field_array_list_secend_obj)
                {
                    ParseSbyte_Core(field_array_list_secend_obj[j], stName + "[" + i + "]" + "[" + j + "]", ref fieldSbyteArray[i][j], ref stringBuilder);
                    ++j;
                }
                ++i;
            }
        }
        else
        {
            fieldSbyteArray = null;
        }
    }

    /// <summary>
    /// short accepts -32768 to 32767; a value such as "40000" fails TryParse, leaves the field 0
    /// and adds a "convert error" line for stName.
    /// </summary>
    static private void ParseShort_Core(object item, string stName, ref short fieldShort, ref StringBuilder stringBuilder)
    {
        if (!short.TryParse(item.ToString(), out fieldShort))
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Same contract as ParseSbyte: silent 0 for a missing key, logged 0 for text that does not
    /// convert.
    /// </summary>
    static public void ParseShort(Dictionary<string, object> dictionary, string stName, ref short fieldShort, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            ParseShort_Core(dictionary[stName], stName, ref fieldShort, ref stringBuilder);
        }
        else
        {
            fieldShort = 0;
        }
    }

    /// <summary>
    /// An empty list gives a zero-length short array and a missing key gives null.
    /// </summary>
    static public void ParseShortArray(Dictionary<string, object> dictionary, string stName, ref short[] fieldShortArray, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            var field_array_list_obj = (List<object>)dictionary[stName];
            fieldShortArray = new short[field_array_list_obj.Count];
            var i = 0;
            foreach (var item in field_array_list_obj)
            {
                ParseShort_Core(field_array_list_obj[i], stName + "[" + i + "]", ref fieldShortArray[i], ref stringBuilder);
                ++i;
            }
        }
        else
        {
            fieldShortArray = null;
        }
    }

    /// <summary>
    /// Same jagged layout and indexed error names as ParseSbyteMultiArray, with each cell limited
    /// to short range.
    /// </summary>
    static public void ParseShortMultiArray(Dictionary<string, object> dictionary, string stName, ref short[][] fieldShortArray, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            var field_array_list_obj = (List<object>)dictionary[stName];
            fieldShortArray = new short[field_array_list_obj.Count][];
            var i = 0;
            foreach (var item in field_array_list_obj)
            {
                // The row cast has the same requirement as in the sbyte version: every outer
                // element must be a List<object>.
                var field_array_list_secend_obj = (List<object>)field_array_list_obj[i];
                fieldShortArray[i] = new short[field_array_list_secend_obj.Count];
                var j = 0;
                foreach (var second_item in field_array_list_secend_obj)
                {
                    ParseShort_Core(field_array_list_secend_obj[j], stName + "[" + i + "]" + "[" + j + "]", ref fieldShortArray[i][j], ref stringBuilder);
                    ++j;
                }
                ++i;
            }
        }
        else
        {
            fieldShortArray = null;
        }
    }

    /// <summary>
    /// The conversion goes through text, so a boxed double 3.0 whose ToString is "3" parses to 3,
    /// while 3.5 gives "3.5", fails, sets 0 and is logged. A value beyond int range, such as
    /// 3000000000, fails the same way.
    /// </summary>
    static private void ParseInt_Core(object item, string stName, ref int fieldInt, ref StringBuilder stringBuilder)
    {
        if (!int.TryParse(item.ToString(), out fieldInt))
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// A missing key sets 0 without logging, so a maintainer checking the builder for problems will
    /// only see keys that were present but unconvertible.
    /// </summary>
    static public void ParseInt(Dictionary<string, object> dictionary, string stName, ref int fieldInt, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            ParseInt_Core(dictionary[stName], stName, ref fieldInt, ref stringBuilder);
        }
        else
        {
            fieldInt = 0;
        }
    }

    /// <summary>
    /// Same shape as the other one-dimensional readers: null for a missing key, an array sized to
    /// the list otherwise, and one "convert error" line per element that int.TryParse rejects,
    /// named like "ids[3]".
    /// </summary>
    static public void ParseIntArray(Dictionary<string, object> dictionary, string stName, ref int[] fieldIntArray, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            var field_array_list_obj = (List<object>)dictionary[stName];
            fieldIntArray = new int[field_array_list_obj.Count];
            var i = 0;
            foreach (var item in field_array_list_obj)
            {
                ParseInt_Core(field_array_list_obj[i], stName + "[" + i + "]", ref fieldIntArray[i], ref stringBuilder);
                ++i;
            }
        }
        else
        {
            fieldIntArray = null;
        }
    }

}
