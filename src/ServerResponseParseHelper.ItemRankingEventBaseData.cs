/*
 * Converts a parsed server response, held as nested string-keyed dictionaries and object lists,
 * into typed records for items, rankings, events and event hero effects. Each record type has a
 * private _Core routine that copies named keys into the record's fields through shared scalar
 * parsers. The public wrappers look up one key, stName, in a parent dictionary and build a single
 * record, a flat array, a jagged array or an id-keyed dictionary, sending every element through
 * that type's _Core. One StringBuilder is threaded through all calls as an error log: a missing
 * key adds a "convert error" line and leaves the caller's target as it was. A value of the wrong
 * shape is not logged; the casts throw InvalidCastException instead.
 */
using System.Collections.Generic;
using System.Text;
///////// ここから自動生成ファイル //////////
public partial class ServerResponseParseHelper
{
	/// <summary>
	/// Builds an SvItemTrainingData array from the list stored under stName, one element per list
	/// entry, using the same core field reader as the other training-data wrappers. A missing key
	/// logs an error and leaves the caller's array untouched, which may still be null.
	/// </summary>
	public static void ParseStructArray_SvItemTrainingData(Dictionary<string, object> dictionary, string stName, ref SvItemTrainingData[] target, ref StringBuilder stringBuilder)
	{
		// Checks for the key before touching its value, so an absent key is logged instead of
		// raising KeyNotFoundException from the indexer.
		if (dictionary.ContainsKey(stName))
		{
			// The value must be a List<object>; any other type throws InvalidCastException. A null
			// value casts to null, and reading its Count then throws NullReferenceException.
			List<object> dl0 = (List<object>)dictionary[stName];
			// The array is sized from the list up front, so a list of three entries gives length 3
			// and an empty list gives a zero-length array rather than null.
			target = new SvItemTrainingData[dl0.Count];
			int si0 = 0;
			foreach (object do0 in dl0)
			{
				// Each slot gets a fresh instance before its fields are read, so fields the core
				// routine does not set keep the type's defaults instead of data from an earlier
				// target.
				target[si0] = new SvItemTrainingData();
				Dictionary<string, object> ddo0 = (Dictionary<string, object>)do0;
				// Passing the array slot by ref lets the core routine write straight into the
				// stored element, which matters if the record type is a struct.
				ParseStruct_SvItemTrainingData_Core(ddo0, ref target[si0], ref stringBuilder);
				++si0;
			}
		}
		else
		{
			// The message names only the missing key; because the same builder collects every
			// error, the caller has to inspect it after the whole batch to learn what failed.
			stringBuilder.AppendLine("convert error " + stName);
		} // if
	}

	/// <summary>
	/// Reads a list of lists into a jagged array, keeping the inner lists' own lengths.
	/// </summary>
	public static void ParseStructArrayArray_SvItemTrainingData(Dictionary<string, object> dictionary, string stName, ref SvItemTrainingData[][] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> dl0 = (List<object>)dictionary[stName];
			target = new SvItemTrainingData[dl0.Count][];
			int si0 = 0;
			// The typed foreach casts each outer entry to List<object>, so an outer entry that is
			// a dictionary or a scalar throws InvalidCastException here.
			foreach (List<object> do0 in dl0)
			{
				// Rows are sized one by one, so rows can differ in length: [[a,b],[c]] gives an
				// outer length of 2 with rows of length 2 and 1.
				target[si0] = new SvItemTrainingData[do0.Count];
				int si1 = 0;
				foreach (object do1 in do0)
				{
					target[si0][si1] = new SvItemTrainingData();
					Dictionary<string, object> ddo0 = (Dictionary<string, object>)do1;
					// The indices si0 and si1 advance together with the two foreach loops, so
					// element order in each row follows list order exactly.
					ParseStruct_SvItemTrainingData_Core(ddo0, ref target[si0][si1], ref stringBuilder);
					++si1;
				}

				++si0;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		} // if
	}
	/// <summary>
	/// Fills an SvItemJobChangeData from one element's dictionary: two integers followed by three
	/// strings, each looked up by its key and handed to the shared parser together with the error
	/// log.
	/// </summary>
	private static void ParseStruct_SvItemJobChangeData_Core(Dictionary<string, object> dictionary, ref SvItemJobChangeData target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
		ParseInt(dictionary, "rarity", ref target.rarity, ref stringBuilder);
		ParseString(dictionary, "icon_name", ref target.icon_name, ref stringBuilder);
		ParseString(dictionary, "name", ref target.name, ref stringBuilder);
		ParseString(dictionary, "explanation", ref target.explanation, ref stringBuilder);
	}

