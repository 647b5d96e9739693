/*
 * Converts response data that has already been decoded into nested Dictionary<string, object> and
 * List<object> values into the shop, landmark and league record types. Each record type has a
 * private _Core routine that fills an existing target field by field through ref. Public entry
 * points look up a key and build one record, a one-dimensional array or a jagged array, calling
 * _Core for each element. Composite records pass the same dictionary to another type's public
 * entry point together with a field key, so the nesting follows the key structure of the data.
 * When a key is missing, an entry point appends a "convert error" line to the shared StringBuilder
 * instead of throwing, and leaves the target as the caller passed it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Server response parse helper.
/// </summary>
public partial class ServerResponseParseHelper
{
    // SvCpShopItemLimited
    public static void ParseStructArrayArray_SvCpShopItemLimited(Dictionary<string, object> dictionary, string stName, ref SvCpShopItemLimited[][] target, ref StringBuilder stringBuilder)
    {
        // This key check is the only presence test. When it fails, target keeps the array the
        // caller passed in, which may be null, and the appended error line is the only record of
        // the gap.
        if (dictionary.ContainsKey(stName))
        {
            // The value under stName must be a List<object> whose items are lists. Any other type
            // throws InvalidCastException here, and a null value makes the later ary.Count throw
            // NullReferenceException.
            List<object> ary = (List<object>)dictionary[stName];
            // The outer length is the number of rows in the source. An empty list gives a
            // zero-length array rather than null. For example, [[a,b],[],[c,d,e,f]] gives three
            // rows.
            target = new SvCpShopItemLimited[ary.Count][];

            int cnt0 = 0;
            // The typed foreach casts each outer item to List<object>, so a row that is not a list
            // throws InvalidCastException partway through the loop. Rows already built stay in
            // target.
            foreach (List<object> ary0 in ary)
            {
                // Each row gets the length of its own inner list, so the result can be ragged. In
                // the example above, row 0 has length 2, row 1 has length 0 and row 2 has length
                // 4.
                target[cnt0] = new SvCpShopItemLimited[ary0.Count];
                // cnt1 restarts at zero for every row, while cnt0 counts rows. Both counters
                // advance once per foreach pass, so target[cnt0][cnt1] always matches the position
                // of the item in the source.
                int cnt1 = 0;
                foreach (object ary1 in ary0)
                {
                    // The element is created before _Core runs because the _Core routines only
                    // assign fields through ref and never create the target themselves.
                    target[cnt0][cnt1] = new SvCpShopItemLimited();
                    // Each inner item must itself be a field dictionary. Anything else fails this
                    // cast with InvalidCastException.
                    Dictionary<string, object> data = (Dictionary<string, object>)ary1;
                    ParseStruct_SvCpShopItemLimited_Core(data, ref target[cnt0][cnt1], ref stringBuilder);
                    cnt1++;
                }
                cnt0++;
            }
        }
        else
        {
            // The message includes the missing key, so after a batch of parses a caller can read
            // the builder to see which keys were absent.
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    // SvCpPrizepackData
    private static void ParseStruct_SvCpPrizepackData_Core(Dictionary<string, object> dictionary, ref SvCpPrizepackData target, ref StringBuilder stringBuilder)
    {
        // Passing a field by ref requires its type to match the helper's ref parameter exactly.
        // Changing prize_type between int, long or string therefore also means switching ParseInt
        // to the matching helper.
        ParseInt(dictionary, "prize_type", ref target.prize_type, ref stringBuilder);
        ParseInt(dictionary, "prize_id", ref target.prize_id, ref stringBuilder);
        ParseInt(dictionary, "prize_num", ref target.prize_num, ref stringBuilder);
        // prize_name is the only text field in this record, so it is the only one read with
        // ParseString.
        ParseString(dictionary, "prize_name", ref target.prize_name, ref stringBuilder);
    }
    /// <summary>
    /// Fills one record from the dictionary stored under stName. The four prize fields are read by
    /// the _Core routine above.
    /// </summary>
    public static void ParseStruct_SvCpPrizepackData(Dictionary<string, object> dictionary, string stName, ref SvCpPrizepackData target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            // Replacing target first discards anything the caller's value held. Fields whose keys
            // are absent then keep what a new instance holds, not stale values from an earlier
            // parse.
            target = new SvCpPrizepackData();
            // The value under stName must be a dictionary. A list or scalar here throws
            // InvalidCastException.
            Dictionary<string, object> temp = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvCpPrizepackData_Core(temp, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// One-dimensional form. It follows the same presence rule, and each list item becomes a new
    /// element at the same index. For example, a list of two prize dictionaries gives an array of
    /// length 2.
    /// </summary>
    public static void ParseStructArray_SvCpPrizepackData(Dictionary<string, object> dictionary, string stName, ref SvCpPrizepackData[] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> ary = (List<object>)dictionary[stName];
            // The array is sized from ary.Count before the loop. cnt goes up once per item, so it
            // runs from 0 to ary.Count - 1 and never passes the end.
            target = new SvCpPrizepackData[ary.Count];

            int cnt = 0;
            foreach (object ary1 in ary)
            {
                // The element is created fresh so that _Core has an instance to write into through
                // ref target[cnt].
                target[cnt] = new SvCpPrizepackData();
                Dictionary<string, object> data = (Dictionary<string, object>)ary1;
                ParseStruct_SvCpPrizepackData_Core(data, ref target[cnt], ref stringBuilder);
                cnt++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Jagged form for prize packs. It has the same shape, casting and counter rules as the shop
    /// item version at the top, with SvCpPrizepackData elements.
    /// </summary>
    public static void ParseStructArrayArray_SvCpPrizepackData(Dictionary<string, object> dictionary, string stName, ref SvCpPrizepackData[][] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> ary = (List<object>)dictionary[stName];
            target = new SvCpPrizepackData[ary.Count][];

            int cnt0 = 0;
            foreach (List<object> ary0 in ary)
            {
                // Inner rows are sized one by one, so an empty inner list gives an empty row, not
                // null.
                target[cnt0] = new SvCpPrizepackData[ary0.Count];
                int cnt1 = 0;
                foreach (object ary1 in ary0)
                {
                    target[cnt0][cnt1] = new SvCpPrizepackData();
                    Dictionary<string, object> data = (Dictionary<string, object>)ary1;
                    ParseStruct_SvCpPrizepackData_Core(data, ref target[cnt0][cnt1], ref stringBuilder);
                    cnt1++;
                }
                cnt0++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    // SvLandmarkAllData
    private static void ParseStruct_SvLandmarkAllData_Core(Dictionary<string, object> dictionary, ref SvLandmarkAllData target, ref StringBuilder stringBuilder)
    {
        // user_landmark_id and both build times are read with ParseLong, while the other fields
        // use ParseInt. Each field's declared type has to stay in step with the helper called
        // here.
        ParseLong(dictionary, "user_landmark_id", ref target.user_landmark_id, ref stringBuilder);
        ParseInt(dictionary, "is_building", ref target.is_building, ref stringBuilder);
        ParseInt(dictionary, "level", ref target.level, ref stringBuilder);
        ParseInt(dictionary, "landmark_id", ref target.landmark_id, ref stringBuilder);
        // The start and end times are read from separate keys, and nothing here checks that end
        // comes after start.
        ParseLong(dictionary, "last_build_start_time", ref target.last_build_start_time, ref stringBuilder);
        ParseLong(dictionary, "last_build_end_time", ref target.last_build_end_time, ref stringBuilder);
        ParseInt(dictionary, "type", ref target.type, ref stringBuilder);
    }
    /// <summary>
    /// Single landmark record. The value under stName must be a dictionary, and a new
    /// SvLandmarkAllData replaces target before its seven fields are read.
    /// </summary>
    public static void ParseStruct_SvLandmarkAllData(Dictionary<string, object> dictionary, string stName, ref SvLandmarkAllData target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            target = new SvLandmarkAllData();
            Dictionary<string, object> temp = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvLandmarkAllData_Core(temp, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// List of landmark records. It returns a zero-length array for an empty list and leaves target
    /// unchanged if stName is absent.
    /// </summary>
    public static void ParseStructArray_SvLandmarkAllData(Dictionary<string, object> dictionary, string stName, ref SvLandmarkAllData[] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> ary = (List<object>)dictionary[stName];
            target = new SvLandmarkAllData[ary.Count];

            int cnt = 0;
            foreach (object ary1 in ary)
            {
                target[cnt] = new SvLandmarkAllData();
                Dictionary<string, object> data = (Dictionary<string, object>)ary1;
                ParseStruct_SvLandmarkAllData_Core(data, ref target[cnt], ref stringBuilder);
                cnt++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Jagged landmark form. Each inner list becomes its own row, sized to that list's count.
    /// </summary>
    public static void ParseStructArrayArray_SvLandmarkAllData(Dictionary<string, object> dictionary, string stName, ref SvLandmarkAllData[][] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> ary = (List<object>)dictionary[stName];
            target = new SvLandmarkAllData[ary.Count][];

            int cnt0 = 0;
            foreach (List<object> ary0 in ary)
            {
                target[cnt0] = new SvLandmarkAllData[ary0.Count];
                int cnt1 = 0;
                foreach (object ary1 in ary0)
                {
                    target[cnt0][cnt1] = new SvLandmarkAllData();
                    Dictionary<string, object> data = (Dictionary<string, object>)ary1;
                    ParseStruct_SvLandmarkAllData_Core(data, ref target[cnt0][cnt1], ref stringBuilder);
                    cnt1++;
                }
                cnt0++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    // SvLeagueRankingPlayer
    private static void ParseStruct_SvLeagueRankingPlayer_Core(Dictionary<string, object> dictionary, ref SvLeagueRankingPlayer target, ref StringBuilder stringBuilder)
    {
        // All player fields, including the hero_* values, are read from the same flat dictionary.
        // The hero data is not a nested object.
        ParseInt(dictionary, "user_id", ref target.user_id, ref stringBuilder);
        ParseString(dictionary, "name", ref target.name, ref stringBuilder);
        ParseInt(dictionary, "level", ref target.level, ref stringBuilder);
        ParseInt(dictionary, "rank", ref target.rank, ref stringBuilder);
        ParseInt(dictionary, "point", ref target.point, ref stringBuilder);
        ParseInt(dictionary, "hero_id", ref target.hero_id, ref stringBuilder);
        ParseInt(dictionary, "hero_rarity", ref target.hero_rarity, ref stringBuilder);
        ParseInt(dictionary, "hero_level", ref target.hero_level, ref stringBuilder);
        ParseInt(dictionary, "hero_awakening", ref target.hero_awakening, ref stringBuilder);
        ParseInt(dictionary, "hero_job_level", ref target.hero_job_level, ref stringBuilder);
        // rank_status is read here and also in SvUserLeagueData, each from its own dictionary.
        ParseInt(dictionary, "rank_status", ref target.rank_status, ref stringBuilder);
    }
    /// <summary>
    /// Single ranking player record, filled by the _Core routine above after target is replaced.
    /// </summary>
    public static void ParseStruct_SvLeagueRankingPlayer(Dictionary<string, object> dictionary, string stName, ref SvLeagueRankingPlayer target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            target = new SvLeagueRankingPlayer();
            Dictionary<string, object> temp = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvLeagueRankingPlayer_Core(temp, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// List of ranking players. Element order follows the source list, and nothing here sorts by
    /// rank or point.
    /// </summary>
    public static void ParseStructArray_SvLeagueRankingPlayer(Dictionary<string, object> dictionary, string stName, ref SvLeagueRankingPlayer[] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> ary = (List<object>)dictionary[stName];
            target = new SvLeagueRankingPlayer[ary.Count];

            int cnt = 0;
            foreach (object ary1 in ary)
            {
                target[cnt] = new SvLeagueRankingPlayer();
                Dictionary<string, object> data = (Dictionary<string, object>)ary1;
                ParseStruct_SvLeagueRankingPlayer_Core(data, ref target[cnt], ref stringBuilder);
                cnt++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Jagged ranking player form, with one row per inner list.
    /// </summary>
    public static void ParseStructArrayArray_SvLeagueRankingPlayer(Dictionary<string, object> dictionary, string stName, ref SvLeagueRankingPlayer[][] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> ary = (List<object>)dictionary[stName];
            target = new SvLeagueRankingPlayer[ary.Count][];

            int cnt0 = 0;
            foreach (List<object> ary0 in ary)
            {
                target[cnt0] = new SvLeagueRankingPlayer[ary0.Count];
                int cnt1 = 0;
                foreach (object ary1 in ary0)
                {
                    target[cnt0][cnt1] = new SvLeagueRankingPlayer();
                    Dictionary<string, object> data = (Dictionary<string, object>)ary1;
                    ParseStruct_SvLeagueRankingPlayer_Core(data, ref target[cnt0][cnt1], ref stringBuilder);
                    cnt1++;
                }
                cnt0++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    // SvLeagueRankingReward
    private static void ParseStruct_SvLeagueRankingReward_Core(Dictionary<string, object> dictionary, ref SvLeagueRankingReward target, ref StringBuilder stringBuilder)
    {
        // start_rank and end_rank are read independently, and no order between them is checked
        // here.
        ParseInt(dictionary, "start_rank", ref target.start_rank, ref stringBuilder);
        ParseInt(dictionary, "end_rank", ref target.end_rank, ref stringBuilder);
        ParseInt(dictionary, "end_rank_point", ref target.end_rank_point, ref stringBuilder);
        // items is the only nested collection in a reward. It is looked up inside each reward's
        // own dictionary, so every reward entry carries its own items key.
        ParseStructArray_SvItemData(dictionary, "items", ref target.items, ref stringBuilder);
    }
    /// <summary>
    /// Single reward record. This is the entry point SvLeagueResult uses for its reward field.
    /// </summary>
    public static void ParseStruct_SvLeagueRankingReward(Dictionary<string, object> dictionary, string stName, ref SvLeagueRankingReward target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            target = new SvLeagueRankingReward();
            Dictionary<string, object> temp = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvLeagueRankingReward_Core(temp, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// List of rewards. Each element's items array is parsed separately as part of that element's
    /// _Core call.
    /// </summary>
    public static void ParseStructArray_SvLeagueRankingReward(Dictionary<string, object> dictionary, string stName, ref SvLeagueRankingReward[] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> ary = (List<object>)dictionary[stName];
            target = new SvLeagueRankingReward[ary.Count];

            int cnt = 0;
            foreach (object ary1 in ary)
            {
                target[cnt] = new SvLeagueRankingReward();
                Dictionary<string, object> data = (Dictionary<string, object>)ary1;
                ParseStruct_SvLeagueRankingReward_Core(data, ref target[cnt], ref stringBuilder);
                cnt++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Jagged reward form. The cast and counter rules are the same as the other jagged parsers.
    /// </summary>
    public static void ParseStructArrayArray_SvLeagueRankingReward(Dictionary<string, object> dictionary, string stName, ref SvLeagueRankingReward[][] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> ary = (List<object>)dictionary[stName];
            target = new SvLeagueRankingReward[ary.Count][];

            int cnt0 = 0;
            foreach (List<object> ary0 in ary)
            {
                target[cnt0] = new SvLeagueRankingReward[ary0.Count];
                int cnt1 = 0;
                foreach (object ary1 in ary0)
                {
                    target[cnt0][cnt1] = new SvLeagueRankingReward();
                    Dictionary<string, object> data = (Dictionary<string, object>)ary1;
                    ParseStruct_SvLeagueRankingReward_Core(data, ref target[cnt0][cnt1], ref stringBuilder);
                    cnt1++;
                }
                cnt0++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    // SvUserLeagueData
    private static void ParseStruct_SvUserLeagueData_Core(Dictionary<string, object> dictionary, ref SvUserLeagueData target, ref StringBuilder stringBuilder)
    {
        // Every field except block_name is an int, and all of them are read from one flat
        // dictionary.
        ParseInt(dictionary, "term_id", ref target.term_id, ref stringBuilder);
        ParseInt(dictionary, "league_id", ref target.league_id, ref stringBuilder);
        ParseString(dictionary, "block_name", ref target.block_name, ref stringBuilder);
        ParseInt(dictionary, "rank", ref target.rank, ref stringBuilder);
        ParseInt(dictionary, "point", ref target.point, ref stringBuilder);
        ParseInt(dictionary, "rankup_point", ref target.rankup_point, ref stringBuilder);
        ParseInt(dictionary, "check_result", ref target.check_result, ref stringBuilder);
        ParseInt(dictionary, "open_state", ref target.open_state, ref stringBuilder);
        ParseInt(dictionary, "capacity", ref target.capacity, ref stringBuilder);
        ParseInt(dictionary, "rank_status", ref target.rank_status, ref stringBuilder);
    }
    /// <summary>
    /// SvLeagueTerm, SvLeagueResult and SvLeagueMenu all use this entry point for their nested
    /// league records. A change to it or to its _Core routine affects all three.
    /// </summary>
    public static void ParseStruct_SvUserLeagueData(Dictionary<string, object> dictionary, string stName, ref SvUserLeagueData target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            target = new SvUserLeagueData();
            Dictionary<string, object> temp = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvUserLeagueData_Core(temp, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// List of user league records, one per dictionary in the source list.
    /// </summary>
    public static void ParseStructArray_SvUserLeagueData(Dictionary<string, object> dictionary, string stName, ref SvUserLeagueData[] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> ary = (List<object>)dictionary[stName];
            target = new SvUserLeagueData[ary.Count];

            int cnt = 0;
            foreach (object ary1 in ary)
            {
                target[cnt] = new SvUserLeagueData();
                Dictionary<string, object> data = (Dictionary<string, object>)ary1;
                ParseStruct_SvUserLeagueData_Core(data, ref target[cnt], ref stringBuilder);
                cnt++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Jagged user league form, with rows sized independently.
    /// </summary>
    public static void ParseStructArrayArray_SvUserLeagueData(Dictionary<string, object> dictionary, string stName, ref SvUserLeagueData[][] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> ary = (List<object>)dictionary[stName];
            target = new SvUserLeagueData[ary.Count][];

            int cnt0 = 0;
            foreach (List<object> ary0 in ary)
            {
                target[cnt0] = new SvUserLeagueData[ary0.Count];
                int cnt1 = 0;
                foreach (object ary1 in ary0)
                {
                    target[cnt0][cnt1] = new SvUserLeagueData();
                    Dictionary<string, object> data = (Dictionary<string, object>)ary1;
                    ParseStruct_SvUserLeagueData_Core(data, ref target[cnt0][cnt1], ref stringBuilder);
                    cnt1++;
                }
                cnt0++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    // SvLeagueTerm
    private static void ParseStruct_SvLeagueTerm_Core(Dictionary<string, object> dictionary, ref SvLeagueTerm target, ref StringBuilder stringBuilder)
    {
        ParseInt(dictionary, "term_id", ref target.term_id, ref stringBuilder);
        ParseString(dictionary, "name", ref target.name, ref stringBuilder);
        // leagues is a plain int array read with ParseIntArray. It is separate from league_data
        // below, which holds a full user league record.
        ParseIntArray(dictionary, "leagues", ref target.leagues, ref stringBuilder);
        ParseLong(dictionary, "reward_grant_time", ref target.reward_grant_time, ref stringBuilder);
        // The nested record is the dictionary stored under "league_data" in this term's
        // dictionary. If that key is absent, a "convert error league_data" line is added and the
        // field keeps what the new term instance holds.
        ParseStruct_SvUserLeagueData(dictionary, "league_data", ref target.league_data, ref stringBuilder);
    }
    public static void ParseStruct_SvLeagueTerm(Dictionary<string, object> dictionary, string stName, ref SvLeagueTerm target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            // A fresh term is created before _Core runs, so its nested league_data starts from a
            // new instance's value rather than a previous parse.
            target = new SvLeagueTerm();
            Dictionary<string, object> temp = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvLeagueTerm_Core(temp, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// List of terms. Each term parses its own league_data, so the error log can get one line per
    /// term that lacks that key.
    /// </summary>
    public static void ParseStructArray_SvLeagueTerm(Dictionary<string, object> dictionary, string stName, ref SvLeagueTerm[] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> ary = (List<object>)dictionary[stName];
            target = new SvLeagueTerm[ary.Count];

            int cnt = 0;
            foreach (object ary1 in ary)
            {
                target[cnt] = new SvLeagueTerm();
                Dictionary<string, object> data = (Dictionary<string, object>)ary1;
                ParseStruct_SvLeagueTerm_Core(data, ref target[cnt], ref stringBuilder);
                cnt++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Jagged term form, with one row per inner list.
    /// </summary>
    public static void ParseStructArrayArray_SvLeagueTerm(Dictionary<string, object> dictionary, string stName, ref SvLeagueTerm[][] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> ary = (List<object>)dictionary[stName];
            target = new SvLeagueTerm[ary.Count][];

            int cnt0 = 0;
            foreach (List<object> ary0 in ary)
            {
                target[cnt0] = new SvLeagueTerm[ary0.Count];
                int cnt1 = 0;
                foreach (object ary1 in ary0)
                {
                    target[cnt0][cnt1] = new SvLeagueTerm();
                    Dictionary<string, object> data = (Dictionary<string, object>)ary1;
                    ParseStruct_SvLeagueTerm_Core(data, ref target[cnt0][cnt1], ref stringBuilder);
                    cnt1++;
                }
                cnt0++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    // SvLeagueReplayLog
    private static void ParseStruct_SvLeagueReplayLog_Core(Dictionary<string, object> dictionary, ref SvLeagueReplayLog target, ref StringBuilder stringBuilder)
    {
        // log_id and battle_date are read as longs. can_replay is an int.
        ParseLong(dictionary, "log_id", ref target.log_id, ref stringBuilder);
        ParseInt(dictionary, "can_replay", ref target.can_replay, ref stringBuilder);
        ParseLong(dictionary, "battle_date", ref target.battle_date, ref stringBuilder);
        // The attacker and the defender use the same player parser under different keys. A missing
        // side logs its own line, and the other side is still parsed.
        ParseStruct_SvLeagueReplayLogPlayer(dictionary, "atk_player", ref target.atk_player, ref stringBuilder);
        ParseStruct_SvLeagueReplayLogPlayer(dictionary, "def_player", ref target.def_player, ref stringBuilder);
        // pvp_log is a single nested record and ga_log is a list. Both are handed by key to their
        // own entry points, which read from this log's dictionary.
        ParseStruct_SvPvPReplayLogData(dictionary, "pvp_log", ref target.pvp_log, ref stringBuilder);
        ParseStructArray_SvGARoundLogData(dictionary, "ga_log", ref target.ga_log, ref stringBuilder);
    }
    public static void ParseStruct_SvLeagueReplayLog(Dictionary<string, object> dictionary, string stName, ref SvLeagueReplayLog target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            // Single replay log. Its four nested parses all write into this fresh instance.
            target = new SvLeagueReplayLog();
            Dictionary<string, object> temp = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvLeagueReplayLog_Core(temp, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    public static void ParseStructArray_SvLeagueReplayLog(Dictionary<string, object> dictionary, string stName, ref SvLeagueReplayLog[] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            // List of replay logs. A shape error inside any nested part stops the loop at that
            // element.
            List<object> ary = (List<object>)dictionary[stName];
            target = new SvLeagueReplayLog[ary.Count];

            int cnt = 0;
            foreach (object ary1 in ary)
            {
                target[cnt] = new SvLeagueReplayLog();
                Dictionary<string, object> data = (Dictionary<string, object>)ary1;
                ParseStruct_SvLeagueReplayLog_Core(data, ref target[cnt], ref stringBuilder);
                cnt++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    public static void ParseStructArrayArray_SvLeagueReplayLog(Dictionary<string, object> dictionary, string stName, ref SvLeagueReplayLog[][] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            // Jagged replay log form, with the same cast and counter rules.
            List<object> ary = (List<object>)dictionary[stName];
            target = new SvLeagueReplayLog[ary.Count][];

            int cnt0 = 0;
            foreach (List<object> ary0 in ary)
            {
                target[cnt0] = new SvLeagueReplayLog[ary0.Count];
                int cnt1 = 0;
                foreach (object ary1 in ary0)
                {
                    target[cnt0][cnt1] = new SvLeagueReplayLog();
                    Dictionary<string, object> data = (Dictionary<string, object>)ary1;
                    ParseStruct_SvLeagueReplayLog_Core(data, ref target[cnt0][cnt1], ref stringBuilder);
                    cnt1++;
                }
                cnt0++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    // SvLeagueReplayLogPlayer
    private static void ParseStruct_SvLeagueReplayLogPlayer_Core(Dictionary<string, object> dictionary, ref SvLeagueReplayLogPlayer target, ref StringBuilder stringBuilder)
    {
        // A replay player carries only five flat fields, a subset of what a ranking player holds.
        ParseInt(dictionary, "user_id", ref target.user_id, ref stringBuilder);
        ParseString(dictionary, "name", ref target.name, ref stringBuilder);
        ParseInt(dictionary, "level", ref target.level, ref stringBuilder);
        ParseInt(dictionary, "is_win", ref target.is_win, ref stringBuilder);
        ParseInt(dictionary, "rank", ref target.rank, ref stringBuilder);
    }
    /// <summary>
    /// This is the entry point used for both atk_player and def_player in a replay log.
    /// </summary>
    public static void ParseStruct_SvLeagueReplayLogPlayer(Dictionary<string, object> dictionary, string stName, ref SvLeagueReplayLogPlayer target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            target = new SvLeagueReplayLogPlayer();
            Dictionary<string, object> temp = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvLeagueReplayLogPlayer_Core(temp, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// List of replay players, one element per source dictionary.
    /// </summary>
    public static void ParseStructArray_SvLeagueReplayLogPlayer(Dictionary<string, object> dictionary, string stName, ref SvLeagueReplayLogPlayer[] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> ary = (List<object>)dictionary[stName];
            target = new SvLeagueReplayLogPlayer[ary.Count];

            int cnt = 0;
            foreach (object ary1 in ary)
            {
                target[cnt] = new SvLeagueReplayLogPlayer();
                Dictionary<string, object> data = (Dictionary<string, object>)ary1;
                ParseStruct_SvLeagueReplayLogPlayer_Core(data, ref target[cnt], ref stringBuilder);
                cnt++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Jagged replay player form.
    /// </summary>
    public static void ParseStructArrayArray_SvLeagueReplayLogPlayer(Dictionary<string, object> dictionary, string stName, ref SvLeagueReplayLogPlayer[][] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> ary = (List<object>)dictionary[stName];
            target = new SvLeagueReplayLogPlayer[ary.Count][];

            int cnt0 = 0;
            foreach (List<object> ary0 in ary)
            {
                target[cnt0] = new SvLeagueReplayLogPlayer[ary0.Count];
                int cnt1 = 0;
                foreach (object ary1 in ary0)
                {
                    target[cnt0][cnt1] = new SvLeagueReplayLogPlayer();
                    Dictionary<string, object> data = (Dictionary<string, object>)ary1;
                    ParseStruct_SvLeagueReplayLogPlayer_Core(data, ref target[cnt0][cnt1], ref stringBuilder);
                    cnt1++;
                }
                cnt0++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    // SvLeagueResult
    private static void ParseStruct_SvLeagueResult_Core(Dictionary<string, object> dictionary, ref SvLeagueResult target, ref StringBuilder stringBuilder)
    {
        // before and after are parsed by the same routine from different keys, so each becomes its
        // own independent instance.
        ParseStruct_SvUserLeagueData(dictionary, "before", ref target.before, ref stringBuilder);
        ParseStruct_SvUserLeagueData(dictionary, "after", ref target.after, ref stringBuilder);
        // reward goes through the single-record reward entry point, which then parses its nested
        // items list.
        ParseStruct_SvLeagueRankingReward(dictionary, "reward", ref target.reward, ref stringBuilder);
        // start and end are read as longs from the result's own dictionary. Their order is not
        // checked.
        ParseLong(dictionary, "start", ref target.start, ref stringBuilder);
        ParseLong(dictionary, "end", ref target.end, ref stringBuilder);
    }
    /// <summary>
    /// Single league result. It builds a new instance and then fills the two league snapshots, the
    /// reward and the time range.
    /// </summary>
    public static void ParseStruct_SvLeagueResult(Dictionary<string, object> dictionary, string stName, ref SvLeagueResult target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            target = new SvLeagueResult();
            Dictionary<string, object> temp = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvLeagueResult_Core(temp, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// List of league results. Each element parses its own before, after and reward.
    /// </summary>
    public static void ParseStructArray_SvLeagueResult(Dictionary<string, object> dictionary, string stName, ref SvLeagueResult[] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> ary = (List<object>)dictionary[stName];
            target = new SvLeagueResult[ary.Count];

            int cnt = 0;
            foreach (object ary1 in ary)
            {
                target[cnt] = new SvLeagueResult();
                Dictionary<string, object> data = (Dictionary<string, object>)ary1;
                ParseStruct_SvLeagueResult_Core(data, ref target[cnt], ref stringBuilder);
                cnt++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Jagged league result form, with one row per inner list.
    /// </summary>
    public static void ParseStructArrayArray_SvLeagueResult(Dictionary<string, object> dictionary, string stName, ref SvLeagueResult[][] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> ary = (List<object>)dictionary[stName];
            target = new SvLeagueResult[ary.Count][];

            int cnt0 = 0;
            foreach (List<object> ary0 in ary)
            {
                target[cnt0] = new SvLeagueResult[ary0.Count];
                int cnt1 = 0;
                foreach (object ary1 in ary0)
                {
                    target[cnt0][cnt1] = new SvLeagueResult();
                    Dictionary<string, object> data = (Dictionary<string, object>)ary1;
                    ParseStruct_SvLeagueResult_Core(data, ref target[cnt0][cnt1], ref stringBuilder);
                    cnt1++;
                }
                cnt0++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    // SvLeagueMenu
    private static void ParseStruct_SvLeagueMenu_Core(Dictionary<string, object> dictionary, ref SvLeagueMenu target, ref StringBuilder stringBuilder)
    {
        // The menu's own open_state is read from the menu dictionary. The nested league record
        // reads its own open_state key, one level down.
        ParseInt(dictionary, "open_state", ref target.open_state, ref stringBuilder);
        // The nested league record comes from the "league" key here, not from "league_data" as in
        // SvLeagueTerm.
        ParseStruct_SvUserLeagueData(dictionary, "league", ref target.league, ref stringBuilder);
        ParseString(dictionary, "caption", ref target.caption, ref stringBuilder);
        ParseInt(dictionary, "rank_up_num", ref target.rank_up_num, ref stringBuilder);
        ParseInt(dictionary, "rank_down_num", ref target.rank_down_num, ref stringBuilder);
        ParseInt(dictionary, "top_league_id", ref target.top_league_id, ref stringBuilder);
    }
    /// <summary>
    /// Single menu record. The value under stName must be a dictionary, and a missing key appends a
    /// convert error line and leaves target as passed in.
    /// </summary>
    public static void ParseStruct_SvLeagueMenu(Dictionary<string, object> dictionary, string stName, ref SvLeagueMenu target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            target = new SvLeagueMenu();
            Dictionary<string, object> temp = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvLeagueMenu_Core(temp, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
}
