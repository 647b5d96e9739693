/*
 * Converts a soldier formation from decoded response dictionaries into typed values by descending
 * through nested record types. A formation reads its area and placement ids, then a soldiers list;
 * each soldier entry is a team object holding one hero dictionary and a crew_list; each hero in
 * turn reads its scalar stats and a nested rental dictionary. Every level uses the same pattern of
 * a private core reader wrapped by single, array and jagged-array public readers, and one
 * StringBuilder is passed down the whole descent, so a single top-level call collects every
 * missing-key line.
 */
using System.Collections.Generic;
using System.Text;

partial class ServerResponseParseHelper
{
    /// <summary>
    /// Copies twenty entries into a crew record: the crew and hero ids as longs, the display name
    /// through ParseString, and the remaining stats and ids as ints. Both base and current values
    /// are read for hp, attack, cannon skill and cannon interval, each from its own key.
    /// </summary>
    private static void ParseStruct_SvUserCrewData_Core(Dictionary<string, object> dictionary, ref SvUserCrewData target, ref StringBuilder stringBuilder)
    {
        ParseLong(dictionary, "user_crew_id", ref target.user_crew_id, ref stringBuilder);
        ParseLong(dictionary, "user_hero_id", ref target.user_hero_id, ref stringBuilder);
        ParseInt(dictionary, "level", ref target.level, ref stringBuilder);
        ParseInt(dictionary, "crew_id", ref target.crew_id, ref stringBuilder);
        ParseInt(dictionary, "crew_type", ref target.crew_type, ref stringBuilder);
        ParseInt(dictionary, "base_hp", ref target.base_hp, ref stringBuilder);
        ParseInt(dictionary, "hp", ref target.hp, ref stringBuilder);
        ParseInt(dictionary, "base_atk", ref target.base_atk, ref stringBuilder);
        ParseInt(dictionary, "atk", ref target.atk, ref stringBuilder);
        ParseInt(dictionary, "base_cannon_skill", ref target.base_cannon_skill, ref stringBuilder);
        ParseInt(dictionary, "cannon_skill", ref target.cannon_skill, ref stringBuilder);
        ParseInt(dictionary, "base_cannon_interval", ref target.base_cannon_interval, ref stringBuilder);
        ParseInt(dictionary, "cannon_interval", ref target.cannon_interval, ref stringBuilder);
        ParseString(dictionary, "name", ref target.name, ref stringBuilder);
        ParseInt(dictionary, "rarity", ref target.rarity, ref stringBuilder);
        ParseInt(dictionary, "skill1_id", ref target.skill1_id, ref stringBuilder);
        ParseInt(dictionary, "skill2_id", ref target.skill2_id, ref stringBuilder);
        ParseInt(dictionary, "skill3_id", ref target.skill3_id, ref stringBuilder);
        ParseInt(dictionary, "skillex_id", ref target.skillex_id, ref stringBuilder);
        ParseInt(dictionary, "visual_id", ref target.visual_id, ref stringBuilder);
    }

