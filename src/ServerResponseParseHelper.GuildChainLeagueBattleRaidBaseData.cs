/*
 * Converts loosely typed decoded data into typed records: nested string-keyed dictionaries and
 * lists of objects become guild chains, dockyard and guillotine exchanges, leagues, battle
 * conditions and missions, hints, agito models, raid events and raid enemies. Each record type has
 * a private _Core method that reads its named fields through the shared ParseInt, ParseLong,
 * ParseString or nested-struct helpers. Public wrappers look up a key in the parent dictionary and
 * build one of several results: a single instance, a flat array, a jagged array or, for
 * SvGuildChainData, a dictionary keyed by id. They call _Core once per element. A missing key does
 * not throw: the wrapper appends "convert error" plus the key to the caller's StringBuilder and
 * leaves the target as it was. Values of the wrong shape are not checked beforehand and surface as
 * cast exceptions.
 */
using System;
using System.Collections.Generic;
using System.Text;

public partial class ServerResponseParseHelper
{
    /// <summary>
    /// Fills a jagged array from a list of lists. The outer list gives the row count and each inner
    /// list gives its row length, so [[a, b], [], [c]] becomes three rows of lengths 2, 0 and 1. An
    /// empty inner list yields a zero-length row, not null.
    /// </summary>
    public static void ParseStructArrayArray_SvEventHeroEffectData(Dictionary<string, System.Object> dictionary, string stName, ref SvEventHeroEffectData[][] target, ref StringBuilder stringBuilder)
    {
        // Presence is tested before any cast. On a missing key the target reference is left
        // untouched, so a caller that needs a non-null result must initialise the target itself.
        if (dictionary.ContainsKey(stName))
        {
            List<System.Object> list = (List<System.Object>)dictionary[stName];
            // The target is replaced before the loop starts. If a later cast throws, the caller's
            // variable already holds this partly filled array.
            target = new SvEventHeroEffectData[list.Count][];
            int index = 0;
            // The foreach casts each outer element to List<object>, so a dictionary or scalar
            // there throws InvalidCastException. A null element passes the cast and then fails on
            // Count with NullReferenceException.
            foreach (List<System.Object> xList in list)
            {
                target[index] = new SvEventHeroEffectData[xList.Count];
                int xIndex = 0;
                foreach (System.Object x in xList)
                {
                    // Each slot gets a new instance before _Core writes its fields by reference,
                    // so _Core always fills a freshly created record.
                    target[index][xIndex] = new SvEventHeroEffectData();
                    // Every inner element must be a string-keyed dictionary; any other type throws
                    // InvalidCastException at this cast.
                    Dictionary<string, System.Object> xDictionary = (Dictionary<string, System.Object>)x;
                    ParseStruct_SvEventHeroEffectData_Core(xDictionary, ref target[index][xIndex], ref stringBuilder);
                    ++xIndex;
                }
                ++index;
            }
        }
        else
        {
            // The message names only the missing key, not the enclosing record, so the same key
            // missing under different parents produces identical lines.
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Reads the integer fields id and quest_id from a dictionary the caller has already selected.
    /// It does no key check of its own and relies on ParseInt for each field. The caller's
    /// StringBuilder is passed through, so anything ParseInt records goes into the same log as the
    /// wrapper's messages.
    /// </summary>
    private static void ParseStruct_SvGuildChainData_Core(Dictionary<string, System.Object> dictionary, ref SvGuildChainData target, ref StringBuilder stringBuilder)
    {
        ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
        ParseInt(dictionary, "quest_id", ref target.quest_id, ref stringBuilder);
    }

    /// <summary>
    /// Single-record wrapper. It looks up stName, requires the value to be a string-keyed
    /// dictionary, and replaces the target with a new instance before _Core fills it. The result
    /// therefore never mixes in values the caller's target held before.
    /// </summary>
    public static void ParseStruct_SvGuildChainData(Dictionary<string, System.Object> dictionary, string stName, ref SvGuildChainData target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            target = new SvGuildChainData();
            // A value under the key that is not a Dictionary<string, object> throws
            // InvalidCastException here, after the target has already been replaced.
            Dictionary<string, System.Object> stDictionary = (Dictionary<string, System.Object>)dictionary[stName];
            ParseStruct_SvGuildChainData_Core(stDictionary, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Flat-array wrapper. The value under stName must be a list whose elements are all
    /// dictionaries. The result has exactly list.Count entries in source order, so a three-element
    /// list fills target[0] to target[2], and an empty list gives a zero-length array.
    /// </summary>
    public static void ParseStructArray_SvGuildChainData(Dictionary<string, System.Object> dictionary, string stName, ref SvGuildChainData[] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<System.Object> list = (List<System.Object>)dictionary[stName];
            // The array is allocated at full length up front and filled through a running counter,
            // so element order in the array mirrors list order.
            target = new SvGuildChainData[list.Count];
            int index = 0;
            foreach (System.Object x in list)
            {
                target[index] = new SvGuildChainData();
                // An element that is not a string-keyed dictionary throws here; the slots after it
                // are never given a new instance.
                Dictionary<string, System.Object> xDictionary = (Dictionary<string, System.Object>)x;
                ParseStruct_SvGuildChainData_Core(xDictionary, ref target[index], ref stringBuilder);
                ++index;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Jagged variant for guild chain records. It builds rows the same way as the other ArrayArray
    /// methods: one _Core call per inner dictionary, with rows free to differ in length.
    /// </summary>
    public static void ParseStructArrayArray_SvGuildChainData(Dictionary<string, System.Object> dictionary, string stName, ref SvGuildChainData[][] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<System.Object> list = (List<System.Object>)dictionary[stName];
            target = new SvGuildChainData[list.Count][];
            int index = 0;
            // Passing a flat list of dictionaries here throws InvalidCastException at this foreach
            // instead of being treated as a single row.
            foreach (List<System.Object> xList in list)
            {
                target[index] = new SvGuildChainData[xList.Count];
                int xIndex = 0;
                foreach (System.Object x in xList)
                {
                    target[index][xIndex] = new SvGuildChainData();
                    Dictionary<string, System.Object> xDictionary = (Dictionary<string, System.Object>)x;
                    ParseStruct_SvGuildChainData_Core(xDictionary, ref target[index][xIndex], ref stringBuilder);
                    ++xIndex;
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
    /// Builds a lookup keyed by each record's parsed id instead of by position. With records whose
    /// ids are 5, 7 and 5, the result holds two entries and key 5 maps to the third record, because
    /// indexer assignment overwrites rather than throws.
    /// </summary>
    public static void ParseStructDictionary_SvGuildChainData(Dictionary<string, System.Object> dictionary, string stName, ref Dictionary<int, SvGuildChainData> target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<System.Object> list = (List<System.Object>)dictionary[stName];
            // A new dictionary replaces the target even when the list is empty, so an empty source
            // gives an empty dictionary, not null.
            target = new Dictionary<int, SvGuildChainData>();
            int index = 0;
            foreach (System.Object x in list)
            {
                // A separate local is filled first because the key is not known until _Core has
                // read id into it.
                SvGuildChainData val = new SvGuildChainData();
                Dictionary<string, System.Object> xDictionary = (Dictionary<string, System.Object>)x;
                ParseStruct_SvGuildChainData_Core(xDictionary, ref val, ref stringBuilder);
                // Unlike Add, indexer assignment accepts duplicate ids, so the last record in list
                // order wins and earlier ones are silently dropped.
                target[val.id] = val;
                ++index;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Reads three integers: drawing_type, drawing_id and point. No cross-field check is made, so
    /// drawing_id is stored whatever drawing_type holds.
    /// </summary>
    private static void ParseStruct_SvDockyardExchageData_Core(Dictionary<string, System.Object> dictionary, ref SvDockyardExchageData target, ref StringBuilder stringBuilder)
    {
        ParseInt(dictionary, "drawing_type", ref target.drawing_type, ref stringBuilder);
        ParseInt(dictionary, "drawing_id", ref target.drawing_id, ref stringBuilder);
        ParseInt(dictionary, "point", ref target.point, ref stringBuilder);
    }

    /// <summary>
    /// Single-record wrapper for SvDockyardExchageData. A missing key is logged and leaves the
    /// target alone; otherwise a new instance is filled by _Core.
    /// </summary>
    public static void ParseStruct_SvDockyardExchageData(Dictionary<string, System.Object> dictionary, string stName, ref SvDockyardExchageData target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            target = new SvDockyardExchageData();
            Dictionary<string, System.Object> stDictionary = (Dictionary<string, System.Object>)dictionary[stName];
            ParseStruct_SvDockyardExchageData_Core(stDictionary, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Flat array of dockyard exchange records, one slot per list element in order. A missing key
    /// leaves the caller's array reference as it was, which may be null.
    /// </summary>
    public static void ParseStructArray_SvDockyardExchageData(Dictionary<string, System.Object> dictionary, string stName, ref SvDockyardExchageData[] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<System.Object> list = (List<System.Object>)dictionary[stName];
            target = new SvDockyardExchageData[list.Count];
            int index = 0;
            foreach (System.Object x in list)
            {
                target[index] = new SvDockyardExchageData();
                Dictionary<string, System.Object> xDictionary = (Dictionary<string, System.Object>)x;
                ParseStruct_SvDockyardExchageData_Core(xDictionary, ref target[index], ref stringBuilder);
                ++index;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Jagged array of dockyard exchange records. The outer list gives the rows, each inner list
    /// gives that row's records, and every inner element must be a dictionary.
    /// </summary>
    public static void ParseStructArrayArray_SvDockyardExchageData(Dictionary<string, System.Object> dictionary, string stName, ref SvDockyardExchageData[][] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<System.Object> list = (List<System.Object>)dictionary[stName];
            target = new SvDockyardExchageData[list.Count][];
            int index = 0;
            foreach (List<System.Object> xList in list)
            {
                target[index] = new SvDockyardExchageData[xList.Count];
                int xIndex = 0;
                foreach (System.Object x in xList)
                {
                    target[index][xIndex] = new SvDockyardExchageData();
                    Dictionary<string, System.Object> xDictionary = (Dictionary<string, System.Object>)x;
                    ParseStruct_SvDockyardExchageData_Core(xDictionary, ref target[index][xIndex], ref stringBuilder);
                    ++xIndex;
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
    /// Combines a nested record and a scalar. poster_data is handed, with this same dictionary, to
    /// ParseStruct_SvItemData, so its lookup, logging and casting follow that parser's rules rather
    /// than ParseInt's. point is read afterwards, so an exception in the nested parse leaves point
    /// unread.
    /// </summary>
    private static void ParseStruct_SvGuillotineExchageData_Core(Dictionary<string, System.Object> dictionary, ref SvGuillotineExchageData target, ref StringBuilder stringBuilder)
    {
        ParseStruct_SvItemData(dictionary, "poster_data", ref target.poster_data, ref stringBuilder);
        ParseInt(dictionary, "point", ref target.point, ref stringBuilder);
    }

    /// <summary>
    /// Single-record wrapper. Because poster_data is parsed inside _Core, the key check here covers
    /// only stName, not the nested item.
    /// </summary>
    public static void ParseStruct_SvGuillotineExchageData(Dictionary<string, System.Object> dictionary, string stName, ref SvGuillotineExchageData target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            target = new SvGuillotineExchageData();
            Dictionary<string, System.Object> stDictionary = (Dictionary<string, System.Object>)dictionary[stName];
            ParseStruct_SvGuillotineExchageData_Core(stDictionary, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Flat array of guillotine exchange records. Every element also runs the nested poster_data
    /// parse, so one malformed item stops the loop with the array already assigned and the later
    /// slots unset.
    /// </summary>
    public static void ParseStructArray_SvGuillotineExchageData(Dictionary<string, System.Object> dictionary, string stName, ref SvGuillotineExchageData[] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<System.Object> list = (List<System.Object>)dictionary[stName];
            target = new SvGuillotineExchageData[list.Count];
            int index = 0;
            foreach (System.Object x in list)
            {
                target[index] = new SvGuillotineExchageData();
                Dictionary<string, System.Object> xDictionary = (Dictionary<string, System.Object>)x;
                ParseStruct_SvGuillotineExchageData_Core(xDictionary, ref target[index], ref stringBuilder);
                ++index;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Jagged array of guillotine exchange records. Row and column counts come straight from the
    /// list lengths, with no upper limit.
    /// </summary>
    public static void ParseStructArrayArray_SvGuillotineExchageData(Dictionary<string, System.Object> dictionary, string stName, ref SvGuillotineExchageData[][] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<System.Object> list = (List<System.Object>)dictionary[stName];
            target = new SvGuillotineExchageData[list.Count][];
            int index = 0;
            foreach (List<System.Object> xList in list)
            {
                target[index] = new SvGuillotineExchageData[xList.Count];
                int xIndex = 0;
                foreach (System.Object x in xList)
                {
                    target[index][xIndex] = new SvGuillotineExchageData();
                    Dictionary<string, System.Object> xDictionary = (Dictionary<string, System.Object>)x;
                    ParseStruct_SvGuillotineExchageData_Core(xDictionary, ref target[index][xIndex], ref stringBuilder);
                    ++xIndex;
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
    /// Reads an integer id and a string name; nothing here checks that the id is unique or the name
    /// non-empty.
    /// </summary>
    private static void ParseStruct_SvLeagueData_Core(Dictionary<string, System.Object> dictionary, ref SvLeagueData target, ref StringBuilder stringBuilder)
    {
        ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
        ParseString(dictionary, "name", ref target.name, ref stringBuilder);
    }

    /// <summary>
    /// Single league record under stName. If the key is absent, the key is logged and the target is
    /// not replaced.
    /// </summary>
    public static void ParseStruct_SvLeagueData(Dictionary<string, System.Object> dictionary, string stName, ref SvLeagueData target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            target = new SvLeagueData();
            Dictionary<string, System.Object> stDictionary = (Dictionary<string, System.Object>)dictionary[stName];
            ParseStruct_SvLeagueData_Core(stDictionary, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Flat array of league records in list order. No lookup is built, so records with duplicate
    /// ids are kept as separate entries.
    /// </summary>
    public static void ParseStructArray_SvLeagueData(Dictionary<string, System.Object> dictionary, string stName, ref SvLeagueData[] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<System.Object> list = (List<System.Object>)dictionary[stName];
            target = new SvLeagueData[list.Count];
            int index = 0;
            foreach (System.Object x in list)
            {
                target[index] = new SvLeagueData();
                Dictionary<string, System.Object> xDictionary = (Dictionary<string, System.Object>)x;
                ParseStruct_SvLeagueData_Core(xDictionary, ref target[index], ref stringBuilder);
                ++index;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Jagged array of league records, one row per inner list, each row sized by its own list.
    /// </summary>
    public static void ParseStructArrayArray_SvLeagueData(Dictionary<string, System.Object> dictionary, string stName, ref SvLeagueData[][] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<System.Object> list = (List<System.Object>)dictionary[stName];
            target = new SvLeagueData[list.Count][];
            int index = 0;
            foreach (List<System.Object> xList in list)
            {
                target[index] = new SvLeagueData[xList.Count];
                int xIndex = 0;
                foreach (System.Object x in xList)
                {
                    target[index][xIndex] = new SvLeagueData();
                    Dictionary<string, System.Object> xDictionary = (Dictionary<string, System.Object>)x;
                    ParseStruct_SvLeagueData_Core(xDictionary, ref target[index][xIndex], ref stringBuilder);
                    ++xIndex;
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
    /// Reads an id and then three parallel groups, each made of position, type, value1 and value2
    /// with the suffix _1, _2 or _3, for thirteen integer reads in total. Every group is read
    /// unconditionally, so a record that uses fewer groups still passes all twelve group keys
    /// through ParseInt.
    /// </summary>
    private static void ParseStruct_SvBattleConditionData_Core(Dictionary<string, System.Object> dictionary, ref SvBattleConditionData target, ref StringBuilder stringBuilder)
    {
        ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
        // This is group 1; groups 2 and 3 below repeat the same four keys with another suffix.
        // Adding a group means adding four reads here and four matching fields on the type.
        ParseInt(dictionary, "position_1", ref target.position_1, ref stringBuilder);
        ParseInt(dictionary, "type_1", ref target.type_1, ref stringBuilder);
        ParseInt(dictionary, "value1_1", ref target.value1_1, ref stringBuilder);
        ParseInt(dictionary, "value2_1", ref target.value2_1, ref stringBuilder);
        ParseInt(dictionary, "position_2", ref target.position_2, ref stringBuilder);
        ParseInt(dictionary, "type_2", ref target.type_2, ref stringBuilder);
        ParseInt(dictionary, "value1_2", ref target.value1_2, ref stringBuilder);
        ParseInt(dictionary, "value2_2", ref target.value2_2, ref stringBuilder);
        ParseInt(dictionary, "position_3", ref target.position_3, ref stringBuilder);
        ParseInt(dictionary, "type_3", ref target.type_3, ref stringBuilder);
        ParseInt(dictionary, "value1_3", ref target.value1_3, ref stringBuilder);
        ParseInt(dictionary, "value2_3", ref target.value2_3, ref stringBuilder);
    }

    /// <summary>
    /// Single battle condition record. The same thirteen keys are read whichever wrapper is used.
    /// </summary>
    public static void ParseStruct_SvBattleConditionData(Dictionary<string, System.Object> dictionary, string stName, ref SvBattleConditionData target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            target = new SvBattleConditionData();
            Dictionary<string, System.Object> stDictionary = (Dictionary<string, System.Object>)dictionary[stName];
            ParseStruct_SvBattleConditionData_Core(stDictionary, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Flat array of battle condition records, one per dictionary in the list, in source order.
    /// </summary>
    public static void ParseStructArray_SvBattleConditionData(Dictionary<string, System.Object> dictionary, string stName, ref SvBattleConditionData[] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<System.Object> list = (List<System.Object>)dictionary[stName];
            target = new SvBattleConditionData[list.Count];
            int index = 0;
            foreach (System.Object x in list)
            {
                target[index] = new SvBattleConditionData();
                Dictionary<string, System.Object> xDictionary = (Dictionary<string, System.Object>)x;
                ParseStruct_SvBattleConditionData_Core(xDictionary, ref target[index], ref stringBuilder);
                ++index;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Jagged array of battle condition records. Each inner list becomes one row, and an empty
    /// inner list becomes an empty row.
    /// </summary>
    public static void ParseStructArrayArray_SvBattleConditionData(Dictionary<string, System.Object> dictionary, string stName, ref SvBattleConditionData[][] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<System.Object> list = (List<System.Object>)dictionary[stName];
            target = new SvBattleConditionData[list.Count][];
            int index = 0;
            foreach (List<System.Object> xList in list)
            {
                target[index] = new SvBattleConditionData[xList.Count];
                int xIndex = 0;
                foreach (System.Object x in xList)
                {
                    target[index][xIndex] = new SvBattleConditionData();
                    Dictionary<string, System.Object> xDictionary = (Dictionary<string, System.Object>)x;
                    ParseStruct_SvBattleConditionData_Core(xDictionary, ref target[index][xIndex], ref stringBuilder);
                    ++xIndex;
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
    /// Reads id, url and place_id. url is stored as whatever ParseString yields, with no format
    /// check here.
    /// </summary>
    private static void ParseStruct_SvHintData_Core(Dictionary<string, System.Object> dictionary, ref SvHintData target, ref StringBuilder stringBuilder)
    {
        ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
        ParseString(dictionary, "url", ref target.url, ref stringBuilder);
        ParseInt(dictionary, "place_id", ref target.place_id, ref stringBuilder);
    }

    /// <summary>
    /// Single hint record. A missing key is logged, and a value that is not a dictionary throws at
    /// the cast.
    /// </summary>
    public static void ParseStruct_SvHintData(Dictionary<string, System.Object> dictionary, string stName, ref SvHintData target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            target = new SvHintData();
            Dictionary<string, System.Object> stDictionary = (Dictionary<string, System.Object>)dictionary[stName];
            ParseStruct_SvHintData_Core(stDictionary, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Flat array of hint records in list order. Several hints may share a place_id, since no
    /// grouping is done.
    /// </summary>
    public static void ParseStructArray_SvHintData(Dictionary<string, System.Object> dictionary, string stName, ref SvHintData[] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<System.Object> list = (List<System.Object>)dictionary[stName];
            target = new SvHintData[list.Count];
            int index = 0;
            foreach (System.Object x in list)
            {
                target[index] = new SvHintData();
                Dictionary<string, System.Object> xDictionary = (Dictionary<string, System.Object>)x;
                ParseStruct_SvHintData_Core(xDictionary, ref target[index], ref stringBuilder);
                ++index;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Jagged array of hint records, one row per inner list.
    /// </summary>
    public static void ParseStructArrayArray_SvHintData(Dictionary<string, System.Object> dictionary, string stName, ref SvHintData[][] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<System.Object> list = (List<System.Object>)dictionary[stName];
            target = new SvHintData[list.Count][];
            int index = 0;
            foreach (List<System.Object> xList in list)
            {
                target[index] = new SvHintData[xList.Count];
                int xIndex = 0;
                foreach (System.Object x in xList)
                {
                    target[index][xIndex] = new SvHintData();
                    Dictionary<string, System.Object> xDictionary = (Dictionary<string, System.Object>)x;
                    ParseStruct_SvHintData_Core(xDictionary, ref target[index][xIndex], ref stringBuilder);
                    ++xIndex;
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
    /// Reads six strings in day and night pairs for island, ocean and hotspring, then term_start
    /// and term_end through ParseLong, so the term bounds are held as 64-bit values. Nothing here
    /// checks that term_start comes before term_end.
    /// </summary>
    private static void ParseStruct_SvAgitoModel_Core(Dictionary<string, System.Object> dictionary, ref SvAgitoModel target, ref StringBuilder stringBuilder)
    {
        ParseString(dictionary, "island_day", ref target.island_day, ref stringBuilder);
        ParseString(dictionary, "island_night", ref target.island_night, ref stringBuilder);
        ParseString(dictionary, "ocean_day", ref target.ocean_day, ref stringBuilder);
        ParseString(dictionary, "ocean_night", ref target.ocean_night, ref stringBuilder);
        ParseString(dictionary, "hotspring_day", ref target.hotspring_day, ref stringBuilder);
        ParseString(dictionary, "hotspring_night", ref target.hotspring_night, ref stringBuilder);
        ParseLong(dictionary, "term_start", ref target.term_start, ref stringBuilder);
        ParseLong(dictionary, "term_end", ref target.term_end, ref stringBuilder);
    }

    /// <summary>
    /// Single agito model. A missing key is logged, and otherwise all eight fields are read from
    /// the nested dictionary.
    /// </summary>
    public static void ParseStruct_SvAgitoModel(Dictionary<string, System.Object> dictionary, string stName, ref SvAgitoModel target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            target = new SvAgitoModel();
            Dictionary<string, System.Object> stDictionary = (Dictionary<string, System.Object>)dictionary[stName];
            ParseStruct_SvAgitoModel_Core(stDictionary, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Flat array of agito models, one per list element. Overlapping terms between elements are
    /// neither detected nor merged.
    /// </summary>
    public static void ParseStructArray_SvAgitoModel(Dictionary<string, System.Object> dictionary, string stName, ref SvAgitoModel[] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<System.Object> list = (List<System.Object>)dictionary[stName];
            target = new SvAgitoModel[list.Count];
            int index = 0;
            foreach (System.Object x in list)
            {
                target[index] = new SvAgitoModel();
                Dictionary<string, System.Object> xDictionary = (Dictionary<string, System.Object>)x;
                ParseStruct_SvAgitoModel_Core(xDictionary, ref target[index], ref stringBuilder);
                ++index;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Jagged array of agito models. Each inner list becomes one row of the length that list has.
    /// </summary>
    public static void ParseStructArrayArray_SvAgitoModel(Dictionary<string, System.Object> dictionary, string stName, ref SvAgitoModel[][] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<System.Object> list = (List<System.Object>)dictionary[stName];
            target = new SvAgitoModel[list.Count][];
            int index = 0;
            foreach (List<System.Object> xList in list)
            {
                target[index] = new SvAgitoModel[xList.Count];
                int xIndex = 0;
                foreach (System.Object x in xList)
                {
                    target[index][xIndex] = new SvAgitoModel();
                    Dictionary<string, System.Object> xDictionary = (Dictionary<string, System.Object>)x;
                    ParseStruct_SvAgitoModel_Core(xDictionary, ref target[index][xIndex], ref stringBuilder);
                    ++xIndex;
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
    /// Same thirteen-key layout as SvBattleConditionData_Core, read into a different type. The two
    /// readers are separate, so changing the keys in one does not change the other.
    /// </summary>
    private static void ParseStruct_SvBattleMissionData_Core(Dictionary<string, System.Object> dictionary, ref SvBattleMissionData target, ref StringBuilder stringBuilder)
    {
        ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
        ParseInt(dictionary, "position_1", ref target.position_1, ref stringBuilder);
        ParseInt(dictionary, "type_1", ref target.type_1, ref stringBuilder);
        ParseInt(dictionary, "value1_1", ref target.value1_1, ref stringBuilder);
        ParseInt(dictionary, "value2_1", ref target.value2_1, ref stringBuilder);
        ParseInt(dictionary, "position_2", ref target.position_2, ref stringBuilder);
        ParseInt(dictionary, "type_2", ref target.type_2, ref stringBuilder);
        ParseInt(dictionary, "value1_2", ref target.value1_2, ref stringBuilder);
        ParseInt(dictionary, "value2_2", ref target.value2_2, ref stringBuilder);
        ParseInt(dictionary, "position_3", ref target.position_3, ref stringBuilder);
        ParseInt(dictionary, "type_3", ref target.type_3, ref stringBuilder);
        ParseInt(dictionary, "value1_3", ref target.value1_3, ref stringBuilder);
        ParseInt(dictionary, "value2_3", ref target.value2_3, ref stringBuilder);
    }

    /// <summary>
    /// Single battle mission record, following the same missing-key and cast rules as the other
    /// single-record wrappers.
    /// </summary>
    public static void ParseStruct_SvBattleMissionData(Dictionary<string, System.Object> dictionary, string stName, ref SvBattleMissionData target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            target = new SvBattleMissionData();
            Dictionary<string, System.Object> stDictionary = (Dictionary<string, System.Object>)dictionary[stName];
            ParseStruct_SvBattleMissionData_Core(stDictionary, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Flat array of battle mission records in list order.
    /// </summary>
    public static void ParseStructArray_SvBattleMissionData(Dictionary<string, System.Object> dictionary, string stName, ref SvBattleMissionData[] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<System.Object> list = (List<System.Object>)dictionary[stName];
            target = new SvBattleMissionData[list.Count];
            int index = 0;
            foreach (System.Object x in list)
            {
                target[index] = new SvBattleMissionData();
                Dictionary<string, System.Object> xDictionary = (Dictionary<string, System.Object>)x;
                ParseStruct_SvBattleMissionData_Core(xDictionary, ref target[index], ref stringBuilder);
                ++index;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Jagged array of battle mission records. Each inner element must be a dictionary, or the cast
    /// throws.
    /// </summary>
    public static void ParseStructArrayArray_SvBattleMissionData(Dictionary<string, System.Object> dictionary, string stName, ref SvBattleMissionData[][] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<System.Object> list = (List<System.Object>)dictionary[stName];
            target = new SvBattleMissionData[list.Count][];
            int index = 0;
            foreach (List<System.Object> xList in list)
            {
                target[index] = new SvBattleMissionData[xList.Count];
                int xIndex = 0;
                foreach (System.Object x in xList)
                {
                    target[index][xIndex] = new SvBattleMissionData();
                    Dictionary<string, System.Object> xDictionary = (Dictionary<string, System.Object>)x;
                    ParseStruct_SvBattleMissionData_Core(xDictionary, ref target[index][xIndex], ref stringBuilder);
                    ++xIndex;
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
    /// start_tm and end_tm go through ParseLong and the other fields through ParseInt. day_of_week,
    /// release_type and release_value are stored as given, with no range check here.
    /// </summary>
    private static void ParseStruct_SvRaidEventData_Core(Dictionary<string, System.Object> dictionary, ref SvRaidEventData target, ref StringBuilder stringBuilder)
    {
        ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
        ParseLong(dictionary, "start_tm", ref target.start_tm, ref stringBuilder);
        ParseLong(dictionary, "end_tm", ref target.end_tm, ref stringBuilder);
        ParseInt(dictionary, "day_of_week", ref target.day_of_week, ref stringBuilder);
        ParseInt(dictionary, "release_type", ref target.release_type, ref stringBuilder);
        ParseInt(dictionary, "release_value", ref target.release_value, ref stringBuilder);
    }

    /// <summary>
    /// Single raid event record. A missing key is logged rather than thrown, and the target is not
    /// replaced.
    /// </summary>
    public static void ParseStruct_SvRaidEventData(Dictionary<string, System.Object> dictionary, string stName, ref SvRaidEventData target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            target = new SvRaidEventData();
            Dictionary<string, System.Object> stDictionary = (Dictionary<string, System.Object>)dictionary[stName];
            ParseStruct_SvRaidEventData_Core(stDictionary, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Flat array of raid events in list order. Events with overlapping start_tm to end_tm windows
    /// are kept as separate entries.
    /// </summary>
    public static void ParseStructArray_SvRaidEventData(Dictionary<string, System.Object> dictionary, string stName, ref SvRaidEventData[] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<System.Object> list = (List<System.Object>)dictionary[stName];
            target = new SvRaidEventData[list.Count];
            int index = 0;
            foreach (System.Object x in list)
            {
                target[index] = new SvRaidEventData();
                Dictionary<string, System.Object> xDictionary = (Dictionary<string, System.Object>)x;
                ParseStruct_SvRaidEventData_Core(xDictionary, ref target[index], ref stringBuilder);
                ++index;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Jagged array of raid events. Rows follow the outer list and columns follow each inner list.
    /// </summary>
    public static void ParseStructArrayArray_SvRaidEventData(Dictionary<string, System.Object> dictionary, string stName, ref SvRaidEventData[][] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<System.Object> list = (List<System.Object>)dictionary[stName];
            target = new SvRaidEventData[list.Count][];
            int index = 0;
            foreach (List<System.Object> xList in list)
            {
                target[index] = new SvRaidEventData[xList.Count];
                int xIndex = 0;
                foreach (System.Object x in xList)
                {
                    target[index][xIndex] = new SvRaidEventData();
                    Dictionary<string, System.Object> xDictionary = (Dictionary<string, System.Object>)x;
                    ParseStruct_SvRaidEventData_Core(xDictionary, ref target[index][xIndex], ref stringBuilder);
                    ++xIndex;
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
    /// Reads raid_id, enemy_id and area_id as integers and name and bg_model as strings, in that
    /// order.
    /// </summary>
    private static void ParseStruct_SvRaidEnemyData_Core(Dictionary<string, System.Object> dictionary, ref SvRaidEnemyData target, ref StringBuilder stringBuilder)
    {
        ParseInt(dictionary, "raid_id", ref target.raid_id, ref stringBuilder);
        ParseInt(dictionary, "enemy_id", ref target.enemy_id, ref stringBuilder);
        ParseString(dictionary, "name", ref target.name, ref stringBuilder);
        ParseInt(dictionary, "area_id", ref target.area_id, ref stringBuilder);
        ParseString(dictionary, "bg_model", ref target.bg_model, ref stringBuilder);
    }

    /// <summary>
    /// Single raid enemy record, filled from the dictionary found under stName.
    /// </summary>
    public static void ParseStruct_SvRaidEnemyData(Dictionary<string, System.Object> dictionary, string stName, ref SvRaidEnemyData target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            target = new SvRaidEnemyData();
            Dictionary<string, System.Object> stDictionary = (Dictionary<string, System.Object>)dictionary[stName];
            ParseStruct_SvRaidEnemyData_Core(stDictionary, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Flat array of raid enemy records in list order. raid_id is not used for grouping, so enemies
    /// of several raids can end up in one array.
    /// </summary>
    public static void ParseStructArray_SvRaidEnemyData(Dictionary<string, System.Object> dictionary, string stName, ref SvRaidEnemyData[] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<System.Object> list = (List<System.Object>)dictionary[stName];
            target = new SvRaidEnemyData[list.Count];
            int index = 0;
            foreach (System.Object x in list)
            {
                target[index] = new SvRaidEnemyData();
                Dictionary<string, System.Object> xDictionary = (Dictionary<string, System.Object>)x;
                ParseStruct_SvRaidEnemyData_Core(xDictionary, ref target[index], ref stringBuilder);
                ++index;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
}