	/// <summary>
	/// Reads one nested object stored under stName into target.
	/// </summary>
	public static void ParseStruct_SvItemJobChangeData(Dictionary<string, object> dictionary, string stName, ref SvItemJobChangeData target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			// Replaces target with a new instance before parsing, so a previous value is discarded
			// and never merged with the new data.
			target = new SvItemJobChangeData();
			// The nested value must be a string-keyed dictionary; a list here throws
			// InvalidCastException.
			Dictionary<string, object> ddo0 = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvItemJobChangeData_Core(ddo0, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		} // if
	}

	/// <summary>
	/// Same flow as the training-data array reader, but each element is filled by the job-change
	/// core routine.
	/// </summary>
	public static void ParseStructArray_SvItemJobChangeData(Dictionary<string, object> dictionary, string stName, ref SvItemJobChangeData[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> dl0 = (List<object>)dictionary[stName];
			target = new SvItemJobChangeData[dl0.Count];
			int si0 = 0;
			foreach (object do0 in dl0)
			{
				target[si0] = new SvItemJobChangeData();
				Dictionary<string, object> ddo0 = (Dictionary<string, object>)do0;
				ParseStruct_SvItemJobChangeData_Core(ddo0, ref target[si0], ref stringBuilder);
				++si0;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		} // if
	}

	/// <summary>
	/// Same jagged flow as the training-data version: one inner array per inner list, each sized to
	/// that list.
	/// </summary>
	public static void ParseStructArrayArray_SvItemJobChangeData(Dictionary<string, object> dictionary, string stName, ref SvItemJobChangeData[][] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> dl0 = (List<object>)dictionary[stName];
			target = new SvItemJobChangeData[dl0.Count][];
			int si0 = 0;
			foreach (List<object> do0 in dl0)
			{
				target[si0] = new SvItemJobChangeData[do0.Count];
				int si1 = 0;
				foreach (object do1 in do0)
				{
					target[si0][si1] = new SvItemJobChangeData();
					Dictionary<string, object> ddo0 = (Dictionary<string, object>)do1;
					ParseStruct_SvItemJobChangeData_Core(ddo0, ref target[si0][si1], ref stringBuilder);
					++si1;
				}

				++si0;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		} // if
	}

	/// <summary>
	/// Builds a lookup from the parsed id field to its job-change record, for callers that fetch by
	/// id rather than by position.
	/// </summary>
	public static void ParseStructDictionary_SvItemJobChangeData(Dictionary<string, object> dictionary, string stName, ref Dictionary<int, SvItemJobChangeData> target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> dl0 = (List<object>)dictionary[stName];
			// A new dictionary always replaces the old target, so earlier entries do not survive a
			// second parse of the same key.
			target = new Dictionary<int, SvItemJobChangeData>();
			int si0 = 0;
			foreach (object do0 in dl0)
			{
				// A local record is filled first, because its id is only known once the core
				// routine has read it.
				SvItemJobChangeData s = new SvItemJobChangeData();
				Dictionary<string, object> ddo0 = (Dictionary<string, object>)do0;
				ParseStruct_SvItemJobChangeData_Core(ddo0, ref s, ref stringBuilder);
				// The indexer overwrites rather than throws on a repeated id: ids 5, 7 and 5 give
				// two entries, and key 5 holds the third record.
				target[s.id] = s;
				++si0;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		} // if
	}
	/// <summary>
	/// Reads a resource-ticket record: category and item id as integers, name and explanation as
	/// strings, then resource_val as an integer.
	/// </summary>
	private static void ParseStruct_SvItemResourceTicketData_Core(Dictionary<string, object> dictionary, ref SvItemResourceTicketData target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "item_category", ref target.item_category, ref stringBuilder);
		ParseInt(dictionary, "item_id", ref target.item_id, ref stringBuilder);
		ParseString(dictionary, "name", ref target.name, ref stringBuilder);
		ParseString(dictionary, "explanation", ref target.explanation, ref stringBuilder);
		ParseInt(dictionary, "resource_val", ref target.resource_val, ref stringBuilder);
	}

