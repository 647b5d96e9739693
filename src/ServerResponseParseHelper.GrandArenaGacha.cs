/*
 * Converts decoded response data, held as Dictionary<string, object> trees with List<object> for
 * arrays, into typed records for arena battles, battle logs and gacha packs. The code repeats one
 * pattern: a private Core method copies fields by fixed keys through ParseInt, ParseLong,
 * ParseString or a nested parser, and public wrappers find a named entry and build one record, a
 * flat array or a jagged array, passing each element to Core. Nested records are parsed by calling
 * other wrappers, so an attack log reaches its round logs and then their ship arrays. One
 * StringBuilder passed by ref collects a "convert error" line whenever a wrapper's key is absent,
 * and that wrapper then leaves the caller's target as it was.
 */
using UnityEngine;
using System.Text;
using System.Xml.Serialization;
using System.Collections.Generic;

public partial class ServerResponseParseHelper
{
    //-------------------------------------------------------------------------------------------------------------------
    #region "struct SvGABattleData"

    public static void ParseStructArray_SvGABattleData(
            Dictionary<string, object>            dictionary,
            string                                stName,
            ref SvGABattleData[]                    target,
            ref StringBuilder                    stringBuilder)
    {
        // Absence of stName is the only case this method reports. The else branch logs it and
        // returns without assigning target, so the caller keeps whatever array it already held,
        // which may be null.
        if (dictionary.ContainsKey(stName))
        {
            // The value must be a List<object>. Any other non-null type makes this cast throw
            // InvalidCastException. A null value leaves stList null, so stList.Count on the next
            // line throws NullReferenceException.
            List<object> stList = (List<object>)dictionary[stName];

            // The array is sized from the list up front, so an empty list yields a zero-length
            // array rather than null. For example, a list of 3 dictionaries gives slots 0, 1 and
            // 2, filled in list order. Because target is a ref parameter, the caller's variable
            // already points at this new array before any element is parsed.
            target = new SvGABattleData[stList.Count];
            // foreach gives no index, so stIndex tracks the slot. It advances once per element,
            // after that element is parsed.
            int            stIndex = 0;
            foreach (object stData in stList)
            {
                // A fresh instance is placed in the slot before parsing. Core then starts from
                // default field values, and a reference type never reaches Core as a null slot.
                target[stIndex] = new SvGABattleData();

                // Each list entry must itself be a Dictionary<string, object>. A different type
                // throws here and stops the loop, leaving the caller holding the partly filled
                // array with later slots still at their new defaults.
                Dictionary<string, object> stDic = (Dictionary<string, object>)stData;

                // The field mapping is done by ParseStruct_SvGABattleData_Core. Passing the array
                // element by ref lets Core write straight into the slot, so the writes are kept
                // even if the element type is a value type.
                ParseStruct_SvGABattleData_Core(stDic, ref target[stIndex], ref stringBuilder);

                stIndex++;
            }
        }
        else
        {
            // The message carries only the key name, not the path of enclosing keys. The same name
            // missing at different depths therefore produces identical lines.
            stringBuilder.AppendLine("convert error " + stName );
        }
    }

    /// <summary>
    /// Builds a jagged array from a list of lists. The outer list sets the row count and each inner
    /// list sets its own row length, so [[a,b],[c]] yields target[0] of length 2 and target[1] of
    /// length 1.
    /// </summary>
    public static void ParseStructArrayArray_SvGABattleData(
            Dictionary<string, object>            dictionary,
            string                                stName,
            ref SvGABattleData[][]            target,
            ref StringBuilder                    stringBuilder)
    {
        // As in the flat version, only a missing key is logged, and target is not touched in that
        // case.
        if (dictionary.ContainsKey(stName))
        {
            List<object> stList = (List<object>)dictionary[stName];

            // Only the outer dimension is allocated here. Each row is allocated inside the loop
            // once its inner list's length is known.
            target = new SvGABattleData[stList.Count][];
            int            stIndexOut = 0;
            // The declared type of the foreach variable casts each outer element to List<object>.
            // A row that is not a list throws InvalidCastException at this point, after earlier
            // rows have been filled.
            foreach (List<object> stOut in stList)
            {
                // An empty inner list produces a zero-length row, not a null one.
                target[stIndexOut] = new SvGABattleData[stOut.Count];

                // stIndexIn is declared anew for every row, so indices restart at 0 for each inner
                // list.
                int                    stIndexIn = 0;
                foreach (object stData in stOut)
                {
                    target[stIndexOut][stIndexIn] = new SvGABattleData();

                    Dictionary<string, object> stDic = (Dictionary<string, object>)stData;

                    // This uses the same Core mapping as the flat array. The doubly indexed
                    // element is passed by ref, so writes land in the jagged array itself rather
                    // than in a copy.
                    ParseStruct_SvGABattleData_Core(stDic, ref target[stIndexOut][stIndexIn], ref stringBuilder);

                    stIndexIn++;
                }
                // stIndexOut advances only after a whole row is parsed, so row order matches the
                // order of the outer list.
                stIndexOut++;
            }
        }
        else
        {
            // The log format matches the other wrappers, giving one line per absent key whatever
            // the result shape.
            stringBuilder.AppendLine( "convert error " + stName );
        }
    }

    #endregion

    //-------------------------------------------------------------------------------------------------------------------
    #region "struct SvGARoundData"

