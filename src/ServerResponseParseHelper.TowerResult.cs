/*
 * Converts decoded response dictionaries into three record types, SvTowerResult, SvDisplayReward
 * and SvRankingInfo, each through the same trio of public readers for a single value, an array and
 * a jagged array. The readers locate the caller's key, cast the value to a dictionary or list,
 * allocate the target and delegate field copying to one private core method per type. Nothing here
 * calls across types; all three share only the typed field helpers and a StringBuilder that
 * collects one line per missing key.
 */
using System.Collections.Generic;
using System.Text;

partial class ServerResponseParseHelper
{
    /// <summary>
    /// Reads the ranking id as a long and the four placement values as ints, each by key into its
    /// field by reference.
    /// </summary>
    private static void ParseStruct_SvTowerResult_Core(Dictionary<string, object> dictionary, ref SvTowerResult target, ref StringBuilder stringBuilder)
    {
        ParseLong(dictionary, "ranking_id", ref target.ranking_id, ref stringBuilder);
        ParseInt(dictionary, "ranking_1", ref target.ranking_1, ref stringBuilder);
        ParseInt(dictionary, "ranking_2", ref target.ranking_2, ref stringBuilder);
        ParseInt(dictionary, "new_record_ranking_1", ref target.new_record_ranking_1, ref stringBuilder);
        ParseInt(dictionary, "new_record_ranking_2", ref target.new_record_ranking_2, ref stringBuilder);
    }