	/// <summary>
	/// Single-record reader for resource tickets; it replaces target only when the key is present.
	/// </summary>
	public static void ParseStruct_SvItemResourceTicketData(Dictionary<string, object> dictionary, string stName, ref SvItemResourceTicketData target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			target = new SvItemResourceTicketData();
			Dictionary<string, object> ddo0 = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvItemResourceTicketData_Core(ddo0, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		} // if
	}

	/// <summary>
	/// Flat array reader for resource tickets, one record per list entry in list order.
	/// </summary>
	public static void ParseStructArray_SvItemResourceTicketData(Dictionary<string, object> dictionary, string stName, ref SvItemResourceTicketData[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> dl0 = (List<object>)dictionary[stName];
			target = new SvItemResourceTicketData[dl0.Count];
			int si0 = 0;
			foreach (object do0 in dl0)
			{
				target[si0] = new SvItemResourceTicketData();
				Dictionary<string, object> ddo0 = (Dictionary<string, object>)do0;
				ParseStruct_SvItemResourceTicketData_Core(ddo0, ref target[si0], ref stringBuilder);
				++si0;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		} // if
	}

	/// <summary>
	/// Jagged reader for resource tickets; an inner entry that is not a dictionary throws
	/// InvalidCastException.
	/// </summary>
	public static void ParseStructArrayArray_SvItemResourceTicketData(Dictionary<string, object> dictionary, string stName, ref SvItemResourceTicketData[][] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> dl0 = (List<object>)dictionary[stName];
			target = new SvItemResourceTicketData[dl0.Count][];
			int si0 = 0;
			foreach (List<object> do0 in dl0)
			{
				target[si0] = new SvItemResourceTicketData[do0.Count];
				int si1 = 0;
				foreach (object do1 in do0)
				{
					target[si0][si1] = new SvItemResourceTicketData();
					Dictionary<string, object> ddo0 = (Dictionary<string, object>)do1;
					ParseStruct_SvItemResourceTicketData_Core(ddo0, ref target[si0][si1], ref stringBuilder);
					++si1;
				}

				++si0;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		} // if
	}
	/// <summary>
	/// Reads a gacha-ticket record: the common category, id, name, explanation and icon fields,
	/// then is_travel_point and place_id as integers and place_info as a string.
	/// </summary>
	private static void ParseStruct_SvItemGachaTicketData_Core(Dictionary<string, object> dictionary, ref SvItemGachaTicketData target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "item_category", ref target.item_category, ref stringBuilder);
		ParseInt(dictionary, "item_id", ref target.item_id, ref stringBuilder);
		ParseString(dictionary, "name", ref target.name, ref stringBuilder);
		ParseString(dictionary, "explanation", ref target.explanation, ref stringBuilder);
		ParseString(dictionary, "icon_name", ref target.icon_name, ref stringBuilder);
		// is_travel_point is read as an int, not a bool, so callers compare it numerically.
		ParseInt(dictionary, "is_travel_point", ref target.is_travel_point, ref stringBuilder);
		ParseInt(dictionary, "place_id", ref target.place_id, ref stringBuilder);
		ParseString(dictionary, "place_info", ref target.place_info, ref stringBuilder);
	}