    private static void ParseStruct_SvGARoundData_Core(
            Dictionary<string, object>            dictionary,
            ref SvGARoundData                    target,
            ref StringBuilder                    stringBuilder)
    {
        // Reads round and rand_seed by fixed keys into int fields. Every call gets the same
        // builder, so whatever a field parser records goes into the one shared log.
        ParseInt(dictionary, "round", ref target.round, ref stringBuilder);
        ParseInt(dictionary, "rand_seed", ref target.rand_seed, ref stringBuilder);
        // party is a nested array of ship records parsed by ParseStructArray_SvShipAllData, so how
        // each ship entry is read is decided by that parser, not here.
        ParseStructArray_SvShipAllData(dictionary, "party", ref target.party, ref stringBuilder);
    }

    /// <summary>
    /// Parses one named child record rather than a list. dictionary[stName] must be a
    /// Dictionary&lt;string, object&gt; holding the round's own keys.
    /// </summary>
    public static void ParseStruct_SvGARoundData(
            Dictionary<string, object>            dictionary,
            string                                stName,
            ref SvGARoundData                    target,
            ref StringBuilder                    stringBuilder)
    {
        // A missing key logs an error and leaves target unchanged, so a round value set earlier
        // survives a response that omits it.
        if (dictionary.ContainsKey(stName))
        {
            // target is replaced with a new instance before filling. No field from an earlier
            // value carries into the record parsed from this response.
            target = new SvGARoundData();

            // A non-dictionary value throws InvalidCastException here, after target has already
            // been replaced by the fresh instance.
            Dictionary<string, object> stDic = (Dictionary<string, object>)dictionary[stName];

            ParseStruct_SvGARoundData_Core(stDic, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName );
        }
    }

