/*
 * Converts a decoded response, held as nested Dictionary<string, object> and List<object> values,
 * into typed records for gacha, quest and guild data. Each record type has a Core reader that
 * copies named keys into its fields through shared scalar parsers. Each type also has wrappers for
 * a single value, a list and a list of lists; a wrapper looks up the key, allocates the target and
 * calls the Core. Core readers call other types' wrappers for nested fields, so one call walks a
 * whole tree, such as guild data down to each member's league records. A key missing at a wrapper
 * does not throw: it adds a "convert error" line to the one StringBuilder passed through every
 * call. A value of the wrong shape fails a cast and throws.
 */
using System.Collections.Generic;
using System.Text;
public partial class ServerResponseParseHelper
{
	/// <summary>
	/// Reads the object stored under stName and fills target from it. The key is checked first, so
	/// an absent entry becomes a logged line instead of a KeyNotFoundException. In that case target
	/// is left exactly as the caller passed it, which may be null or a value from an earlier parse.
	/// Every single-value reader below works the same way.
	/// </summary>
	public static void ParseStruct_SvGachaHero(Dictionary<string, object> dictionary, string stName, ref SvGachaHero target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			// A fresh instance replaces target before any field is read, so nothing from a
			// previous value survives. If a later cast throws, target stays assigned and only
			// partly filled.
			target = new SvGachaHero();
			// The value must itself be a decoded object. Any other shape, such as a list or a
			// number, throws InvalidCastException here, and nothing is written to the builder.
			Dictionary<string, object> stDict = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvGachaHero_Core(stDict, ref target, ref stringBuilder);
		}
		else
		{
			// The line carries only the key, not the path to it, so "convert error reset_state"
			// does not say which box it came from. Parsing goes on after this, so one pass can
			// collect many such lines.
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Reads a list of objects under stName into a new array of the same length, in list order. For
	/// example, a list of three objects gives SvGachaHero[3], with element 0 taken from the first
	/// entry. An empty list gives a zero-length array, not null, and logs nothing; only an absent
	/// key is logged, and target is then left untouched.
	/// </summary>
	public static void ParseStructArray_SvGachaHero(Dictionary<string, object> dictionary, string stName, ref SvGachaHero[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> listOfststDict = (List<object>)dictionary[stName];
			// Sizing the array from Count up front keeps i within 0 to Count-1 for the whole loop.
			target = new SvGachaHero[listOfststDict.Count];
			// foreach supplies no index, so i tracks which slot to fill next.
			int i = 0;
			foreach (object ststDictObj in listOfststDict)
			{
				target[i] = new SvGachaHero();
				// Each entry must be a decoded object. One wrong-shaped entry throws, and the
				// slots after it are never filled.
				Dictionary<string, object> stDict = (Dictionary<string, object>)ststDictObj;
				// Passing the slot by ref lets the Core reader write into the array element
				// itself. If the element type is a value type, a local copy would be filled
				// instead, and the array would keep the blank value.
				ParseStruct_SvGachaHero_Core(stDict, ref target[i], ref stringBuilder);
				i++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Reads a list of lists into a jagged array in which each row keeps its own inner list's
	/// length. For example, [[a, b], [c]] gives two rows of lengths 2 and 1. An empty inner list
	/// gives a zero-length row rather than null.
	/// </summary>
	public static void ParseStructArrayArray_SvGachaHero(Dictionary<string, object> dictionary, string stName, ref SvGachaHero[][] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> listOflistOfststDict = (List<object>)dictionary[stName];
			target = new SvGachaHero[listOflistOfststDict.Count][];
			int i = 0;
			// Because the foreach variable is typed List<object>, each outer entry is cast to it.
			// An entry of any other shape throws InvalidCastException, and a null entry throws at
			// the Count read below.
			foreach (List<object> listOfststDictObj in listOflistOfststDict)
			{
				// Each row is allocated before its elements, so target[i][j] exists when it is
				// passed by ref below.
				target[i] = new SvGachaHero[listOfststDictObj.Count];
				int j = 0;
				foreach (object ststDictObj in listOfststDictObj)
				{
					target[i][j] = new SvGachaHero();
					Dictionary<string, object> stDict = (Dictionary<string, object>)ststDictObj;
					// Both indices advance by hand: j restarts at 0 for each row, while i counts
					// rows.
					ParseStruct_SvGachaHero_Core(stDict, ref target[i][j], ref stringBuilder);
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
	/// Copies six integer fields of a state record. Each key goes to the shared integer parser on
	/// its own, so no field depends on another.
	/// </summary>
	static void ParseStruct_SvGachaState_Core(Dictionary<string, object> dictionary, ref SvGachaState target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "point_type", ref target.point_type, ref stringBuilder);
		ParseInt(dictionary, "multi_num", ref target.multi_num, ref stringBuilder);
		ParseInt(dictionary, "point", ref target.point, ref stringBuilder);
		ParseInt(dictionary, "discounted_point", ref target.discounted_point, ref stringBuilder);
		ParseInt(dictionary, "item_category", ref target.item_category, ref stringBuilder);
		ParseInt(dictionary, "item_id", ref target.item_id, ref stringBuilder);
	}
	public static void ParseStruct_SvGachaState(Dictionary<string, object> dictionary, string stName, ref SvGachaState target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			target = new SvGachaState();
			Dictionary<string, object> stDict = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvGachaState_Core(stDict, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	public static void ParseStructArray_SvGachaState(Dictionary<string, object> dictionary, string stName, ref SvGachaState[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			// The value under stName must be a list. A single object in its place throws
			// InvalidCastException rather than being wrapped as a one-element array.
			List<object> listOfststDict = (List<object>)dictionary[stName];
			target = new SvGachaState[listOfststDict.Count];
			int i = 0;
			foreach (object ststDictObj in listOfststDict)
			{
				target[i] = new SvGachaState();
				Dictionary<string, object> stDict = (Dictionary<string, object>)ststDictObj;
				ParseStruct_SvGachaState_Core(stDict, ref target[i], ref stringBuilder);
				i++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	public static void ParseStructArrayArray_SvGachaState(Dictionary<string, object> dictionary, string stName, ref SvGachaState[][] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> listOflistOfststDict = (List<object>)dictionary[stName];
			target = new SvGachaState[listOflistOfststDict.Count][];
			int i = 0;
			foreach (List<object> listOfststDictObj in listOflistOfststDict)
			{
				target[i] = new SvGachaState[listOfststDictObj.Count];
				int j = 0;
				foreach (object ststDictObj in listOfststDictObj)
				{
					target[i][j] = new SvGachaState();
					Dictionary<string, object> stDict = (Dictionary<string, object>)ststDictObj;
					ParseStruct_SvGachaState_Core(stDict, ref target[i][j], ref stringBuilder);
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
	/// Mixes scalar fields with nested records. sub_boxes goes through the array reader and
	/// reset_state through the single reader, and both look their keys up in this same box
	/// dictionary. A missing sub_boxes or reset_state key logs just that key name, so one box can
	/// add several lines and still finish.
	/// </summary>
	static void ParseStruct_SvGachaBox_Core(Dictionary<string, object> dictionary, ref SvGachaBox target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "left_num", ref target.left_num, ref stringBuilder);
		ParseString(dictionary, "message", ref target.message, ref stringBuilder);
		// The nested reader receives the box's own dictionary together with the child key, not a
		// sub-dictionary. It does the lookup and the cast itself.
		ParseStructArray_SvGachaBoxSub(dictionary, "sub_boxes", ref target.sub_boxes, ref stringBuilder);
		ParseStruct_SvGachaBoxResetState(dictionary, "reset_state", ref target.reset_state, ref stringBuilder);
		ParseString(dictionary, "webview_url", ref target.webview_url, ref stringBuilder);
	}
	/// <summary>
	/// One call reads a box together with its sub boxes and reset state, because the Core descends
	/// into both.
	/// </summary>
	public static void ParseStruct_SvGachaBox(Dictionary<string, object> dictionary, string stName, ref SvGachaBox target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			target = new SvGachaBox();
			Dictionary<string, object> stDict = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvGachaBox_Core(stDict, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	public static void ParseStructArray_SvGachaBox(Dictionary<string, object> dictionary, string stName, ref SvGachaBox[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> listOfststDict = (List<object>)dictionary[stName];
			target = new SvGachaBox[listOfststDict.Count];
			int i = 0;
			foreach (object ststDictObj in listOfststDict)
			{
				target[i] = new SvGachaBox();
				Dictionary<string, object> stDict = (Dictionary<string, object>)ststDictObj;
				ParseStruct_SvGachaBox_Core(stDict, ref target[i], ref stringBuilder);
				i++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	public static void ParseStructArrayArray_SvGachaBox(Dictionary<string, object> dictionary, string stName, ref SvGachaBox[][] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> listOflistOfststDict = (List<object>)dictionary[stName];
			target = new SvGachaBox[listOflistOfststDict.Count][];
			int i = 0;
			foreach (List<object> listOfststDictObj in listOflistOfststDict)
			{
				target[i] = new SvGachaBox[listOfststDictObj.Count];
				int j = 0;
				foreach (object ststDictObj in listOfststDictObj)
				{
					target[i][j] = new SvGachaBox();
					Dictionary<string, object> stDict = (Dictionary<string, object>)ststDictObj;
					ParseStruct_SvGachaBox_Core(stDict, ref target[i][j], ref stringBuilder);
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
	/// Reads one sub box, a name and a priority. These are the records that fill
	/// SvGachaBox.sub_boxes through the array reader below.
	/// </summary>
	static void ParseStruct_SvGachaBoxSub_Core(Dictionary<string, object> dictionary, ref SvGachaBoxSub target, ref StringBuilder stringBuilder)
	{
		ParseString(dictionary, "name", ref target.name, ref stringBuilder);
		ParseInt(dictionary, "priority", ref target.priority, ref stringBuilder);
	}
	public static void ParseStruct_SvGachaBoxSub(Dictionary<string, object> dictionary, string stName, ref SvGachaBoxSub target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			target = new SvGachaBoxSub();
			Dictionary<string, object> stDict = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvGachaBoxSub_Core(stDict, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Called from the box Core with the key "sub_boxes". Each list entry becomes one SvGachaBoxSub
	/// at the same position.
	/// </summary>
	public static void ParseStructArray_SvGachaBoxSub(Dictionary<string, object> dictionary, string stName, ref SvGachaBoxSub[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> listOfststDict = (List<object>)dictionary[stName];
			target = new SvGachaBoxSub[listOfststDict.Count];
			int i = 0;
			foreach (object ststDictObj in listOfststDict)
			{
				target[i] = new SvGachaBoxSub();
				Dictionary<string, object> stDict = (Dictionary<string, object>)ststDictObj;
				ParseStruct_SvGachaBoxSub_Core(stDict, ref target[i], ref stringBuilder);
				i++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	public static void ParseStructArrayArray_SvGachaBoxSub(Dictionary<string, object> dictionary, string stName, ref SvGachaBoxSub[][] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> listOflistOfststDict = (List<object>)dictionary[stName];
			target = new SvGachaBoxSub[listOflistOfststDict.Count][];
			int i = 0;
			foreach (List<object> listOfststDictObj in listOflistOfststDict)
			{
				target[i] = new SvGachaBoxSub[listOfststDictObj.Count];
				int j = 0;
				foreach (object ststDictObj in listOfststDictObj)
				{
					target[i][j] = new SvGachaBoxSub();
					Dictionary<string, object> stDict = (Dictionary<string, object>)ststDictObj;
					ParseStruct_SvGachaBoxSub_Core(stDict, ref target[i][j], ref stringBuilder);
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
	/// Reads the record nested under a box's "reset_state" key. All four fields, enable included,
	/// go through the integer parser, so enable is held as an int, not a bool.
	/// </summary>
	static void ParseStruct_SvGachaBoxResetState_Core(Dictionary<string, object> dictionary, ref SvGachaBoxResetState target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "enable", ref target.enable, ref stringBuilder);
		ParseInt(dictionary, "item_category", ref target.item_category, ref stringBuilder);
		ParseInt(dictionary, "item_id", ref target.item_id, ref stringBuilder);
		ParseInt(dictionary, "item_num", ref target.item_num, ref stringBuilder);
	}
	/// <summary>
	/// Reached from the box Core. An absent "reset_state" key logs that bare key and keeps whatever
	/// reset_state the fresh box already held.
	/// </summary>
	public static void ParseStruct_SvGachaBoxResetState(Dictionary<string, object> dictionary, string stName, ref SvGachaBoxResetState target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			target = new SvGachaBoxResetState();
			Dictionary<string, object> stDict = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvGachaBoxResetState_Core(stDict, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	public static void ParseStructArray_SvGachaBoxResetState(Dictionary<string, object> dictionary, string stName, ref SvGachaBoxResetState[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> listOfststDict = (List<object>)dictionary[stName];
			target = new SvGachaBoxResetState[listOfststDict.Count];
			int i = 0;
			foreach (object ststDictObj in listOfststDict)
			{
				target[i] = new SvGachaBoxResetState();
				Dictionary<string, object> stDict = (Dictionary<string, object>)ststDictObj;
				ParseStruct_SvGachaBoxResetState_Core(stDict, ref target[i], ref stringBuilder);
				i++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	public static void ParseStructArrayArray_SvGachaBoxResetState(Dictionary<string, object> dictionary, string stName, ref SvGachaBoxResetState[][] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> listOflistOfststDict = (List<object>)dictionary[stName];
			target = new SvGachaBoxResetState[listOflistOfststDict.Count][];
			int i = 0;
			foreach (List<object> listOfststDictObj in listOflistOfststDict)
			{
				target[i] = new SvGachaBoxResetState[listOfststDictObj.Count];
				int j = 0;
				foreach (object ststDictObj in listOfststDictObj)
				{
					target[i][j] = new SvGachaBoxResetState();
					Dictionary<string, object> stDict = (Dictionary<string, object>)ststDictObj;
					ParseStruct_SvGachaBoxResetState_Core(stDict, ref target[i][j], ref stringBuilder);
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
	/// Reads the five integer fields of a quest entry. is_clear is parsed as an int like the ids
	/// around it.
	/// </summary>
	static void ParseStruct_SvGloryUserQuest_Core(Dictionary<string, object> dictionary, ref SvGloryUserQuest target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "quest_id", ref target.quest_id, ref stringBuilder);
		ParseInt(dictionary, "area_id", ref target.area_id, ref stringBuilder);
		ParseInt(dictionary, "hub_id", ref target.hub_id, ref stringBuilder);
		ParseInt(dictionary, "is_clear", ref target.is_clear, ref stringBuilder);
		ParseInt(dictionary, "boss_quest_id", ref target.boss_quest_id, ref stringBuilder);
	}
	public static void ParseStruct_SvGloryUserQuest(Dictionary<string, object> dictionary, string stName, ref SvGloryUserQuest target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			target = new SvGloryUserQuest();
			Dictionary<string, object> stDict = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvGloryUserQuest_Core(stDict, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	public static void ParseStructArray_SvGloryUserQuest(Dictionary<string, object> dictionary, string stName, ref SvGloryUserQuest[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> listOfststDict = (List<object>)dictionary[stName];
			target = new SvGloryUserQuest[listOfststDict.Count];
			int i = 0;
			foreach (object ststDictObj in listOfststDict)
			{
				target[i] = new SvGloryUserQuest();
				Dictionary<string, object> stDict = (Dictionary<string, object>)ststDictObj;
				ParseStruct_SvGloryUserQuest_Core(stDict, ref target[i], ref stringBuilder);
				i++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	public static void ParseStructArrayArray_SvGloryUserQuest(Dictionary<string, object> dictionary, string stName, ref SvGloryUserQuest[][] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> listOflistOfststDict = (List<object>)dictionary[stName];
			target = new SvGloryUserQuest[listOflistOfststDict.Count][];
			int i = 0;
			foreach (List<object> listOfststDictObj in listOflistOfststDict)
			{
				target[i] = new SvGloryUserQuest[listOfststDictObj.Count];
				int j = 0;
				foreach (object ststDictObj in listOfststDictObj)
				{
					target[i][j] = new SvGloryUserQuest();
					Dictionary<string, object> stDict = (Dictionary<string, object>)ststDictObj;
					ParseStruct_SvGloryUserQuest_Core(stDict, ref target[i][j], ref stringBuilder);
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
	/// Top of the guild tree. After guild_id it reads a header object, a profile object and a list
	/// of members, each through its own wrapper, then a status, two integer lists and two long ids.
	/// One call therefore descends to each member's league records, and every missing key on the
	/// way adds a line to the same builder.
	/// </summary>
	static void ParseStruct_SvGuildData_Core(Dictionary<string, object> dictionary, ref SvGuildData target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "guild_id", ref target.guild_id, ref stringBuilder);
		ParseStruct_SvGuildHeader(dictionary, "guild_header", ref target.guild_header, ref stringBuilder);
		ParseStruct_SvGuildProfile(dictionary, "guild_profile", ref target.guild_profile, ref stringBuilder);
		// Members go through the array reader, so guild_member must be a list of member objects.
		// An empty list yields an empty array.
		ParseStructArray_SvGuildMember(dictionary, "guild_member", ref target.guild_member, ref stringBuilder);
		ParseInt(dictionary, "guild_status", ref target.guild_status, ref stringBuilder);
		// Both id lists go through the integer-array parser rather than a struct reader, because
		// their entries are plain numbers.
		ParseIntArray(dictionary, "event_list", ref target.event_list, ref stringBuilder);
		ParseIntArray(dictionary, "sent_user_ids", ref target.sent_user_ids, ref stringBuilder);
		// These two ids are read as long, unlike the int guild_id above.
		ParseLong(dictionary, "uniq_hero_id", ref target.uniq_hero_id, ref stringBuilder);
		ParseLong(dictionary, "uniq_ship_id", ref target.uniq_ship_id, ref stringBuilder);
	}
	public static void ParseStruct_SvGuildData(Dictionary<string, object> dictionary, string stName, ref SvGuildData target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			target = new SvGuildData();
			Dictionary<string, object> stDict = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvGuildData_Core(stDict, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	public static void ParseStructArray_SvGuildData(Dictionary<string, object> dictionary, string stName, ref SvGuildData[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> listOfststDict = (List<object>)dictionary[stName];
			target = new SvGuildData[listOfststDict.Count];
			int i = 0;
			foreach (object ststDictObj in listOfststDict)
			{
				target[i] = new SvGuildData();
				Dictionary<string, object> stDict = (Dictionary<string, object>)ststDictObj;
				ParseStruct_SvGuildData_Core(stDict, ref target[i], ref stringBuilder);
				i++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	public static void ParseStructArrayArray_SvGuildData(Dictionary<string, object> dictionary, string stName, ref SvGuildData[][] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> listOflistOfststDict = (List<object>)dictionary[stName];
			target = new SvGuildData[listOflistOfststDict.Count][];
			int i = 0;
			foreach (List<object> listOfststDictObj in listOflistOfststDict)
			{
				target[i] = new SvGuildData[listOfststDictObj.Count];
				int j = 0;
				foreach (object ststDictObj in listOfststDictObj)
				{
					target[i][j] = new SvGuildData();
					Dictionary<string, object> stDict = (Dictionary<string, object>)ststDictObj;
					ParseStruct_SvGuildData_Core(stDict, ref target[i][j], ref stringBuilder);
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
	/// Times and point totals are read as long, while counts, level and chain point are int. Each
	/// call writes through ref into a field, so the parser chosen must match that field's type.
	/// Changing a field's type means switching its parser here as well, or the call will not
	/// compile.
	/// </summary>
	static void ParseStruct_SvGuildHeader_Core(Dictionary<string, object> dictionary, ref SvGuildHeader target, ref StringBuilder stringBuilder)
	{
		ParseLong(dictionary, "create_time", ref target.create_time, ref stringBuilder);
		ParseLong(dictionary, "total_guild_point", ref target.total_guild_point, ref stringBuilder);
		ParseLong(dictionary, "term_guild_point", ref target.term_guild_point, ref stringBuilder);
		ParseLong(dictionary, "guild_point", ref target.guild_point, ref stringBuilder);
		ParseInt(dictionary, "member_num", ref target.member_num, ref stringBuilder);
		ParseInt(dictionary, "max_member_num", ref target.max_member_num, ref stringBuilder);
		ParseInt(dictionary, "guild_level", ref target.guild_level, ref stringBuilder);
		ParseLong(dictionary, "last_access_time", ref target.last_access_time, ref stringBuilder);
		ParseInt(dictionary, "guild_chain_point", ref target.guild_chain_point, ref stringBuilder);
		ParseLong(dictionary, "last_guild_invite_time", ref target.last_guild_invite_time, ref stringBuilder);
	}
	public static void ParseStruct_SvGuildHeader(Dictionary<string, object> dictionary, string stName, ref SvGuildHeader target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			target = new SvGuildHeader();
			Dictionary<string, object> stDict = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvGuildHeader_Core(stDict, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	public static void ParseStructArray_SvGuildHeader(Dictionary<string, object> dictionary, string stName, ref SvGuildHeader[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> listOfststDict = (List<object>)dictionary[stName];
			target = new SvGuildHeader[listOfststDict.Count];
			int i = 0;
			foreach (object ststDictObj in listOfststDict)
			{
				target[i] = new SvGuildHeader();
				Dictionary<string, object> stDict = (Dictionary<string, object>)ststDictObj;
				ParseStruct_SvGuildHeader_Core(stDict, ref target[i], ref stringBuilder);
				i++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	public static void ParseStructArrayArray_SvGuildHeader(Dictionary<string, object> dictionary, string stName, ref SvGuildHeader[][] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> listOflistOfststDict = (List<object>)dictionary[stName];
			target = new SvGuildHeader[listOflistOfststDict.Count][];
			int i = 0;
			foreach (List<object> listOfststDictObj in listOflistOfststDict)
			{
				target[i] = new SvGuildHeader[listOfststDictObj.Count];
				int j = 0;
				foreach (object ststDictObj in listOfststDictObj)
				{
					target[i][j] = new SvGuildHeader();
					Dictionary<string, object> stDict = (Dictionary<string, object>)ststDictObj;
					ParseStruct_SvGuildHeader_Core(stDict, ref target[i][j], ref stringBuilder);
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
	/// Reads the record under "guild_profile": three strings (name, comment, dictate_comment) and
	/// five integers, among them the leader's user id.
	/// </summary>
	static void ParseStruct_SvGuildProfile_Core(Dictionary<string, object> dictionary, ref SvGuildProfile target, ref StringBuilder stringBuilder)
	{
		ParseString(dictionary, "guild_name", ref target.guild_name, ref stringBuilder);
		ParseInt(dictionary, "leader_user_id", ref target.leader_user_id, ref stringBuilder);
		ParseInt(dictionary, "attribute", ref target.attribute, ref stringBuilder);
		ParseInt(dictionary, "level_condition", ref target.level_condition, ref stringBuilder);
		ParseInt(dictionary, "rookie_condition", ref target.rookie_condition, ref stringBuilder);
		ParseInt(dictionary, "approve_status", ref target.approve_status, ref stringBuilder);
		ParseString(dictionary, "comment", ref target.comment, ref stringBuilder);
		ParseString(dictionary, "dictate_comment", ref target.dictate_comment, ref stringBuilder);
	}
	public static void ParseStruct_SvGuildProfile(Dictionary<string, object> dictionary, string stName, ref SvGuildProfile target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			target = new SvGuildProfile();
			Dictionary<string, object> stDict = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvGuildProfile_Core(stDict, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	public static void ParseStructArray_SvGuildProfile(Dictionary<string, object> dictionary, string stName, ref SvGuildProfile[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> listOfststDict = (List<object>)dictionary[stName];
			target = new SvGuildProfile[listOfststDict.Count];
			int i = 0;
			foreach (object ststDictObj in listOfststDict)
			{
				target[i] = new SvGuildProfile();
				Dictionary<string, object> stDict = (Dictionary<string, object>)ststDictObj;
				ParseStruct_SvGuildProfile_Core(stDict, ref target[i], ref stringBuilder);
				i++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	public static void ParseStructArrayArray_SvGuildProfile(Dictionary<string, object> dictionary, string stName, ref SvGuildProfile[][] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> listOflistOfststDict = (List<object>)dictionary[stName];
			target = new SvGuildProfile[listOflistOfststDict.Count][];
			int i = 0;
			foreach (List<object> listOfststDictObj in listOflistOfststDict)
			{
				target[i] = new SvGuildProfile[listOfststDictObj.Count];
				int j = 0;
				foreach (object ststDictObj in listOfststDictObj)
				{
					target[i][j] = new SvGuildProfile();
					Dictionary<string, object> stDict = (Dictionary<string, object>)ststDictObj;
					ParseStruct_SvGuildProfile_Core(stDict, ref target[i][j], ref stringBuilder);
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
	/// The widest reader here, with 35 keys read one after another. Point totals and
	/// last_access_time are long, and the other counters and ids are int. The member's league data
	/// is read twice by the same reader, under "pvp" and "ga", into separate fields.
	/// </summary>
	static void ParseStruct_SvGuildMember_Core(Dictionary<string, object> dictionary, ref SvGuildMember target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "guild_id", ref target.guild_id, ref stringBuilder);
		ParseInt(dictionary, "user_id", ref target.user_id, ref stringBuilder);
		ParseInt(dictionary, "hero_id", ref target.hero_id, ref stringBuilder);
		ParseInt(dictionary, "ship_id", ref target.ship_id, ref stringBuilder);
		ParseString(dictionary, "user_name", ref target.user_name, ref stringBuilder);
		ParseInt(dictionary, "user_level", ref target.user_level, ref stringBuilder);
		ParseInt(dictionary, "hero_level", ref target.hero_level, ref stringBuilder);
		ParseInt(dictionary, "hero_rarity", ref target.hero_rarity, ref stringBuilder);
		ParseInt(dictionary, "hero_awakening_type", ref target.hero_awakening_type, ref stringBuilder);
		ParseInt(dictionary, "hero_job_level", ref target.hero_job_level, ref stringBuilder);
		ParseInt(dictionary, "ship_level", ref target.ship_level, ref stringBuilder);
		// These three point totals are long, matching the same three totals in the header reader.
		ParseLong(dictionary, "total_guild_point", ref target.total_guild_point, ref stringBuilder);
		ParseLong(dictionary, "term_guild_point", ref target.term_guild_point, ref stringBuilder);
		ParseLong(dictionary, "guild_point", ref target.guild_point, ref stringBuilder);
		// The three point and rank pairs are all int, unlike the long guild point totals just
		// above.
		ParseInt(dictionary, "decoration_point", ref target.decoration_point, ref stringBuilder);
		ParseInt(dictionary, "peridot_point", ref target.peridot_point, ref stringBuilder);
		ParseInt(dictionary, "travel_point", ref target.travel_point, ref stringBuilder);
		ParseInt(dictionary, "decoration_rank", ref target.decoration_rank, ref stringBuilder);
		ParseInt(dictionary, "peridot_rank", ref target.peridot_rank, ref stringBuilder);
		ParseInt(dictionary, "travel_rank", ref target.travel_rank, ref stringBuilder);
		ParseString(dictionary, "comment", ref target.comment, ref stringBuilder);
		ParseInt(dictionary, "present_status", ref target.present_status, ref stringBuilder);
		ParseInt(dictionary, "todays_chat_gain_num", ref target.todays_chat_gain_num, ref stringBuilder);
		ParseInt(dictionary, "roll_status", ref target.roll_status, ref stringBuilder);
		ParseLong(dictionary, "last_access_time", ref target.last_access_time, ref stringBuilder);
		ParseInt(dictionary, "hero_power", ref target.hero_power, ref stringBuilder);
		ParseInt(dictionary, "ship_power", ref target.ship_power, ref stringBuilder);
		ParseInt(dictionary, "guild_chain_point", ref target.guild_chain_point, ref stringBuilder);
		ParseInt(dictionary, "gvg_stamina", ref target.gvg_stamina, ref stringBuilder);
		ParseInt(dictionary, "gvg_stamina_max", ref target.gvg_stamina_max, ref stringBuilder);
		ParseInt(dictionary, "gvg_defense_deck_count", ref target.gvg_defense_deck_count, ref stringBuilder);
		// The same SvUserLeagueData reader serves both keys. An absent key logs only "pvp" or
		// "ga", which does not say which member was missing it.
		ParseStruct_SvUserLeagueData(dictionary, "pvp", ref target.pvp, ref stringBuilder);
		ParseStruct_SvUserLeagueData(dictionary, "ga", ref target.ga, ref stringBuilder);
		ParseInt(dictionary, "is_gvg_rookie", ref target.is_gvg_rookie, ref stringBuilder);
		ParseInt(dictionary, "simu_bttl_flg", ref target.simu_bttl_flg, ref stringBuilder);
	}
	/// <summary>
	/// Reads a single member. The guild Core instead uses the array form under "guild_member",
	/// which runs the same member Core for each entry.
	/// </summary>
	public static void ParseStruct_SvGuildMember(Dictionary<string, object> dictionary, string stName, ref SvGuildMember target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			target = new SvGuildMember();
			Dictionary<string, object> stDict = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvGuildMember_Core(stDict, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
}
