/*
 * Converts decoded server responses, held as nested Dictionary<string, object> and List<object>
 * trees, into typed records for regulation battles, hero effect rates, campaigns, quest status
 * rates, conquest sites, conquest terms and hub defense decks. Each record type has a private
 * _Core method that copies named keys from one entry's dictionary into the record's fields through
 * the shared scalar parsers. Public wrappers find stName in a parent dictionary and build a single
 * record, an array, a jagged array or an id-keyed dictionary by calling that core once per
 * element. Every wrapper here shares the caller's StringBuilder as an error log. A missing stName
 * appends "convert error <stName>" and leaves target as it was, so many keys can be parsed before
 * the log is checked once.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public partial class ServerResponseParseHelper
{
    /// <summary>
    /// Builds a jagged array from a list of lists under stName, parsing each inner element with the
    /// SvRaidEnemyData core. For example, a value shaped [[a, b], [], [c]] yields an outer length
    /// of 3 and rows of length 2, 0 and 1.
    /// </summary>
    public static void ParseStructArrayArray_SvRaidEnemyData(Dictionary<string, object> dictionary, string stName, ref SvRaidEnemyData[][] target, ref StringBuilder stringBuilder)
    {
        // The key check is the only validation at this level. If the key is absent, target keeps
        // whatever it held before, including an array left by an earlier call.
        if (dictionary.ContainsKey(stName))
	    {
		    // This is a direct cast, so the value must really be a List<object>. A value of any
		    // other type throws InvalidCastException and is not logged.
		    List<object> outerList = (List<object>) dictionary[stName];
            // The outer array is sized to the exact list count, so the loop fills every slot. An
            // empty list produces a zero-length array, not null.
            target = new SvRaidEnemyData[outerList.Count][];
            int count = 0;
            // The typed foreach variable casts each outer element to List<object>. Every element
            // must itself be a list, or the loop throws at that element.
            foreach (List<object> list in outerList)
            {
                // Each row is sized to its own inner list, so rows can differ in length.
                target[count] = new SvRaidEnemyData[list.Count];
                int count2 = 0;
                foreach (object obj in list)
                {
                    // A fresh instance is created for every slot, so no parsed values carry over
                    // from the previous element.
                    target[count][count2] = new SvRaidEnemyData();
			        Dictionary<string, object> inDictionary = (Dictionary<string, object>)obj;
                    // Passing the array element by ref lets the core write the parsed fields
                    // straight into the slot.
                    ParseStruct_SvRaidEnemyData_Core(inDictionary, ref target[count][count2], ref stringBuilder);
                    count2++;
                }
                count++;
            }
	    }
	    else
	    {
            // A missing key is logged rather than thrown. Parsing of sibling keys can go on, and
            // the caller learns of the gap only by reading stringBuilder.
            stringBuilder.AppendLine(string.Format("convert error {0}", stName));
	    }
    }

	/// <summary>
	/// Reads the regulation battle keys from one already-unwrapped entry into target. This method
	/// checks no keys itself; each key is handed to ParseInt, ParseIntArray, ParseLong or
	/// ParseString.
	/// </summary>
	private static void ParseStruct_SvRegulationBattle_Core(Dictionary<string, object> dictionary, ref SvRegulationBattle target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
		// condition_ids is read as an int array, so one battle can carry several condition ids.
		ParseIntArray(dictionary, "condition_ids", ref target.condition_ids, ref stringBuilder);
		ParseInt(dictionary, "battle_type", ref target.battle_type, ref stringBuilder);
		// The info window and the battle window are each stored as a start/end pair of longs,
		// copied as received. Nothing here checks that a start comes before its end, or that the
		// two windows relate in any order.
		ParseLong(dictionary, "start_tm_info", ref target.start_tm_info, ref stringBuilder);
		ParseLong(dictionary, "end_tm_info", ref target.end_tm_info, ref stringBuilder);
		ParseLong(dictionary, "start_tm_battle", ref target.start_tm_battle, ref stringBuilder);
		ParseLong(dictionary, "end_tm_battle", ref target.end_tm_battle, ref stringBuilder);
		// infoUrl is stored as the raw string and is not checked as a URL.
		ParseString(dictionary, "infoUrl", ref target.infoUrl, ref stringBuilder);
		ParseInt(dictionary, "notice_flg", ref target.notice_flg, ref stringBuilder);
	}

	/// <summary>
	/// Parses the single nested entry under stName into one SvRegulationBattle.
	/// </summary>
	public static void ParseStruct_SvRegulationBattle(Dictionary<string, object> dictionary, string stName, ref SvRegulationBattle target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			// target is replaced by a new instance before parsing. The result therefore reflects
			// only this response's entry, not fields from an earlier value.
			target = new SvRegulationBattle();
			// The value under stName must be a nested dictionary. A list or a scalar here throws
			// InvalidCastException.
			Dictionary<string, object> inDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvRegulationBattle_Core(inDictionary, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine(string.Format("convert error {0}", stName));
		}
	}
   /// <summary>
   /// Parses a flat list of entries into an array in list order, so index i of the result comes
   /// from element i of the list.
   /// </summary>
   public static void ParseStructArray_SvRegulationBattle(Dictionary<string, object> dictionary, string stName, ref SvRegulationBattle[] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
	    {
		    List<object> outerList = (List<object>) dictionary[stName];
            // The array always has as many slots as the list has elements, whether or not each
            // element parses cleanly.
            target = new SvRegulationBattle[outerList.Count];
            int count = 0;
            foreach (object obj in outerList)
            {
                // The slot is initialised before the core writes into it by ref.
                target[count] = new SvRegulationBattle();
	            // Every list element must be a Dictionary<string, object>. Any other element type
	            // throws partway through, leaving later slots unfilled.
	            Dictionary<string, object> inDictionary = (Dictionary<string, object>)obj;
                ParseStruct_SvRegulationBattle_Core(inDictionary, ref target[count], ref stringBuilder);
                count++;
            }
	    }
	    else
        {
            stringBuilder.AppendLine(string.Format("convert error {0}", stName));
        }
    }

    /// <summary>
    /// This is the same jagged-array shape as the raid enemy version, but each element goes through
    /// the regulation battle core.
    /// </summary>
    public static void ParseStructArrayArray_SvRegulationBattle(Dictionary<string, object> dictionary, string stName, ref SvRegulationBattle[][] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> outerList = (List<object>)dictionary[stName];
            target = new SvRegulationBattle[outerList.Count][];
            int count = 0;
            // Each outer element is cast to List<object> by the foreach, so a flat list of entries
            // is not accepted here.
            foreach (List<object> list in outerList)
            {
                target[count] = new SvRegulationBattle[list.Count];
                int count2 = 0;
                foreach (object obj in list)
                {
                    // Each inner slot gets its own new record before it is parsed.
                    target[count][count2] = new SvRegulationBattle();
                    Dictionary<string, object> inDictionary = (Dictionary<string, object>)obj;
                    ParseStruct_SvRegulationBattle_Core(inDictionary, ref target[count][count2], ref stringBuilder);
                    count2++;
                }
                count++;
            }
        }
        else
        {
            // On a missing key, only the log line is written and target is not reset.
            stringBuilder.AppendLine(string.Format("convert error {0}", stName));
        }
    }

   /// <summary>
   /// Indexes a list of regulation battle entries by the id each entry parses to. Storing uses the
   /// indexer, so a repeated id replaces the earlier record. For example, ids 5, 7 and 5 give two
   /// keys, and key 5 holds the third entry.
   /// </summary>
   public static void ParseStructDictionary_SvRegulationBattle(Dictionary<string, object> dictionary, string stName, ref Dictionary<int, SvRegulationBattle> target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
	    {
		    List<object> outerList = (List<object>) dictionary[stName];
            // A new dictionary is created on every successful call, so records from an earlier
            // call are dropped rather than merged in.
            target = new Dictionary<int, SvRegulationBattle>();
            int count = 0;
            foreach (object obj in outerList)
            {
	            // The entry is parsed into a temporary first, because its key is only known after
	            // the core has read id.
	            SvRegulationBattle _temp_SvRegulationBattle = new SvRegulationBattle();
		        Dictionary<string, object> inDictionary = (Dictionary<string, object>)obj;
                ParseStruct_SvRegulationBattle_Core(inDictionary, ref _temp_SvRegulationBattle, ref stringBuilder);
                // This is indexer assignment rather than Add, so a duplicate id overwrites the
                // earlier record instead of throwing.
                target[_temp_SvRegulationBattle.id] = _temp_SvRegulationBattle;
                count++;
            }
	    }
	    else
	    {
            stringBuilder.AppendLine(string.Format("convert error {0}", stName));
	    }
    }

	/// <summary>
	/// Ties a regulation battle id and a hero id to four float multipliers for attack, HP, cannon
	/// skill and cannon interval. The values are stored as read, with no range check here.
	/// </summary>
	private static void ParseStruct_SvRegulationBattleHeroEffect_Core(Dictionary<string, object> dictionary, ref SvRegulationBattleHeroEffect target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "reg_btl_id", ref target.reg_btl_id, ref stringBuilder);
		ParseInt(dictionary, "hero_id", ref target.hero_id, ref stringBuilder);
		ParseFloat(dictionary, "rate_atk", ref target.rate_atk, ref stringBuilder);
		ParseFloat(dictionary, "rate_hp", ref target.rate_hp, ref stringBuilder);
		ParseFloat(dictionary, "rate_cnn_skill", ref target.rate_cnn_skill, ref stringBuilder);
		ParseFloat(dictionary, "rate_cnn_interval", ref target.rate_cnn_interval, ref stringBuilder);
	}

	/// <summary>
	/// This is the single-entry wrapper for the hero effect record, and it replaces target only
	/// when stName exists.
	/// </summary>
	public static void ParseStruct_SvRegulationBattleHeroEffect(Dictionary<string, object> dictionary, string stName, ref SvRegulationBattleHeroEffect target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			target = new SvRegulationBattleHeroEffect();
			Dictionary<string, object> inDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvRegulationBattleHeroEffect_Core(inDictionary, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine(string.Format("convert error {0}", stName));
		}
	}
   /// <summary>
   /// Parses a list of hero effect entries in order. Several entries may share a hero_id, and all
   /// of them are kept because the result is an array.
   /// </summary>
   public static void ParseStructArray_SvRegulationBattleHeroEffect(Dictionary<string, object> dictionary, string stName, ref SvRegulationBattleHeroEffect[] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
	    {
		    List<object> outerList = (List<object>) dictionary[stName];
            target = new SvRegulationBattleHeroEffect[outerList.Count];
            int count = 0;
            foreach (object obj in outerList)
            {
                // Each slot gets a new instance, so one entry's rates never fill a gap in the next
                // entry.
                target[count] = new SvRegulationBattleHeroEffect();
	            Dictionary<string, object> inDictionary = (Dictionary<string, object>)obj;
                ParseStruct_SvRegulationBattleHeroEffect_Core(inDictionary, ref target[count], ref stringBuilder);
                count++;
            }
	    }
	    else
        {
            stringBuilder.AppendLine(string.Format("convert error {0}", stName));
        }
    }

    /// <summary>
    /// Builds a jagged array of hero effects, with one row per inner list and rows free to differ
    /// in length.
    /// </summary>
    public static void ParseStructArrayArray_SvRegulationBattleHeroEffect(Dictionary<string, object> dictionary, string stName, ref SvRegulationBattleHeroEffect[][] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> outerList = (List<object>)dictionary[stName];
            target = new SvRegulationBattleHeroEffect[outerList.Count][];
            int count = 0;
            foreach (List<object> list in outerList)
            {
                target[count] = new SvRegulationBattleHeroEffect[list.Count];
                int count2 = 0;
                foreach (object obj in list)
                {
                    // Each inner element is initialised and parsed in place through its array
                    // slot.
                    target[count][count2] = new SvRegulationBattleHeroEffect();
                    Dictionary<string, object> inDictionary = (Dictionary<string, object>)obj;
                    ParseStruct_SvRegulationBattleHeroEffect_Core(inDictionary, ref target[count][count2], ref stringBuilder);
                    count2++;
                }
                count++;
            }
        }
        else
        {
            // A missing key leaves any previous jagged array in target unchanged.
            stringBuilder.AppendLine(string.Format("convert error {0}", stName));
        }
    }

	/// <summary>
	/// Reads one campaign entry: the event id, the cpn string, a start/end pair of longs, a
	/// campaign URL, a banner image string and an int platform value. The strings are kept verbatim
	/// and the time pair is not checked for order.
	/// </summary>
	private static void ParseStruct_SvCroProCampaign_Core(Dictionary<string, object> dictionary, ref SvCroProCampaign target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "event_id", ref target.event_id, ref stringBuilder);
		ParseString(dictionary, "cpn", ref target.cpn, ref stringBuilder);
		ParseLong(dictionary, "start_ts", ref target.start_ts, ref stringBuilder);
		ParseLong(dictionary, "end_ts", ref target.end_ts, ref stringBuilder);
		ParseString(dictionary, "campaign_url", ref target.campaign_url, ref stringBuilder);
		ParseString(dictionary, "banner_img", ref target.banner_img, ref stringBuilder);
		ParseInt(dictionary, "platform", ref target.platform, ref stringBuilder);
	}

	/// <summary>
	/// This is the single-entry wrapper for a campaign; it needs the value under stName to be a
	/// dictionary.
	/// </summary>
	public static void ParseStruct_SvCroProCampaign(Dictionary<string, object> dictionary, string stName, ref SvCroProCampaign target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			target = new SvCroProCampaign();
			Dictionary<string, object> inDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvCroProCampaign_Core(inDictionary, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine(string.Format("convert error {0}", stName));
		}
	}
   /// <summary>
   /// Parses a list of campaign entries into an array that keeps the server's order.
   /// </summary>
   public static void ParseStructArray_SvCroProCampaign(Dictionary<string, object> dictionary, string stName, ref SvCroProCampaign[] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
	    {
		    List<object> outerList = (List<object>) dictionary[stName];
            target = new SvCroProCampaign[outerList.Count];
            int count = 0;
            foreach (object obj in outerList)
            {
                // The slot is created before the core writes fields into it by ref.
                target[count] = new SvCroProCampaign();
	            Dictionary<string, object> inDictionary = (Dictionary<string, object>)obj;
                ParseStruct_SvCroProCampaign_Core(inDictionary, ref target[count], ref stringBuilder);
                count++;
            }
	    }
	    else
        {
            stringBuilder.AppendLine(string.Format("convert error {0}", stName));
        }
    }

    /// <summary>
    /// This is the jagged-array form for campaigns. Each outer element must be a list of entry
    /// dictionaries.
    /// </summary>
    public static void ParseStructArrayArray_SvCroProCampaign(Dictionary<string, object> dictionary, string stName, ref SvCroProCampaign[][] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> outerList = (List<object>)dictionary[stName];
            target = new SvCroProCampaign[outerList.Count][];
            int count = 0;
            foreach (List<object> list in outerList)
            {
                target[count] = new SvCroProCampaign[list.Count];
                int count2 = 0;
                foreach (object obj in list)
                {
                    target[count][count2] = new SvCroProCampaign();
                    Dictionary<string, object> inDictionary = (Dictionary<string, object>)obj;
                    // Each inner entry is parsed directly into its slot through a ref to the array
                    // element.
                    ParseStruct_SvCroProCampaign_Core(inDictionary, ref target[count][count2], ref stringBuilder);
                    count2++;
                }
                count++;
            }
        }
        else
        {
            stringBuilder.AppendLine(string.Format("convert error {0}", stName));
        }
    }

	/// <summary>
	/// Reads the quest battle status rate keys: an id plus six float multipliers for hero, cannon
	/// and ship stats. The id read here is the key that
	/// ParseStructDictionary_SvQuestBattleStatusRateData uses.
	/// </summary>
	private static void ParseStruct_SvQuestBattleStatusRateData_Core(Dictionary<string, object> dictionary, ref SvQuestBattleStatusRateData target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
		ParseFloat(dictionary, "atk_rate", ref target.atk_rate, ref stringBuilder);
		ParseFloat(dictionary, "hp_rate", ref target.hp_rate, ref stringBuilder);
		ParseFloat(dictionary, "cannon_atk_rate", ref target.cannon_atk_rate, ref stringBuilder);
		ParseFloat(dictionary, "cannon_atk_speed_rate", ref target.cannon_atk_speed_rate, ref stringBuilder);
		ParseFloat(dictionary, "ship_hp_rate", ref target.ship_hp_rate, ref stringBuilder);
		ParseFloat(dictionary, "ship_atk_rate", ref target.ship_atk_rate, ref stringBuilder);
	}

	/// <summary>
	/// This is the single-entry wrapper for quest status rates. It replaces target only when stName
	/// is present.
	/// </summary>
	public static void ParseStruct_SvQuestBattleStatusRateData(Dictionary<string, object> dictionary, string stName, ref SvQuestBattleStatusRateData target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			target = new SvQuestBattleStatusRateData();
			Dictionary<string, object> inDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvQuestBattleStatusRateData_Core(inDictionary, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine(string.Format("convert error {0}", stName));
		}
	}
   /// <summary>
   /// Parses a list of quest status rate entries into an array of the same length and order.
   /// </summary>
   public static void ParseStructArray_SvQuestBattleStatusRateData(Dictionary<string, object> dictionary, string stName, ref SvQuestBattleStatusRateData[] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
	    {
		    List<object> outerList = (List<object>) dictionary[stName];
            target = new SvQuestBattleStatusRateData[outerList.Count];
            int count = 0;
            foreach (object obj in outerList)
            {
                target[count] = new SvQuestBattleStatusRateData();
	            Dictionary<string, object> inDictionary = (Dictionary<string, object>)obj;
                ParseStruct_SvQuestBattleStatusRateData_Core(inDictionary, ref target[count], ref stringBuilder);
                count++;
            }
	    }
	    else
        {
            stringBuilder.AppendLine(string.Format("convert error {0}", stName));
        }
    }

    /// <summary>
    /// This is the jagged-array form for quest status rates. Outer and inner lengths follow the
    /// lists exactly, so an empty inner list gives an empty row.
    /// </summary>
    public static void ParseStructArrayArray_SvQuestBattleStatusRateData(Dictionary<string, object> dictionary, string stName, ref SvQuestBattleStatusRateData[][] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> outerList = (List<object>)dictionary[stName];
            target = new SvQuestBattleStatusRateData[outerList.Count][];
            int count = 0;
            foreach (List<object> list in outerList)
            {
                target[count] = new SvQuestBattleStatusRateData[list.Count];
                int count2 = 0;
                foreach (object obj in list)
                {
                    target[count][count2] = new SvQuestBattleStatusRateData();
                    Dictionary<string, object> inDictionary = (Dictionary<string, object>)obj;
                    ParseStruct_SvQuestBattleStatusRateData_Core(inDictionary, ref target[count][count2], ref stringBuilder);
                    count2++;
                }
                count++;
            }
        }
        else
        {
            stringBuilder.AppendLine(string.Format("convert error {0}", stName));
        }
    }

   /// <summary>
   /// Indexes quest status rate entries by their parsed id. A later entry with the same id
   /// overwrites an earlier one, so the dictionary can hold fewer records than the list had
   /// elements.
   /// </summary>
   public static void ParseStructDictionary_SvQuestBattleStatusRateData(Dictionary<string, object> dictionary, string stName, ref Dictionary<int, SvQuestBattleStatusRateData> target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
	    {
		    List<object> outerList = (List<object>) dictionary[stName];
            target = new Dictionary<int, SvQuestBattleStatusRateData>();
            int count = 0;
            foreach (object obj in outerList)
            {
	            // A temporary is needed because the dictionary key comes from the entry's own id
	            // field.
	            SvQuestBattleStatusRateData _temp_SvQuestBattleStatusRateData = new SvQuestBattleStatusRateData();
		        Dictionary<string, object> inDictionary = (Dictionary<string, object>)obj;
                ParseStruct_SvQuestBattleStatusRateData_Core(inDictionary, ref _temp_SvQuestBattleStatusRateData, ref stringBuilder);
                // Overwriting by indexer keeps the last entry for each id. For example, three
                // entries with ids 1, 1 and 2 leave two keys, and key 1 holds the second entry.
                target[_temp_SvQuestBattleStatusRateData.id] = _temp_SvQuestBattleStatusRateData;
                count++;
            }
	    }
	    else
	    {
            stringBuilder.AppendLine(string.Format("convert error {0}", stName));
	    }
    }

	/// <summary>
	/// Reads a conquest site's base_id and enable_tier_from. Just these two keys are read from the
	/// entry.
	/// </summary>
	private static void ParseStruct_SvConquestSiteBase_Core(Dictionary<string, object> dictionary, ref SvConquestSiteBase target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "base_id", ref target.base_id, ref stringBuilder);
		ParseInt(dictionary, "enable_tier_from", ref target.enable_tier_from, ref stringBuilder);
	}

	/// <summary>
	/// This is the single-entry wrapper for a conquest site record.
	/// </summary>
	public static void ParseStruct_SvConquestSiteBase(Dictionary<string, object> dictionary, string stName, ref SvConquestSiteBase target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			target = new SvConquestSiteBase();
			Dictionary<string, object> inDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvConquestSiteBase_Core(inDictionary, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine(string.Format("convert error {0}", stName));
		}
	}
   /// <summary>
   /// Parses a list of conquest site entries in order. Duplicate base_id values are all kept, since
   /// the result is an array.
   /// </summary>
   public static void ParseStructArray_SvConquestSiteBase(Dictionary<string, object> dictionary, string stName, ref SvConquestSiteBase[] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
	    {
		    List<object> outerList = (List<object>) dictionary[stName];
            target = new SvConquestSiteBase[outerList.Count];
            int count = 0;
            foreach (object obj in outerList)
            {
                target[count] = new SvConquestSiteBase();
	            Dictionary<string, object> inDictionary = (Dictionary<string, object>)obj;
                ParseStruct_SvConquestSiteBase_Core(inDictionary, ref target[count], ref stringBuilder);
                count++;
            }
	    }
	    else
        {
            stringBuilder.AppendLine(string.Format("convert error {0}", stName));
        }
    }

    /// <summary>
    /// This is the jagged-array form for conquest sites. Each outer element must itself be a list.
    /// </summary>
    public static void ParseStructArrayArray_SvConquestSiteBase(Dictionary<string, object> dictionary, string stName, ref SvConquestSiteBase[][] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> outerList = (List<object>)dictionary[stName];
            target = new SvConquestSiteBase[outerList.Count][];
            int count = 0;
            foreach (List<object> list in outerList)
            {
                target[count] = new SvConquestSiteBase[list.Count];
                int count2 = 0;
                foreach (object obj in list)
                {
                    target[count][count2] = new SvConquestSiteBase();
                    Dictionary<string, object> inDictionary = (Dictionary<string, object>)obj;
                    ParseStruct_SvConquestSiteBase_Core(inDictionary, ref target[count][count2], ref stringBuilder);
                    count2++;
                }
                count++;
            }
        }
        else
        {
            stringBuilder.AppendLine(string.Format("convert error {0}", stName));
        }
    }

	/// <summary>
	/// Reads one row linking a term id, a base id and an effect group id. The three ints are stored
	/// as received.
	/// </summary>
	private static void ParseStruct_SvConquestTermUseEffectBase_Core(Dictionary<string, object> dictionary, ref SvConquestTermUseEffectBase target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "term_id", ref target.term_id, ref stringBuilder);
		ParseInt(dictionary, "base_id", ref target.base_id, ref stringBuilder);
		ParseInt(dictionary, "effect_group_id", ref target.effect_group_id, ref stringBuilder);
	}

	/// <summary>
	/// This is the single-entry wrapper for a term/base/effect-group row.
	/// </summary>
	public static void ParseStruct_SvConquestTermUseEffectBase(Dictionary<string, object> dictionary, string stName, ref SvConquestTermUseEffectBase target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			target = new SvConquestTermUseEffectBase();
			Dictionary<string, object> inDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvConquestTermUseEffectBase_Core(inDictionary, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine(string.Format("convert error {0}", stName));
		}
	}
   /// <summary>
   /// Parses a list of term/base/effect rows into an array in list order.
   /// </summary>
   public static void ParseStructArray_SvConquestTermUseEffectBase(Dictionary<string, object> dictionary, string stName, ref SvConquestTermUseEffectBase[] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
	    {
		    List<object> outerList = (List<object>) dictionary[stName];
            target = new SvConquestTermUseEffectBase[outerList.Count];
            int count = 0;
            foreach (object obj in outerList)
            {
                target[count] = new SvConquestTermUseEffectBase();
	            Dictionary<string, object> inDictionary = (Dictionary<string, object>)obj;
                ParseStruct_SvConquestTermUseEffectBase_Core(inDictionary, ref target[count], ref stringBuilder);
                count++;
            }
	    }
	    else
        {
            stringBuilder.AppendLine(string.Format("convert error {0}", stName));
        }
    }

    /// <summary>
    /// This is the jagged-array form for term/base/effect rows, with rows sized to their inner
    /// lists.
    /// </summary>
    public static void ParseStructArrayArray_SvConquestTermUseEffectBase(Dictionary<string, object> dictionary, string stName, ref SvConquestTermUseEffectBase[][] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> outerList = (List<object>)dictionary[stName];
            target = new SvConquestTermUseEffectBase[outerList.Count][];
            int count = 0;
            foreach (List<object> list in outerList)
            {
                target[count] = new SvConquestTermUseEffectBase[list.Count];
                int count2 = 0;
                foreach (object obj in list)
                {
                    target[count][count2] = new SvConquestTermUseEffectBase();
                    Dictionary<string, object> inDictionary = (Dictionary<string, object>)obj;
                    ParseStruct_SvConquestTermUseEffectBase_Core(inDictionary, ref target[count][count2], ref stringBuilder);
                    count2++;
                }
                count++;
            }
        }
        else
        {
            stringBuilder.AppendLine(string.Format("convert error {0}", stName));
        }
    }

	/// <summary>
	/// Reads one conquest term's schedule as seven longs: the provision start and end, the battle
	/// start, the last sally time, the battle end, and the result start and end. It also reads an
	/// int maximum conquest point. None of the times are checked against each other here.
	/// </summary>
	private static void ParseStruct_SvConquestTermBase_Core(Dictionary<string, object> dictionary, ref SvConquestTermBase target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "term_id", ref target.term_id, ref stringBuilder);
		ParseLong(dictionary, "provision_start_time", ref target.provision_start_time, ref stringBuilder);
		ParseLong(dictionary, "provision_end_time", ref target.provision_end_time, ref stringBuilder);
		ParseLong(dictionary, "battle_start_time", ref target.battle_start_time, ref stringBuilder);
		ParseLong(dictionary, "last_sally_time", ref target.last_sally_time, ref stringBuilder);
		ParseLong(dictionary, "battle_end_time", ref target.battle_end_time, ref stringBuilder);
		ParseLong(dictionary, "result_start_time", ref target.result_start_time, ref stringBuilder);
		ParseLong(dictionary, "result_end_time", ref target.result_end_time, ref stringBuilder);
		ParseInt(dictionary, "max_conquest_point", ref target.max_conquest_point, ref stringBuilder);
	}

	/// <summary>
	/// This is the single-entry wrapper for a conquest term. A new record replaces target before
	/// parsing.
	/// </summary>
	public static void ParseStruct_SvConquestTermBase(Dictionary<string, object> dictionary, string stName, ref SvConquestTermBase target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			target = new SvConquestTermBase();
			Dictionary<string, object> inDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvConquestTermBase_Core(inDictionary, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine(string.Format("convert error {0}", stName));
		}
	}
   /// <summary>
   /// Parses a list of conquest term entries into an array of the same length and order.
   /// </summary>
   public static void ParseStructArray_SvConquestTermBase(Dictionary<string, object> dictionary, string stName, ref SvConquestTermBase[] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
	    {
		    List<object> outerList = (List<object>) dictionary[stName];
            target = new SvConquestTermBase[outerList.Count];
            int count = 0;
            foreach (object obj in outerList)
            {
                target[count] = new SvConquestTermBase();
	            Dictionary<string, object> inDictionary = (Dictionary<string, object>)obj;
                ParseStruct_SvConquestTermBase_Core(inDictionary, ref target[count], ref stringBuilder);
                count++;
            }
	    }
	    else
        {
            stringBuilder.AppendLine(string.Format("convert error {0}", stName));
        }
    }

    /// <summary>
    /// This is the jagged-array form for conquest terms. A non-list outer element throws from the
    /// foreach cast.
    /// </summary>
    public static void ParseStructArrayArray_SvConquestTermBase(Dictionary<string, object> dictionary, string stName, ref SvConquestTermBase[][] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> outerList = (List<object>)dictionary[stName];
            target = new SvConquestTermBase[outerList.Count][];
            int count = 0;
            foreach (List<object> list in outerList)
            {
                target[count] = new SvConquestTermBase[list.Count];
                int count2 = 0;
                foreach (object obj in list)
                {
                    target[count][count2] = new SvConquestTermBase();
                    Dictionary<string, object> inDictionary = (Dictionary<string, object>)obj;
                    ParseStruct_SvConquestTermBase_Core(inDictionary, ref target[count][count2], ref stringBuilder);
                    count2++;
                }
                count++;
            }
        }
        else
        {
            stringBuilder.AppendLine(string.Format("convert error {0}", stName));
        }
    }

	/// <summary>
	/// Uses the same field layout as the regulation battle hero effect core, but the first key is
	/// term_id instead of reg_btl_id. Each rate belongs to a conquest term and a hero.
	/// </summary>
	private static void ParseStruct_SvConquestBattleHeroEffect_Core(Dictionary<string, object> dictionary, ref SvConquestBattleHeroEffect target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "term_id", ref target.term_id, ref stringBuilder);
		ParseInt(dictionary, "hero_id", ref target.hero_id, ref stringBuilder);
		ParseFloat(dictionary, "rate_atk", ref target.rate_atk, ref stringBuilder);
		ParseFloat(dictionary, "rate_hp", ref target.rate_hp, ref stringBuilder);
		ParseFloat(dictionary, "rate_cnn_skill", ref target.rate_cnn_skill, ref stringBuilder);
		ParseFloat(dictionary, "rate_cnn_interval", ref target.rate_cnn_interval, ref stringBuilder);
	}

	/// <summary>
	/// This is the single-entry wrapper for a conquest hero effect.
	/// </summary>
	public static void ParseStruct_SvConquestBattleHeroEffect(Dictionary<string, object> dictionary, string stName, ref SvConquestBattleHeroEffect target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			target = new SvConquestBattleHeroEffect();
			Dictionary<string, object> inDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvConquestBattleHeroEffect_Core(inDictionary, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine(string.Format("convert error {0}", stName));
		}
	}
   /// <summary>
   /// Parses a list of conquest hero effect entries in order. Repeated term and hero pairs are all
   /// kept.
   /// </summary>
   public static void ParseStructArray_SvConquestBattleHeroEffect(Dictionary<string, object> dictionary, string stName, ref SvConquestBattleHeroEffect[] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
	    {
		    List<object> outerList = (List<object>) dictionary[stName];
            target = new SvConquestBattleHeroEffect[outerList.Count];
            int count = 0;
            foreach (object obj in outerList)
            {
                target[count] = new SvConquestBattleHeroEffect();
	            Dictionary<string, object> inDictionary = (Dictionary<string, object>)obj;
                ParseStruct_SvConquestBattleHeroEffect_Core(inDictionary, ref target[count], ref stringBuilder);
                count++;
            }
	    }
	    else
        {
            stringBuilder.AppendLine(string.Format("convert error {0}", stName));
        }
    }

    /// <summary>
    /// This is the jagged-array form for conquest hero effects.
    /// </summary>
    public static void ParseStructArrayArray_SvConquestBattleHeroEffect(Dictionary<string, object> dictionary, string stName, ref SvConquestBattleHeroEffect[][] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> outerList = (List<object>)dictionary[stName];
            target = new SvConquestBattleHeroEffect[outerList.Count][];
            int count = 0;
            foreach (List<object> list in outerList)
            {
                target[count] = new SvConquestBattleHeroEffect[list.Count];
                int count2 = 0;
                foreach (object obj in list)
                {
                    target[count][count2] = new SvConquestBattleHeroEffect();
                    Dictionary<string, object> inDictionary = (Dictionary<string, object>)obj;
                    ParseStruct_SvConquestBattleHeroEffect_Core(inDictionary, ref target[count][count2], ref stringBuilder);
                    count2++;
                }
                count++;
            }
        }
        else
        {
            stringBuilder.AppendLine(string.Format("convert error {0}", stName));
        }
    }

	/// <summary>
	/// Reads a hub defense deck entry: base number and level, hero count, gold and material costs,
	/// the deck itself and an int enable flag. The deck is a nested list that is parsed within the
	/// same entry.
	/// </summary>
	private static void ParseStruct_ConquestMapHubDefenseDeckData_Core(Dictionary<string, object> dictionary, ref ConquestMapHubDefenseDeckData target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "base_no", ref target.base_no, ref stringBuilder);
		ParseInt(dictionary, "base_level", ref target.base_level, ref stringBuilder);
		ParseInt(dictionary, "hero_num", ref target.hero_num, ref stringBuilder);
		ParseInt(dictionary, "req_gold", ref target.req_gold, ref stringBuilder);
		ParseInt(dictionary, "req_conquest_material", ref target.req_conquest_material, ref stringBuilder);
		// The entry's own dictionary is passed down as the parent, so defense_deck is looked up
		// inside this entry and not in the outer response. This is how one level of nesting
		// carries into the sortie ship array parser.
		ParseStructArray_SvSortieShipData(dictionary, "defense_deck", ref target.defense_deck, ref stringBuilder);
		ParseInt(dictionary, "is_deck_enable", ref target.is_deck_enable, ref stringBuilder);
	}

	/// <summary>
	/// This is the single-entry wrapper for a defense deck. Its nested deck array is rebuilt along
	/// with the rest of the new record.
	/// </summary>
	public static void ParseStruct_ConquestMapHubDefenseDeckData(Dictionary<string, object> dictionary, string stName, ref ConquestMapHubDefenseDeckData target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			target = new ConquestMapHubDefenseDeckData();
			Dictionary<string, object> inDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_ConquestMapHubDefenseDeckData_Core(inDictionary, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine(string.Format("convert error {0}", stName));
		}
	}
   /// <summary>
   /// Parses a list of hub defense deck entries into an array in list order. Every element runs the
   /// nested deck parse, so each element's defense_deck is read separately.
   /// </summary>
   public static void ParseStructArray_ConquestMapHubDefenseDeckData(Dictionary<string, object> dictionary, string stName, ref ConquestMapHubDefenseDeckData[] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
	    {
		    List<object> outerList = (List<object>) dictionary[stName];
            target = new ConquestMapHubDefenseDeckData[outerList.Count];
            int count = 0;
            foreach (object obj in outerList)
            {
                // Each slot gets a new record before parsing, so one entry's deck array never
                // carries into another slot.
                target[count] = new ConquestMapHubDefenseDeckData();
	            Dictionary<string, object> inDictionary = (Dictionary<string, object>)obj;
                ParseStruct_ConquestMapHubDefenseDeckData_Core(inDictionary, ref target[count], ref stringBuilder);
                count++;
            }
	    }
	    else
        {
            // A missing list key is logged here in the same way as in the other wrappers, and
            // target is left as it was.
            stringBuilder.AppendLine(string.Format("convert error {0}", stName));
        }
    }
}
