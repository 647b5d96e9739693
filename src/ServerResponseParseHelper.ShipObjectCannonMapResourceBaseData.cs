/*
 * Turns server responses that have already been decoded into nested Dictionary<string, object> and
 * List<object> trees into typed landmark, ship object, cannon, map, hub, response code and
 * resource records. Each record type gets a private Core routine that copies its known keys into a
 * target through the shared ParseInt, ParseFloat and ParseString helpers. Public wrappers look up
 * a named key in the parent dictionary, build the target (one object, an array, a jagged array or,
 * for ship objects and cannons, a Dictionary keyed by id) and run Core on each element. The ship
 * object and cannon Core routines call the level array parsers for their "level" key, so one call
 * parses the whole nested tree. A single StringBuilder is passed by ref through every call and
 * collects "convert error" lines, because nothing is returned and nothing is thrown for a missing
 * key.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// APIのレスポンスパースを補助するクラスです
public partial class ServerResponseParseHelper
{
    /// <summary>
    /// Copies level_id, gold, time and additional as ints and coefficient as a float from the
    /// record's own dictionary into target. It does not check that the keys exist; each key goes to
    /// the shared field parsers with the same stringBuilder, so any messages they add land in the
    /// same log as the wrapper's messages. Callers must pass the inner dictionary for one record,
    /// not the parent that holds it.
    /// </summary>
    private static void ParseStruct_SvLandmarkLevelData_Core(Dictionary<string, object> dictionary, ref SvLandmarkLevelData target, ref System.Text.StringBuilder stringBuilder)
    {
        ParseInt(dictionary, "level_id", ref target.level_id, ref stringBuilder);
        ParseInt(dictionary, "gold", ref target.gold, ref stringBuilder);
        ParseInt(dictionary, "time", ref target.time, ref stringBuilder);
        ParseFloat(dictionary, "coefficient", ref target.coefficient, ref stringBuilder);
        ParseInt(dictionary, "additional", ref target.additional, ref stringBuilder);
    }
    /// <summary>
    /// Parses one record stored under stName. On success target is replaced and filled; on a
    /// missing key target keeps its value and one error line is logged.
    /// </summary>
    public static void ParseStruct_SvLandmarkLevelData(Dictionary<string, object> dictionary, string stName, ref SvLandmarkLevelData target, ref System.Text.StringBuilder stringBuilder)
    {
        // ContainsKey is checked first so that an absent key gives a logged message instead of the
        // KeyNotFoundException the indexer would throw.
        if (dictionary.ContainsKey(stName))
        {
            // Core fills a freshly constructed instance, not the value the caller passed in.
            target = new SvLandmarkLevelData();

            // The value must be a decoded JSON object. If it is a list or a scalar, this cast
            // throws InvalidCastException, and the exception reaches the caller because nothing
            // here catches it.
            Dictionary<string, object> innerDictionary = (Dictionary<string, object>)dictionary[stName];

            ParseStruct_SvLandmarkLevelData_Core(innerDictionary, ref target, ref stringBuilder);
        }
        else
        {
            // The error line holds only the key name, for example "convert error landmark" for
            // stName "landmark". The method still returns normally, so callers learn of the
            // failure only by reading the builder.
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Parses a JSON array of records under stName into a new array, one element per list entry, in
    /// list order.
    /// </summary>
    public static void ParseStructArray_SvLandmarkLevelData(Dictionary<string, object> dictionary, string stName, ref SvLandmarkLevelData[] target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            // The array must arrive as List<object>. Any other collection type fails this cast
            // with InvalidCastException.
            List<System.Object> list = (List<System.Object>)dictionary[stName];
            // The array length is exactly list.Count, so an empty JSON array gives a zero-length
            // array, not null.
            target = new SvLandmarkLevelData[list.Count];

            int index = 0;
            foreach (System.Object obj in list)
            {
                // Each slot gets a new instance before it is passed by ref, so Core never writes
                // into a slot that was left unset.
                target[index] = new SvLandmarkLevelData();

                Dictionary<string, object> innerDictionary = (Dictionary<string, object>)obj;

                // The array element itself is passed by ref, so Core writes straight into
                // target[index] with no copy back.
                ParseStruct_SvLandmarkLevelData_Core(innerDictionary, ref target[index], ref stringBuilder);

                // index moves in step with the foreach, so element k of the list always lands in
                // slot k.
                index++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Parses a list of lists into a jagged array. Each inner list becomes its own row, and rows
    /// may differ in length.
    /// </summary>
    public static void ParseStructArrayArray_SvLandmarkLevelData(Dictionary<string, object> dictionary, string stName, ref SvLandmarkLevelData[][] target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            // The outer value must be a List<object> whose entries are themselves List<object>.
            List<System.Object> list1 = (List<System.Object>)dictionary[stName];
            // Only the outer dimension is allocated here. Each row is allocated inside the loop
            // once its own length is known.
            target = new SvLandmarkLevelData[list1.Count][];

            int index1 = 0;
            // The foreach variable's type makes C# cast each entry to List<System.Object>. An
            // entry that is an object or a scalar throws InvalidCastException partway through,
            // leaving target only partly filled.
            foreach (List<System.Object> list2 in list1)
            {
                // Row length follows the inner list. For [[a,b,c],[d]], target.Length is 2,
                // target[0].Length is 3 and target[1].Length is 1. An empty inner list gives an
                // empty row.
                target[index1] = new SvLandmarkLevelData[list2.Count];

                int index2 = 0;
                foreach (System.Object obj in list2)
                {
                    target[index1][index2] = new SvLandmarkLevelData();

                    Dictionary<string, object> innerDictionary = (Dictionary<string, object>)obj;

                    // Passing target[index1][index2] by ref lets Core fill the jagged slot in
                    // place.
                    ParseStruct_SvLandmarkLevelData_Core(innerDictionary, ref target[index1][index2], ref stringBuilder);

                    index2++;
                }

                // index1 moves only after a whole row is done, and index2 starts again at zero for
                // each row.
                index1++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Copies id, obj_name and has_effect, then parses the nested "level" array. Because the nested
    /// parser appends to the same builder, an error inside a level entry is logged alongside errors
    /// for this record.
    /// </summary>
    private static void ParseStruct_SvShipObjectData_Core(Dictionary<string, object> dictionary, ref SvShipObjectData target, ref System.Text.StringBuilder stringBuilder)
    {
        ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
        ParseString(dictionary, "obj_name", ref target.obj_name, ref stringBuilder);
        ParseInt(dictionary, "has_effect", ref target.has_effect, ref stringBuilder);
        // If "level" is absent, the nested parser logs "convert error level" and target.level
        // keeps whatever the new SvShipObjectData held. A non-list value under "level" throws
        // instead.
        ParseStructArray_SvShipObjectLevelData(dictionary, "level", ref target.level, ref stringBuilder);
    }
    /// <summary>
    /// Parses one ship object under stName. The flow matches the other single-record wrappers:
    /// check, construct, cast and fill, or log.
    /// </summary>
    public static void ParseStruct_SvShipObjectData(Dictionary<string, object> dictionary, string stName, ref SvShipObjectData target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            target = new SvShipObjectData();

            Dictionary<string, object> innerDictionary = (Dictionary<string, object>)dictionary[stName];

            // Core reaches into the nested level list from here, so the whole subtree is parsed by
            // this one call.
            ParseStruct_SvShipObjectData_Core(innerDictionary, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Array form for ship object records. Each element's nested level array is parsed as the
    /// element is filled.
    /// </summary>
    public static void ParseStructArray_SvShipObjectData(Dictionary<string, object> dictionary, string stName, ref SvShipObjectData[] target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<System.Object> list = (List<System.Object>)dictionary[stName];
            // One slot per list entry; an empty list gives a zero-length array.
            target = new SvShipObjectData[list.Count];

            int index = 0;
            foreach (System.Object obj in list)
            {
                target[index] = new SvShipObjectData();

                Dictionary<string, object> innerDictionary = (Dictionary<string, object>)obj;

                // Each element's Core run also appends any nested level errors to the shared
                // builder.
                ParseStruct_SvShipObjectData_Core(innerDictionary, ref target[index], ref stringBuilder);

                index++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Jagged array form for ship object records, built row by row like the landmark version.
    /// </summary>
    public static void ParseStructArrayArray_SvShipObjectData(Dictionary<string, object> dictionary, string stName, ref SvShipObjectData[][] target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<System.Object> list1 = (List<System.Object>)dictionary[stName];
            target = new SvShipObjectData[list1.Count][];

            int index1 = 0;
            // Entries of the outer list must be lists; an object entry throws InvalidCastException
            // here.
            foreach (List<System.Object> list2 in list1)
            {
                // Each row gets its own length from its inner list.
                target[index1] = new SvShipObjectData[list2.Count];

                int index2 = 0;
                foreach (System.Object obj in list2)
                {
                    target[index1][index2] = new SvShipObjectData();

                    Dictionary<string, object> innerDictionary = (Dictionary<string, object>)obj;

                    ParseStruct_SvShipObjectData_Core(innerDictionary, ref target[index1][index2], ref stringBuilder);

                    index2++;
                }

                index1++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Builds a lookup from id to ship object instead of an array, so callers can index by the id
    /// field read from each record.
    /// </summary>
    public static void ParseStructDictionary_SvShipObjectData(Dictionary<string, object> dictionary, string stName, ref Dictionary<int, SvShipObjectData> target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            // The JSON must still be an array of objects. The map's keys come from inside each
            // record, not from JSON object keys.
            List<System.Object> list = (List<System.Object>)dictionary[stName];
            // A new dictionary is always created when the key exists, so an empty list gives an
            // empty map, not null.
            target = new Dictionary<int, SvShipObjectData>();

            int index = 0;
            foreach (System.Object obj in list)
            {
                // Each record is parsed into a local first, because its key (element.id) is known
                // only after Core has run.
                SvShipObjectData element = new SvShipObjectData();

                Dictionary<string, object> innerDictionary = (Dictionary<string, object>)obj;

                // If the record has no "id" key, element.id keeps the value the new instance
                // started with, and that value is used as the key below.
                ParseStruct_SvShipObjectData_Core(innerDictionary, ref element, ref stringBuilder);

                // The indexer overwrites rather than throwing on a repeated key. For entries with
                // ids 5, 7, 5, the map ends with two keys, and key 5 holds the third entry.
                target[element.id] = element;

                index++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Copies eight values: level_id, gold, time, hp, atk and add_ammo as ints, and pasivCoeff and
    /// spportCoeff as floats. The key strings must match the server's JSON exactly as written here,
    /// or the values are not read.
    /// </summary>
    private static void ParseStruct_SvShipObjectLevelData_Core(Dictionary<string, object> dictionary, ref SvShipObjectLevelData target, ref System.Text.StringBuilder stringBuilder)
    {
        ParseInt(dictionary, "level_id", ref target.level_id, ref stringBuilder);
        ParseInt(dictionary, "gold", ref target.gold, ref stringBuilder);
        ParseInt(dictionary, "time", ref target.time, ref stringBuilder);
        ParseInt(dictionary, "hp", ref target.hp, ref stringBuilder);
        ParseInt(dictionary, "atk", ref target.atk, ref stringBuilder);
        ParseInt(dictionary, "add_ammo", ref target.add_ammo, ref stringBuilder);
        ParseFloat(dictionary, "pasivCoeff", ref target.pasivCoeff, ref stringBuilder);
        ParseFloat(dictionary, "spportCoeff", ref target.spportCoeff, ref stringBuilder);
    }
    /// <summary>
    /// Parses one ship object level record under stName. A missing key is logged and target is left
    /// unchanged.
    /// </summary>
    public static void ParseStruct_SvShipObjectLevelData(Dictionary<string, object> dictionary, string stName, ref SvShipObjectLevelData target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            // A new instance is filled rather than the caller's value.
            target = new SvShipObjectLevelData();

            Dictionary<string, object> innerDictionary = (Dictionary<string, object>)dictionary[stName];

            ParseStruct_SvShipObjectLevelData_Core(innerDictionary, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Array form. ParseStruct_SvShipObjectData_Core uses it for each ship object's "level" key.
    /// </summary>
    public static void ParseStructArray_SvShipObjectLevelData(Dictionary<string, object> dictionary, string stName, ref SvShipObjectLevelData[] target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<System.Object> list = (List<System.Object>)dictionary[stName];
            // Array length equals the JSON array length; entry order is kept.
            target = new SvShipObjectLevelData[list.Count];

            int index = 0;
            foreach (System.Object obj in list)
            {
                target[index] = new SvShipObjectLevelData();

                Dictionary<string, object> innerDictionary = (Dictionary<string, object>)obj;

                // Each level record is written in place through the ref array element.
                ParseStruct_SvShipObjectLevelData_Core(innerDictionary, ref target[index], ref stringBuilder);

                index++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Jagged array form for level records. Inner lists may have different lengths.
    /// </summary>
    public static void ParseStructArrayArray_SvShipObjectLevelData(Dictionary<string, object> dictionary, string stName, ref SvShipObjectLevelData[][] target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<System.Object> list1 = (List<System.Object>)dictionary[stName];
            target = new SvShipObjectLevelData[list1.Count][];

            int index1 = 0;
            // Each outer entry is cast to List<System.Object>; a non-list entry throws
            // InvalidCastException.
            foreach (List<System.Object> list2 in list1)
            {
                // For [[l1,l2],[]], target[0] has two elements and target[1] is empty.
                target[index1] = new SvShipObjectLevelData[list2.Count];

                int index2 = 0;
                foreach (System.Object obj in list2)
                {
                    target[index1][index2] = new SvShipObjectLevelData();

                    Dictionary<string, object> innerDictionary = (Dictionary<string, object>)obj;

                    ParseStruct_SvShipObjectLevelData_Core(innerDictionary, ref target[index1][index2], ref stringBuilder);

                    index2++;
                }

                index1++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Copies id and cannon_name, then parses the nested "level" array of cannon level records with
    /// the same builder.
    /// </summary>
    private static void ParseStruct_SvShipCannonData_Core(Dictionary<string, object> dictionary, ref SvShipCannonData target, ref System.Text.StringBuilder stringBuilder)
    {
        ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
        ParseString(dictionary, "cannon_name", ref target.cannon_name, ref stringBuilder);
        // A missing "level" logs "convert error level" and leaves target.level as the new
        // SvShipCannonData had it.
        ParseStructArray_SvShipCannonLevelData(dictionary, "level", ref target.level, ref stringBuilder);
    }
    /// <summary>
    /// Parses one cannon record, including its level list, under stName.
    /// </summary>
    public static void ParseStruct_SvShipCannonData(Dictionary<string, object> dictionary, string stName, ref SvShipCannonData target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            target = new SvShipCannonData();

            Dictionary<string, object> innerDictionary = (Dictionary<string, object>)dictionary[stName];

            // The nested level list is parsed inside this call through Core.
            ParseStruct_SvShipCannonData_Core(innerDictionary, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Array form for cannon records, one element per JSON entry, in order.
    /// </summary>
    public static void ParseStructArray_SvShipCannonData(Dictionary<string, object> dictionary, string stName, ref SvShipCannonData[] target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<System.Object> list = (List<System.Object>)dictionary[stName];
            // Zero entries give a zero-length array.
            target = new SvShipCannonData[list.Count];

            int index = 0;
            foreach (System.Object obj in list)
            {
                target[index] = new SvShipCannonData();

                Dictionary<string, object> innerDictionary = (Dictionary<string, object>)obj;

                // Each cannon's level list is parsed while its slot is filled.
                ParseStruct_SvShipCannonData_Core(innerDictionary, ref target[index], ref stringBuilder);

                index++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Jagged form for cannon records.
    /// </summary>
    public static void ParseStructArrayArray_SvShipCannonData(Dictionary<string, object> dictionary, string stName, ref SvShipCannonData[][] target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<System.Object> list1 = (List<System.Object>)dictionary[stName];
            target = new SvShipCannonData[list1.Count][];

            int index1 = 0;
            // Each outer entry must be a List<object>, or the foreach cast throws.
            foreach (List<System.Object> list2 in list1)
            {
                // Each row is sized from its own inner list.
                target[index1] = new SvShipCannonData[list2.Count];

                int index2 = 0;
                foreach (System.Object obj in list2)
                {
                    target[index1][index2] = new SvShipCannonData();

                    Dictionary<string, object> innerDictionary = (Dictionary<string, object>)obj;

                    ParseStruct_SvShipCannonData_Core(innerDictionary, ref target[index1][index2], ref stringBuilder);

                    index2++;
                }

                index1++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Builds an id-to-cannon map. As with ship objects, the key is the id field read from each
    /// record.
    /// </summary>
    public static void ParseStructDictionary_SvShipCannonData(Dictionary<string, object> dictionary, string stName, ref Dictionary<int, SvShipCannonData> target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<System.Object> list = (List<System.Object>)dictionary[stName];
            // The map is always new when stName exists, so entries from an earlier call are never
            // merged in.
            target = new Dictionary<int, SvShipCannonData>();

            int index = 0;
            foreach (System.Object obj in list)
            {
                // Parsed into a local because the map key is only known after parsing.
                SvShipCannonData element = new SvShipCannonData();

                Dictionary<string, object> innerDictionary = (Dictionary<string, object>)obj;

                ParseStruct_SvShipCannonData_Core(innerDictionary, ref element, ref stringBuilder);

                // A repeated id overwrites the earlier entry, so the last record with a given id
                // wins.
                target[element.id] = element;

                index++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Copies ten values. level_id, atk, ammo_init and attack_frame are ints; reload_sec and the
    /// four search_range values and random_range are floats. Which parser is used decides how each
    /// JSON value is converted, so a field's type here must match its declaration in
    /// SvShipCannonLevelData.
    /// </summary>
    private static void ParseStruct_SvShipCannonLevelData_Core(Dictionary<string, object> dictionary, ref SvShipCannonLevelData target, ref System.Text.StringBuilder stringBuilder)
    {
        ParseInt(dictionary, "level_id", ref target.level_id, ref stringBuilder);
        ParseInt(dictionary, "atk", ref target.atk, ref stringBuilder);
        ParseInt(dictionary, "ammo_init", ref target.ammo_init, ref stringBuilder);
        ParseFloat(dictionary, "reload_sec", ref target.reload_sec, ref stringBuilder);
        ParseFloat(dictionary, "search_range_out", ref target.search_range_out, ref stringBuilder);
        ParseFloat(dictionary, "search_range_in", ref target.search_range_in, ref stringBuilder);
        ParseFloat(dictionary, "search_range_height", ref target.search_range_height, ref stringBuilder);
        ParseFloat(dictionary, "search_range_low", ref target.search_range_low, ref stringBuilder);
        ParseFloat(dictionary, "random_range", ref target.random_range, ref stringBuilder);
        ParseInt(dictionary, "attack_frame", ref target.attack_frame, ref stringBuilder);
    }
    /// <summary>
    /// Parses one cannon level record under stName, or logs the missing key.
    /// </summary>
    public static void ParseStruct_SvShipCannonLevelData(Dictionary<string, object> dictionary, string stName, ref SvShipCannonLevelData target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            target = new SvShipCannonLevelData();

            Dictionary<string, object> innerDictionary = (Dictionary<string, object>)dictionary[stName];

            // Core fills the new instance in place.
            ParseStruct_SvShipCannonLevelData_Core(innerDictionary, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Array form. ParseStruct_SvShipCannonData_Core uses it for each cannon's "level" key.
    /// </summary>
    public static void ParseStructArray_SvShipCannonLevelData(Dictionary<string, object> dictionary, string stName, ref SvShipCannonLevelData[] target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<System.Object> list = (List<System.Object>)dictionary[stName];
            // One slot per JSON entry; empty gives zero length.
            target = new SvShipCannonLevelData[list.Count];

            int index = 0;
            foreach (System.Object obj in list)
            {
                target[index] = new SvShipCannonLevelData();

                Dictionary<string, object> innerDictionary = (Dictionary<string, object>)obj;

                // Filled through a ref to the array slot.
                ParseStruct_SvShipCannonLevelData_Core(innerDictionary, ref target[index], ref stringBuilder);

                index++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Jagged form for cannon level records.
    /// </summary>
    public static void ParseStructArrayArray_SvShipCannonLevelData(Dictionary<string, object> dictionary, string stName, ref SvShipCannonLevelData[][] target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<System.Object> list1 = (List<System.Object>)dictionary[stName];
            target = new SvShipCannonLevelData[list1.Count][];

            int index1 = 0;
            // A non-list outer entry throws InvalidCastException from the foreach cast.
            foreach (List<System.Object> list2 in list1)
            {
                // Row length comes from each inner list.
                target[index1] = new SvShipCannonLevelData[list2.Count];

                int index2 = 0;
                foreach (System.Object obj in list2)
                {
                    target[index1][index2] = new SvShipCannonLevelData();

                    Dictionary<string, object> innerDictionary = (Dictionary<string, object>)obj;

                    ParseStruct_SvShipCannonLevelData_Core(innerDictionary, ref target[index1][index2], ref stringBuilder);

                    index2++;
                }

                index1++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Copies fourteen values: area_id, series_id, is_enable, is_hard_mode and base_area as ints,
    /// and the nine ratio keys as floats. is_enable and is_hard_mode are read as ints, not bools,
    /// so callers compare them to numbers.
    /// </summary>
    private static void ParseStruct_SvMapData_Core(Dictionary<string, object> dictionary, ref SvMapData target, ref System.Text.StringBuilder stringBuilder)
    {
        ParseInt(dictionary, "area_id", ref target.area_id, ref stringBuilder);
        ParseInt(dictionary, "series_id", ref target.series_id, ref stringBuilder);
        ParseInt(dictionary, "is_enable", ref target.is_enable, ref stringBuilder);
        ParseInt(dictionary, "is_hard_mode", ref target.is_hard_mode, ref stringBuilder);
        ParseInt(dictionary, "base_area", ref target.base_area, ref stringBuilder);
        ParseFloat(dictionary, "ship_hp_ratio", ref target.ship_hp_ratio, ref stringBuilder);
        ParseFloat(dictionary, "ship_atk_ratio", ref target.ship_atk_ratio, ref stringBuilder);
        ParseFloat(dictionary, "hero_hp_ratio", ref target.hero_hp_ratio, ref stringBuilder);
        ParseFloat(dictionary, "hero_atk_ratio", ref target.hero_atk_ratio, ref stringBuilder);
        ParseFloat(dictionary, "hero_cannon_skill_ratio", ref target.hero_cannon_skill_ratio, ref stringBuilder);
        ParseFloat(dictionary, "hero_cannon_interval_ratio", ref target.hero_cannon_interval_ratio, ref stringBuilder);
        ParseFloat(dictionary, "exp_ratio", ref target.exp_ratio, ref stringBuilder);
        ParseFloat(dictionary, "reward_ratio", ref target.reward_ratio, ref stringBuilder);
        ParseFloat(dictionary, "power_ratio", ref target.power_ratio, ref stringBuilder);
    }
    /// <summary>
    /// Parses one map record under stName, or logs a missing key.
    /// </summary>
    public static void ParseStruct_SvMapData(Dictionary<string, object> dictionary, string stName, ref SvMapData target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            target = new SvMapData();

            Dictionary<string, object> innerDictionary = (Dictionary<string, object>)dictionary[stName];

            // Core writes every map field into the fresh instance.
            ParseStruct_SvMapData_Core(innerDictionary, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Array form for map records, in JSON order.
    /// </summary>
    public static void ParseStructArray_SvMapData(Dictionary<string, object> dictionary, string stName, ref SvMapData[] target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<System.Object> list = (List<System.Object>)dictionary[stName];
            // Zero entries give a zero-length array, not null.
            target = new SvMapData[list.Count];

            int index = 0;
            foreach (System.Object obj in list)
            {
                target[index] = new SvMapData();

                Dictionary<string, object> innerDictionary = (Dictionary<string, object>)obj;

                // Filled in place through the ref element.
                ParseStruct_SvMapData_Core(innerDictionary, ref target[index], ref stringBuilder);

                index++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Jagged form for map records.
    /// </summary>
    public static void ParseStructArrayArray_SvMapData(Dictionary<string, object> dictionary, string stName, ref SvMapData[][] target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<System.Object> list1 = (List<System.Object>)dictionary[stName];
            target = new SvMapData[list1.Count][];

            int index1 = 0;
            // Outer entries must be lists; other values throw on the foreach cast.
            foreach (List<System.Object> list2 in list1)
            {
                // Each row gets its own length.
                target[index1] = new SvMapData[list2.Count];

                int index2 = 0;
                foreach (System.Object obj in list2)
                {
                    target[index1][index2] = new SvMapData();

                    Dictionary<string, object> innerDictionary = (Dictionary<string, object>)obj;

                    ParseStruct_SvMapData_Core(innerDictionary, ref target[index1][index2], ref stringBuilder);

                    index2++;
                }

                index1++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Copies area_id, hub_id, type, product_gold and product_food as ints, and title_text as a
    /// string.
    /// </summary>
    private static void ParseStruct_SvMapHubData_Core(Dictionary<string, object> dictionary, ref SvMapHubData target, ref System.Text.StringBuilder stringBuilder)
    {
        ParseInt(dictionary, "area_id", ref target.area_id, ref stringBuilder);
        ParseInt(dictionary, "hub_id", ref target.hub_id, ref stringBuilder);
        ParseInt(dictionary, "type", ref target.type, ref stringBuilder);
        ParseString(dictionary, "title_text", ref target.title_text, ref stringBuilder);
        ParseInt(dictionary, "product_gold", ref target.product_gold, ref stringBuilder);
        ParseInt(dictionary, "product_food", ref target.product_food, ref stringBuilder);
    }
    /// <summary>
    /// Parses one hub record under stName, or logs a missing key.
    /// </summary>
    public static void ParseStruct_SvMapHubData(Dictionary<string, object> dictionary, string stName, ref SvMapHubData target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            target = new SvMapHubData();

            Dictionary<string, object> innerDictionary = (Dictionary<string, object>)dictionary[stName];

            // The fresh instance is filled by Core.
            ParseStruct_SvMapHubData_Core(innerDictionary, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Array form for hub records.
    /// </summary>
    public static void ParseStructArray_SvMapHubData(Dictionary<string, object> dictionary, string stName, ref SvMapHubData[] target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<System.Object> list = (List<System.Object>)dictionary[stName];
            // Length equals the JSON list count.
            target = new SvMapHubData[list.Count];

            int index = 0;
            foreach (System.Object obj in list)
            {
                target[index] = new SvMapHubData();

                Dictionary<string, object> innerDictionary = (Dictionary<string, object>)obj;

                // Filled through a ref to the slot.
                ParseStruct_SvMapHubData_Core(innerDictionary, ref target[index], ref stringBuilder);

                index++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Jagged form for hub records.
    /// </summary>
    public static void ParseStructArrayArray_SvMapHubData(Dictionary<string, object> dictionary, string stName, ref SvMapHubData[][] target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<System.Object> list1 = (List<System.Object>)dictionary[stName];
            target = new SvMapHubData[list1.Count][];

            int index1 = 0;
            // A non-list outer entry throws InvalidCastException.
            foreach (List<System.Object> list2 in list1)
            {
                // Rows are sized independently.
                target[index1] = new SvMapHubData[list2.Count];

                int index2 = 0;
                foreach (System.Object obj in list2)
                {
                    target[index1][index2] = new SvMapHubData();

                    Dictionary<string, object> innerDictionary = (Dictionary<string, object>)obj;

                    ParseStruct_SvMapHubData_Core(innerDictionary, ref target[index1][index2], ref stringBuilder);

                    index2++;
                }

                index1++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Copies two ints, res and state.
    /// </summary>
    private static void ParseStruct_SvResCodeData_Core(Dictionary<string, object> dictionary, ref SvResCodeData target, ref System.Text.StringBuilder stringBuilder)
    {
        ParseInt(dictionary, "res", ref target.res, ref stringBuilder);
        ParseInt(dictionary, "state", ref target.state, ref stringBuilder);
    }
    /// <summary>
    /// Parses one res/state pair under stName, or logs a missing key.
    /// </summary>
    public static void ParseStruct_SvResCodeData(Dictionary<string, object> dictionary, string stName, ref SvResCodeData target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            target = new SvResCodeData();

            Dictionary<string, object> innerDictionary = (Dictionary<string, object>)dictionary[stName];

            // Core fills the new instance.
            ParseStruct_SvResCodeData_Core(innerDictionary, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Array form for res/state records.
    /// </summary>
    public static void ParseStructArray_SvResCodeData(Dictionary<string, object> dictionary, string stName, ref SvResCodeData[] target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<System.Object> list = (List<System.Object>)dictionary[stName];
            // One slot per entry.
            target = new SvResCodeData[list.Count];

            int index = 0;
            foreach (System.Object obj in list)
            {
                target[index] = new SvResCodeData();

                Dictionary<string, object> innerDictionary = (Dictionary<string, object>)obj;

                // Filled in place through the ref element.
                ParseStruct_SvResCodeData_Core(innerDictionary, ref target[index], ref stringBuilder);

                index++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Jagged form for res/state records.
    /// </summary>
    public static void ParseStructArrayArray_SvResCodeData(Dictionary<string, object> dictionary, string stName, ref SvResCodeData[][] target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<System.Object> list1 = (List<System.Object>)dictionary[stName];
            target = new SvResCodeData[list1.Count][];

            int index1 = 0;
            // Outer entries must be lists.
            foreach (List<System.Object> list2 in list1)
            {
                // Each row is sized from its inner list.
                target[index1] = new SvResCodeData[list2.Count];

                int index2 = 0;
                foreach (System.Object obj in list2)
                {
                    target[index1][index2] = new SvResCodeData();

                    Dictionary<string, object> innerDictionary = (Dictionary<string, object>)obj;

                    ParseStruct_SvResCodeData_Core(innerDictionary, ref target[index1][index2], ref stringBuilder);

                    index2++;
                }

                index1++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Copies id and rate as ints and name as a string.
    /// </summary>
    private static void ParseStruct_SvResourceExchangeData_Core(Dictionary<string, object> dictionary, ref SvResourceExchangeData target, ref System.Text.StringBuilder stringBuilder)
    {
        ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
        ParseString(dictionary, "name", ref target.name, ref stringBuilder);
        ParseInt(dictionary, "rate", ref target.rate, ref stringBuilder);
    }
    /// <summary>
    /// Parses one exchange record under stName, or logs a missing key.
    /// </summary>
    public static void ParseStruct_SvResourceExchangeData(Dictionary<string, object> dictionary, string stName, ref SvResourceExchangeData target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            target = new SvResourceExchangeData();

            Dictionary<string, object> innerDictionary = (Dictionary<string, object>)dictionary[stName];

            // The fresh instance is filled by Core.
            ParseStruct_SvResourceExchangeData_Core(innerDictionary, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Array form for exchange records.
    /// </summary>
    public static void ParseStructArray_SvResourceExchangeData(Dictionary<string, object> dictionary, string stName, ref SvResourceExchangeData[] target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<System.Object> list = (List<System.Object>)dictionary[stName];
            // Zero entries give a zero-length array.
            target = new SvResourceExchangeData[list.Count];

            int index = 0;
            foreach (System.Object obj in list)
            {
                target[index] = new SvResourceExchangeData();

                Dictionary<string, object> innerDictionary = (Dictionary<string, object>)obj;

                // Filled through the ref slot.
                ParseStruct_SvResourceExchangeData_Core(innerDictionary, ref target[index], ref stringBuilder);

                index++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Jagged form for exchange records.
    /// </summary>
    public static void ParseStructArrayArray_SvResourceExchangeData(Dictionary<string, object> dictionary, string stName, ref SvResourceExchangeData[][] target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<System.Object> list1 = (List<System.Object>)dictionary[stName];
            target = new SvResourceExchangeData[list1.Count][];

            int index1 = 0;
            // A non-list outer entry throws on the cast.
            foreach (List<System.Object> list2 in list1)
            {
                // Row length follows each inner list.
                target[index1] = new SvResourceExchangeData[list2.Count];

                int index2 = 0;
                foreach (System.Object obj in list2)
                {
                    target[index1][index2] = new SvResourceExchangeData();

                    Dictionary<string, object> innerDictionary = (Dictionary<string, object>)obj;

                    ParseStruct_SvResourceExchangeData_Core(innerDictionary, ref target[index1][index2], ref stringBuilder);

                    index2++;
                }

                index1++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Copies two ints, resource and cp.
    /// </summary>
    private static void ParseStruct_SvResourceCpRateData_Core(Dictionary<string, object> dictionary, ref SvResourceCpRateData target, ref System.Text.StringBuilder stringBuilder)
    {
        ParseInt(dictionary, "resource", ref target.resource, ref stringBuilder);
        ParseInt(dictionary, "cp", ref target.cp, ref stringBuilder);
    }
    /// <summary>
    /// Only the single-record wrapper exists for this type, so callers cannot parse a list of these
    /// records through this class.
    /// </summary>
    public static void ParseStruct_SvResourceCpRateData(Dictionary<string, object> dictionary, string stName, ref SvResourceCpRateData target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            target = new SvResourceCpRateData();

            Dictionary<string, object> innerDictionary = (Dictionary<string, object>)dictionary[stName];

            // Core fills the new instance; a wrong value type throws on the cast above.
            ParseStruct_SvResourceCpRateData_Core(innerDictionary, ref target, ref stringBuilder);
        }
        else
        {
            // A missing key is logged like every other wrapper, and target is left unchanged.
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
}
