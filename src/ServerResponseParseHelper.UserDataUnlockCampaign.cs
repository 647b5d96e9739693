/*
 * Turns an already-decoded tree of dictionaries and lists into typed user records, copying one key
 * into one field. Each record type has a private _Core method that reads a fixed set of keys into
 * a target passed by ref. Three public wrappers reuse that core: one for a single child
 * dictionary, one for a list of dictionaries, and one for a list of lists. The UserData core
 * drives the whole process by handing each of its keys to the matching struct, array or scalar
 * parser, so one call builds the full nested record. Every parser shares one StringBuilder, and
 * each wrapper here adds a "convert error" line to it when its key is absent.
 */
using System.Collections.Generic;
using System.Text;

public partial class ServerResponseParseHelper
{
	/// <summary>
	/// Expects the dictionary to be the UserData object itself, not its parent, so callers must
	/// look up and cast the child before calling. The calls run in source order, so the "convert
	/// error" lines that the wrappers in this file add for absent keys appear in this order in
	/// stringBuilder. Keys are matched exactly as written. For the wrappers defined here, an absent
	/// key leaves that field as it was and adds one error line, and does not stop the calls after
	/// it.
	/// </summary>
	private static void ParseStruct_UserData_Core(Dictionary<string, object> dictionary, ref UserData target, ref StringBuilder stringBuilder)
	{
		ParseStructArray_SvShipAllData(dictionary, "ships", ref target.ships, ref stringBuilder);
		ParseStructArray_SvQuestAllData(dictionary, "quests", ref target.quests, ref stringBuilder);
		ParseStructArray_SvSoldierTeamObj(dictionary, "soldiers", ref target.soldiers, ref stringBuilder);
		ParseStructArray_SvShipObjectOne(dictionary, "shipObjs", ref target.shipObjs, ref stringBuilder);
		// "param" is one nested object, not a list, so it goes through a single-struct parser
		// rather than an array parser.
		ParseStruct_SvUserParam(dictionary, "param", ref target.param, ref stringBuilder);
		ParseIntArray(dictionary, "areas", ref target.areas, ref stringBuilder);
		ParseStructArray_SvProductAllData(dictionary, "products", ref target.products, ref stringBuilder);
		// Each element of the "unlocks" list goes through ParseStruct_SvUnlockData_Core below,
		// which reads item_id, item_category and param_0.
		ParseStructArray_SvUnlockData(dictionary, "unlocks", ref target.unlocks, ref stringBuilder);
		ParseStructArray_SvLandmarkAllData(dictionary, "landmarks", ref target.landmarks, ref stringBuilder);
		ParseStructArray_SvItemData(dictionary, "items", ref target.items, ref stringBuilder);
		ParseStructArray_SvFriendProfileData(dictionary, "friends", ref target.friends, ref stringBuilder);
		ParseStruct_SvFriendSummaryData(dictionary, "friend", ref target.friend, ref stringBuilder);
		ParseInt(dictionary, "new_badge_flags", ref target.new_badge_flags, ref stringBuilder);
		ParseStruct_SvUserCP(dictionary, "cp", ref target.cp, ref stringBuilder);
		ParseStruct_SvExpedition(dictionary, "expedition", ref target.expedition, ref stringBuilder);
		// The key is the singular "campaign", but its value is a list. It fills target.campaign as
		// an array, with one SvCampaignData_Core pass per element.
		ParseStructArray_SvCampaignData(dictionary, "campaign", ref target.campaign, ref stringBuilder);
		ParseStructArray_SvDeckData(dictionary, "decks", ref target.decks, ref stringBuilder);
		ParseLongArray(dictionary, "conquest_deck_heroes", ref target.conquest_deck_heroes, ref stringBuilder);
		ParseStructArray_SvUserCpShopOfferItem(dictionary, "offers", ref target.offers, ref stringBuilder);
		ParseStructArray_SvUserCurrentRanking(dictionary, "ranking", ref target.ranking, ref stringBuilder);
		ParseInt(dictionary, "login_bonus", ref target.login_bonus, ref stringBuilder);
		ParseInt(dictionary, "special_login_bonus", ref target.special_login_bonus, ref stringBuilder);
		ParseInt(dictionary, "login_drama", ref target.login_drama, ref stringBuilder);
		// Goes to ParseStruct_SvRespMsg below, which replaces target.msg with a new instance only
		// when "msg" is present. Otherwise it appends "convert error msg".
		ParseStruct_SvRespMsg(dictionary, "msg", ref target.msg, ref stringBuilder);
		// Goes to ParseStructArray_SvUserRentalInfo below, which sizes target.rentalInfo to the
		// list length before filling it.
		ParseStructArray_SvUserRentalInfo(dictionary, "rentalInfo", ref target.rentalInfo, ref stringBuilder);
		ParseStructArray_SvGvGDefenseDeckListData(dictionary, "gvg_decks", ref target.gvg_decks, ref stringBuilder);
		// "pvp" and the "ga" line below use the same parser type but write two separate fields.
		// Swapping the key strings would swap the data between pvp and ga without any error.
		ParseStruct_SvUserLeagueData(dictionary, "pvp", ref target.pvp, ref stringBuilder);
		ParseStruct_SvUserLeagueData(dictionary, "ga", ref target.ga, ref stringBuilder);
		ParseStruct_SvUserConquest(dictionary, "conquest", ref target.conquest, ref stringBuilder);
		ParseStruct_SvGvGPublicityData(dictionary, "gvg_pub", ref target.gvg_pub, ref stringBuilder);
		ParseStructArray_SvUserInfo(dictionary, "info", ref target.info, ref stringBuilder);
		// Goes to ParseStructArray_SvUserQuestClearBonus below, which gives three int fields per
		// element.
		ParseStructArray_SvUserQuestClearBonus(dictionary, "clear_bonus", ref target.clear_bonus, ref stringBuilder);
		ParseStruct_SvUserRaid(dictionary, "raid", ref target.raid, ref stringBuilder);
		ParseInt(dictionary, "simu_bttl_flg", ref target.simu_bttl_flg, ref stringBuilder);
		ParseStruct_SvHonorInfo(dictionary, "honorObjs", ref target.honorObjs, ref stringBuilder);
	} // ParseStruct_UserData_Core

