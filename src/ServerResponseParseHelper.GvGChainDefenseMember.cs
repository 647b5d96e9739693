/*
 * Turns decoded response trees, made of string-keyed Dictionary<string, object> nodes that hold
 * List<object> arrays, into typed Sv records, adding one group of methods per record type to the
 * ServerResponseParseHelper partial class. For most record types here, a private _Core method
 * fills the fields from one node through ParseInt, ParseString or a nested array parser. Public
 * wrappers then handle a single record, a one-level array and a jagged two-level array found under
 * a named key. Each wrapper looks up the key, creates fresh records, casts each node and passes it
 * to _Core, so parsing a guild pulls in its locations, defenders and members through the array
 * wrappers defined beside it. A missing key raises no exception at this level: it appends a
 * "convert error" line to the shared StringBuilder, which collects every absent key from one pass.
 * A node of the wrong shape fails an unguarded cast and throws.
 */
using System.Collections.Generic;
using System.Text;

public partial class ServerResponseParseHelper
{
	/// <summary>
	/// Replaces target with a new record filled from the child node under stName. If stName is
	/// absent, target keeps whatever value the caller passed in and only an error line is appended,
	/// so target alone does not show whether the key was present.
	/// </summary>
	public static void ParseStruct_SvGuillotineExchangeRate(Dictionary<string, object> dictionary, string stName, ref SvGuillotineExchangeRate target, ref StringBuilder stringBuilder)
	{
		// This is the only presence check at this level; a key that is present but maps to null
		// still passes it.
		if( dictionary.ContainsKey(stName) )
		{
			target = new SvGuillotineExchangeRate();
			Dictionary<string, object> chdic;
			// The value under the key must be a Dictionary<string, object>; a list or scalar there
			// throws InvalidCastException instead of being logged.
			chdic = (Dictionary<string, object>)dictionary[stName];
			// Core receives the child node, not the outer dictionary, so field keys are looked up
			// one level below stName.
			ParseStruct_SvGuillotineExchangeRate_Core(chdic, ref target, ref stringBuilder);
		}
		else
		{
			// Writes "convert error " followed by the key, one line per missing key. Every nested
			// call shares the same builder, so messages pile up in the order the keys are visited.
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Builds a new array sized to the list, with one fresh record per element in list order. An
	/// empty list yields a zero-length array and logs nothing, unlike a missing key, which leaves
	/// target as passed in.
	/// </summary>
	public static void ParseStructArray_SvGuillotineExchangeRate(Dictionary<string, object> dictionary, string stName, ref SvGuillotineExchangeRate[] target, ref StringBuilder stringBuilder)
	{
		if( dictionary.ContainsKey(stName) )
		{
			List<object> arrayList;
			arrayList = (List<object>)dictionary[stName];

			target = new SvGuillotineExchangeRate[arrayList.Count];
			int arrayIndex = 0;
			// Each element must itself be a dictionary node. Every slot is created before Core
			// runs, so Core fills a fresh record rather than whatever the newly allocated array
			// held by default.
			foreach(object arrayValue in arrayList)
			{
				target[arrayIndex] = new SvGuillotineExchangeRate();
				Dictionary<string, object> chdic;
				chdic = (Dictionary<string, object>)arrayValue;
				// Passing ref target[arrayIndex] hands Core the array slot itself, so its field
				// writes land in the stored element whether the record type is a class or a
				// struct. A local copy of a struct would lose those writes.
				ParseStruct_SvGuillotineExchangeRate_Core(chdic, ref target[arrayIndex], ref stringBuilder);
				// arrayIndex stands in for the index that foreach lacks; after the loop it equals
				// arrayList.Count, so every slot is filled.
				++arrayIndex;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Produces a jagged array in which each element of the outer list is itself a list and becomes
	/// its own inner array sized to that list. For [[a, b], [c]], target gets Length 2,
	/// target[0].Length 2 and target[1].Length 1.
	/// </summary>
	public static void ParseStructArrayArray_SvGuillotineExchangeRate(Dictionary<string, object> dictionary, string stName, ref SvGuillotineExchangeRate[][] target, ref StringBuilder stringBuilder)
	{
		if( dictionary.ContainsKey(stName) )
		{
			List<object> arrayList;
			arrayList = (List<object>)dictionary[stName];

			// Only the outer dimension is known here; each inner array is allocated later, once
			// its own list has been reached.
			target = new SvGuillotineExchangeRate[arrayList.Count][];
			int arrayIndex = 0;
			// Declaring the loop variable as List<object> casts each outer element, so an element
			// that is a dictionary or scalar throws InvalidCastException here instead of being
			// logged.
			foreach(List<object> arrayValue in arrayList)
			{
				target[arrayIndex] = new SvGuillotineExchangeRate[arrayValue.Count];
				// chIndex restarts at zero for every inner list, while arrayIndex steps once per
				// inner list.
				int chIndex = 0;
				foreach(object chValue in arrayValue)
				{
					target[arrayIndex][chIndex] = new SvGuillotineExchangeRate();
					Dictionary<string, object> chdic;
					chdic = (Dictionary<string, object>)chValue;
					// The double index passes the inner slot by reference, so Core writes into
					// target[arrayIndex][chIndex] itself.
					ParseStruct_SvGuillotineExchangeRate_Core(chdic, ref target[arrayIndex][chIndex], ref stringBuilder);
					++chIndex;
				}
				++arrayIndex;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
}
public partial class ServerResponseParseHelper
{
	/// <summary>
	/// Fills four arrays from one node. Each call checks its own key, so a missing "enemy_ships"
	/// logs one line and the other three still parse. The ship and hero array parsers are reused
	/// for the party and enemy sides, with only the key differing.
	/// </summary>
	private static void ParseStruct_SvGvGChainSaveData_Core(Dictionary<string, object> dictionary, ref SvGvGChainSaveData target, ref StringBuilder stringBuilder)
	{
		ParseStructArray_SvSaveShip(dictionary, "party_ships", ref target.party_ships, ref stringBuilder);
		ParseStructArray_SvSaveHero(dictionary, "party_heroes", ref target.party_heroes, ref stringBuilder);
		ParseStructArray_SvSaveShip(dictionary, "enemy_ships", ref target.enemy_ships, ref stringBuilder);
		ParseStructArray_SvSaveHero(dictionary, "enemy_heroes", ref target.enemy_heroes, ref stringBuilder);
	}
	/// <summary>
	/// Follows the single-record flow: create a new record, cast the node, fill it through Core. An
	/// absent key logs a line and leaves target as passed in.
	/// </summary>
	public static void ParseStruct_SvGvGChainSaveData(Dictionary<string, object> dictionary, string stName, ref SvGvGChainSaveData target, ref StringBuilder stringBuilder)
	{
		if( dictionary.ContainsKey(stName) )
		{
			target = new SvGvGChainSaveData();
			Dictionary<string, object> chdic;
			chdic = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvGvGChainSaveData_Core(chdic, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Each list element becomes one save record whose four arrays are parsed independently. An
	/// element lacking some of those keys still takes its slot, with the missing fields left at the
	/// defaults of the newly created record.
	/// </summary>
	public static void ParseStructArray_SvGvGChainSaveData(Dictionary<string, object> dictionary, string stName, ref SvGvGChainSaveData[] target, ref StringBuilder stringBuilder)
	{
		if( dictionary.ContainsKey(stName) )
		{
			List<object> arrayList;
			arrayList = (List<object>)dictionary[stName];

			target = new SvGvGChainSaveData[arrayList.Count];
			int arrayIndex = 0;
			foreach(object arrayValue in arrayList)
			{
				target[arrayIndex] = new SvGvGChainSaveData();
				Dictionary<string, object> chdic;
				chdic = (Dictionary<string, object>)arrayValue;
				ParseStruct_SvGvGChainSaveData_Core(chdic, ref target[arrayIndex], ref stringBuilder);
				++arrayIndex;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Jagged form of the save-data array: the outer list holds lists of save nodes, and inner
	/// arrays may differ in length.
	/// </summary>
	public static void ParseStructArrayArray_SvGvGChainSaveData(Dictionary<string, object> dictionary, string stName, ref SvGvGChainSaveData[][] target, ref StringBuilder stringBuilder)
	{
		if( dictionary.ContainsKey(stName) )
		{
			List<object> arrayList;
			arrayList = (List<object>)dictionary[stName];

			target = new SvGvGChainSaveData[arrayList.Count][];
			int arrayIndex = 0;
			foreach(List<object> arrayValue in arrayList)
			{
				target[arrayIndex] = new SvGvGChainSaveData[arrayValue.Count];
				int chIndex = 0;
				foreach(object chValue in arrayValue)
				{
					target[arrayIndex][chIndex] = new SvGvGChainSaveData();
					Dictionary<string, object> chdic;
					chdic = (Dictionary<string, object>)chValue;
					ParseStruct_SvGvGChainSaveData_Core(chdic, ref target[arrayIndex][chIndex], ref stringBuilder);
					++chIndex;
				}
				++arrayIndex;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
}
public partial class ServerResponseParseHelper
{
	/// <summary>
	/// Reads the round number and the party array from the same node. Neither call reads the
	/// other's field, so their order has no effect, and a missing "party" is logged by the array
	/// wrapper alone.
	/// </summary>
	private static void ParseStruct_SvGvGChainRoundData_Core(Dictionary<string, object> dictionary, ref SvGvGChainRoundData target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "round", ref target.round, ref stringBuilder);
		ParseStructArray_SvShipAllData(dictionary, "party", ref target.party, ref stringBuilder);
	}
	/// <summary>
	/// Because target is replaced before Core runs, any field whose key is missing ends up at the
	/// new record's default rather than a value left from an earlier parse.
	/// </summary>
	public static void ParseStruct_SvGvGChainRoundData(Dictionary<string, object> dictionary, string stName, ref SvGvGChainRoundData target, ref StringBuilder stringBuilder)
	{
		if( dictionary.ContainsKey(stName) )
		{
			target = new SvGvGChainRoundData();
			Dictionary<string, object> chdic;
			chdic = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvGvGChainRoundData_Core(chdic, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Parses a list of round nodes into an array in list order. Nothing here sorts by the round
	/// field or checks it for duplicates.
	/// </summary>
	public static void ParseStructArray_SvGvGChainRoundData(Dictionary<string, object> dictionary, string stName, ref SvGvGChainRoundData[] target, ref StringBuilder stringBuilder)
	{
		if( dictionary.ContainsKey(stName) )
		{
			List<object> arrayList;
			arrayList = (List<object>)dictionary[stName];

			target = new SvGvGChainRoundData[arrayList.Count];
			int arrayIndex = 0;
			foreach(object arrayValue in arrayList)
			{
				target[arrayIndex] = new SvGvGChainRoundData();
				Dictionary<string, object> chdic;
				chdic = (Dictionary<string, object>)arrayValue;
				ParseStruct_SvGvGChainRoundData_Core(chdic, ref target[arrayIndex], ref stringBuilder);
				++arrayIndex;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Each inner list becomes its own round array, so the outer index groups rounds exactly as the
	/// response nests them.
	/// </summary>
	public static void ParseStructArrayArray_SvGvGChainRoundData(Dictionary<string, object> dictionary, string stName, ref SvGvGChainRoundData[][] target, ref StringBuilder stringBuilder)
	{
		if( dictionary.ContainsKey(stName) )
		{
			List<object> arrayList;
			arrayList = (List<object>)dictionary[stName];

			target = new SvGvGChainRoundData[arrayList.Count][];
			int arrayIndex = 0;
			foreach(List<object> arrayValue in arrayList)
			{
				target[arrayIndex] = new SvGvGChainRoundData[arrayValue.Count];
				int chIndex = 0;
				foreach(object chValue in arrayValue)
				{
					target[arrayIndex][chIndex] = new SvGvGChainRoundData();
					Dictionary<string, object> chdic;
					chdic = (Dictionary<string, object>)chValue;
					ParseStruct_SvGvGChainRoundData_Core(chdic, ref target[arrayIndex][chIndex], ref stringBuilder);
					++chIndex;
				}
				++arrayIndex;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
}
public partial class ServerResponseParseHelper
{
	/// <summary>
	/// location_id and index are copied as plain ints and deck as an array of SvSortieShipData. No
	/// range or cross-field check is made, so the values pass through as the node gives them.
	/// </summary>
	private static void ParseStruct_SvGvGDefenseDeckListData_Core(Dictionary<string, object> dictionary, ref SvGvGDefenseDeckListData target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "location_id", ref target.location_id, ref stringBuilder);
		ParseInt(dictionary, "index", ref target.index, ref stringBuilder);
		ParseStructArray_SvSortieShipData(dictionary, "deck", ref target.deck, ref stringBuilder);
	}
	/// <summary>
	/// Single defense-deck-list record under stName; the node must be a dictionary holding
	/// location_id, index and deck.
	/// </summary>
	public static void ParseStruct_SvGvGDefenseDeckListData(Dictionary<string, object> dictionary, string stName, ref SvGvGDefenseDeckListData target, ref StringBuilder stringBuilder)
	{
		if( dictionary.ContainsKey(stName) )
		{
			target = new SvGvGDefenseDeckListData();
			Dictionary<string, object> chdic;
			chdic = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvGvGDefenseDeckListData_Core(chdic, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Builds one deck-list record per list element in list order, so two elements with the same
	/// location_id and index both remain as separate slots.
	/// </summary>
	public static void ParseStructArray_SvGvGDefenseDeckListData(Dictionary<string, object> dictionary, string stName, ref SvGvGDefenseDeckListData[] target, ref StringBuilder stringBuilder)
	{
		if( dictionary.ContainsKey(stName) )
		{
			List<object> arrayList;
			arrayList = (List<object>)dictionary[stName];

			target = new SvGvGDefenseDeckListData[arrayList.Count];
			int arrayIndex = 0;
			foreach(object arrayValue in arrayList)
			{
				target[arrayIndex] = new SvGvGDefenseDeckListData();
				Dictionary<string, object> chdic;
				chdic = (Dictionary<string, object>)arrayValue;
				ParseStruct_SvGvGDefenseDeckListData_Core(chdic, ref target[arrayIndex], ref stringBuilder);
				++arrayIndex;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Jagged form: each inner list becomes its own array of deck-list records.
	/// </summary>
	public static void ParseStructArrayArray_SvGvGDefenseDeckListData(Dictionary<string, object> dictionary, string stName, ref SvGvGDefenseDeckListData[][] target, ref StringBuilder stringBuilder)
	{
		if( dictionary.ContainsKey(stName) )
		{
			List<object> arrayList;
			arrayList = (List<object>)dictionary[stName];

			target = new SvGvGDefenseDeckListData[arrayList.Count][];
			int arrayIndex = 0;
			foreach(List<object> arrayValue in arrayList)
			{
				target[arrayIndex] = new SvGvGDefenseDeckListData[arrayValue.Count];
				int chIndex = 0;
				foreach(object chValue in arrayValue)
				{
					target[arrayIndex][chIndex] = new SvGvGDefenseDeckListData();
					Dictionary<string, object> chdic;
					chdic = (Dictionary<string, object>)chValue;
					ParseStruct_SvGvGDefenseDeckListData_Core(chdic, ref target[arrayIndex][chIndex], ref stringBuilder);
					++chIndex;
				}
				++arrayIndex;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
}
public partial class ServerResponseParseHelper
{
	/// <summary>
	/// Same fields as the deck-list record minus location_id: index plus a deck of
	/// SvSortieShipData, parsed by the same array wrapper.
	/// </summary>
	private static void ParseStruct_SvGvGDefenseDeckData_Core(Dictionary<string, object> dictionary, ref SvGvGDefenseDeckData target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "index", ref target.index, ref stringBuilder);
		ParseStructArray_SvSortieShipData(dictionary, "deck", ref target.deck, ref stringBuilder);
	}
	/// <summary>
	/// Replaces target with a new deck record filled from the node under stName; on a missing key
	/// only the error line is written.
	/// </summary>
	public static void ParseStruct_SvGvGDefenseDeckData(Dictionary<string, object> dictionary, string stName, ref SvGvGDefenseDeckData target, ref StringBuilder stringBuilder)
	{
		if( dictionary.ContainsKey(stName) )
		{
			target = new SvGvGDefenseDeckData();
			Dictionary<string, object> chdic;
			chdic = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvGvGDefenseDeckData_Core(chdic, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Array of deck records, one per list element; an empty list gives a zero-length array with no
	/// error.
	/// </summary>
	public static void ParseStructArray_SvGvGDefenseDeckData(Dictionary<string, object> dictionary, string stName, ref SvGvGDefenseDeckData[] target, ref StringBuilder stringBuilder)
	{
		if( dictionary.ContainsKey(stName) )
		{
			List<object> arrayList;
			arrayList = (List<object>)dictionary[stName];

			target = new SvGvGDefenseDeckData[arrayList.Count];
			int arrayIndex = 0;
			foreach(object arrayValue in arrayList)
			{
				target[arrayIndex] = new SvGvGDefenseDeckData();
				Dictionary<string, object> chdic;
				chdic = (Dictionary<string, object>)arrayValue;
				ParseStruct_SvGvGDefenseDeckData_Core(chdic, ref target[arrayIndex], ref stringBuilder);
				++arrayIndex;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Jagged form: each inner list of deck nodes becomes its own array of deck records.
	/// </summary>
	public static void ParseStructArrayArray_SvGvGDefenseDeckData(Dictionary<string, object> dictionary, string stName, ref SvGvGDefenseDeckData[][] target, ref StringBuilder stringBuilder)
	{
		if( dictionary.ContainsKey(stName) )
		{
			List<object> arrayList;
			arrayList = (List<object>)dictionary[stName];

			target = new SvGvGDefenseDeckData[arrayList.Count][];
			int arrayIndex = 0;
			foreach(List<object> arrayValue in arrayList)
			{
				target[arrayIndex] = new SvGvGDefenseDeckData[arrayValue.Count];
				int chIndex = 0;
				foreach(object chValue in arrayValue)
				{
					target[arrayIndex][chIndex] = new SvGvGDefenseDeckData();
					Dictionary<string, object> chdic;
					chdic = (Dictionary<string, object>)chValue;
					ParseStruct_SvGvGDefenseDeckData_Core(chdic, ref target[arrayIndex][chIndex], ref stringBuilder);
					++chIndex;
				}
				++arrayIndex;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
}
public partial class ServerResponseParseHelper
{
	/// <summary>
	/// Pairs member_name with a deck of SvShipAllData, the same element type the chain round's
	/// party uses, so both go through one element parser.
	/// </summary>
	private static void ParseStruct_SvGvGMenberDefenseData_Core(Dictionary<string, object> dictionary, ref SvGvGMenberDefenseData target, ref StringBuilder stringBuilder)
	{
		ParseString(dictionary, "member_name", ref target.member_name, ref stringBuilder);
		ParseStructArray_SvShipAllData(dictionary, "deck", ref target.deck, ref stringBuilder);
	}
	/// <summary>
	/// Single record under stName, built and filled through the Core above.
	/// </summary>
	public static void ParseStruct_SvGvGMenberDefenseData(Dictionary<string, object> dictionary, string stName, ref SvGvGMenberDefenseData target, ref StringBuilder stringBuilder)
	{
		if( dictionary.ContainsKey(stName) )
		{
			target = new SvGvGMenberDefenseData();
			Dictionary<string, object> chdic;
			chdic = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvGvGMenberDefenseData_Core(chdic, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// One record per list element; each element's deck becomes its own array, so the result is an
	/// array of records that each hold an array.
	/// </summary>
	public static void ParseStructArray_SvGvGMenberDefenseData(Dictionary<string, object> dictionary, string stName, ref SvGvGMenberDefenseData[] target, ref StringBuilder stringBuilder)
	{
		if( dictionary.ContainsKey(stName) )
		{
			List<object> arrayList;
			arrayList = (List<object>)dictionary[stName];

			target = new SvGvGMenberDefenseData[arrayList.Count];
			int arrayIndex = 0;
			foreach(object arrayValue in arrayList)
			{
				target[arrayIndex] = new SvGvGMenberDefenseData();
				Dictionary<string, object> chdic;
				chdic = (Dictionary<string, object>)arrayValue;
				ParseStruct_SvGvGMenberDefenseData_Core(chdic, ref target[arrayIndex], ref stringBuilder);
				++arrayIndex;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Jagged form over lists of these records; the innermost deck arrays add a third level of
	/// nesting inside each record.
	/// </summary>
	public static void ParseStructArrayArray_SvGvGMenberDefenseData(Dictionary<string, object> dictionary, string stName, ref SvGvGMenberDefenseData[][] target, ref StringBuilder stringBuilder)
	{
		if( dictionary.ContainsKey(stName) )
		{
			List<object> arrayList;
			arrayList = (List<object>)dictionary[stName];

			target = new SvGvGMenberDefenseData[arrayList.Count][];
			int arrayIndex = 0;
			foreach(List<object> arrayValue in arrayList)
			{
				target[arrayIndex] = new SvGvGMenberDefenseData[arrayValue.Count];
				int chIndex = 0;
				foreach(object chValue in arrayValue)
				{
					target[arrayIndex][chIndex] = new SvGvGMenberDefenseData();
					Dictionary<string, object> chdic;
					chdic = (Dictionary<string, object>)chValue;
					ParseStruct_SvGvGMenberDefenseData_Core(chdic, ref target[arrayIndex][chIndex], ref stringBuilder);
					++chIndex;
				}
				++arrayIndex;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
}
public partial class ServerResponseParseHelper
{
	/// <summary>
	/// Reads six scalar fields in order: ship_tex and sink_tex through ParseString, the other four
	/// as ints. order is stored as given and is not used here to arrange anything.
	/// </summary>
	private static void ParseStruct_SvGvGDefender_Core(Dictionary<string, object> dictionary, ref SvGvGDefender target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "user_id", ref target.user_id, ref stringBuilder);
		ParseInt(dictionary, "guild_id", ref target.guild_id, ref stringBuilder);
		ParseInt(dictionary, "location_id", ref target.location_id, ref stringBuilder);
		ParseInt(dictionary, "order", ref target.order, ref stringBuilder);
		ParseString(dictionary, "ship_tex", ref target.ship_tex, ref stringBuilder);
		ParseString(dictionary, "sink_tex", ref target.sink_tex, ref stringBuilder);
	}
	/// <summary>
	/// Single defender record under stName, filled by the Core above.
	/// </summary>
	public static void ParseStruct_SvGvGDefender(Dictionary<string, object> dictionary, string stName, ref SvGvGDefender target, ref StringBuilder stringBuilder)
	{
		if( dictionary.ContainsKey(stName) )
		{
			target = new SvGvGDefender();
			Dictionary<string, object> chdic;
			chdic = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvGvGDefender_Core(chdic, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Parses defenders in the order the list gives them. The guild parser uses this wrapper for
	/// its "defenders" key, so the guild's defender array keeps that order.
	/// </summary>
	public static void ParseStructArray_SvGvGDefender(Dictionary<string, object> dictionary, string stName, ref SvGvGDefender[] target, ref StringBuilder stringBuilder)
	{
		if( dictionary.ContainsKey(stName) )
		{
			List<object> arrayList;
			arrayList = (List<object>)dictionary[stName];

			target = new SvGvGDefender[arrayList.Count];
			int arrayIndex = 0;
			foreach(object arrayValue in arrayList)
			{
				target[arrayIndex] = new SvGvGDefender();
				Dictionary<string, object> chdic;
				chdic = (Dictionary<string, object>)arrayValue;
				ParseStruct_SvGvGDefender_Core(chdic, ref target[arrayIndex], ref stringBuilder);
				++arrayIndex;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Jagged form: each inner list of defender nodes becomes its own array.
	/// </summary>
	public static void ParseStructArrayArray_SvGvGDefender(Dictionary<string, object> dictionary, string stName, ref SvGvGDefender[][] target, ref StringBuilder stringBuilder)
	{
		if( dictionary.ContainsKey(stName) )
		{
			List<object> arrayList;
			arrayList = (List<object>)dictionary[stName];

			target = new SvGvGDefender[arrayList.Count][];
			int arrayIndex = 0;
			foreach(List<object> arrayValue in arrayList)
			{
				target[arrayIndex] = new SvGvGDefender[arrayValue.Count];
				int chIndex = 0;
				foreach(object chValue in arrayValue)
				{
					target[arrayIndex][chIndex] = new SvGvGDefender();
					Dictionary<string, object> chdic;
					chdic = (Dictionary<string, object>)chValue;
					ParseStruct_SvGvGDefender_Core(chdic, ref target[arrayIndex][chIndex], ref stringBuilder);
					++chIndex;
				}
				++arrayIndex;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
}
public partial class ServerResponseParseHelper
{
	/// <summary>
	/// Reads eleven independent scalar fields, nine ints and two strings. No relation between
	/// point_max and point_robbed, or among the other values, is checked here.
	/// </summary>
	private static void ParseStruct_SvGvGLocation_Core(Dictionary<string, object> dictionary, ref SvGvGLocation target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "guild_id", ref target.guild_id, ref stringBuilder);
		ParseInt(dictionary, "location_id", ref target.location_id, ref stringBuilder);
		ParseInt(dictionary, "point_max", ref target.point_max, ref stringBuilder);
		ParseInt(dictionary, "point_robbed", ref target.point_robbed, ref stringBuilder);
		ParseInt(dictionary, "clear_round", ref target.clear_round, ref stringBuilder);
		ParseInt(dictionary, "ship_max", ref target.ship_max, ref stringBuilder);
		ParseInt(dictionary, "bonus_color", ref target.bonus_color, ref stringBuilder);
		ParseString(dictionary, "texture", ref target.texture, ref stringBuilder);
		ParseString(dictionary, "name", ref target.name, ref stringBuilder);
		ParseInt(dictionary, "hide_point", ref target.hide_point, ref stringBuilder);
		ParseInt(dictionary, "is_crush", ref target.is_crush, ref stringBuilder);
	}
	/// <summary>
	/// Single location record under stName, filled by the Core above.
	/// </summary>
	public static void ParseStruct_SvGvGLocation(Dictionary<string, object> dictionary, string stName, ref SvGvGLocation target, ref StringBuilder stringBuilder)
	{
		if( dictionary.ContainsKey(stName) )
		{
			target = new SvGvGLocation();
			Dictionary<string, object> chdic;
			chdic = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvGvGLocation_Core(chdic, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// The guild parser calls this for its "locations" key, so a missing key there logs "convert
	/// error locations" and leaves the guild's locations field at its default.
	/// </summary>
	public static void ParseStructArray_SvGvGLocation(Dictionary<string, object> dictionary, string stName, ref SvGvGLocation[] target, ref StringBuilder stringBuilder)
	{
		if( dictionary.ContainsKey(stName) )
		{
			List<object> arrayList;
			arrayList = (List<object>)dictionary[stName];

			target = new SvGvGLocation[arrayList.Count];
			int arrayIndex = 0;
			foreach(object arrayValue in arrayList)
			{
				target[arrayIndex] = new SvGvGLocation();
				Dictionary<string, object> chdic;
				chdic = (Dictionary<string, object>)arrayValue;
				ParseStruct_SvGvGLocation_Core(chdic, ref target[arrayIndex], ref stringBuilder);
				++arrayIndex;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Jagged form: each inner list of location nodes becomes its own location array.
	/// </summary>
	public static void ParseStructArrayArray_SvGvGLocation(Dictionary<string, object> dictionary, string stName, ref SvGvGLocation[][] target, ref StringBuilder stringBuilder)
	{
		if( dictionary.ContainsKey(stName) )
		{
			List<object> arrayList;
			arrayList = (List<object>)dictionary[stName];

			target = new SvGvGLocation[arrayList.Count][];
			int arrayIndex = 0;
			foreach(List<object> arrayValue in arrayList)
			{
				target[arrayIndex] = new SvGvGLocation[arrayValue.Count];
				int chIndex = 0;
				foreach(object chValue in arrayValue)
				{
					target[arrayIndex][chIndex] = new SvGvGLocation();
					Dictionary<string, object> chdic;
					chdic = (Dictionary<string, object>)chValue;
					ParseStruct_SvGvGLocation_Core(chdic, ref target[arrayIndex][chIndex], ref stringBuilder);
					++chIndex;
				}
				++arrayIndex;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
}
public partial class ServerResponseParseHelper
{
	/// <summary>
	/// Reads fifteen scalar fields, fourteen ints and the string name. stamina_crnt is not compared
	/// with stamina_max, and the flag-like ints are stored as given.
	/// </summary>
	private static void ParseStruct_SvGvgMember_Core(Dictionary<string, object> dictionary, ref SvGvgMember target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "user_id", ref target.user_id, ref stringBuilder);
		ParseInt(dictionary, "guild_id", ref target.guild_id, ref stringBuilder);
		ParseString(dictionary, "name", ref target.name, ref stringBuilder);
		ParseInt(dictionary, "stamina_max", ref target.stamina_max, ref stringBuilder);
		ParseInt(dictionary, "stamina_crnt", ref target.stamina_crnt, ref stringBuilder);
		ParseInt(dictionary, "hero_id", ref target.hero_id, ref stringBuilder);
		ParseInt(dictionary, "hero_level", ref target.hero_level, ref stringBuilder);
		ParseInt(dictionary, "hero_rarity", ref target.hero_rarity, ref stringBuilder);
		ParseInt(dictionary, "hero_awakening_type", ref target.hero_awakening_type, ref stringBuilder);
		ParseInt(dictionary, "hero_job_level", ref target.hero_job_level, ref stringBuilder);
		ParseInt(dictionary, "roll_status", ref target.roll_status, ref stringBuilder);
		ParseInt(dictionary, "get_point", ref target.get_point, ref stringBuilder);
		ParseInt(dictionary, "crush_count", ref target.crush_count, ref stringBuilder);
		ParseInt(dictionary, "intercept_count", ref target.intercept_count, ref stringBuilder);
		ParseInt(dictionary, "is_gvg_rookie", ref target.is_gvg_rookie, ref stringBuilder);
	}
	/// <summary>
	/// Single member record under stName, filled by the Core above.
	/// </summary>
	public static void ParseStruct_SvGvgMember(Dictionary<string, object> dictionary, string stName, ref SvGvgMember target, ref StringBuilder stringBuilder)
	{
		if( dictionary.ContainsKey(stName) )
		{
			target = new SvGvgMember();
			Dictionary<string, object> chdic;
			chdic = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvGvgMember_Core(chdic, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// The guild parser uses this for its "members" key, producing one member record per list
	/// element in list order.
	/// </summary>
	public static void ParseStructArray_SvGvgMember(Dictionary<string, object> dictionary, string stName, ref SvGvgMember[] target, ref StringBuilder stringBuilder)
	{
		if( dictionary.ContainsKey(stName) )
		{
			List<object> arrayList;
			arrayList = (List<object>)dictionary[stName];

			target = new SvGvgMember[arrayList.Count];
			int arrayIndex = 0;
			foreach(object arrayValue in arrayList)
			{
				target[arrayIndex] = new SvGvgMember();
				Dictionary<string, object> chdic;
				chdic = (Dictionary<string, object>)arrayValue;
				ParseStruct_SvGvgMember_Core(chdic, ref target[arrayIndex], ref stringBuilder);
				++arrayIndex;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Jagged form: each inner list of member nodes becomes its own member array.
	/// </summary>
	public static void ParseStructArrayArray_SvGvgMember(Dictionary<string, object> dictionary, string stName, ref SvGvgMember[][] target, ref StringBuilder stringBuilder)
	{
		if( dictionary.ContainsKey(stName) )
		{
			List<object> arrayList;
			arrayList = (List<object>)dictionary[stName];

			target = new SvGvgMember[arrayList.Count][];
			int arrayIndex = 0;
			foreach(List<object> arrayValue in arrayList)
			{
				target[arrayIndex] = new SvGvgMember[arrayValue.Count];
				int chIndex = 0;
				foreach(object chValue in arrayValue)
				{
					target[arrayIndex][chIndex] = new SvGvgMember();
					Dictionary<string, object> chdic;
					chdic = (Dictionary<string, object>)chValue;
					ParseStruct_SvGvgMember_Core(chdic, ref target[arrayIndex][chIndex], ref stringBuilder);
					++chIndex;
				}
				++arrayIndex;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
}
public partial class ServerResponseParseHelper
{
	/// <summary>
	/// Builds the most composite record in this file by calling the location, defender and member
	/// array wrappers shown above, each against its own key in the same node. A guild parse can
	/// therefore log errors from several levels into the one builder, for example for a missing
	/// "locations" key and for a missing field inside a member.
	/// </summary>
	private static void ParseStruct_SvGvGGuild_Core(Dictionary<string, object> dictionary, ref SvGvGGuild target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "guild_id", ref target.guild_id, ref stringBuilder);
		ParseString(dictionary, "guild_name", ref target.guild_name, ref stringBuilder);
		ParseStructArray_SvGvGLocation(dictionary, "locations", ref target.locations, ref stringBuilder);
		ParseStructArray_SvGvGDefender(dictionary, "defenders", ref target.defenders, ref stringBuilder);
		ParseStructArray_SvGvgMember(dictionary, "members", ref target.members, ref stringBuilder);
		// The denominator and numerator are stored as two separate ints; no division happens here,
		// so a zero denominator passes through unchanged.
		ParseInt(dictionary, "point_denominator", ref target.point_denominator, ref stringBuilder);
		ParseInt(dictionary, "point_numerator", ref target.point_numerator, ref stringBuilder);
		ParseInt(dictionary, "repeat_count", ref target.repeat_count, ref stringBuilder);
	}
	/// <summary>
	/// Because the guild is created here before Core runs, every array key missing from the node
	/// leaves its field at the new record's default.
	/// </summary>
	public static void ParseStruct_SvGvGGuild(Dictionary<string, object> dictionary, string stName, ref SvGvGGuild target, ref StringBuilder stringBuilder)
	{
		if( dictionary.ContainsKey(stName) )
		{
			target = new SvGvGGuild();
			Dictionary<string, object> chdic;
			chdic = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvGvGGuild_Core(chdic, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Each list element becomes a fully nested guild with its own location, defender and member
	/// arrays, so the work grows with the total number of nested nodes, not just the number of
	/// guilds.
	/// </summary>
	public static void ParseStructArray_SvGvGGuild(Dictionary<string, object> dictionary, string stName, ref SvGvGGuild[] target, ref StringBuilder stringBuilder)
	{
		if( dictionary.ContainsKey(stName) )
		{
			List<object> arrayList;
			arrayList = (List<object>)dictionary[stName];

			target = new SvGvGGuild[arrayList.Count];
			int arrayIndex = 0;
			foreach(object arrayValue in arrayList)
			{
				target[arrayIndex] = new SvGvGGuild();
				Dictionary<string, object> chdic;
				chdic = (Dictionary<string, object>)arrayValue;
				ParseStruct_SvGvGGuild_Core(chdic, ref target[arrayIndex], ref stringBuilder);
				++arrayIndex;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Jagged form: each inner list of guild nodes becomes its own guild array, and every guild in
	/// it is parsed through the same composite Core.
	/// </summary>
	public static void ParseStructArrayArray_SvGvGGuild(Dictionary<string, object> dictionary, string stName, ref SvGvGGuild[][] target, ref StringBuilder stringBuilder)
	{
		if( dictionary.ContainsKey(stName) )
		{
			List<object> arrayList;
			arrayList = (List<object>)dictionary[stName];

			target = new SvGvGGuild[arrayList.Count][];
			int arrayIndex = 0;
			foreach(List<object> arrayValue in arrayList)
			{
				target[arrayIndex] = new SvGvGGuild[arrayValue.Count];
				int chIndex = 0;
				foreach(object chValue in arrayValue)
				{
					target[arrayIndex][chIndex] = new SvGvGGuild();
					Dictionary<string, object> chdic;
					chdic = (Dictionary<string, object>)chValue;
					ParseStruct_SvGvGGuild_Core(chdic, ref target[arrayIndex][chIndex], ref stringBuilder);
					++chIndex;
				}
				++arrayIndex;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
}
