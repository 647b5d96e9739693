/*
 * Converts decoded server data, held as nested Dictionary<string, object> and List<object> values,
 * into typed records for guild members, search results, shop items and commands, campaigns,
 * activity logs, chain-battle data and exchange rates. Each record type has a private Core method
 * that copies named keys into fields. Public wrappers look up one key and build a single record, a
 * flat array or a jagged array, sending every object through that same Core method. One
 * StringBuilder is threaded through every call, and a key missing at a wrapper's level appends a
 * "convert error" line to it instead of throwing.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using System.Collections.Generic;


public partial class ServerResponseParseHelper {
/// <summary>
/// Reads the list stored under stName and builds one SvGuildMember per entry, in list order. For a
/// list of three objects the array gets length 3 and idx0 runs 0, 1, 2, so list entry i always
/// lands at target[i].
/// </summary>
public static void ParseStructArray_SvGuildMember(Dictionary<string,System.Object> dictionary, string stName, ref SvGuildMember[] target, ref System.Text.StringBuilder stringBuilder) {
	// Only the presence of the key is checked here. A value that is present but is not a
	// List<object> still reaches the cast below, which then throws InvalidCastException instead of
	// writing a message.
	if(dictionary.ContainsKey(stName)){
		List<System.Object> dicBlock = (List<System.Object>)dictionary[stName];
			// The array is sized from the list count and replaces whatever array the caller passed
			// in. An empty list yields a zero-length array, not null.
			target = new SvGuildMember[dicBlock.Count];
			int idx0 = 0;
			foreach (var dict0 in dicBlock) {
				// A fresh instance is stored before filling so the Core step writes into an
				// allocated element. Passing target[idx0] by ref makes the writes land in the
				// array slot itself, which is what keeps them if the type is a struct.
				target[idx0] = new SvGuildMember();
				// Every list entry must itself be a dictionary of field names. Any other element
				// type throws here, and because target was already assigned by ref, the caller is
				// left with an array whose remaining slots were never filled.
				Dictionary<string, System.Object> dictionarydict0 = (Dictionary<string, System.Object>)dict0;
				ParseStruct_SvGuildMember_Core(dictionarydict0,ref target[idx0], ref stringBuilder);
					// idx0 advances only after an element is filled, so at any point it equals the
					// number of entries parsed so far.
					++idx0;
				}
	} else {
		// On a missing key, target keeps its incoming value, which may be null, and only this
		// message records the gap. Callers learn of it only by reading the builder.
		stringBuilder.AppendLine("convert error " + stName);
	}
}

/// <summary>
/// Builds a jagged array from a list of lists: the outer list gives the rows and each inner list
/// gives that row's objects. For [[a, b], [], [c]] the result has rows of length 2, 0 and 1, with b
/// at target[0][1] and c at target[2][0].
/// </summary>
public static void ParseStructArrayArray_SvGuildMember(Dictionary<string,System.Object> dictionary, string stName, ref SvGuildMember[][] target, ref System.Text.StringBuilder stringBuilder) {
	if(dictionary.ContainsKey(stName)){
		List<System.Object> dicBlock = (List<System.Object>)dictionary[stName];
			target = new SvGuildMember[dicBlock.Count][];
			int idx0 = 0;
			// The typed foreach variable forces an explicit cast of each outer element to
			// List<object>. An outer entry that is a dictionary or a scalar throws
			// InvalidCastException at this point.
			foreach (List<System.Object> dict0 in dicBlock) {
				// Each row is sized independently from its own inner list, so rows may differ in
				// length, and an empty inner list gives an empty row.
				target[idx0] = new SvGuildMember[dict0.Count];
				int idx1 = 0;
				foreach (var dict1 in dict0) {
					target[idx0][idx1] = new SvGuildMember();
					Dictionary<string, System.Object> dictionarydict1 = (Dictionary<string, System.Object>)dict1;
					ParseStruct_SvGuildMember_Core(dictionarydict1,ref target[idx0][idx1], ref stringBuilder);
						++idx1;
					}
				// idx0 moves to the next row only after every entry of the current row is filled,
				// so row order matches outer list order.
				++idx0;
				}
	} else {
		stringBuilder.AppendLine("convert error " + stName);
	}
}

/// <summary>
/// Fills a search result from one dictionary with five keyed reads. The id and status are read as
/// ints. The header, profile and member are nested records, each handled by its own parser.
/// </summary>
private static void ParseStruct_SvGuildSearchResult_Core(Dictionary<string,System.Object> dictionary, ref SvGuildSearchResult target, ref System.Text.StringBuilder stringBuilder) {
	ParseInt(dictionary,"guild_id", ref target.guild_id,ref stringBuilder);
	// The nested parsers receive this same dictionary together with their key name, so their
	// objects are looked up as children of the search result entry.
	ParseStruct_SvGuildHeader(dictionary,"guild_header", ref target.guild_header,ref stringBuilder);
	ParseStruct_SvGuildProfile(dictionary,"guild_profile", ref target.guild_profile,ref stringBuilder);
	// guild_member goes through the single-record parser here, even though array parsers for
	// members exist above.
	ParseStruct_SvGuildMember(dictionary,"guild_member", ref target.guild_member,ref stringBuilder);
	ParseInt(dictionary,"guild_status", ref target.guild_status,ref stringBuilder);
}

/// <summary>
/// Resolves stName to a sub-dictionary and fills a search result from it. The outer dictionary is
/// used only for this one lookup.
/// </summary>
public static void ParseStruct_SvGuildSearchResult(Dictionary<string,System.Object> dictionary, string stName, ref SvGuildSearchResult target, ref System.Text.StringBuilder stringBuilder) {
	if(dictionary.ContainsKey(stName)){
		// target is replaced by a new instance before filling, so nothing from a previous value
		// carries over. Fields the Core step does not set keep the new instance's defaults.
		target = new SvGuildSearchResult();
		Dictionary<string, System.Object> dictionaryDict = (Dictionary<string, System.Object>)dictionary[stName];
		// The Core method writes through ref, so the instance created just above is the one the
		// caller receives.
		ParseStruct_SvGuildSearchResult_Core(dictionaryDict, ref target, ref stringBuilder);
	} else {
		stringBuilder.AppendLine("convert error " + stName);
	}
}

/// <summary>
/// Same list-to-array steps as the member array parser, with each entry filled by the search result
/// Core step. The length and order of the result follow the list exactly.
/// </summary>
public static void ParseStructArray_SvGuildSearchResult(Dictionary<string,System.Object> dictionary, string stName, ref SvGuildSearchResult[] target, ref System.Text.StringBuilder stringBuilder) {
	if(dictionary.ContainsKey(stName)){
		List<System.Object> dicBlock = (List<System.Object>)dictionary[stName];
			target = new SvGuildSearchResult[dicBlock.Count];
			int idx0 = 0;
			foreach (var dict0 in dicBlock) {
				target[idx0] = new SvGuildSearchResult();
				Dictionary<string, System.Object> dictionarydict0 = (Dictionary<string, System.Object>)dict0;
				ParseStruct_SvGuildSearchResult_Core(dictionarydict0,ref target[idx0], ref stringBuilder);
					++idx0;
				}
	} else {
		stringBuilder.AppendLine("convert error " + stName);
	}
}

/// <summary>
/// Jagged form for search results: one row per inner list, each row sized from its own list.
/// </summary>
public static void ParseStructArrayArray_SvGuildSearchResult(Dictionary<string,System.Object> dictionary, string stName, ref SvGuildSearchResult[][] target, ref System.Text.StringBuilder stringBuilder) {
	if(dictionary.ContainsKey(stName)){
		List<System.Object> dicBlock = (List<System.Object>)dictionary[stName];
			target = new SvGuildSearchResult[dicBlock.Count][];
			int idx0 = 0;
			foreach (List<System.Object> dict0 in dicBlock) {
				target[idx0] = new SvGuildSearchResult[dict0.Count];
				int idx1 = 0;
				foreach (var dict1 in dict0) {
					target[idx0][idx1] = new SvGuildSearchResult();
					Dictionary<string, System.Object> dictionarydict1 = (Dictionary<string, System.Object>)dict1;
					ParseStruct_SvGuildSearchResult_Core(dictionarydict1,ref target[idx0][idx1], ref stringBuilder);
						++idx1;
					}
				++idx0;
				}
	} else {
		stringBuilder.AppendLine("convert error " + stName);
	}
}

/// <summary>
/// Copies one shop lineup entry. Integer fields cover ids, pricing, counts, priority and two flags,
/// and long fields hold the restock and term values. There is one string, plus two nested records
/// for the item and the crew, both looked up in this same dictionary.
/// </summary>
private static void ParseStruct_SvGuildShopItem_Core(Dictionary<string,System.Object> dictionary, ref SvGuildShopItem target, ref System.Text.StringBuilder stringBuilder) {
	ParseInt(dictionary,"lineup_id", ref target.lineup_id,ref stringBuilder);
	// item and crew are both parsed for every entry, whatever point_type or the flags hold.
	// Nothing here chooses between them.
	ParseStruct_SvItemData(dictionary,"item", ref target.item,ref stringBuilder);
	ParseStruct_SvUserCrewData(dictionary,"crew", ref target.crew,ref stringBuilder);
	ParseInt(dictionary,"point_type", ref target.point_type,ref stringBuilder);
	ParseInt(dictionary,"price", ref target.price,ref stringBuilder);
	ParseInt(dictionary,"buy_count", ref target.buy_count,ref stringBuilder);
	ParseInt(dictionary,"stock_count", ref target.stock_count,ref stringBuilder);
	ParseInt(dictionary,"priority", ref target.priority,ref stringBuilder);
	// These three fields are passed by ref to ParseLong, so they must be declared long, and values
	// beyond int range fit them.
	ParseLong(dictionary,"tm_restock", ref target.tm_restock,ref stringBuilder);
	ParseLong(dictionary,"term_start", ref target.term_start,ref stringBuilder);
	ParseLong(dictionary,"term_end", ref target.term_end,ref stringBuilder);
	ParseInt(dictionary,"is_feature", ref target.is_feature,ref stringBuilder);
	ParseInt(dictionary,"invalid", ref target.invalid,ref stringBuilder);
	// invalid and invalid_msg are read independently, and no check here ties the message to the
	// flag.
	ParseString(dictionary,"invalid_msg", ref target.invalid_msg,ref stringBuilder);
}

/// <summary>
/// Single-object entry point for a shop item. It uses the same lookup, replace and fill steps as
/// the other single-record wrappers.
/// </summary>
public static void ParseStruct_SvGuildShopItem(Dictionary<string,System.Object> dictionary, string stName, ref SvGuildShopItem target, ref System.Text.StringBuilder stringBuilder) {
	if(dictionary.ContainsKey(stName)){
		// Replacing target before the fill keeps values from an earlier lineup entry from mixing
		// with the new one.
		target = new SvGuildShopItem();
		Dictionary<string, System.Object> dictionaryDict = (Dictionary<string, System.Object>)dictionary[stName];
		ParseStruct_SvGuildShopItem_Core(dictionaryDict, ref target, ref stringBuilder);
	} else {
		stringBuilder.AppendLine("convert error " + stName);
	}
}

/// <summary>
/// Turns a list of shop entries into an array of the same length and order. No sorting by priority
/// and no filtering on invalid happens here.
/// </summary>
public static void ParseStructArray_SvGuildShopItem(Dictionary<string,System.Object> dictionary, string stName, ref SvGuildShopItem[] target, ref System.Text.StringBuilder stringBuilder) {
	if(dictionary.ContainsKey(stName)){
		List<System.Object> dicBlock = (List<System.Object>)dictionary[stName];
			target = new SvGuildShopItem[dicBlock.Count];
			int idx0 = 0;
			foreach (var dict0 in dicBlock) {
				target[idx0] = new SvGuildShopItem();
				Dictionary<string, System.Object> dictionarydict0 = (Dictionary<string, System.Object>)dict0;
				ParseStruct_SvGuildShopItem_Core(dictionarydict0,ref target[idx0], ref stringBuilder);
					++idx0;
				}
	} else {
		stringBuilder.AppendLine("convert error " + stName);
	}
}

/// <summary>
/// Jagged form for shop items: each inner list becomes one row of entries, sized from that inner
/// list.
/// </summary>
public static void ParseStructArrayArray_SvGuildShopItem(Dictionary<string,System.Object> dictionary, string stName, ref SvGuildShopItem[][] target, ref System.Text.StringBuilder stringBuilder) {
	if(dictionary.ContainsKey(stName)){
		List<System.Object> dicBlock = (List<System.Object>)dictionary[stName];
			target = new SvGuildShopItem[dicBlock.Count][];
			int idx0 = 0;
			foreach (List<System.Object> dict0 in dicBlock) {
				target[idx0] = new SvGuildShopItem[dict0.Count];
				int idx1 = 0;
				foreach (var dict1 in dict0) {
					target[idx0][idx1] = new SvGuildShopItem();
					Dictionary<string, System.Object> dictionarydict1 = (Dictionary<string, System.Object>)dict1;
					ParseStruct_SvGuildShopItem_Core(dictionarydict1,ref target[idx0][idx1], ref stringBuilder);
						++idx1;
					}
				++idx0;
				}
	} else {
		stringBuilder.AppendLine("convert error " + stName);
	}
}

/// <summary>
/// Copies one guild shop command. Ints cover ids, point type, price, counts, priority, a flag and a
/// group, longs hold the restock and term values, and there is a float hour value and two strings.
/// It reads many of the same keys as the shop item Core, but it has no nested records.
/// </summary>
private static void ParseStruct_SvGuildShopCommand_Core(Dictionary<string,System.Object> dictionary, ref SvGuildShopCommand target, ref System.Text.StringBuilder stringBuilder) {
	ParseInt(dictionary,"command_id", ref target.command_id,ref stringBuilder);
	ParseInt(dictionary,"campaign_id", ref target.campaign_id,ref stringBuilder);
	// affect_hour is the only value in this file read as a float. The ref argument requires the
	// field to be declared float.
	ParseFloat(dictionary,"affect_hour", ref target.affect_hour,ref stringBuilder);
	ParseString(dictionary,"command_name", ref target.command_name,ref stringBuilder);
	ParseString(dictionary,"command_detail", ref target.command_detail,ref stringBuilder);
	ParseInt(dictionary,"point_type", ref target.point_type,ref stringBuilder);
	ParseInt(dictionary,"price", ref target.price,ref stringBuilder);
	ParseInt(dictionary,"buy_count", ref target.buy_count,ref stringBuilder);
	ParseInt(dictionary,"stock_count", ref target.stock_count,ref stringBuilder);
	ParseInt(dictionary,"priority", ref target.priority,ref stringBuilder);
	ParseLong(dictionary,"tm_restock", ref target.tm_restock,ref stringBuilder);
	ParseLong(dictionary,"term_start", ref target.term_start,ref stringBuilder);
	ParseLong(dictionary,"term_end", ref target.term_end,ref stringBuilder);
	ParseInt(dictionary,"is_feature", ref target.is_feature,ref stringBuilder);
	// Like every call in this method, this reads its own key into its own field, so the order of
	// calls changes no field value here.
	ParseInt(dictionary,"group_id", ref target.group_id,ref stringBuilder);
}

/// <summary>
/// Single-object wrapper: it looks up stName, creates a new command and fills it from the
/// sub-dictionary.
/// </summary>
public static void ParseStruct_SvGuildShopCommand(Dictionary<string,System.Object> dictionary, string stName, ref SvGuildShopCommand target, ref System.Text.StringBuilder stringBuilder) {
	if(dictionary.ContainsKey(stName)){
		target = new SvGuildShopCommand();
		Dictionary<string, System.Object> dictionaryDict = (Dictionary<string, System.Object>)dictionary[stName];
		ParseStruct_SvGuildShopCommand_Core(dictionaryDict, ref target, ref stringBuilder);
	} else {
		stringBuilder.AppendLine("convert error " + stName);
	}
}

/// <summary>
/// The array form keeps list order, so each command sits at its list position.
/// </summary>
public static void ParseStructArray_SvGuildShopCommand(Dictionary<string,System.Object> dictionary, string stName, ref SvGuildShopCommand[] target, ref System.Text.StringBuilder stringBuilder) {
	if(dictionary.ContainsKey(stName)){
		List<System.Object> dicBlock = (List<System.Object>)dictionary[stName];
			target = new SvGuildShopCommand[dicBlock.Count];
			int idx0 = 0;
			foreach (var dict0 in dicBlock) {
				target[idx0] = new SvGuildShopCommand();
				Dictionary<string, System.Object> dictionarydict0 = (Dictionary<string, System.Object>)dict0;
				ParseStruct_SvGuildShopCommand_Core(dictionarydict0,ref target[idx0], ref stringBuilder);
					++idx0;
				}
	} else {
		stringBuilder.AppendLine("convert error " + stName);
	}
}

/// <summary>
/// Jagged form for commands: rows follow the outer list, and each row's length is its inner list's
/// count.
/// </summary>
public static void ParseStructArrayArray_SvGuildShopCommand(Dictionary<string,System.Object> dictionary, string stName, ref SvGuildShopCommand[][] target, ref System.Text.StringBuilder stringBuilder) {
	if(dictionary.ContainsKey(stName)){
		List<System.Object> dicBlock = (List<System.Object>)dictionary[stName];
			target = new SvGuildShopCommand[dicBlock.Count][];
			int idx0 = 0;
			foreach (List<System.Object> dict0 in dicBlock) {
				target[idx0] = new SvGuildShopCommand[dict0.Count];
				int idx1 = 0;
				foreach (var dict1 in dict0) {
					target[idx0][idx1] = new SvGuildShopCommand();
					Dictionary<string, System.Object> dictionarydict1 = (Dictionary<string, System.Object>)dict1;
					ParseStruct_SvGuildShopCommand_Core(dictionarydict1,ref target[idx0][idx1], ref stringBuilder);
						++idx1;
					}
				++idx0;
				}
	} else {
		stringBuilder.AppendLine("convert error " + stName);
	}
}

/// <summary>
/// Copies the three campaign values. campaign_id and command_id use the same key names the command
/// Core reads, but nothing in this method links the two records.
/// </summary>
private static void ParseStruct_SvGuildCampagin_Core(Dictionary<string,System.Object> dictionary, ref SvGuildCampagin target, ref System.Text.StringBuilder stringBuilder) {
	ParseInt(dictionary,"campaign_id", ref target.campaign_id,ref stringBuilder);
	ParseInt(dictionary,"command_id", ref target.command_id,ref stringBuilder);
	// expire_time is passed to ParseLong, so the field is a long.
	ParseLong(dictionary,"expire_time", ref target.expire_time,ref stringBuilder);
}

/// <summary>
/// Single campaign wrapper: a missing key leaves target unchanged and logs a line. A present key
/// replaces target with a freshly filled record.
/// </summary>
public static void ParseStruct_SvGuildCampagin(Dictionary<string,System.Object> dictionary, string stName, ref SvGuildCampagin target, ref System.Text.StringBuilder stringBuilder) {
	if(dictionary.ContainsKey(stName)){
		target = new SvGuildCampagin();
		Dictionary<string, System.Object> dictionaryDict = (Dictionary<string, System.Object>)dictionary[stName];
		ParseStruct_SvGuildCampagin_Core(dictionaryDict, ref target, ref stringBuilder);
	} else {
		stringBuilder.AppendLine("convert error " + stName);
	}
}

/// <summary>
/// Builds one campaign per list entry, keeping the list's length and order.
/// </summary>
public static void ParseStructArray_SvGuildCampagin(Dictionary<string,System.Object> dictionary, string stName, ref SvGuildCampagin[] target, ref System.Text.StringBuilder stringBuilder) {
	if(dictionary.ContainsKey(stName)){
		List<System.Object> dicBlock = (List<System.Object>)dictionary[stName];
			target = new SvGuildCampagin[dicBlock.Count];
			int idx0 = 0;
			foreach (var dict0 in dicBlock) {
				target[idx0] = new SvGuildCampagin();
				Dictionary<string, System.Object> dictionarydict0 = (Dictionary<string, System.Object>)dict0;
				ParseStruct_SvGuildCampagin_Core(dictionarydict0,ref target[idx0], ref stringBuilder);
					++idx0;
				}
	} else {
		stringBuilder.AppendLine("convert error " + stName);
	}
}

/// <summary>
/// Jagged form for campaigns, with rows sized from each inner list.
/// </summary>
public static void ParseStructArrayArray_SvGuildCampagin(Dictionary<string,System.Object> dictionary, string stName, ref SvGuildCampagin[][] target, ref System.Text.StringBuilder stringBuilder) {
	if(dictionary.ContainsKey(stName)){
		List<System.Object> dicBlock = (List<System.Object>)dictionary[stName];
			target = new SvGuildCampagin[dicBlock.Count][];
			int idx0 = 0;
			foreach (List<System.Object> dict0 in dicBlock) {
				target[idx0] = new SvGuildCampagin[dict0.Count];
				int idx1 = 0;
				foreach (var dict1 in dict0) {
					target[idx0][idx1] = new SvGuildCampagin();
					Dictionary<string, System.Object> dictionarydict1 = (Dictionary<string, System.Object>)dict1;
					ParseStruct_SvGuildCampagin_Core(dictionarydict1,ref target[idx0][idx1], ref stringBuilder);
						++idx1;
					}
				++idx0;
				}
	} else {
		stringBuilder.AppendLine("convert error " + stName);
	}
}

/// <summary>
/// Reads one activity log line: is_common as an int flag, action_time as a long and action_text as
/// a string.
/// </summary>
private static void ParseStruct_SvGuildActiveLog_Core(Dictionary<string,System.Object> dictionary, ref SvGuildActiveLog target, ref System.Text.StringBuilder stringBuilder) {
	ParseInt(dictionary,"is_common", ref target.is_common,ref stringBuilder);
	ParseLong(dictionary,"action_time", ref target.action_time,ref stringBuilder);
	ParseString(dictionary,"action_text", ref target.action_text,ref stringBuilder);
}

/// <summary>
/// Single log wrapper that follows the same lookup, replace and fill steps as the others.
/// </summary>
public static void ParseStruct_SvGuildActiveLog(Dictionary<string,System.Object> dictionary, string stName, ref SvGuildActiveLog target, ref System.Text.StringBuilder stringBuilder) {
	if(dictionary.ContainsKey(stName)){
		target = new SvGuildActiveLog();
		Dictionary<string, System.Object> dictionaryDict = (Dictionary<string, System.Object>)dictionary[stName];
		ParseStruct_SvGuildActiveLog_Core(dictionaryDict, ref target, ref stringBuilder);
	} else {
		stringBuilder.AppendLine("convert error " + stName);
	}
}

/// <summary>
/// Keeps log entries in the order the list holds them. No sorting by action_time is done here.
/// </summary>
public static void ParseStructArray_SvGuildActiveLog(Dictionary<string,System.Object> dictionary, string stName, ref SvGuildActiveLog[] target, ref System.Text.StringBuilder stringBuilder) {
	if(dictionary.ContainsKey(stName)){
		List<System.Object> dicBlock = (List<System.Object>)dictionary[stName];
			target = new SvGuildActiveLog[dicBlock.Count];
			int idx0 = 0;
			foreach (var dict0 in dicBlock) {
				target[idx0] = new SvGuildActiveLog();
				Dictionary<string, System.Object> dictionarydict0 = (Dictionary<string, System.Object>)dict0;
				ParseStruct_SvGuildActiveLog_Core(dictionarydict0,ref target[idx0], ref stringBuilder);
					++idx0;
				}
	} else {
		stringBuilder.AppendLine("convert error " + stName);
	}
}

/// <summary>
/// Jagged form for activity logs: one row per inner list.
/// </summary>
public static void ParseStructArrayArray_SvGuildActiveLog(Dictionary<string,System.Object> dictionary, string stName, ref SvGuildActiveLog[][] target, ref System.Text.StringBuilder stringBuilder) {
	if(dictionary.ContainsKey(stName)){
		List<System.Object> dicBlock = (List<System.Object>)dictionary[stName];
			target = new SvGuildActiveLog[dicBlock.Count][];
			int idx0 = 0;
			foreach (List<System.Object> dict0 in dicBlock) {
				target[idx0] = new SvGuildActiveLog[dict0.Count];
				int idx1 = 0;
				foreach (var dict1 in dict0) {
					target[idx0][idx1] = new SvGuildActiveLog();
					Dictionary<string, System.Object> dictionarydict1 = (Dictionary<string, System.Object>)dict1;
					ParseStruct_SvGuildActiveLog_Core(dictionarydict1,ref target[idx0][idx1], ref stringBuilder);
						++idx1;
					}
				++idx0;
				}
	} else {
		stringBuilder.AppendLine("convert error " + stName);
	}
}

/// <summary>
/// Both fields here are arrays filled by the SvSaveShip and SvSaveHero array parsers. This is the
/// one Core method in this file whose every field is a collection.
/// </summary>
private static void ParseStruct_SvGuildChainSaveData_Core(Dictionary<string,System.Object> dictionary, ref SvGuildChainSaveData target, ref System.Text.StringBuilder stringBuilder) {
	ParseStructArray_SvSaveShip(dictionary,"enemy_ships", ref target.enemy_ships,ref stringBuilder);
	ParseStructArray_SvSaveHero(dictionary,"enemy_heroes", ref target.enemy_heroes,ref stringBuilder);
}

/// <summary>
/// Single save-data wrapper. Replacing target first means both arrays come only from this response.
/// </summary>
public static void ParseStruct_SvGuildChainSaveData(Dictionary<string,System.Object> dictionary, string stName, ref SvGuildChainSaveData target, ref System.Text.StringBuilder stringBuilder) {
	if(dictionary.ContainsKey(stName)){
		target = new SvGuildChainSaveData();
		Dictionary<string, System.Object> dictionaryDict = (Dictionary<string, System.Object>)dictionary[stName];
		ParseStruct_SvGuildChainSaveData_Core(dictionaryDict, ref target, ref stringBuilder);
	} else {
		stringBuilder.AppendLine("convert error " + stName);
	}
}

/// <summary>
/// One save-data record per list entry, in list order.
/// </summary>
public static void ParseStructArray_SvGuildChainSaveData(Dictionary<string,System.Object> dictionary, string stName, ref SvGuildChainSaveData[] target, ref System.Text.StringBuilder stringBuilder) {
	if(dictionary.ContainsKey(stName)){
		List<System.Object> dicBlock = (List<System.Object>)dictionary[stName];
			target = new SvGuildChainSaveData[dicBlock.Count];
			int idx0 = 0;
			foreach (var dict0 in dicBlock) {
				target[idx0] = new SvGuildChainSaveData();
				Dictionary<string, System.Object> dictionarydict0 = (Dictionary<string, System.Object>)dict0;
				ParseStruct_SvGuildChainSaveData_Core(dictionarydict0,ref target[idx0], ref stringBuilder);
					++idx0;
				}
	} else {
		stringBuilder.AppendLine("convert error " + stName);
	}
}

/// <summary>
/// Jagged form for save data, with rows sized from each inner list.
/// </summary>
public static void ParseStructArrayArray_SvGuildChainSaveData(Dictionary<string,System.Object> dictionary, string stName, ref SvGuildChainSaveData[][] target, ref System.Text.StringBuilder stringBuilder) {
	if(dictionary.ContainsKey(stName)){
		List<System.Object> dicBlock = (List<System.Object>)dictionary[stName];
			target = new SvGuildChainSaveData[dicBlock.Count][];
			int idx0 = 0;
			foreach (List<System.Object> dict0 in dicBlock) {
				target[idx0] = new SvGuildChainSaveData[dict0.Count];
				int idx1 = 0;
				foreach (var dict1 in dict0) {
					target[idx0][idx1] = new SvGuildChainSaveData();
					Dictionary<string, System.Object> dictionarydict1 = (Dictionary<string, System.Object>)dict1;
					ParseStruct_SvGuildChainSaveData_Core(dictionarydict1,ref target[idx0][idx1], ref stringBuilder);
						++idx1;
					}
				++idx0;
				}
	} else {
		stringBuilder.AppendLine("convert error " + stName);
	}
}

/// <summary>
/// The record carries one int, and any other keys in the dictionary are ignored.
/// </summary>
private static void ParseStruct_SvGuildChainQuestResultData_Core(Dictionary<string,System.Object> dictionary, ref SvGuildChainQuestResultData target, ref System.Text.StringBuilder stringBuilder) {
	ParseInt(dictionary,"guild_chain_point", ref target.guild_chain_point,ref stringBuilder);
}

/// <summary>
/// Single result wrapper: it looks up stName, creates a new record and fills its one field.
/// </summary>
public static void ParseStruct_SvGuildChainQuestResultData(Dictionary<string,System.Object> dictionary, string stName, ref SvGuildChainQuestResultData target, ref System.Text.StringBuilder stringBuilder) {
	if(dictionary.ContainsKey(stName)){
		target = new SvGuildChainQuestResultData();
		Dictionary<string, System.Object> dictionaryDict = (Dictionary<string, System.Object>)dictionary[stName];
		ParseStruct_SvGuildChainQuestResultData_Core(dictionaryDict, ref target, ref stringBuilder);
	} else {
		stringBuilder.AppendLine("convert error " + stName);
	}
}

/// <summary>
/// One result record per list entry, in list order.
/// </summary>
public static void ParseStructArray_SvGuildChainQuestResultData(Dictionary<string,System.Object> dictionary, string stName, ref SvGuildChainQuestResultData[] target, ref System.Text.StringBuilder stringBuilder) {
	if(dictionary.ContainsKey(stName)){
		List<System.Object> dicBlock = (List<System.Object>)dictionary[stName];
			target = new SvGuildChainQuestResultData[dicBlock.Count];
			int idx0 = 0;
			foreach (var dict0 in dicBlock) {
				target[idx0] = new SvGuildChainQuestResultData();
				Dictionary<string, System.Object> dictionarydict0 = (Dictionary<string, System.Object>)dict0;
				ParseStruct_SvGuildChainQuestResultData_Core(dictionarydict0,ref target[idx0], ref stringBuilder);
					++idx0;
				}
	} else {
		stringBuilder.AppendLine("convert error " + stName);
	}
}

/// <summary>
/// Jagged form for quest results, with rows sized from each inner list.
/// </summary>
public static void ParseStructArrayArray_SvGuildChainQuestResultData(Dictionary<string,System.Object> dictionary, string stName, ref SvGuildChainQuestResultData[][] target, ref System.Text.StringBuilder stringBuilder) {
	if(dictionary.ContainsKey(stName)){
		List<System.Object> dicBlock = (List<System.Object>)dictionary[stName];
			target = new SvGuildChainQuestResultData[dicBlock.Count][];
			int idx0 = 0;
			foreach (List<System.Object> dict0 in dicBlock) {
				target[idx0] = new SvGuildChainQuestResultData[dict0.Count];
				int idx1 = 0;
				foreach (var dict1 in dict0) {
					target[idx0][idx1] = new SvGuildChainQuestResultData();
					Dictionary<string, System.Object> dictionarydict1 = (Dictionary<string, System.Object>)dict1;
					ParseStruct_SvGuildChainQuestResultData_Core(dictionarydict1,ref target[idx0][idx1], ref stringBuilder);
						++idx1;
					}
				++idx0;
				}
	} else {
		stringBuilder.AppendLine("convert error " + stName);
	}
}

/// <summary>
/// Copies one battle log entry. attack_log_id and battle_date are longs. Ints cover round, user,
/// level, rank points, the success and new flags and five hero values. The player name is a string,
/// and two arrays hold ship data.
/// </summary>
private static void ParseStruct_SvGuildChainBattleLog_Core(Dictionary<string,System.Object> dictionary, ref SvGuildChainBattleLog target, ref System.Text.StringBuilder stringBuilder) {
	ParseLong(dictionary,"attack_log_id", ref target.attack_log_id,ref stringBuilder);
	ParseInt(dictionary,"round", ref target.round,ref stringBuilder);
	ParseString(dictionary,"name", ref target.name,ref stringBuilder);
	ParseInt(dictionary,"user_id", ref target.user_id,ref stringBuilder);
	ParseInt(dictionary,"level", ref target.level,ref stringBuilder);
	ParseInt(dictionary,"rank_point", ref target.rank_point,ref stringBuilder);
	ParseInt(dictionary,"is_succeed", ref target.is_succeed,ref stringBuilder);
	ParseInt(dictionary,"hero_id", ref target.hero_id,ref stringBuilder);
	ParseInt(dictionary,"hero_rarity", ref target.hero_rarity,ref stringBuilder);
	ParseInt(dictionary,"hero_level", ref target.hero_level,ref stringBuilder);
	ParseInt(dictionary,"hero_job_level", ref target.hero_job_level,ref stringBuilder);
	ParseInt(dictionary,"hero_awakening", ref target.hero_awakening,ref stringBuilder);
	ParseInt(dictionary,"is_new", ref target.is_new,ref stringBuilder);
	ParseLong(dictionary,"battle_date", ref target.battle_date,ref stringBuilder);
	// party and enemy go through the same array parser, so both lists are read with the same
	// element layout.
	ParseStructArray_SvShipAllData(dictionary,"party", ref target.party,ref stringBuilder);
	ParseStructArray_SvShipAllData(dictionary,"enemy", ref target.enemy,ref stringBuilder);
}

/// <summary>
/// Single battle log wrapper, filled into a fresh instance.
/// </summary>
public static void ParseStruct_SvGuildChainBattleLog(Dictionary<string,System.Object> dictionary, string stName, ref SvGuildChainBattleLog target, ref System.Text.StringBuilder stringBuilder) {
	if(dictionary.ContainsKey(stName)){
		target = new SvGuildChainBattleLog();
		Dictionary<string, System.Object> dictionaryDict = (Dictionary<string, System.Object>)dictionary[stName];
		ParseStruct_SvGuildChainBattleLog_Core(dictionaryDict, ref target, ref stringBuilder);
	} else {
		stringBuilder.AppendLine("convert error " + stName);
	}
}

/// <summary>
/// One battle log per list entry. The entry order is kept exactly, and no sorting by battle_date is
/// done.
/// </summary>
public static void ParseStructArray_SvGuildChainBattleLog(Dictionary<string,System.Object> dictionary, string stName, ref SvGuildChainBattleLog[] target, ref System.Text.StringBuilder stringBuilder) {
	if(dictionary.ContainsKey(stName)){
		List<System.Object> dicBlock = (List<System.Object>)dictionary[stName];
			target = new SvGuildChainBattleLog[dicBlock.Count];
			int idx0 = 0;
			foreach (var dict0 in dicBlock) {
				target[idx0] = new SvGuildChainBattleLog();
				Dictionary<string, System.Object> dictionarydict0 = (Dictionary<string, System.Object>)dict0;
				ParseStruct_SvGuildChainBattleLog_Core(dictionarydict0,ref target[idx0], ref stringBuilder);
					++idx0;
				}
	} else {
		stringBuilder.AppendLine("convert error " + stName);
	}
}

/// <summary>
/// Jagged form for battle logs, with rows sized from each inner list.
/// </summary>
public static void ParseStructArrayArray_SvGuildChainBattleLog(Dictionary<string,System.Object> dictionary, string stName, ref SvGuildChainBattleLog[][] target, ref System.Text.StringBuilder stringBuilder) {
	if(dictionary.ContainsKey(stName)){
		List<System.Object> dicBlock = (List<System.Object>)dictionary[stName];
			target = new SvGuildChainBattleLog[dicBlock.Count][];
			int idx0 = 0;
			foreach (List<System.Object> dict0 in dicBlock) {
				target[idx0] = new SvGuildChainBattleLog[dict0.Count];
				int idx1 = 0;
				foreach (var dict1 in dict0) {
					target[idx0][idx1] = new SvGuildChainBattleLog();
					Dictionary<string, System.Object> dictionarydict1 = (Dictionary<string, System.Object>)dict1;
					ParseStruct_SvGuildChainBattleLog_Core(dictionarydict1,ref target[idx0][idx1], ref stringBuilder);
						++idx1;
					}
				++idx0;
				}
	} else {
		stringBuilder.AppendLine("convert error " + stName);
	}
}

/// <summary>
/// A round record holds its number, a boss flag, and a party array read with the same ship data
/// array parser the battle log uses.
/// </summary>
private static void ParseStruct_SvGuildChainRoundData_Core(Dictionary<string,System.Object> dictionary, ref SvGuildChainRoundData target, ref System.Text.StringBuilder stringBuilder) {
	ParseInt(dictionary,"round", ref target.round,ref stringBuilder);
	ParseInt(dictionary,"is_boss", ref target.is_boss,ref stringBuilder);
	ParseStructArray_SvShipAllData(dictionary,"party", ref target.party,ref stringBuilder);
}

/// <summary>
/// Single round wrapper, following the same lookup, replace and fill steps.
/// </summary>
public static void ParseStruct_SvGuildChainRoundData(Dictionary<string,System.Object> dictionary, string stName, ref SvGuildChainRoundData target, ref System.Text.StringBuilder stringBuilder) {
	if(dictionary.ContainsKey(stName)){
		target = new SvGuildChainRoundData();
		Dictionary<string, System.Object> dictionaryDict = (Dictionary<string, System.Object>)dictionary[stName];
		ParseStruct_SvGuildChainRoundData_Core(dictionaryDict, ref target, ref stringBuilder);
	} else {
		stringBuilder.AppendLine("convert error " + stName);
	}
}

/// <summary>
/// One round record per list entry, so target[i] holds the list's i-th round object whatever its
/// round value.
/// </summary>
public static void ParseStructArray_SvGuildChainRoundData(Dictionary<string,System.Object> dictionary, string stName, ref SvGuildChainRoundData[] target, ref System.Text.StringBuilder stringBuilder) {
	if(dictionary.ContainsKey(stName)){
		List<System.Object> dicBlock = (List<System.Object>)dictionary[stName];
			target = new SvGuildChainRoundData[dicBlock.Count];
			int idx0 = 0;
			foreach (var dict0 in dicBlock) {
				target[idx0] = new SvGuildChainRoundData();
				Dictionary<string, System.Object> dictionarydict0 = (Dictionary<string, System.Object>)dict0;
				ParseStruct_SvGuildChainRoundData_Core(dictionarydict0,ref target[idx0], ref stringBuilder);
					++idx0;
				}
	} else {
		stringBuilder.AppendLine("convert error " + stName);
	}
}

/// <summary>
/// Jagged form for round data, with rows sized from each inner list.
/// </summary>
public static void ParseStructArrayArray_SvGuildChainRoundData(Dictionary<string,System.Object> dictionary, string stName, ref SvGuildChainRoundData[][] target, ref System.Text.StringBuilder stringBuilder) {
	if(dictionary.ContainsKey(stName)){
		List<System.Object> dicBlock = (List<System.Object>)dictionary[stName];
			target = new SvGuildChainRoundData[dicBlock.Count][];
			int idx0 = 0;
			foreach (List<System.Object> dict0 in dicBlock) {
				target[idx0] = new SvGuildChainRoundData[dict0.Count];
				int idx1 = 0;
				foreach (var dict1 in dict0) {
					target[idx0][idx1] = new SvGuildChainRoundData();
					Dictionary<string, System.Object> dictionarydict1 = (Dictionary<string, System.Object>)dict1;
					ParseStruct_SvGuildChainRoundData_Core(dictionarydict1,ref target[idx0][idx1], ref stringBuilder);
						++idx1;
					}
				++idx0;
				}
	} else {
		stringBuilder.AppendLine("convert error " + stName);
	}
}

/// <summary>
/// Because it is private, this can only be called from within this partial class. It reads rate as
/// a float and rarity as an int from the dictionary it is handed.
/// </summary>
private static void ParseStruct_SvGuillotineExchangeRate_Core(Dictionary<string,System.Object> dictionary, ref SvGuillotineExchangeRate target, ref System.Text.StringBuilder stringBuilder) {
	ParseFloat(dictionary,"rate", ref target.rate,ref stringBuilder);
	ParseInt(dictionary,"rarity", ref target.rarity,ref stringBuilder);
}
}