	/// <summary>
	/// Single-record reader for gacha tickets; a missing key logs and leaves target unchanged.
	/// </summary>
	public static void ParseStruct_SvItemGachaTicketData(Dictionary<string, object> dictionary, string stName, ref SvItemGachaTicketData target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			target = new SvItemGachaTicketData();
			Dictionary<string, object> ddo0 = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvItemGachaTicketData_Core(ddo0, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		} // if
	}

	/// <summary>
	/// Flat array reader for gacha tickets, sized from the list count.
	/// </summary>
	public static void ParseStructArray_SvItemGachaTicketData(Dictionary<string, object> dictionary, string stName, ref SvItemGachaTicketData[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> dl0 = (List<object>)dictionary[stName];
			target = new SvItemGachaTicketData[dl0.Count];
			int si0 = 0;
			foreach (object do0 in dl0)
			{
				target[si0] = new SvItemGachaTicketData();
				Dictionary<string, object> ddo0 = (Dictionary<string, object>)do0;
				ParseStruct_SvItemGachaTicketData_Core(ddo0, ref target[si0], ref stringBuilder);
				++si0;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		} // if
	}

	/// <summary>
	/// Jagged reader for gacha tickets; each row keeps its own list length.
	/// </summary>
	public static void ParseStructArrayArray_SvItemGachaTicketData(Dictionary<string, object> dictionary, string stName, ref SvItemGachaTicketData[][] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> dl0 = (List<object>)dictionary[stName];
			target = new SvItemGachaTicketData[dl0.Count][];
			int si0 = 0;
			foreach (List<object> do0 in dl0)
			{
				target[si0] = new SvItemGachaTicketData[do0.Count];
				int si1 = 0;
				foreach (object do1 in do0)
				{
					target[si0][si1] = new SvItemGachaTicketData();
					Dictionary<string, object> ddo0 = (Dictionary<string, object>)do1;
					ParseStruct_SvItemGachaTicketData_Core(ddo0, ref target[si0][si1], ref stringBuilder);
					++si1;
				}

				++si0;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		} // if
	}
	/// <summary>
	/// Reads a key-item record with the common item fields: category, id, name, explanation and
	/// icon name.
	/// </summary>
	private static void ParseStruct_SvItemKeyData_Core(Dictionary<string, object> dictionary, ref SvItemKeyData target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "item_category", ref target.item_category, ref stringBuilder);
		ParseInt(dictionary, "item_id", ref target.item_id, ref stringBuilder);
		ParseString(dictionary, "name", ref target.name, ref stringBuilder);
		ParseString(dictionary, "explanation", ref target.explanation, ref stringBuilder);
		ParseString(dictionary, "icon_name", ref target.icon_name, ref stringBuilder);
	}

	/// <summary>
	/// Single-record reader for key items; a new instance is created only when the key exists.
	/// </summary>
	public static void ParseStruct_SvItemKeyData(Dictionary<string, object> dictionary, string stName, ref SvItemKeyData target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			target = new SvItemKeyData();
			Dictionary<string, object> ddo0 = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvItemKeyData_Core(ddo0, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		} // if
	}