    public static void ParseStruct_SvUserCrewData(Dictionary<string, object> dictionary, string stName, ref SvUserCrewData target, ref System.Text.StringBuilder stringBuilder)
    {
        // A missing key leaves target untouched and adds one line to the shared builder; a present
        // key always replaces target with a new instance.
        if (dictionary.ContainsKey(stName) == true)
        {
            target = new SvUserCrewData();
            // The value under the key must itself be a dictionary; the core reader sees only this
            // inner dictionary.
            Dictionary<string, object> dictionaryTemp = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvUserCrewData_Core(dictionaryTemp, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    public static void ParseStructArray_SvUserCrewData(Dictionary<string, object> dictionary, string stName, ref SvUserCrewData[] target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName) == true)
        {
            List<object> list = (List<object>)dictionary[stName];
            // Crew arrays are sized from the list count, so when the key is present an empty crew
            // list gives a zero-length array rather than null.
            target = new SvUserCrewData[list.Count];

            int index = 0;
            foreach (object o in list)
            {
                // Allocating the slot first gives the core reader a fresh element to write into by
                // reference.
                target[index] = new SvUserCrewData();
                Dictionary<string, object> dictionaryTemp = (Dictionary<string, object>)o;
                ParseStruct_SvUserCrewData_Core(dictionaryTemp, ref target[index], ref stringBuilder);
                ++index;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    public static void ParseStructArrayArray_SvUserCrewData(Dictionary<string, object> dictionary, string stName, ref SvUserCrewData[][] target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName) == true)
        {
            List<object> list = (List<object>)dictionary[stName];
            target = new SvUserCrewData[list.Count][];

            int index = 0;
            // Each outer element must be a List<object>; the typed foreach performs that cast and
            // throws on anything else, after target has already been assigned.
            foreach (List<object> listTemp in list)
            {
                target[index] = new SvUserCrewData[listTemp.Count];
                int index2 = 0;
                // For rows [[c1, c2], [c3]], cells fill [0][0], [0][1], then [1][0], with index2
                // reset per row.
                foreach (Dictionary<string, object> dictionaryTemp in listTemp)
                {
                    target[index][index2] = new SvUserCrewData();
                    ParseStruct_SvUserCrewData_Core(dictionaryTemp, ref target[index][index2], ref stringBuilder);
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
    /// Reads a rental record: the state, seven attack values and the use count as ints, and
    /// end_time as a long.
    /// </summary>
    private static void ParseStruct_SvUserRentalData_Core(Dictionary<string, object> dictionary, ref SvUserRentalData target, ref StringBuilder stringBuilder)
    {
        ParseInt(dictionary, "rental_state", ref target.rental_state, ref stringBuilder);
        ParseInt(dictionary, "pvp_atk", ref target.pvp_atk, ref stringBuilder);
        ParseInt(dictionary, "ga_atk", ref target.ga_atk, ref stringBuilder);
        ParseInt(dictionary, "expedition_atk", ref target.expedition_atk, ref stringBuilder);
        ParseInt(dictionary, "guild_chain_atk", ref target.guild_chain_atk, ref stringBuilder);
        ParseInt(dictionary, "gvg_atk", ref target.gvg_atk, ref stringBuilder);
        ParseInt(dictionary, "quest_atk", ref target.quest_atk, ref stringBuilder);
        ParseInt(dictionary, "glory_atk", ref target.glory_atk, ref stringBuilder);
        ParseInt(dictionary, "use_cnt", ref target.use_cnt, ref stringBuilder);
        ParseLong(dictionary, "end_time", ref target.end_time, ref stringBuilder);
    }

    public static void ParseStruct_SvUserRentalData(Dictionary<string, object> dictionary, string stName, ref SvUserRentalData target, ref System.Text.StringBuilder stringBuilder)
    {
        // Hero records reach this method with the key rental, so a hero dictionary without it
        // produces the line convert error rental and leaves that hero's rental field unset by this
        // call.
        if (dictionary.ContainsKey(stName) == true)
        {
            // A present rental key always produces a new rental instance, even if the hero's
            // rental was set before.
            target = new SvUserRentalData();
            Dictionary<string, object> dictionaryTemp = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvUserRentalData_Core(dictionaryTemp, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    public static void ParseStructArray_SvUserRentalData(Dictionary<string, object> dictionary, string stName, ref SvUserRentalData[] target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName) == true)
        {
            List<object> list = (List<object>)dictionary[stName];
            // Sizing comes from the list count before any element is read; three rentals give
            // slots 0 to 2.
            target = new SvUserRentalData[list.Count];

            int index = 0;
            foreach (object o in list)
            {
                target[index] = new SvUserRentalData();
                // Each element is cast on its own; a null entry passes the cast and reaches the
                // core reader as null.
                Dictionary<string, object> dictionaryTemp = (Dictionary<string, object>)o;
                ParseStruct_SvUserRentalData_Core(dictionaryTemp, ref target[index], ref stringBuilder);
                ++index;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    public static void ParseStructArrayArray_SvUserRentalData(Dictionary<string, object> dictionary, string stName, ref SvUserRentalData[][] target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName) == true)
        {
            List<object> list = (List<object>)dictionary[stName];
            target = new SvUserRentalData[list.Count][];

            int index = 0;
            foreach (List<object> listTemp in list)
            {
                // Rows take their own lengths, so [[x], [], [y, z]] gives rows of lengths 1, 0 and
                // 2.
                target[index] = new SvUserRentalData[listTemp.Count];
                int index2 = 0;
                foreach (Dictionary<string, object> dictionaryTemp in listTemp)
                {
                    target[index][index2] = new SvUserRentalData();
                    ParseStruct_SvUserRentalData_Core(dictionaryTemp, ref target[index][index2], ref stringBuilder);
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
    /// Reads the hero's three ids as longs and twenty-one other values as ints, then descends into
    /// the nested rental dictionary found in this same hero dictionary.
    /// </summary>
    private static void ParseStruct_SvUserHeroData_Core(Dictionary<string, object> dictionary, ref SvUserHeroData target, ref StringBuilder stringBuilder)
    {
        ParseLong(dictionary, "user_hero_id", ref target.user_hero_id, ref stringBuilder);
        ParseLong(dictionary, "user_ship_id", ref target.user_ship_id, ref stringBuilder);
        ParseLong(dictionary, "defense_user_ship_id", ref target.defense_user_ship_id, ref stringBuilder);
        ParseInt(dictionary, "rarity", ref target.rarity, ref stringBuilder);
        ParseInt(dictionary, "evolve_count", ref target.evolve_count, ref stringBuilder);
        ParseInt(dictionary, "level", ref target.level, ref stringBuilder);
        ParseInt(dictionary, "job_level", ref target.job_level, ref stringBuilder);
        ParseInt(dictionary, "exp", ref target.exp, ref stringBuilder);
        ParseInt(dictionary, "slot_num", ref target.slot_num, ref stringBuilder);
        ParseInt(dictionary, "hero_id", ref target.hero_id, ref stringBuilder);
        ParseInt(dictionary, "personal_id", ref target.personal_id, ref stringBuilder);
        ParseInt(dictionary, "hp", ref target.hp, ref stringBuilder);
        ParseInt(dictionary, "atk", ref target.atk, ref stringBuilder);
        ParseInt(dictionary, "cannon_skill", ref target.cannon_skill, ref stringBuilder);
        ParseInt(dictionary, "cannon_interval", ref target.cannon_interval, ref stringBuilder);
        ParseInt(dictionary, "is_drop", ref target.is_drop, ref stringBuilder);
        ParseInt(dictionary, "ai_type", ref target.ai_type, ref stringBuilder);
        ParseInt(dictionary, "crew_level_achieve", ref target.crew_level_achieve, ref stringBuilder);
        ParseInt(dictionary, "hero_level_achieve", ref target.hero_level_achieve, ref stringBuilder);
        ParseInt(dictionary, "hero_hp_achieve", ref target.hero_hp_achieve, ref stringBuilder);
        ParseInt(dictionary, "hero_atk_achieve", ref target.hero_atk_achieve, ref stringBuilder);
        ParseInt(dictionary, "is_locked", ref target.is_locked, ref stringBuilder);
        ParseInt(dictionary, "is_leader", ref target.is_leader, ref stringBuilder);
        ParseInt(dictionary, "awakening_type", ref target.awakening_type, ref stringBuilder);
        // The rental read goes through the public single reader, so it gets the same missing-key
        // logging and replacement of target.rental as any top-level call.
        ParseStruct_SvUserRentalData(dictionary, "rental", ref target.rental, ref stringBuilder);
    }

    public static void ParseStruct_SvUserHeroData(Dictionary<string, object> dictionary, string stName, ref SvUserHeroData target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName) == true)
        {
            target = new SvUserHeroData();
            Dictionary<string, object> dictionaryTemp = (Dictionary<string, object>)dictionary[stName];
            // From here the descent continues into rental, so one hero call may add the rental
            // line to the builder as well.
            ParseStruct_SvUserHeroData_Core(dictionaryTemp, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    public static void ParseStructArray_SvUserHeroData(Dictionary<string, object> dictionary, string stName, ref SvUserHeroData[] target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName) == true)
        {
            List<object> list = (List<object>)dictionary[stName];
            // An empty hero list gives a zero-length array; each present element is cast to a
            // dictionary and any other type throws InvalidCastException.
            target = new SvUserHeroData[list.Count];

            int index = 0;
            foreach (object o in list)
            {
                // Each hero slot is filled before its core read, so the nested rental lands in the
                // element's own field.
                target[index] = new SvUserHeroData();
                Dictionary<string, object> dictionaryTemp = (Dictionary<string, object>)o;
                ParseStruct_SvUserHeroData_Core(dictionaryTemp, ref target[index], ref stringBuilder);
                ++index;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    public static void ParseStructArrayArray_SvUserHeroData(Dictionary<string, object> dictionary, string stName, ref SvUserHeroData[][] target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName) == true)
        {
            // Lists of hero lists must contain List<object> rows; the row count fixes the outer
            // length here, before any hero is read.
            List<object> list = (List<object>)dictionary[stName];
            target = new SvUserHeroData[list.Count][];

            int index = 0;
            foreach (List<object> listTemp in list)
            {
                target[index] = new SvUserHeroData[listTemp.Count];
                int index2 = 0;
                foreach (Dictionary<string, object> dictionaryTemp in listTemp)
                {
                    target[index][index2] = new SvUserHeroData();
                    ParseStruct_SvUserHeroData_Core(dictionaryTemp, ref target[index][index2], ref stringBuilder);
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
    /// A team object is one hero plus its crew: the hero comes from the hero key as a single record
    /// and the crew from crew_list as an array, both read from this soldier's dictionary.
    /// </summary>
    private static void ParseStruct_SvSoldierTeamObj_Core(Dictionary<string, object> dictionary, ref SvSoldierTeamObj target, ref StringBuilder stringBuilder)
    {
        ParseStruct_SvUserHeroData(dictionary, "hero", ref target.hero, ref stringBuilder);
        // The crew list is read even when the hero key was missing; each read reports its own
        // absence independently.
        ParseStructArray_SvUserCrewData(dictionary, "crew_list", ref target.crew_list, ref stringBuilder);
    }

    public static void ParseStruct_SvSoldierTeamObj(Dictionary<string, object> dictionary, string stName, ref SvSoldierTeamObj target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName) == true)
        {
            target = new SvSoldierTeamObj();
            Dictionary<string, object> dictionaryTemp = (Dictionary<string, object>)dictionary[stName];
            // Both nested reads use this inner dictionary, so hero and crew_list must sit directly
            // inside the soldier entry.
            ParseStruct_SvSoldierTeamObj_Core(dictionaryTemp, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    public static void ParseStructArray_SvSoldierTeamObj(Dictionary<string, object> dictionary, string stName, ref SvSoldierTeamObj[] target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName) == true)
        {
            List<object> list = (List<object>)dictionary[stName];
            // Each soldier dictionary in the list becomes one team object at the same position, so
            // soldiers [s0, s1] map to target[0] and target[1].
            target = new SvSoldierTeamObj[list.Count];

            int index = 0;
            foreach (object o in list)
            {
                target[index] = new SvSoldierTeamObj();
                Dictionary<string, object> dictionaryTemp = (Dictionary<string, object>)o;
                // Each soldier's core read in turn runs the hero and crew readers, so a list of n
                // soldiers performs n hero reads and n crew-list reads.
                ParseStruct_SvSoldierTeamObj_Core(dictionaryTemp, ref target[index], ref stringBuilder);
                ++index;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    public static void ParseStructArrayArray_SvSoldierTeamObj(Dictionary<string, object> dictionary, string stName, ref SvSoldierTeamObj[][] target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName) == true)
        {
            List<object> list = (List<object>)dictionary[stName];
            // Rows of team objects are allocated per inner list; an empty row becomes a
            // zero-length array.
            target = new SvSoldierTeamObj[list.Count][];

            int index = 0;
            foreach (List<object> listTemp in list)
            {
                target[index] = new SvSoldierTeamObj[listTemp.Count];
                int index2 = 0;
                foreach (Dictionary<string, object> dictionaryTemp in listTemp)
                {
                    target[index][index2] = new SvSoldierTeamObj();
                    ParseStruct_SvSoldierTeamObj_Core(dictionaryTemp, ref target[index][index2], ref stringBuilder);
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
    /// Reads the formation's area and placement ids as ints, then the soldiers array, which drives
    /// the whole nested descent into team objects, heroes, crews and rentals.
    /// </summary>
    private static void ParseStruct_SvSoldierFormation_Core(Dictionary<string, object> dictionary, ref SvSoldierFormation target, ref StringBuilder stringBuilder)
    {
        ParseInt(dictionary, "area_id", ref target.area_id, ref stringBuilder);
        ParseInt(dictionary, "ship_placement_id", ref target.ship_placement_id, ref stringBuilder);
        // A formation with no soldiers key keeps its soldiers field as the new formation instance
        // had it and logs convert error soldiers.
        ParseStructArray_SvSoldierTeamObj(dictionary, "soldiers", ref target.soldiers, ref stringBuilder);
    }

    public static void ParseStruct_SvSoldierFormation(Dictionary<string, object> dictionary, string stName, ref SvSoldierFormation target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName) == true)
        {
            // Replacing target before the core read means soldiers from a previously parsed
            // formation never carry over.
            target = new SvSoldierFormation();
            Dictionary<string, object> dictionaryTemp = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvSoldierFormation_Core(dictionaryTemp, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    public static void ParseStructArray_SvSoldierFormation(Dictionary<string, object> dictionary, string stName, ref SvSoldierFormation[] target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName) == true)
        {
            List<object> list = (List<object>)dictionary[stName];
            // For a list of two formations, each with three soldiers, the descent produces two
            // formation slots, each holding a three-element soldier array.
            target = new SvSoldierFormation[list.Count];

            int index = 0;
            foreach (object o in list)
            {
                target[index] = new SvSoldierFormation();
                Dictionary<string, object> dictionaryTemp = (Dictionary<string, object>)o;
                // Each formation element triggers the full nested descent before the next element
                // is read, so order in the array follows list order.
                ParseStruct_SvSoldierFormation_Core(dictionaryTemp, ref target[index], ref stringBuilder);
                ++index;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    public static void ParseStructArrayArray_SvSoldierFormation(Dictionary<string, object> dictionary, string stName, ref SvSoldierFormation[][] target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName) == true)
        {
            List<object> list = (List<object>)dictionary[stName];
            // The outer length is the number of rows; each row's soldier formations are then sized
            // from its own list.
            target = new SvSoldierFormation[list.Count][];

            int index = 0;
            foreach (List<object> listTemp in list)
            {
                target[index] = new SvSoldierFormation[listTemp.Count];
                int index2 = 0;
                // Cells are cast to dictionaries one by one; a failure deep inside a soldier, hero
                // or crew throws out of every enclosing loop, leaving target partly filled.
                foreach (Dictionary<string, object> dictionaryTemp in listTemp)
                {
                    target[index][index2] = new SvSoldierFormation();
                    ParseStruct_SvSoldierFormation_Core(dictionaryTemp, ref target[index][index2], ref stringBuilder);
                    ++index2;
                }
                ++index;
            }
        }
        else
        {
            // Because the same builder runs through every level, this line may sit among lines
            // from nested hero or rental reads.
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

}
