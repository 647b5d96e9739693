/*
 * Converts decoded server data, held as nested Dictionary<string, object> and List<object> trees,
 * into typed conquest battle records. For each record type, a private _Core method reads named
 * keys into the fields of an instance it is given. Public wrappers find a key in a parent
 * dictionary and pass its value to _Core as one object, a flat array, a jagged array of arrays or,
 * for used hero info, a dictionary keyed by id. A nested record is filled by calling another
 * type's wrapper from inside a _Core method, so one top-level call walks the whole tree. The same
 * StringBuilder is passed by ref through every call, and a wrapper whose key is absent appends a
 * "convert error" line naming that key and leaves its target untouched, so the builder shows which
 * keys were not found.
 */
using System.Collections.Generic;

public partial class ServerResponseParseHelper {
    /// <summary>
    /// Reads a list of lists under stName and builds a jagged array whose inner lengths follow each
    /// inner list. For example, a value of [[{..},{..}],[{..}]] gives target[0] a length of 2 and
    /// target[1] a length of 1, and each element is created fresh and then filled by the
    /// ConquestMapHubDefenseDeckData _Core parser. An empty outer or inner list gives a zero-length
    /// array and adds no report line; only an absent key is reported.
    /// </summary>
    public static void ParseStructArrayArray_ConquestMapHubDefenseDeckData(Dictionary<string, object> dictionary, string stName, ref ConquestMapHubDefenseDeckData[][] target, ref System.Text.StringBuilder stringBuilder) {
        if (dictionary.ContainsKey(stName)) {
            // This cast throws InvalidCastException when the value is not a List<object>, and
            // nothing here catches it; target is only replaced after the cast, so in that case the
            // caller's array is unchanged.
            var temp = (List<object>)(dictionary[stName]);
            // target is assigned before the loop, so the caller already holds the new array; if a
            // later cast throws, the slots not yet reached stay at their default values.
            target = new ConquestMapHubDefenseDeckData[temp.Count][];
            int targetIndex0 = 0;
            foreach (var item0 in temp) {
                // Each inner value must itself be a List<object>, or this cast throws partway
                // through the outer loop.
                target[targetIndex0] = new ConquestMapHubDefenseDeckData[((List<object>)item0).Count];
                int targetIndex1 = 0;
                foreach (var item1 in ((List<object>)item0)) {
                    // The slot gets a new instance first, so _Core receives a real element by ref
                    // and fills that array slot directly rather than a local copy.
                    target[targetIndex0][targetIndex1] = new ConquestMapHubDefenseDeckData();
                    var temp30 = (Dictionary<string, object>)(item1);
                    ParseStruct_ConquestMapHubDefenseDeckData_Core(temp30, ref target[targetIndex0][targetIndex1], ref stringBuilder);
                    targetIndex1++;
                }
                targetIndex0++;
            }
        } else {
            // Only the missing key is reported; target keeps whatever the caller passed in, so
            // callers cannot assume it was reset or allocated.
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Fills the two nested records through their own single-object wrappers. A missing "param" or
    /// "enemy_deck_data" key therefore adds its own convert error line and leaves only that field
    /// at the value a new instance starts with, while the other field is still parsed.
    /// </summary>
    static private void ParseStruct_SvConquestBattleData_Core(Dictionary<string, object> dictionary, ref SvConquestBattleData target, ref System.Text.StringBuilder stringBuilder) {
        ParseStruct_SvConquestBattleParam(dictionary, "param", ref target.param, ref stringBuilder);
        ParseStruct_SvConquestBattleEnemyDeckData(dictionary, "enemy_deck_data", ref target.enemy_deck_data, ref stringBuilder);
    }

    /// <summary>
    /// Single-object form. The value under stName must be a dictionary, and a fresh instance is
    /// assigned to target before _Core runs, so a failure inside _Core leaves the caller holding
    /// the new, partly filled instance rather than its old one.
    /// </summary>
    public static void ParseStruct_SvConquestBattleData(Dictionary<string, object> dictionary, string stName, ref SvConquestBattleData target, ref System.Text.StringBuilder stringBuilder) {
        if (dictionary.ContainsKey(stName)) {
            target = new SvConquestBattleData();
            // Throws InvalidCastException if the value under stName is a list or a scalar rather
            // than an object; target has already been replaced when that happens.
            var temp = (Dictionary<string, object>)(dictionary[stName]);
            ParseStruct_SvConquestBattleData_Core(temp, ref target, ref stringBuilder);
        } else {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Flat-array form. The array length equals the list count, and targetIndex advances once per
    /// item, so positions are kept: three dictionaries fill slots 0, 1 and 2 in list order.
    /// </summary>
    public static void ParseStructArray_SvConquestBattleData(Dictionary<string, object> dictionary, string stName, ref SvConquestBattleData[] target, ref System.Text.StringBuilder stringBuilder) {
        if (dictionary.ContainsKey(stName)) {
            var temp = (List<object>)(dictionary[stName]);
            target = new SvConquestBattleData[temp.Count];
            int targetIndex = 0;
            foreach (var item in temp) {
                target[targetIndex] = new SvConquestBattleData();
                var temp2 = (Dictionary<string, object>)(item);
                // Passing the array slot by ref lets _Core write into the element stored in the
                // array itself instead of into a local variable.
                ParseStruct_SvConquestBattleData_Core(temp2, ref target[targetIndex], ref stringBuilder);
                targetIndex++;
            }
        } else {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Same two-level walk as the defense deck version, with each leaf parsed by the battle data
    /// _Core, so every leaf in turn parses its own param and enemy_deck_data and may add its own
    /// report lines.
    /// </summary>
    public static void ParseStructArrayArray_SvConquestBattleData(Dictionary<string, object> dictionary, string stName, ref SvConquestBattleData[][] target, ref System.Text.StringBuilder stringBuilder) {
        if (dictionary.ContainsKey(stName)) {
            var temp = (List<object>)(dictionary[stName]);
            target = new SvConquestBattleData[temp.Count][];
            int targetIndex0 = 0;
            foreach (var item0 in temp) {
                // An inner value that is not a list makes this cast throw, leaving the later outer
                // slots at their default.
                target[targetIndex0] = new SvConquestBattleData[((List<object>)item0).Count];
                int targetIndex1 = 0;
                foreach (var item1 in ((List<object>)item0)) {
                    target[targetIndex0][targetIndex1] = new SvConquestBattleData();
                    var temp30 = (Dictionary<string, object>)(item1);
                    ParseStruct_SvConquestBattleData_Core(temp30, ref target[targetIndex0][targetIndex1], ref stringBuilder);
                    targetIndex1++;
                }
                targetIndex0++;
            }
        } else {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Reads user_id and level as ints and user_name as a string through the shared scalar helpers.
    /// Because the fields are passed by ref, each field's type must match the helper's ref
    /// parameter exactly; the keys are looked up by name, so their order in the server data does
    /// not matter.
    /// </summary>
    static private void ParseStruct_SvConquestBattleParam_Core(Dictionary<string, object> dictionary, ref SvConquestBattleParam target, ref System.Text.StringBuilder stringBuilder) {
        ParseInt(dictionary, "user_id", ref target.user_id, ref stringBuilder);
        ParseString(dictionary, "user_name", ref target.user_name, ref stringBuilder);
        ParseInt(dictionary, "level", ref target.level, ref stringBuilder);
    }

    /// <summary>
    /// Called from the battle data _Core with the key "param", so an absent key there shows in the
    /// report as "convert error param".
    /// </summary>
    public static void ParseStruct_SvConquestBattleParam(Dictionary<string, object> dictionary, string stName, ref SvConquestBattleParam target, ref System.Text.StringBuilder stringBuilder) {
        if (dictionary.ContainsKey(stName)) {
            target = new SvConquestBattleParam();
            var temp = (Dictionary<string, object>)(dictionary[stName]);
            ParseStruct_SvConquestBattleParam_Core(temp, ref target, ref stringBuilder);
        } else {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Keeps the server list's element order; an empty list gives a zero-length array and no report
    /// line.
    /// </summary>
    public static void ParseStructArray_SvConquestBattleParam(Dictionary<string, object> dictionary, string stName, ref SvConquestBattleParam[] target, ref System.Text.StringBuilder stringBuilder) {
        if (dictionary.ContainsKey(stName)) {
            var temp = (List<object>)(dictionary[stName]);
            target = new SvConquestBattleParam[temp.Count];
            int targetIndex = 0;
            foreach (var item in temp) {
                target[targetIndex] = new SvConquestBattleParam();
                var temp2 = (Dictionary<string, object>)(item);
                ParseStruct_SvConquestBattleParam_Core(temp2, ref target[targetIndex], ref stringBuilder);
                targetIndex++;
            }
        } else {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    public static void ParseStructArrayArray_SvConquestBattleParam(Dictionary<string, object> dictionary, string stName, ref SvConquestBattleParam[][] target, ref System.Text.StringBuilder stringBuilder) {
        if (dictionary.ContainsKey(stName)) {
            var temp = (List<object>)(dictionary[stName]);
            target = new SvConquestBattleParam[temp.Count][];
            int targetIndex0 = 0;
            foreach (var item0 in temp) {
                target[targetIndex0] = new SvConquestBattleParam[((List<object>)item0).Count];
                int targetIndex1 = 0;
                foreach (var item1 in ((List<object>)item0)) {
                    target[targetIndex0][targetIndex1] = new SvConquestBattleParam();
                    var temp30 = (Dictionary<string, object>)(item1);
                    ParseStruct_SvConquestBattleParam_Core(temp30, ref target[targetIndex0][targetIndex1], ref stringBuilder);
                    targetIndex1++;
                }
                targetIndex0++;
            }
        } else {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// rand_seed is read as an int before the ships list goes to the SvShipAllData array parser, so
    /// if ship parsing throws, rand_seed is already set on the target.
    /// </summary>
    static private void ParseStruct_SvConquestBattleEnemyDeckData_Core(Dictionary<string, object> dictionary, ref SvConquestBattleEnemyDeckData target, ref System.Text.StringBuilder stringBuilder) {
        ParseInt(dictionary, "rand_seed", ref target.rand_seed, ref stringBuilder);
        ParseStructArray_SvShipAllData(dictionary, "ships", ref target.ships, ref stringBuilder);
    }

    /// <summary>
    /// Reached from the battle data _Core under the key "enemy_deck_data"; when that key is
    /// present, the field is replaced with a new instance before its contents are read.
    /// </summary>
    public static void ParseStruct_SvConquestBattleEnemyDeckData(Dictionary<string, object> dictionary, string stName, ref SvConquestBattleEnemyDeckData target, ref System.Text.StringBuilder stringBuilder) {
        if (dictionary.ContainsKey(stName)) {
            target = new SvConquestBattleEnemyDeckData();
            var temp = (Dictionary<string, object>)(dictionary[stName]);
            ParseStruct_SvConquestBattleEnemyDeckData_Core(temp, ref target, ref stringBuilder);
        } else {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    public static void ParseStructArray_SvConquestBattleEnemyDeckData(Dictionary<string, object> dictionary, string stName, ref SvConquestBattleEnemyDeckData[] target, ref System.Text.StringBuilder stringBuilder) {
        if (dictionary.ContainsKey(stName)) {
            var temp = (List<object>)(dictionary[stName]);
            target = new SvConquestBattleEnemyDeckData[temp.Count];
            int targetIndex = 0;
            foreach (var item in temp) {
                target[targetIndex] = new SvConquestBattleEnemyDeckData();
                var temp2 = (Dictionary<string, object>)(item);
                ParseStruct_SvConquestBattleEnemyDeckData_Core(temp2, ref target[targetIndex], ref stringBuilder);
                targetIndex++;
            }
        } else {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Jagged form for enemy deck records; each leaf's ships array is built separately, so leaves
    /// share no ship arrays with one another.
    /// </summary>
    public static void ParseStructArrayArray_SvConquestBattleEnemyDeckData(Dictionary<string, object> dictionary, string stName, ref SvConquestBattleEnemyDeckData[][] target, ref System.Text.StringBuilder stringBuilder) {
        if (dictionary.ContainsKey(stName)) {
            var temp = (List<object>)(dictionary[stName]);
            target = new SvConquestBattleEnemyDeckData[temp.Count][];
            int targetIndex0 = 0;
            foreach (var item0 in temp) {
                target[targetIndex0] = new SvConquestBattleEnemyDeckData[((List<object>)item0).Count];
                int targetIndex1 = 0;
                foreach (var item1 in ((List<object>)item0)) {
                    target[targetIndex0][targetIndex1] = new SvConquestBattleEnemyDeckData();
                    var temp30 = (Dictionary<string, object>)(item1);
                    ParseStruct_SvConquestBattleEnemyDeckData_Core(temp30, ref target[targetIndex0][targetIndex1], ref stringBuilder);
                    targetIndex1++;
                }
                targetIndex0++;
            }
        } else {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// The used_hero_info value arrives as a list but is stored as a Dictionary&lt;int,
    /// SvConquestBattleUsedHeroInfo&gt; keyed by each entry's id, through the dictionary wrapper
    /// further down.
    /// </summary>
    static private void ParseStruct_SvConquestBattleUsedHeroInfos_Core(Dictionary<string, object> dictionary, ref SvConquestBattleUsedHeroInfos target, ref System.Text.StringBuilder stringBuilder) {
        ParseStructDictionary_SvConquestBattleUsedHeroInfo(dictionary, "used_hero_info", ref target.used_hero_info, ref stringBuilder);
    }

    /// <summary>
    /// Single-object form; a fresh instance is assigned before its used_hero_info map is built, so
    /// a map from an earlier value on the same variable does not carry over.
    /// </summary>
    public static void ParseStruct_SvConquestBattleUsedHeroInfos(Dictionary<string, object> dictionary, string stName, ref SvConquestBattleUsedHeroInfos target, ref System.Text.StringBuilder stringBuilder) {
        if (dictionary.ContainsKey(stName)) {
            target = new SvConquestBattleUsedHeroInfos();
            var temp = (Dictionary<string, object>)(dictionary[stName]);
            ParseStruct_SvConquestBattleUsedHeroInfos_Core(temp, ref target, ref stringBuilder);
        } else {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    public static void ParseStructArray_SvConquestBattleUsedHeroInfos(Dictionary<string, object> dictionary, string stName, ref SvConquestBattleUsedHeroInfos[] target, ref System.Text.StringBuilder stringBuilder) {
        if (dictionary.ContainsKey(stName)) {
            var temp = (List<object>)(dictionary[stName]);
            target = new SvConquestBattleUsedHeroInfos[temp.Count];
            int targetIndex = 0;
            foreach (var item in temp) {
                target[targetIndex] = new SvConquestBattleUsedHeroInfos();
                var temp2 = (Dictionary<string, object>)(item);
                ParseStruct_SvConquestBattleUsedHeroInfos_Core(temp2, ref target[targetIndex], ref stringBuilder);
                targetIndex++;
            }
        } else {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    public static void ParseStructArrayArray_SvConquestBattleUsedHeroInfos(Dictionary<string, object> dictionary, string stName, ref SvConquestBattleUsedHeroInfos[][] target, ref System.Text.StringBuilder stringBuilder) {
        if (dictionary.ContainsKey(stName)) {
            var temp = (List<object>)(dictionary[stName]);
            target = new SvConquestBattleUsedHeroInfos[temp.Count][];
            int targetIndex0 = 0;
            foreach (var item0 in temp) {
                target[targetIndex0] = new SvConquestBattleUsedHeroInfos[((List<object>)item0).Count];
                int targetIndex1 = 0;
                foreach (var item1 in ((List<object>)item0)) {
                    target[targetIndex0][targetIndex1] = new SvConquestBattleUsedHeroInfos();
                    var temp30 = (Dictionary<string, object>)(item1);
                    ParseStruct_SvConquestBattleUsedHeroInfos_Core(temp30, ref target[targetIndex0][targetIndex1], ref stringBuilder);
                    targetIndex1++;
                }
                targetIndex0++;
            }
        } else {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Reads id before used_num. The dictionary wrapper uses data.id as the key right after this
    /// call returns, so id must be parsed here.
    /// </summary>
    static private void ParseStruct_SvConquestBattleUsedHeroInfo_Core(Dictionary<string, object> dictionary, ref SvConquestBattleUsedHeroInfo target, ref System.Text.StringBuilder stringBuilder) {
        ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
        ParseInt(dictionary, "used_num", ref target.used_num, ref stringBuilder);
    }

    public static void ParseStruct_SvConquestBattleUsedHeroInfo(Dictionary<string, object> dictionary, string stName, ref SvConquestBattleUsedHeroInfo target, ref System.Text.StringBuilder stringBuilder) {
        if (dictionary.ContainsKey(stName)) {
            target = new SvConquestBattleUsedHeroInfo();
            var temp = (Dictionary<string, object>)(dictionary[stName]);
            ParseStruct_SvConquestBattleUsedHeroInfo_Core(temp, ref target, ref stringBuilder);
        } else {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Flat-array form for hero info records; unlike the dictionary wrapper below, it keeps entries
    /// with a repeated id as separate slots.
    /// </summary>
    public static void ParseStructArray_SvConquestBattleUsedHeroInfo(Dictionary<string, object> dictionary, string stName, ref SvConquestBattleUsedHeroInfo[] target, ref System.Text.StringBuilder stringBuilder) {
        if (dictionary.ContainsKey(stName)) {
            var temp = (List<object>)(dictionary[stName]);
            target = new SvConquestBattleUsedHeroInfo[temp.Count];
            int targetIndex = 0;
            foreach (var item in temp) {
                target[targetIndex] = new SvConquestBattleUsedHeroInfo();
                var temp2 = (Dictionary<string, object>)(item);
                ParseStruct_SvConquestBattleUsedHeroInfo_Core(temp2, ref target[targetIndex], ref stringBuilder);
                targetIndex++;
            }
        } else {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    public static void ParseStructArrayArray_SvConquestBattleUsedHeroInfo(Dictionary<string, object> dictionary, string stName, ref SvConquestBattleUsedHeroInfo[][] target, ref System.Text.StringBuilder stringBuilder) {
        if (dictionary.ContainsKey(stName)) {
            var temp = (List<object>)(dictionary[stName]);
            target = new SvConquestBattleUsedHeroInfo[temp.Count][];
            int targetIndex0 = 0;
            foreach (var item0 in temp) {
                target[targetIndex0] = new SvConquestBattleUsedHeroInfo[((List<object>)item0).Count];
                int targetIndex1 = 0;
                foreach (var item1 in ((List<object>)item0)) {
                    target[targetIndex0][targetIndex1] = new SvConquestBattleUsedHeroInfo();
                    var temp30 = (Dictionary<string, object>)(item1);
                    ParseStruct_SvConquestBattleUsedHeroInfo_Core(temp30, ref target[targetIndex0][targetIndex1], ref stringBuilder);
                    targetIndex1++;
                }
                targetIndex0++;
            }
        } else {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Turns a list of hero info dictionaries into a map from id to record. Entries are written
    /// with the indexer, so a repeated id replaces the earlier record instead of throwing: ids 5,
    /// 7, 5 give a two-entry map in which key 5 holds the third element and its used_num. The map
    /// is created only when the key exists; otherwise target keeps the caller's map and the missing
    /// key is reported.
    /// </summary>
    public static void ParseStructDictionary_SvConquestBattleUsedHeroInfo(Dictionary<string, object> dictionary, string stName, ref Dictionary<int, SvConquestBattleUsedHeroInfo> target, ref System.Text.StringBuilder stringBuilder) {
        if (dictionary.ContainsKey(stName)) {
            // The server value must be a list of objects, not an object keyed by id; the keys are
            // built here from the parsed records.
            var temp = (List<object>)(dictionary[stName]);
            target = new Dictionary<int, SvConquestBattleUsedHeroInfo>();
            int targetIndex = 0;
            foreach (var item in temp) {
                SvConquestBattleUsedHeroInfo data = new SvConquestBattleUsedHeroInfo();
                var temp2 = (Dictionary<string, object>)(item);
                ParseStruct_SvConquestBattleUsedHeroInfo_Core(temp2, ref data, ref stringBuilder);
                // The key is read after _Core returns, so it is the id the record holds once
                // parsed.
                target[data.id] = data;
                targetIndex++;
            }
        } else {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// The opponent id is read with ParseLong while the other opponent numbers use ParseInt, so
    /// that field's type must match ParseLong's ref parameter, because a ref argument allows no
    /// conversion. honor_info and hero_leader are nested records parsed by their own struct
    /// wrappers, which report their own missing keys.
    /// </summary>
    static private void ParseStruct_SvConquestMatchingData_Core(Dictionary<string, object> dictionary, ref SvConquestMatchingData target, ref System.Text.StringBuilder stringBuilder) {
        ParseLong(dictionary, "opponent_user_id", ref target.opponent_user_id, ref stringBuilder);
        ParseString(dictionary, "opponent_user_name", ref target.opponent_user_name, ref stringBuilder);
        ParseInt(dictionary, "opponent_user_level", ref target.opponent_user_level, ref stringBuilder);
        ParseInt(dictionary, "opponent_user_hero_id", ref target.opponent_user_hero_id, ref stringBuilder);
        ParseInt(dictionary, "opponent_user_rank", ref target.opponent_user_rank, ref stringBuilder);
        ParseStruct_SvHonorInfo(dictionary, "honor_info", ref target.honor_info, ref stringBuilder);
        ParseInt(dictionary, "fighting_power", ref target.fighting_power, ref stringBuilder);
        ParseStruct_SvConquestHeroIcon(dictionary, "hero_leader", ref target.hero_leader, ref stringBuilder);
    }

    /// <summary>
    /// Single-object form. When the key is present, the target is replaced before any field is
    /// read, so values from an earlier match on the same variable do not carry over.
    /// </summary>
    public static void ParseStruct_SvConquestMatchingData(Dictionary<string, object> dictionary, string stName, ref SvConquestMatchingData target, ref System.Text.StringBuilder stringBuilder) {
        if (dictionary.ContainsKey(stName)) {
            target = new SvConquestMatchingData();
            var temp = (Dictionary<string, object>)(dictionary[stName]);
            ParseStruct_SvConquestMatchingData_Core(temp, ref target, ref stringBuilder);
        } else {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Flat-array form; each list item must be a dictionary, and items are parsed one after another
    /// into slots of the same position.
    /// </summary>
    public static void ParseStructArray_SvConquestMatchingData(Dictionary<string, object> dictionary, string stName, ref SvConquestMatchingData[] target, ref System.Text.StringBuilder stringBuilder) {
        if (dictionary.ContainsKey(stName)) {
            var temp = (List<object>)(dictionary[stName]);
            target = new SvConquestMatchingData[temp.Count];
            int targetIndex = 0;
            foreach (var item in temp) {
                target[targetIndex] = new SvConquestMatchingData();
                var temp2 = (Dictionary<string, object>)(item);
                ParseStruct_SvConquestMatchingData_Core(temp2, ref target[targetIndex], ref stringBuilder);
                targetIndex++;
            }
        } else {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Jagged form; the outer length follows the outer list and each row's length follows its own
    /// inner list.
    /// </summary>
    public static void ParseStructArrayArray_SvConquestMatchingData(Dictionary<string, object> dictionary, string stName, ref SvConquestMatchingData[][] target, ref System.Text.StringBuilder stringBuilder) {
        if (dictionary.ContainsKey(stName)) {
            var temp = (List<object>)(dictionary[stName]);
            target = new SvConquestMatchingData[temp.Count][];
            int targetIndex0 = 0;
            foreach (var item0 in temp) {
                target[targetIndex0] = new SvConquestMatchingData[((List<object>)item0).Count];
                int targetIndex1 = 0;
                foreach (var item1 in ((List<object>)item0)) {
                    target[targetIndex0][targetIndex1] = new SvConquestMatchingData();
                    var temp30 = (Dictionary<string, object>)(item1);
                    ParseStruct_SvConquestMatchingData_Core(temp30, ref target[targetIndex0][targetIndex1], ref stringBuilder);
                    targetIndex1++;
                }
                targetIndex0++;
            }
        } else {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Reads four int fields. is_destroyed is read with ParseInt like the others, so it is held as
    /// a number, not a bool.
    /// </summary>
    static private void ParseStruct_ConquestMapHubAttackData_Core(Dictionary<string, object> dictionary, ref ConquestMapHubAttackData target, ref System.Text.StringBuilder stringBuilder) {
        ParseInt(dictionary, "base_no", ref target.base_no, ref stringBuilder);
        ParseInt(dictionary, "base_level", ref target.base_level, ref stringBuilder);
        ParseInt(dictionary, "is_destroyed", ref target.is_destroyed, ref stringBuilder);
        ParseInt(dictionary, "hero_num", ref target.hero_num, ref stringBuilder);
    }

    /// <summary>
    /// Single-object form for hub attack data; the key is required, and if it is absent a report
    /// line is added and the target is left unchanged.
    /// </summary>
    public static void ParseStruct_ConquestMapHubAttackData(Dictionary<string, object> dictionary, string stName, ref ConquestMapHubAttackData target, ref System.Text.StringBuilder stringBuilder) {
        if (dictionary.ContainsKey(stName)) {
            target = new ConquestMapHubAttackData();
            var temp = (Dictionary<string, object>)(dictionary[stName]);
            ParseStruct_ConquestMapHubAttackData_Core(temp, ref target, ref stringBuilder);
        } else {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Flat-array form; an empty server list gives an empty array and counts as success, since only
    /// an absent key is reported.
    /// </summary>
    public static void ParseStructArray_ConquestMapHubAttackData(Dictionary<string, object> dictionary, string stName, ref ConquestMapHubAttackData[] target, ref System.Text.StringBuilder stringBuilder) {
        if (dictionary.ContainsKey(stName)) {
            var temp = (List<object>)(dictionary[stName]);
            target = new ConquestMapHubAttackData[temp.Count];
            int targetIndex = 0;
            foreach (var item in temp) {
                target[targetIndex] = new ConquestMapHubAttackData();
                var temp2 = (Dictionary<string, object>)(item);
                ParseStruct_ConquestMapHubAttackData_Core(temp2, ref target[targetIndex], ref stringBuilder);
                targetIndex++;
            }
        } else {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    public static void ParseStructArrayArray_ConquestMapHubAttackData(Dictionary<string, object> dictionary, string stName, ref ConquestMapHubAttackData[][] target, ref System.Text.StringBuilder stringBuilder) {
        if (dictionary.ContainsKey(stName)) {
            var temp = (List<object>)(dictionary[stName]);
            target = new ConquestMapHubAttackData[temp.Count][];
            int targetIndex0 = 0;
            foreach (var item0 in temp) {
                target[targetIndex0] = new ConquestMapHubAttackData[((List<object>)item0).Count];
                int targetIndex1 = 0;
                foreach (var item1 in ((List<object>)item0)) {
                    target[targetIndex0][targetIndex1] = new ConquestMapHubAttackData();
                    var temp30 = (Dictionary<string, object>)(item1);
                    ParseStruct_ConquestMapHubAttackData_Core(temp30, ref target[targetIndex0][targetIndex1], ref stringBuilder);
                    targetIndex1++;
                }
                targetIndex0++;
            }
        } else {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Ranks, open_state and clear_rate are ints, while the rank point values go through ParseLong.
    /// Each before and after pair is read by key, so the different order of the my_ and opponent_
    /// pairs here has no effect on the result.
    /// </summary>
    static private void ParseStruct_ConquestResult_Core(Dictionary<string, object> dictionary, ref ConquestResult target, ref System.Text.StringBuilder stringBuilder) {
        ParseInt(dictionary, "my_rank_before", ref target.my_rank_before, ref stringBuilder);
        ParseInt(dictionary, "my_rank", ref target.my_rank, ref stringBuilder);
        ParseLong(dictionary, "my_rank_point", ref target.my_rank_point, ref stringBuilder);
        ParseLong(dictionary, "my_rank_point_before", ref target.my_rank_point_before, ref stringBuilder);
        ParseInt(dictionary, "opponent_rank", ref target.opponent_rank, ref stringBuilder);
        ParseLong(dictionary, "opponent_rank_point_before", ref target.opponent_rank_point_before, ref stringBuilder);
        ParseLong(dictionary, "opponent_rank_point", ref target.opponent_rank_point, ref stringBuilder);
        ParseInt(dictionary, "open_state", ref target.open_state, ref stringBuilder);
        ParseInt(dictionary, "clear_rate", ref target.clear_rate, ref stringBuilder);
    }

    /// <summary>
    /// A result is replaced as a whole: when the key is present, target becomes a new
    /// ConquestResult before any field is read, so values from an earlier result on the same
    /// variable do not carry over.
    /// </summary>
    public static void ParseStruct_ConquestResult(Dictionary<string, object> dictionary, string stName, ref ConquestResult target, ref System.Text.StringBuilder stringBuilder) {
        if (dictionary.ContainsKey(stName)) {
            target = new ConquestResult();
            var temp = (Dictionary<string, object>)(dictionary[stName]);
            ParseStruct_ConquestResult_Core(temp, ref target, ref stringBuilder);
        } else {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    public static void ParseStructArray_ConquestResult(Dictionary<string, object> dictionary, string stName, ref ConquestResult[] target, ref System.Text.StringBuilder stringBuilder) {
        if (dictionary.ContainsKey(stName)) {
            var temp = (List<object>)(dictionary[stName]);
            target = new ConquestResult[temp.Count];
            int targetIndex = 0;
            foreach (var item in temp) {
                target[targetIndex] = new ConquestResult();
                var temp2 = (Dictionary<string, object>)(item);
                ParseStruct_ConquestResult_Core(temp2, ref target[targetIndex], ref stringBuilder);
                targetIndex++;
            }
        } else {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Jagged form for results; each row is allocated at its own list's count before its elements
    /// are parsed.
    /// </summary>
    public static void ParseStructArrayArray_ConquestResult(Dictionary<string, object> dictionary, string stName, ref ConquestResult[][] target, ref System.Text.StringBuilder stringBuilder) {
        if (dictionary.ContainsKey(stName)) {
            var temp = (List<object>)(dictionary[stName]);
            target = new ConquestResult[temp.Count][];
            int targetIndex0 = 0;
            foreach (var item0 in temp) {
                target[targetIndex0] = new ConquestResult[((List<object>)item0).Count];
                int targetIndex1 = 0;
                foreach (var item1 in ((List<object>)item0)) {
                    target[targetIndex0][targetIndex1] = new ConquestResult();
                    var temp30 = (Dictionary<string, object>)(item1);
                    ParseStruct_ConquestResult_Core(temp30, ref target[targetIndex0][targetIndex1], ref stringBuilder);
                    targetIndex1++;
                }
                targetIndex0++;
            }
        } else {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Holds only the attack_log list, which is parsed into an array of SvConquestBattleAttackLog
    /// through the attack log array wrapper.
    /// </summary>
    static private void ParseStruct_SvConquestBattleAttackLogs_Core(Dictionary<string, object> dictionary, ref SvConquestBattleAttackLogs target, ref System.Text.StringBuilder stringBuilder) {
        ParseStructArray_SvConquestBattleAttackLog(dictionary, "attack_log", ref target.attack_log, ref stringBuilder);
    }

    /// <summary>
    /// Single-object form; the value under stName must be an object that contains the attack_log
    /// list, not the list itself.
    /// </summary>
    public static void ParseStruct_SvConquestBattleAttackLogs(Dictionary<string, object> dictionary, string stName, ref SvConquestBattleAttackLogs target, ref System.Text.StringBuilder stringBuilder) {
        if (dictionary.ContainsKey(stName)) {
            target = new SvConquestBattleAttackLogs();
            var temp = (Dictionary<string, object>)(dictionary[stName]);
            ParseStruct_SvConquestBattleAttackLogs_Core(temp, ref target, ref stringBuilder);
        } else {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Flat-array form; each element gets its own attack_log array.
    /// </summary>
    public static void ParseStructArray_SvConquestBattleAttackLogs(Dictionary<string, object> dictionary, string stName, ref SvConquestBattleAttackLogs[] target, ref System.Text.StringBuilder stringBuilder) {
        if (dictionary.ContainsKey(stName)) {
            var temp = (List<object>)(dictionary[stName]);
            target = new SvConquestBattleAttackLogs[temp.Count];
            int targetIndex = 0;
            foreach (var item in temp) {
                target[targetIndex] = new SvConquestBattleAttackLogs();
                var temp2 = (Dictionary<string, object>)(item);
                ParseStruct_SvConquestBattleAttackLogs_Core(temp2, ref target[targetIndex], ref stringBuilder);
                targetIndex++;
            }
        } else {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    public static void ParseStructArrayArray_SvConquestBattleAttackLogs(Dictionary<string, object> dictionary, string stName, ref SvConquestBattleAttackLogs[][] target, ref System.Text.StringBuilder stringBuilder) {
        if (dictionary.ContainsKey(stName)) {
            var temp = (List<object>)(dictionary[stName]);
            target = new SvConquestBattleAttackLogs[temp.Count][];
            int targetIndex0 = 0;
            foreach (var item0 in temp) {
                target[targetIndex0] = new SvConquestBattleAttackLogs[((List<object>)item0).Count];
                int targetIndex1 = 0;
                foreach (var item1 in ((List<object>)item0)) {
                    target[targetIndex0][targetIndex1] = new SvConquestBattleAttackLogs();
                    var temp30 = (Dictionary<string, object>)(item1);
                    ParseStruct_SvConquestBattleAttackLogs_Core(temp30, ref target[targetIndex0][targetIndex1], ref stringBuilder);
                    targetIndex1++;
                }
                targetIndex0++;
            }
        } else {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Reads the attacker's id, name and level, the enemy's rank, is_won and clear_rate, then the
    /// enemy_base_info array, and last the time as a long. The fields are set in this order, so a
    /// cast failure inside enemy_base_info leaves time at its earlier value while the fields before
    /// it are already filled.
    /// </summary>
    static private void ParseStruct_SvConquestBattleAttackLog_Core(Dictionary<string, object> dictionary, ref SvConquestBattleAttackLog target, ref System.Text.StringBuilder stringBuilder) {
        ParseInt(dictionary, "user_id", ref target.user_id, ref stringBuilder);
        ParseString(dictionary, "user_name", ref target.user_name, ref stringBuilder);
        ParseInt(dictionary, "user_level", ref target.user_level, ref stringBuilder);
        ParseInt(dictionary, "enemy_user_rank", ref target.enemy_user_rank, ref stringBuilder);
        ParseInt(dictionary, "is_won", ref target.is_won, ref stringBuilder);
        ParseInt(dictionary, "clear_rate", ref target.clear_rate, ref stringBuilder);
        ParseStructArray_SvConquestBattleAttackLogEnemyBaseInfo(dictionary, "enemy_base_info", ref target.enemy_base_info, ref stringBuilder);
        ParseLong(dictionary, "time", ref target.time, ref stringBuilder);
    }

    /// <summary>
    /// Single attack log form: only when stName is present does it replace target with a new
    /// SvConquestBattleAttackLog and fill it through the _Core above; otherwise it adds a report
    /// line.
    /// </summary>
    public static void ParseStruct_SvConquestBattleAttackLog(Dictionary<string, object> dictionary, string stName, ref SvConquestBattleAttackLog target, ref System.Text.StringBuilder stringBuilder) {
        if (dictionary.ContainsKey(stName)) {
            target = new SvConquestBattleAttackLog();
            var temp = (Dictionary<string, object>)(dictionary[stName]);
            ParseStruct_SvConquestBattleAttackLog_Core(temp, ref target, ref stringBuilder);
        } else {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
}
