/*
 * Turns a decoded tree of string-keyed dictionaries and List<object> sequences into typed records
 * for crew growth and rarity types, unit types, unit selling prices, quests, quest reward packs,
 * items and fixed quest rewards. Record types have a private _Core method that copies named fields
 * one at a time through shared scalar parsers such as ParseInt, ParseFloat and ParseString. Where
 * a field is itself a list of records, _Core hands it to another record's array parser, so parsing
 * follows the nesting of the data. Public wrappers look up a key in the parent dictionary and
 * build one record, a flat array, a jagged array, or for some types an id-keyed dictionary,
 * calling _Core for each element. When the key is absent, each wrapper appends "convert error "
 * plus the key to the shared StringBuilder and leaves target as the caller passed it, so one
 * builder gathers every missing key across a whole parse.
 */
using System.Collections.Generic;

public partial class ServerResponseParseHelper {
	/// <summary>
	/// Builds a flat array from the list stored under stName: one new element per list entry, each
	/// filled by the matching _Core through ref target[i]. The value must be a List&lt;object&gt;
	/// whose entries are Dictionary&lt;string, object&gt;. Any other runtime type makes the cast
	/// throw InvalidCastException, and a null value makes l.Count throw NullReferenceException.
	/// </summary>
	public static void ParseStructArray_SvCrewGrowthTypeData(Dictionary<string, object> dictionary, string stName, ref SvCrewGrowthTypeData[] target, ref System.Text.StringBuilder stringBuilder)
	{
		// The error is logged only when the key is absent. target is then left untouched, so it
		// keeps whatever array, or null, the caller passed in.
		if(dictionary.ContainsKey(stName)) {
			List<object> l = (List<object>)dictionary[stName];
			// A present key always replaces target with a new array sized to the list, so old
			// contents are dropped rather than merged. An empty list yields a zero-length array
			// and no log entry.
			target = new SvCrewGrowthTypeData[l.Count];
			int i = 0;
			foreach(object o in l) {
				// The slot gets a fresh instance first so _Core writes into a new record. Passing
				// ref target[i] lets _Core update the array element itself rather than a local
				// copy.
				target[i] = new SvCrewGrowthTypeData();
				Dictionary<string, object> d = (Dictionary<string, object>)o;
				ParseStruct_SvCrewGrowthTypeData_Core(d, ref target[i], ref stringBuilder);
				++i;
			}
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Same as the flat version but for a list of lists, producing a jagged array whose rows can
	/// differ in length. For example, a value of [[a, b], [c]] gives target.Length 2,
	/// target[0].Length 2 and target[1].Length 1, and _Core runs three times.
	/// </summary>
	public static void ParseStructArrayArray_SvCrewGrowthTypeData(Dictionary<string, object> dictionary, string stName, ref SvCrewGrowthTypeData[][] target, ref System.Text.StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)) {
			List<object> l = (List<object>)dictionary[stName];
			target = new SvCrewGrowthTypeData[l.Count][];
			int i = 0;
			// The foreach variable's type casts each outer entry to List<object>. Every outer
			// entry must therefore itself be a list, or the loop throws InvalidCastException.
			foreach(List<object> ol in l) {
				target[i] = new SvCrewGrowthTypeData[ol.Count];
				// j restarts at 0 for each row; i and j together address the element being filled.
				int j = 0;
				foreach(object o in ol) {
					target[i][j] = new SvCrewGrowthTypeData();
					Dictionary<string, object> d = (Dictionary<string, object>)o;
					ParseStruct_SvCrewGrowthTypeData_Core(d, ref target[i][j], ref stringBuilder);
					++j;
				}
				++i;
			}
		} else {
			// Same log text as the flat version, so the log alone does not show which shape of
			// parse found the key missing.
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Fills a rarity-type record from one dictionary in two steps. It reads the scalar
	/// rarity_type, then hands the nested list under "rarity" to the rarity array parser, so one
	/// call fills the whole array field.
	/// </summary>
	private static void ParseStruct_SvCrewRarityTypeData_Core(Dictionary<string, object> dictionary, ref SvCrewRarityTypeData target, ref System.Text.StringBuilder stringBuilder)
	{
		ParseInt(dictionary,"rarity_type",ref target.rarity_type, ref stringBuilder);
		ParseStructArray_SvCrewRarityData(dictionary,"rarity",ref target.rarity, ref stringBuilder);
	}
	/// <summary>
	/// Parses a single record nested under stName, which must be an object rather than a list, and
	/// stores it in target. A missing key is logged and target is left as passed.
	/// </summary>
	public static void ParseStruct_SvCrewRarityTypeData(Dictionary<string, object> dictionary, string stName, ref SvCrewRarityTypeData target, ref System.Text.StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)) {
 			// target is replaced before filling, so nothing from the record the caller passed in
 			// carries over. Only what _Core writes differs from the new instance's initial values.
 			target = new SvCrewRarityTypeData();
			Dictionary<string, object> d = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvCrewRarityTypeData_Core(d, ref target, ref stringBuilder);
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Array form for rarity-type records. Each element's own nested "rarity" array is built during
	/// that element's _Core call, so one call here can parse two levels of records.
	/// </summary>
	public static void ParseStructArray_SvCrewRarityTypeData(Dictionary<string, object> dictionary, string stName, ref SvCrewRarityTypeData[] target, ref System.Text.StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)) {
			List<object> l = (List<object>)dictionary[stName];
			target = new SvCrewRarityTypeData[l.Count];
			int i = 0;
			foreach(object o in l) {
				target[i] = new SvCrewRarityTypeData();
				Dictionary<string, object> d = (Dictionary<string, object>)o;
				ParseStruct_SvCrewRarityTypeData_Core(d, ref target[i], ref stringBuilder);
				++i;
			}
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Jagged form for rarity-type records. Each innermost element still builds its own nested
	/// "rarity" array through _Core.
	/// </summary>
	public static void ParseStructArrayArray_SvCrewRarityTypeData(Dictionary<string, object> dictionary, string stName, ref SvCrewRarityTypeData[][] target, ref System.Text.StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)) {
			List<object> l = (List<object>)dictionary[stName];
			target = new SvCrewRarityTypeData[l.Count][];
			int i = 0;
			foreach(List<object> ol in l) {
				target[i] = new SvCrewRarityTypeData[ol.Count];
				int j = 0;
				foreach(object o in ol) {
					target[i][j] = new SvCrewRarityTypeData();
					Dictionary<string, object> d = (Dictionary<string, object>)o;
					ParseStruct_SvCrewRarityTypeData_Core(d, ref target[i][j], ref stringBuilder);
					++j;
				}
				++i;
			}
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Copies unit-type fields by key name, choosing the parser by each field's type. ParseInt
	/// reads id and speed, ParseString reads the text fields, ParseFloat reads the range, height
	/// and time values, and ParseStringArray reads the two job_change lists. The id read here is
	/// also the key ParseStructDictionary_SvUnitTypeData uses, so it must stay among the parsed
	/// fields.
	/// </summary>
	private static void ParseStruct_SvUnitTypeData_Core(Dictionary<string, object> dictionary, ref SvUnitTypeData target, ref System.Text.StringBuilder stringBuilder)
	{
		ParseInt(dictionary,"id",ref target.id, ref stringBuilder);
		ParseString(dictionary,"name",ref target.name, ref stringBuilder);
		ParseString(dictionary,"desc",ref target.desc, ref stringBuilder);
		ParseInt(dictionary,"speed",ref target.speed, ref stringBuilder);
		ParseFloat(dictionary,"mast_speed",ref target.mast_speed, ref stringBuilder);
		ParseFloat(dictionary,"search_range",ref target.search_range, ref stringBuilder);
		ParseFloat(dictionary,"search_low",ref target.search_low, ref stringBuilder);
		ParseFloat(dictionary,"search_height",ref target.search_height, ref stringBuilder);
		ParseFloat(dictionary,"attack_range",ref target.attack_range, ref stringBuilder);
		ParseFloat(dictionary,"attack_low",ref target.attack_low, ref stringBuilder);
		ParseFloat(dictionary,"attack_height",ref target.attack_height, ref stringBuilder);
		ParseFloat(dictionary,"attack_time",ref target.attack_time, ref stringBuilder);
		ParseFloat(dictionary,"def_range",ref target.def_range, ref stringBuilder);
		ParseFloat(dictionary,"rand_tgt_range",ref target.rand_tgt_range, ref stringBuilder);
		ParseStringArray(dictionary,"job_change_names",ref target.job_change_names, ref stringBuilder);
		ParseStringArray(dictionary,"job_change_desc",ref target.job_change_desc, ref stringBuilder);
	}
	public static void ParseStruct_SvUnitTypeData(Dictionary<string, object> dictionary, string stName, ref SvUnitTypeData target, ref System.Text.StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)) {
 			target = new SvUnitTypeData();
			Dictionary<string, object> d = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvUnitTypeData_Core(d, ref target, ref stringBuilder);
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	public static void ParseStructArray_SvUnitTypeData(Dictionary<string, object> dictionary, string stName, ref SvUnitTypeData[] target, ref System.Text.StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)) {
			List<object> l = (List<object>)dictionary[stName];
			target = new SvUnitTypeData[l.Count];
			int i = 0;
			foreach(object o in l) {
				target[i] = new SvUnitTypeData();
				Dictionary<string, object> d = (Dictionary<string, object>)o;
				ParseStruct_SvUnitTypeData_Core(d, ref target[i], ref stringBuilder);
				++i;
			}
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	public static void ParseStructArrayArray_SvUnitTypeData(Dictionary<string, object> dictionary, string stName, ref SvUnitTypeData[][] target, ref System.Text.StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)) {
			List<object> l = (List<object>)dictionary[stName];
			target = new SvUnitTypeData[l.Count][];
			int i = 0;
			foreach(List<object> ol in l) {
				target[i] = new SvUnitTypeData[ol.Count];
				int j = 0;
				foreach(object o in ol) {
					target[i][j] = new SvUnitTypeData();
					Dictionary<string, object> d = (Dictionary<string, object>)o;
					ParseStruct_SvUnitTypeData_Core(d, ref target[i][j], ref stringBuilder);
					++j;
				}
				++i;
			}
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Builds a lookup keyed by each record's id instead of an array. The source is still a list,
	/// and each entry is parsed into a local record and then stored under its id. A present key
	/// always replaces target with a new dictionary, so entries from an earlier parse are not kept.
	/// </summary>
	public static void ParseStructDictionary_SvUnitTypeData(Dictionary<string, object> dictionary, string stName, ref Dictionary<int, SvUnitTypeData> target, ref System.Text.StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)) {
			List<object> l = (List<object>)dictionary[stName];
			target = new Dictionary<int, SvUnitTypeData>();
			int i = 0;
			foreach(object o in l) {
				// A local record is used because the slot to store into is known only after _Core
				// has read id.
				SvUnitTypeData work = new SvUnitTypeData();
				Dictionary<string, object> d = (Dictionary<string, object>)o;
				ParseStruct_SvUnitTypeData_Core(d, ref work, ref stringBuilder);
				// The indexer overwrites instead of throwing on a repeated id, so the last entry
				// wins and the dictionary can hold fewer items than the list. For example, entries
				// with ids 5, 7 and 5 give two keys, and key 5 holds the third entry.
				target[work.id] = work;
				++i;
			}
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Fills a selling-price record with its id and two integer prices, read under hero_price and
	/// crew_price. The id is the key the dictionary builder below stores under.
	/// </summary>
	private static void ParseStruct_SvUnitSellingData_Core(Dictionary<string, object> dictionary, ref SvUnitSellingData target, ref System.Text.StringBuilder stringBuilder)
	{
		ParseInt(dictionary,"id",ref target.id, ref stringBuilder);
		ParseInt(dictionary,"hero_price",ref target.hero_price, ref stringBuilder);
		ParseInt(dictionary,"crew_price",ref target.crew_price, ref stringBuilder);
	}
	public static void ParseStruct_SvUnitSellingData(Dictionary<string, object> dictionary, string stName, ref SvUnitSellingData target, ref System.Text.StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)) {
 			target = new SvUnitSellingData();
			Dictionary<string, object> d = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvUnitSellingData_Core(d, ref target, ref stringBuilder);
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	public static void ParseStructArray_SvUnitSellingData(Dictionary<string, object> dictionary, string stName, ref SvUnitSellingData[] target, ref System.Text.StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)) {
			List<object> l = (List<object>)dictionary[stName];
			target = new SvUnitSellingData[l.Count];
			int i = 0;
			foreach(object o in l) {
				target[i] = new SvUnitSellingData();
				Dictionary<string, object> d = (Dictionary<string, object>)o;
				ParseStruct_SvUnitSellingData_Core(d, ref target[i], ref stringBuilder);
				++i;
			}
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	public static void ParseStructArrayArray_SvUnitSellingData(Dictionary<string, object> dictionary, string stName, ref SvUnitSellingData[][] target, ref System.Text.StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)) {
			List<object> l = (List<object>)dictionary[stName];
			target = new SvUnitSellingData[l.Count][];
			int i = 0;
			foreach(List<object> ol in l) {
				target[i] = new SvUnitSellingData[ol.Count];
				int j = 0;
				foreach(object o in ol) {
					target[i][j] = new SvUnitSellingData();
					Dictionary<string, object> d = (Dictionary<string, object>)o;
					ParseStruct_SvUnitSellingData_Core(d, ref target[i][j], ref stringBuilder);
					++j;
				}
				++i;
			}
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Selling records keyed by id. It is built the same way as the unit-type lookup, with the same
	/// last-wins rule for repeated ids.
	/// </summary>
	public static void ParseStructDictionary_SvUnitSellingData(Dictionary<string, object> dictionary, string stName, ref Dictionary<int, SvUnitSellingData> target, ref System.Text.StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)) {
			List<object> l = (List<object>)dictionary[stName];
			// An empty list gives an empty dictionary and no log entry.
			target = new Dictionary<int, SvUnitSellingData>();
			int i = 0;
			foreach(object o in l) {
				SvUnitSellingData work = new SvUnitSellingData();
				Dictionary<string, object> d = (Dictionary<string, object>)o;
				ParseStruct_SvUnitSellingData_Core(d, ref work, ref stringBuilder);
				target[work.id] = work;
				++i;
			}
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Fills a quest record from one flat dictionary using only int, string, int-array and long
	/// parsers. None of its fields is a nested record, so no other record parser is called from
	/// here. Each key string must match the source data exactly for its field to be read.
	/// </summary>
	private static void ParseStruct_SvQuestData_Core(Dictionary<string, object> dictionary, ref SvQuestData target, ref System.Text.StringBuilder stringBuilder)
	{
		ParseInt(dictionary,"id",ref target.id, ref stringBuilder);
		ParseInt(dictionary,"area_id",ref target.area_id, ref stringBuilder);
		ParseInt(dictionary,"position_id",ref target.position_id, ref stringBuilder);
		ParseInt(dictionary,"type",ref target.type, ref stringBuilder);
		ParseString(dictionary,"title_text",ref target.title_text, ref stringBuilder);
		ParseString(dictionary,"detail_text",ref target.detail_text, ref stringBuilder);
		ParseString(dictionary,"serif_text",ref target.serif_text, ref stringBuilder);
		ParseInt(dictionary,"rts_id",ref target.rts_id, ref stringBuilder);
		ParseString(dictionary,"name_text",ref target.name_text, ref stringBuilder);
		ParseInt(dictionary,"max_sortie",ref target.max_sortie, ref stringBuilder);
		ParseInt(dictionary,"achive_condition",ref target.achive_condition, ref stringBuilder);
		ParseInt(dictionary,"time_limit",ref target.time_limit, ref stringBuilder);
		ParseInt(dictionary,"potential",ref target.potential, ref stringBuilder);
		ParseString(dictionary,"bg_model",ref target.bg_model, ref stringBuilder);
		ParseString(dictionary,"bgm_name",ref target.bgm_name, ref stringBuilder);
		ParseInt(dictionary,"enemy_atk",ref target.enemy_atk, ref stringBuilder);
		ParseInt(dictionary,"reward_pack_id",ref target.reward_pack_id, ref stringBuilder);
		ParseInt(dictionary,"win_gold",ref target.win_gold, ref stringBuilder);
		ParseInt(dictionary,"win_food",ref target.win_food, ref stringBuilder);
		ParseInt(dictionary,"win_gem",ref target.win_gem, ref stringBuilder);
		ParseInt(dictionary,"win_ship",ref target.win_ship, ref stringBuilder);
		ParseInt(dictionary,"win_sp_item_kind",ref target.win_sp_item_kind, ref stringBuilder);
		ParseInt(dictionary,"win_sp_item_id",ref target.win_sp_item_id, ref stringBuilder);
		// win_ship_list is read as an int array, separate from the scalar win_ship above it.
		ParseIntArray(dictionary,"win_ship_list",ref target.win_ship_list, ref stringBuilder);
		ParseInt(dictionary,"win_landmark",ref target.win_landmark, ref stringBuilder);
		ParseString(dictionary,"start_drama_name",ref target.start_drama_name, ref stringBuilder);
		ParseString(dictionary,"end_drama_name",ref target.end_drama_name, ref stringBuilder);
		ParseString(dictionary,"battle_start_drama_name",ref target.battle_start_drama_name, ref stringBuilder);
		ParseString(dictionary,"battle_end_drama_name",ref target.battle_end_drama_name, ref stringBuilder);
		ParseInt(dictionary,"activate_condition",ref target.activate_condition, ref stringBuilder);
		ParseInt(dictionary,"activate_parameter",ref target.activate_parameter, ref stringBuilder);
		ParseInt(dictionary,"cultivate_id1",ref target.cultivate_id1, ref stringBuilder);
		ParseInt(dictionary,"cultivate_id2",ref target.cultivate_id2, ref stringBuilder);
		ParseInt(dictionary,"cultivate_id3",ref target.cultivate_id3, ref stringBuilder);
		ParseInt(dictionary,"cultivate_map_id",ref target.cultivate_map_id, ref stringBuilder);
		ParseInt(dictionary,"awaken_hero_personal_id",ref target.awaken_hero_personal_id, ref stringBuilder);
		ParseInt(dictionary,"enable_map_object",ref target.enable_map_object, ref stringBuilder);
		ParseInt(dictionary,"is_repeatable",ref target.is_repeatable, ref stringBuilder);
		// start_time and end_time go through ParseLong, so they hold 64-bit values. Every other
		// numeric quest field is read with ParseInt or ParseIntArray.
		ParseLong(dictionary,"start_time",ref target.start_time, ref stringBuilder);
		ParseLong(dictionary,"end_time",ref target.end_time, ref stringBuilder);
		ParseInt(dictionary,"stamina_cost",ref target.stamina_cost, ref stringBuilder);
		ParseInt(dictionary,"gold_ship_num",ref target.gold_ship_num, ref stringBuilder);
		ParseInt(dictionary,"food_ship_num",ref target.food_ship_num, ref stringBuilder);
		ParseInt(dictionary,"req_cp_continue",ref target.req_cp_continue, ref stringBuilder);
		ParseInt(dictionary,"req_cp_recovery",ref target.req_cp_recovery, ref stringBuilder);
		ParseInt(dictionary,"enemy_giveup",ref target.enemy_giveup, ref stringBuilder);
		ParseInt(dictionary,"is_rare",ref target.is_rare, ref stringBuilder);
		ParseInt(dictionary,"can_continue",ref target.can_continue, ref stringBuilder);
		ParseInt(dictionary,"spd_up",ref target.spd_up, ref stringBuilder);
		// reward_pack_list and reward_fixed_list are read here as plain int arrays, not as nested
		// records. SvQuestRewardPackData and SvQuestRewardFixedData records are built only by
		// their own parsers below.
		ParseIntArray(dictionary,"reward_pack_list",ref target.reward_pack_list, ref stringBuilder);
		ParseIntArray(dictionary,"reward_fixed_list",ref target.reward_fixed_list, ref stringBuilder);
		ParseInt(dictionary,"chain_battle_round",ref target.chain_battle_round, ref stringBuilder);
		ParseString(dictionary,"suggest_deck_img",ref target.suggest_deck_img, ref stringBuilder);
		ParseString(dictionary,"suggest_description",ref target.suggest_description, ref stringBuilder);
		ParseInt(dictionary,"is_enable_helper",ref target.is_enable_helper, ref stringBuilder);
		ParseInt(dictionary,"priority",ref target.priority, ref stringBuilder);
		ParseInt(dictionary,"battle_condition_id",ref target.battle_condition_id, ref stringBuilder);
		ParseInt(dictionary,"battle_mission_id",ref target.battle_mission_id, ref stringBuilder);
		ParseInt(dictionary,"is_boss",ref target.is_boss, ref stringBuilder);
		ParseInt(dictionary,"boss_quest_id",ref target.boss_quest_id, ref stringBuilder);
		ParseInt(dictionary,"effect_type",ref target.effect_type, ref stringBuilder);
		ParseInt(dictionary,"quest_level",ref target.quest_level, ref stringBuilder);
		ParseInt(dictionary,"level_group",ref target.level_group, ref stringBuilder);
		ParseInt(dictionary,"status_rate_id",ref target.status_rate_id, ref stringBuilder);
		ParseString(dictionary,"status_rate_text",ref target.status_rate_text, ref stringBuilder);
		ParseString(dictionary,"unlock_condition_text",ref target.unlock_condition_text, ref stringBuilder);
	}
	public static void ParseStruct_SvQuestData(Dictionary<string, object> dictionary, string stName, ref SvQuestData target, ref System.Text.StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)) {
 			target = new SvQuestData();
			Dictionary<string, object> d = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvQuestData_Core(d, ref target, ref stringBuilder);
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	public static void ParseStructArray_SvQuestData(Dictionary<string, object> dictionary, string stName, ref SvQuestData[] target, ref System.Text.StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)) {
			List<object> l = (List<object>)dictionary[stName];
			target = new SvQuestData[l.Count];
			int i = 0;
			foreach(object o in l) {
				target[i] = new SvQuestData();
				Dictionary<string, object> d = (Dictionary<string, object>)o;
				ParseStruct_SvQuestData_Core(d, ref target[i], ref stringBuilder);
				++i;
			}
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	public static void ParseStructArrayArray_SvQuestData(Dictionary<string, object> dictionary, string stName, ref SvQuestData[][] target, ref System.Text.StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)) {
			List<object> l = (List<object>)dictionary[stName];
			target = new SvQuestData[l.Count][];
			int i = 0;
			foreach(List<object> ol in l) {
				target[i] = new SvQuestData[ol.Count];
				int j = 0;
				foreach(object o in ol) {
					target[i][j] = new SvQuestData();
					Dictionary<string, object> d = (Dictionary<string, object>)o;
					ParseStruct_SvQuestData_Core(d, ref target[i][j], ref stringBuilder);
					++j;
				}
				++i;
			}
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Quest lookup by id, with the same last-wins handling of repeated ids as the other dictionary
	/// builders. A present key always yields a new dictionary.
	/// </summary>
	public static void ParseStructDictionary_SvQuestData(Dictionary<string, object> dictionary, string stName, ref Dictionary<int, SvQuestData> target, ref System.Text.StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)) {
			List<object> l = (List<object>)dictionary[stName];
			target = new Dictionary<int, SvQuestData>();
			int i = 0;
			foreach(object o in l) {
				SvQuestData work = new SvQuestData();
				Dictionary<string, object> d = (Dictionary<string, object>)o;
				ParseStruct_SvQuestData_Core(d, ref work, ref stringBuilder);
				target[work.id] = work;
				++i;
			}
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Fills a reward pack with its id and its item list. The list under reward_list goes to
	/// ParseStructArray_SvItemData, defined later in this class, so each pack carries its own array
	/// of item records.
	/// </summary>
	private static void ParseStruct_SvQuestRewardPackData_Core(Dictionary<string, object> dictionary, ref SvQuestRewardPackData target, ref System.Text.StringBuilder stringBuilder)
	{
		ParseInt(dictionary,"id",ref target.id, ref stringBuilder);
		ParseStructArray_SvItemData(dictionary,"reward_list",ref target.reward_list, ref stringBuilder);
	}
	public static void ParseStruct_SvQuestRewardPackData(Dictionary<string, object> dictionary, string stName, ref SvQuestRewardPackData target, ref System.Text.StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)) {
 			target = new SvQuestRewardPackData();
			Dictionary<string, object> d = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvQuestRewardPackData_Core(d, ref target, ref stringBuilder);
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Reward packs as an array. Each pack's reward_list is parsed during its own _Core call. If
	/// one pack lacks reward_list, the item parser logs it and that pack's array stays as
	/// initialised, while the loop goes on with the remaining packs.
	/// </summary>
	public static void ParseStructArray_SvQuestRewardPackData(Dictionary<string, object> dictionary, string stName, ref SvQuestRewardPackData[] target, ref System.Text.StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)) {
			List<object> l = (List<object>)dictionary[stName];
			target = new SvQuestRewardPackData[l.Count];
			int i = 0;
			foreach(object o in l) {
				target[i] = new SvQuestRewardPackData();
				Dictionary<string, object> d = (Dictionary<string, object>)o;
				ParseStruct_SvQuestRewardPackData_Core(d, ref target[i], ref stringBuilder);
				++i;
			}
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Jagged form for reward packs. Every innermost pack parses its own reward_list the same way.
	/// </summary>
	public static void ParseStructArrayArray_SvQuestRewardPackData(Dictionary<string, object> dictionary, string stName, ref SvQuestRewardPackData[][] target, ref System.Text.StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)) {
			List<object> l = (List<object>)dictionary[stName];
			target = new SvQuestRewardPackData[l.Count][];
			int i = 0;
			foreach(List<object> ol in l) {
				target[i] = new SvQuestRewardPackData[ol.Count];
				int j = 0;
				foreach(object o in ol) {
					target[i][j] = new SvQuestRewardPackData();
					Dictionary<string, object> d = (Dictionary<string, object>)o;
					ParseStruct_SvQuestRewardPackData_Core(d, ref target[i][j], ref stringBuilder);
					++j;
				}
				++i;
			}
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Fills an item record from seven integer fields and the string param. These item parsers are
	/// the ones reward packs use for their reward_list.
	/// </summary>
	private static void ParseStruct_SvItemData_Core(Dictionary<string, object> dictionary, ref SvItemData target, ref System.Text.StringBuilder stringBuilder)
	{
		ParseInt(dictionary,"category",ref target.category, ref stringBuilder);
		ParseInt(dictionary,"id",ref target.id, ref stringBuilder);
		ParseInt(dictionary,"num",ref target.num, ref stringBuilder);
		ParseInt(dictionary,"max",ref target.max, ref stringBuilder);
		ParseInt(dictionary,"total_num",ref target.total_num, ref stringBuilder);
		ParseString(dictionary,"param",ref target.param, ref stringBuilder);
		ParseInt(dictionary,"invis_item_box",ref target.invis_item_box, ref stringBuilder);
		ParseInt(dictionary,"is_rare",ref target.is_rare, ref stringBuilder);
	}
	public static void ParseStruct_SvItemData(Dictionary<string, object> dictionary, string stName, ref SvItemData target, ref System.Text.StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)) {
 			target = new SvItemData();
			Dictionary<string, object> d = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvItemData_Core(d, ref target, ref stringBuilder);
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// The reward-pack parser calls this with key "reward_list". When that key is missing, the
	/// logged line is "convert error reward_list", which names the field but not the pack it
	/// belongs to.
	/// </summary>
	public static void ParseStructArray_SvItemData(Dictionary<string, object> dictionary, string stName, ref SvItemData[] target, ref System.Text.StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)) {
			List<object> l = (List<object>)dictionary[stName];
			target = new SvItemData[l.Count];
			int i = 0;
			foreach(object o in l) {
				target[i] = new SvItemData();
				Dictionary<string, object> d = (Dictionary<string, object>)o;
				ParseStruct_SvItemData_Core(d, ref target[i], ref stringBuilder);
				++i;
			}
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Jagged form for item records. Rows follow the inner list lengths exactly as in the other
	/// jagged builders.
	/// </summary>
	public static void ParseStructArrayArray_SvItemData(Dictionary<string, object> dictionary, string stName, ref SvItemData[][] target, ref System.Text.StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)) {
			List<object> l = (List<object>)dictionary[stName];
			target = new SvItemData[l.Count][];
			int i = 0;
			foreach(List<object> ol in l) {
				target[i] = new SvItemData[ol.Count];
				int j = 0;
				foreach(object o in ol) {
					target[i][j] = new SvItemData();
					Dictionary<string, object> d = (Dictionary<string, object>)o;
					ParseStruct_SvItemData_Core(d, ref target[i][j], ref stringBuilder);
					++j;
				}
				++i;
			}
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Fills a fixed-reward record with its id plus the list under reward_fixed_list, which goes to
	/// ParseStructArray_SvFixedItemData for the element records. On quests the same key name is
	/// read as a plain int array, but here it holds records.
	/// </summary>
	private static void ParseStruct_SvQuestRewardFixedData_Core(Dictionary<string, object> dictionary, ref SvQuestRewardFixedData target, ref System.Text.StringBuilder stringBuilder)
	{
		ParseInt(dictionary,"id",ref target.id, ref stringBuilder);
		ParseStructArray_SvFixedItemData(dictionary,"reward_fixed_list",ref target.reward_fixed_list, ref stringBuilder);
	}
	public static void ParseStruct_SvQuestRewardFixedData(Dictionary<string, object> dictionary, string stName, ref SvQuestRewardFixedData target, ref System.Text.StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)) {
 			target = new SvQuestRewardFixedData();
			Dictionary<string, object> d = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvQuestRewardFixedData_Core(d, ref target, ref stringBuilder);
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Flat array of fixed-reward records. Each element builds its nested reward_fixed_list during
	/// its _Core call, under the same replace-on-present and keep-on-missing rules as the other
	/// array builders.
	/// </summary>
	public static void ParseStructArray_SvQuestRewardFixedData(Dictionary<string, object> dictionary, string stName, ref SvQuestRewardFixedData[] target, ref System.Text.StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)) {
			List<object> l = (List<object>)dictionary[stName];
			target = new SvQuestRewardFixedData[l.Count];
			int i = 0;
			foreach(object o in l) {
				target[i] = new SvQuestRewardFixedData();
				Dictionary<string, object> d = (Dictionary<string, object>)o;
				ParseStruct_SvQuestRewardFixedData_Core(d, ref target[i], ref stringBuilder);
				++i;
			}
		} else {
			// The logged line carries only the key, so the same text appears whichever parent
			// dictionary lacked it.
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
}