	/// <summary>
	/// Public entry point for one UserData found under the key stName in a parent dictionary. It
	/// delegates all field reading to ParseStruct_UserData_Core.
	/// </summary>
	public static void ParseStruct_UserData(Dictionary<string, object> dictionary, string stName, ref UserData target, ref StringBuilder stringBuilder)
	{
		// The key check is the only guard. When the key is missing, target keeps whatever the
		// caller passed in.
		if (dictionary.ContainsKey(stName))
		{
			// Starts from a fresh instance, so nothing from target's earlier contents survives
			// into the parsed result.
			target = new UserData();
			// Explicit cast: a value that is not a Dictionary<string, object> throws
			// InvalidCastException, and a null value passes the cast as null.
			Dictionary<string, object> dictionaryChild = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_UserData_Core(dictionaryChild, ref target, ref stringBuilder);
		}
		else
		{
			// One line per missing key. For example, stName "user" appends "convert error user".
			stringBuilder.AppendLine("convert error " + stName);
		}
	} // ParseStruct_UserData

	/// <summary>
	/// Parses a JSON-style list of UserData objects into an array whose element order matches the
	/// list order.
	/// </summary>
	public static void ParseStructArray_UserData(Dictionary<string, object> dictionary, string stName, ref UserData[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> listObject = (List<object>)dictionary[stName];
			// The array is sized from the list count before any element is parsed. An empty list
			// gives a zero-length array and no core calls. Because target is assigned here, an
			// exception on a later element leaves the caller holding a partly filled array.
			target = new UserData[listObject.Count];
			// Index into target. foreach walks the List in order, so element i of the list always
			// lands in target[i], and count never passes the array length.
			int count = 0;
			foreach (object item in listObject)
			{
				// Each slot gets its own new instance before parsing, so the core never writes
				// into a default slot.
				target[count] = new UserData();
				Dictionary<string, object> dictionaryChild = (Dictionary<string, object>)item;
				// The core receives a reference to the array slot itself, so its writes land in
				// the stored element.
				ParseStruct_UserData_Core(dictionaryChild, ref target[count], ref stringBuilder);
				++count;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	} // ParseStructArray_UserData

	/// <summary>
	/// Handles a list of lists: each outer entry becomes one row of a jagged array.
	/// </summary>
	public static void ParseStructArrayArray_UserData(Dictionary<string, object> dictionary, string stName, ref UserData[][] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> listObject = (List<object>)dictionary[stName];
			// Only the outer dimension is allocated here. Each row is allocated inside the loop
			// once its own length is known.
			target = new UserData[listObject.Count][];
			int count = 0;
			// The typed foreach variable casts each outer element to List<object>. An element that
			// is a dictionary or a scalar throws InvalidCastException instead of being skipped.
			foreach (List<object> item in listObject)
			{
				// Rows are sized independently. For example, [[a,b],[],[c]] gives an outer length
				// of 3 with row lengths 2, 0 and 1, and the empty row gets a zero-length array.
				target[count] = new UserData[item.Count];
				// Column index, reset for every row, while count tracks the row.
				int count2 = 0;
				foreach (object itemInner in item)
				{
					target[count][count2] = new UserData();
					Dictionary<string, object> dictionaryChild = (Dictionary<string, object>)itemInner;
					// Same per-element path as the flat array version, but it writes through a
					// reference to target[count][count2].
					ParseStruct_UserData_Core(dictionaryChild, ref target[count][count2], ref stringBuilder);
					++count2;
				}
				++count;
			}
		}
		else
		{
			// Appended only when the outer key is missing. A present key holding empty rows
			// produces no error line.
			stringBuilder.AppendLine("convert error " + stName);
		}
	} // ParseStructArrayArray_UserData

	/// <summary>
	/// Reads three ints, quest_id, bonus_id and get_num, from one clear-bonus object. The wrappers
	/// below supply the object.
	/// </summary>
	private static void ParseStruct_SvUserQuestClearBonus_Core(Dictionary<string, object> dictionary, ref SvUserQuestClearBonus target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "quest_id", ref target.quest_id, ref stringBuilder);
		ParseInt(dictionary, "bonus_id", ref target.bonus_id, ref stringBuilder);
		ParseInt(dictionary, "get_num", ref target.get_num, ref stringBuilder);
	} // ParseStruct_SvUserQuestClearBonus_Core

