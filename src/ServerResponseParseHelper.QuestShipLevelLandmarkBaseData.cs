/*
 * Turns server data that has already been decoded into string-keyed dictionaries of objects, with
 * lists for arrays, into quest, ship, level, crew and landmark data objects. Each data type has a
 * private core method that fills the fields of one existing instance from one dictionary. Public
 * wrappers look up a named key in a parent dictionary and build a single object, a flat array, a
 * jagged array or, for some types, an int-keyed dictionary, running the core once per element.
 * Every method shares one StringBuilder passed by ref. A line is appended to it whenever a
 * requested key is absent, so one parse pass collects every such message for the caller to read
 * afterwards.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public partial class ServerResponseParseHelper
{
	/// <summary>
	/// Reads a list of lists under stName into a jagged array whose row lengths follow the inner
	/// lists. For example, [[a,b],[c]] gives target.Length 2, target[0].Length 2 and
	/// target[1].Length 1. Each leaf dictionary is filled through the SvQuestRewardFixedData core
	/// parser.
	/// </summary>
	public static void ParseStructArrayArray_SvQuestRewardFixedData(Dictionary<string, object> dictionary, string stName, ref SvQuestRewardFixedData[][] target, ref StringBuilder stringBuilder)
	{
		// When the key is missing, target is left as the caller passed it and only the error line
		// is recorded, so callers cannot assume target was reset.
		if(dictionary.ContainsKey(stName)){

			// The cast throws InvalidCastException if the value is not a List<object>, and a null
			// value makes list.Count throw. Neither is caught here, so the exception reaches the
			// caller.
			List<object> list = (List<object>)dictionary[stName];
			// The outer array is allocated before any row is parsed, so an exception in a later
			// row leaves target holding a partly filled array. An empty list yields a zero-length
			// array, not null, and nothing is logged.
			target = new SvQuestRewardFixedData[list.Count][];
			int i=0;
				// The typed foreach casts each outer element to List<object>, so a row that is a
				// plain object rather than a nested list throws here.
				foreach (List<object> childList in list)
				{
					target[i] = new SvQuestRewardFixedData[childList.Count];
					
					int ci=0;
					foreach (object childListObject in childList)
					{
						// A fresh instance is stored first because the core writes through ref
						// into fields of target[i][ci] and needs an element to write into.
						target[i][ci] = new SvQuestRewardFixedData();
						
						Dictionary<string, object> childChildDict = (Dictionary<string, object>)childListObject;
						ParseStruct_SvQuestRewardFixedData_Core( childChildDict,
							ref target[i][ci],
							ref stringBuilder);
						ci++;
					}
					// i and ci advance in step with the two foreach loops, so each parsed element
					// lands at the same position it held in the source lists.
					i++;
				}


		}else{
			// The message names only the missing key, not its parent, so the same key missing
			// under two different parents produces identical lines.
			stringBuilder.AppendLine("convert error "+ stName);
		}

	}

	//-----------------------------------------------------
	private static void ParseStruct_SvFixedItemData_Core(Dictionary<string, object> dictionary, ref SvFixedItemData target, ref StringBuilder stringBuilder)
	{
			// Fields are read in this fixed order with the shared builder, so any error lines
			// appear in the same order. reward is parsed as a nested object from its own
			// sub-dictionary under the reward key.
			ParseInt(dictionary, "slot_no", ref target.slot_no, ref stringBuilder);
			ParseStruct_SvItemData( dictionary, "reward", ref target.reward, ref stringBuilder);
			ParseInt(dictionary, "is_fixed", ref target.is_fixed, ref stringBuilder);
	}

	/// <summary>
	/// Resolves stName to a child dictionary and replaces target with a new instance filled from
	/// it. Any earlier contents of target are discarded rather than merged.
	/// </summary>
	public static void ParseStruct_SvFixedItemData(Dictionary<string, object> dictionary, string stName, ref SvFixedItemData target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)){
			target = new SvFixedItemData();
			// The child value must itself be a Dictionary<string, object>; a list or scalar under
			// this key throws InvalidCastException.
			Dictionary<string, object> childDict = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvFixedItemData_Core(childDict, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error "+ stName);
		}
	}

	/// <summary>
	/// Builds a flat array with one element per list entry, in list order. A list of three
	/// dictionaries gives a three-element array whose index 0 comes from the first dictionary.
	/// </summary>
	public static void ParseStructArray_SvFixedItemData(Dictionary<string, object> dictionary, string stName, ref SvFixedItemData[] target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)){

			List<object> list = (List<object>)dictionary[stName];
			target = new SvFixedItemData[list.Count];
			int i=0;
			// Every list entry must be a dictionary. The cast inside the loop throws on anything
			// else, leaving the earlier elements already filled in target.
			foreach (object obj in list)
			{
				target[i] = new SvFixedItemData();
				Dictionary<string, object> childDict = (Dictionary<string, object>)obj;
				ParseStruct_SvFixedItemData_Core(childDict, ref target[i], ref stringBuilder);
				i++;
			}


		}else{
			stringBuilder.AppendLine("convert error "+ stName);
		}
	}

	/// <summary>
	/// Follows the same shape rules as the quest reward jagged parser: the outer and inner list
	/// counts set the row count and the row lengths, and each leaf goes through the SvFixedItemData
	/// core.
	/// </summary>
	public static void ParseStructArrayArray_SvFixedItemData(Dictionary<string, object> dictionary, string stName, ref SvFixedItemData[][] target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)){

			List<object> list = (List<object>)dictionary[stName];
			target = new SvFixedItemData[list.Count][];
			int i=0;
				// The result is jagged rather than rectangular, so rows may differ in length and
				// an empty inner list gives a zero-length row.
				foreach (List<object> childList in list)
				{
					target[i] = new SvFixedItemData[childList.Count];
					
					int ci=0;
					foreach (object childListObject in childList)
					{
						target[i][ci] = new SvFixedItemData();
						
						Dictionary<string, object> childChildDict = (Dictionary<string, object>)childListObject;
						ParseStruct_SvFixedItemData_Core( childChildDict,
							ref target[i][ci],
							ref stringBuilder);
						ci++;
					}
					i++;
				}


		}else{
			stringBuilder.AppendLine("convert error "+ stName);
		}
	}

	//-----------------------------------------------------
	private static void ParseStruct_SvQuestRewardClearBonus_Core(Dictionary<string, object> dictionary, ref SvQuestRewardClearBonus target, ref StringBuilder stringBuilder)
	{
			// Fills six fields. item is a nested object read from the sub-dictionary under item,
			// while the rest are plain integers taken straight from this dictionary.
			ParseInt(dictionary, "quest_id", ref target.quest_id, ref stringBuilder);
			ParseInt(dictionary, "bonus_id", ref target.bonus_id, ref stringBuilder);
			ParseStruct_SvItemData( dictionary, "item", ref target.item, ref stringBuilder);
			ParseInt(dictionary, "bonus_status", ref target.bonus_status, ref stringBuilder);
			ParseInt(dictionary, "bonus_max_num", ref target.bonus_max_num, ref stringBuilder);
			ParseInt(dictionary, "show_map", ref target.show_map, ref stringBuilder);
	}

	/// <summary>
	/// Replaces target only when the key exists. Otherwise the previous value survives and one
	/// error line is added.
	/// </summary>
	public static void ParseStruct_SvQuestRewardClearBonus(Dictionary<string, object> dictionary, string stName, ref SvQuestRewardClearBonus target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)){
			target = new SvQuestRewardClearBonus();
			Dictionary<string, object> childDict = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvQuestRewardClearBonus_Core(childDict, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error "+ stName);
		}
	}

	/// <summary>
	/// Fills the array in list order with one core call per entry. All calls share the same
	/// builder, so errors from every entry accumulate together.
	/// </summary>
	public static void ParseStructArray_SvQuestRewardClearBonus(Dictionary<string, object> dictionary, string stName, ref SvQuestRewardClearBonus[] target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)){

			List<object> list = (List<object>)dictionary[stName];
			target = new SvQuestRewardClearBonus[list.Count];
			int i=0;
			foreach (object obj in list)
			{
				target[i] = new SvQuestRewardClearBonus();
				Dictionary<string, object> childDict = (Dictionary<string, object>)obj;
				ParseStruct_SvQuestRewardClearBonus_Core(childDict, ref target[i], ref stringBuilder);
				i++;
			}


		}else{
			stringBuilder.AppendLine("convert error "+ stName);
		}
	}

	/// <summary>
	/// Nested-list variant for clear bonus data. A shape such as [[x],[],[y,z]] yields rows of
	/// length 1, 0 and 2.
	/// </summary>
	public static void ParseStructArrayArray_SvQuestRewardClearBonus(Dictionary<string, object> dictionary, string stName, ref SvQuestRewardClearBonus[][] target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)){

			List<object> list = (List<object>)dictionary[stName];
			target = new SvQuestRewardClearBonus[list.Count][];
			int i=0;
				foreach (List<object> childList in list)
				{
					target[i] = new SvQuestRewardClearBonus[childList.Count];
					
					int ci=0;
					foreach (object childListObject in childList)
					{
						target[i][ci] = new SvQuestRewardClearBonus();
						
						Dictionary<string, object> childChildDict = (Dictionary<string, object>)childListObject;
						ParseStruct_SvQuestRewardClearBonus_Core( childChildDict,
							ref target[i][ci],
							ref stringBuilder);
						ci++;
					}
					i++;
				}


		}else{
			stringBuilder.AppendLine("convert error "+ stName);
		}
	}

	//-----------------------------------------------------
	private static void ParseStruct_SvQuestLockData_Core(Dictionary<string, object> dictionary, ref SvQuestLockData target, ref StringBuilder stringBuilder)
	{
			// All five fields are integers. id is read first and is the value later used as the
			// key by ParseStructDictionary_SvQuestLockData.
			ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
			ParseInt(dictionary, "item_category", ref target.item_category, ref stringBuilder);
			ParseInt(dictionary, "item_id", ref target.item_id, ref stringBuilder);
			ParseInt(dictionary, "num", ref target.num, ref stringBuilder);
			ParseInt(dictionary, "open_time", ref target.open_time, ref stringBuilder);
	}

	/// <summary>
	/// Single-object wrapper for lock data. Its rules match the other single wrappers: the object
	/// is fresh on success, and the old value is kept with one logged line when the key is missing.
	/// </summary>
	public static void ParseStruct_SvQuestLockData(Dictionary<string, object> dictionary, string stName, ref SvQuestLockData target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)){
			target = new SvQuestLockData();
			Dictionary<string, object> childDict = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvQuestLockData_Core(childDict, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error "+ stName);
		}
	}

	/// <summary>
	/// Flat array of lock data in source order. Positions follow the list, not the id values, so
	/// index 0 need not hold the lowest id.
	/// </summary>
	public static void ParseStructArray_SvQuestLockData(Dictionary<string, object> dictionary, string stName, ref SvQuestLockData[] target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)){

			List<object> list = (List<object>)dictionary[stName];
			target = new SvQuestLockData[list.Count];
			int i=0;
			foreach (object obj in list)
			{
				target[i] = new SvQuestLockData();
				Dictionary<string, object> childDict = (Dictionary<string, object>)obj;
				ParseStruct_SvQuestLockData_Core(childDict, ref target[i], ref stringBuilder);
				i++;
			}


		}else{
			stringBuilder.AppendLine("convert error "+ stName);
		}
	}

	/// <summary>
	/// Jagged variant for lock data, with the same allocation order: the outer array exists before
	/// any row is filled.
	/// </summary>
	public static void ParseStructArrayArray_SvQuestLockData(Dictionary<string, object> dictionary, string stName, ref SvQuestLockData[][] target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)){

			List<object> list = (List<object>)dictionary[stName];
			target = new SvQuestLockData[list.Count][];
			int i=0;
				foreach (List<object> childList in list)
				{
					target[i] = new SvQuestLockData[childList.Count];
					
					int ci=0;
					foreach (object childListObject in childList)
					{
						target[i][ci] = new SvQuestLockData();
						
						Dictionary<string, object> childChildDict = (Dictionary<string, object>)childListObject;
						ParseStruct_SvQuestLockData_Core( childChildDict,
							ref target[i][ci],
							ref stringBuilder);
						ci++;
					}
					i++;
				}


		}else{
			stringBuilder.AppendLine("convert error "+ stName);
		}
	}

	/// <summary>
	/// Builds a lookup keyed by each entry's parsed id instead of by position. The source is still
	/// a list, but the resulting dictionary is reached by id, not by list index.
	/// </summary>
	public static void ParseStructDictionary_SvQuestLockData(Dictionary<string, object> dictionary, string stName, ref Dictionary<int, SvQuestLockData> target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)){

			List<object> list = (List<object>)dictionary[stName];
			// A new dictionary replaces target whenever the key exists, so entries from an earlier
			// call are not kept. An empty list leaves an empty dictionary.
			target = new Dictionary<int, SvQuestLockData>();
			int i=0;
			foreach (object obj in list)
			{
				SvQuestLockData setData = new SvQuestLockData();
				Dictionary<string, object> childDict = (Dictionary<string, object>)obj;
				ParseStruct_SvQuestLockData_Core(childDict, ref setData, ref stringBuilder);
				// Indexer assignment is used rather than Add, so a repeated id overwrites the
				// earlier entry instead of throwing. For example, ids 3, 5, 3 give two keys, with
				// key 3 holding the third entry. The key is read after the core runs, so it is
				// whatever id holds once parsing is done.
				target[ setData.id ] = setData;
				i++;
			}


		}else{
			stringBuilder.AppendLine("convert error "+ stName);
		}

	}
	
	//-----------------------------------------------------
	private static void ParseStruct_SvShipData_Core(Dictionary<string, object> dictionary, ref SvShipData target, ref StringBuilder stringBuilder)
	{
			// Mixes integer, float, string and int-array fields with one nested array. level is
			// handed to ParseStructArray_SvShipLevelData, so each ship carries its own level array
			// built from the level list in its dictionary.
			ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
			ParseInt(dictionary, "mass", ref target.mass, ref stringBuilder);
			ParseInt(dictionary, "speed", ref target.speed, ref stringBuilder);
			ParseFloat(dictionary, "bounciness", ref target.bounciness, ref stringBuilder);
			ParseString(dictionary, "ship_name", ref target.ship_name, ref stringBuilder);
			ParseIntArray(dictionary, "level_max", ref target.level_max, ref stringBuilder);
			ParseIntArray(dictionary, "num_max", ref target.num_max, ref stringBuilder);
			// If the level key is missing, target.level keeps the value it had on the fresh
			// instance and the array parser adds one error line. The fields after it are still
			// read.
			ParseStructArray_SvShipLevelData( dictionary, "level", ref target.level, ref stringBuilder);
			ParseInt(dictionary, "color", ref target.color, ref stringBuilder);
			ParseFloat(dictionary, "fighting", ref target.fighting, ref stringBuilder);
	}

	/// <summary>
	/// Single ship wrapper. Because a new instance replaces target, a ship parsed twice never keeps
	/// a level array from the first pass.
	/// </summary>
	public static void ParseStruct_SvShipData(Dictionary<string, object> dictionary, string stName, ref SvShipData target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)){
			target = new SvShipData();
			Dictionary<string, object> childDict = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvShipData_Core(childDict, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error "+ stName);
		}
	}

	/// <summary>
	/// Each ship entry triggers a nested pass over its own level list, so the work grows with the
	/// number of ships times the levels per ship.
	/// </summary>
	public static void ParseStructArray_SvShipData(Dictionary<string, object> dictionary, string stName, ref SvShipData[] target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)){

			List<object> list = (List<object>)dictionary[stName];
			target = new SvShipData[list.Count];
			int i=0;
			foreach (object obj in list)
			{
				target[i] = new SvShipData();
				Dictionary<string, object> childDict = (Dictionary<string, object>)obj;
				ParseStruct_SvShipData_Core(childDict, ref target[i], ref stringBuilder);
				i++;
			}


		}else{
			stringBuilder.AppendLine("convert error "+ stName);
		}
	}

	/// <summary>
	/// Jagged ship variant. Every leaf ship still gets its nested level array through the same
	/// core.
	/// </summary>
	public static void ParseStructArrayArray_SvShipData(Dictionary<string, object> dictionary, string stName, ref SvShipData[][] target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)){

			List<object> list = (List<object>)dictionary[stName];
			target = new SvShipData[list.Count][];
			int i=0;
				foreach (List<object> childList in list)
				{
					target[i] = new SvShipData[childList.Count];
					
					int ci=0;
					foreach (object childListObject in childList)
					{
						target[i][ci] = new SvShipData();
						
						Dictionary<string, object> childChildDict = (Dictionary<string, object>)childListObject;
						ParseStruct_SvShipData_Core( childChildDict,
							ref target[i][ci],
							ref stringBuilder);
						ci++;
					}
					i++;
				}


		}else{
			stringBuilder.AppendLine("convert error "+ stName);
		}
	}

	/// <summary>
	/// Keyed by ship id, with later entries overwriting earlier ones on a repeated id, as in the
	/// lock data dictionary.
	/// </summary>
	public static void ParseStructDictionary_SvShipData(Dictionary<string, object> dictionary, string stName, ref Dictionary<int, SvShipData> target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)){

			List<object> list = (List<object>)dictionary[stName];
			target = new Dictionary<int, SvShipData>();
			int i=0;
			foreach (object obj in list)
			{
				SvShipData setData = new SvShipData();
				Dictionary<string, object> childDict = (Dictionary<string, object>)obj;
				ParseStruct_SvShipData_Core(childDict, ref setData, ref stringBuilder);
				// setData is stored only after the core finishes, so a stored ship already has its
				// level array. If the core throws, that entry is not stored, but target already
				// holds the new dictionary with the earlier ships.
				target[ setData.id ] = setData;
				i++;
			}


		}else{
			stringBuilder.AppendLine("convert error "+ stName);
		}

	}
	
	//-----------------------------------------------------
	private static void ParseStruct_SvShipLevelData_Core(Dictionary<string, object> dictionary, ref SvShipLevelData target, ref StringBuilder stringBuilder)
	{
			// Eleven fields, all integers except obj_list, which is read as an int array. This
			// core is what the ship parser runs for each element of a ship's level list.
			ParseInt(dictionary, "level_id", ref target.level_id, ref stringBuilder);
			ParseInt(dictionary, "gold", ref target.gold, ref stringBuilder);
			ParseInt(dictionary, "req_item_category", ref target.req_item_category, ref stringBuilder);
			ParseInt(dictionary, "req_item_id", ref target.req_item_id, ref stringBuilder);
			ParseInt(dictionary, "req_drawings", ref target.req_drawings, ref stringBuilder);
			ParseInt(dictionary, "time", ref target.time, ref stringBuilder);
			ParseIntArray(dictionary, "obj_list", ref target.obj_list, ref stringBuilder);
			ParseInt(dictionary, "gold_max", ref target.gold_max, ref stringBuilder);
			ParseInt(dictionary, "food_max", ref target.food_max, ref stringBuilder);
			ParseInt(dictionary, "plunder_gold_max", ref target.plunder_gold_max, ref stringBuilder);
			ParseInt(dictionary, "plunder_food_max", ref target.plunder_food_max, ref stringBuilder);
	}

	/// <summary>
	/// Wraps one ship level object under stName. Its miss and replace behaviour matches the other
	/// single wrappers.
	/// </summary>
	public static void ParseStruct_SvShipLevelData(Dictionary<string, object> dictionary, string stName, ref SvShipLevelData target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)){
			target = new SvShipLevelData();
			Dictionary<string, object> childDict = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvShipLevelData_Core(childDict, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error "+ stName);
		}
	}

	/// <summary>
	/// This is the method the ship core calls for its level key. The array it returns replaces the
	/// ship's level field outright.
	/// </summary>
	public static void ParseStructArray_SvShipLevelData(Dictionary<string, object> dictionary, string stName, ref SvShipLevelData[] target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)){

			List<object> list = (List<object>)dictionary[stName];
			target = new SvShipLevelData[list.Count];
			int i=0;
			foreach (object obj in list)
			{
				target[i] = new SvShipLevelData();
				Dictionary<string, object> childDict = (Dictionary<string, object>)obj;
				ParseStruct_SvShipLevelData_Core(childDict, ref target[i], ref stringBuilder);
				i++;
			}


		}else{
			stringBuilder.AppendLine("convert error "+ stName);
		}
	}

	/// <summary>
	/// Jagged ship level variant. Row i comes from the i-th inner list.
	/// </summary>
	public static void ParseStructArrayArray_SvShipLevelData(Dictionary<string, object> dictionary, string stName, ref SvShipLevelData[][] target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)){

			List<object> list = (List<object>)dictionary[stName];
			target = new SvShipLevelData[list.Count][];
			int i=0;
				foreach (List<object> childList in list)
				{
					target[i] = new SvShipLevelData[childList.Count];
					
					int ci=0;
					foreach (object childListObject in childList)
					{
						target[i][ci] = new SvShipLevelData();
						
						Dictionary<string, object> childChildDict = (Dictionary<string, object>)childListObject;
						ParseStruct_SvShipLevelData_Core( childChildDict,
							ref target[i][ci],
							ref stringBuilder);
						ci++;
					}
					i++;
				}


		}else{
			stringBuilder.AppendLine("convert error "+ stName);
		}
	}

	//-----------------------------------------------------
	private static void ParseStruct_SvHeroLevelData_Core(Dictionary<string, object> dictionary, ref SvHeroLevelData target, ref StringBuilder stringBuilder)
	{
			// Only two integer fields are read. As in every core here, other keys present in the
			// dictionary are ignored.
			ParseInt(dictionary, "level_id", ref target.level_id, ref stringBuilder);
			ParseInt(dictionary, "req_exp", ref target.req_exp, ref stringBuilder);
	}

	/// <summary>
	/// Single hero level wrapper. It logs one line on a missing key and leaves the old target in
	/// place.
	/// </summary>
	public static void ParseStruct_SvHeroLevelData(Dictionary<string, object> dictionary, string stName, ref SvHeroLevelData target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)){
			target = new SvHeroLevelData();
			Dictionary<string, object> childDict = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvHeroLevelData_Core(childDict, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error "+ stName);
		}
	}

	/// <summary>
	/// One hero level per list entry, in source order.
	/// </summary>
	public static void ParseStructArray_SvHeroLevelData(Dictionary<string, object> dictionary, string stName, ref SvHeroLevelData[] target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)){

			List<object> list = (List<object>)dictionary[stName];
			target = new SvHeroLevelData[list.Count];
			int i=0;
			foreach (object obj in list)
			{
				target[i] = new SvHeroLevelData();
				Dictionary<string, object> childDict = (Dictionary<string, object>)obj;
				ParseStruct_SvHeroLevelData_Core(childDict, ref target[i], ref stringBuilder);
				i++;
			}


		}else{
			stringBuilder.AppendLine("convert error "+ stName);
		}
	}

	/// <summary>
	/// Jagged hero level variant. Empty inner lists become zero-length rows, not nulls.
	/// </summary>
	public static void ParseStructArrayArray_SvHeroLevelData(Dictionary<string, object> dictionary, string stName, ref SvHeroLevelData[][] target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)){

			List<object> list = (List<object>)dictionary[stName];
			target = new SvHeroLevelData[list.Count][];
			int i=0;
				foreach (List<object> childList in list)
				{
					target[i] = new SvHeroLevelData[childList.Count];
					
					int ci=0;
					foreach (object childListObject in childList)
					{
						target[i][ci] = new SvHeroLevelData();
						
						Dictionary<string, object> childChildDict = (Dictionary<string, object>)childListObject;
						ParseStruct_SvHeroLevelData_Core( childChildDict,
							ref target[i][ci],
							ref stringBuilder);
						ci++;
					}
					i++;
				}


		}else{
			stringBuilder.AppendLine("convert error "+ stName);
		}
	}

	//-----------------------------------------------------
	private static void ParseStruct_SvCrewLevelData_Core(Dictionary<string, object> dictionary, ref SvCrewLevelData target, ref StringBuilder stringBuilder)
	{
			// Four integer fields, read in this order into the existing instance.
			ParseInt(dictionary, "level_id", ref target.level_id, ref stringBuilder);
			ParseInt(dictionary, "req_food", ref target.req_food, ref stringBuilder);
			ParseInt(dictionary, "req_food_lv", ref target.req_food_lv, ref stringBuilder);
			ParseInt(dictionary, "req_food_fire", ref target.req_food_fire, ref stringBuilder);
	}

	/// <summary>
	/// Single crew level wrapper. target is reassigned only after the key check succeeds.
	/// </summary>
	public static void ParseStruct_SvCrewLevelData(Dictionary<string, object> dictionary, string stName, ref SvCrewLevelData target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)){
			target = new SvCrewLevelData();
			Dictionary<string, object> childDict = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvCrewLevelData_Core(childDict, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error "+ stName);
		}
	}

	/// <summary>
	/// Crew level array sized to the list count before filling. A failed cast part-way leaves the
	/// remaining slots unfilled.
	/// </summary>
	public static void ParseStructArray_SvCrewLevelData(Dictionary<string, object> dictionary, string stName, ref SvCrewLevelData[] target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)){

			List<object> list = (List<object>)dictionary[stName];
			target = new SvCrewLevelData[list.Count];
			int i=0;
			foreach (object obj in list)
			{
				target[i] = new SvCrewLevelData();
				Dictionary<string, object> childDict = (Dictionary<string, object>)obj;
				ParseStruct_SvCrewLevelData_Core(childDict, ref target[i], ref stringBuilder);
				i++;
			}


		}else{
			stringBuilder.AppendLine("convert error "+ stName);
		}
	}

	/// <summary>
	/// Jagged crew level variant, built row by row from the nested lists.
	/// </summary>
	public static void ParseStructArrayArray_SvCrewLevelData(Dictionary<string, object> dictionary, string stName, ref SvCrewLevelData[][] target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)){

			List<object> list = (List<object>)dictionary[stName];
			target = new SvCrewLevelData[list.Count][];
			int i=0;
				foreach (List<object> childList in list)
				{
					target[i] = new SvCrewLevelData[childList.Count];
					
					int ci=0;
					foreach (object childListObject in childList)
					{
						target[i][ci] = new SvCrewLevelData();
						
						Dictionary<string, object> childChildDict = (Dictionary<string, object>)childListObject;
						ParseStruct_SvCrewLevelData_Core( childChildDict,
							ref target[i][ci],
							ref stringBuilder);
						ci++;
					}
					i++;
				}


		}else{
			stringBuilder.AppendLine("convert error "+ stName);
		}
	}

	//-----------------------------------------------------
	private static void ParseStruct_SvCrewRarityData_Core(Dictionary<string, object> dictionary, ref SvCrewRarityData target, ref StringBuilder stringBuilder)
	{
			// Two of the five fields are floats read with ParseFloat; the other three are
			// integers.
			ParseInt(dictionary, "rarity_id", ref target.rarity_id, ref stringBuilder);
			ParseFloat(dictionary, "level_up_coefficient", ref target.level_up_coefficient, ref stringBuilder);
			ParseFloat(dictionary, "fire_coefficient", ref target.fire_coefficient, ref stringBuilder);
			ParseInt(dictionary, "enable_limitbreak", ref target.enable_limitbreak, ref stringBuilder);
			ParseInt(dictionary, "limitbreak_cost", ref target.limitbreak_cost, ref stringBuilder);
	}

	/// <summary>
	/// Single crew rarity wrapper. The child value must be a dictionary or the cast throws.
	/// </summary>
	public static void ParseStruct_SvCrewRarityData(Dictionary<string, object> dictionary, string stName, ref SvCrewRarityData target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)){
			target = new SvCrewRarityData();
			Dictionary<string, object> childDict = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvCrewRarityData_Core(childDict, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error "+ stName);
		}
	}

	/// <summary>
	/// Crew rarity array in list order. Each element is a new instance before its core call.
	/// </summary>
	public static void ParseStructArray_SvCrewRarityData(Dictionary<string, object> dictionary, string stName, ref SvCrewRarityData[] target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)){

			List<object> list = (List<object>)dictionary[stName];
			target = new SvCrewRarityData[list.Count];
			int i=0;
			foreach (object obj in list)
			{
				target[i] = new SvCrewRarityData();
				Dictionary<string, object> childDict = (Dictionary<string, object>)obj;
				ParseStruct_SvCrewRarityData_Core(childDict, ref target[i], ref stringBuilder);
				i++;
			}


		}else{
			stringBuilder.AppendLine("convert error "+ stName);
		}
	}

	/// <summary>
	/// Jagged crew rarity variant with the same row and leaf rules as the other jagged parsers.
	/// </summary>
	public static void ParseStructArrayArray_SvCrewRarityData(Dictionary<string, object> dictionary, string stName, ref SvCrewRarityData[][] target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)){

			List<object> list = (List<object>)dictionary[stName];
			target = new SvCrewRarityData[list.Count][];
			int i=0;
				foreach (List<object> childList in list)
				{
					target[i] = new SvCrewRarityData[childList.Count];
					
					int ci=0;
					foreach (object childListObject in childList)
					{
						target[i][ci] = new SvCrewRarityData();
						
						Dictionary<string, object> childChildDict = (Dictionary<string, object>)childListObject;
						ParseStruct_SvCrewRarityData_Core( childChildDict,
							ref target[i][ci],
							ref stringBuilder);
						ci++;
					}
					i++;
				}


		}else{
			stringBuilder.AppendLine("convert error "+ stName);
		}
	}

	//-----------------------------------------------------
	private static void ParseStruct_SvLandmarkData_Core(Dictionary<string, object> dictionary, ref SvLandmarkData target, ref StringBuilder stringBuilder)
	{
			// id is read first and later keys the landmark dictionary. level is built from a list
			// by the landmark level array parser, giving each landmark its own array.
			ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
			ParseString(dictionary, "landmark_name", ref target.landmark_name, ref stringBuilder);
			ParseInt(dictionary, "can_levelup", ref target.can_levelup, ref stringBuilder);
			ParseInt(dictionary, "need_button", ref target.need_button, ref stringBuilder);
			ParseInt(dictionary, "type", ref target.type, ref stringBuilder);
			ParseStructArray_SvLandmarkLevelData( dictionary, "level", ref target.level, ref stringBuilder);
	}

	/// <summary>
	/// Single landmark wrapper. Its nested level array is rebuilt along with the fresh instance.
	/// </summary>
	public static void ParseStruct_SvLandmarkData(Dictionary<string, object> dictionary, string stName, ref SvLandmarkData target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)){
			target = new SvLandmarkData();
			Dictionary<string, object> childDict = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvLandmarkData_Core(childDict, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error "+ stName);
		}
	}

	/// <summary>
	/// Landmark array in list order. Each element's level array is parsed inside its own core call.
	/// </summary>
	public static void ParseStructArray_SvLandmarkData(Dictionary<string, object> dictionary, string stName, ref SvLandmarkData[] target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)){

			List<object> list = (List<object>)dictionary[stName];
			target = new SvLandmarkData[list.Count];
			int i=0;
			foreach (object obj in list)
			{
				target[i] = new SvLandmarkData();
				Dictionary<string, object> childDict = (Dictionary<string, object>)obj;
				ParseStruct_SvLandmarkData_Core(childDict, ref target[i], ref stringBuilder);
				i++;
			}


		}else{
			stringBuilder.AppendLine("convert error "+ stName);
		}
	}

	/// <summary>
	/// Jagged landmark variant. Each leaf landmark runs the full core, including its nested level
	/// list.
	/// </summary>
	public static void ParseStructArrayArray_SvLandmarkData(Dictionary<string, object> dictionary, string stName, ref SvLandmarkData[][] target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)){

			List<object> list = (List<object>)dictionary[stName];
			target = new SvLandmarkData[list.Count][];
			int i=0;
				foreach (List<object> childList in list)
				{
					target[i] = new SvLandmarkData[childList.Count];
					
					int ci=0;
					foreach (object childListObject in childList)
					{
						target[i][ci] = new SvLandmarkData();
						
						Dictionary<string, object> childChildDict = (Dictionary<string, object>)childListObject;
						ParseStruct_SvLandmarkData_Core( childChildDict,
							ref target[i][ci],
							ref stringBuilder);
						ci++;
					}
					i++;
				}


		}else{
			stringBuilder.AppendLine("convert error "+ stName);
		}
	}

	/// <summary>
	/// Landmark lookup keyed by parsed id. Repeated ids keep the last entry, and an empty list
	/// yields an empty dictionary rather than null.
	/// </summary>
	public static void ParseStructDictionary_SvLandmarkData(Dictionary<string, object> dictionary, string stName, ref Dictionary<int, SvLandmarkData> target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)){

			List<object> list = (List<object>)dictionary[stName];
			target = new Dictionary<int, SvLandmarkData>();
			int i=0;
			foreach (object obj in list)
			{
				SvLandmarkData setData = new SvLandmarkData();
				Dictionary<string, object> childDict = (Dictionary<string, object>)obj;
				ParseStruct_SvLandmarkData_Core(childDict, ref setData, ref stringBuilder);
				// As in the other dictionary builders, the key comes from the id field after the
				// core has run, so an entry whose id was not set shares a key with any other such
				// entry and overwrites it.
				target[ setData.id ] = setData;
				i++;
			}


		}else{
			stringBuilder.AppendLine("convert error "+ stName);
		}

	}
}
