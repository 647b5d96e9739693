/*
 * Converts a tree of string-keyed dictionaries and object lists into typed records for login
 * bonuses, options, presents, rental heroes, PvP battle data, opponents, leaders and attack logs.
 * Each record type has up to four methods: a private _Core that fills an existing instance field
 * by field, a ParseStruct wrapper for one nested object, a ParseStructArray wrapper for a list,
 * and a ParseStructArrayArray wrapper for a list of lists. All three wrappers look up stName,
 * build fresh instances and pass each sub-dictionary to the same _Core, so a field change only
 * needs editing there. A missing key does not throw; the wrappers append a "convert error" line to
 * the shared StringBuilder, which collects problems across the whole parse.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public partial class ServerResponseParseHelper
{
	/// <summary>
	/// Builds one SvLeagueMenu per list element, keeping the list order, so list index i becomes
	/// target[i]. An empty list gives a zero-length array, not null. If the key is missing, target
	/// keeps whatever it held before and only an error line is added.
	/// </summary>
	public static void ParseStructArray_SvLeagueMenu(Dictionary<string, object> dictionary, string stName, ref SvLeagueMenu[] target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName))
		{
			// The value must be a List<object>. Any other type throws InvalidCastException. A null
			// value passes the cast and then throws NullReferenceException at Count.
			var tempList = (List<object>)dictionary[stName];
			// The array is sized and assigned to target before any element is parsed. If an
			// element cast throws partway, target is left holding a partly filled array.
			target = new SvLeagueMenu[tempList.Count];
			int count = 0;
			foreach (var childDic in tempList)
			{
				// Each slot gets a new instance before _Core runs, because _Core only assigns
				// fields through the ref and never creates the object itself.
				target[count] = new SvLeagueMenu();
				// Every list element must itself be a Dictionary<string, object>; a number or
				// string element throws InvalidCastException here.
				var tempChild = (Dictionary<string, object>)(childDic);
				ParseStruct_SvLeagueMenu_Core(tempChild, ref (target[count]), ref stringBuilder);
				count++;
			}
		}
		else
		{
			// The message names only the missing key and not the parent object, so the same text
			// can come from several levels of the tree.
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Builds a jagged array whose shape follows the nested lists. For example, [[a,b],[c]] gives
	/// an outer length of 2, with target[0] of length 2 and target[1] of length 1. An empty inner
	/// list gives a zero-length row.
	/// </summary>
	public static void ParseStructArrayArray_SvLeagueMenu(Dictionary<string, object> dictionary, string stName, ref SvLeagueMenu[][] target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName))
		{
			var tempList = (List<object>)dictionary[stName];
			target = new SvLeagueMenu[tempList.Count][];
			int count = 0;
			foreach (var childlist in tempList)
			{
				// Because this uses `as` rather than a cast, an inner element that is not a
				// List<object> becomes null. It then fails with NullReferenceException at Count
				// instead of InvalidCastException.
				target[count] = new SvLeagueMenu[(childlist as List<object>).Count];
				int count2 = 0;
				foreach (var childDic2 in (childlist as List<object>))
				{
					// Column index count2 restarts at zero for each row, so every row is filled
					// from its own start.
					target[count][count2] = new SvLeagueMenu();
					var tempChild = (Dictionary<string, object>)(childDic2);
					ParseStruct_SvLeagueMenu_Core(tempChild, ref (target[count][count2]), ref stringBuilder);
					count2++;
				}
				count++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Reads the login bonus fields from one dictionary in a fixed order. reward_list is a nested
	/// list handed to ParseStructArray_SvItemData. A missing reward_list only adds an error line
	/// and does not stop is_received and is_featured from being read.
	/// </summary>
	private static void ParseStruct_SvLoginBonus_Core(Dictionary<string, object> dictionary, ref SvLoginBonus target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "seq_no", ref target.seq_no, ref stringBuilder);
		ParseInt(dictionary, "month", ref target.month, ref stringBuilder);
		ParseInt(dictionary, "type", ref target.type, ref stringBuilder);
		ParseStructArray_SvItemData(dictionary, "reward_list", ref target.reward_list, ref stringBuilder);
		ParseInt(dictionary, "is_received", ref target.is_received, ref stringBuilder);
		ParseInt(dictionary, "is_featured", ref target.is_featured, ref stringBuilder);
	}
	/// <summary>
	/// Single-object wrapper: the value under stName must be a dictionary, which is parsed into a
	/// newly created SvLoginBonus.
	/// </summary>
	public static void ParseStruct_SvLoginBonus(Dictionary<string, object> dictionary, string stName, ref SvLoginBonus target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName))
		{
			// target is replaced with a new instance before the cast on the next line. If the
			// value turns out not to be a dictionary, the caller's old value is already gone.
			target = new SvLoginBonus();
			var tempDic = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvLoginBonus_Core(tempDic, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// List form of the SvLoginBonus parse. Each element runs through the same six-key _Core as the
	/// single-object form.
	/// </summary>
	public static void ParseStructArray_SvLoginBonus(Dictionary<string, object> dictionary, string stName, ref SvLoginBonus[] target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName))
		{
			var tempList = (List<object>)dictionary[stName];
			target = new SvLoginBonus[tempList.Count];
			int count = 0;
			foreach (var childDic in tempList)
			{
				target[count] = new SvLoginBonus();
				var tempChild = (Dictionary<string, object>)(childDic);
				ParseStruct_SvLoginBonus_Core(tempChild, ref (target[count]), ref stringBuilder);
				count++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Jagged form of the SvLoginBonus parse. Each inner list becomes one row of SvLoginBonus
	/// instances.
	/// </summary>
	public static void ParseStructArrayArray_SvLoginBonus(Dictionary<string, object> dictionary, string stName, ref SvLoginBonus[][] target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName))
		{
			var tempList = (List<object>)dictionary[stName];
			target = new SvLoginBonus[tempList.Count][];
			int count = 0;
			foreach (var childlist in tempList)
			{
				target[count] = new SvLoginBonus[(childlist as List<object>).Count];
				int count2 = 0;
				foreach (var childDic2 in (childlist as List<object>))
				{
					target[count][count2] = new SvLoginBonus();
					var tempChild = (Dictionary<string, object>)(childDic2);
					ParseStruct_SvLoginBonus_Core(tempChild, ref (target[count][count2]), ref stringBuilder);
					count2++;
				}
				count++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Combines two plain strings with two nested SvLoginBonus values, one single object and one
	/// list, both parsed by the wrappers above. Errors inside them log bare keys such as "convert
	/// error seq_no", with nothing showing whether the key belonged to received_bonus or to a
	/// calendar entry.
	/// </summary>
	private static void ParseStruct_SvLoginBonusSpecial_Core(Dictionary<string, object> dictionary, ref SvLoginBonusSpecial target, ref StringBuilder stringBuilder)
	{
		ParseString(dictionary, "banner", ref target.banner, ref stringBuilder);
		ParseString(dictionary, "period", ref target.period, ref stringBuilder);
		// received_bonus is replaced by a new instance only when the key exists. Otherwise it
		// keeps the value the new SvLoginBonusSpecial was constructed with.
		ParseStruct_SvLoginBonus(dictionary, "received_bonus", ref target.received_bonus, ref stringBuilder);
		// Each calendar day is one SvLoginBonus dictionary in the list. The list order becomes the
		// array order.
		ParseStructArray_SvLoginBonus(dictionary, "bonus_calendar", ref target.bonus_calendar, ref stringBuilder);
	}
	public static void ParseStruct_SvLoginBonusSpecial(Dictionary<string, object> dictionary, string stName, ref SvLoginBonusSpecial target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName))
		{
			target = new SvLoginBonusSpecial();
			var tempDic = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvLoginBonusSpecial_Core(tempDic, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// List form for SvLoginBonusSpecial. Every element goes through the nested parse above, so one
	/// element can add several error lines.
	/// </summary>
	public static void ParseStructArray_SvLoginBonusSpecial(Dictionary<string, object> dictionary, string stName, ref SvLoginBonusSpecial[] target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName))
		{
			var tempList = (List<object>)dictionary[stName];
			target = new SvLoginBonusSpecial[tempList.Count];
			int count = 0;
			foreach (var childDic in tempList)
			{
				target[count] = new SvLoginBonusSpecial();
				var tempChild = (Dictionary<string, object>)(childDic);
				ParseStruct_SvLoginBonusSpecial_Core(tempChild, ref (target[count]), ref stringBuilder);
				count++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Jagged form for SvLoginBonusSpecial. The rules are the same as for the other ArrayArray
	/// wrappers: an outer list cast, then an `as` on each row.
	/// </summary>
	public static void ParseStructArrayArray_SvLoginBonusSpecial(Dictionary<string, object> dictionary, string stName, ref SvLoginBonusSpecial[][] target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName))
		{
			var tempList = (List<object>)dictionary[stName];
			target = new SvLoginBonusSpecial[tempList.Count][];
			int count = 0;
			foreach (var childlist in tempList)
			{
				target[count] = new SvLoginBonusSpecial[(childlist as List<object>).Count];
				int count2 = 0;
				foreach (var childDic2 in (childlist as List<object>))
				{
					target[count][count2] = new SvLoginBonusSpecial();
					var tempChild = (Dictionary<string, object>)(childDic2);
					ParseStruct_SvLoginBonusSpecial_Core(tempChild, ref (target[count][count2]), ref stringBuilder);
					count2++;
				}
				count++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Reads no keys, so every SvOptionData produced here keeps the field values its constructor
	/// gives it.
	/// </summary>
	private static void ParseStruct_SvOptionData_Core(Dictionary<string, object> dictionary, ref SvOptionData target, ref StringBuilder stringBuilder)
	{
	}
	/// <summary>
	/// Even with nothing to read, the key must be present and its value must cast to a dictionary.
	/// Otherwise an error line is logged or the cast throws.
	/// </summary>
	public static void ParseStruct_SvOptionData(Dictionary<string, object> dictionary, string stName, ref SvOptionData target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName))
		{
			target = new SvOptionData();
			var tempDic = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvOptionData_Core(tempDic, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// The output length still follows the list length, so the result records how many option
	/// entries were sent, each left as constructed.
	/// </summary>
	public static void ParseStructArray_SvOptionData(Dictionary<string, object> dictionary, string stName, ref SvOptionData[] target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName))
		{
			var tempList = (List<object>)dictionary[stName];
			target = new SvOptionData[tempList.Count];
			int count = 0;
			foreach (var childDic in tempList)
			{
				target[count] = new SvOptionData();
				var tempChild = (Dictionary<string, object>)(childDic);
				ParseStruct_SvOptionData_Core(tempChild, ref (target[count]), ref stringBuilder);
				count++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Jagged form for SvOptionData. Only the shape of the nested lists carries information,
	/// because the elements read no fields.
	/// </summary>
	public static void ParseStructArrayArray_SvOptionData(Dictionary<string, object> dictionary, string stName, ref SvOptionData[][] target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName))
		{
			var tempList = (List<object>)dictionary[stName];
			target = new SvOptionData[tempList.Count][];
			int count = 0;
			foreach (var childlist in tempList)
			{
				target[count] = new SvOptionData[(childlist as List<object>).Count];
				int count2 = 0;
				foreach (var childDic2 in (childlist as List<object>))
				{
					target[count][count2] = new SvOptionData();
					var tempChild = (Dictionary<string, object>)(childDic2);
					ParseStruct_SvOptionData_Core(tempChild, ref (target[count][count2]), ref stringBuilder);
					count2++;
				}
				count++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Reads a present's fields: ids and times as long values, flags as int, and title and body as
	/// strings. It also reads two nested values, the reward_list array and one rental_hero object.
	/// </summary>
	private static void ParseStruct_SvPresent_Core(Dictionary<string, object> dictionary, ref SvPresent target, ref StringBuilder stringBuilder)
	{
		ParseLong(dictionary, "user_present_id", ref target.user_present_id, ref stringBuilder);
		ParseInt(dictionary, "is_new", ref target.is_new, ref stringBuilder);
		ParseStructArray_SvItemData(dictionary, "reward_list", ref target.reward_list, ref stringBuilder);
		ParseInt(dictionary, "is_received", ref target.is_received, ref stringBuilder);
		ParseString(dictionary, "title", ref target.title, ref stringBuilder);
		ParseString(dictionary, "body", ref target.body, ref stringBuilder);
		// received_time and limit_time are read as long through ParseLong, the same as
		// user_present_id, rather than as int.
		ParseLong(dictionary, "received_time", ref target.received_time, ref stringBuilder);
		ParseLong(dictionary, "limit_time", ref target.limit_time, ref stringBuilder);
		// A present without a rental_hero key logs "convert error rental_hero" and leaves that
		// field as constructed. The other fields are unaffected because this is the last read.
		ParseStruct_SvPresent_RentalHeroData(dictionary, "rental_hero", ref target.rental_hero, ref stringBuilder);
	}
	/// <summary>
	/// Single-object wrapper for SvPresent. The key's value must be a dictionary, and target is
	/// replaced before the cast.
	/// </summary>
	public static void ParseStruct_SvPresent(Dictionary<string, object> dictionary, string stName, ref SvPresent target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName))
		{
			target = new SvPresent();
			var tempDic = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvPresent_Core(tempDic, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// List form for SvPresent. Each element gets its own new instance, so no rewards or rental
	/// data are shared between elements.
	/// </summary>
	public static void ParseStructArray_SvPresent(Dictionary<string, object> dictionary, string stName, ref SvPresent[] target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName))
		{
			var tempList = (List<object>)dictionary[stName];
			target = new SvPresent[tempList.Count];
			int count = 0;
			foreach (var childDic in tempList)
			{
				target[count] = new SvPresent();
				var tempChild = (Dictionary<string, object>)(childDic);
				ParseStruct_SvPresent_Core(tempChild, ref (target[count]), ref stringBuilder);
				count++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Jagged form for SvPresent. Each row and column index follows the position in the nested
	/// lists.
	/// </summary>
	public static void ParseStructArrayArray_SvPresent(Dictionary<string, object> dictionary, string stName, ref SvPresent[][] target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName))
		{
			var tempList = (List<object>)dictionary[stName];
			target = new SvPresent[tempList.Count][];
			int count = 0;
			foreach (var childlist in tempList)
			{
				target[count] = new SvPresent[(childlist as List<object>).Count];
				int count2 = 0;
				foreach (var childDic2 in (childlist as List<object>))
				{
					target[count][count2] = new SvPresent();
					var tempChild = (Dictionary<string, object>)(childDic2);
					ParseStruct_SvPresent_Core(tempChild, ref (target[count][count2]), ref stringBuilder);
					count2++;
				}
				count++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Reads five int fields and one long end_time from the rental hero dictionary.
	/// </summary>
	private static void ParseStruct_SvPresent_RentalHeroData_Core(Dictionary<string, object> dictionary, ref SvPresent_RentalHeroData target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "hero_id", ref target.hero_id, ref stringBuilder);
		ParseInt(dictionary, "rarity", ref target.rarity, ref stringBuilder);
		ParseInt(dictionary, "level", ref target.level, ref stringBuilder);
		ParseInt(dictionary, "job_level", ref target.job_level, ref stringBuilder);
		ParseInt(dictionary, "awakening_type", ref target.awakening_type, ref stringBuilder);
		ParseLong(dictionary, "end_time", ref target.end_time, ref stringBuilder);
	}
	/// <summary>
	/// Called from the SvPresent parse with the key "rental_hero", but usable with any key that
	/// holds a rental hero dictionary.
	/// </summary>
	public static void ParseStruct_SvPresent_RentalHeroData(Dictionary<string, object> dictionary, string stName, ref SvPresent_RentalHeroData target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName))
		{
			target = new SvPresent_RentalHeroData();
			var tempDic = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvPresent_RentalHeroData_Core(tempDic, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// List form for SvPresent_RentalHeroData. It follows the same cast and ordering rules as the
	/// other list wrappers.
	/// </summary>
	public static void ParseStructArray_SvPresent_RentalHeroData(Dictionary<string, object> dictionary, string stName, ref SvPresent_RentalHeroData[] target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName))
		{
			var tempList = (List<object>)dictionary[stName];
			target = new SvPresent_RentalHeroData[tempList.Count];
			int count = 0;
			foreach (var childDic in tempList)
			{
				target[count] = new SvPresent_RentalHeroData();
				var tempChild = (Dictionary<string, object>)(childDic);
				ParseStruct_SvPresent_RentalHeroData_Core(tempChild, ref (target[count]), ref stringBuilder);
				count++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Jagged form for SvPresent_RentalHeroData, built one row per inner list.
	/// </summary>
	public static void ParseStructArrayArray_SvPresent_RentalHeroData(Dictionary<string, object> dictionary, string stName, ref SvPresent_RentalHeroData[][] target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName))
		{
			var tempList = (List<object>)dictionary[stName];
			target = new SvPresent_RentalHeroData[tempList.Count][];
			int count = 0;
			foreach (var childlist in tempList)
			{
				target[count] = new SvPresent_RentalHeroData[(childlist as List<object>).Count];
				int count2 = 0;
				foreach (var childDic2 in (childlist as List<object>))
				{
					target[count][count2] = new SvPresent_RentalHeroData();
					var tempChild = (Dictionary<string, object>)(childDic2);
					ParseStruct_SvPresent_RentalHeroData_Core(tempChild, ref (target[count][count2]), ref stringBuilder);
					count2++;
				}
				count++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Reads four sub-objects from the same dictionary level: param, points and leader through the
	/// single-object wrappers in this class, and ships through ParseStructArray_SvShipAllData. A
	/// failure logged for one sub-object does not skip the ones after it.
	/// </summary>
	private static void ParseStruct_SvPvPBattleData_Core(Dictionary<string, object> dictionary, ref SvPvPBattleData target, ref StringBuilder stringBuilder)
	{
		ParseStruct_SvOpponentParam(dictionary, "param", ref target.param, ref stringBuilder);
		ParseStructArray_SvShipAllData(dictionary, "ships", ref target.ships, ref stringBuilder);
		ParseStruct_SvPvPPointData(dictionary, "points", ref target.points, ref stringBuilder);
		ParseStruct_SvPvPLeaderData(dictionary, "leader", ref target.leader, ref stringBuilder);
	}
	/// <summary>
	/// Single-object wrapper for PvP battle data. The whole nested parse runs under the one
	/// dictionary found at stName.
	/// </summary>
	public static void ParseStruct_SvPvPBattleData(Dictionary<string, object> dictionary, string stName, ref SvPvPBattleData target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName))
		{
			target = new SvPvPBattleData();
			var tempDic = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvPvPBattleData_Core(tempDic, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// List form for SvPvPBattleData. Each element carries its own param, ships, points and leader.
	/// </summary>
	public static void ParseStructArray_SvPvPBattleData(Dictionary<string, object> dictionary, string stName, ref SvPvPBattleData[] target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName))
		{
			var tempList = (List<object>)dictionary[stName];
			target = new SvPvPBattleData[tempList.Count];
			int count = 0;
			foreach (var childDic in tempList)
			{
				target[count] = new SvPvPBattleData();
				var tempChild = (Dictionary<string, object>)(childDic);
				ParseStruct_SvPvPBattleData_Core(tempChild, ref (target[count]), ref stringBuilder);
				count++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Jagged form for SvPvPBattleData. The dictionaries in each row are parsed one at a time, in
	/// order.
	/// </summary>
	public static void ParseStructArrayArray_SvPvPBattleData(Dictionary<string, object> dictionary, string stName, ref SvPvPBattleData[][] target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName))
		{
			var tempList = (List<object>)dictionary[stName];
			target = new SvPvPBattleData[tempList.Count][];
			int count = 0;
			foreach (var childlist in tempList)
			{
				target[count] = new SvPvPBattleData[(childlist as List<object>).Count];
				int count2 = 0;
				foreach (var childDic2 in (childlist as List<object>))
				{
					target[count][count2] = new SvPvPBattleData();
					var tempChild = (Dictionary<string, object>)(childDic2);
					ParseStruct_SvPvPBattleData_Core(tempChild, ref (target[count][count2]), ref stringBuilder);
					count2++;
				}
				count++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Reads four int values: win and lose amounts for two separate point kinds, rank and deco.
	/// </summary>
	private static void ParseStruct_SvPvPPointData_Core(Dictionary<string, object> dictionary, ref SvPvPPointData target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "win_my_rank_point", ref target.win_my_rank_point, ref stringBuilder);
		ParseInt(dictionary, "lose_my_rank_point", ref target.lose_my_rank_point, ref stringBuilder);
		ParseInt(dictionary, "win_my_deco_point", ref target.win_my_deco_point, ref stringBuilder);
		ParseInt(dictionary, "lose_my_deco_point", ref target.lose_my_deco_point, ref stringBuilder);
	}
	/// <summary>
	/// Used by the battle data parse with the key "points". A missing key leaves target unchanged.
	/// </summary>
	public static void ParseStruct_SvPvPPointData(Dictionary<string, object> dictionary, string stName, ref SvPvPPointData target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName))
		{
			target = new SvPvPPointData();
			var tempDic = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvPvPPointData_Core(tempDic, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// List form for SvPvPPointData. Element i comes from list index i.
	/// </summary>
	public static void ParseStructArray_SvPvPPointData(Dictionary<string, object> dictionary, string stName, ref SvPvPPointData[] target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName))
		{
			var tempList = (List<object>)dictionary[stName];
			target = new SvPvPPointData[tempList.Count];
			int count = 0;
			foreach (var childDic in tempList)
			{
				target[count] = new SvPvPPointData();
				var tempChild = (Dictionary<string, object>)(childDic);
				ParseStruct_SvPvPPointData_Core(tempChild, ref (target[count]), ref stringBuilder);
				count++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Jagged form for SvPvPPointData. It follows the standard two-level cast and fill.
	/// </summary>
	public static void ParseStructArrayArray_SvPvPPointData(Dictionary<string, object> dictionary, string stName, ref SvPvPPointData[][] target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName))
		{
			var tempList = (List<object>)dictionary[stName];
			target = new SvPvPPointData[tempList.Count][];
			int count = 0;
			foreach (var childlist in tempList)
			{
				target[count] = new SvPvPPointData[(childlist as List<object>).Count];
				int count2 = 0;
				foreach (var childDic2 in (childlist as List<object>))
				{
					target[count][count2] = new SvPvPPointData();
					var tempChild = (Dictionary<string, object>)(childDic2);
					ParseStruct_SvPvPPointData_Core(tempChild, ref (target[count][count2]), ref stringBuilder);
					count2++;
				}
				count++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Reads the opponent's id, name, level and two resource amounts, gold and food.
	/// </summary>
	private static void ParseStruct_SvOpponentParam_Core(Dictionary<string, object> dictionary, ref SvOpponentParam target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "user_id", ref target.user_id, ref stringBuilder);
		ParseString(dictionary, "user_name", ref target.user_name, ref stringBuilder);
		ParseInt(dictionary, "level", ref target.level, ref stringBuilder);
		ParseInt(dictionary, "gold", ref target.gold, ref stringBuilder);
		ParseInt(dictionary, "food", ref target.food, ref stringBuilder);
	}
	/// <summary>
	/// Used by the battle data parse with the key "param". target is replaced only when the key
	/// exists.
	/// </summary>
	public static void ParseStruct_SvOpponentParam(Dictionary<string, object> dictionary, string stName, ref SvOpponentParam target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName))
		{
			target = new SvOpponentParam();
			var tempDic = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvOpponentParam_Core(tempDic, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// List form for SvOpponentParam. An empty list gives a zero-length array.
	/// </summary>
	public static void ParseStructArray_SvOpponentParam(Dictionary<string, object> dictionary, string stName, ref SvOpponentParam[] target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName))
		{
			var tempList = (List<object>)dictionary[stName];
			target = new SvOpponentParam[tempList.Count];
			int count = 0;
			foreach (var childDic in tempList)
			{
				target[count] = new SvOpponentParam();
				var tempChild = (Dictionary<string, object>)(childDic);
				ParseStruct_SvOpponentParam_Core(tempChild, ref (target[count]), ref stringBuilder);
				count++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Jagged form for SvOpponentParam. An inner value that is not a list fails at Count, as it
	/// does in the other ArrayArray wrappers.
	/// </summary>
	public static void ParseStructArrayArray_SvOpponentParam(Dictionary<string, object> dictionary, string stName, ref SvOpponentParam[][] target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName))
		{
			var tempList = (List<object>)dictionary[stName];
			target = new SvOpponentParam[tempList.Count][];
			int count = 0;
			foreach (var childlist in tempList)
			{
				target[count] = new SvOpponentParam[(childlist as List<object>).Count];
				int count2 = 0;
				foreach (var childDic2 in (childlist as List<object>))
				{
					target[count][count2] = new SvOpponentParam();
					var tempChild = (Dictionary<string, object>)(childDic2);
					ParseStruct_SvOpponentParam_Core(tempChild, ref (target[count][count2]), ref stringBuilder);
					count2++;
				}
				count++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Reads the leader hero's id, level, rarity, awakening and job level, plus a separate rank
	/// value, all as ints.
	/// </summary>
	private static void ParseStruct_SvPvPLeaderData_Core(Dictionary<string, object> dictionary, ref SvPvPLeaderData target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "hero_id", ref target.hero_id, ref stringBuilder);
		ParseInt(dictionary, "hero_level", ref target.hero_level, ref stringBuilder);
		ParseInt(dictionary, "hero_rarity", ref target.hero_rarity, ref stringBuilder);
		ParseInt(dictionary, "hero_awakening", ref target.hero_awakening, ref stringBuilder);
		ParseInt(dictionary, "hero_job_level", ref target.hero_job_level, ref stringBuilder);
		ParseInt(dictionary, "rank", ref target.rank, ref stringBuilder);
	}
	/// <summary>
	/// Used by the battle data parse with the key "leader". It follows the same replace-then-cast
	/// order as the other single-object wrappers.
	/// </summary>
	public static void ParseStruct_SvPvPLeaderData(Dictionary<string, object> dictionary, string stName, ref SvPvPLeaderData target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName))
		{
			target = new SvPvPLeaderData();
			var tempDic = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvPvPLeaderData_Core(tempDic, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// List form for SvPvPLeaderData. Each element has its own new instance.
	/// </summary>
	public static void ParseStructArray_SvPvPLeaderData(Dictionary<string, object> dictionary, string stName, ref SvPvPLeaderData[] target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName))
		{
			var tempList = (List<object>)dictionary[stName];
			target = new SvPvPLeaderData[tempList.Count];
			int count = 0;
			foreach (var childDic in tempList)
			{
				target[count] = new SvPvPLeaderData();
				var tempChild = (Dictionary<string, object>)(childDic);
				ParseStruct_SvPvPLeaderData_Core(tempChild, ref (target[count]), ref stringBuilder);
				count++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Jagged form for SvPvPLeaderData. The row lengths follow the inner list lengths.
	/// </summary>
	public static void ParseStructArrayArray_SvPvPLeaderData(Dictionary<string, object> dictionary, string stName, ref SvPvPLeaderData[][] target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName))
		{
			var tempList = (List<object>)dictionary[stName];
			target = new SvPvPLeaderData[tempList.Count][];
			int count = 0;
			foreach (var childlist in tempList)
			{
				target[count] = new SvPvPLeaderData[(childlist as List<object>).Count];
				int count2 = 0;
				foreach (var childDic2 in (childlist as List<object>))
				{
					target[count][count2] = new SvPvPLeaderData();
					var tempChild = (Dictionary<string, object>)(childDic2);
					ParseStruct_SvPvPLeaderData_Core(tempChild, ref (target[count][count2]), ref stringBuilder);
					count2++;
				}
				count++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Reads one attack log entry: scalar results and flags first, then replay_cmd as a string,
	/// then two ship lists. atk_party and def_party both use ParseStructArray_SvShipAllData, but
	/// they are stored in separate arrays, so the two sides never share elements.
	/// </summary>
	private static void ParseStruct_SvPvPBattleAttackLog_Core(Dictionary<string, object> dictionary, ref SvPvPBattleAttackLog target, ref StringBuilder stringBuilder)
	{
		ParseLong(dictionary, "attack_log_id", ref target.attack_log_id, ref stringBuilder);
		ParseString(dictionary, "name", ref target.name, ref stringBuilder);
		ParseInt(dictionary, "user_id", ref target.user_id, ref stringBuilder);
		ParseInt(dictionary, "level", ref target.level, ref stringBuilder);
		ParseInt(dictionary, "rank_point", ref target.rank_point, ref stringBuilder);
		ParseInt(dictionary, "is_succeed", ref target.is_succeed, ref stringBuilder);
		ParseInt(dictionary, "gold", ref target.gold, ref stringBuilder);
		ParseInt(dictionary, "food", ref target.food, ref stringBuilder);
		ParseInt(dictionary, "star", ref target.star, ref stringBuilder);
		ParseInt(dictionary, "rank_point_changed", ref target.rank_point_changed, ref stringBuilder);
		ParseInt(dictionary, "is_new", ref target.is_new, ref stringBuilder);
		// battle_date is read as a long, the same as attack_log_id, while the other numeric fields
		// here are ints.
		ParseLong(dictionary, "battle_date", ref target.battle_date, ref stringBuilder);
		ParseInt(dictionary, "can_replay", ref target.can_replay, ref stringBuilder);
		ParseString(dictionary, "replay_cmd", ref target.replay_cmd, ref stringBuilder);
		// If atk_party is missing, its error line comes before any def_party error, because the
		// reads happen in this order.
		ParseStructArray_SvShipAllData(dictionary, "atk_party", ref target.atk_party, ref stringBuilder);
		ParseStructArray_SvShipAllData(dictionary, "def_party", ref target.def_party, ref stringBuilder);
	}
	/// <summary>
	/// Single-object wrapper for one attack log. The value must be a dictionary, and target is
	/// replaced with a new SvPvPBattleAttackLog before the cast and the sixteen field reads.
	/// </summary>
	public static void ParseStruct_SvPvPBattleAttackLog(Dictionary<string, object> dictionary, string stName, ref SvPvPBattleAttackLog target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName))
		{
			target = new SvPvPBattleAttackLog();
			var tempDic = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvPvPBattleAttackLog_Core(tempDic, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
}
