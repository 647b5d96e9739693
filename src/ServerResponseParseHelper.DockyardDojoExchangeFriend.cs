/*
 * Turns decoded server-response trees into the dockyard, dojo, exchange-shop, friend and GA battle
 * data types; these trees are nested Dictionary<string,object> and List<object> values. Each type
 * has a private _Core method that copies keys into fields through the scalar parsers and through
 * the wrappers of nested types. Public wrappers find a key in a parent dictionary and build a
 * single value, a flat array or a jagged array from it. One StringBuilder is passed down through
 * every level, and a wrapper appends a "convert error" line to it when its key is absent. A
 * missing key never throws, but a value of the wrong shape fails its cast and the exception goes
 * to the caller.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class ServerResponseParseHelper
{
	/// <summary>
	/// Copies the keys of one item dictionary into a target that the caller has already created and
	/// found by key. The calls do not depend on each other, so their order only sets the order of
	/// any lines they add to stringBuilder.
	/// </summary>
	private static void ParseStruct_SvUserDockyardItemData_Core
	(
		Dictionary<string,object> dictionary,
		ref SvUserDockyardItemData target,
		ref System.Text.StringBuilder stringBuilder
	)
	{
		  	 	 	 		 		ParseInt(dictionary, "index", ref target.index, ref stringBuilder);
		  	 	 	 		 		ParseInt(dictionary, "lineup_id", ref target.lineup_id, ref stringBuilder);
		  	 	 	 		 		// param_id is read through ParseLong, unlike every other key
		  	 	 	 		 		// of this item, which goes through ParseInt.
		  	 	 	 		 		ParseLong(dictionary, "param_id", ref target.param_id, ref stringBuilder);
		  	 	 	 		 		ParseInt(dictionary, "item_type", ref target.item_type, ref stringBuilder);
		  	 	 	 		 		ParseInt(dictionary, "num", ref target.num, ref stringBuilder);
		  	 	 	 		 		ParseInt(dictionary, "dockyard_category_type", ref target.dockyard_category_type, ref stringBuilder);
		  	 	 	 		 		ParseInt(dictionary, "resource_type", ref target.resource_type, ref stringBuilder);
		  	 	 	 		 		ParseInt(dictionary, "group_id", ref target.group_id, ref stringBuilder);
		  	 	 	 		 		ParseInt(dictionary, "price", ref target.price, ref stringBuilder);
		  	 	 	 		 		ParseInt(dictionary, "level", ref target.level, ref stringBuilder);
		  	 	 	 			}

	/// <summary>
	/// Looks up stName in the parent and, when it is present, parses its value as one nested
	/// object. Example: with stName "item" and parent {"item": {"index": 3, ...}}, target becomes a
	/// new instance whose index is filled from 3 by ParseInt.
	/// </summary>
	public static void ParseStruct_SvUserDockyardItemData
	(
		Dictionary<string,object> dictionary,
		string stName,
		ref SvUserDockyardItemData target,
		ref System.Text.StringBuilder stringBuilder
	)
	{
		// On a missing key, target is never assigned, so it keeps whatever the caller passed in.
		// The only trace is the appended line.
		if (dictionary.ContainsKey(stName))
		{
			// The fresh instance replaces what target held, so any field the Core pass leaves
			// unwritten ends at the type's default rather than at an earlier parsed value.
			target = new SvUserDockyardItemData();
			// Direct cast: a value that is not a Dictionary<string,object>, such as a list or a
			// number, throws InvalidCastException here, and this method catches nothing.
			Dictionary<string,object> temp = (Dictionary<string,object>)dictionary[stName];
			ParseStruct_SvUserDockyardItemData_Core(temp, ref target, ref stringBuilder);
		}
		else
		{
			// The message carries only the key, e.g. "convert error item", not the enclosing type
			// or path.
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Builds one element per entry of the list stored under stName, keeping list order, so
	/// target[0] comes from the first entry.
	/// </summary>
	public static void ParseStructArray_SvUserDockyardItemData
	(
		Dictionary<string,object> dictionary,
		string stName,
		ref SvUserDockyardItemData[] target,
		ref System.Text.StringBuilder stringBuilder
	)
	{
		if (dictionary.ContainsKey(stName))
		{	
			List<object> list = (List<object>)dictionary[stName];
			// The array is sized from list.Count before the loop. An empty list gives a
			// zero-length array, not null, and no error line. Because index advances once per
			// entry, it never runs past the end.
			target = new SvUserDockyardItemData[list.Count];
			int index=0;
			foreach(object obj in list)
			{
				target[index] = new SvUserDockyardItemData();
				// Each entry must itself be a dictionary; a non-dictionary entry throws
				// InvalidCastException. Earlier slots are already filled at that point, and target
				// already holds the new array.
				Dictionary<string,object> temp = (Dictionary<string,object>)obj;
				// Passing target[index] by ref lets Core write straight into the array slot. For a
				// value type, filling a local copy instead would lose the result.
				ParseStruct_SvUserDockyardItemData_Core(temp, ref target[index], ref stringBuilder);
				index++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Expects a list of lists and builds a jagged array whose rows can differ in length. Example:
	/// [[a, b], [c]] gives target.Length 2, target[0].Length 2 and target[1].Length 1.
	/// </summary>
	public static void ParseStructArrayArray_SvUserDockyardItemData
	(
		Dictionary<string,object> dictionary,
		string stName,
		ref SvUserDockyardItemData[][] target,
		ref System.Text.StringBuilder stringBuilder
	)
	{
		if (dictionary.ContainsKey(stName))
		{	
			List<object> list = (List<object>)dictionary[stName];
			target = new SvUserDockyardItemData[list.Count][];
			int indexArray=0;
			// The foreach variable type casts each outer entry to List<object>. An entry that is a
			// dictionary instead throws InvalidCastException, leaving target holding only the rows
			// built so far.
			foreach(List<object> objArray in list)
			{
				// Each row takes its length from its own inner list. An empty inner list gives an
				// empty row, not null.
				target[indexArray] = new SvUserDockyardItemData[objArray.Count];
				int indexStruct=0;
				foreach(object obj in objArray)
				{
					target[indexArray][indexStruct] = new SvUserDockyardItemData();
					Dictionary<string,object> temp = (Dictionary<string,object>)obj;
					ParseStruct_SvUserDockyardItemData_Core(temp, ref target[indexArray][indexStruct], ref stringBuilder);
					indexStruct++;
				}
				indexArray++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Mixes scalar and nested reads. The header and member list go through their own public
	/// wrappers, so a missing dojo_header or dojo_member adds its own "convert error" line. Nothing
	/// here returns early, so the remaining keys are still read.
	/// </summary>
	private static void ParseStruct_SvDojoData_Core
	(
		Dictionary<string,object> dictionary,
		ref SvDojoData target,
		ref System.Text.StringBuilder stringBuilder
	)
	{
		  	 	 	 		 		ParseInt(dictionary, "dojo_id", ref target.dojo_id, ref stringBuilder);
		  	 	 	 		 		// Every caller hands this Core a freshly created SvDojoData.
		  	 	 	 		 		// If dojo_header is absent, target.dojo_header therefore stays
		  	 	 	 		 		// at its default.
		  	 	 	 		 		ParseStruct_SvDojoHeader(dictionary, "dojo_header", ref target.dojo_header, ref stringBuilder);
		  	 	 	 		 		// dojo_member must hold a list of member dictionaries. An
		  	 	 	 		 		// empty list yields a zero-length dojo_member array rather
		  	 	 	 		 		// than an error.
		  	 	 	 		 		ParseStructArray_SvDojoMember(dictionary, "dojo_member", ref target.dojo_member, ref stringBuilder);
		  	 	 	 		 		// event_list is read through ParseIntArray, as a list of plain
		  	 	 	 		 		// numbers, not of dictionaries.
		  	 	 	 		 		ParseIntArray(dictionary, "event_list", ref target.event_list, ref stringBuilder);
		  	 	 	 			}

	/// <summary>
	/// Entry point for one dojo. A single call builds the whole tree, including the header and
	/// every member. Error lines from all levels land in the same stringBuilder, in the order the
	/// keys are read.
	/// </summary>
	public static void ParseStruct_SvDojoData
	(
		Dictionary<string,object> dictionary,
		string stName,
		ref SvDojoData target,
		ref System.Text.StringBuilder stringBuilder
	)
	{
		if (dictionary.ContainsKey(stName))
		{
			target = new SvDojoData();
			Dictionary<string,object> temp = (Dictionary<string,object>)dictionary[stName];
			ParseStruct_SvDojoData_Core(temp, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Each dojo in the list builds its own member array in turn. Example: 2 dojos with 3 members
	/// each make 2 dojo Core calls and 6 member Core calls.
	/// </summary>
	public static void ParseStructArray_SvDojoData
	(
		Dictionary<string,object> dictionary,
		string stName,
		ref SvDojoData[] target,
		ref System.Text.StringBuilder stringBuilder
	)
	{
		if (dictionary.ContainsKey(stName))
		{	
			List<object> list = (List<object>)dictionary[stName];
			target = new SvDojoData[list.Count];
			int index=0;
			foreach(object obj in list)
			{
				target[index] = new SvDojoData();
				Dictionary<string,object> temp = (Dictionary<string,object>)obj;
				ParseStruct_SvDojoData_Core(temp, ref target[index], ref stringBuilder);
				index++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Outer and inner counts come only from the data. Nothing checks that rows match in length or
	/// that any row is non-empty.
	/// </summary>
	public static void ParseStructArrayArray_SvDojoData
	(
		Dictionary<string,object> dictionary,
		string stName,
		ref SvDojoData[][] target,
		ref System.Text.StringBuilder stringBuilder
	)
	{
		if (dictionary.ContainsKey(stName))
		{	
			List<object> list = (List<object>)dictionary[stName];
			target = new SvDojoData[list.Count][];
			int indexArray=0;
			foreach(List<object> objArray in list)
			{
				target[indexArray] = new SvDojoData[objArray.Count];
				int indexStruct=0;
				foreach(object obj in objArray)
				{
					target[indexArray][indexStruct] = new SvDojoData();
					Dictionary<string,object> temp = (Dictionary<string,object>)obj;
					ParseStruct_SvDojoData_Core(temp, ref target[indexArray][indexStruct], ref stringBuilder);
					indexStruct++;
				}
				indexArray++;
			}
		}
		else
		{
			// Because only the key is logged, the same key name under different parents produces
			// identical error lines.
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Header fields are all scalars: one string, three ints and create_time, which is the one key
	/// read with ParseLong.
	/// </summary>
	private static void ParseStruct_SvDojoHeader_Core
	(
		Dictionary<string,object> dictionary,
		ref SvDojoHeader target,
		ref System.Text.StringBuilder stringBuilder
	)
	{
		  	 	 	 		 		ParseString(dictionary, "dojo_name", ref target.dojo_name, ref stringBuilder);
		  	 	 	 		 		ParseInt(dictionary, "master_user_id", ref target.master_user_id, ref stringBuilder);
		  	 	 	 		 		ParseLong(dictionary, "create_time", ref target.create_time, ref stringBuilder);
		  	 	 	 		 		ParseInt(dictionary, "member_num", ref target.member_num, ref stringBuilder);
		  	 	 	 		 		ParseInt(dictionary, "max_member_num", ref target.max_member_num, ref stringBuilder);
		  	 	 	 			}

	/// <summary>
	/// ParseStruct_SvDojoData_Core calls this with "dojo_header". Changing what happens on a
	/// missing key here changes how a dojo without a header is reported.
	/// </summary>
	public static void ParseStruct_SvDojoHeader
	(
		Dictionary<string,object> dictionary,
		string stName,
		ref SvDojoHeader target,
		ref System.Text.StringBuilder stringBuilder
	)
	{
		if (dictionary.ContainsKey(stName))
		{
			target = new SvDojoHeader();
			Dictionary<string,object> temp = (Dictionary<string,object>)dictionary[stName];
			ParseStruct_SvDojoHeader_Core(temp, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Builds a flat header array with the same list-to-array steps as the other types; the list
	/// must hold dictionaries.
	/// </summary>
	public static void ParseStructArray_SvDojoHeader
	(
		Dictionary<string,object> dictionary,
		string stName,
		ref SvDojoHeader[] target,
		ref System.Text.StringBuilder stringBuilder
	)
	{
		if (dictionary.ContainsKey(stName))
		{	
			List<object> list = (List<object>)dictionary[stName];
			target = new SvDojoHeader[list.Count];
			int index=0;
			foreach(object obj in list)
			{
				target[index] = new SvDojoHeader();
				Dictionary<string,object> temp = (Dictionary<string,object>)obj;
				ParseStruct_SvDojoHeader_Core(temp, ref target[index], ref stringBuilder);
				index++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Jagged header array; outer entries must be lists and inner entries dictionaries.
	/// </summary>
	public static void ParseStructArrayArray_SvDojoHeader
	(
		Dictionary<string,object> dictionary,
		string stName,
		ref SvDojoHeader[][] target,
		ref System.Text.StringBuilder stringBuilder
	)
	{
		if (dictionary.ContainsKey(stName))
		{	
			List<object> list = (List<object>)dictionary[stName];
			target = new SvDojoHeader[list.Count][];
			int indexArray=0;
			foreach(List<object> objArray in list)
			{
				target[indexArray] = new SvDojoHeader[objArray.Count];
				int indexStruct=0;
				foreach(object obj in objArray)
				{
					// The new row's slots start at the type's default. This line gives Core a
					// fresh instance to fill in each slot.
					target[indexArray][indexStruct] = new SvDojoHeader();
					Dictionary<string,object> temp = (Dictionary<string,object>)obj;
					ParseStruct_SvDojoHeader_Core(temp, ref target[indexArray][indexStruct], ref stringBuilder);
					indexStruct++;
				}
				indexArray++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads one member record of twelve keys; last_access_time is the only one read with
	/// ParseLong. This Core runs both from the wrappers below and from each dojo's dojo_member
	/// list.
	/// </summary>
	private static void ParseStruct_SvDojoMember_Core
	(
		Dictionary<string,object> dictionary,
		ref SvDojoMember target,
		ref System.Text.StringBuilder stringBuilder
	)
	{
		  	 	 	 		 		// dojo_id is read here as well as on SvDojoData. The two
		  	 	 	 		 		// values are stored separately, and nothing here compares
		  	 	 	 		 		// them.
		  	 	 	 		 		ParseInt(dictionary, "dojo_id", ref target.dojo_id, ref stringBuilder);
		  	 	 	 		 		ParseInt(dictionary, "user_id", ref target.user_id, ref stringBuilder);
		  	 	 	 		 		ParseString(dictionary, "user_name", ref target.user_name, ref stringBuilder);
		  	 	 	 		 		ParseInt(dictionary, "user_level", ref target.user_level, ref stringBuilder);
		  	 	 	 		 		ParseInt(dictionary, "hero_id", ref target.hero_id, ref stringBuilder);
		  	 	 	 		 		ParseInt(dictionary, "hero_level", ref target.hero_level, ref stringBuilder);
		  	 	 	 		 		ParseInt(dictionary, "hero_rarity", ref target.hero_rarity, ref stringBuilder);
		  	 	 	 		 		ParseInt(dictionary, "hero_awakening_type", ref target.hero_awakening_type, ref stringBuilder);
		  	 	 	 		 		ParseInt(dictionary, "hero_job_level", ref target.hero_job_level, ref stringBuilder);
		  	 	 	 		 		ParseInt(dictionary, "present_status", ref target.present_status, ref stringBuilder);
		  	 	 	 		 		ParseInt(dictionary, "roll_status", ref target.roll_status, ref stringBuilder);
		  	 	 	 		 		ParseLong(dictionary, "last_access_time", ref target.last_access_time, ref stringBuilder);
		  	 	 	 			}

	/// <summary>
	/// Single-member wrapper; a missing key leaves target as passed in and appends one line.
	/// </summary>
	public static void ParseStruct_SvDojoMember
	(
		Dictionary<string,object> dictionary,
		string stName,
		ref SvDojoMember target,
		ref System.Text.StringBuilder stringBuilder
	)
	{
		if (dictionary.ContainsKey(stName))
		{
			target = new SvDojoMember();
			Dictionary<string,object> temp = (Dictionary<string,object>)dictionary[stName];
			ParseStruct_SvDojoMember_Core(temp, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// ParseStruct_SvDojoData_Core calls this with stName "dojo_member". If that key is missing,
	/// the line reads "convert error dojo_member" and the dojo's member array keeps its default.
	/// </summary>
	public static void ParseStructArray_SvDojoMember
	(
		Dictionary<string,object> dictionary,
		string stName,
		ref SvDojoMember[] target,
		ref System.Text.StringBuilder stringBuilder
	)
	{
		if (dictionary.ContainsKey(stName))
		{	
			List<object> list = (List<object>)dictionary[stName];
			target = new SvDojoMember[list.Count];
			int index=0;
			foreach(object obj in list)
			{
				target[index] = new SvDojoMember();
				Dictionary<string,object> temp = (Dictionary<string,object>)obj;
				ParseStruct_SvDojoMember_Core(temp, ref target[index], ref stringBuilder);
				index++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Jagged member array; each inner list becomes one row, and entries go through the same Core
	/// as single members.
	/// </summary>
	public static void ParseStructArrayArray_SvDojoMember
	(
		Dictionary<string,object> dictionary,
		string stName,
		ref SvDojoMember[][] target,
		ref System.Text.StringBuilder stringBuilder
	)
	{
		if (dictionary.ContainsKey(stName))
		{	
			List<object> list = (List<object>)dictionary[stName];
			target = new SvDojoMember[list.Count][];
			int indexArray=0;
			foreach(List<object> objArray in list)
			{
				target[indexArray] = new SvDojoMember[objArray.Count];
				int indexStruct=0;
				foreach(object obj in objArray)
				{
					target[indexArray][indexStruct] = new SvDojoMember();
					Dictionary<string,object> temp = (Dictionary<string,object>)obj;
					ParseStruct_SvDojoMember_Core(temp, ref target[indexArray][indexStruct], ref stringBuilder);
					indexStruct++;
				}
				indexArray++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Three keys: is_common as an int, action_time through ParseLong and action_text as a string.
	/// </summary>
	private static void ParseStruct_SvDojoActiveLog_Core
	(
		Dictionary<string,object> dictionary,
		ref SvDojoActiveLog target,
		ref System.Text.StringBuilder stringBuilder
	)
	{
		  	 	 	 		 		ParseInt(dictionary, "is_common", ref target.is_common, ref stringBuilder);
		  	 	 	 		 		ParseLong(dictionary, "action_time", ref target.action_time, ref stringBuilder);
		  	 	 	 		 		ParseString(dictionary, "action_text", ref target.action_text, ref stringBuilder);
		  	 	 	 			}

	/// <summary>
	/// No Core method here nests SvDojoActiveLog; its wrappers are entered directly with the key
	/// that holds the log.
	/// </summary>
	public static void ParseStruct_SvDojoActiveLog
	(
		Dictionary<string,object> dictionary,
		string stName,
		ref SvDojoActiveLog target,
		ref System.Text.StringBuilder stringBuilder
	)
	{
		if (dictionary.ContainsKey(stName))
		{
			target = new SvDojoActiveLog();
			Dictionary<string,object> temp = (Dictionary<string,object>)dictionary[stName];
			ParseStruct_SvDojoActiveLog_Core(temp, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	public static void ParseStructArray_SvDojoActiveLog
	(
		Dictionary<string,object> dictionary,
		string stName,
		ref SvDojoActiveLog[] target,
		ref System.Text.StringBuilder stringBuilder
	)
	{
		if (dictionary.ContainsKey(stName))
		{	
			// The list holds one dictionary per log entry, and target keeps that order, so index 0
			// is the first entry in the response.
			List<object> list = (List<object>)dictionary[stName];
			target = new SvDojoActiveLog[list.Count];
			int index=0;
			foreach(object obj in list)
			{
				target[index] = new SvDojoActiveLog();
				Dictionary<string,object> temp = (Dictionary<string,object>)obj;
				ParseStruct_SvDojoActiveLog_Core(temp, ref target[index], ref stringBuilder);
				index++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Jagged log array; rows may differ in length, and an empty inner list gives an empty row.
	/// </summary>
	public static void ParseStructArrayArray_SvDojoActiveLog
	(
		Dictionary<string,object> dictionary,
		string stName,
		ref SvDojoActiveLog[][] target,
		ref System.Text.StringBuilder stringBuilder
	)
	{
		if (dictionary.ContainsKey(stName))
		{	
			List<object> list = (List<object>)dictionary[stName];
			target = new SvDojoActiveLog[list.Count][];
			int indexArray=0;
			foreach(List<object> objArray in list)
			{
				target[indexArray] = new SvDojoActiveLog[objArray.Count];
				int indexStruct=0;
				foreach(object obj in objArray)
				{
					target[indexArray][indexStruct] = new SvDojoActiveLog();
					Dictionary<string,object> temp = (Dictionary<string,object>)obj;
					ParseStruct_SvDojoActiveLog_Core(temp, ref target[indexArray][indexStruct], ref stringBuilder);
					indexStruct++;
				}
				indexArray++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Three int keys per entry. This Core is reached from a lineup's consume_points list as well
	/// as from the wrappers below.
	/// </summary>
	private static void ParseStruct_SvExchangeConsumePoints_Core
	(
		Dictionary<string,object> dictionary,
		ref SvExchangeConsumePoints target,
		ref System.Text.StringBuilder stringBuilder
	)
	{
		  	 	 	 		 		ParseInt(dictionary, "point_type", ref target.point_type, ref stringBuilder);
		  	 	 	 		 		ParseInt(dictionary, "point_id", ref target.point_id, ref stringBuilder);
		  	 	 	 		 		ParseInt(dictionary, "price", ref target.price, ref stringBuilder);
		  	 	 	 			}

	/// <summary>
	/// Single-object form; the lineup parser uses the array form, not this one.
	/// </summary>
	public static void ParseStruct_SvExchangeConsumePoints
	(
		Dictionary<string,object> dictionary,
		string stName,
		ref SvExchangeConsumePoints target,
		ref System.Text.StringBuilder stringBuilder
	)
	{
		if (dictionary.ContainsKey(stName))
		{
			target = new SvExchangeConsumePoints();
			Dictionary<string,object> temp = (Dictionary<string,object>)dictionary[stName];
			ParseStruct_SvExchangeConsumePoints_Core(temp, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Example: consume_points [{point_type:1, point_id:10, price:50}, {point_type:2, point_id:3,
	/// price:5}] gives target length 2, and target[1].price is filled from 5 by ParseInt.
	/// </summary>
	public static void ParseStructArray_SvExchangeConsumePoints
	(
		Dictionary<string,object> dictionary,
		string stName,
		ref SvExchangeConsumePoints[] target,
		ref System.Text.StringBuilder stringBuilder
	)
	{
		if (dictionary.ContainsKey(stName))
		{	
			List<object> list = (List<object>)dictionary[stName];
			target = new SvExchangeConsumePoints[list.Count];
			int index=0;
			foreach(object obj in list)
			{
				target[index] = new SvExchangeConsumePoints();
				Dictionary<string,object> temp = (Dictionary<string,object>)obj;
				ParseStruct_SvExchangeConsumePoints_Core(temp, ref target[index], ref stringBuilder);
				index++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Jagged form, built row by row with the same per-entry Core.
	/// </summary>
	public static void ParseStructArrayArray_SvExchangeConsumePoints
	(
		Dictionary<string,object> dictionary,
		string stName,
		ref SvExchangeConsumePoints[][] target,
		ref System.Text.StringBuilder stringBuilder
	)
	{
		if (dictionary.ContainsKey(stName))
		{	
			List<object> list = (List<object>)dictionary[stName];
			target = new SvExchangeConsumePoints[list.Count][];
			int indexArray=0;
			foreach(List<object> objArray in list)
			{
				target[indexArray] = new SvExchangeConsumePoints[objArray.Count];
				int indexStruct=0;
				foreach(object obj in objArray)
				{
					target[indexArray][indexStruct] = new SvExchangeConsumePoints();
					Dictionary<string,object> temp = (Dictionary<string,object>)obj;
					ParseStruct_SvExchangeConsumePoints_Core(temp, ref target[indexArray][indexStruct], ref stringBuilder);
					indexStruct++;
				}
				indexArray++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads eleven scalar keys, then two nested ones: consume_points as an array and crew as a
	/// single SvUserCrewData. The nested reads come last, so their error lines follow those of the
	/// scalar keys.
	/// </summary>
	private static void ParseStruct_SvUserExchangeShopLineup_Core
	(
		Dictionary<string,object> dictionary,
		ref SvUserExchangeShopLineup target,
		ref System.Text.StringBuilder stringBuilder
	)
	{
		  	 	 	 		 		ParseInt(dictionary, "item_id", ref target.item_id, ref stringBuilder);
		  	 	 	 		 		ParseInt(dictionary, "item_type", ref target.item_type, ref stringBuilder);
		  	 	 	 		 		ParseInt(dictionary, "item_num", ref target.item_num, ref stringBuilder);
		  	 	 	 		 		ParseInt(dictionary, "shop_type", ref target.shop_type, ref stringBuilder);
		  	 	 	 		 		ParseInt(dictionary, "stock_num", ref target.stock_num, ref stringBuilder);
		  	 	 	 		 		ParseInt(dictionary, "stock_max", ref target.stock_max, ref stringBuilder);
		  	 	 	 		 		ParseInt(dictionary, "lineup_id", ref target.lineup_id, ref stringBuilder);
		  	 	 	 		 		// sell_start, sell_end and tm_restock go through ParseLong;
		  	 	 	 		 		// the other scalar keys of a lineup go through ParseInt.
		  	 	 	 		 		ParseLong(dictionary, "sell_start", ref target.sell_start, ref stringBuilder);
		  	 	 	 		 		ParseLong(dictionary, "sell_end", ref target.sell_end, ref stringBuilder);
		  	 	 	 		 		ParseLong(dictionary, "tm_restock", ref target.tm_restock, ref stringBuilder);
		  	 	 	 		 		ParseInt(dictionary, "level", ref target.level, ref stringBuilder);
		  	 	 	 		 			// consume_points is parsed into a new array each time. A
		  	 	 	 		 			// present but empty list yields zero points and no error
		  	 	 	 		 			// line.
		  	 	 	 		 			ParseStructArray_SvExchangeConsumePoints(dictionary, "consume_points", ref target.consume_points, ref stringBuilder);
		  	 	 	 		 			// If crew is missing, "convert error crew" is appended and
		  	 	 	 		 			// target.crew stays at the default of the new lineup
		  	 	 	 		 			// instance.
		  	 	 	 		 			ParseStruct_SvUserCrewData(dictionary, "crew", ref target.crew, ref stringBuilder);
		  	 	 	 			}

	public static void ParseStruct_SvUserExchangeShopLineup
	(
		Dictionary<string,object> dictionary,
		string stName,
		ref SvUserExchangeShopLineup target,
		ref System.Text.StringBuilder stringBuilder
	)
	{
		if (dictionary.ContainsKey(stName))
		{
			target = new SvUserExchangeShopLineup();
			Dictionary<string,object> temp = (Dictionary<string,object>)dictionary[stName];
			ParseStruct_SvUserExchangeShopLineup_Core(temp, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Whole shop lists arrive here, and each lineup builds its own consume_points array. Example:
	/// 4 lineups with 2 points each make 4 lineup Core calls and 8 point Core calls.
	/// </summary>
	public static void ParseStructArray_SvUserExchangeShopLineup
	(
		Dictionary<string,object> dictionary,
		string stName,
		ref SvUserExchangeShopLineup[] target,
		ref System.Text.StringBuilder stringBuilder
	)
	{
		if (dictionary.ContainsKey(stName))
		{	
			List<object> list = (List<object>)dictionary[stName];
			target = new SvUserExchangeShopLineup[list.Count];
			int index=0;
			foreach(object obj in list)
			{
				target[index] = new SvUserExchangeShopLineup();
				Dictionary<string,object> temp = (Dictionary<string,object>)obj;
				ParseStruct_SvUserExchangeShopLineup_Core(temp, ref target[index], ref stringBuilder);
				index++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Jagged lineup array; every lineup in every row runs its nested consume_points and crew
	/// reads.
	/// </summary>
	public static void ParseStructArrayArray_SvUserExchangeShopLineup
	(
		Dictionary<string,object> dictionary,
		string stName,
		ref SvUserExchangeShopLineup[][] target,
		ref System.Text.StringBuilder stringBuilder
	)
	{
		if (dictionary.ContainsKey(stName))
		{	
			List<object> list = (List<object>)dictionary[stName];
			target = new SvUserExchangeShopLineup[list.Count][];
			int indexArray=0;
			foreach(List<object> objArray in list)
			{
				target[indexArray] = new SvUserExchangeShopLineup[objArray.Count];
				int indexStruct=0;
				foreach(object obj in objArray)
				{
					target[indexArray][indexStruct] = new SvUserExchangeShopLineup();
					Dictionary<string,object> temp = (Dictionary<string,object>)obj;
					ParseStruct_SvUserExchangeShopLineup_Core(temp, ref target[indexArray][indexStruct], ref stringBuilder);
					indexStruct++;
				}
				indexArray++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// The widest record here, with twenty-one scalar keys and three nested values. last_play_time
	/// and share_quest_limit_time are the only scalars read with ParseLong. pvp and ga both use
	/// ParseStruct_SvUserLeagueData, so only the key tells them apart.
	/// </summary>
	private static void ParseStruct_SvFriendProfileData_Core
	(
		Dictionary<string,object> dictionary,
		ref SvFriendProfileData target,
		ref System.Text.StringBuilder stringBuilder
	)
	{
		  	 	 	 		 		ParseInt(dictionary, "user_id", ref target.user_id, ref stringBuilder);
		  	 	 	 		 		ParseInt(dictionary, "level", ref target.level, ref stringBuilder);
		  	 	 	 		 		ParseString(dictionary, "name", ref target.name, ref stringBuilder);
		  	 	 	 		 		ParseInt(dictionary, "hero_id", ref target.hero_id, ref stringBuilder);
		  	 	 	 		 		ParseInt(dictionary, "hero_rarity", ref target.hero_rarity, ref stringBuilder);
		  	 	 	 		 		ParseInt(dictionary, "hero_level", ref target.hero_level, ref stringBuilder);
		  	 	 	 		 		ParseInt(dictionary, "hero_awakening", ref target.hero_awakening, ref stringBuilder);
		  	 	 	 		 		ParseInt(dictionary, "hero_hp", ref target.hero_hp, ref stringBuilder);
		  	 	 	 		 		ParseInt(dictionary, "hero_atk", ref target.hero_atk, ref stringBuilder);
		  	 	 	 		 		ParseInt(dictionary, "hero_cannon_skill", ref target.hero_cannon_skill, ref stringBuilder);
		  	 	 	 		 		ParseInt(dictionary, "hero_cannon_interval", ref target.hero_cannon_interval, ref stringBuilder);
		  	 	 	 		 		ParseInt(dictionary, "hero_job_level", ref target.hero_job_level, ref stringBuilder);
		  	 	 	 		 		ParseInt(dictionary, "hero_event_effect", ref target.hero_event_effect, ref stringBuilder);
		  	 	 	 		 		ParseLong(dictionary, "last_play_time", ref target.last_play_time, ref stringBuilder);
		  	 	 	 		 		ParseInt(dictionary, "status", ref target.status, ref stringBuilder);
		  	 	 	 		 		ParseInt(dictionary, "is_new", ref target.is_new, ref stringBuilder);
		  	 	 	 		 		ParseInt(dictionary, "simu_bttl_flg", ref target.simu_bttl_flg, ref stringBuilder);
		  	 	 	 		 		ParseInt(dictionary, "rank", ref target.rank, ref stringBuilder);
		  	 	 	 		 		ParseInt(dictionary, "share_quest_position_id", ref target.share_quest_position_id, ref stringBuilder);
		  	 	 	 		 		ParseLong(dictionary, "share_quest_limit_time", ref target.share_quest_limit_time, ref stringBuilder);
		  	 	 	 		 		ParseInt(dictionary, "share_quest_area_id", ref target.share_quest_area_id, ref stringBuilder);
		  	 	 	 		 			// The two league reads do not depend on each other. With
		  	 	 	 		 			// pvp present and ga absent, target.pvp is filled and
		  	 	 	 		 			// "convert error ga" is appended.
		  	 	 	 		 			ParseStruct_SvUserLeagueData(dictionary, "pvp", ref target.pvp, ref stringBuilder);
		  	 	 	 		 			ParseStruct_SvUserLeagueData(dictionary, "ga", ref target.ga, ref stringBuilder);
		  	 	 	 		 			// honorObjs is looked up by this exact string, unlike the
		  	 	 	 		 			// snake_case keys around it.
		  	 	 	 		 			ParseStruct_SvHonorInfo(dictionary, "honorObjs", ref target.honorObjs, ref stringBuilder);
		  	 	 	 			}

	/// <summary>
	/// Single friend profile; the nested pvp, ga and honorObjs reads run inside the Core call.
	/// </summary>
	public static void ParseStruct_SvFriendProfileData
	(
		Dictionary<string,object> dictionary,
		string stName,
		ref SvFriendProfileData target,
		ref System.Text.StringBuilder stringBuilder
	)
	{
		if (dictionary.ContainsKey(stName))
		{
			target = new SvFriendProfileData();
			Dictionary<string,object> temp = (Dictionary<string,object>)dictionary[stName];
			ParseStruct_SvFriendProfileData_Core(temp, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// An empty friend list yields a zero-length array with no error line. A missing key yields the
	/// error line and leaves target as passed in.
	/// </summary>
	public static void ParseStructArray_SvFriendProfileData
	(
		Dictionary<string,object> dictionary,
		string stName,
		ref SvFriendProfileData[] target,
		ref System.Text.StringBuilder stringBuilder
	)
	{
		if (dictionary.ContainsKey(stName))
		{	
			List<object> list = (List<object>)dictionary[stName];
			target = new SvFriendProfileData[list.Count];
			int index=0;
			foreach(object obj in list)
			{
				target[index] = new SvFriendProfileData();
				Dictionary<string,object> temp = (Dictionary<string,object>)obj;
				ParseStruct_SvFriendProfileData_Core(temp, ref target[index], ref stringBuilder);
				index++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Jagged profile array; each inner entry runs the full profile Core, including its three
	/// nested reads.
	/// </summary>
	public static void ParseStructArrayArray_SvFriendProfileData
	(
		Dictionary<string,object> dictionary,
		string stName,
		ref SvFriendProfileData[][] target,
		ref System.Text.StringBuilder stringBuilder
	)
	{
		if (dictionary.ContainsKey(stName))
		{	
			List<object> list = (List<object>)dictionary[stName];
			target = new SvFriendProfileData[list.Count][];
			int indexArray=0;
			foreach(List<object> objArray in list)
			{
				target[indexArray] = new SvFriendProfileData[objArray.Count];
				int indexStruct=0;
				foreach(object obj in objArray)
				{
					target[indexArray][indexStruct] = new SvFriendProfileData();
					Dictionary<string,object> temp = (Dictionary<string,object>)obj;
					ParseStruct_SvFriendProfileData_Core(temp, ref target[indexArray][indexStruct], ref stringBuilder);
					indexStruct++;
				}
				indexArray++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Two counts, friend_num and friend_num_max. Nothing here checks that the first does not
	/// exceed the second.
	/// </summary>
	private static void ParseStruct_SvFriendSummaryData_Core
	(
		Dictionary<string,object> dictionary,
		ref SvFriendSummaryData target,
		ref System.Text.StringBuilder stringBuilder
	)
	{
		  	 	 	 		 		ParseInt(dictionary, "friend_num", ref target.friend_num, ref stringBuilder);
		  	 	 	 		 		ParseInt(dictionary, "friend_num_max", ref target.friend_num_max, ref stringBuilder);
		  	 	 	 			}

	/// <summary>
	/// The summary is one object, so a caller normally uses this wrapper rather than the array
	/// forms.
	/// </summary>
	public static void ParseStruct_SvFriendSummaryData
	(
		Dictionary<string,object> dictionary,
		string stName,
		ref SvFriendSummaryData target,
		ref System.Text.StringBuilder stringBuilder
	)
	{
		if (dictionary.ContainsKey(stName))
		{
			target = new SvFriendSummaryData();
			Dictionary<string,object> temp = (Dictionary<string,object>)dictionary[stName];
			ParseStruct_SvFriendSummaryData_Core(temp, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	public static void ParseStructArray_SvFriendSummaryData
	(
		Dictionary<string,object> dictionary,
		string stName,
		ref SvFriendSummaryData[] target,
		ref System.Text.StringBuilder stringBuilder
	)
	{
		if (dictionary.ContainsKey(stName))
		{	
			List<object> list = (List<object>)dictionary[stName];
			target = new SvFriendSummaryData[list.Count];
			int index=0;
			foreach(object obj in list)
			{
				target[index] = new SvFriendSummaryData();
				Dictionary<string,object> temp = (Dictionary<string,object>)obj;
				ParseStruct_SvFriendSummaryData_Core(temp, ref target[index], ref stringBuilder);
				index++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Jagged summary array, built with the same row-by-row steps as the other types.
	/// </summary>
	public static void ParseStructArrayArray_SvFriendSummaryData
	(
		Dictionary<string,object> dictionary,
		string stName,
		ref SvFriendSummaryData[][] target,
		ref System.Text.StringBuilder stringBuilder
	)
	{
		if (dictionary.ContainsKey(stName))
		{	
			List<object> list = (List<object>)dictionary[stName];
			target = new SvFriendSummaryData[list.Count][];
			int indexArray=0;
			foreach(List<object> objArray in list)
			{
				target[indexArray] = new SvFriendSummaryData[objArray.Count];
				int indexStruct=0;
				foreach(object obj in objArray)
				{
					target[indexArray][indexStruct] = new SvFriendSummaryData();
					Dictionary<string,object> temp = (Dictionary<string,object>)obj;
					ParseStruct_SvFriendSummaryData_Core(temp, ref target[indexArray][indexStruct], ref stringBuilder);
					indexStruct++;
				}
				indexArray++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Made only of nested values: param, points and leader as single objects and round_data as an
	/// array. Any error line this Core adds therefore comes from those four nested parsers.
	/// </summary>
	private static void ParseStruct_SvGABattleData_Core
	(
		Dictionary<string,object> dictionary,
		ref SvGABattleData target,
		ref System.Text.StringBuilder stringBuilder
	)
	{
		  	 	 	 		 			ParseStruct_SvOpponentParam(dictionary, "param", ref target.param, ref stringBuilder);
		  	 	 	 		 			ParseStructArray_SvGARoundData(dictionary, "round_data", ref target.round_data, ref stringBuilder);
		  	 	 	 		 			ParseStruct_SvPvPPointData(dictionary, "points", ref target.points, ref stringBuilder);
		  	 	 	 		 			ParseStruct_SvPvPLeaderData(dictionary, "leader", ref target.leader, ref stringBuilder);
		  	 	 	 			}

	/// <summary>
	/// Unlike the other types here, SvGABattleData has only this single-object wrapper, with no
	/// array or jagged-array form.
	/// </summary>
	public static void ParseStruct_SvGABattleData
	(
		Dictionary<string,object> dictionary,
		string stName,
		ref SvGABattleData target,
		ref System.Text.StringBuilder stringBuilder
	)
	{
		if (dictionary.ContainsKey(stName))
		{
			target = new SvGABattleData();
			Dictionary<string,object> temp = (Dictionary<string,object>)dictionary[stName];
			ParseStruct_SvGABattleData_Core(temp, ref target, ref stringBuilder);
		}
		else
		{
			// A missing battle key leaves target unchanged and logs only the key name.
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

}
