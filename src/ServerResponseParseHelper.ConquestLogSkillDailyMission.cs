/*
 * Converts decoded response data, made of nested Dictionary<string, object> maps and List<object>
 * lists, into typed conquest battle log, conquest skill, hero icon and daily mission records.
 * Record types have a private _Core routine that copies named keys into fields by calling field
 * parsers such as ParseInt and ParseString. Public wrappers find a key in a parent map and build
 * one record, a one-level array or a jagged array from it, passing each element map to the same
 * _Core routine. A missing key appends "convert error" plus the key name to the shared
 * StringBuilder and leaves the caller's target as it was, so one builder gathers every miss in a
 * response. Records nest by calling one another's array wrappers, as the defence log bundle does
 * with its log and deck arrays.
 */
using System.Collections.Generic;
using System.Text;

public partial class ServerResponseParseHelper
{
    /// <summary>
    /// Builds one SvConquestBattleAttackLog per entry of the list stored under stName, keeping list
    /// order, and passes each element map to ParseStruct_SvConquestBattleAttackLog_Core. For a list
    /// of three maps the new array has length 3 and i takes the values 0, 1 and 2. An empty list
    /// still replaces target, with a zero-length array.
    /// </summary>
    public static void ParseStructArray_SvConquestBattleAttackLog( Dictionary<string, object> dictionary, string stName, ref SvConquestBattleAttackLog[] target, ref StringBuilder stringBuilder)
    {
        if ( dictionary.ContainsKey(stName) )
        {
            // The value must be a List<object>. Any other runtime type makes this cast throw
            // InvalidCastException. A null value passes the cast but makes the Count read on the
            // next line throw NullReferenceException.
            List<object> listObject = (List<object>)dictionary[stName];
            // target is replaced before the loop runs. If a later element fails to cast, the
            // caller therefore already holds the new array, with the elements not yet reached
            // still at their default value.
            target = new SvConquestBattleAttackLog[listObject.Count];
            int i=0;
            foreach( object o in listObject )
            {	
                // A fresh instance goes into the slot first, so the _Core routine fills an element
                // of its own and never sees whatever the slot held before.
                target[i] = new SvConquestBattleAttackLog();
                // Each list element must itself be a key/value map. A number, a string or a nested
                // list here throws InvalidCastException and ends the whole conversion.
                Dictionary<string, object> dict = (Dictionary<string,object>) o;
                ParseStruct_SvConquestBattleAttackLog_Core( dict, ref target[i], ref stringBuilder);
                i++;
            }
        }
        else
        {
            // A missing key is reported, not thrown. target keeps the value the caller passed in,
            // which may be null for an array, so callers that index the result need that case in
            // mind.
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Jagged version. The outer list under stName holds inner lists, and each inner list becomes a
    /// row array of records. For [[a, b], []] the result has two rows: row 0 has length 2, and row
    /// 1 has length 0, an empty array rather than null.
    /// </summary>
    public static void ParseStructArrayArray_SvConquestBattleAttackLog( Dictionary<string, object> dictionary, string stName, ref SvConquestBattleAttackLog[][] target, ref StringBuilder stringBuilder)
    {
        if ( dictionary.ContainsKey(stName) )
        {
            List<object> listListObject = (List<object>)dictionary[stName];
            target = new SvConquestBattleAttackLog[listListObject.Count][];
            int i=0;
            // Because the foreach variable is typed List<object>, every outer element is cast to
            // it. A map or a scalar at this level throws InvalidCastException.
            foreach( List<object> o in listListObject )
            {
                // The row length comes from this inner list alone, so rows can differ in length.
                target[i] = new SvConquestBattleAttackLog[o.Count];
                // j starts again at zero for each row, while i keeps counting rows.
                int j=0;
                foreach( object obj in o )
                {
                    target[i][j] = new SvConquestBattleAttackLog();
                    Dictionary<string, object> dict = (Dictionary<string,object>) obj;
                    ParseStruct_SvConquestBattleAttackLog_Core( dict, ref target[i][j], ref stringBuilder);
                    j++;
                }
                i++;
            }
        }
        else
        {
            // Same missing-key rule as the flat version: only a message is added, and the jagged
            // target is not replaced.
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Fills an enemy base record from three keys: base_id and is_destroyed as ints, and
    /// defense_soldiers as an array of SvUserHeroData read by that type's own array parser.
    /// is_destroyed is read with ParseInt, so the flag is held as a number.
    /// </summary>
    private static void ParseStruct_SvConquestBattleAttackLogEnemyBaseInfo_Core( Dictionary<string, object> dictionary, ref SvConquestBattleAttackLogEnemyBaseInfo target, ref StringBuilder stringBuilder)
    {
        ParseInt( dictionary, "base_id", ref target.base_id, ref stringBuilder);
        ParseStructArray_SvUserHeroData( dictionary, "defense_soldiers", ref target.defense_soldiers, ref stringBuilder);
        ParseInt( dictionary, "is_destroyed", ref target.is_destroyed, ref stringBuilder);
    }
    /// <summary>
    /// Single-record wrapper. It reads the map stored under stName and fills a new
    /// SvConquestBattleAttackLogEnemyBaseInfo from it.
    /// </summary>
    public static void ParseStruct_SvConquestBattleAttackLogEnemyBaseInfo( Dictionary<string, object> dictionary, string stName, ref SvConquestBattleAttackLogEnemyBaseInfo target, ref StringBuilder stringBuilder)
    {
        if ( dictionary.ContainsKey(stName) )
        {
            // target is replaced only after the key is known to exist, so a missing key leaves the
            // caller's value unchanged.
            target = new SvConquestBattleAttackLogEnemyBaseInfo();
            // The value under the key must be a map. Any other non-null type makes this cast throw
            // InvalidCastException before target is filled.
            Dictionary<string, object> dict = (Dictionary<string,object>) dictionary[stName];
            ParseStruct_SvConquestBattleAttackLogEnemyBaseInfo_Core(dict, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Same list-to-array conversion as the attack log version. Each element map goes through the
    /// enemy base _Core routine above, so every element reads base_id, defense_soldiers and
    /// is_destroyed.
    /// </summary>
    public static void ParseStructArray_SvConquestBattleAttackLogEnemyBaseInfo( Dictionary<string, object> dictionary, string stName, ref SvConquestBattleAttackLogEnemyBaseInfo[] target, ref StringBuilder stringBuilder)
    {
        if ( dictionary.ContainsKey(stName) )
        {
            List<object> listObject = (List<object>)dictionary[stName];
            // The array size equals the list count, and the loop below fills every slot, so no
            // trailing empty slots remain.
            target = new SvConquestBattleAttackLogEnemyBaseInfo[listObject.Count];
            int i=0;
            foreach( object o in listObject )
            {	
                target[i] = new SvConquestBattleAttackLogEnemyBaseInfo();
                Dictionary<string, object> dict = (Dictionary<string,object>) o;
                ParseStruct_SvConquestBattleAttackLogEnemyBaseInfo_Core( dict, ref target[i], ref stringBuilder);
                i++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Jagged form for enemy base records. Every outer entry must be a list of maps. An empty inner
    /// list gives an empty row, and an empty outer list gives an array with no rows.
    /// </summary>
    public static void ParseStructArrayArray_SvConquestBattleAttackLogEnemyBaseInfo( Dictionary<string, object> dictionary, string stName, ref SvConquestBattleAttackLogEnemyBaseInfo[][] target, ref StringBuilder stringBuilder)
    {
        if ( dictionary.ContainsKey(stName) )
        {
            List<object> listListObject = (List<object>)dictionary[stName];
            target = new SvConquestBattleAttackLogEnemyBaseInfo[listListObject.Count][];
            int i=0;
            foreach( List<object> o in listListObject )
            {
                // Each row is sized from its own inner list before any element is parsed into it.
                target[i] = new SvConquestBattleAttackLogEnemyBaseInfo[o.Count];
                int j=0;
                foreach( object obj in o )
                {
                    target[i][j] = new SvConquestBattleAttackLogEnemyBaseInfo();
                    Dictionary<string, object> dict = (Dictionary<string,object>) obj;
                    ParseStruct_SvConquestBattleAttackLogEnemyBaseInfo_Core( dict, ref target[i][j], ref stringBuilder);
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
    /// Fills the defence log bundle from two keys, "defense_log" and "my_defense_deck". Each is
    /// read with the array wrappers for SvConquestBattleDefenceLog and
    /// SvConquestBattleDefenceLogMyDeck found further down in this file. The keys are looked up
    /// separately: if one is absent, its field keeps the value it had on the fresh record and its
    /// own convert error line is written, while the other key is still parsed.
    /// </summary>
    private static void ParseStruct_SvConquestBattleDefenceLogs_Core( Dictionary<string, object> dictionary, ref SvConquestBattleDefenceLogs target, ref StringBuilder stringBuilder)
    {
        ParseStructArray_SvConquestBattleDefenceLog( dictionary, "defense_log", ref target.defense_log, ref stringBuilder);
        ParseStructArray_SvConquestBattleDefenceLogMyDeck( dictionary, "my_defense_deck", ref target.my_defense_deck, ref stringBuilder);
    }
    /// <summary>
    /// Entry point for a bundle stored under stName. When both inner keys are present, the bundle
    /// ends up holding two arrays built by the array wrappers further down.
    /// </summary>
    public static void ParseStruct_SvConquestBattleDefenceLogs( Dictionary<string, object> dictionary, string stName, ref SvConquestBattleDefenceLogs target, ref StringBuilder stringBuilder)
    {
        if ( dictionary.ContainsKey(stName) )
        {
            // The new bundle is created here, so fields whose keys are missing stay at the new
            // record's defaults and do not carry over from the caller's earlier value.
            target = new SvConquestBattleDefenceLogs();
            Dictionary<string, object> dict = (Dictionary<string,object>) dictionary[stName];
            ParseStruct_SvConquestBattleDefenceLogs_Core(dict, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Array of bundles. Each element map goes through the bundle _Core routine, which in turn
    /// builds its own log and deck arrays, so one call here can fill three levels of records.
    /// </summary>
    public static void ParseStructArray_SvConquestBattleDefenceLogs( Dictionary<string, object> dictionary, string stName, ref SvConquestBattleDefenceLogs[] target, ref StringBuilder stringBuilder)
    {
        if ( dictionary.ContainsKey(stName) )
        {
            List<object> listObject = (List<object>)dictionary[stName];
            target = new SvConquestBattleDefenceLogs[listObject.Count];
            int i=0;
            foreach( object o in listObject )
            {	
                target[i] = new SvConquestBattleDefenceLogs();
                Dictionary<string, object> dict = (Dictionary<string,object>) o;
                ParseStruct_SvConquestBattleDefenceLogs_Core( dict, ref target[i], ref stringBuilder);
                i++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Jagged array of bundles. The nesting rules match the other jagged wrappers: outer entries
    /// must be lists, and inner entries must be maps.
    /// </summary>
    public static void ParseStructArrayArray_SvConquestBattleDefenceLogs( Dictionary<string, object> dictionary, string stName, ref SvConquestBattleDefenceLogs[][] target, ref StringBuilder stringBuilder)
    {
        if ( dictionary.ContainsKey(stName) )
        {
            List<object> listListObject = (List<object>)dictionary[stName];
            target = new SvConquestBattleDefenceLogs[listListObject.Count][];
            int i=0;
            foreach( List<object> o in listListObject )
            {
                target[i] = new SvConquestBattleDefenceLogs[o.Count];
                int j=0;
                foreach( object obj in o )
                {
                    target[i][j] = new SvConquestBattleDefenceLogs();
                    Dictionary<string, object> dict = (Dictionary<string,object>) obj;
                    ParseStruct_SvConquestBattleDefenceLogs_Core( dict, ref target[i][j], ref stringBuilder);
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
    /// Reads one defence entry. User id, name and level, enemy_user_rank, is_won and clear_rate are
    /// read first, then destroyed_base_ids as an int array and time as a long. time is the only
    /// field here stored as a long, and destroyed_base_ids is the only array.
    /// </summary>
    private static void ParseStruct_SvConquestBattleDefenceLog_Core( Dictionary<string, object> dictionary, ref SvConquestBattleDefenceLog target, ref StringBuilder stringBuilder)
    {
        ParseInt( dictionary, "user_id", ref target.user_id, ref stringBuilder);
        ParseString( dictionary, "user_name", ref target.user_name, ref stringBuilder);
        ParseInt( dictionary, "user_level", ref target.user_level, ref stringBuilder);
        ParseInt( dictionary, "enemy_user_rank", ref target.enemy_user_rank, ref stringBuilder);
        ParseInt( dictionary, "is_won", ref target.is_won, ref stringBuilder);
        ParseInt( dictionary, "clear_rate", ref target.clear_rate, ref stringBuilder);
        ParseIntArray( dictionary, "destroyed_base_ids", ref target.destroyed_base_ids, ref stringBuilder);
        ParseLong( dictionary, "time", ref target.time, ref stringBuilder);
    }
    /// <summary>
    /// Single defence entry under stName. It follows the same create-then-fill order as the other
    /// single-record wrappers.
    /// </summary>
    public static void ParseStruct_SvConquestBattleDefenceLog( Dictionary<string, object> dictionary, string stName, ref SvConquestBattleDefenceLog target, ref StringBuilder stringBuilder)
    {
        if ( dictionary.ContainsKey(stName) )
        {
            target = new SvConquestBattleDefenceLog();
            Dictionary<string, object> dict = (Dictionary<string,object>) dictionary[stName];
            ParseStruct_SvConquestBattleDefenceLog_Core(dict, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Builds the defense_log array used by the bundle _Core routine above. The list order under
    /// the key is kept, element for element.
    /// </summary>
    public static void ParseStructArray_SvConquestBattleDefenceLog( Dictionary<string, object> dictionary, string stName, ref SvConquestBattleDefenceLog[] target, ref StringBuilder stringBuilder)
    {
        if ( dictionary.ContainsKey(stName) )
        {
            List<object> listObject = (List<object>)dictionary[stName];
            target = new SvConquestBattleDefenceLog[listObject.Count];
            int i=0;
            foreach( object o in listObject )
            {	
                target[i] = new SvConquestBattleDefenceLog();
                Dictionary<string, object> dict = (Dictionary<string,object>) o;
                // Each element goes through the defence log _Core routine, which reads eight keys
                // from that element's map.
                ParseStruct_SvConquestBattleDefenceLog_Core( dict, ref target[i], ref stringBuilder);
                i++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Jagged form of defence entries. Each inner list becomes one row, sized from that list's
    /// count.
    /// </summary>
    public static void ParseStructArrayArray_SvConquestBattleDefenceLog( Dictionary<string, object> dictionary, string stName, ref SvConquestBattleDefenceLog[][] target, ref StringBuilder stringBuilder)
    {
        if ( dictionary.ContainsKey(stName) )
        {
            List<object> listListObject = (List<object>)dictionary[stName];
            target = new SvConquestBattleDefenceLog[listListObject.Count][];
            int i=0;
            foreach( List<object> o in listListObject )
            {
                target[i] = new SvConquestBattleDefenceLog[o.Count];
                int j=0;
                foreach( object obj in o )
                {
                    target[i][j] = new SvConquestBattleDefenceLog();
                    Dictionary<string, object> dict = (Dictionary<string,object>) obj;
                    ParseStruct_SvConquestBattleDefenceLog_Core( dict, ref target[i][j], ref stringBuilder);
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
    /// Deck record. It reads base_id and the defense_soldiers hero array, the same two keys the
    /// enemy base record reads, but not is_destroyed.
    /// </summary>
    private static void ParseStruct_SvConquestBattleDefenceLogMyDeck_Core( Dictionary<string, object> dictionary, ref SvConquestBattleDefenceLogMyDeck target, ref StringBuilder stringBuilder)
    {
        ParseInt( dictionary, "base_id", ref target.base_id, ref stringBuilder);
        ParseStructArray_SvUserHeroData( dictionary, "defense_soldiers", ref target.defense_soldiers, ref stringBuilder);
    }
    /// <summary>
    /// Single deck record read from the map under stName.
    /// </summary>
    public static void ParseStruct_SvConquestBattleDefenceLogMyDeck( Dictionary<string, object> dictionary, string stName, ref SvConquestBattleDefenceLogMyDeck target, ref StringBuilder stringBuilder)
    {
        if ( dictionary.ContainsKey(stName) )
        {
            target = new SvConquestBattleDefenceLogMyDeck();
            Dictionary<string, object> dict = (Dictionary<string,object>) dictionary[stName];
            ParseStruct_SvConquestBattleDefenceLogMyDeck_Core(dict, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Builds the my_defense_deck array used by the bundle _Core routine above. Each list element
    /// must be a map.
    /// </summary>
    public static void ParseStructArray_SvConquestBattleDefenceLogMyDeck( Dictionary<string, object> dictionary, string stName, ref SvConquestBattleDefenceLogMyDeck[] target, ref StringBuilder stringBuilder)
    {
        if ( dictionary.ContainsKey(stName) )
        {
            List<object> listObject = (List<object>)dictionary[stName];
            target = new SvConquestBattleDefenceLogMyDeck[listObject.Count];
            int i=0;
            foreach( object o in listObject )
            {	
                target[i] = new SvConquestBattleDefenceLogMyDeck();
                Dictionary<string, object> dict = (Dictionary<string,object>) o;
                ParseStruct_SvConquestBattleDefenceLogMyDeck_Core( dict, ref target[i], ref stringBuilder);
                i++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Jagged form of deck records. It has the same row-by-row sizing and casting rules as the
    /// other jagged wrappers.
    /// </summary>
    public static void ParseStructArrayArray_SvConquestBattleDefenceLogMyDeck( Dictionary<string, object> dictionary, string stName, ref SvConquestBattleDefenceLogMyDeck[][] target, ref StringBuilder stringBuilder)
    {
        if ( dictionary.ContainsKey(stName) )
        {
            List<object> listListObject = (List<object>)dictionary[stName];
            target = new SvConquestBattleDefenceLogMyDeck[listListObject.Count][];
            int i=0;
            foreach( List<object> o in listListObject )
            {
                target[i] = new SvConquestBattleDefenceLogMyDeck[o.Count];
                int j=0;
                foreach( object obj in o )
                {
                    target[i][j] = new SvConquestBattleDefenceLogMyDeck();
                    Dictionary<string, object> dict = (Dictionary<string,object>) obj;
                    ParseStruct_SvConquestBattleDefenceLogMyDeck_Core( dict, ref target[i][j], ref stringBuilder);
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
    /// Reads a skill definition. Four effect slots are read as matching id/number pairs, from
    /// skill_effect_id1 with skill_effect_num1 through skill_effect_id4 with skill_effect_num4; the
    /// ids are ints and the amounts are floats. require_league_ids is read with ParseString, so
    /// that field is a string, unlike destroyed_base_ids in the defence entry.
    /// </summary>
    private static void ParseStruct_SvConquestUserSkillInfo_Core( Dictionary<string, object> dictionary, ref SvConquestUserSkillInfo target, ref StringBuilder stringBuilder)
    {
        ParseInt( dictionary, "skill_id", ref target.skill_id, ref stringBuilder);
        ParseString( dictionary, "skill_name_id", ref target.skill_name_id, ref stringBuilder);
        ParseString( dictionary, "skill_description_id", ref target.skill_description_id, ref stringBuilder);
        ParseInt( dictionary, "require_base_level", ref target.require_base_level, ref stringBuilder);
        ParseString( dictionary, "require_league_ids", ref target.require_league_ids, ref stringBuilder);
        ParseInt( dictionary, "use_count", ref target.use_count, ref stringBuilder);
        ParseInt( dictionary, "sort_num", ref target.sort_num, ref stringBuilder);
        ParseInt( dictionary, "require_condition_id", ref target.require_condition_id, ref stringBuilder);
        ParseInt( dictionary, "require_condition_num", ref target.require_condition_num, ref stringBuilder);
        ParseInt( dictionary, "skill_effect_id1", ref target.skill_effect_id1, ref stringBuilder);
        ParseFloat( dictionary, "skill_effect_num1", ref target.skill_effect_num1, ref stringBuilder);
        ParseInt( dictionary, "skill_effect_id2", ref target.skill_effect_id2, ref stringBuilder);
        ParseFloat( dictionary, "skill_effect_num2", ref target.skill_effect_num2, ref stringBuilder);
        ParseInt( dictionary, "skill_effect_id3", ref target.skill_effect_id3, ref stringBuilder);
        ParseFloat( dictionary, "skill_effect_num3", ref target.skill_effect_num3, ref stringBuilder);
        ParseInt( dictionary, "skill_effect_id4", ref target.skill_effect_id4, ref stringBuilder);
        ParseFloat( dictionary, "skill_effect_num4", ref target.skill_effect_num4, ref stringBuilder);
    }
    /// <summary>
    /// Single skill definition under stName. A missing key leaves target unchanged and adds one
    /// line to the builder.
    /// </summary>
    public static void ParseStruct_SvConquestUserSkillInfo( Dictionary<string, object> dictionary, string stName, ref SvConquestUserSkillInfo target, ref StringBuilder stringBuilder)
    {
        if ( dictionary.ContainsKey(stName) )
        {
            target = new SvConquestUserSkillInfo();
            Dictionary<string, object> dict = (Dictionary<string,object>) dictionary[stName];
            ParseStruct_SvConquestUserSkillInfo_Core(dict, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Array of skill definitions, one per list element, in list order.
    /// </summary>
    public static void ParseStructArray_SvConquestUserSkillInfo( Dictionary<string, object> dictionary, string stName, ref SvConquestUserSkillInfo[] target, ref StringBuilder stringBuilder)
    {
        if ( dictionary.ContainsKey(stName) )
        {
            List<object> listObject = (List<object>)dictionary[stName];
            target = new SvConquestUserSkillInfo[listObject.Count];
            int i=0;
            foreach( object o in listObject )
            {	
                target[i] = new SvConquestUserSkillInfo();
                Dictionary<string, object> dict = (Dictionary<string,object>) o;
                // Each element is filled through the skill info _Core routine, which reads
                // seventeen keys from that element's map.
                ParseStruct_SvConquestUserSkillInfo_Core( dict, ref target[i], ref stringBuilder);
                i++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Jagged array of skill definitions. An empty inner list gives an empty row rather than null.
    /// </summary>
    public static void ParseStructArrayArray_SvConquestUserSkillInfo( Dictionary<string, object> dictionary, string stName, ref SvConquestUserSkillInfo[][] target, ref StringBuilder stringBuilder)
    {
        if ( dictionary.ContainsKey(stName) )
        {
            List<object> listListObject = (List<object>)dictionary[stName];
            target = new SvConquestUserSkillInfo[listListObject.Count][];
            int i=0;
            foreach( List<object> o in listListObject )
            {
                target[i] = new SvConquestUserSkillInfo[o.Count];
                int j=0;
                foreach( object obj in o )
                {
                    target[i][j] = new SvConquestUserSkillInfo();
                    Dictionary<string, object> dict = (Dictionary<string,object>) obj;
                    ParseStruct_SvConquestUserSkillInfo_Core( dict, ref target[i][j], ref stringBuilder);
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
    /// Reads the same keys as the skill info reader, with enable_count_left read straight after
    /// skill_id. The two readers are separate methods, so a key added to one must also be added to
    /// the other for them to stay matched.
    /// </summary>
    private static void ParseStruct_SvReadyConquestSkill_Core( Dictionary<string, object> dictionary, ref SvReadyConquestSkill target, ref StringBuilder stringBuilder)
    {
        ParseInt( dictionary, "skill_id", ref target.skill_id, ref stringBuilder);
        ParseInt( dictionary, "enable_count_left", ref target.enable_count_left, ref stringBuilder);
        ParseString( dictionary, "skill_name_id", ref target.skill_name_id, ref stringBuilder);
        ParseString( dictionary, "skill_description_id", ref target.skill_description_id, ref stringBuilder);
        ParseInt( dictionary, "require_base_level", ref target.require_base_level, ref stringBuilder);
        ParseString( dictionary, "require_league_ids", ref target.require_league_ids, ref stringBuilder);
        ParseInt( dictionary, "use_count", ref target.use_count, ref stringBuilder);
        ParseInt( dictionary, "sort_num", ref target.sort_num, ref stringBuilder);
        ParseInt( dictionary, "require_condition_id", ref target.require_condition_id, ref stringBuilder);
        ParseInt( dictionary, "require_condition_num", ref target.require_condition_num, ref stringBuilder);
        ParseInt( dictionary, "skill_effect_id1", ref target.skill_effect_id1, ref stringBuilder);
        ParseFloat( dictionary, "skill_effect_num1", ref target.skill_effect_num1, ref stringBuilder);
        ParseInt( dictionary, "skill_effect_id2", ref target.skill_effect_id2, ref stringBuilder);
        ParseFloat( dictionary, "skill_effect_num2", ref target.skill_effect_num2, ref stringBuilder);
        ParseInt( dictionary, "skill_effect_id3", ref target.skill_effect_id3, ref stringBuilder);
        ParseFloat( dictionary, "skill_effect_num3", ref target.skill_effect_num3, ref stringBuilder);
        ParseInt( dictionary, "skill_effect_id4", ref target.skill_effect_id4, ref stringBuilder);
        ParseFloat( dictionary, "skill_effect_num4", ref target.skill_effect_num4, ref stringBuilder);
    }
    /// <summary>
    /// Single ready skill under stName. It is created fresh, then filled by the _Core routine
    /// above.
    /// </summary>
    public static void ParseStruct_SvReadyConquestSkill( Dictionary<string, object> dictionary, string stName, ref SvReadyConquestSkill target, ref StringBuilder stringBuilder)
    {
        if ( dictionary.ContainsKey(stName) )
        {
            target = new SvReadyConquestSkill();
            Dictionary<string, object> dict = (Dictionary<string,object>) dictionary[stName];
            ParseStruct_SvReadyConquestSkill_Core(dict, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Array of ready skills. Its size comes from the list count, and every slot is filled in
    /// order.
    /// </summary>
    public static void ParseStructArray_SvReadyConquestSkill( Dictionary<string, object> dictionary, string stName, ref SvReadyConquestSkill[] target, ref StringBuilder stringBuilder)
    {
        if ( dictionary.ContainsKey(stName) )
        {
            List<object> listObject = (List<object>)dictionary[stName];
            target = new SvReadyConquestSkill[listObject.Count];
            int i=0;
            foreach( object o in listObject )
            {	
                target[i] = new SvReadyConquestSkill();
                Dictionary<string, object> dict = (Dictionary<string,object>) o;
                ParseStruct_SvReadyConquestSkill_Core( dict, ref target[i], ref stringBuilder);
                i++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Jagged array of ready skills. Rows are sized one by one from their inner lists.
    /// </summary>
    public static void ParseStructArrayArray_SvReadyConquestSkill( Dictionary<string, object> dictionary, string stName, ref SvReadyConquestSkill[][] target, ref StringBuilder stringBuilder)
    {
        if ( dictionary.ContainsKey(stName) )
        {
            List<object> listListObject = (List<object>)dictionary[stName];
            target = new SvReadyConquestSkill[listListObject.Count][];
            int i=0;
            foreach( List<object> o in listListObject )
            {
                target[i] = new SvReadyConquestSkill[o.Count];
                int j=0;
                foreach( object obj in o )
                {
                    target[i][j] = new SvReadyConquestSkill();
                    Dictionary<string, object> dict = (Dictionary<string,object>) obj;
                    ParseStruct_SvReadyConquestSkill_Core( dict, ref target[i][j], ref stringBuilder);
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
    /// A hero icon is five int fields read from its map: hero_id, hero_level, hero_rarity,
    /// hero_awakening and hero_job_level. None of them is nested.
    /// </summary>
    private static void ParseStruct_SvConquestHeroIcon_Core( Dictionary<string, object> dictionary, ref SvConquestHeroIcon target, ref StringBuilder stringBuilder)
    {
        ParseInt( dictionary, "hero_id", ref target.hero_id, ref stringBuilder);
        ParseInt( dictionary, "hero_level", ref target.hero_level, ref stringBuilder);
        ParseInt( dictionary, "hero_rarity", ref target.hero_rarity, ref stringBuilder);
        ParseInt( dictionary, "hero_awakening", ref target.hero_awakening, ref stringBuilder);
        ParseInt( dictionary, "hero_job_level", ref target.hero_job_level, ref stringBuilder);
    }
    /// <summary>
    /// Single hero icon under stName. If the key is missing, the caller's icon is left as it was.
    /// </summary>
    public static void ParseStruct_SvConquestHeroIcon( Dictionary<string, object> dictionary, string stName, ref SvConquestHeroIcon target, ref StringBuilder stringBuilder)
    {
        if ( dictionary.ContainsKey(stName) )
        {
            target = new SvConquestHeroIcon();
            Dictionary<string, object> dict = (Dictionary<string,object>) dictionary[stName];
            ParseStruct_SvConquestHeroIcon_Core(dict, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Array of hero icons built from the list under stName. An empty list gives a zero-length
    /// array.
    /// </summary>
    public static void ParseStructArray_SvConquestHeroIcon( Dictionary<string, object> dictionary, string stName, ref SvConquestHeroIcon[] target, ref StringBuilder stringBuilder)
    {
        if ( dictionary.ContainsKey(stName) )
        {
            List<object> listObject = (List<object>)dictionary[stName];
            target = new SvConquestHeroIcon[listObject.Count];
            int i=0;
            foreach( object o in listObject )
            {	
                target[i] = new SvConquestHeroIcon();
                Dictionary<string, object> dict = (Dictionary<string,object>) o;
                ParseStruct_SvConquestHeroIcon_Core( dict, ref target[i], ref stringBuilder);
                i++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Jagged array of hero icons. Every outer entry must be a list, and every inner entry must be
    /// a map.
    /// </summary>
    public static void ParseStructArrayArray_SvConquestHeroIcon( Dictionary<string, object> dictionary, string stName, ref SvConquestHeroIcon[][] target, ref StringBuilder stringBuilder)
    {
        if ( dictionary.ContainsKey(stName) )
        {
            List<object> listListObject = (List<object>)dictionary[stName];
            target = new SvConquestHeroIcon[listListObject.Count][];
            int i=0;
            foreach( List<object> o in listListObject )
            {
                target[i] = new SvConquestHeroIcon[o.Count];
                int j=0;
                foreach( object obj in o )
                {
                    target[i][j] = new SvConquestHeroIcon();
                    Dictionary<string, object> dict = (Dictionary<string,object>) obj;
                    ParseStruct_SvConquestHeroIcon_Core( dict, ref target[i][j], ref stringBuilder);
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
    /// Daily mission record. It reads mission_id and place_id, the pair max_val and val, and three
    /// int flags (is_received, is_completed, is_latest). Then it reads reward_list through the
    /// SvItemData array reader, and title_text and explain_text as strings.
    /// </summary>
    private static void ParseStruct_SvDailyMission_Core( Dictionary<string, object> dictionary, ref SvDailyMission target, ref StringBuilder stringBuilder)
    {
        ParseInt( dictionary, "mission_id", ref target.mission_id, ref stringBuilder);
        ParseInt( dictionary, "place_id", ref target.place_id, ref stringBuilder);
        ParseInt( dictionary, "max_val", ref target.max_val, ref stringBuilder);
        ParseInt( dictionary, "val", ref target.val, ref stringBuilder);
        ParseInt( dictionary, "is_received", ref target.is_received, ref stringBuilder);
        ParseInt( dictionary, "is_completed", ref target.is_completed, ref stringBuilder);
        ParseInt( dictionary, "is_latest", ref target.is_latest, ref stringBuilder);
        ParseStructArray_SvItemData( dictionary, "reward_list", ref target.reward_list, ref stringBuilder);
        ParseString( dictionary, "title_text", ref target.title_text, ref stringBuilder);
        ParseString( dictionary, "explain_text", ref target.explain_text, ref stringBuilder);
    }
    /// <summary>
    /// Single mission under stName. It is created fresh, so keys missing inside its map leave the
    /// new record's defaults in place.
    /// </summary>
    public static void ParseStruct_SvDailyMission( Dictionary<string, object> dictionary, string stName, ref SvDailyMission target, ref StringBuilder stringBuilder)
    {
        if ( dictionary.ContainsKey(stName) )
        {
            target = new SvDailyMission();
            Dictionary<string, object> dict = (Dictionary<string,object>) dictionary[stName];
            ParseStruct_SvDailyMission_Core(dict, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Array of missions, one per list element, in list order. Each element's reward_list becomes
    /// its own nested array.
    /// </summary>
    public static void ParseStructArray_SvDailyMission( Dictionary<string, object> dictionary, string stName, ref SvDailyMission[] target, ref StringBuilder stringBuilder)
    {
        if ( dictionary.ContainsKey(stName) )
        {
            List<object> listObject = (List<object>)dictionary[stName];
            target = new SvDailyMission[listObject.Count];
            int i=0;
            foreach( object o in listObject )
            {	
                target[i] = new SvDailyMission();
                Dictionary<string, object> dict = (Dictionary<string,object>) o;
                // Each mission map goes through the mission _Core routine, including its nested
                // reward_list parse.
                ParseStruct_SvDailyMission_Core( dict, ref target[i], ref stringBuilder);
                i++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Jagged array of missions. Each inner list becomes a row sized from its own count.
    /// </summary>
    public static void ParseStructArrayArray_SvDailyMission( Dictionary<string, object> dictionary, string stName, ref SvDailyMission[][] target, ref StringBuilder stringBuilder)
    {
        if ( dictionary.ContainsKey(stName) )
        {
            List<object> listListObject = (List<object>)dictionary[stName];
            target = new SvDailyMission[listListObject.Count][];
            int i=0;
            foreach( List<object> o in listListObject )
            {
                target[i] = new SvDailyMission[o.Count];
                int j=0;
                foreach( object obj in o )
                {
                    target[i][j] = new SvDailyMission();
                    Dictionary<string, object> dict = (Dictionary<string,object>) obj;
                    ParseStruct_SvDailyMission_Core( dict, ref target[i][j], ref stringBuilder);
                    j++;
                }
                i++;
            }
        }
        else
        {
            // A missing key writes one line and leaves the jagged target as the caller passed it.
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

}
