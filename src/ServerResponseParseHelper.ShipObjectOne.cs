/*
 * Converts decoded response data, held as string-keyed dictionaries and object lists, into
 * SvShipObjectOne values: one object, an array, or a jagged array of arrays. Each public method
 * finds the caller's key, casts its value, allocates the result and passes every inner dictionary
 * to the private core reader. A missing key is not thrown but recorded as a line in the
 * StringBuilder the caller shares.
 */
using System.Collections.Generic;
using System.Text;

partial class ServerResponseParseHelper
{
    /// <summary>
    /// Copies ten entries into target through the shared typed helpers, sending the two ids and
    /// both build times through ParseLong and the rest through ParseInt.
    /// </summary>
    private static void ParseStruct_SvShipObjectOne_Core(Dictionary<string, object> dictionary, ref SvShipObjectOne target, ref StringBuilder stringBuilder)
    {
        ParseLong(dictionary, "user_ship_id", ref target.user_ship_id, ref stringBuilder);
        ParseLong(dictionary, "user_ship_obj_id", ref target.user_ship_obj_id, ref stringBuilder);
        ParseInt(dictionary, "index", ref target.index, ref stringBuilder);
        ParseInt(dictionary, "level", ref target.level, ref stringBuilder);
        ParseInt(dictionary, "obj_id", ref target.obj_id, ref stringBuilder);
        ParseInt(dictionary, "hp", ref target.hp, ref stringBuilder);
        ParseInt(dictionary, "atk", ref target.atk, ref stringBuilder);
        ParseInt(dictionary, "is_building", ref target.is_building, ref stringBuilder);
        ParseLong(dictionary, "last_build_start_time", ref target.last_build_start_time, ref stringBuilder);
        ParseLong(dictionary, "last_build_end_time", ref target.last_build_end_time, ref stringBuilder);
    }

    public static void ParseStruct_SvShipObjectOne(Dictionary<string, object> dictionary, string stName, ref SvShipObjectOne target, ref System.Text.StringBuilder stringBuilder)
    {
        // If the key is absent, target is left as it was and only the key is logged.
        if (dictionary.ContainsKey(stName) == true)
        {
            target = new SvShipObjectOne();
            Dictionary<string, object> dictionaryTemp = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvShipObjectOne_Core(dictionaryTemp, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    public static void ParseStructArray_SvShipObjectOne(Dictionary<string, object> dictionary, string stName, ref SvShipObjectOne[] target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName) == true)
        {
            List<object> list = (List<object>)dictionary[stName];
            // An empty list yields a zero-length array rather than null; three items fill slots 0
            // to 2 in list order.
            target = new SvShipObjectOne[list.Count];

            int index = 0;
            foreach (object o in list)
            {
                target[index] = new SvShipObjectOne();
                Dictionary<string, object> dictionaryTemp = (Dictionary<string, object>)o;
                ParseStruct_SvShipObjectOne_Core(dictionaryTemp, ref target[index], ref stringBuilder);
                ++index;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    public static void ParseStructArrayArray_SvShipObjectOne(Dictionary<string, object> dictionary, string stName, ref SvShipObjectOne[][] target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName) == true)
        {
            List<object> list = (List<object>)dictionary[stName];
            target = new SvShipObjectOne[list.Count][];

            int index = 0;
            // Each row is sized on its own, so [[a, b], []] gives row 0 length 2 and row 1 length
            // 0; a row of another type throws InvalidCastException at this cast.
            foreach (List<object> listTemp in list)
            {
                target[index] = new SvShipObjectOne[listTemp.Count];
                int index2 = 0;
                foreach (Dictionary<string, object> dictionaryTemp in listTemp)
                {
                    target[index][index2] = new SvShipObjectOne();
                    ParseStruct_SvShipObjectOne_Core(dictionaryTemp, ref target[index][index2], ref stringBuilder);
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

}
