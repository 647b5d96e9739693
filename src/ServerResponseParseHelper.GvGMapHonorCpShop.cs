/*
 * Converts already decoded server data into typed GvG, honor and CP shop records by copying each
 * named key into the matching field. The data arrives as string-keyed dictionaries and object
 * lists. Each record type has a private Core method that fills fields from one dictionary. Public
 * wrappers handle a single record, a flat array and, for most types, a jagged array: they look up
 * stName, build fresh targets and hand each sub-dictionary to the Core. A missing stName appends a
 * "convert error" line to the shared StringBuilder, leaves the caller's target as it was and does
 * not stop the parse. Some Core methods call other wrappers for nested records, so one
 * StringBuilder collects the error lines of a whole response tree.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;

public partial class ServerResponseParseHelper{
	/// <summary>
	/// Reads term result fields from a dictionary that is already the record's own object, not its
	/// parent. This method only assigns fields and never creates target, so the caller must give
	/// target a fresh instance first.
	/// </summary>
	private static void ParseStruct_SvGvGTermResult_Core(Dictionary<string, object> dictionary, ref SvGvGTermResult target, ref StringBuilder stringBuilder){
		//整数のパース
		ParseInt(dictionary, "my_point", ref target.my_point, ref stringBuilder);
		ParseInt(dictionary, "my_point_max", ref target.my_point_max, ref stringBuilder);
		ParseInt(dictionary, "my_revival", ref target.my_revival, ref stringBuilder);
		ParseInt(dictionary, "en_point", ref target.en_point, ref stringBuilder);
		ParseInt(dictionary, "en_point_max", ref target.en_point_max, ref stringBuilder);
		ParseInt(dictionary, "en_revival", ref target.en_revival, ref stringBuilder);
		//文字列のパース
		ParseString(dictionary, "en_name", ref target.en_name, ref stringBuilder);
		ParseString(dictionary, "result_info_text", ref target.result_info_text, ref stringBuilder);
	}
	/// <summary>
	/// Looks up stName in the parent dictionary and, if it is there, replaces target with a new
	/// instance before filling it. Fields the sub-dictionary lacks therefore hold a fresh
	/// instance's values, not leftovers from the caller. If the key is absent, target is untouched
	/// and only a line is added; a missing "result" key would add "convert error result".
	/// </summary>
	public static void ParseStruct_SvGvGTermResult(Dictionary<string, object> dictionary, string stName, ref SvGvGTermResult target, ref StringBuilder stringBuilder){
		if( dictionary.ContainsKey(stName) ){
			target = new SvGvGTermResult();
			// The value under stName must be a Dictionary<string, object>. A list or a number
			// there makes this explicit cast throw InvalidCastException instead of logging an
			// error line.
			Dictionary<string, object> struct_dict = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvGvGTermResult_Core(struct_dict, ref target, ref stringBuilder);
		}else{
			// The line names only the key, not the record type, so two record types read under the
			// same key name give identical error lines.
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Builds a new array sized to the list under stName. An empty list yields a zero-length array
	/// with no error line, while a missing key keeps whatever array the caller already held.
	/// </summary>
	public static void ParseStructArray_SvGvGTermResult(Dictionary<string, object> dictionary, string stName, ref SvGvGTermResult[] target, ref StringBuilder stringBuilder){
		if( dictionary.ContainsKey(stName) ){
			List<object> array = (List<object>)dictionary[stName];
			// The new array replaces target before any element is parsed, so if a later element's
			// cast throws, the caller is left holding a partly filled array.
			target = new SvGvGTermResult[array.Count];
			// targetArrayIndex advances in step with the foreach, so list entry i lands in slot i.
			// For a list of three objects, slots 0, 1 and 2 are filled in order and the index ends
			// at 3.
			int targetArrayIndex = 0;
			foreach(object tmp in array)
			{
				// Each slot gets a fresh instance before the Core call, so the Core writes land in
				// a real record rather than an empty slot.
				target[targetArrayIndex] = new SvGvGTermResult();
				Dictionary<string, object> struct_dict = (Dictionary<string, object>)tmp;
				// Passing the array element by ref lets the Core write straight into the slot, so
				// nothing has to be copied back afterwards.
				ParseStruct_SvGvGTermResult_Core(struct_dict, ref target[targetArrayIndex], ref stringBuilder);		
				targetArrayIndex++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Turns a list of lists into a jagged array whose inner arrays are sized separately. For
	/// example, [[a, b], [], [c]] becomes three rows of lengths 2, 0 and 1.
	/// </summary>
	public static void ParseStructArrayArray_SvGvGTermResult(Dictionary<string, object> dictionary, string stName, ref SvGvGTermResult[][] target, ref StringBuilder stringBuilder){
		if( dictionary.ContainsKey(stName) ){
			List<object> array = (List<object>)dictionary[stName];
			target = new SvGvGTermResult[array.Count][];
			int targetArrayIndex = 0;
			foreach(object tmp1 in array)
			{
				// Every outer entry must itself be a List<object>; a dictionary at this level
				// makes the cast throw.
				List<object> array1 = (List<object>)tmp1;
				target[targetArrayIndex] = new SvGvGTermResult[array1.Count];
				// The inner index restarts at 0 for each row, while targetArrayIndex only moves on
				// after a whole row is done.
				int targetArrayIndex1 = 0;
				foreach(object tmp in array1)
				{
					target[targetArrayIndex][targetArrayIndex1] = new SvGvGTermResult();
					Dictionary<string, object> struct_dict = (Dictionary<string, object>)tmp;
					ParseStruct_SvGvGTermResult_Core(struct_dict, ref target[targetArrayIndex][targetArrayIndex1], ref stringBuilder);		
					targetArrayIndex1++;
				}
				targetArrayIndex++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Season results nest other records: battle_result goes through the term result array wrapper
	/// above, and rewards through the item data wrapper. Both look their keys up inside this season
	/// dictionary. If battle_result is absent, its wrapper logs "convert error battle_result" and
	/// target.battle_result keeps the fresh instance's value, while rank is still read afterwards.
	/// </summary>
	private static void ParseStruct_SvGvGSeasonResult_Core(Dictionary<string, object> dictionary, ref SvGvGSeasonResult target, ref StringBuilder stringBuilder){
		//構造体のパース
		ParseStructArray_SvGvGTermResult(dictionary, "battle_result", ref target.battle_result, ref stringBuilder);
		ParseStructArray_SvItemData(dictionary, "rewards", ref target.rewards, ref stringBuilder);
		//整数のパース
		ParseInt(dictionary, "rank", ref target.rank, ref stringBuilder);
	}
	/// <summary>
	/// Same lookup-then-create steps as the term result wrapper. Because the Core calls nested
	/// wrappers, error lines from the inner battle_result and rewards keys go into the same
	/// StringBuilder the caller passed in.
	/// </summary>
	public static void ParseStruct_SvGvGSeasonResult(Dictionary<string, object> dictionary, string stName, ref SvGvGSeasonResult target, ref StringBuilder stringBuilder){
		if( dictionary.ContainsKey(stName) ){
			target = new SvGvGSeasonResult();
			Dictionary<string, object> struct_dict = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvGvGSeasonResult_Core(struct_dict, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Each season entry, including its own nested battle_result and rewards arrays, is parsed in
	/// full before the next entry starts, so any error lines appear in list order.
	/// </summary>
	public static void ParseStructArray_SvGvGSeasonResult(Dictionary<string, object> dictionary, string stName, ref SvGvGSeasonResult[] target, ref StringBuilder stringBuilder){
		if( dictionary.ContainsKey(stName) ){
			List<object> array = (List<object>)dictionary[stName];
			target = new SvGvGSeasonResult[array.Count];
			int targetArrayIndex = 0;
			foreach(object tmp in array)
			{
				target[targetArrayIndex] = new SvGvGSeasonResult();
				Dictionary<string, object> struct_dict = (Dictionary<string, object>)tmp;
				ParseStruct_SvGvGSeasonResult_Core(struct_dict, ref target[targetArrayIndex], ref stringBuilder);		
				targetArrayIndex++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Jagged variant for season results. Rows may differ in length, and each element at [i][j]
	/// still owns its own battle_result array read from its own dictionary.
	/// </summary>
	public static void ParseStructArrayArray_SvGvGSeasonResult(Dictionary<string, object> dictionary, string stName, ref SvGvGSeasonResult[][] target, ref StringBuilder stringBuilder){
		if( dictionary.ContainsKey(stName) ){
			List<object> array = (List<object>)dictionary[stName];
			target = new SvGvGSeasonResult[array.Count][];
			int targetArrayIndex = 0;
			foreach(object tmp1 in array)
			{
				List<object> array1 = (List<object>)tmp1;
				target[targetArrayIndex] = new SvGvGSeasonResult[array1.Count];
				int targetArrayIndex1 = 0;
				foreach(object tmp in array1)
				{
					target[targetArrayIndex][targetArrayIndex1] = new SvGvGSeasonResult();
					Dictionary<string, object> struct_dict = (Dictionary<string, object>)tmp;
					ParseStruct_SvGvGSeasonResult_Core(struct_dict, ref target[targetArrayIndex][targetArrayIndex1], ref stringBuilder);		
					targetArrayIndex1++;
				}
				targetArrayIndex++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Map records hold only string fields, two texture names and three BGM names; no number or
	/// nested record is read for them.
	/// </summary>
	private static void ParseStruct_SvGvGMap_Core(Dictionary<string, object> dictionary, ref SvGvGMap target, ref StringBuilder stringBuilder){
		//文字列のパース
		ParseString(dictionary, "defence_map_tex", ref target.defence_map_tex, ref stringBuilder);
		ParseString(dictionary, "attack_map_tex", ref target.attack_map_tex, ref stringBuilder);
		ParseString(dictionary, "provision_bgm", ref target.provision_bgm, ref stringBuilder);
		ParseString(dictionary, "battle_bgm", ref target.battle_bgm, ref stringBuilder);
		ParseString(dictionary, "result_bgm", ref target.result_bgm, ref stringBuilder);
	}
	/// <summary>
	/// When stName is present, any map record the caller held is swapped for a new one, so texture
	/// or BGM names from an earlier parse do not carry over.
	/// </summary>
	public static void ParseStruct_SvGvGMap(Dictionary<string, object> dictionary, string stName, ref SvGvGMap target, ref StringBuilder stringBuilder){
		if( dictionary.ContainsKey(stName) ){
			target = new SvGvGMap();
			Dictionary<string, object> struct_dict = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvGvGMap_Core(struct_dict, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Flat array of map records. Every list entry must be a dictionary, and list order is kept
	/// slot for slot.
	/// </summary>
	public static void ParseStructArray_SvGvGMap(Dictionary<string, object> dictionary, string stName, ref SvGvGMap[] target, ref StringBuilder stringBuilder){
		if( dictionary.ContainsKey(stName) ){
			List<object> array = (List<object>)dictionary[stName];
			target = new SvGvGMap[array.Count];
			int targetArrayIndex = 0;
			foreach(object tmp in array)
			{
				target[targetArrayIndex] = new SvGvGMap();
				Dictionary<string, object> struct_dict = (Dictionary<string, object>)tmp;
				ParseStruct_SvGvGMap_Core(struct_dict, ref target[targetArrayIndex], ref stringBuilder);		
				targetArrayIndex++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Jagged map variant; rows are sized from their own inner lists, so an empty inner list gives
	/// a zero-length row rather than a missing one.
	/// </summary>
	public static void ParseStructArrayArray_SvGvGMap(Dictionary<string, object> dictionary, string stName, ref SvGvGMap[][] target, ref StringBuilder stringBuilder){
		if( dictionary.ContainsKey(stName) ){
			List<object> array = (List<object>)dictionary[stName];
			target = new SvGvGMap[array.Count][];
			int targetArrayIndex = 0;
			foreach(object tmp1 in array)
			{
				List<object> array1 = (List<object>)tmp1;
				target[targetArrayIndex] = new SvGvGMap[array1.Count];
				int targetArrayIndex1 = 0;
				foreach(object tmp in array1)
				{
					target[targetArrayIndex][targetArrayIndex1] = new SvGvGMap();
					Dictionary<string, object> struct_dict = (Dictionary<string, object>)tmp;
					ParseStruct_SvGvGMap_Core(struct_dict, ref target[targetArrayIndex][targetArrayIndex1], ref stringBuilder);		
					targetArrayIndex1++;
				}
				targetArrayIndex++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Battle log entries mix field widths: log_id and battle_date are read as long, bonus_value as
	/// float and the other scalars as int. Because fields are passed by ref, each parser call must
	/// match the field's declared type exactly. Player-side and enemy-side hero values come in
	/// mirrored groups. The nested party, enemy and save_data records are handed to their own
	/// wrappers, which look their keys up inside this log dictionary.
	/// </summary>
	private static void ParseStruct_SvGvgBattleLog_Core(Dictionary<string, object> dictionary, ref SvGvgBattleLog target, ref StringBuilder stringBuilder){
		ParseLong(dictionary, "log_id", ref target.log_id, ref stringBuilder);
		ParseInt(dictionary, "location_id", ref target.location_id, ref stringBuilder);
		ParseInt(dictionary, "round", ref target.round, ref stringBuilder);
		ParseInt(dictionary, "user_id", ref target.user_id, ref stringBuilder);
		ParseString(dictionary, "name", ref target.name, ref stringBuilder);
		ParseInt(dictionary, "level", ref target.level, ref stringBuilder);
		ParseInt(dictionary, "total_get_point", ref target.total_get_point, ref stringBuilder);
		ParseInt(dictionary, "is_attack", ref target.is_attack, ref stringBuilder);
		ParseInt(dictionary, "is_succeed", ref target.is_succeed, ref stringBuilder);
		ParseInt(dictionary, "hero_id", ref target.hero_id, ref stringBuilder);
		ParseInt(dictionary, "hero_rarity", ref target.hero_rarity, ref stringBuilder);
		ParseInt(dictionary, "hero_level", ref target.hero_level, ref stringBuilder);
		ParseInt(dictionary, "hero_job_level", ref target.hero_job_level, ref stringBuilder);
		ParseInt(dictionary, "hero_awakening", ref target.hero_awakening, ref stringBuilder);
		ParseInt(dictionary, "is_new", ref target.is_new, ref stringBuilder);
		ParseLong(dictionary, "battle_date", ref target.battle_date, ref stringBuilder);
		// party and enemy go through the same ship array parser and are told apart only by key, so
		// each field must stay paired with its own key string.
		ParseStructArray_SvShipAllData(dictionary, "party", ref target.party, ref stringBuilder);
		ParseStructArray_SvShipAllData(dictionary, "enemy", ref target.enemy, ref stringBuilder);
		ParseString(dictionary, "replay_cmd", ref target.replay_cmd, ref stringBuilder);
		ParseInt(dictionary, "can_replay", ref target.can_replay, ref stringBuilder);
		ParseString(dictionary, "enemy_name", ref target.enemy_name, ref stringBuilder);
		ParseInt(dictionary, "enemy_hero_id", ref target.enemy_hero_id, ref stringBuilder);
		ParseInt(dictionary, "enemy_hero_rarity", ref target.enemy_hero_rarity, ref stringBuilder);
		ParseInt(dictionary, "enemy_hero_level", ref target.enemy_hero_level, ref stringBuilder);
		ParseInt(dictionary, "enemy_hero_job_level", ref target.enemy_hero_job_level, ref stringBuilder);
		ParseInt(dictionary, "enemy_hero_awakening", ref target.enemy_hero_awakening, ref stringBuilder);
		ParseInt(dictionary, "start_round", ref target.start_round, ref stringBuilder);
		ParseInt(dictionary, "end_round", ref target.end_round, ref stringBuilder);
		// save_data is a single nested record, not an array, so it uses the struct wrapper rather
		// than an array one.
		ParseStruct_SvGvGChainSaveData(dictionary, "save_data", ref target.save_data, ref stringBuilder);
		ParseInt(dictionary, "bonus_color", ref target.bonus_color, ref stringBuilder);
		ParseFloat(dictionary, "bonus_value", ref target.bonus_value, ref stringBuilder);
	}
	/// <summary>
	/// Entry point for one battle log under stName. Its nested party, enemy and save_data parse
	/// into the new instance created here.
	/// </summary>
	public static void ParseStruct_SvGvgBattleLog(Dictionary<string, object> dictionary, string stName, ref SvGvgBattleLog target, ref StringBuilder stringBuilder){
		if( dictionary.ContainsKey(stName) ){
			target = new SvGvgBattleLog();
			Dictionary<string, object> struct_dict = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvGvgBattleLog_Core(struct_dict, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// A list of n log objects yields n entries, each carrying its own party and enemy arrays
	/// parsed from that entry's dictionary.
	/// </summary>
	public static void ParseStructArray_SvGvgBattleLog(Dictionary<string, object> dictionary, string stName, ref SvGvgBattleLog[] target, ref StringBuilder stringBuilder){
		if( dictionary.ContainsKey(stName) ){
			List<object> array = (List<object>)dictionary[stName];
			target = new SvGvgBattleLog[array.Count];
			int targetArrayIndex = 0;
			foreach(object tmp in array)
			{
				target[targetArrayIndex] = new SvGvgBattleLog();
				Dictionary<string, object> struct_dict = (Dictionary<string, object>)tmp;
				ParseStruct_SvGvgBattleLog_Core(struct_dict, ref target[targetArrayIndex], ref stringBuilder);		
				targetArrayIndex++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Jagged battle log variant; each element at [i][j] is filled by the same Core as a flat
	/// entry.
	/// </summary>
	public static void ParseStructArrayArray_SvGvgBattleLog(Dictionary<string, object> dictionary, string stName, ref SvGvgBattleLog[][] target, ref StringBuilder stringBuilder){
		if( dictionary.ContainsKey(stName) ){
			List<object> array = (List<object>)dictionary[stName];
			target = new SvGvgBattleLog[array.Count][];
			int targetArrayIndex = 0;
			foreach(object tmp1 in array)
			{
				List<object> array1 = (List<object>)tmp1;
				target[targetArrayIndex] = new SvGvgBattleLog[array1.Count];
				int targetArrayIndex1 = 0;
				foreach(object tmp in array1)
				{
					target[targetArrayIndex][targetArrayIndex1] = new SvGvgBattleLog();
					Dictionary<string, object> struct_dict = (Dictionary<string, object>)tmp;
					ParseStruct_SvGvgBattleLog_Core(struct_dict, ref target[targetArrayIndex][targetArrayIndex1], ref stringBuilder);		
					targetArrayIndex1++;
				}
				targetArrayIndex++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Map update records read one long, uniq_id, plus ints and two name strings. No nested record
	/// is read, so a single Core call fills the whole entry.
	/// </summary>
	private static void ParseStruct_SvGvgMapUpdate_Core(Dictionary<string, object> dictionary, ref SvGvgMapUpdate target, ref StringBuilder stringBuilder){
		ParseLong(dictionary, "uniq_id", ref target.uniq_id, ref stringBuilder);
		ParseInt(dictionary, "attack_id", ref target.attack_id, ref stringBuilder);
		ParseInt(dictionary, "defense_guild", ref target.defense_guild, ref stringBuilder);
		ParseInt(dictionary, "defense_location_id", ref target.defense_location_id, ref stringBuilder);
		ParseInt(dictionary, "defense_user_id", ref target.defense_user_id, ref stringBuilder);
		ParseInt(dictionary, "get_point", ref target.get_point, ref stringBuilder);
		ParseInt(dictionary, "is_succeeded", ref target.is_succeeded, ref stringBuilder);
		ParseString(dictionary, "attacker_name", ref target.attacker_name, ref stringBuilder);
		ParseInt(dictionary, "attacker_user_id", ref target.attacker_user_id, ref stringBuilder);
		ParseInt(dictionary, "attacker_hero_id", ref target.attacker_hero_id, ref stringBuilder);
		ParseInt(dictionary, "attacker_hero_aw", ref target.attacker_hero_aw, ref stringBuilder);
		ParseInt(dictionary, "attacker_roll", ref target.attacker_roll, ref stringBuilder);
		ParseString(dictionary, "defender_name", ref target.defender_name, ref stringBuilder);
		ParseInt(dictionary, "round_id", ref target.round_id, ref stringBuilder);
	}
	/// <summary>
	/// Entry point for one map update; a missing stName leaves the caller's previous update in
	/// place.
	/// </summary>
	public static void ParseStruct_SvGvgMapUpdate(Dictionary<string, object> dictionary, string stName, ref SvGvgMapUpdate target, ref StringBuilder stringBuilder){
		if( dictionary.ContainsKey(stName) ){
			target = new SvGvgMapUpdate();
			Dictionary<string, object> struct_dict = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvGvgMapUpdate_Core(struct_dict, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Array of map updates in list order; an empty list gives a zero-length array and no error
	/// line.
	/// </summary>
	public static void ParseStructArray_SvGvgMapUpdate(Dictionary<string, object> dictionary, string stName, ref SvGvgMapUpdate[] target, ref StringBuilder stringBuilder){
		if( dictionary.ContainsKey(stName) ){
			List<object> array = (List<object>)dictionary[stName];
			target = new SvGvgMapUpdate[array.Count];
			int targetArrayIndex = 0;
			foreach(object tmp in array)
			{
				target[targetArrayIndex] = new SvGvgMapUpdate();
				Dictionary<string, object> struct_dict = (Dictionary<string, object>)tmp;
				ParseStruct_SvGvgMapUpdate_Core(struct_dict, ref target[targetArrayIndex], ref stringBuilder);		
				targetArrayIndex++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Jagged map update variant; outer and inner levels must both be List&lt;object&gt; for the
	/// casts to succeed.
	/// </summary>
	public static void ParseStructArrayArray_SvGvgMapUpdate(Dictionary<string, object> dictionary, string stName, ref SvGvgMapUpdate[][] target, ref StringBuilder stringBuilder){
		if( dictionary.ContainsKey(stName) ){
			List<object> array = (List<object>)dictionary[stName];
			target = new SvGvgMapUpdate[array.Count][];
			int targetArrayIndex = 0;
			foreach(object tmp1 in array)
			{
				List<object> array1 = (List<object>)tmp1;
				target[targetArrayIndex] = new SvGvgMapUpdate[array1.Count];
				int targetArrayIndex1 = 0;
				foreach(object tmp in array1)
				{
					target[targetArrayIndex][targetArrayIndex1] = new SvGvgMapUpdate();
					Dictionary<string, object> struct_dict = (Dictionary<string, object>)tmp;
					ParseStruct_SvGvgMapUpdate_Core(struct_dict, ref target[targetArrayIndex][targetArrayIndex1], ref stringBuilder);		
					targetArrayIndex1++;
				}
				targetArrayIndex++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Publicity data carries only one int and one string.
	/// </summary>
	private static void ParseStruct_SvGvGPublicityData_Core(Dictionary<string, object> dictionary, ref SvGvGPublicityData target, ref StringBuilder stringBuilder){
		//整数のパース
		ParseInt(dictionary, "phase_id", ref target.phase_id, ref stringBuilder);
		//文字列のパース
		ParseString(dictionary, "gvg_msg", ref target.gvg_msg, ref stringBuilder);
	}
	/// <summary>
	/// Single publicity record; an absent key only adds a "convert error" line naming stName.
	/// </summary>
	public static void ParseStruct_SvGvGPublicityData(Dictionary<string, object> dictionary, string stName, ref SvGvGPublicityData target, ref StringBuilder stringBuilder){
		if( dictionary.ContainsKey(stName) ){
			target = new SvGvGPublicityData();
			Dictionary<string, object> struct_dict = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvGvGPublicityData_Core(struct_dict, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Flat publicity array, one fresh instance per list entry.
	/// </summary>
	public static void ParseStructArray_SvGvGPublicityData(Dictionary<string, object> dictionary, string stName, ref SvGvGPublicityData[] target, ref StringBuilder stringBuilder){
		if( dictionary.ContainsKey(stName) ){
			List<object> array = (List<object>)dictionary[stName];
			target = new SvGvGPublicityData[array.Count];
			int targetArrayIndex = 0;
			foreach(object tmp in array)
			{
				target[targetArrayIndex] = new SvGvGPublicityData();
				Dictionary<string, object> struct_dict = (Dictionary<string, object>)tmp;
				ParseStruct_SvGvGPublicityData_Core(struct_dict, ref target[targetArrayIndex], ref stringBuilder);		
				targetArrayIndex++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Jagged publicity array; rows may have different lengths.
	/// </summary>
	public static void ParseStructArrayArray_SvGvGPublicityData(Dictionary<string, object> dictionary, string stName, ref SvGvGPublicityData[][] target, ref StringBuilder stringBuilder){
		if( dictionary.ContainsKey(stName) ){
			List<object> array = (List<object>)dictionary[stName];
			target = new SvGvGPublicityData[array.Count][];
			int targetArrayIndex = 0;
			foreach(object tmp1 in array)
			{
				List<object> array1 = (List<object>)tmp1;
				target[targetArrayIndex] = new SvGvGPublicityData[array1.Count];
				int targetArrayIndex1 = 0;
				foreach(object tmp in array1)
				{
					target[targetArrayIndex][targetArrayIndex1] = new SvGvGPublicityData();
					Dictionary<string, object> struct_dict = (Dictionary<string, object>)tmp;
					ParseStruct_SvGvGPublicityData_Core(struct_dict, ref target[targetArrayIndex][targetArrayIndex1], ref stringBuilder);		
					targetArrayIndex1++;
				}
				targetArrayIndex++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Honor records read honor_id, uniq_id and user_id as long, while create_ts and update_ts are
	/// read as strings, not numbers.
	/// </summary>
	private static void ParseStruct_SvHonorInfo_Core(Dictionary<string, object> dictionary, ref SvHonorInfo target, ref StringBuilder stringBuilder){
		ParseLong(dictionary, "honor_id", ref target.honor_id, ref stringBuilder);
		ParseInt(dictionary, "honor_term", ref target.honor_term, ref stringBuilder);
		ParseInt(dictionary, "honor_rank", ref target.honor_rank, ref stringBuilder);
		ParseInt(dictionary, "is_new", ref target.is_new, ref stringBuilder);
		ParseInt(dictionary, "is_equip", ref target.is_equip, ref stringBuilder);
		ParseString(dictionary, "bg_name", ref target.bg_name, ref stringBuilder);
		ParseString(dictionary, "honor_name", ref target.honor_name, ref stringBuilder);
		ParseString(dictionary, "prefix_honor_name", ref target.prefix_honor_name, ref stringBuilder);
		ParseLong(dictionary, "uniq_id", ref target.uniq_id, ref stringBuilder);
		ParseString(dictionary, "create_ts", ref target.create_ts, ref stringBuilder);
		ParseString(dictionary, "update_ts", ref target.update_ts, ref stringBuilder);
		ParseLong(dictionary, "user_id", ref target.user_id, ref stringBuilder);
	}
	/// <summary>
	/// Entry point for one honor record; the new instance is created only when stName is present.
	/// </summary>
	public static void ParseStruct_SvHonorInfo(Dictionary<string, object> dictionary, string stName, ref SvHonorInfo target, ref StringBuilder stringBuilder){
		if( dictionary.ContainsKey(stName) ){
			target = new SvHonorInfo();
			Dictionary<string, object> struct_dict = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvHonorInfo_Core(struct_dict, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Array of honor records, filled slot by slot in the list's order.
	/// </summary>
	public static void ParseStructArray_SvHonorInfo(Dictionary<string, object> dictionary, string stName, ref SvHonorInfo[] target, ref StringBuilder stringBuilder){
		if( dictionary.ContainsKey(stName) ){
			List<object> array = (List<object>)dictionary[stName];
			target = new SvHonorInfo[array.Count];
			int targetArrayIndex = 0;
			foreach(object tmp in array)
			{
				target[targetArrayIndex] = new SvHonorInfo();
				Dictionary<string, object> struct_dict = (Dictionary<string, object>)tmp;
				ParseStruct_SvHonorInfo_Core(struct_dict, ref target[targetArrayIndex], ref stringBuilder);		
				targetArrayIndex++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Jagged honor variant built row by row from nested lists.
	/// </summary>
	public static void ParseStructArrayArray_SvHonorInfo(Dictionary<string, object> dictionary, string stName, ref SvHonorInfo[][] target, ref StringBuilder stringBuilder){
		if( dictionary.ContainsKey(stName) ){
			List<object> array = (List<object>)dictionary[stName];
			target = new SvHonorInfo[array.Count][];
			int targetArrayIndex = 0;
			foreach(object tmp1 in array)
			{
				List<object> array1 = (List<object>)tmp1;
				target[targetArrayIndex] = new SvHonorInfo[array1.Count];
				int targetArrayIndex1 = 0;
				foreach(object tmp in array1)
				{
					target[targetArrayIndex][targetArrayIndex1] = new SvHonorInfo();
					Dictionary<string, object> struct_dict = (Dictionary<string, object>)tmp;
					ParseStruct_SvHonorInfo_Core(struct_dict, ref target[targetArrayIndex][targetArrayIndex1], ref stringBuilder);		
					targetArrayIndex1++;
				}
				targetArrayIndex++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Product records are the widest here: besides strings and ints they read two long values,
	/// buy_again_start_ts and restock_time. They also read a nested limited_item through the shop
	/// item wrapper further down and a prizes array through the prize pack wrapper. Because
	/// limited_item uses the single-record wrapper, a product without that key logs "convert error
	/// limited_item" and the fields after it are still read.
	/// </summary>
	private static void ParseStruct_SvProductID_Core(Dictionary<string, object> dictionary, ref SvProductID target, ref StringBuilder stringBuilder){
		ParseString(dictionary, "product_id", ref target.product_id, ref stringBuilder);
		ParseString(dictionary, "item_name", ref target.item_name, ref stringBuilder);
		ParseInt(dictionary, "add_cp", ref target.add_cp, ref stringBuilder);
		ParseInt(dictionary, "cp_buy", ref target.cp_buy, ref stringBuilder);
		ParseInt(dictionary, "cp_free", ref target.cp_free, ref stringBuilder);
		ParseString(dictionary, "img_name", ref target.img_name, ref stringBuilder);
		ParseStruct_SvCpShopItemLimited(dictionary, "limited_item", ref target.limited_item, ref stringBuilder);
		ParseStructArray_SvCpPrizepackData(dictionary, "prizes", ref target.prizes, ref stringBuilder);
		ParseInt(dictionary, "prize_add_type", ref target.prize_add_type, ref stringBuilder);
		ParseInt(dictionary, "shopitem_type", ref target.shopitem_type, ref stringBuilder);
		ParseInt(dictionary, "priority", ref target.priority, ref stringBuilder);
		ParseInt(dictionary, "group_id", ref target.group_id, ref stringBuilder);
		ParseInt(dictionary, "display_shop", ref target.display_shop, ref stringBuilder);
		ParseInt(dictionary, "is_purchased", ref target.is_purchased, ref stringBuilder);
		ParseInt(dictionary, "add_daily_cp", ref target.add_daily_cp, ref stringBuilder);
		ParseInt(dictionary, "day_count", ref target.day_count, ref stringBuilder);
		ParseInt(dictionary, "remaining_days", ref target.remaining_days, ref stringBuilder);
		ParseInt(dictionary, "add_total_cp", ref target.add_total_cp, ref stringBuilder);
		ParseLong(dictionary, "buy_again_start_ts", ref target.buy_again_start_ts, ref stringBuilder);
		ParseInt(dictionary, "restock_hour", ref target.restock_hour, ref stringBuilder);
		ParseLong(dictionary, "restock_time", ref target.restock_time, ref stringBuilder);
	}
	/// <summary>
	/// Entry point for one product; its nested limited_item and prizes parse into the new instance
	/// created here.
	/// </summary>
	public static void ParseStruct_SvProductID(Dictionary<string, object> dictionary, string stName, ref SvProductID target, ref StringBuilder stringBuilder){
		if( dictionary.ContainsKey(stName) ){
			target = new SvProductID();
			Dictionary<string, object> struct_dict = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvProductID_Core(struct_dict, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Array of products. Each entry's nested limited_item and prizes are parsed before the next
	/// product starts.
	/// </summary>
	public static void ParseStructArray_SvProductID(Dictionary<string, object> dictionary, string stName, ref SvProductID[] target, ref StringBuilder stringBuilder){
		if( dictionary.ContainsKey(stName) ){
			List<object> array = (List<object>)dictionary[stName];
			target = new SvProductID[array.Count];
			int targetArrayIndex = 0;
			foreach(object tmp in array)
			{
				target[targetArrayIndex] = new SvProductID();
				Dictionary<string, object> struct_dict = (Dictionary<string, object>)tmp;
				ParseStruct_SvProductID_Core(struct_dict, ref target[targetArrayIndex], ref stringBuilder);		
				targetArrayIndex++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Jagged product variant; each element at [i][j] gets a fresh product before its Core runs.
	/// </summary>
	public static void ParseStructArrayArray_SvProductID(Dictionary<string, object> dictionary, string stName, ref SvProductID[][] target, ref StringBuilder stringBuilder){
		if( dictionary.ContainsKey(stName) ){
			List<object> array = (List<object>)dictionary[stName];
			target = new SvProductID[array.Count][];
			int targetArrayIndex = 0;
			foreach(object tmp1 in array)
			{
				List<object> array1 = (List<object>)tmp1;
				target[targetArrayIndex] = new SvProductID[array1.Count];
				int targetArrayIndex1 = 0;
				foreach(object tmp in array1)
				{
					target[targetArrayIndex][targetArrayIndex1] = new SvProductID();
					Dictionary<string, object> struct_dict = (Dictionary<string, object>)tmp;
					ParseStruct_SvProductID_Core(struct_dict, ref target[targetArrayIndex][targetArrayIndex1], ref stringBuilder);		
					targetArrayIndex1++;
				}
				targetArrayIndex++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Limited item data is one int and one string, read from the limited item's own dictionary.
	/// </summary>
	private static void ParseStruct_SvCpShopItemLimited_Core(Dictionary<string, object> dictionary, ref SvCpShopItemLimited target, ref StringBuilder stringBuilder){
		//整数のパース
		ParseInt(dictionary, "is_first_only", ref target.is_first_only, ref stringBuilder);
		//文字列のパース
		ParseString(dictionary, "message", ref target.message, ref stringBuilder);
	}
	/// <summary>
	/// The product Core calls this with stName "limited_item", passing the product's own
	/// dictionary, so the key is found one level below the product.
	/// </summary>
	public static void ParseStruct_SvCpShopItemLimited(Dictionary<string, object> dictionary, string stName, ref SvCpShopItemLimited target, ref StringBuilder stringBuilder){
		if( dictionary.ContainsKey(stName) ){
			target = new SvCpShopItemLimited();
			Dictionary<string, object> struct_dict = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvCpShopItemLimited_Core(struct_dict, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Flat array of limited items; an empty list yields a zero-length array and no error line.
	/// </summary>
	public static void ParseStructArray_SvCpShopItemLimited(Dictionary<string, object> dictionary, string stName, ref SvCpShopItemLimited[] target, ref StringBuilder stringBuilder){
		if( dictionary.ContainsKey(stName) ){
			List<object> array = (List<object>)dictionary[stName];
			target = new SvCpShopItemLimited[array.Count];
			int targetArrayIndex = 0;
			foreach(object tmp in array)
			{
				target[targetArrayIndex] = new SvCpShopItemLimited();
				Dictionary<string, object> struct_dict = (Dictionary<string, object>)tmp;
				ParseStruct_SvCpShopItemLimited_Core(struct_dict, ref target[targetArrayIndex], ref stringBuilder);		
				targetArrayIndex++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
}
