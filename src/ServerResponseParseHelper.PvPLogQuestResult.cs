/*
 * Converts server response data that has already been decoded into nested Dictionary<string,
 * object> and List<object> trees into typed PvP battle logs, PvP results, replay data, quest data,
 * victory conditions and expedition save records. Private Core methods copy the named keys of one
 * dictionary into a target's fields through the shared ParseInt, ParseLong, ParseString and array
 * helpers. Public wrappers look up a key in a parent dictionary and call a Core method once for a
 * single object, once per element for a list, or once per inner element for a list of lists. Each
 * call in a chain passes the same StringBuilder by ref, so every "convert error" line written for
 * an absent key ends up in one place. A missing key does not throw, but a value of the wrong shape
 * throws InvalidCastException at the casts.
 */
using System.Collections.Generic;
using System.Text;

public partial class ServerResponseParseHelper {
    /// <summary>
    /// Builds a flat array of attack log entries from the list stored under stName, handing each
    /// element's dictionary to the attack log Core method so every entry is filled the same way.
    /// </summary>
    public static void ParseStructArray_SvPvPBattleAttackLog(Dictionary<string, object> dictionary, string stName, ref SvPvPBattleAttackLog[] target, ref StringBuilder stringBuilder)
    {
        // The key check is the only validation done here. When the key is absent, target is left
        // exactly as the caller passed it, whether null or an older array, and only a line is
        // added to the builder.
        if (dictionary.ContainsKey(stName))
        {
            // A value that is not a List<object> throws InvalidCastException. A null value passes
            // the cast but then throws NullReferenceException when Count is read.
            var listArray = (List<object>)dictionary[stName];
            // The new array is assigned to the caller's reference before any element is parsed. If
            // a later element throws, the caller is left with a partly filled array, and entries
            // after the failure remain unset. An empty list gives a zero-length array, not null.
            target = new SvPvPBattleAttackLog[listArray.Count];
            // foreach gives no position, so index is counted by hand. It stays in step with the
            // list because each element fills exactly one slot.
            int index = 0;
            foreach (var item in listArray) {
                // Each slot gets a fresh instance before parsing, so Core writes into a new entry
                // and never into leftover data from an earlier array.
                target[index] = new SvPvPBattleAttackLog();
                // Each list element must itself be a Dictionary<string, object>. Any other element
                // type throws here and stops the loop at that position.
                var totalDic = (Dictionary<string, object>)item;
                // Passing the array slot by ref lets Core write directly into target[index] rather
                // than into a local copy that would then need to be stored back.
                ParseStruct_SvPvPBattleAttackLog_Core(totalDic, ref target[index], ref stringBuilder);
                index++;
            }
        }
        else
        {
            // For example, a missing "attack_logs" key appends "convert error attack_logs" plus a
            // newline. The message names only the key, not the type being parsed.
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Builds a jagged array from a list of lists. Each row's length follows its own inner list, so
    /// [[a, b], [], [c]] gives rows of length 2, 0 and 1, with the empty row becoming a zero-length
    /// array rather than null.
    /// </summary>
    public static void ParseStructArrayArray_SvPvPBattleAttackLog(Dictionary<string, object> dictionary, string stName, ref SvPvPBattleAttackLog[][] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            var listArray = (List<object>)dictionary[stName];
            // Only the outer dimension is sized here. Each row is allocated inside the loop once
            // its inner list is known.
            target = new SvPvPBattleAttackLog[listArray.Count][];
            int index = 0;
            // The explicit List<object> type in foreach casts each outer element. An element that
            // is a dictionary or a scalar instead of a list throws InvalidCastException at that
            // row.
            foreach (List<object> item in listArray)
            {
                target[index] = new SvPvPBattleAttackLog[item.Count];
                // index2 restarts at zero for every row, so inner positions are counted per row
                // and never carry over from the previous one.
                int index2 = 0;
                foreach (object item2 in item)
                {
                    target[index][index2] = new SvPvPBattleAttackLog();
                    var totalDic = (Dictionary<string, object>)item2;
                    // The slot is addressed as target[index][index2] and passed by ref, so Core
                    // fills the element stored in the row that was just allocated.
                    ParseStruct_SvPvPBattleAttackLog_Core(totalDic, ref target[index][index2], ref stringBuilder);
                    index2++;
                }
                // The outer index advances only after a whole row has been parsed, which keeps row
                // positions equal to the positions in the outer list.
                index++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Fills one defence log entry from a single dictionary by reading each key into the field of
    /// the same name, in a fixed order. That order only decides the order of any lines the helpers
    /// add to the shared builder. A key renamed on the server side must be renamed here too.
    /// </summary>
    private static void ParseStruct_SvPvPBattleDefenceLog_Core(Dictionary<string, object> dictionary, ref SvPvPBattleDefenceLog target, ref StringBuilder stringBuilder)
    {
        ParseLong(dictionary, "defence_log_id", ref target.defence_log_id, ref stringBuilder);
        ParseString(dictionary, "name", ref target.name, ref stringBuilder);
        ParseInt(dictionary, "user_id", ref target.user_id, ref stringBuilder);
        ParseInt(dictionary, "level", ref target.level, ref stringBuilder);
        ParseInt(dictionary, "rank_point", ref target.rank_point, ref stringBuilder);
        ParseInt(dictionary, "is_succeed", ref target.is_succeed, ref stringBuilder);
        ParseInt(dictionary, "gold", ref target.gold, ref stringBuilder);
        ParseInt(dictionary, "food", ref target.food, ref stringBuilder);
        ParseInt(dictionary, "star", ref target.star, ref stringBuilder);
        ParseInt(dictionary, "rank_point_changed", ref target.rank_point_changed, ref stringBuilder);
        ParseInt(dictionary, "is_new", ref target.is_new, ref stringBuilder);
        // battle_date and defence_log_id are read with ParseLong, while the other numeric fields
        // use ParseInt.
        ParseLong(dictionary, "battle_date", ref target.battle_date, ref stringBuilder);
        ParseInt(dictionary, "can_replay", ref target.can_replay, ref stringBuilder);
        ParseString(dictionary, "replay_cmd", ref target.replay_cmd, ref stringBuilder);
        // The attacking and defending parties are nested lists. They are handed to the ship-data
        // array helper with this same dictionary, so that helper looks up "atk_party" and
        // "def_party" one level below the log entry.
        ParseStructArray_SvShipAllData(dictionary, "atk_party", ref target.atk_party, ref stringBuilder);
        ParseStructArray_SvShipAllData(dictionary, "def_party", ref target.def_party, ref stringBuilder);
        ParseInt(dictionary, "revenge_type", ref target.revenge_type, ref stringBuilder);
    }

    /// <summary>
    /// Parses one defence log object stored under stName. On success the caller's target is
    /// replaced by a new instance before Core runs, so no field of the earlier value carries over.
    /// </summary>
    public static void ParseStruct_SvPvPBattleDefenceLog(Dictionary<string, object> dictionary, string stName, ref SvPvPBattleDefenceLog target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            target = new SvPvPBattleDefenceLog();
            // The value under stName must be a Dictionary<string, object>. A list or scalar there
            // throws InvalidCastException after target has already been replaced.
            var totalDic = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvPvPBattleDefenceLog_Core(totalDic, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Produces a flat array of defence logs. It follows the same missing-key, empty-list and
    /// partial-array rules as the attack log array parser.
    /// </summary>
    public static void ParseStructArray_SvPvPBattleDefenceLog(Dictionary<string, object> dictionary, string stName, ref SvPvPBattleDefenceLog[] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            var listArray = (List<object>)dictionary[stName];
            target = new SvPvPBattleDefenceLog[listArray.Count];
            int index = 0;
            foreach (var item in listArray) {
                target[index] = new SvPvPBattleDefenceLog();
                var totalDic = (Dictionary<string, object>)item;
                ParseStruct_SvPvPBattleDefenceLog_Core(totalDic, ref target[index], ref stringBuilder);
                index++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Produces a jagged array of defence logs in which each row mirrors one inner list of the
    /// response.
    /// </summary>
    public static void ParseStructArrayArray_SvPvPBattleDefenceLog(Dictionary<string, object> dictionary, string stName, ref SvPvPBattleDefenceLog[][] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            var listArray = (List<object>)dictionary[stName];
            target = new SvPvPBattleDefenceLog[listArray.Count][];
            int index = 0;
            foreach (List<object> item in listArray)
            {
                target[index] = new SvPvPBattleDefenceLog[item.Count];
                int index2 = 0;
                foreach (object item2 in item)
                {
                    target[index][index2] = new SvPvPBattleDefenceLog();
                    var totalDic = (Dictionary<string, object>)item2;
                    ParseStruct_SvPvPBattleDefenceLog_Core(totalDic, ref target[index][index2], ref stringBuilder);
                    index2++;
                }
                index++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Copies the PvP result counters as they are read. Before and after values such as
    /// my_rank_before and my_rank come from separate keys, and nothing here derives a difference
    /// from them.
    /// </summary>
    private static void ParseStruct_SvPvPResultData_Core(Dictionary<string, object> dictionary, ref SvPvPResultData target, ref StringBuilder stringBuilder)
    {
        ParseInt(dictionary, "opponent_rank_point_before", ref target.opponent_rank_point_before, ref stringBuilder);
        ParseInt(dictionary, "opponent_rank_point", ref target.opponent_rank_point, ref stringBuilder);
        ParseInt(dictionary, "opponent_rank", ref target.opponent_rank, ref stringBuilder);
        ParseInt(dictionary, "my_deco_point", ref target.my_deco_point, ref stringBuilder);
        ParseInt(dictionary, "my_deco_point_before", ref target.my_deco_point_before, ref stringBuilder);
        ParseInt(dictionary, "my_rank_before", ref target.my_rank_before, ref stringBuilder);
        ParseInt(dictionary, "my_rank", ref target.my_rank, ref stringBuilder);
        ParseInt(dictionary, "my_rank_point_before", ref target.my_rank_point_before, ref stringBuilder);
        ParseInt(dictionary, "my_rank_point", ref target.my_rank_point, ref stringBuilder);
        // open_state is read last, but it has no dependence on the earlier fields. The order
        // matters only for the sequence of builder messages.
        ParseInt(dictionary, "open_state", ref target.open_state, ref stringBuilder);
    }

    /// <summary>
    /// Wraps the result Core for a single object under stName. A missing key leaves the caller's
    /// previous result untouched and logs "convert error" with that key.
    /// </summary>
    public static void ParseStruct_SvPvPResultData(Dictionary<string, object> dictionary, string stName, ref SvPvPResultData target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            target = new SvPvPResultData();
            var totalDic = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvPvPResultData_Core(totalDic, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Array form of the result parser, giving one entry per dictionary in the list under stName.
    /// </summary>
    public static void ParseStructArray_SvPvPResultData(Dictionary<string, object> dictionary, string stName, ref SvPvPResultData[] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            var listArray = (List<object>)dictionary[stName];
            target = new SvPvPResultData[listArray.Count];
            int index = 0;
            foreach (var item in listArray) {
                target[index] = new SvPvPResultData();
                var totalDic = (Dictionary<string, object>)item;
                ParseStruct_SvPvPResultData_Core(totalDic, ref target[index], ref stringBuilder);
                index++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Jagged form of the result parser. Outer and inner lists map to rows and columns one to one.
    /// </summary>
    public static void ParseStructArrayArray_SvPvPResultData(Dictionary<string, object> dictionary, string stName, ref SvPvPResultData[][] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            var listArray = (List<object>)dictionary[stName];
            target = new SvPvPResultData[listArray.Count][];
            int index = 0;
            foreach (List<object> item in listArray)
            {
                target[index] = new SvPvPResultData[item.Count];
                int index2 = 0;
                foreach (object item2 in item)
                {
                    target[index][index2] = new SvPvPResultData();
                    var totalDic = (Dictionary<string, object>)item2;
                    ParseStruct_SvPvPResultData_Core(totalDic, ref target[index][index2], ref stringBuilder);
                    index2++;
                }
                index++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Reads only the replay command and both party lists. These three keys are also read by the
    /// defence log Core, so both types take replay data from the same key names.
    /// </summary>
    private static void ParseStruct_SvPvPReplayLogData_Core(Dictionary<string, object> dictionary, ref SvPvPReplayLogData target, ref StringBuilder stringBuilder)
    {
        ParseString(dictionary, "replay_cmd", ref target.replay_cmd, ref stringBuilder);
        ParseStructArray_SvShipAllData(dictionary, "atk_party", ref target.atk_party, ref stringBuilder);
        ParseStructArray_SvShipAllData(dictionary, "def_party", ref target.def_party, ref stringBuilder);
    }

    /// <summary>
    /// Single-object wrapper for replay data, with the same replace-then-fill behaviour as the
    /// other single-object parsers.
    /// </summary>
    public static void ParseStruct_SvPvPReplayLogData(Dictionary<string, object> dictionary, string stName, ref SvPvPReplayLogData target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            target = new SvPvPReplayLogData();
            var totalDic = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvPvPReplayLogData_Core(totalDic, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Array wrapper for replay data. A list of n dictionaries gives an array of n replay entries,
    /// filled in list order.
    /// </summary>
    public static void ParseStructArray_SvPvPReplayLogData(Dictionary<string, object> dictionary, string stName, ref SvPvPReplayLogData[] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            var listArray = (List<object>)dictionary[stName];
            target = new SvPvPReplayLogData[listArray.Count];
            int index = 0;
            foreach (var item in listArray) {
                target[index] = new SvPvPReplayLogData();
                var totalDic = (Dictionary<string, object>)item;
                ParseStruct_SvPvPReplayLogData_Core(totalDic, ref target[index], ref stringBuilder);
                index++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Jagged wrapper for replay data. Each inner list becomes one row, so n inner lists give n
    /// rows whatever their lengths.
    /// </summary>
    public static void ParseStructArrayArray_SvPvPReplayLogData(Dictionary<string, object> dictionary, string stName, ref SvPvPReplayLogData[][] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            var listArray = (List<object>)dictionary[stName];
            target = new SvPvPReplayLogData[listArray.Count][];
            int index = 0;
            foreach (List<object> item in listArray)
            {
                target[index] = new SvPvPReplayLogData[item.Count];
                int index2 = 0;
                foreach (object item2 in item)
                {
                    target[index][index2] = new SvPvPReplayLogData();
                    var totalDic = (Dictionary<string, object>)item2;
                    ParseStruct_SvPvPReplayLogData_Core(totalDic, ref target[index][index2], ref stringBuilder);
                    index2++;
                }
                index++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Fills one quest record. expiration_time goes through ParseLong while time_left stays on
    /// ParseInt, and general_text is read as a string array rather than a single string.
    /// </summary>
    private static void ParseStruct_SvQuestAllData_Core(Dictionary<string, object> dictionary, ref SvQuestAllData target, ref StringBuilder stringBuilder)
    {
        ParseInt(dictionary, "quest_id", ref target.quest_id, ref stringBuilder);
        ParseInt(dictionary, "time_left", ref target.time_left, ref stringBuilder);
        ParseInt(dictionary, "has_expiration", ref target.has_expiration, ref stringBuilder);
        ParseLong(dictionary, "expiration_time", ref target.expiration_time, ref stringBuilder);
        ParseInt(dictionary, "is_accepted", ref target.is_accepted, ref stringBuilder);
        ParseInt(dictionary, "is_cleared", ref target.is_cleared, ref stringBuilder);
        ParseInt(dictionary, "is_new", ref target.is_new, ref stringBuilder);
        ParseInt(dictionary, "best_point", ref target.best_point, ref stringBuilder);
        ParseStringArray(dictionary, "general_text", ref target.general_text, ref stringBuilder);
        // open_user_id is the final key. A record lacking it still keeps every field already read
        // above, because each helper call stands alone.
        ParseInt(dictionary, "open_user_id", ref target.open_user_id, ref stringBuilder);
    }

    /// <summary>
    /// Single-object quest wrapper. target is rebuilt only when stName is present in the parent
    /// dictionary.
    /// </summary>
    public static void ParseStruct_SvQuestAllData(Dictionary<string, object> dictionary, string stName, ref SvQuestAllData target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            target = new SvQuestAllData();
            var totalDic = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvQuestAllData_Core(totalDic, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Array quest wrapper. Each element must be a dictionary, and a bad element stops parsing at
    /// its index.
    /// </summary>
    public static void ParseStructArray_SvQuestAllData(Dictionary<string, object> dictionary, string stName, ref SvQuestAllData[] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            var listArray = (List<object>)dictionary[stName];
            target = new SvQuestAllData[listArray.Count];
            int index = 0;
            foreach (var item in listArray) {
                target[index] = new SvQuestAllData();
                var totalDic = (Dictionary<string, object>)item;
                ParseStruct_SvQuestAllData_Core(totalDic, ref target[index], ref stringBuilder);
                index++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Jagged quest wrapper that sizes each row from its own inner list.
    /// </summary>
    public static void ParseStructArrayArray_SvQuestAllData(Dictionary<string, object> dictionary, string stName, ref SvQuestAllData[][] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            var listArray = (List<object>)dictionary[stName];
            target = new SvQuestAllData[listArray.Count][];
            int index = 0;
            foreach (List<object> item in listArray)
            {
                target[index] = new SvQuestAllData[item.Count];
                int index2 = 0;
                foreach (object item2 in item)
                {
                    target[index][index2] = new SvQuestAllData();
                    var totalDic = (Dictionary<string, object>)item2;
                    ParseStruct_SvQuestAllData_Core(totalDic, ref target[index][index2], ref stringBuilder);
                    index2++;
                }
                index++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Fills a quest result from one dictionary that mixes scalars, an int array, an item list, a
    /// single achievement object, and the reward and crew lists. The reward and crew lists are
    /// routed back into the array parsers defined below in this class. For example, a missing
    /// "rewards" key adds "convert error rewards" and leaves target.rewards as it was before the
    /// call.
    /// </summary>
    private static void ParseStruct_SvQuestResultData_Core(Dictionary<string, object> dictionary, ref SvQuestResultData target, ref StringBuilder stringBuilder)
    {
        ParseInt(dictionary, "win_gold", ref target.win_gold, ref stringBuilder);
        ParseInt(dictionary, "win_food", ref target.win_food, ref stringBuilder);
        ParseInt(dictionary, "win_cp", ref target.win_cp, ref stringBuilder);
        // win_ship_list goes through the int-array helper, so its value is expected to be a list
        // of numbers and not of dictionaries.
        ParseIntArray(dictionary, "win_ship_list", ref target.win_ship_list, ref stringBuilder);
        ParseInt(dictionary, "win_landmark", ref target.win_landmark, ref stringBuilder);
        ParseInt(dictionary, "take_gold", ref target.take_gold, ref stringBuilder);
        ParseInt(dictionary, "take_food", ref target.take_food, ref stringBuilder);
        ParseInt(dictionary, "awakening_personal_id", ref target.awakening_personal_id, ref stringBuilder);
        ParseStructArray_SvItemData(dictionary, "guild_cmd_reward", ref target.guild_cmd_reward, ref stringBuilder);
        // hardModeAchv is the only camel-case key in this method. It must be spelled exactly this
        // way for the lookup to match.
        ParseStruct_SvAchievement(dictionary, "hardModeAchv", ref target.hardModeAchv, ref stringBuilder);
        ParseString(dictionary, "event_effect_msg", ref target.event_effect_msg, ref stringBuilder);
        // The reward and crew lists each go through their own array parser, so each element of
        // them becomes a fully parsed reward or crew record.
        ParseStructArray_SvQuestRewardData(dictionary, "rewards", ref target.rewards, ref stringBuilder);
        ParseStructArray_SvQuestRewardCrewData(dictionary, "crews", ref target.crews, ref stringBuilder);
    }

    /// <summary>
    /// Single quest result wrapper. The nested reward and crew parsers share this call's builder,
    /// so their errors appear alongside this method's own.
    /// </summary>
    public static void ParseStruct_SvQuestResultData(Dictionary<string, object> dictionary, string stName, ref SvQuestResultData target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            target = new SvQuestResultData();
            var totalDic = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvQuestResultData_Core(totalDic, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Array form of the quest result parser. Every element runs the full nested parse, including
    /// its reward and crew lists.
    /// </summary>
    public static void ParseStructArray_SvQuestResultData(Dictionary<string, object> dictionary, string stName, ref SvQuestResultData[] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            var listArray = (List<object>)dictionary[stName];
            target = new SvQuestResultData[listArray.Count];
            int index = 0;
            foreach (var item in listArray) {
                target[index] = new SvQuestResultData();
                var totalDic = (Dictionary<string, object>)item;
                ParseStruct_SvQuestResultData_Core(totalDic, ref target[index], ref stringBuilder);
                index++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Jagged form of the quest result parser, with one row per inner list.
    /// </summary>
    public static void ParseStructArrayArray_SvQuestResultData(Dictionary<string, object> dictionary, string stName, ref SvQuestResultData[][] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            var listArray = (List<object>)dictionary[stName];
            target = new SvQuestResultData[listArray.Count][];
            int index = 0;
            foreach (List<object> item in listArray)
            {
                target[index] = new SvQuestResultData[item.Count];
                int index2 = 0;
                foreach (object item2 in item)
                {
                    target[index][index2] = new SvQuestResultData();
                    var totalDic = (Dictionary<string, object>)item2;
                    ParseStruct_SvQuestResultData_Core(totalDic, ref target[index][index2], ref stringBuilder);
                    index2++;
                }
                index++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// A reward holds one nested item object under "reward_data" plus an int bonus_status. The item
    /// is parsed as a single object, not as a list.
    /// </summary>
    private static void ParseStruct_SvQuestRewardData_Core(Dictionary<string, object> dictionary, ref SvQuestRewardData target, ref StringBuilder stringBuilder)
    {
        ParseStruct_SvItemData(dictionary, "reward_data", ref target.reward_data, ref stringBuilder);
        ParseInt(dictionary, "bonus_status", ref target.bonus_status, ref stringBuilder);
    }

    /// <summary>
    /// Single reward wrapper. It replaces target when the key is present and logs the key
    /// otherwise.
    /// </summary>
    public static void ParseStruct_SvQuestRewardData(Dictionary<string, object> dictionary, string stName, ref SvQuestRewardData target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            target = new SvQuestRewardData();
            var totalDic = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvQuestRewardData_Core(totalDic, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Builds the reward array used for the quest result "rewards" key. An empty list there gives a
    /// zero-length array.
    /// </summary>
    public static void ParseStructArray_SvQuestRewardData(Dictionary<string, object> dictionary, string stName, ref SvQuestRewardData[] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            var listArray = (List<object>)dictionary[stName];
            target = new SvQuestRewardData[listArray.Count];
            int index = 0;
            foreach (var item in listArray) {
                target[index] = new SvQuestRewardData();
                var totalDic = (Dictionary<string, object>)item;
                ParseStruct_SvQuestRewardData_Core(totalDic, ref target[index], ref stringBuilder);
                index++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Jagged reward parser. Each inner list becomes a row of rewards.
    /// </summary>
    public static void ParseStructArrayArray_SvQuestRewardData(Dictionary<string, object> dictionary, string stName, ref SvQuestRewardData[][] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            var listArray = (List<object>)dictionary[stName];
            target = new SvQuestRewardData[listArray.Count][];
            int index = 0;
            foreach (List<object> item in listArray)
            {
                target[index] = new SvQuestRewardData[item.Count];
                int index2 = 0;
                foreach (object item2 in item)
                {
                    target[index][index2] = new SvQuestRewardData();
                    var totalDic = (Dictionary<string, object>)item2;
                    ParseStruct_SvQuestRewardData_Core(totalDic, ref target[index][index2], ref stringBuilder);
                    index2++;
                }
                index++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// A crew reward reads crew_id with ParseLong and its two flags with ParseInt. Both this type
    /// and the reward type carry a bonus_status key.
    /// </summary>
    private static void ParseStruct_SvQuestRewardCrewData_Core(Dictionary<string, object> dictionary, ref SvQuestRewardCrewData target, ref StringBuilder stringBuilder)
    {
        ParseLong(dictionary, "crew_id", ref target.crew_id, ref stringBuilder);
        ParseInt(dictionary, "is_fixed", ref target.is_fixed, ref stringBuilder);
        ParseInt(dictionary, "bonus_status", ref target.bonus_status, ref stringBuilder);
    }

    /// <summary>
    /// Single crew reward wrapper, following the same key check and replacement rule as the other
    /// single-object parsers.
    /// </summary>
    public static void ParseStruct_SvQuestRewardCrewData(Dictionary<string, object> dictionary, string stName, ref SvQuestRewardCrewData target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            target = new SvQuestRewardCrewData();
            var totalDic = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvQuestRewardCrewData_Core(totalDic, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Builds the crew array used for the quest result "crews" key, one entry per dictionary in the
    /// list.
    /// </summary>
    public static void ParseStructArray_SvQuestRewardCrewData(Dictionary<string, object> dictionary, string stName, ref SvQuestRewardCrewData[] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            var listArray = (List<object>)dictionary[stName];
            target = new SvQuestRewardCrewData[listArray.Count];
            int index = 0;
            foreach (var item in listArray) {
                target[index] = new SvQuestRewardCrewData();
                var totalDic = (Dictionary<string, object>)item;
                ParseStruct_SvQuestRewardCrewData_Core(totalDic, ref target[index], ref stringBuilder);
                index++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Jagged crew reward parser, sizing each row from its own inner list.
    /// </summary>
    public static void ParseStructArrayArray_SvQuestRewardCrewData(Dictionary<string, object> dictionary, string stName, ref SvQuestRewardCrewData[][] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            var listArray = (List<object>)dictionary[stName];
            target = new SvQuestRewardCrewData[listArray.Count][];
            int index = 0;
            foreach (List<object> item in listArray)
            {
                target[index] = new SvQuestRewardCrewData[item.Count];
                int index2 = 0;
                foreach (object item2 in item)
                {
                    target[index][index2] = new SvQuestRewardCrewData();
                    var totalDic = (Dictionary<string, object>)item2;
                    ParseStruct_SvQuestRewardCrewData_Core(totalDic, ref target[index][index2], ref stringBuilder);
                    index2++;
                }
                index++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// A victory condition is three ints read from cond_tgt, ship_index and tgt_index. No check
    /// here ties the two index fields to any array length.
    /// </summary>
    private static void ParseStruct_SvVictoryCondition_Core(Dictionary<string, object> dictionary, ref SvVictoryCondition target, ref StringBuilder stringBuilder)
    {
        ParseInt(dictionary, "cond_tgt", ref target.cond_tgt, ref stringBuilder);
        ParseInt(dictionary, "ship_index", ref target.ship_index, ref stringBuilder);
        ParseInt(dictionary, "tgt_index", ref target.tgt_index, ref stringBuilder);
    }

    /// <summary>
    /// Single victory condition wrapper. A missing key keeps the caller's current condition.
    /// </summary>
    public static void ParseStruct_SvVictoryCondition(Dictionary<string, object> dictionary, string stName, ref SvVictoryCondition target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            target = new SvVictoryCondition();
            var totalDic = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvVictoryCondition_Core(totalDic, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Array of victory conditions, one per dictionary in the list, filled in list order.
    /// </summary>
    public static void ParseStructArray_SvVictoryCondition(Dictionary<string, object> dictionary, string stName, ref SvVictoryCondition[] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            var listArray = (List<object>)dictionary[stName];
            target = new SvVictoryCondition[listArray.Count];
            int index = 0;
            foreach (var item in listArray) {
                target[index] = new SvVictoryCondition();
                var totalDic = (Dictionary<string, object>)item;
                ParseStruct_SvVictoryCondition_Core(totalDic, ref target[index], ref stringBuilder);
                index++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Jagged victory condition parser. An empty inner list gives an empty row.
    /// </summary>
    public static void ParseStructArrayArray_SvVictoryCondition(Dictionary<string, object> dictionary, string stName, ref SvVictoryCondition[][] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            var listArray = (List<object>)dictionary[stName];
            target = new SvVictoryCondition[listArray.Count][];
            int index = 0;
            foreach (List<object> item in listArray)
            {
                target[index] = new SvVictoryCondition[item.Count];
                int index2 = 0;
                foreach (object item2 in item)
                {
                    target[index][index2] = new SvVictoryCondition();
                    var totalDic = (Dictionary<string, object>)item2;
                    ParseStruct_SvVictoryCondition_Core(totalDic, ref target[index][index2], ref stringBuilder);
                    index2++;
                }
                index++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Saved expedition state is read as four lists. The same ship and hero helpers are used for
    /// both sides, and only the key names separate the player's units from the enemy's.
    /// </summary>
    private static void ParseStruct_SvExpeditionSaveData_Core(Dictionary<string, object> dictionary, ref SvExpeditionSaveData target, ref StringBuilder stringBuilder)
    {
        ParseStructArray_SvSaveShip(dictionary, "my_ships", ref target.my_ships, ref stringBuilder);
        ParseStructArray_SvSaveHero(dictionary, "my_heroes", ref target.my_heroes, ref stringBuilder);
        ParseStructArray_SvSaveShip(dictionary, "enemy_ships", ref target.enemy_ships, ref stringBuilder);
        ParseStructArray_SvSaveHero(dictionary, "enemy_heroes", ref target.enemy_heroes, ref stringBuilder);
    }

    /// <summary>
    /// Single expedition save wrapper. All four nested lists are parsed from the dictionary found
    /// under stName.
    /// </summary>
    public static void ParseStruct_SvExpeditionSaveData(Dictionary<string, object> dictionary, string stName, ref SvExpeditionSaveData target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            target = new SvExpeditionSaveData();
            var totalDic = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvExpeditionSaveData_Core(totalDic, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Array of expedition save records. Each element runs all four nested list parsers, and the
    /// missing-key lines for every element go to the same builder.
    /// </summary>
    public static void ParseStructArray_SvExpeditionSaveData(Dictionary<string, object> dictionary, string stName, ref SvExpeditionSaveData[] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            var listArray = (List<object>)dictionary[stName];
            target = new SvExpeditionSaveData[listArray.Count];
            int index = 0;
            foreach (var item in listArray) {
                target[index] = new SvExpeditionSaveData();
                var totalDic = (Dictionary<string, object>)item;
                ParseStruct_SvExpeditionSaveData_Core(totalDic, ref target[index], ref stringBuilder);
                index++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
}