	/// <summary>
	/// Single-object form: it replaces target with a new SvUserQuestClearBonus only when stName is
	/// present, and otherwise logs the key.
	/// </summary>
	public static void ParseStruct_SvUserQuestClearBonus(Dictionary<string, object> dictionary, string stName, ref SvUserQuestClearBonus target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			target = new SvUserQuestClearBonus();
			Dictionary<string, object> dictionaryChild = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvUserQuestClearBonus_Core(dictionaryChild, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	} // ParseStruct_SvUserQuestClearBonus

	/// <summary>
	/// List form used by the UserData core for "clear_bonus". It builds an array of the same length
	/// as the list.
	/// </summary>
	public static void ParseStructArray_SvUserQuestClearBonus(Dictionary<string, object> dictionary, string stName, ref SvUserQuestClearBonus[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			// Throws InvalidCastException if the value under stName is a single object rather than
			// a list.
			List<object> listObject = (List<object>)dictionary[stName];
			target = new SvUserQuestClearBonus[listObject.Count];
			int count = 0;
			foreach (object item in listObject)
			{
				target[count] = new SvUserQuestClearBonus();
				Dictionary<string, object> dictionaryChild = (Dictionary<string, object>)item;
				ParseStruct_SvUserQuestClearBonus_Core(dictionaryChild, ref target[count], ref stringBuilder);
				++count;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	} // ParseStructArray_SvUserQuestClearBonus

	/// <summary>
	/// Jagged form. Each inner list becomes one row, sized to that list's own count.
	/// </summary>
	public static void ParseStructArrayArray_SvUserQuestClearBonus(Dictionary<string, object> dictionary, string stName, ref SvUserQuestClearBonus[][] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> listObject = (List<object>)dictionary[stName];
			target = new SvUserQuestClearBonus[listObject.Count][];
			int count = 0;
			// The typed foreach casts each outer element to List<object>, so nested rows must be
			// lists.
			foreach (List<object> item in listObject)
			{
				target[count] = new SvUserQuestClearBonus[item.Count];
				int count2 = 0;
				foreach (object itemInner in item)
				{
					target[count][count2] = new SvUserQuestClearBonus();
					Dictionary<string, object> dictionaryChild = (Dictionary<string, object>)itemInner;
					ParseStruct_SvUserQuestClearBonus_Core(dictionaryChild, ref target[count][count2], ref stringBuilder);
					++count2;
				}
				++count;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	} // ParseStructArrayArray_SvUserQuestClearBonus

	/// <summary>
	/// Fills one rental entry: title and context go through ParseString, and the hero_id, rarity,
	/// job_level and awakening_type numbers go through ParseInt.
	/// </summary>
	private static void ParseStruct_SvUserRentalInfo_Core(Dictionary<string, object> dictionary, ref SvUserRentalInfo target, ref StringBuilder stringBuilder)
	{
		ParseString(dictionary, "title", ref target.title, ref stringBuilder);
		ParseString(dictionary, "context", ref target.context, ref stringBuilder);
		ParseInt(dictionary, "hero_id", ref target.hero_id, ref stringBuilder);
		ParseInt(dictionary, "rarity", ref target.rarity, ref stringBuilder);
		ParseInt(dictionary, "job_level", ref target.job_level, ref stringBuilder);
		ParseInt(dictionary, "awakening_type", ref target.awakening_type, ref stringBuilder);
	} // ParseStruct_SvUserRentalInfo_Core

	/// <summary>
	/// Single-object form: it replaces target with a fresh instance before reading, so earlier
	/// values are not kept.
	/// </summary>
	public static void ParseStruct_SvUserRentalInfo(Dictionary<string, object> dictionary, string stName, ref SvUserRentalInfo target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			target = new SvUserRentalInfo();
			Dictionary<string, object> dictionaryChild = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvUserRentalInfo_Core(dictionaryChild, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	} // ParseStruct_SvUserRentalInfo

	/// <summary>
	/// List form for "rentalInfo". It creates one SvUserRentalInfo per list element, in list order.
	/// </summary>
	public static void ParseStructArray_SvUserRentalInfo(Dictionary<string, object> dictionary, string stName, ref SvUserRentalInfo[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> listObject = (List<object>)dictionary[stName];
			// Sized before the loop, so an empty list yields an empty array rather than leaving
			// target as it was.
			target = new SvUserRentalInfo[listObject.Count];
			int count = 0;
			foreach (object item in listObject)
			{
				target[count] = new SvUserRentalInfo();
				Dictionary<string, object> dictionaryChild = (Dictionary<string, object>)item;
				ParseStruct_SvUserRentalInfo_Core(dictionaryChild, ref target[count], ref stringBuilder);
				++count;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	} // ParseStructArray_SvUserRentalInfo

	/// <summary>
	/// Jagged form. The outer length comes from the outer list, and each row's length comes from
	/// its own inner list.
	/// </summary>
	public static void ParseStructArrayArray_SvUserRentalInfo(Dictionary<string, object> dictionary, string stName, ref SvUserRentalInfo[][] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> listObject = (List<object>)dictionary[stName];
			target = new SvUserRentalInfo[listObject.Count][];
			int count = 0;
			foreach (List<object> item in listObject)
			{
				target[count] = new SvUserRentalInfo[item.Count];
				int count2 = 0;
				foreach (object itemInner in item)
				{
					target[count][count2] = new SvUserRentalInfo();
					Dictionary<string, object> dictionaryChild = (Dictionary<string, object>)itemInner;
					ParseStruct_SvUserRentalInfo_Core(dictionaryChild, ref target[count][count2], ref stringBuilder);
					++count2;
				}
				++count;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	} // ParseStructArrayArray_SvUserRentalInfo

	/// <summary>
	/// The keys "r", "g" and "b" go through ParseByte into byte fields, while is_dialog is an int
	/// and str is a string.
	/// </summary>
	private static void ParseStruct_SvRespMsg_Core(Dictionary<string, object> dictionary, ref SvRespMsg target, ref StringBuilder stringBuilder)
	{
		ParseByte(dictionary, "r", ref target.r, ref stringBuilder);
		ParseByte(dictionary, "g", ref target.g, ref stringBuilder);
		ParseByte(dictionary, "b", ref target.b, ref stringBuilder);
		ParseInt(dictionary, "is_dialog", ref target.is_dialog, ref stringBuilder);
		ParseString(dictionary, "str", ref target.str, ref stringBuilder);
	} // ParseStruct_SvRespMsg_Core

	/// <summary>
	/// Single-object form used by the UserData core for "msg". A missing key leaves target
	/// unchanged and logs one line.
	/// </summary>
	public static void ParseStruct_SvRespMsg(Dictionary<string, object> dictionary, string stName, ref SvRespMsg target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			target = new SvRespMsg();
			Dictionary<string, object> dictionaryChild = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvRespMsg_Core(dictionaryChild, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	} // ParseStruct_SvRespMsg

	/// <summary>
	/// List form. Each element must cast to Dictionary&lt;string, object&gt;, or the loop throws at
	/// that element.
	/// </summary>
	public static void ParseStructArray_SvRespMsg(Dictionary<string, object> dictionary, string stName, ref SvRespMsg[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> listObject = (List<object>)dictionary[stName];
			target = new SvRespMsg[listObject.Count];
			int count = 0;
			foreach (object item in listObject)
			{
				target[count] = new SvRespMsg();
				Dictionary<string, object> dictionaryChild = (Dictionary<string, object>)item;
				ParseStruct_SvRespMsg_Core(dictionaryChild, ref target[count], ref stringBuilder);
				++count;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	} // ParseStructArray_SvRespMsg

	/// <summary>
	/// Jagged form with the same row-by-row allocation as the other jagged parsers in this class.
	/// </summary>
	public static void ParseStructArrayArray_SvRespMsg(Dictionary<string, object> dictionary, string stName, ref SvRespMsg[][] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> listObject = (List<object>)dictionary[stName];
			target = new SvRespMsg[listObject.Count][];
			int count = 0;
			foreach (List<object> item in listObject)
			{
				target[count] = new SvRespMsg[item.Count];
				int count2 = 0;
				foreach (object itemInner in item)
				{
					target[count][count2] = new SvRespMsg();
					Dictionary<string, object> dictionaryChild = (Dictionary<string, object>)itemInner;
					ParseStruct_SvRespMsg_Core(dictionaryChild, ref target[count][count2], ref stringBuilder);
					++count2;
				}
				++count;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	} // ParseStructArrayArray_SvRespMsg

	/// <summary>
	/// Reads user_product_id and max_time through ParseLong and the other four fields through
	/// ParseInt. Each key must be read with the parser that matches its field's type.
	/// </summary>
	private static void ParseStruct_SvProductAllData_Core(Dictionary<string, object> dictionary, ref SvProductAllData target, ref StringBuilder stringBuilder)
	{
		ParseLong(dictionary, "user_product_id", ref target.user_product_id, ref stringBuilder);
		ParseInt(dictionary, "type", ref target.type, ref stringBuilder);
		ParseInt(dictionary, "max", ref target.max, ref stringBuilder);
		ParseLong(dictionary, "max_time", ref target.max_time, ref stringBuilder);
		ParseInt(dictionary, "value", ref target.value, ref stringBuilder);
		ParseInt(dictionary, "per_hour", ref target.per_hour, ref stringBuilder);
	} // ParseStruct_SvProductAllData_Core

	/// <summary>
	/// Single-object form that creates a new SvProductAllData when the key is present.
	/// </summary>
	public static void ParseStruct_SvProductAllData(Dictionary<string, object> dictionary, string stName, ref SvProductAllData target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			target = new SvProductAllData();
			Dictionary<string, object> dictionaryChild = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvProductAllData_Core(dictionaryChild, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	} // ParseStruct_SvProductAllData

	/// <summary>
	/// List form used for "products". The output array has exactly one entry per list element.
	/// </summary>
	public static void ParseStructArray_SvProductAllData(Dictionary<string, object> dictionary, string stName, ref SvProductAllData[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> listObject = (List<object>)dictionary[stName];
			target = new SvProductAllData[listObject.Count];
			int count = 0;
			foreach (object item in listObject)
			{
				target[count] = new SvProductAllData();
				Dictionary<string, object> dictionaryChild = (Dictionary<string, object>)item;
				ParseStruct_SvProductAllData_Core(dictionaryChild, ref target[count], ref stringBuilder);
				++count;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	} // ParseStructArray_SvProductAllData

	/// <summary>
	/// Jagged form. Rows can differ in length, and an empty inner list gives an empty row.
	/// </summary>
	public static void ParseStructArrayArray_SvProductAllData(Dictionary<string, object> dictionary, string stName, ref SvProductAllData[][] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> listObject = (List<object>)dictionary[stName];
			target = new SvProductAllData[listObject.Count][];
			int count = 0;
			foreach (List<object> item in listObject)
			{
				target[count] = new SvProductAllData[item.Count];
				int count2 = 0;
				foreach (object itemInner in item)
				{
					target[count][count2] = new SvProductAllData();
					Dictionary<string, object> dictionaryChild = (Dictionary<string, object>)itemInner;
					ParseStruct_SvProductAllData_Core(dictionaryChild, ref target[count][count2], ref stringBuilder);
					++count2;
				}
				++count;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	} // ParseStructArrayArray_SvProductAllData

	/// <summary>
	/// Reads the item id and category as ints and param_0 as a string.
	/// </summary>
	private static void ParseStruct_SvUnlockData_Core(Dictionary<string, object> dictionary, ref SvUnlockData target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "item_id", ref target.item_id, ref stringBuilder);
		ParseInt(dictionary, "item_category", ref target.item_category, ref stringBuilder);
		ParseString(dictionary, "param_0", ref target.param_0, ref stringBuilder);
	} // ParseStruct_SvUnlockData_Core

	/// <summary>
	/// Single-object form. A missing key appends "convert error" plus the key and leaves target
	/// alone.
	/// </summary>
	public static void ParseStruct_SvUnlockData(Dictionary<string, object> dictionary, string stName, ref SvUnlockData target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			target = new SvUnlockData();
			Dictionary<string, object> dictionaryChild = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvUnlockData_Core(dictionaryChild, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	} // ParseStruct_SvUnlockData

	/// <summary>
	/// List form for "unlocks". Element i of the list fills target[i].
	/// </summary>
	public static void ParseStructArray_SvUnlockData(Dictionary<string, object> dictionary, string stName, ref SvUnlockData[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> listObject = (List<object>)dictionary[stName];
			target = new SvUnlockData[listObject.Count];
			int count = 0;
			foreach (object item in listObject)
			{
				target[count] = new SvUnlockData();
				Dictionary<string, object> dictionaryChild = (Dictionary<string, object>)item;
				ParseStruct_SvUnlockData_Core(dictionaryChild, ref target[count], ref stringBuilder);
				++count;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	} // ParseStructArray_SvUnlockData

	/// <summary>
	/// Jagged form for nested lists of unlock objects.
	/// </summary>
	public static void ParseStructArrayArray_SvUnlockData(Dictionary<string, object> dictionary, string stName, ref SvUnlockData[][] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> listObject = (List<object>)dictionary[stName];
			target = new SvUnlockData[listObject.Count][];
			int count = 0;
			foreach (List<object> item in listObject)
			{
				target[count] = new SvUnlockData[item.Count];
				int count2 = 0;
				foreach (object itemInner in item)
				{
					target[count][count2] = new SvUnlockData();
					Dictionary<string, object> dictionaryChild = (Dictionary<string, object>)itemInner;
					ParseStruct_SvUnlockData_Core(dictionaryChild, ref target[count][count2], ref stringBuilder);
					++count2;
				}
				++count;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	} // ParseStructArrayArray_SvUnlockData

	/// <summary>
	/// Keeps each limit next to its *_before value: friend_max with friend_max_before and
	/// stamina_max with stamina_max_before, plus level.
	/// </summary>
	private static void ParseStruct_SvLevelupData_Core(Dictionary<string, object> dictionary, ref SvLevelupData target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "level", ref target.level, ref stringBuilder);
		ParseInt(dictionary, "friend_max", ref target.friend_max, ref stringBuilder);
		ParseInt(dictionary, "stamina_max", ref target.stamina_max, ref stringBuilder);
		ParseInt(dictionary, "friend_max_before", ref target.friend_max_before, ref stringBuilder);
		ParseInt(dictionary, "stamina_max_before", ref target.stamina_max_before, ref stringBuilder);
	} // ParseStruct_SvLevelupData_Core

	/// <summary>
	/// Single-object form that replaces target only when stName is present.
	/// </summary>
	public static void ParseStruct_SvLevelupData(Dictionary<string, object> dictionary, string stName, ref SvLevelupData target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			target = new SvLevelupData();
			Dictionary<string, object> dictionaryChild = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvLevelupData_Core(dictionaryChild, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	} // ParseStruct_SvLevelupData

	/// <summary>
	/// List form. It allocates the array from the list count, then fills each slot in list order.
	/// </summary>
	public static void ParseStructArray_SvLevelupData(Dictionary<string, object> dictionary, string stName, ref SvLevelupData[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> listObject = (List<object>)dictionary[stName];
			target = new SvLevelupData[listObject.Count];
			int count = 0;
			foreach (object item in listObject)
			{
				target[count] = new SvLevelupData();
				Dictionary<string, object> dictionaryChild = (Dictionary<string, object>)item;
				ParseStruct_SvLevelupData_Core(dictionaryChild, ref target[count], ref stringBuilder);
				++count;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	} // ParseStructArray_SvLevelupData

	/// <summary>
	/// Jagged form. The row index count and column index count2 advance independently.
	/// </summary>
	public static void ParseStructArrayArray_SvLevelupData(Dictionary<string, object> dictionary, string stName, ref SvLevelupData[][] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> listObject = (List<object>)dictionary[stName];
			target = new SvLevelupData[listObject.Count][];
			int count = 0;
			foreach (List<object> item in listObject)
			{
				target[count] = new SvLevelupData[item.Count];
				int count2 = 0;
				foreach (object itemInner in item)
				{
					target[count][count2] = new SvLevelupData();
					Dictionary<string, object> dictionaryChild = (Dictionary<string, object>)itemInner;
					ParseStruct_SvLevelupData_Core(dictionaryChild, ref target[count][count2], ref stringBuilder);
					++count2;
				}
				++count;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	} // ParseStructArrayArray_SvLevelupData

	/// <summary>
	/// Reads campaign_id, is_guild_cmd, is_display, type and param1 through param5 as ints, start
	/// and end as longs, and text as a string. The fields are filled one key at a time, in this
	/// order.
	/// </summary>
	private static void ParseStruct_SvCampaignData_Core(Dictionary<string, object> dictionary, ref SvCampaignData target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "campaign_id", ref target.campaign_id, ref stringBuilder);
		ParseLong(dictionary, "start", ref target.start, ref stringBuilder);
		ParseLong(dictionary, "end", ref target.end, ref stringBuilder);
		ParseInt(dictionary, "is_guild_cmd", ref target.is_guild_cmd, ref stringBuilder);
		ParseInt(dictionary, "is_display", ref target.is_display, ref stringBuilder);
		ParseString(dictionary, "text", ref target.text, ref stringBuilder);
		ParseInt(dictionary, "type", ref target.type, ref stringBuilder);
		ParseInt(dictionary, "param1", ref target.param1, ref stringBuilder);
		ParseInt(dictionary, "param2", ref target.param2, ref stringBuilder);
		ParseInt(dictionary, "param3", ref target.param3, ref stringBuilder);
		ParseInt(dictionary, "param4", ref target.param4, ref stringBuilder);
		ParseInt(dictionary, "param5", ref target.param5, ref stringBuilder);
	} // ParseStruct_SvCampaignData_Core

	/// <summary>
	/// Single-object form. A fresh SvCampaignData is created before the child dictionary is read.
	/// </summary>
	public static void ParseStruct_SvCampaignData(Dictionary<string, object> dictionary, string stName, ref SvCampaignData target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			target = new SvCampaignData();
			Dictionary<string, object> dictionaryChild = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvCampaignData_Core(dictionaryChild, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	} // ParseStruct_SvCampaignData

	/// <summary>
	/// List form used by the UserData core for the "campaign" key.
	/// </summary>
	public static void ParseStructArray_SvCampaignData(Dictionary<string, object> dictionary, string stName, ref SvCampaignData[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> listObject = (List<object>)dictionary[stName];
			// An empty campaign list produces a zero-length array, so callers can loop over it
			// without a null check in that case.
			target = new SvCampaignData[listObject.Count];
			int count = 0;
			foreach (object item in listObject)
			{
				target[count] = new SvCampaignData();
				Dictionary<string, object> dictionaryChild = (Dictionary<string, object>)item;
				ParseStruct_SvCampaignData_Core(dictionaryChild, ref target[count], ref stringBuilder);
				++count;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	} // ParseStructArray_SvCampaignData

	/// <summary>
	/// Jagged form. Each outer element must itself be a list of campaign objects.
	/// </summary>
	public static void ParseStructArrayArray_SvCampaignData(Dictionary<string, object> dictionary, string stName, ref SvCampaignData[][] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> listObject = (List<object>)dictionary[stName];
			target = new SvCampaignData[listObject.Count][];
			int count = 0;
			foreach (List<object> item in listObject)
			{
				target[count] = new SvCampaignData[item.Count];
				int count2 = 0;
				foreach (object itemInner in item)
				{
					target[count][count2] = new SvCampaignData();
					Dictionary<string, object> dictionaryChild = (Dictionary<string, object>)itemInner;
					ParseStruct_SvCampaignData_Core(dictionaryChild, ref target[count][count2], ref stringBuilder);
					++count2;
				}
				++count;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	} // ParseStructArrayArray_SvCampaignData

	/// <summary>
	/// Reads 27 int flags, one key per field, in the order listed.
	/// </summary>
	private static void ParseStruct_SvGameFunctionData_Core(Dictionary<string, object> dictionary, ref SvGameFunctionData target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "enable_chat", ref target.enable_chat, ref stringBuilder);
		ParseInt(dictionary, "enable_invite", ref target.enable_invite, ref stringBuilder);
		ParseInt(dictionary, "enable_store", ref target.enable_store, ref stringBuilder);
		ParseInt(dictionary, "enable_picture_book", ref target.enable_picture_book, ref stringBuilder);
		ParseInt(dictionary, "enable_pvp", ref target.enable_pvp, ref stringBuilder);
		ParseInt(dictionary, "enable_ranking", ref target.enable_ranking, ref stringBuilder);
		ParseInt(dictionary, "enable_noah", ref target.enable_noah, ref stringBuilder);
		ParseInt(dictionary, "enable_ga", ref target.enable_ga, ref stringBuilder);
		ParseInt(dictionary, "enable_ga_replay", ref target.enable_ga_replay, ref stringBuilder);
		ParseInt(dictionary, "enable_guild", ref target.enable_guild, ref stringBuilder);
		ParseInt(dictionary, "enable_send_cheat_data_ga", ref target.enable_send_cheat_data_ga, ref stringBuilder);
		ParseInt(dictionary, "enable_send_cheat_data_pvp", ref target.enable_send_cheat_data_pvp, ref stringBuilder);
		ParseInt(dictionary, "enable_send_cheat_data_quest", ref target.enable_send_cheat_data_quest, ref stringBuilder);
		ParseInt(dictionary, "enable_use_post", ref target.enable_use_post, ref stringBuilder);
		ParseInt(dictionary, "enable_league_pvp", ref target.enable_league_pvp, ref stringBuilder);
		ParseInt(dictionary, "enable_league_ga", ref target.enable_league_ga, ref stringBuilder);
		ParseInt(dictionary, "enable_pvp_replay", ref target.enable_pvp_replay, ref stringBuilder);
		ParseInt(dictionary, "enable_gvg_replay", ref target.enable_gvg_replay, ref stringBuilder);
		ParseInt(dictionary, "enable_league_replay_log", ref target.enable_league_replay_log, ref stringBuilder);
		ParseInt(dictionary, "enable_sort_ranking_bottom", ref target.enable_sort_ranking_bottom, ref stringBuilder);
		ParseInt(dictionary, "enable_chest_event_key", ref target.enable_chest_event_key, ref stringBuilder);
		ParseInt(dictionary, "enable_glory_line", ref target.enable_glory_line, ref stringBuilder);
		ParseInt(dictionary, "enable_blood_line", ref target.enable_blood_line, ref stringBuilder);
		ParseInt(dictionary, "enable_home_new_ui", ref target.enable_home_new_ui, ref stringBuilder);
		ParseInt(dictionary, "enable_map_new_ui", ref target.enable_map_new_ui, ref stringBuilder);
		ParseInt(dictionary, "enable_conquest", ref target.enable_conquest, ref stringBuilder);
		ParseInt(dictionary, "enable_league_conquest", ref target.enable_league_conquest, ref stringBuilder);
	} // ParseStruct_SvGameFunctionData_Core

	/// <summary>
	/// Single-object form for the flag set. It replaces target with a new instance and fills it
	/// through the core, or logs the missing key.
	/// </summary>
	public static void ParseStruct_SvGameFunctionData(Dictionary<string, object> dictionary, string stName, ref SvGameFunctionData target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			// Creating the instance first means that, on a present key, all 27 flags come from
			// this response rather than from a previous value of target.
			target = new SvGameFunctionData();
			Dictionary<string, object> dictionaryChild = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvGameFunctionData_Core(dictionaryChild, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	} // ParseStruct_SvGameFunctionData
}