    public static void ParseStruct_SvTowerResult(Dictionary<string, object> dictionary, string stName, ref SvTowerResult target, ref System.Text.StringBuilder stringBuilder)
    {
        // Presence is the only test; a key present with a value of the wrong type passes here and
        // fails at the cast below with InvalidCastException.
        if (dictionary.ContainsKey(stName) == true)
        {
            // Replacing target first means no field from an earlier value survives into the new
            // result.
            target = new SvTowerResult();
            Dictionary<string, object> dictionaryTemp = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvTowerResult_Core(dictionaryTemp, ref target, ref stringBuilder);
        }
        else
        {
            // The message names only the key, so identical lines can come from different types or
            // nesting levels.
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    public static void ParseStructArray_SvTowerResult(Dictionary<string, object> dictionary, string stName, ref SvTowerResult[] target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName) == true)
        {
            List<object> list = (List<object>)dictionary[stName];
            // The array length comes from the list before any element is read, so an empty list
            // produces a zero-length array, not null.
            target = new SvTowerResult[list.Count];

            int index = 0;
            foreach (object o in list)
            {
                // Each slot gets a fresh instance before the core method receives a reference to
                // that slot, so it writes into the array element itself.
                target[index] = new SvTowerResult();
                Dictionary<string, object> dictionaryTemp = (Dictionary<string, object>)o;
                ParseStruct_SvTowerResult_Core(dictionaryTemp, ref target[index], ref stringBuilder);
                ++index;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    public static void ParseStructArrayArray_SvTowerResult(Dictionary<string, object> dictionary, string stName, ref SvTowerResult[][] target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName) == true)
        {
            List<object> list = (List<object>)dictionary[stName];
            // Only the outer dimension is known here; each row is allocated inside the loop from
            // its own list's count.
            target = new SvTowerResult[list.Count][];

            int index = 0;
            foreach (List<object> listTemp in list)
            {
                target[index] = new SvTowerResult[listTemp.Count];
                int index2 = 0;
                // The typed foreach variable casts every cell to a dictionary; a cell of another
                // type throws and stops the whole conversion, leaving target partly filled.
                foreach (Dictionary<string, object> dictionaryTemp in listTemp)
                {
                    target[index][index2] = new SvTowerResult();
                    ParseStruct_SvTowerResult_Core(dictionaryTemp, ref target[index][index2], ref stringBuilder);
                    ++index2;
                }
                ++index;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Reads five ints; unlike the tower result, ranking_id is taken through ParseInt here, so the
    /// same key feeds different field widths in the two types.
    /// </summary>
    private static void ParseStruct_SvDisplayReward_Core(Dictionary<string, object> dictionary, ref SvDisplayReward target, ref StringBuilder stringBuilder)
    {
        ParseInt(dictionary, "reward_category", ref target.reward_category, ref stringBuilder);
        ParseInt(dictionary, "reward_pack_id", ref target.reward_pack_id, ref stringBuilder);
        ParseInt(dictionary, "reward_item_id", ref target.reward_item_id, ref stringBuilder);
        ParseInt(dictionary, "reward_num", ref target.reward_num, ref stringBuilder);
        ParseInt(dictionary, "ranking_id", ref target.ranking_id, ref stringBuilder);
    }

    public static void ParseStruct_SvDisplayReward(Dictionary<string, object> dictionary, string stName, ref SvDisplayReward target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName) == true)
        {
            target = new SvDisplayReward();
            Dictionary<string, object> dictionaryTemp = (Dictionary<string, object>)dictionary[stName];
            // Nested entries are read from the inner dictionary, not the outer one passed in.
            ParseStruct_SvDisplayReward_Core(dictionaryTemp, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    public static void ParseStructArray_SvDisplayReward(Dictionary<string, object> dictionary, string stName, ref SvDisplayReward[] target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName) == true)
        {
            List<object> list = (List<object>)dictionary[stName];
            // For a list of two rewards, target becomes a two-element array filled as index 0 then
            // 1, matching list order.
            target = new SvDisplayReward[list.Count];

            int index = 0;
            foreach (object o in list)
            {
                target[index] = new SvDisplayReward();
                Dictionary<string, object> dictionaryTemp = (Dictionary<string, object>)o;
                ParseStruct_SvDisplayReward_Core(dictionaryTemp, ref target[index], ref stringBuilder);
                ++index;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    public static void ParseStructArrayArray_SvDisplayReward(Dictionary<string, object> dictionary, string stName, ref SvDisplayReward[][] target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName) == true)
        {
            List<object> list = (List<object>)dictionary[stName];
            target = new SvDisplayReward[list.Count][];

            int index = 0;
            foreach (List<object> listTemp in list)
            {
                // Rows may differ in length: [[r1], [r2, r3]] yields lengths 1 and 2.
                target[index] = new SvDisplayReward[listTemp.Count];
                int index2 = 0;
                foreach (Dictionary<string, object> dictionaryTemp in listTemp)
                {
                    target[index][index2] = new SvDisplayReward();
                    ParseStruct_SvDisplayReward_Core(dictionaryTemp, ref target[index][index2], ref stringBuilder);
                    ++index2;
                }
                ++index;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    private static void ParseStruct_SvRankingInfo_Core(Dictionary<string, object> dictionary, ref SvRankingInfo target, ref StringBuilder stringBuilder)
    {
        // my_point is the only array-valued field in this file and is read through ParseIntArray;
        // the other two keys are looked up exactly as written.
        ParseIntArray(dictionary, "my_point", ref target.my_point, ref stringBuilder);
        ParseInt(dictionary, "raniking_id", ref target.raniking_id, ref stringBuilder);
        ParseInt(dictionary, "my_rank", ref target.my_rank, ref stringBuilder);
    }

    public static void ParseStruct_SvRankingInfo(Dictionary<string, object> dictionary, string stName, ref SvRankingInfo target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName) == true)
        {
            target = new SvRankingInfo();
            Dictionary<string, object> dictionaryTemp = (Dictionary<string, object>)dictionary[stName];
            // The shared builder is handed through, so anything the core reads add lands in the
            // same log as the missing-key lines.
            ParseStruct_SvRankingInfo_Core(dictionaryTemp, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    public static void ParseStructArray_SvRankingInfo(Dictionary<string, object> dictionary, string stName, ref SvRankingInfo[] target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName) == true)
        {
            List<object> list = (List<object>)dictionary[stName];
            target = new SvRankingInfo[list.Count];

            int index = 0;
            // Elements are cast individually; a null entry passes the cast and reaches the core
            // reader as a null dictionary.
            foreach (object o in list)
            {
                target[index] = new SvRankingInfo();
                Dictionary<string, object> dictionaryTemp = (Dictionary<string, object>)o;
                ParseStruct_SvRankingInfo_Core(dictionaryTemp, ref target[index], ref stringBuilder);
                ++index;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    public static void ParseStructArrayArray_SvRankingInfo(Dictionary<string, object> dictionary, string stName, ref SvRankingInfo[][] target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName) == true)
        {
            List<object> list = (List<object>)dictionary[stName];
            target = new SvRankingInfo[list.Count][];

            int index = 0;
            foreach (List<object> listTemp in list)
            {
                // As with the other jagged readers, index2 restarts at 0 for every row, so each
                // row's cells begin at position 0.
                target[index] = new SvRankingInfo[listTemp.Count];
                int index2 = 0;
                foreach (Dictionary<string, object> dictionaryTemp in listTemp)
                {
                    target[index][index2] = new SvRankingInfo();
                    ParseStruct_SvRankingInfo_Core(dictionaryTemp, ref target[index][index2], ref stringBuilder);
                    ++index2;
                }
                ++index;
            }
        }
        else
        {
            // Any previously assigned array in target is kept unchanged when the key is missing.
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

}