	/// <summary>
	/// Flat array reader for key items.
	/// </summary>
	public static void ParseStructArray_SvItemKeyData(Dictionary<string, object> dictionary, string stName, ref SvItemKeyData[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> dl0 = (List<object>)dictionary[stName];
			target = new SvItemKeyData[dl0.Count];
			int si0 = 0;
			foreach (object do0 in dl0)
			{
				target[si0] = new SvItemKeyData();
				Dictionary<string, object> ddo0 = (Dictionary<string, object>)do0;
				ParseStruct_SvItemKeyData_Core(ddo0, ref target[si0], ref stringBuilder);
				++si0;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		} // if
	}

	/// <summary>
	/// Jagged reader for key items.
	/// </summary>
	public static void ParseStructArrayArray_SvItemKeyData(Dictionary<string, object> dictionary, string stName, ref SvItemKeyData[][] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> dl0 = (List<object>)dictionary[stName];
			target = new SvItemKeyData[dl0.Count][];
			int si0 = 0;
			foreach (List<object> do0 in dl0)
			{
				target[si0] = new SvItemKeyData[do0.Count];
				int si1 = 0;
				foreach (object do1 in do0)
				{
					target[si0][si1] = new SvItemKeyData();
					Dictionary<string, object> ddo0 = (Dictionary<string, object>)do1;
					ParseStruct_SvItemKeyData_Core(ddo0, ref target[si0][si1], ref stringBuilder);
					++si1;
				}

				++si0;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		} // if
	}
	/// <summary>
	/// Reads a quest-unlock item record; its keys and field types are the same five as the key-item
	/// record.
	/// </summary>
	private static void ParseStruct_SvItemQuestUnlockData_Core(Dictionary<string, object> dictionary, ref SvItemQuestUnlockData target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "item_category", ref target.item_category, ref stringBuilder);
		ParseInt(dictionary, "item_id", ref target.item_id, ref stringBuilder);
		ParseString(dictionary, "name", ref target.name, ref stringBuilder);
		ParseString(dictionary, "explanation", ref target.explanation, ref stringBuilder);
		ParseString(dictionary, "icon_name", ref target.icon_name, ref stringBuilder);
	}

	/// <summary>
	/// Single-record reader for quest-unlock items.
	/// </summary>
	public static void ParseStruct_SvItemQuestUnlockData(Dictionary<string, object> dictionary, string stName, ref SvItemQuestUnlockData target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			target = new SvItemQuestUnlockData();
			Dictionary<string, object> ddo0 = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvItemQuestUnlockData_Core(ddo0, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		} // if
	}

	/// <summary>
	/// Flat array reader for quest-unlock items.
	/// </summary>
	public static void ParseStructArray_SvItemQuestUnlockData(Dictionary<string, object> dictionary, string stName, ref SvItemQuestUnlockData[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> dl0 = (List<object>)dictionary[stName];
			target = new SvItemQuestUnlockData[dl0.Count];
			int si0 = 0;
			foreach (object do0 in dl0)
			{
				target[si0] = new SvItemQuestUnlockData();
				Dictionary<string, object> ddo0 = (Dictionary<string, object>)do0;
				ParseStruct_SvItemQuestUnlockData_Core(ddo0, ref target[si0], ref stringBuilder);
				++si0;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		} // if
	}

	/// <summary>
	/// Jagged reader for quest-unlock items.
	/// </summary>
	public static void ParseStructArrayArray_SvItemQuestUnlockData(Dictionary<string, object> dictionary, string stName, ref SvItemQuestUnlockData[][] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> dl0 = (List<object>)dictionary[stName];
			target = new SvItemQuestUnlockData[dl0.Count][];
			int si0 = 0;
			foreach (List<object> do0 in dl0)
			{
				target[si0] = new SvItemQuestUnlockData[do0.Count];
				int si1 = 0;
				foreach (object do1 in do0)
				{
					target[si0][si1] = new SvItemQuestUnlockData();
					Dictionary<string, object> ddo0 = (Dictionary<string, object>)do1;
					ParseStruct_SvItemQuestUnlockData_Core(ddo0, ref target[si0][si1], ref stringBuilder);
					++si1;
				}

				++si0;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		} // if
	}
	/// <summary>
	/// Reads an exchange-point item record, again with the five common item keys.
	/// </summary>
	private static void ParseStruct_SvItemExchangePointData_Core(Dictionary<string, object> dictionary, ref SvItemExchangePointData target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "item_category", ref target.item_category, ref stringBuilder);
		ParseInt(dictionary, "item_id", ref target.item_id, ref stringBuilder);
		ParseString(dictionary, "name", ref target.name, ref stringBuilder);
		ParseString(dictionary, "explanation", ref target.explanation, ref stringBuilder);
		ParseString(dictionary, "icon_name", ref target.icon_name, ref stringBuilder);
	}

