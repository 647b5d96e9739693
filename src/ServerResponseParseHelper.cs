/*
 * Converts decoded data, in which objects arrive as Dictionary<string,object> and arrays as
 * List<object>, into the chat, achievement, hero and master-data types named in each method. Every
 * type has a private _Core routine that copies fields one at a time through the class's ParseInt,
 * ParseLong, ParseString and similar helpers. Public wrappers look up a key, then build a single
 * value, a flat array, a jagged array or, for SvHeroData, an id-keyed dictionary, and hand each
 * element map to _Core. Nested types are parsed when a _Core calls the wrapper for the child key,
 * so parsing walks the tree depth first. Problems are reported as lines appended to one
 * StringBuilder that every call passes along by reference, and parsing does not stop when one is
 * found.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class ServerResponseParseHelper
{
    /// <summary>
    /// Copies SSvChatRoom fields from an object map that a wrapper has already taken from the right
    /// key. It does no key lookup of its own, so callers must pass the inner map and not the parent
    /// that contains it.
    /// </summary>
    private static void ParseStruct_SSvChatRoom_Core(Dictionary<string,System.Object> dictionary, ref SSvChatRoom target, ref System.Text.StringBuilder stringBuilder)
    {
        // Each helper receives the destination field by reference along with the shared builder,
        // so it writes straight into target. The four calls do not depend on each other, so their
        // order only decides the order of any lines they add to the builder.
        ParseInt(dictionary, "chan", ref target.chan, ref stringBuilder);
        ParseString(dictionary, "cat", ref target.cat, ref stringBuilder);
        ParseString(dictionary, "name", ref target.name, ref stringBuilder);
        ParseInt(dictionary, "say", ref target.say, ref stringBuilder);
    }
    /// <param name="stName">struct name</param>
    public static void ParseStruct_SSvChatRoom(Dictionary<string,System.Object> dictionary, string stName, ref SSvChatRoom target, ref System.Text.StringBuilder stringBuilder)
    {
        // The key is tested first so that an absent entry adds a line to the builder rather than
        // throwing KeyNotFoundException from the indexer below.
        if(dictionary.ContainsKey(stName))
        {
            // A new instance replaces whatever the caller passed in, so any field the helpers
            // leave untouched keeps the new instance's default and not a value from the caller's
            // earlier object.
            target = new SSvChatRoom();
            // The explicit cast throws InvalidCastException if the value under stName is not an
            // object map, for example a list or a number.
            Dictionary<string,System.Object> dic = (Dictionary<string,System.Object>)dictionary[stName];
            ParseStruct_SSvChatRoom_Core(dic, ref target, ref stringBuilder);
        }
        else
        {
            // With the key absent, target stays exactly as the caller supplied it and only the key
            // name is logged. The caller has to read the builder to learn that the value was not
            // refreshed.
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <param name="stName">struct name</param>
    public static void ParseStructArray_SSvChatRoom(Dictionary<string,System.Object> dictionary, string stName, ref SSvChatRoom[] target, ref System.Text.StringBuilder stringBuilder)
    {
        // Same key guard as the single-value wrapper, but the value under stName is expected to be
        // a list of object maps, one per array element.
        if(dictionary.ContainsKey(stName))
        {
            // The value must be a List<object>; any other runtime type makes this cast throw.
            List<System.Object> list = (List<System.Object>)dictionary[stName];
            // The array is sized from the list count before the loop, so an empty list gives a
            // zero-length array and not null. The index stays in bounds because it advances
            // exactly once per list element. Example: a list holding three maps gives a three-slot
            // array filled at indices 0, 1 and 2.
            target = new SSvChatRoom[list.Count];
            int i = 0;
            foreach(System.Object obj in list)
            {
                // Each slot gets its own new instance before parsing, so no two elements share an
                // object.
                target[i] = new SSvChatRoom();
                // Every list element must itself be an object map. An element of another type
                // throws here, and the slots after it are never filled.
                Dictionary<string,System.Object> dic = (Dictionary<string,System.Object>)obj;
                // Passing ref target[i] lets _Core write into the array slot itself. If the
                // element type is a value type, this is what keeps the parsed fields, because a
                // by-value argument would fill a copy.
                ParseStruct_SSvChatRoom_Core(dic, ref target[i], ref stringBuilder);
                i++;
            }
        }
        else
        {
            // With the key missing, the caller's previous array is kept as it was and one line
            // naming the key is appended.
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <param name="stName">struct name</param>
    public static void ParseStructArrayArray_SSvChatRoom(Dictionary<string,System.Object> dictionary, string stName, ref SSvChatRoom[][] target, ref System.Text.StringBuilder stringBuilder)
    {
        // Handles a list of lists and turns it into a jagged array whose rows can have different
        // lengths.
        if(dictionary.ContainsKey(stName))
        {
            List<System.Object> list = (List<System.Object>)dictionary[stName];
            // Only the outer dimension is sized here. Each row is allocated inside the loop from
            // its own inner list. Example: [[a,b],[],[c]] gives rows of length 2, 0 and 1.
            target = new SSvChatRoom[list.Count][];
            int i = 0;
            // Typing the foreach variable as List<object> makes C# cast each outer element, so an
            // outer element that is not a list throws InvalidCastException at this point.
            foreach(List<System.Object> list2 in list)
            {
                target[i] = new SSvChatRoom[list2.Count];
                int j = 0;
                // j starts again at zero for every row while i counts rows, so target[i][j] always
                // lands inside the row just allocated.
                foreach(System.Object obj in list2)
                {
                    target[i][j] = new SSvChatRoom();
                    Dictionary<string,System.Object> dic = (Dictionary<string,System.Object>)obj;
                    // The element is filled through a ref to the jagged slot, for the same reason
                    // as in the flat array wrapper.
                    ParseStruct_SSvChatRoom_Core(dic, ref target[i][j], ref stringBuilder);
                    j++;
                }
                i++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Fills SSvChatMessage. uid is read through ParseLong, while world_id and user_id use
    /// ParseInt. A ref argument must match its parameter type exactly, so changing a field's type
    /// in the struct also means changing the helper used here.
    /// </summary>
    private static void ParseStruct_SSvChatMessage_Core(Dictionary<string,System.Object> dictionary, ref SSvChatMessage target, ref System.Text.StringBuilder stringBuilder)
    {
        ParseLong(dictionary, "uid", ref target.uid, ref stringBuilder);
        ParseString(dictionary, "cat", ref target.cat, ref stringBuilder);
        ParseInt(dictionary, "world_id", ref target.world_id, ref stringBuilder);
        ParseInt(dictionary, "user_id", ref target.user_id, ref stringBuilder);
        ParseString(dictionary, "user", ref target.user, ref stringBuilder);
        ParseString(dictionary, "msg", ref target.msg, ref stringBuilder);
    }
    /// <param name="stName">struct name</param>
    public static void ParseStruct_SSvChatMessage(Dictionary<string,System.Object> dictionary, string stName, ref SSvChatMessage target, ref System.Text.StringBuilder stringBuilder)
    {
        // Looks up a single chat message map under stName. The flow is the same as the chat room
        // wrapper, including the logged line when the key is missing.
        if(dictionary.ContainsKey(stName))
        {
            // Replacing target means a message parsed here never keeps text or ids from the
            // instance the caller passed in.
            target = new SSvChatMessage();
            Dictionary<string,System.Object> dic = (Dictionary<string,System.Object>)dictionary[stName];
            ParseStruct_SSvChatMessage_Core(dic, ref target, ref stringBuilder);
        }
        else
        {
            // The logged line has only the key, so callers that parse several messages under
            // different keys can still tell which one was absent.
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <param name="stName">struct name</param>
    public static void ParseStructArray_SSvChatMessage(Dictionary<string,System.Object> dictionary, string stName, ref SSvChatMessage[] target, ref System.Text.StringBuilder stringBuilder)
    {
        // Builds an SSvChatMessage array from a list of maps. Its length equals the list count, so
        // an empty list gives an empty array.
        if(dictionary.ContainsKey(stName))
        {
            List<System.Object> list = (List<System.Object>)dictionary[stName];
            // Allocating before the loop is what lets the loop fill slots by position without
            // growing anything.
            target = new SSvChatMessage[list.Count];
            int i = 0;
            foreach(System.Object obj in list)
            {
                // Each message slot is created fresh before _Core runs on it.
                target[i] = new SSvChatMessage();
                // A list element that is not an object map throws here and stops the loop.
                Dictionary<string,System.Object> dic = (Dictionary<string,System.Object>)obj;
                ParseStruct_SSvChatMessage_Core(dic, ref target[i], ref stringBuilder);
                i++;
            }
        }
        else
        {
            // A missing key leaves the caller's array unchanged; only the builder records it.
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <param name="stName">struct name</param>
    public static void ParseStructArrayArray_SSvChatMessage(Dictionary<string,System.Object> dictionary, string stName, ref SSvChatMessage[][] target, ref System.Text.StringBuilder stringBuilder)
    {
        // Jagged-array form for messages, for example one list of messages per group, with rows
        // that can differ in length.
        if(dictionary.ContainsKey(stName))
        {
            List<System.Object> list = (List<System.Object>)dictionary[stName];
            target = new SSvChatMessage[list.Count][];
            int i = 0;
            // The implicit cast to List<object> means every outer element must be a list, or the
            // loop throws.
            foreach(List<System.Object> list2 in list)
            {
                // The row length comes from the inner list, so an empty inner list gives a
                // zero-length row rather than null.
                target[i] = new SSvChatMessage[list2.Count];
                int j = 0;
                foreach(System.Object obj in list2)
                {
                    target[i][j] = new SSvChatMessage();
                    Dictionary<string,System.Object> dic = (Dictionary<string,System.Object>)obj;
                    // _Core writes into target[i][j] by reference, so the slot holds the parsed
                    // values without a copy back.
                    ParseStruct_SSvChatMessage_Core(dic, ref target[i][j], ref stringBuilder);
                    j++;
                }
                i++;
            }
        }
        else
        {
            // On a missing key nothing is allocated and the previous jagged array remains.
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Fills SSvChatGroupRoom. password goes through ParseSbyte, and the other three fields use
    /// ParseInt and ParseString. Because ref arguments must match exactly, each field's declared
    /// type has to agree with the helper chosen for it, or the code will not compile.
    /// </summary>
    private static void ParseStruct_SSvChatGroupRoom_Core(Dictionary<string,System.Object> dictionary, ref SSvChatGroupRoom target, ref System.Text.StringBuilder stringBuilder)
    {
        ParseInt(dictionary, "chan", ref target.chan, ref stringBuilder);
        ParseString(dictionary, "title", ref target.title, ref stringBuilder);
        ParseInt(dictionary, "user_num", ref target.user_num, ref stringBuilder);
        ParseSbyte(dictionary, "password", ref target.password, ref stringBuilder);
    }
    /// <param name="stName">struct name</param>
    public static void ParseStruct_SSvChatGroupRoom(Dictionary<string,System.Object> dictionary, string stName, ref SSvChatGroupRoom target, ref System.Text.StringBuilder stringBuilder)
    {
        // The single group room wrapper follows the same lookup, replace and log flow as the chat
        // room wrapper.
        if(dictionary.ContainsKey(stName))
        {
            target = new SSvChatGroupRoom();
            Dictionary<string,System.Object> dic = (Dictionary<string,System.Object>)dictionary[stName];
            ParseStruct_SSvChatGroupRoom_Core(dic, ref target, ref stringBuilder);
        }
        else
        {
            // The caller's room is not reset here, so it can still hold data from an earlier
            // response.
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <param name="stName">struct name</param>
    public static void ParseStructArray_SSvChatGroupRoom(Dictionary<string,System.Object> dictionary, string stName, ref SSvChatGroupRoom[] target, ref System.Text.StringBuilder stringBuilder)
    {
        // Array of group rooms, one per map in the list under stName.
        if(dictionary.ContainsKey(stName))
        {
            List<System.Object> list = (List<System.Object>)dictionary[stName];
            // Sized from the list count, so three rooms in the list give indices 0 to 2.
            target = new SSvChatGroupRoom[list.Count];
            int i = 0;
            foreach(System.Object obj in list)
            {
                target[i] = new SSvChatGroupRoom();
                // Each element must be an object map, or the cast throws.
                Dictionary<string,System.Object> dic = (Dictionary<string,System.Object>)obj;
                ParseStruct_SSvChatGroupRoom_Core(dic, ref target[i], ref stringBuilder);
                i++;
            }
        }
        else
        {
            // With the key missing the array stays as it was.
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <param name="stName">struct name</param>
    public static void ParseStructArrayArray_SSvChatGroupRoom(Dictionary<string,System.Object> dictionary, string stName, ref SSvChatGroupRoom[][] target, ref System.Text.StringBuilder stringBuilder)
    {
        // Jagged array of group rooms built row by row from a list of lists.
        if(dictionary.ContainsKey(stName))
        {
            List<System.Object> list = (List<System.Object>)dictionary[stName];
            target = new SSvChatGroupRoom[list.Count][];
            int i = 0;
            // Each outer element is cast to List<object> by the typed foreach variable.
            foreach(List<System.Object> list2 in list)
            {
                // Rows are sized independently, so rows of 4, 0 and 2 rooms are all valid.
                target[i] = new SSvChatGroupRoom[list2.Count];
                int j = 0;
                foreach(System.Object obj in list2)
                {
                    target[i][j] = new SSvChatGroupRoom();
                    Dictionary<string,System.Object> dic = (Dictionary<string,System.Object>)obj;
                    ParseStruct_SSvChatGroupRoom_Core(dic, ref target[i][j], ref stringBuilder);
                    j++;
                }
                i++;
            }
        }
        else
        {
            // A missing key adds one builder line and allocates nothing.
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Fills SvAchievement. It mixes int fields, two longs (val and next_val), strings and one
    /// nested array. reward_list is handed to ParseStructArray_SvItemData with the same builder, so
    /// anything that wrapper appends goes into the same log as the achievement's own fields.
    /// </summary>
    private static void ParseStruct_SvAchievement_Core(Dictionary<string,System.Object> dictionary, ref SvAchievement target, ref System.Text.StringBuilder stringBuilder)
    {
        ParseInt(dictionary, "achievement_type", ref target.achievement_type, ref stringBuilder);
        ParseInt(dictionary, "achievement_id", ref target.achievement_id, ref stringBuilder);
        ParseInt(dictionary, "place_id", ref target.place_id, ref stringBuilder);
        ParseLong(dictionary, "val", ref target.val, ref stringBuilder);
        ParseLong(dictionary, "next_val", ref target.next_val, ref stringBuilder);
        ParseInt(dictionary, "progress", ref target.progress, ref stringBuilder);
        ParseInt(dictionary, "progress_max", ref target.progress_max, ref stringBuilder);
        ParseInt(dictionary, "is_receivable", ref target.is_receivable, ref stringBuilder);
        ParseInt(dictionary, "is_latest", ref target.is_latest, ref stringBuilder);
        ParseInt(dictionary, "is_special", ref target.is_special, ref stringBuilder);
        // This call gets the achievement's map and the child key, not the child map itself,
        // because the array wrapper does the lookup and cast itself.
        ParseStructArray_SvItemData(dictionary, "reward_list", ref target.reward_list, ref stringBuilder);
        ParseString(dictionary, "title_text", ref target.title_text, ref stringBuilder);
        ParseString(dictionary, "explain_text", ref target.explain_text, ref stringBuilder);
        ParseString(dictionary, "gpgsid", ref target.gpgsid, ref stringBuilder);
    }
    /// <param name="stName">struct name</param>
    public static void ParseStruct_SvAchievement(Dictionary<string,System.Object> dictionary, string stName, ref SvAchievement target, ref System.Text.StringBuilder stringBuilder)
    {
        // Wrapper for one achievement under stName.
        if(dictionary.ContainsKey(stName))
        {
            // The fresh instance also means reward_list starts at the new instance's default until
            // the nested parse assigns it.
            target = new SvAchievement();
            Dictionary<string,System.Object> dic = (Dictionary<string,System.Object>)dictionary[stName];
            ParseStruct_SvAchievement_Core(dic, ref target, ref stringBuilder);
        }
        else
        {
            // Only the outer key is logged here; errors from inside reward_list come from the
            // nested wrapper.
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <param name="stName">struct name</param>
    public static void ParseStructArray_SvAchievement(Dictionary<string,System.Object> dictionary, string stName, ref SvAchievement[] target, ref System.Text.StringBuilder stringBuilder)
    {
        // Array of achievements, one per map in the list.
        if(dictionary.ContainsKey(stName))
        {
            List<System.Object> list = (List<System.Object>)dictionary[stName];
            // Sized up front from the list count; an empty list gives an empty array.
            target = new SvAchievement[list.Count];
            int i = 0;
            foreach(System.Object obj in list)
            {
                target[i] = new SvAchievement();
                // A list element that is not an object map throws here.
                Dictionary<string,System.Object> dic = (Dictionary<string,System.Object>)obj;
                // Each element runs the full achievement parse, including its own nested
                // reward_list parse.
                ParseStruct_SvAchievement_Core(dic, ref target[i], ref stringBuilder);
                i++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <param name="stName">struct name</param>
    public static void ParseStructArrayArray_SvAchievement(Dictionary<string,System.Object> dictionary, string stName, ref SvAchievement[][] target, ref System.Text.StringBuilder stringBuilder)
    {
        // Jagged array of achievements built from a list of lists.
        if(dictionary.ContainsKey(stName))
        {
            List<System.Object> list = (List<System.Object>)dictionary[stName];
            target = new SvAchievement[list.Count][];
            int i = 0;
            foreach(List<System.Object> list2 in list)
            {
                // Each row is sized from its own inner list.
                target[i] = new SvAchievement[list2.Count];
                int j = 0;
                foreach(System.Object obj in list2)
                {
                    target[i][j] = new SvAchievement();
                    Dictionary<string,System.Object> dic = (Dictionary<string,System.Object>)obj;
                    // Filled through a ref to the jagged slot, for the same reason as the flat
                    // array wrapper.
                    ParseStruct_SvAchievement_Core(dic, ref target[i][j], ref stringBuilder);
                    j++;
                }
                i++;
            }
        }
        else
        {
            // A missing key leaves the previous jagged array in place.
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Fills every master-data table of BaseData from one object map with one call per table.
    /// Tables parsed with ParseStructDictionary_ become lookups (for SvHeroData, keyed by id), and
    /// those parsed with ParseStructArray_ become arrays. The calls do not depend on each other, so
    /// one missing or empty table does not stop the rest. Their order only affects the order of
    /// lines in the builder.
    /// </summary>
    private static void ParseStruct_BaseData_Core(Dictionary<string,System.Object> dictionary, ref BaseData target, ref System.Text.StringBuilder stringBuilder)
    {
        // heroList is parsed into an id-keyed dictionary, so duplicate hero ids in the list
        // collapse to the last one.
        ParseStructDictionary_SvHeroData(dictionary, "heroList", ref target.heroList, ref stringBuilder);
        ParseStructDictionary_SvHeroPersonalData(dictionary, "heroPersonalList", ref target.heroPersonalList, ref stringBuilder);
        ParseStructDictionary_SvCrewData(dictionary, "crewList", ref target.crewList, ref stringBuilder);
        ParseStructArray_SvCrewSkillData(dictionary, "crewSkillList", ref target.crewSkillList, ref stringBuilder);
        ParseStructArray_SvCrewGrowthTypeData(dictionary, "crewGrowthTypeList", ref target.crewGrowthTypeList, ref stringBuilder);
        ParseStructArray_SvCrewRarityTypeData(dictionary, "crewRarityTypeList", ref target.crewRarityTypeList, ref stringBuilder);
        ParseStructDictionary_SvCrewUniqueData(dictionary, "crewUniqueList", ref target.crewUniqueList, ref stringBuilder);
        ParseStructDictionary_SvUnitTypeData(dictionary, "unitTypeList", ref target.unitTypeList, ref stringBuilder);
        ParseStructArray_SvHeroGrowthTypeData(dictionary, "heroGrowthTypeList", ref target.heroGrowthTypeList, ref stringBuilder);
        ParseStructDictionary_SvHeroRarityData(dictionary, "heroRarityList", ref target.heroRarityList, ref stringBuilder);
        ParseStructDictionary_SvHeroEvolutionData(dictionary, "heroEvolutionList", ref target.heroEvolutionList, ref stringBuilder);
        ParseStructDictionary_SvHeroSkillData(dictionary, "heroSkillList", ref target.heroSkillList, ref stringBuilder);
        ParseStructArray_SvHeroJobChangeData(dictionary, "heroJobChangeList", ref target.heroJobChangeList, ref stringBuilder);
        ParseStructDictionary_SvQuestData(dictionary, "questList", ref target.questList, ref stringBuilder);
        ParseStructArray_SvQuestRewardPackData(dictionary, "questRewardPackList", ref target.questRewardPackList, ref stringBuilder);
        ParseStructArray_SvQuestRewardFixedData(dictionary, "questRewardFixedList", ref target.questRewardFixedList, ref stringBuilder);
        ParseStructArray_SvQuestRewardClearBonus(dictionary, "questRewardClearBonusList", ref target.questRewardClearBonusList, ref stringBuilder);
        ParseStructDictionary_SvQuestLockData(dictionary, "questLockList", ref target.questLockList, ref stringBuilder);
        ParseStructDictionary_SvShipData(dictionary, "shipList", ref target.shipList, ref stringBuilder);
        ParseStructDictionary_SvShipSlotOpenData(dictionary, "shipSlotOpenList", ref target.shipSlotOpenList, ref stringBuilder);
        ParseStructDictionary_SvLandmarkData(dictionary, "landmarkList", ref target.landmarkList, ref stringBuilder);
        ParseStructArray_SvMapData(dictionary, "mapList", ref target.mapList, ref stringBuilder);
        ParseStructArray_SvMapHubData(dictionary, "mapHubList", ref target.mapHubList, ref stringBuilder);
        ParseStructArray_SvResCodeData(dictionary, "resCodeList", ref target.resCodeList, ref stringBuilder);
        ParseStructArray_SvResourceExchangeData(dictionary, "cpExchangeList", ref target.cpExchangeList, ref stringBuilder);
        ParseStructArray_SvResourceCpRateData(dictionary, "cpRateList", ref target.cpRateList, ref stringBuilder);
        ParseStructDictionary_SvUnitSellingData(dictionary, "unitSellingList", ref target.unitSellingList, ref stringBuilder);
        ParseStructDictionary_SvShipObjectData(dictionary, "shipObjectList", ref target.shipObjectList, ref stringBuilder);
        ParseStructDictionary_SvShipCannonData(dictionary, "shipCannonList", ref target.shipCannonList, ref stringBuilder);
        ParseStructArray_SvUserLevelData(dictionary, "userLevelList", ref target.userLevelList, ref stringBuilder);
        ParseStructArray_SvUnitCommuData(dictionary, "unitCommuList", ref target.unitCommuList, ref stringBuilder);
        ParseStructArray_SvShopProduct(dictionary, "shopProductList", ref target.shopProductList, ref stringBuilder);
        ParseStructArray_SvInAppProductData(dictionary, "inappProductList", ref target.inappProductList, ref stringBuilder);
        ParseStructArray_SvDefine(dictionary, "defineList", ref target.defineList, ref stringBuilder);
        ParseStructArray_SvChatData(dictionary, "chatList", ref target.chatList, ref stringBuilder);
        ParseStructArray_SvRotationBanner(dictionary, "bannerList", ref target.bannerList, ref stringBuilder);
        ParseStructArray_SvItemTrainingData(dictionary, "itemTrainingList", ref target.itemTrainingList, ref stringBuilder);
        ParseStructArray_SvItemResourceTicketData(dictionary, "itemResourceTicketList", ref target.itemResourceTicketList, ref stringBuilder);
        ParseStructArray_SvItemGachaTicketData(dictionary, "itemGachaTicketList", ref target.itemGachaTicketList, ref stringBuilder);
        ParseStructDictionary_SvItemJobChangeData(dictionary, "itemJobChangeList", ref target.itemJobChangeList, ref stringBuilder);
        ParseStructArray_SvItemKeyData(dictionary, "itemKeyList", ref target.itemKeyList, ref stringBuilder);
        ParseStructArray_SvItemQuestUnlockData(dictionary, "itemQuestUnlockList", ref target.itemQuestUnlockList, ref stringBuilder);
        ParseStructArray_SvQuestSpecial(dictionary, "questSpecialList", ref target.questSpecialList, ref stringBuilder);
        ParseStructArray_SvRankingData(dictionary, "rankingList", ref target.rankingList, ref stringBuilder);
        // rankingList above and guildRankingList here share the SvRankingData layout but fill
        // separate fields from separate keys.
        ParseStructArray_SvRankingData(dictionary, "guildRankingList", ref target.guildRankingList, ref stringBuilder);
        ParseStructDictionary_SvEventData(dictionary, "eventList", ref target.eventList, ref stringBuilder);
        ParseStructArray_SvEventHeroEffectData(dictionary, "eventHeroEffectList", ref target.eventHeroEffectList, ref stringBuilder);
        ParseStructDictionary_SvGuildChainData(dictionary, "guildChainList", ref target.guildChainList, ref stringBuilder);
        ParseStructArray_SvDockyardExchageData(dictionary, "dockyardExchageList", ref target.dockyardExchageList, ref stringBuilder);
        ParseStructArray_SvLeagueData(dictionary, "leagueList", ref target.leagueList, ref stringBuilder);
        ParseStructArray_SvBattleConditionData(dictionary, "battleConditionList", ref target.battleConditionList, ref stringBuilder);
        ParseStructArray_SvHintData(dictionary, "hintList", ref target.hintList, ref stringBuilder);
        ParseStructArray_SvAgitoModel(dictionary, "agitoModelList", ref target.agitoModelList, ref stringBuilder);
        ParseStructArray_SvBattleMissionData(dictionary, "battleMissionList", ref target.battleMissionList, ref stringBuilder);
        ParseStructArray_SvRaidEventData(dictionary, "raidEventList", ref target.raidEventList, ref stringBuilder);
        ParseStructArray_SvRaidEnemyData(dictionary, "raidEnemyList", ref target.raidEnemyList, ref stringBuilder);
        ParseStructDictionary_SvRegulationBattle(dictionary, "regulationBattleList", ref target.regulationBattleList, ref stringBuilder);
        // Key lookup is exact and case-sensitive, so this key, which has no List suffix unlike its
        // neighbours, must match the incoming name character for character.
        ParseStructArray_SvRegulationBattleHeroEffect(dictionary, "regulationBattleHeroEffect", ref target.regulationBattleHeroEffect, ref stringBuilder);
        ParseStructArray_SvCroProCampaign(dictionary, "croproCampaignList", ref target.croproCampaignList, ref stringBuilder);
        ParseStructDictionary_SvQuestBattleStatusRateData(dictionary, "questBattleStatusRateList", ref target.questBattleStatusRateList, ref stringBuilder);
        ParseStructArray_SvItemExchangePointData(dictionary, "itemExchangePointList", ref target.itemExchangePointList, ref stringBuilder);
        // raidHeroList reuses the SvRaidEventData parser, and raidHeroEnemyList on the next line
        // reuses SvRaidEnemyData, so changing either layout affects both pairs of tables.
        ParseStructArray_SvRaidEventData(dictionary, "raidHeroList", ref target.raidHeroList, ref stringBuilder);
        ParseStructArray_SvRaidEnemyData(dictionary, "raidHeroEnemyList", ref target.raidHeroEnemyList, ref stringBuilder);
        ParseStructArray_SvConquestSiteBase(dictionary, "conquestSiteList", ref target.conquestSiteList, ref stringBuilder);
        ParseStructArray_SvConquestTermUseEffectBase(dictionary, "conquestTermUseEffectList", ref target.conquestTermUseEffectList, ref stringBuilder);
        ParseStructArray_SvConquestTermBase(dictionary, "conquestTermList", ref target.conquestTermList, ref stringBuilder);
        ParseStructArray_SvConquestBattleHeroEffect(dictionary, "conquestHeroEffectList", ref target.conquestHeroEffectList, ref stringBuilder);
    }
    /// <param name="stName">struct name</param>
    public static void ParseStruct_BaseData(Dictionary<string,System.Object> dictionary, string stName, ref BaseData target, ref System.Text.StringBuilder stringBuilder)
    {
        // Wrapper for one whole BaseData map stored under stName.
        if(dictionary.ContainsKey(stName))
        {
            // A new BaseData means any table whose key is absent keeps the new instance's default
            // and not the caller's earlier table.
            target = new BaseData();
            Dictionary<string,System.Object> dic = (Dictionary<string,System.Object>)dictionary[stName];
            ParseStruct_BaseData_Core(dic, ref target, ref stringBuilder);
        }
        else
        {
            // The line names only the outer key; missing tables inside an existing map are
            // reported by their own parsers.
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <param name="stName">struct name</param>
    public static void ParseStructArray_BaseData(Dictionary<string,System.Object> dictionary, string stName, ref BaseData[] target, ref System.Text.StringBuilder stringBuilder)
    {
        // Array form: every element runs the full BaseData parse, so a table key missing from each
        // of two elements is reported once per element.
        if(dictionary.ContainsKey(stName))
        {
            List<System.Object> list = (List<System.Object>)dictionary[stName];
            // Sized from the list count before the loop.
            target = new BaseData[list.Count];
            int i = 0;
            foreach(System.Object obj in list)
            {
                target[i] = new BaseData();
                Dictionary<string,System.Object> dic = (Dictionary<string,System.Object>)obj;
                // Each element is filled in place through a ref to its array slot.
                ParseStruct_BaseData_Core(dic, ref target[i], ref stringBuilder);
                i++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <param name="stName">struct name</param>
    public static void ParseStructArrayArray_BaseData(Dictionary<string,System.Object> dictionary, string stName, ref BaseData[][] target, ref System.Text.StringBuilder stringBuilder)
    {
        // Jagged form of BaseData, built from a list of lists of maps.
        if(dictionary.ContainsKey(stName))
        {
            List<System.Object> list = (List<System.Object>)dictionary[stName];
            target = new BaseData[list.Count][];
            int i = 0;
            foreach(List<System.Object> list2 in list)
            {
                // Each row is sized from its own inner list, so rows may differ in length.
                target[i] = new BaseData[list2.Count];
                int j = 0;
                foreach(System.Object obj in list2)
                {
                    target[i][j] = new BaseData();
                    Dictionary<string,System.Object> dic = (Dictionary<string,System.Object>)obj;
                    // Each cell runs the full table parse.
                    ParseStruct_BaseData_Core(dic, ref target[i][j], ref stringBuilder);
                    j++;
                }
                i++;
            }
        }
        else
        {
            // A missing key leaves the caller's jagged array unchanged.
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Fills SvHeroData from scalar fields, int and float arrays, a nested skill array and one
    /// nested skill. The nested calls share the builder, so their output joins the hero's log
    /// without any hero identifier being added here.
    /// </summary>
    private static void ParseStruct_SvHeroData_Core(Dictionary<string,System.Object> dictionary, ref SvHeroData target, ref System.Text.StringBuilder stringBuilder)
    {
        // id is read first, and ParseStructDictionary_SvHeroData later uses it as the dictionary
        // key.
        ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
        ParseInt(dictionary, "personal_id", ref target.personal_id, ref stringBuilder);
        ParseInt(dictionary, "unit_type", ref target.unit_type, ref stringBuilder);
        ParseInt(dictionary, "growth_type", ref target.growth_type, ref stringBuilder);
        ParseInt(dictionary, "max_hp", ref target.max_hp, ref stringBuilder);
        ParseInt(dictionary, "init_hp", ref target.init_hp, ref stringBuilder);
        ParseInt(dictionary, "init_atk", ref target.init_atk, ref stringBuilder);
        ParseInt(dictionary, "max_atk", ref target.max_atk, ref stringBuilder);
        ParseInt(dictionary, "init_rarity", ref target.init_rarity, ref stringBuilder);
        ParseInt(dictionary, "init_cannon_skill", ref target.init_cannon_skill, ref stringBuilder);
        ParseInt(dictionary, "max_cannon_skill", ref target.max_cannon_skill, ref stringBuilder);
        ParseInt(dictionary, "init_cannon_interval", ref target.init_cannon_interval, ref stringBuilder);
        ParseInt(dictionary, "max_cannon_interval", ref target.max_cannon_interval, ref stringBuilder);
        ParseInt(dictionary, "wanted_poster", ref target.wanted_poster, ref stringBuilder);
        ParseInt(dictionary, "color", ref target.color, ref stringBuilder);
        // skill_data is parsed as an array of SkillOneData, while tokusei_data on the next line is
        // a single SkillOneData. Both are given the hero map and a child key.
        ParseStructArray_SkillOneData(dictionary, "skill_data", ref target.skill_data, ref stringBuilder);
        ParseStruct_SkillOneData(dictionary, "tokusei_data", ref target.tokusei_data, ref stringBuilder);
        // The job-change skill list and the four coefficient arrays that follow are parsed
        // separately. Nothing here checks that their lengths match.
        ParseIntArray(dictionary, "job_change_skills", ref target.job_change_skills, ref stringBuilder);
        ParseFloatArray(dictionary, "job_change_hp_coef", ref target.job_change_hp_coef, ref stringBuilder);
        ParseFloatArray(dictionary, "job_change_atk_coef", ref target.job_change_atk_coef, ref stringBuilder);
        ParseFloatArray(dictionary, "job_change_c_skill_coef", ref target.job_change_c_skill_coef, ref stringBuilder);
        ParseFloatArray(dictionary, "job_change_c_interval_coef", ref target.job_change_c_interval_coef, ref stringBuilder);
        ParseInt(dictionary, "is_mob", ref target.is_mob, ref stringBuilder);
        ParseInt(dictionary, "is_public", ref target.is_public, ref stringBuilder);
        ParseFloat(dictionary, "ga_hp_rate", ref target.ga_hp_rate, ref stringBuilder);
        ParseFloat(dictionary, "ga_atk_rate", ref target.ga_atk_rate, ref stringBuilder);
        ParseFloat(dictionary, "ga_cannon_skill_rate", ref target.ga_cannon_skill_rate, ref stringBuilder);
        ParseFloat(dictionary, "ga_cannon_interval_rate", ref target.ga_cannon_interval_rate, ref stringBuilder);
        ParseFloat(dictionary, "fighting", ref target.fighting, ref stringBuilder);
        ParseString(dictionary, "model_name", ref target.model_name, ref stringBuilder);
        ParseFloat(dictionary, "scale", ref target.scale, ref stringBuilder);
        ParseInt(dictionary, "aw_model_flag", ref target.aw_model_flag, ref stringBuilder);
        ParseString(dictionary, "right_weapon", ref target.right_weapon, ref stringBuilder);
        ParseString(dictionary, "left_weapon", ref target.left_weapon, ref stringBuilder);
        ParseInt(dictionary, "result_serif_id", ref target.result_serif_id, ref stringBuilder);
        ParseInt(dictionary, "chara_id", ref target.chara_id, ref stringBuilder);
        ParseInt(dictionary, "poster_get_method1", ref target.poster_get_method1, ref stringBuilder);
        ParseInt(dictionary, "poster_get_method2", ref target.poster_get_method2, ref stringBuilder);
        // poster_get_method_change_time is read as a long, unlike the int fields around it.
        ParseLong(dictionary, "poster_get_method_change_time", ref target.poster_get_method_change_time, ref stringBuilder);
        ParseInt(dictionary, "visual_id", ref target.visual_id, ref stringBuilder);
    }
    /// <param name="stName">struct name</param>
    public static void ParseStruct_SvHeroData(Dictionary<string,System.Object> dictionary, string stName, ref SvHeroData target, ref System.Text.StringBuilder stringBuilder)
    {
        // Single hero wrapper with the usual lookup, replace and log flow.
        if(dictionary.ContainsKey(stName))
        {
            // The fresh instance keeps arrays and nested skills from an earlier hero object from
            // surviving.
            target = new SvHeroData();
            Dictionary<string,System.Object> dic = (Dictionary<string,System.Object>)dictionary[stName];
            ParseStruct_SvHeroData_Core(dic, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <param name="stName">struct name</param>
    public static void ParseStructArray_SvHeroData(Dictionary<string,System.Object> dictionary, string stName, ref SvHeroData[] target, ref System.Text.StringBuilder stringBuilder)
    {
        // Array of heroes in list order. Unlike the dictionary wrapper below, duplicate ids are
        // all kept.
        if(dictionary.ContainsKey(stName))
        {
            List<System.Object> list = (List<System.Object>)dictionary[stName];
            // Length equals the list count, so an empty list gives an empty array.
            target = new SvHeroData[list.Count];
            int i = 0;
            foreach(System.Object obj in list)
            {
                target[i] = new SvHeroData();
                // Every list element must be an object map, or the cast throws.
                Dictionary<string,System.Object> dic = (Dictionary<string,System.Object>)obj;
                ParseStruct_SvHeroData_Core(dic, ref target[i], ref stringBuilder);
                i++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <param name="stName">struct name</param>
    public static void ParseStructArrayArray_SvHeroData(Dictionary<string,System.Object> dictionary, string stName, ref SvHeroData[][] target, ref System.Text.StringBuilder stringBuilder)
    {
        // Jagged array of heroes from a list of lists.
        if(dictionary.ContainsKey(stName))
        {
            List<System.Object> list = (List<System.Object>)dictionary[stName];
            target = new SvHeroData[list.Count][];
            int i = 0;
            foreach(List<System.Object> list2 in list)
            {
                // Rows are sized independently from their inner lists.
                target[i] = new SvHeroData[list2.Count];
                int j = 0;
                foreach(System.Object obj in list2)
                {
                    target[i][j] = new SvHeroData();
                    Dictionary<string,System.Object> dic = (Dictionary<string,System.Object>)obj;
                    ParseStruct_SvHeroData_Core(dic, ref target[i][j], ref stringBuilder);
                    j++;
                }
                i++;
            }
        }
        else
        {
            // A missing key leaves the jagged array unchanged.
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Builds a lookup of heroes keyed by the id each entry reads in _Core, from the same
    /// list-of-maps input that the array wrapper accepts.
    /// </summary>
    public static void ParseStructDictionary_SvHeroData(Dictionary<string,System.Object> dictionary, string stName, ref Dictionary<int,SvHeroData> target, ref System.Text.StringBuilder stringBuilder)
    {
        if(dictionary.ContainsKey(stName))
        {
            // The input is still a list, not a map; the keys come from inside each element.
            List<System.Object> list = (List<System.Object>)dictionary[stName];
            // A new dictionary replaces the caller's even for an empty list, which gives an empty
            // dictionary and not null.
            target = new Dictionary<int,SvHeroData>();
            int i = 0;
            foreach(System.Object obj in list)
            {
                // A separate temporary per element is needed because the key is known only after
                // parsing.
                SvHeroData temp = new SvHeroData();
                Dictionary<string,System.Object> dic = (Dictionary<string,System.Object>)obj;
                // _Core fills temp by reference before its id is read on the next line.
                ParseStruct_SvHeroData_Core(dic, ref temp, ref stringBuilder);
                // Assigning through the indexer overwrites rather than throwing on a duplicate
                // key. Example: entries with ids 5, 7 and 5 give two keys, and key 5 holds the
                // third entry.
                target[temp.id] = temp;
                i++;
            }
        }
        else
        {
            // On a missing key the caller's dictionary stays as it was and one line is appended.
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Fills one SkillOneData from four int fields. SvHeroData's skill_data array and its single
    /// tokusei_data value both use this layout.
    /// </summary>
    private static void ParseStruct_SkillOneData_Core(Dictionary<string,System.Object> dictionary, ref SkillOneData target, ref System.Text.StringBuilder stringBuilder)
    {
        // The four calls do not depend on each other, and each writes its field of target by
        // reference.
        ParseInt(dictionary, "skill_id", ref target.skill_id, ref stringBuilder);
        ParseInt(dictionary, "awaken", ref target.awaken, ref stringBuilder);
        ParseInt(dictionary, "level", ref target.level, ref stringBuilder);
        ParseInt(dictionary, "crew", ref target.crew, ref stringBuilder);
    }
}