    /// <summary>
    /// Same flat-array shape as the battle data parser. Each element is mapped by the round Core
    /// method, which reads round, rand_seed and party.
    /// </summary>
    public static void ParseStructArray_SvGARoundData(
            Dictionary<string, object>            dictionary,
            string                                stName,
            ref SvGARoundData[]                    target,
            ref StringBuilder                    stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            // A null value fails on Count in the next line. Any other non-list type fails on this
            // cast.
            List<object> stList = (List<object>)dictionary[stName];

            // For a list of 2 round dictionaries this allocates SvGARoundData[2] and fills [0],
            // then [1].
            target = new SvGARoundData[stList.Count];
            int            stIndex = 0;
            foreach (object stData in stList)
            {
                // Each slot is reset to a new instance so that Core fills a known starting value.
                target[stIndex] = new SvGARoundData();

                Dictionary<string, object> stDic = (Dictionary<string, object>)stData;

                // The element is passed by ref so the round fields are written into the array slot
                // itself.
                ParseStruct_SvGARoundData_Core(stDic, ref target[stIndex], ref stringBuilder);

                stIndex++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName );
        }
    }

    /// <summary>
    /// Jagged variant for rounds. Each inner list is one row of round records, and rows may differ
    /// in length.
    /// </summary>
    public static void ParseStructArrayArray_SvGARoundData(
            Dictionary<string, object>            dictionary,
            string                                stName,
            ref SvGARoundData[][]            target,
            ref StringBuilder                    stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> stList = (List<object>)dictionary[stName];

            // The outer dimension comes from the outer list's count. Rows stay null until the loop
            // reaches them.
            target = new SvGARoundData[stList.Count][];
            int            stIndexOut = 0;
            // Each outer element must be a List<object>, or the implicit cast in this foreach
            // throws.
            foreach (List<object> stOut in stList)
            {
                // The row length is taken from this inner list alone. For example, inner lists of
                // sizes 3 and 0 give rows of length 3 and 0.
                target[stIndexOut] = new SvGARoundData[stOut.Count];

                int                    stIndexIn = 0;
                foreach (object stData in stOut)
                {
                    target[stIndexOut][stIndexIn] = new SvGARoundData();

                    Dictionary<string, object> stDic = (Dictionary<string, object>)stData;

                    // The nested round parsing, including the party ship array, runs once for
                    // every cell in every row.
                    ParseStruct_SvGARoundData_Core(stDic, ref target[stIndexOut][stIndexIn], ref stringBuilder);

                    stIndexIn++;
                }
                stIndexOut++;
            }
        }
        else
        {
            stringBuilder.AppendLine( "convert error " + stName );
        }
    }

    #endregion

    //-------------------------------------------------------------------------------------------------------------------
    #region "struct SvGARoundLogData"

    private static void ParseStruct_SvGARoundLogData_Core(
            Dictionary<string, object>            dictionary,
            ref SvGARoundLogData                    target,
            ref StringBuilder                    stringBuilder)
    {
        // Round log records carry more than plain round data: the result, a frame range and both
        // parties.
        ParseInt(dictionary, "round", ref target.round, ref stringBuilder);
        ParseInt(dictionary, "result", ref target.result, ref stringBuilder);
        ParseInt(dictionary, "rand_seed", ref target.rand_seed, ref stringBuilder);
        // start_frame and end_frame are parsed independently. Nothing here checks that start_frame
        // is not greater than end_frame.
        ParseInt(dictionary, "start_frame", ref target.start_frame, ref stringBuilder);
        ParseInt(dictionary, "end_frame", ref target.end_frame, ref stringBuilder);
        // attack_party and defence_party are two separate ship arrays under their own keys, both
        // read by the same SvShipAllData array parser.
        ParseStructArray_SvShipAllData(dictionary, "attack_party", ref target.attack_party, ref stringBuilder);
        ParseStructArray_SvShipAllData(dictionary, "defence_party", ref target.defence_party, ref stringBuilder);
    }

    /// <summary>
    /// Single round-log wrapper with the same contract as the round wrapper. If the key is present,
    /// target is reset and then filled. If the key is absent, the method only logs.
    /// </summary>
    public static void ParseStruct_SvGARoundLogData(
            Dictionary<string, object>            dictionary,
            string                                stName,
            ref SvGARoundLogData                    target,
            ref StringBuilder                    stringBuilder)
    {
        // The missing-key check is the only guard. A present key with a wrong-typed value throws
        // below instead of being logged.
        if (dictionary.ContainsKey(stName))
        {
            // Resetting here means a round log parsed earlier into the same variable leaves no
            // stale frame or party data behind.
            target = new SvGARoundLogData();

            Dictionary<string, object> stDic = (Dictionary<string, object>)dictionary[stName];

            ParseStruct_SvGARoundLogData_Core(stDic, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName );
        }
    }

    /// <summary>
    /// Both battle log Core methods call this for their round_log_data field, so any change here
    /// affects attack and defence logs alike.
    /// </summary>
    public static void ParseStructArray_SvGARoundLogData(
            Dictionary<string, object>            dictionary,
            string                                stName,
            ref SvGARoundLogData[]                    target,
            ref StringBuilder                    stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            // round_log_data must be a list. A single dictionary in its place fails this cast.
            List<object> stList = (List<object>)dictionary[stName];

            // Sized from the list count. An empty round_log_data list gives an empty array, and
            // the loop body never runs.
            target = new SvGARoundLogData[stList.Count];
            int            stIndex = 0;
            foreach (object stData in stList)
            {
                // A fresh instance is placed in the slot before its dictionary is parsed into it.
                target[stIndex] = new SvGARoundLogData();

                Dictionary<string, object> stDic = (Dictionary<string, object>)stData;

                // Each round log in turn parses its two ship arrays, so a list of 5 round logs
                // makes 10 ship-array parses.
                ParseStruct_SvGARoundLogData_Core(stDic, ref target[stIndex], ref stringBuilder);

                stIndex++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName );
        }
    }

    /// <summary>
    /// Jagged variant for round logs. It uses the same row-by-row allocation as the other jagged
    /// parsers.
    /// </summary>
    public static void ParseStructArrayArray_SvGARoundLogData(
            Dictionary<string, object>            dictionary,
            string                                stName,
            ref SvGARoundLogData[][]            target,
            ref StringBuilder                    stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> stList = (List<object>)dictionary[stName];

            target = new SvGARoundLogData[stList.Count][];
            int            stIndexOut = 0;
            // Each outer entry is cast to List<object> by the foreach variable type. A non-list
            // row throws here.
            foreach (List<object> stOut in stList)
            {
                // Row length follows its own inner list, so rows are not required to match.
                target[stIndexOut] = new SvGARoundLogData[stOut.Count];

                int                    stIndexIn = 0;
                foreach (object stData in stOut)
                {
                    target[stIndexOut][stIndexIn] = new SvGARoundLogData();

                    Dictionary<string, object> stDic = (Dictionary<string, object>)stData;

                    // The cell is passed by ref so the parsed log is stored in the jagged array.
                    ParseStruct_SvGARoundLogData_Core(stDic, ref target[stIndexOut][stIndexIn], ref stringBuilder);

                    stIndexIn++;
                }
                stIndexOut++;
            }
        }
        else
        {
            stringBuilder.AppendLine( "convert error " + stName );
        }
    }

    #endregion

    //-------------------------------------------------------------------------------------------------------------------
    #region "struct SvGABattleAttackLog"

    private static void ParseStruct_SvGABattleAttackLog_Core(
            Dictionary<string, object>            dictionary,
            ref SvGABattleAttackLog                    target,
            ref StringBuilder                    stringBuilder)
    {
        // attack_log_id and battle_date are read with ParseLong. The other scalars use ParseInt or
        // ParseString. Because these are ref arguments, each target field's type must match its
        // parser's parameter type exactly, or this will not compile.
        ParseLong(dictionary, "attack_log_id", ref target.attack_log_id, ref stringBuilder);
        ParseString(dictionary, "name", ref target.name, ref stringBuilder);
        ParseInt(dictionary, "user_id", ref target.user_id, ref stringBuilder);
        ParseInt(dictionary, "level", ref target.level, ref stringBuilder);
        ParseInt(dictionary, "rank_point", ref target.rank_point, ref stringBuilder);
        // is_succeed, is_new and can_replay are parsed as ints rather than bools, matching the int
        // fields they fill.
        ParseInt(dictionary, "is_succeed", ref target.is_succeed, ref stringBuilder);
        ParseInt(dictionary, "gold", ref target.gold, ref stringBuilder);
        ParseInt(dictionary, "food", ref target.food, ref stringBuilder);
        ParseInt(dictionary, "star", ref target.star, ref stringBuilder);
        // rank_point and rank_point_changed are separate keys. Nothing here derives one from the
        // other.
        ParseInt(dictionary, "rank_point_changed", ref target.rank_point_changed, ref stringBuilder);
        ParseInt(dictionary, "is_new", ref target.is_new, ref stringBuilder);
        ParseInt(dictionary, "can_replay", ref target.can_replay, ref stringBuilder);
        ParseLong(dictionary, "battle_date", ref target.battle_date, ref stringBuilder);
        // round_log_data nests an array of round logs, each holding two ship arrays. Parsing one
        // attack log therefore passes through the round-log and ship parsers in turn.
        ParseStructArray_SvGARoundLogData(dictionary, "round_log_data", ref target.round_log_data, ref stringBuilder);
    }

    /// <summary>
    /// Parses one attack log found under stName. A missing key logs and keeps the caller's current
    /// value.
    /// </summary>
    public static void ParseStruct_SvGABattleAttackLog(
            Dictionary<string, object>            dictionary,
            string                                stName,
            ref SvGABattleAttackLog                    target,
            ref StringBuilder                    stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            // The record is rebuilt from scratch, so fields from a previous log never mix with the
            // new one.
            target = new SvGABattleAttackLog();

            // The value must be a dictionary. Any other type throws InvalidCastException after the
            // reset above.
            Dictionary<string, object> stDic = (Dictionary<string, object>)dictionary[stName];

            ParseStruct_SvGABattleAttackLog_Core(stDic, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName );
        }
    }

    /// <summary>
    /// Flat attack-log list. Each element goes through the full Core mapping above, including its
    /// nested round logs.
    /// </summary>
    public static void ParseStructArray_SvGABattleAttackLog(
            Dictionary<string, object>            dictionary,
            string                                stName,
            ref SvGABattleAttackLog[]                target,
            ref StringBuilder                    stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> stList = (List<object>)dictionary[stName];

            // For a list of 4 logs this allocates SvGABattleAttackLog[4], filled in list order.
            target = new SvGABattleAttackLog[stList.Count];
            int            stIndex = 0;
            foreach (object stData in stList)
            {
                target[stIndex] = new SvGABattleAttackLog();

                // Each list entry must be a dictionary. A failure here leaves the caller holding a
                // partly filled array, because target was already assigned.
                Dictionary<string, object> stDic = (Dictionary<string, object>)stData;

                ParseStruct_SvGABattleAttackLog_Core(stDic, ref target[stIndex], ref stringBuilder);

                stIndex++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName );
        }
    }

    /// <summary>
    /// Jagged variant for attack logs. Rows come from inner lists and may differ in length.
    /// </summary>
    public static void ParseStructArrayArray_SvGABattleAttackLog(
            Dictionary<string, object>            dictionary,
            string                                stName,
            ref SvGABattleAttackLog[][]            target,
            ref StringBuilder                    stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> stList = (List<object>)dictionary[stName];

            target = new SvGABattleAttackLog[stList.Count][];
            int            stIndexOut = 0;
            foreach (List<object> stOut in stList)
            {
                // Each row is allocated to the exact size of its inner list before any cell is
                // parsed.
                target[stIndexOut] = new SvGABattleAttackLog[stOut.Count];

                int                    stIndexIn = 0;
                foreach (object stData in stOut)
                {
                    target[stIndexOut][stIndexIn] = new SvGABattleAttackLog();

                    Dictionary<string, object> stDic = (Dictionary<string, object>)stData;

                    // Every cell runs the full attack-log mapping, nested round logs included.
                    ParseStruct_SvGABattleAttackLog_Core(stDic, ref target[stIndexOut][stIndexIn], ref stringBuilder);

                    stIndexIn++;
                }
                stIndexOut++;
            }
        }
        else
        {
            stringBuilder.AppendLine( "convert error " + stName );
        }
    }

    #endregion

    //-------------------------------------------------------------------------------------------------------------------
    #region "struct SvGABattleDefenceLog"

    private static void ParseStruct_SvGABattleDefenceLog_Core(
            Dictionary<string, object>            dictionary,
            ref SvGABattleDefenceLog                    target,
            ref StringBuilder                    stringBuilder)
    {
        // Reads the same keys as the attack log, except that its id is defence_log_id and
        // revenge_type is added at the end.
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
        ParseInt(dictionary, "can_replay", ref target.can_replay, ref stringBuilder);
        // battle_date is a long here as in the attack log, so both log types must keep that field
        // width.
        ParseLong(dictionary, "battle_date", ref target.battle_date, ref stringBuilder);
        // This shares the round-log array parser with the attack log, so both log types read round
        // data in exactly the same way.
        ParseStructArray_SvGARoundLogData(dictionary, "round_log_data", ref target.round_log_data, ref stringBuilder);
        // revenge_type is the one field that defence logs have beyond the attack log layout. It is
        // read as an int.
        ParseInt(dictionary, "revenge_type", ref target.revenge_type, ref stringBuilder);
    }

    /// <summary>
    /// Parses one defence log found under stName. A missing key is logged and leaves target
    /// unchanged.
    /// </summary>
    public static void ParseStruct_SvGABattleDefenceLog(
            Dictionary<string, object>            dictionary,
            string                                stName,
            ref SvGABattleDefenceLog                    target,
            ref StringBuilder                    stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            // A new record replaces any earlier one before its fields are read.
            target = new SvGABattleDefenceLog();

            Dictionary<string, object> stDic = (Dictionary<string, object>)dictionary[stName];

            ParseStruct_SvGABattleDefenceLog_Core(stDic, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName );
        }
    }

    /// <summary>
    /// Flat defence-log list built with the same per-element reset and ref fill as the other array
    /// parsers.
    /// </summary>
    public static void ParseStructArray_SvGABattleDefenceLog(
            Dictionary<string, object>            dictionary,
            string                                stName,
            ref SvGABattleDefenceLog[]                target,
            ref StringBuilder                    stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> stList = (List<object>)dictionary[stName];

            // An empty list gives a zero-length array, which is different from the unchanged
            // target left when the key is missing.
            target = new SvGABattleDefenceLog[stList.Count];
            int            stIndex = 0;
            foreach (object stData in stList)
            {
                target[stIndex] = new SvGABattleDefenceLog();

                Dictionary<string, object> stDic = (Dictionary<string, object>)stData;

                // The element is filled in place by ref, nested round logs and revenge_type
                // included.
                ParseStruct_SvGABattleDefenceLog_Core(stDic, ref target[stIndex], ref stringBuilder);

                stIndex++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName );
        }
    }

    /// <summary>
    /// Jagged variant for defence logs. The outer list gives the rows and each inner list gives the
    /// cells of one row.
    /// </summary>
    public static void ParseStructArrayArray_SvGABattleDefenceLog(
            Dictionary<string, object>            dictionary,
            string                                stName,
            ref SvGABattleDefenceLog[][]            target,
            ref StringBuilder                    stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> stList = (List<object>)dictionary[stName];

            target = new SvGABattleDefenceLog[stList.Count][];
            int            stIndexOut = 0;
            foreach (List<object> stOut in stList)
            {
                // The row size comes from this inner list alone.
                target[stIndexOut] = new SvGABattleDefenceLog[stOut.Count];

                int                    stIndexIn = 0;
                foreach (object stData in stOut)
                {
                    target[stIndexOut][stIndexIn] = new SvGABattleDefenceLog();

                    Dictionary<string, object> stDic = (Dictionary<string, object>)stData;

                    // Each cell gets a full defence-log parse, including its round logs and their
                    // ship arrays.
                    ParseStruct_SvGABattleDefenceLog_Core(stDic, ref target[stIndexOut][stIndexIn], ref stringBuilder);

                    stIndexIn++;
                }
                stIndexOut++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName );
        }
    }

    #endregion

    //-------------------------------------------------------------------------------------------------------------------
    #region "struct SvGAResultData"

    private static void ParseStruct_SvGAResultData_Core(
            Dictionary<string, object>            dictionary,
            ref SvGAResultData                    target,
            ref StringBuilder                    stringBuilder)
    {
        // Ranking values arrive as separate before and after keys. Any change between them is
        // computed outside this method. The opponent has no rank-before key here, only
        // opponent_rank_point_before.
        ParseInt(dictionary, "opponent_rank_point_before", ref target.opponent_rank_point_before, ref stringBuilder);
        ParseInt(dictionary, "opponent_rank_point", ref target.opponent_rank_point, ref stringBuilder);
        ParseInt(dictionary, "opponent_rank", ref target.opponent_rank, ref stringBuilder);
        // my_peridot_point and my_peridot_point_before are read in the reverse order from the rank
        // pairs below. Each still fills its own field.
        ParseInt(dictionary, "my_peridot_point", ref target.my_peridot_point, ref stringBuilder);
        ParseInt(dictionary, "my_peridot_point_before", ref target.my_peridot_point_before, ref stringBuilder);
        ParseInt(dictionary, "my_rank_before", ref target.my_rank_before, ref stringBuilder);
        ParseInt(dictionary, "my_rank", ref target.my_rank, ref stringBuilder);
        ParseInt(dictionary, "my_rank_point_before", ref target.my_rank_point_before, ref stringBuilder);
        ParseInt(dictionary, "my_rank_point", ref target.my_rank_point, ref stringBuilder);
        // open_state is read as a plain int along with the ranking values.
        ParseInt(dictionary, "open_state", ref target.open_state, ref stringBuilder);
    }

    /// <summary>
    /// Parses one result record found under stName. All of its fields are ints and none are nested.
    /// </summary>
    public static void ParseStruct_SvGAResultData(
            Dictionary<string, object>            dictionary,
            string                                stName,
            ref SvGAResultData                    target,
            ref StringBuilder                    stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            // A new record replaces any earlier one, so a result parsed from an earlier response
            // does not leak into this one.
            target = new SvGAResultData();

            // A non-dictionary value throws InvalidCastException after target has been reset.
            Dictionary<string, object> stDic = (Dictionary<string, object>)dictionary[stName];

            ParseStruct_SvGAResultData_Core(stDic, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName );
        }
    }

    /// <summary>
    /// Flat list of result records with the same allocation and fill order as the other array
    /// parsers.
    /// </summary>
    public static void ParseStructArray_SvGAResultData(
            Dictionary<string, object>            dictionary,
            string                                stName,
            ref SvGAResultData[]                    target,
            ref StringBuilder                    stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> stList = (List<object>)dictionary[stName];

            // Sized from the list. For example, 2 results give SvGAResultData[2], filled in list
            // order.
            target = new SvGAResultData[stList.Count];
            int            stIndex = 0;
            foreach (object stData in stList)
            {
                target[stIndex] = new SvGAResultData();

                Dictionary<string, object> stDic = (Dictionary<string, object>)stData;

                // Each element is filled in place through its array slot.
                ParseStruct_SvGAResultData_Core(stDic, ref target[stIndex], ref stringBuilder);

                stIndex++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName );
        }
    }

    /// <summary>
    /// Jagged variant for result records. Rows may differ in length.
    /// </summary>
    public static void ParseStructArrayArray_SvGAResultData(
            Dictionary<string, object>            dictionary,
            string                                stName,
            ref SvGAResultData[][]            target,
            ref StringBuilder                    stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> stList = (List<object>)dictionary[stName];

            target = new SvGAResultData[stList.Count][];
            int            stIndexOut = 0;
            foreach (List<object> stOut in stList)
            {
                // The row length follows its own inner list.
                target[stIndexOut] = new SvGAResultData[stOut.Count];

                int                    stIndexIn = 0;
                foreach (object stData in stOut)
                {
                    target[stIndexOut][stIndexIn] = new SvGAResultData();

                    Dictionary<string, object> stDic = (Dictionary<string, object>)stData;

                    // The cell is passed by ref so the parsed values stay in the jagged array.
                    ParseStruct_SvGAResultData_Core(stDic, ref target[stIndexOut][stIndexIn], ref stringBuilder);

                    stIndexIn++;
                }
                stIndexOut++;
            }
        }
        else
        {
            stringBuilder.AppendLine( "convert error " + stName );
        }
    }

    #endregion

    //-------------------------------------------------------------------------------------------------------------------
    #region "struct SvGachaPack"

    private static void ParseStruct_SvGachaPack_Core(
            Dictionary<string, object>            dictionary,
            ref SvGachaPack                    target,
            ref StringBuilder                    stringBuilder)
    {
        // SvGachaPack is the widest record here. It combines scalar settings and texts, four
        // nested single records (banner, state_1, state_2, box_gacha) and the lineup_list array.
        ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
        ParseString(dictionary, "name", ref target.name, ref stringBuilder);
        // banner goes through ParseStruct_SvGachaBanner below. If the "banner" key is absent, that
        // wrapper logs it and leaves target.banner as it was.
        ParseStruct_SvGachaBanner(dictionary, "banner", ref target.banner, ref stringBuilder);
        // state_1 and state_2 use the same parser and differ only by key.
        ParseStruct_SvGachaState(dictionary, "state_1", ref target.state_1, ref stringBuilder);
        ParseStruct_SvGachaState(dictionary, "state_2", ref target.state_2, ref stringBuilder);
        ParseInt(dictionary, "num", ref target.num, ref stringBuilder);
        ParseString(dictionary, "message", ref target.message, ref stringBuilder);
        ParseString(dictionary, "term_message", ref target.term_message, ref stringBuilder);
        ParseInt(dictionary, "disp_status", ref target.disp_status, ref stringBuilder);
        ParseInt(dictionary, "release_area", ref target.release_area, ref stringBuilder);
        // ticket_num and is_ticket_only are independent ints. Nothing here makes one depend on the
        // other.
        ParseInt(dictionary, "ticket_num", ref target.ticket_num, ref stringBuilder);
        ParseInt(dictionary, "is_ticket_only", ref target.is_ticket_only, ref stringBuilder);
        ParseInt(dictionary, "has_matome", ref target.has_matome, ref stringBuilder);
        ParseInt(dictionary, "priority", ref target.priority, ref stringBuilder);
        ParseInt(dictionary, "gacha_type", ref target.gacha_type, ref stringBuilder);
        ParseInt(dictionary, "tab_type", ref target.tab_type, ref stringBuilder);
        ParseInt(dictionary, "direction_type", ref target.direction_type, ref stringBuilder);
        // group_gacha_id and group_enable_id are plain ints stored as given.
        ParseInt(dictionary, "group_gacha_id", ref target.group_gacha_id, ref stringBuilder);
        ParseInt(dictionary, "group_enable_id", ref target.group_enable_id, ref stringBuilder);
        // lineup_list is a flat array. Each entry is a lineup record that nests its own hero and
        // item records.
        ParseStructArray_SvGachaLineup(dictionary, "lineup_list", ref target.lineup_list, ref stringBuilder);
        ParseString(dictionary, "explanation", ref target.explanation, ref stringBuilder);
        // probability is kept as a string, not a number, so no numeric parsing happens here.
        ParseString(dictionary, "probability", ref target.probability, ref stringBuilder);
        ParseInt(dictionary, "is_prob_btn_visible", ref target.is_prob_btn_visible, ref stringBuilder);
        // box_gacha is a single nested record parsed by ParseStruct_SvGachaBox.
        ParseStruct_SvGachaBox(dictionary, "box_gacha", ref target.box_gacha, ref stringBuilder);
        ParseString(dictionary, "appeal_str", ref target.appeal_str, ref stringBuilder);
    }

    /// <summary>
    /// Parses one gacha pack found under stName, including all of its nested records.
    /// </summary>
    public static void ParseStruct_SvGachaPack(
            Dictionary<string, object>            dictionary,
            string                                stName,
            ref SvGachaPack                    target,
            ref StringBuilder                    stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            // Replacing target first means a pack parsed earlier leaves no lineup, banner or state
            // data behind.
            target = new SvGachaPack();

            // The value must be a dictionary. Any other type throws InvalidCastException after the
            // reset.
            Dictionary<string, object> stDic = (Dictionary<string, object>)dictionary[stName];

            ParseStruct_SvGachaPack_Core(stDic, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName );
        }
    }

    /// <summary>
    /// Flat list of packs. Every element runs the full pack mapping, so a long list repeats all of
    /// its nested parsing for each pack.
    /// </summary>
    public static void ParseStructArray_SvGachaPack(
            Dictionary<string, object>            dictionary,
            string                                stName,
            ref SvGachaPack[]                    target,
            ref StringBuilder                    stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> stList = (List<object>)dictionary[stName];

            // For a list of 3 packs this allocates SvGachaPack[3], filled in list order.
            target = new SvGachaPack[stList.Count];
            int            stIndex = 0;
            foreach (object stData in stList)
            {
                target[stIndex] = new SvGachaPack();

                Dictionary<string, object> stDic = (Dictionary<string, object>)stData;

                // The element is passed by ref so its nested banner, states and lineup are written
                // into the slot.
                ParseStruct_SvGachaPack_Core(stDic, ref target[stIndex], ref stringBuilder);

                stIndex++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName );
        }
    }

    /// <summary>
    /// Jagged variant for packs. Each inner list forms one row.
    /// </summary>
    public static void ParseStructArrayArray_SvGachaPack(
            Dictionary<string, object>            dictionary,
            string                                stName,
            ref SvGachaPack[][]            target,
            ref StringBuilder                    stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> stList = (List<object>)dictionary[stName];

            target = new SvGachaPack[stList.Count][];
            int            stIndexOut = 0;
            foreach (List<object> stOut in stList)
            {
                // The row size comes from this inner list alone, and an empty inner list gives an
                // empty row.
                target[stIndexOut] = new SvGachaPack[stOut.Count];

                int                    stIndexIn = 0;
                foreach (object stData in stOut)
                {
                    target[stIndexOut][stIndexIn] = new SvGachaPack();

                    Dictionary<string, object> stDic = (Dictionary<string, object>)stData;

                    // Each cell gets a full pack parse, including its nested lineup and box data.
                    ParseStruct_SvGachaPack_Core(stDic, ref target[stIndexOut][stIndexIn], ref stringBuilder);

                    stIndexIn++;
                }
                stIndexOut++;
            }
        }
        else
        {
            stringBuilder.AppendLine( "convert error " + stName );
        }
    }

    #endregion

    //-------------------------------------------------------------------------------------------------------------------
    #region "struct SvGachaBanner"

    private static void ParseStruct_SvGachaBanner_Core(
            Dictionary<string, object>            dictionary,
            ref SvGachaBanner                    target,
            ref StringBuilder                    stringBuilder)
    {
        // banner_type is the only int. The remaining keys are strings: img_top, img_bg, five
        // numbered images img_1 through img_5, and message. Each image has its own key and field.
        ParseInt(dictionary, "banner_type", ref target.banner_type, ref stringBuilder);
        ParseString(dictionary, "img_top", ref target.img_top, ref stringBuilder);
        ParseString(dictionary, "img_bg", ref target.img_bg, ref stringBuilder);
        ParseString(dictionary, "img_1", ref target.img_1, ref stringBuilder);
        ParseString(dictionary, "img_2", ref target.img_2, ref stringBuilder);
        ParseString(dictionary, "img_3", ref target.img_3, ref stringBuilder);
        ParseString(dictionary, "img_4", ref target.img_4, ref stringBuilder);
        ParseString(dictionary, "img_5", ref target.img_5, ref stringBuilder);
        // message here belongs to the banner and is separate from the pack's own message key.
        ParseString(dictionary, "message", ref target.message, ref stringBuilder);
    }

    /// <summary>
    /// Called by the pack Core method for its banner field. A missing key logs "convert error
    /// banner" and keeps the previous banner.
    /// </summary>
    public static void ParseStruct_SvGachaBanner(
            Dictionary<string, object>            dictionary,
            string                                stName,
            ref SvGachaBanner                    target,
            ref StringBuilder                    stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            // A new banner replaces any earlier one before the image strings are read.
            target = new SvGachaBanner();

            Dictionary<string, object> stDic = (Dictionary<string, object>)dictionary[stName];

            ParseStruct_SvGachaBanner_Core(stDic, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName );
        }
    }

    /// <summary>
    /// Flat list of banners built with the usual per-slot reset and ref fill.
    /// </summary>
    public static void ParseStructArray_SvGachaBanner(
            Dictionary<string, object>            dictionary,
            string                                stName,
            ref SvGachaBanner[]                    target,
            ref StringBuilder                    stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> stList = (List<object>)dictionary[stName];

            // Sized from the list, so an empty list gives an empty array.
            target = new SvGachaBanner[stList.Count];
            int            stIndex = 0;
            foreach (object stData in stList)
            {
                target[stIndex] = new SvGachaBanner();

                Dictionary<string, object> stDic = (Dictionary<string, object>)stData;

                // Each slot is filled in place with the banner's type, image names and message.
                ParseStruct_SvGachaBanner_Core(stDic, ref target[stIndex], ref stringBuilder);

                stIndex++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName );
        }
    }

    /// <summary>
    /// Jagged variant for banners. Rows come from inner lists.
    /// </summary>
    public static void ParseStructArrayArray_SvGachaBanner(
            Dictionary<string, object>            dictionary,
            string                                stName,
            ref SvGachaBanner[][]            target,
            ref StringBuilder                    stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> stList = (List<object>)dictionary[stName];

            target = new SvGachaBanner[stList.Count][];
            int            stIndexOut = 0;
            foreach (List<object> stOut in stList)
            {
                // Each row is sized to its own inner list.
                target[stIndexOut] = new SvGachaBanner[stOut.Count];

                int                    stIndexIn = 0;
                foreach (object stData in stOut)
                {
                    target[stIndexOut][stIndexIn] = new SvGachaBanner();

                    Dictionary<string, object> stDic = (Dictionary<string, object>)stData;

                    // The cell is passed by ref so the parsed banner stays in the jagged array.
                    ParseStruct_SvGachaBanner_Core(stDic, ref target[stIndexOut][stIndexIn], ref stringBuilder);

                    stIndexIn++;
                }
                stIndexOut++;
            }
        }
        else
        {
            stringBuilder.AppendLine( "convert error " + stName );
        }
    }

    #endregion

    //-------------------------------------------------------------------------------------------------------------------
    #region "struct SvGachaLineup"

    private static void ParseStruct_SvGachaLineup_Core(
            Dictionary<string, object>            dictionary,
            ref SvGachaLineup                    target,
            ref StringBuilder                    stringBuilder)
    {
        // uniq_id is read as a long. The other scalars in a lineup entry are ints.
        ParseLong(dictionary, "uniq_id", ref target.uniq_id, ref stringBuilder);
        ParseInt(dictionary, "is_pickup", ref target.is_pickup, ref stringBuilder);
        ParseInt(dictionary, "is_semi_pickup", ref target.is_semi_pickup, ref stringBuilder);
        // hero_data and item_data are separate nested records under their own keys. Each is read
        // by its own parser, hero_data by ParseStruct_SvGachaHero and item_data by
        // ParseStruct_SvItemData.
        ParseStruct_SvGachaHero(dictionary, "hero_data", ref target.hero_data, ref stringBuilder);
        ParseStruct_SvItemData(dictionary, "item_data", ref target.item_data, ref stringBuilder);
        // num_max and num_crnt are read independently. Nothing here keeps num_crnt within num_max.
        ParseInt(dictionary, "num_max", ref target.num_max, ref stringBuilder);
        ParseInt(dictionary, "num_crnt", ref target.num_crnt, ref stringBuilder);
        ParseInt(dictionary, "sub_box_index", ref target.sub_box_index, ref stringBuilder);
    }

    /// <summary>
    /// Parses one lineup entry found under stName. A missing key is logged and leaves target
    /// unchanged.
    /// </summary>
    public static void ParseStruct_SvGachaLineup(
            Dictionary<string, object>            dictionary,
            string                                stName,
            ref SvGachaLineup                    target,
            ref StringBuilder                    stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            // A new entry replaces any earlier one before its hero and item records are read.
            target = new SvGachaLineup();

            Dictionary<string, object> stDic = (Dictionary<string, object>)dictionary[stName];

            ParseStruct_SvGachaLineup_Core(stDic, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName );
        }
    }

    /// <summary>
    /// This is the parser the pack Core uses for lineup_list, so its behaviour governs every pack's
    /// lineup.
    /// </summary>
    public static void ParseStructArray_SvGachaLineup(
            Dictionary<string, object>            dictionary,
            string                                stName,
            ref SvGachaLineup[]                    target,
            ref StringBuilder                    stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> stList = (List<object>)dictionary[stName];

            // For a lineup of 10 entries this allocates SvGachaLineup[10], filled in list order.
            target = new SvGachaLineup[stList.Count];
            int            stIndex = 0;
            foreach (object stData in stList)
            {
                target[stIndex] = new SvGachaLineup();

                Dictionary<string, object> stDic = (Dictionary<string, object>)stData;

                // Each entry is filled in place, including its hero and item records.
                ParseStruct_SvGachaLineup_Core(stDic, ref target[stIndex], ref stringBuilder);

                stIndex++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName );
        }
    }

    /// <summary>
    /// Jagged variant for lineup entries. Rows may differ in length.
    /// </summary>
    public static void ParseStructArrayArray_SvGachaLineup(
            Dictionary<string, object>            dictionary,
            string                                stName,
            ref SvGachaLineup[][]            target,
            ref StringBuilder                    stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> stList = (List<object>)dictionary[stName];

            target = new SvGachaLineup[stList.Count][];
            int            stIndexOut = 0;
            foreach (List<object> stOut in stList)
            {
                // The row size comes from its own inner list.
                target[stIndexOut] = new SvGachaLineup[stOut.Count];

                int                    stIndexIn = 0;
                foreach (object stData in stOut)
                {
                    target[stIndexOut][stIndexIn] = new SvGachaLineup();

                    Dictionary<string, object> stDic = (Dictionary<string, object>)stData;

                    // The cell is passed by ref so the parsed entry, with its nested records,
                    // stays in the jagged array.
                    ParseStruct_SvGachaLineup_Core(stDic, ref target[stIndexOut][stIndexIn], ref stringBuilder);

                    stIndexIn++;
                }
                stIndexOut++;
            }
        }
        else
        {
            stringBuilder.AppendLine( "convert error " + stName );
        }
    }

    #endregion

    //-------------------------------------------------------------------------------------------------------------------
    #region "struct SvGachaHero"

    private static void ParseStruct_SvGachaHero_Core(
            Dictionary<string, object>            dictionary,
            ref SvGachaHero                    target,
            ref StringBuilder                    stringBuilder)
    {
        // All seven hero fields are plain ints read by fixed keys, so a hero record has no nested
        // records and no strings.
        ParseInt(dictionary, "hero_id", ref target.hero_id, ref stringBuilder);
        ParseInt(dictionary, "rarity", ref target.rarity, ref stringBuilder);
        ParseInt(dictionary, "level", ref target.level, ref stringBuilder);
        ParseInt(dictionary, "atk", ref target.atk, ref stringBuilder);
        ParseInt(dictionary, "hp", ref target.hp, ref stringBuilder);
        ParseInt(dictionary, "cannon_skill", ref target.cannon_skill, ref stringBuilder);
        ParseInt(dictionary, "cannon_interval", ref target.cannon_interval, ref stringBuilder);
    }

    #endregion

}