	/// <summary>
	/// Single-record reader for exchange-point items.
	/// </summary>
	public static void ParseStruct_SvItemExchangePointData(Dictionary<string, object> dictionary, string stName, ref SvItemExchangePointData target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			target = new SvItemExchangePointData();
			Dictionary<string, object> ddo0 = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvItemExchangePointData_Core(ddo0, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		} // if
	}

	/// <summary>
	/// Flat array reader for exchange-point items.
	/// </summary>
	public static void ParseStructArray_SvItemExchangePointData(Dictionary<string, object> dictionary, string stName, ref SvItemExchangePointData[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> dl0 = (List<object>)dictionary[stName];
			target = new SvItemExchangePointData[dl0.Count];
			int si0 = 0;
			foreach (object do0 in dl0)
			{
				target[si0] = new SvItemExchangePointData();
				Dictionary<string, object> ddo0 = (Dictionary<string, object>)do0;
				ParseStruct_SvItemExchangePointData_Core(ddo0, ref target[si0], ref stringBuilder);
				++si0;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		} // if
	}

	/// <summary>
	/// Jagged reader for exchange-point items.
	/// </summary>
	public static void ParseStructArrayArray_SvItemExchangePointData(Dictionary<string, object> dictionary, string stName, ref SvItemExchangePointData[][] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> dl0 = (List<object>)dictionary[stName];
			target = new SvItemExchangePointData[dl0.Count][];
			int si0 = 0;
			foreach (List<object> do0 in dl0)
			{
				target[si0] = new SvItemExchangePointData[do0.Count];
				int si1 = 0;
				foreach (object do1 in do0)
				{
					target[si0][si1] = new SvItemExchangePointData();
					Dictionary<string, object> ddo0 = (Dictionary<string, object>)do1;
					ParseStruct_SvItemExchangePointData_Core(ddo0, ref target[si0][si1], ref stringBuilder);
					++si1;
				}

				++si0;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		} // if
	}
	/// <summary>
	/// Reads a ranking record: id, name, ct_type and ct_id as integers or a string, then start and
	/// end as longs, so values beyond the int range survive.
	/// </summary>
	private static void ParseStruct_SvRankingData_Core(Dictionary<string, object> dictionary, ref SvRankingData target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
		ParseString(dictionary, "name", ref target.name, ref stringBuilder);
		ParseInt(dictionary, "ct_type", ref target.ct_type, ref stringBuilder);
		ParseInt(dictionary, "ct_id", ref target.ct_id, ref stringBuilder);
		// start and end use ParseLong, unlike the int fields around them, and their field types
		// must stay long for these ref arguments to compile.
		ParseLong(dictionary, "start", ref target.start, ref stringBuilder);
		ParseLong(dictionary, "end", ref target.end, ref stringBuilder);
	}

	/// <summary>
	/// Single-record reader for rankings.
	/// </summary>
	public static void ParseStruct_SvRankingData(Dictionary<string, object> dictionary, string stName, ref SvRankingData target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			target = new SvRankingData();
			Dictionary<string, object> ddo0 = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvRankingData_Core(ddo0, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		} // if
	}

	/// <summary>
	/// Flat array reader for rankings, preserving list order.
	/// </summary>
	public static void ParseStructArray_SvRankingData(Dictionary<string, object> dictionary, string stName, ref SvRankingData[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> dl0 = (List<object>)dictionary[stName];
			target = new SvRankingData[dl0.Count];
			int si0 = 0;
			foreach (object do0 in dl0)
			{
				target[si0] = new SvRankingData();
				Dictionary<string, object> ddo0 = (Dictionary<string, object>)do0;
				ParseStruct_SvRankingData_Core(ddo0, ref target[si0], ref stringBuilder);
				++si0;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		} // if
	}

	/// <summary>
	/// Jagged reader for rankings.
	/// </summary>
	public static void ParseStructArrayArray_SvRankingData(Dictionary<string, object> dictionary, string stName, ref SvRankingData[][] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> dl0 = (List<object>)dictionary[stName];
			target = new SvRankingData[dl0.Count][];
			int si0 = 0;
			foreach (List<object> do0 in dl0)
			{
				target[si0] = new SvRankingData[do0.Count];
				int si1 = 0;
				foreach (object do1 in do0)
				{
					target[si0][si1] = new SvRankingData();
					Dictionary<string, object> ddo0 = (Dictionary<string, object>)do1;
					ParseStruct_SvRankingData_Core(ddo0, ref target[si0][si1], ref stringBuilder);
					++si1;
				}

				++si0;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		} // if
	}
	/// <summary>
	/// Reads an event record, including two integer lists, area_ids and series_ids, read by
	/// ParseIntArray, and a term given as long start and end values.
	/// </summary>
	private static void ParseStruct_SvEventData_Core(Dictionary<string, object> dictionary, ref SvEventData target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
		ParseString(dictionary, "name", ref target.name, ref stringBuilder);
		ParseInt(dictionary, "event_type", ref target.event_type, ref stringBuilder);
		// These two fields are arrays, so their values depend on how ParseIntArray treats a
		// missing or empty list.
		ParseIntArray(dictionary, "area_ids", ref target.area_ids, ref stringBuilder);
		ParseIntArray(dictionary, "series_ids", ref target.series_ids, ref stringBuilder);
		ParseInt(dictionary, "boss_id", ref target.boss_id, ref stringBuilder);
		ParseInt(dictionary, "effect_item_id", ref target.effect_item_id, ref stringBuilder);
		// term_start and term_end are longs, matching the ranking record's start and end fields.
		ParseLong(dictionary, "term_start", ref target.term_start, ref stringBuilder);
		ParseLong(dictionary, "term_end", ref target.term_end, ref stringBuilder);
		ParseInt(dictionary, "event_achievement", ref target.event_achievement, ref stringBuilder);
		ParseInt(dictionary, "event_ranking", ref target.event_ranking, ref stringBuilder);
	}

	/// <summary>
	/// Single-record reader for events.
	/// </summary>
	public static void ParseStruct_SvEventData(Dictionary<string, object> dictionary, string stName, ref SvEventData target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			target = new SvEventData();
			Dictionary<string, object> ddo0 = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvEventData_Core(ddo0, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		} // if
	}

	/// <summary>
	/// Flat array reader for events.
	/// </summary>
	public static void ParseStructArray_SvEventData(Dictionary<string, object> dictionary, string stName, ref SvEventData[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> dl0 = (List<object>)dictionary[stName];
			target = new SvEventData[dl0.Count];
			int si0 = 0;
			foreach (object do0 in dl0)
			{
				target[si0] = new SvEventData();
				Dictionary<string, object> ddo0 = (Dictionary<string, object>)do0;
				ParseStruct_SvEventData_Core(ddo0, ref target[si0], ref stringBuilder);
				++si0;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		} // if
	}

	/// <summary>
	/// Jagged reader for events.
	/// </summary>
	public static void ParseStructArrayArray_SvEventData(Dictionary<string, object> dictionary, string stName, ref SvEventData[][] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> dl0 = (List<object>)dictionary[stName];
			target = new SvEventData[dl0.Count][];
			int si0 = 0;
			foreach (List<object> do0 in dl0)
			{
				target[si0] = new SvEventData[do0.Count];
				int si1 = 0;
				foreach (object do1 in do0)
				{
					target[si0][si1] = new SvEventData();
					Dictionary<string, object> ddo0 = (Dictionary<string, object>)do1;
					ParseStruct_SvEventData_Core(ddo0, ref target[si0][si1], ref stringBuilder);
					++si1;
				}

				++si0;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		} // if
	}

	/// <summary>
	/// Builds an id-to-event lookup in the same way as the job-change dictionary reader.
	/// </summary>
	public static void ParseStructDictionary_SvEventData(Dictionary<string, object> dictionary, string stName, ref Dictionary<int, SvEventData> target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> dl0 = (List<object>)dictionary[stName];
			target = new Dictionary<int, SvEventData>();
			int si0 = 0;
			foreach (object do0 in dl0)
			{
				SvEventData s = new SvEventData();
				Dictionary<string, object> ddo0 = (Dictionary<string, object>)do0;
				ParseStruct_SvEventData_Core(ddo0, ref s, ref stringBuilder);
				// Records sharing an id overwrite one another, so the last one in the list wins
				// and the dictionary can hold fewer entries than the list.
				target[s.id] = s;
				++si0;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		} // if
	}
	/// <summary>
	/// Reads an event hero-effect record: five integer identifiers and types, then six float values
	/// for drop amount and the various coefficients.
	/// </summary>
	private static void ParseStruct_SvEventHeroEffectData_Core(Dictionary<string, object> dictionary, ref SvEventHeroEffectData target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "event_id", ref target.event_id, ref stringBuilder);
		ParseInt(dictionary, "hero_id", ref target.hero_id, ref stringBuilder);
		ParseInt(dictionary, "effect_type", ref target.effect_type, ref stringBuilder);
		ParseInt(dictionary, "item_type", ref target.item_type, ref stringBuilder);
		ParseInt(dictionary, "item_id", ref target.item_id, ref stringBuilder);
		// The floats from item_drop_val onward go through ParseFloat, so their fields must be
		// float for these ref arguments to compile.
		ParseFloat(dictionary, "item_drop_val", ref target.item_drop_val, ref stringBuilder);
		ParseFloat(dictionary, "exp_coef", ref target.exp_coef, ref stringBuilder);
		ParseFloat(dictionary, "atk_coef", ref target.atk_coef, ref stringBuilder);
		ParseFloat(dictionary, "hp_coef", ref target.hp_coef, ref stringBuilder);
		ParseFloat(dictionary, "cnn_skill_coef", ref target.cnn_skill_coef, ref stringBuilder);
		ParseFloat(dictionary, "cnn_interval_coef", ref target.cnn_interval_coef, ref stringBuilder);
	}

	/// <summary>
	/// Single-record reader for event hero effects.
	/// </summary>
	public static void ParseStruct_SvEventHeroEffectData(Dictionary<string, object> dictionary, string stName, ref SvEventHeroEffectData target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			target = new SvEventHeroEffectData();
			Dictionary<string, object> ddo0 = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvEventHeroEffectData_Core(ddo0, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		} // if
	}

	/// <summary>
	/// Flat array reader for event hero effects; the array length equals the list's entry count.
	/// </summary>
	public static void ParseStructArray_SvEventHeroEffectData(Dictionary<string, object> dictionary, string stName, ref SvEventHeroEffectData[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> dl0 = (List<object>)dictionary[stName];
			target = new SvEventHeroEffectData[dl0.Count];
			int si0 = 0;
			foreach (object do0 in dl0)
			{
				target[si0] = new SvEventHeroEffectData();
				Dictionary<string, object> ddo0 = (Dictionary<string, object>)do0;
				ParseStruct_SvEventHeroEffectData_Core(ddo0, ref target[si0], ref stringBuilder);
				++si0;
			}
		}
		else
		{
			// As in every wrapper here, this logs the missing key and returns without assigning
			// target.
			stringBuilder.AppendLine("convert error " + stName);
		} // if
	}
}
///////// ここまで自動生成ファイル //////////
