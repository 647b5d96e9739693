/*
 * Turns a decoded server response, held as nested Dictionary<string, object> and List<object>
 * values, into typed records: decks, sortie ships, shop offers, rankings, notices, raids, conquest
 * state, user stats and CP. A private _Core method per record type copies named keys into the
 * target's fields through the shared ParseInt, ParseLong, ParseString and array helpers. Public
 * ParseStruct, ParseStructArray and ParseStructArrayArray wrappers look up one key, create fresh
 * instances and hand each nested dictionary to that _Core. Records can nest: a deck's "deck" key
 * is parsed into sortie ship records by a wrapper in this file. Every public wrapper records a
 * missing key in the shared StringBuilder as "convert error" plus the key and leaves the target as
 * it was.
 */
using System.Collections.Generic;

public partial class ServerResponseParseHelper
{
// SvGameFunctionData[]<br> 
public static void ParseStructArray_SvGameFunctionData(Dictionary<string, object> dictionary, string stName, ref SvGameFunctionData[] target, ref System.Text.StringBuilder stringBuilder)
{
	// Only the presence of the key is checked. A key that is present but holds something other
	// than a List<object> makes the cast below throw InvalidCastException instead of being logged.
	if (dictionary.ContainsKey(stName))
	{
		List<object> list = (List<object>)dictionary[stName];
		
		// The array is sized from the list before any element is read. Because target is a ref
		// parameter, the caller already holds this new array, so if a later element fails its
		// cast, the slots after it keep their default value. Example: a list of three objects
		// gives a length-3 array filled at indexes 0, 1 and 2 in list order.
		target = new SvGameFunctionData[list.Count];
		int i = 0;
		foreach (object obj in list)
		{
			// A fresh instance is stored in the slot before parsing, and the slot is then passed
			// by ref. The _Core method therefore writes into the element the array holds, whether
			// the element type is a class or a struct.
			target[i] = new SvGameFunctionData();
			// Each list element must be a nested Dictionary<string, object>; any other element
			// type throws here.
			Dictionary<string, object> d = (Dictionary<string, object>)obj;
			ParseStruct_SvGameFunctionData_Core(d, ref target[i], ref stringBuilder);
			++i;
		}
	}
	else {
		// On a missing key target is not touched and keeps whatever the caller passed in. The
		// error is only recorded and nothing is thrown, so a _Core method that called this moves
		// on to its next key.
		stringBuilder.AppendLine("convert error " + stName);
	}
}

// SvGameFunctionData[][]<br> 
public static void ParseStructArrayArray_SvGameFunctionData(Dictionary<string, object> dictionary, string stName, ref SvGameFunctionData[][] target, ref System.Text.StringBuilder stringBuilder)
{
	// Expects a list of lists. The outer List<object> gives the first dimension and each inner
	// list gives one row.
	if (dictionary.ContainsKey(stName))
	{
		List<object> list = (List<object>)dictionary[stName];
		
		// Only the outer dimension is allocated here; each row is allocated inside the loop to its
		// own list's length, so rows can differ in size. Example: [[a, b], [c]] gives
		// target.Length 2, target[0].Length 2 and target[1].Length 1.
		target = new SvGameFunctionData[list.Count][];
		int i = 0;
		// The foreach casts each outer element to List<object>, so an outer element that is not a
		// list throws InvalidCastException.
		foreach (List<object> list1 in list)
		{
			target[i] = new SvGameFunctionData[list1.Count];
			// k restarts at 0 for every row, while i names the row and advances only after that
			// row's inner loop ends.
			int k = 0;
			foreach (object obj in list1)
			{
				target[i][k] = new SvGameFunctionData();
				Dictionary<string, object> d = (Dictionary<string, object>)obj;
				ParseStruct_SvGameFunctionData_Core(d, ref target[i][k], ref stringBuilder);
				++k;
			}
			++i;
		}
	}
	else {
		// As in the one-level form, a missing key leaves target as passed and only appends a line
		// to stringBuilder.
		stringBuilder.AppendLine("convert error " + stName);
	}
}

// private generated method
private static void ParseStruct_SvDeckData_Core(Dictionary<string, object> dictionary, ref SvDeckData target, ref System.Text.StringBuilder stringBuilder)
{
	// Reads two ints, a string and a nested array of ship records from one deck's dictionary, in
	// that order.
	ParseInt(dictionary,"type",ref target.type, ref stringBuilder);
	ParseInt(dictionary,"index",ref target.index, ref stringBuilder);
	ParseString(dictionary,"name",ref target.name, ref stringBuilder);
	// The "deck" key holds a list of ship dictionaries, parsed by
	// ParseStructArray_SvSortieShipData below. If the key is absent, target.deck keeps its prior
	// value and "convert error deck" is logged.
	ParseStructArray_SvSortieShipData(dictionary,"deck",ref target.deck, ref stringBuilder);
}

// SvDeckData<br> 
public static void ParseStruct_SvDeckData(Dictionary<string, object> dictionary, string stName, ref SvDeckData target, ref System.Text.StringBuilder stringBuilder)
{
	// Unlike the array wrappers, this single-record wrapper casts the value straight to a
	// dictionary, so the key must hold one object, not a list.
	if (dictionary.ContainsKey(stName))
	{
		// A new instance replaces target before its fields are filled, so earlier contents of
		// target are not reused.
		target = new SvDeckData();
		Dictionary<string, object> d = (Dictionary<string, object>)dictionary[stName];
		ParseStruct_SvDeckData_Core(d, ref target, ref stringBuilder);
	}
	else {
		stringBuilder.AppendLine("convert error " + stName);
	}
}

/// <summary>
/// Each list element becomes one deck, and parsing each deck also builds that deck's own ship array
/// through ParseStruct_SvDeckData_Core.
/// </summary>
public static void ParseStructArray_SvDeckData(Dictionary<string, object> dictionary, string stName, ref SvDeckData[] target, ref System.Text.StringBuilder stringBuilder)
{
	if (dictionary.ContainsKey(stName))
	{
		List<object> list = (List<object>)dictionary[stName];
		
		// An empty list yields a zero-length array and no log line. A missing key is different:
		// target is left as passed and an error is logged.
		target = new SvDeckData[list.Count];
		int i = 0;
		foreach (object obj in list)
		{
			target[i] = new SvDeckData();
			Dictionary<string, object> d = (Dictionary<string, object>)obj;
			ParseStruct_SvDeckData_Core(d, ref target[i], ref stringBuilder);
			++i;
		}
	}
	else {
		stringBuilder.AppendLine("convert error " + stName);
	}
}

/// <summary>
/// Two-level form for deck records. Every deck in every row also parses its own nested "deck" ship
/// list.
/// </summary>
public static void ParseStructArrayArray_SvDeckData(Dictionary<string, object> dictionary, string stName, ref SvDeckData[][] target, ref System.Text.StringBuilder stringBuilder)
{
	if (dictionary.ContainsKey(stName))
	{
		List<object> list = (List<object>)dictionary[stName];
		
		target = new SvDeckData[list.Count][];
		int i = 0;
		// Rows are filled in list order, so target[i][k] comes from element k of outer element i.
		foreach (List<object> list1 in list)
		{
			target[i] = new SvDeckData[list1.Count];
			int k = 0;
			foreach (object obj in list1)
			{
				target[i][k] = new SvDeckData();
				Dictionary<string, object> d = (Dictionary<string, object>)obj;
				ParseStruct_SvDeckData_Core(d, ref target[i][k], ref stringBuilder);
				++k;
			}
			++i;
		}
	}
	else {
		stringBuilder.AppendLine("convert error " + stName);
	}
}

// private generated method
private static void ParseStruct_SvSortieShipData_Core(Dictionary<string, object> dictionary, ref SvSortieShipData target, ref System.Text.StringBuilder stringBuilder)
{
	// Ship and hero ids go through ParseLong and sortie_index through ParseInt. Ref parameters
	// require each field to have exactly the helper's type, so changing a field's width means
	// changing the helper called here.
	ParseLong(dictionary,"ship_id",ref target.ship_id, ref stringBuilder);
	ParseInt(dictionary,"sortie_index",ref target.sortie_index, ref stringBuilder);
	ParseLong(dictionary,"hero_id",ref target.hero_id, ref stringBuilder);
}

// SvSortieShipData
public static void ParseStruct_SvSortieShipData(Dictionary<string, object> dictionary, string stName, ref SvSortieShipData target, ref System.Text.StringBuilder stringBuilder)
{
	// A present key whose value is not a dictionary throws on the cast below rather than being
	// logged.
	if (dictionary.ContainsKey(stName))
	{
		target = new SvSortieShipData();
		Dictionary<string, object> d = (Dictionary<string, object>)dictionary[stName];
		ParseStruct_SvSortieShipData_Core(d, ref target, ref stringBuilder);
	}
	else {
		stringBuilder.AppendLine("convert error " + stName);
	}
}

// SvSortieShipData[]
public static void ParseStructArray_SvSortieShipData(Dictionary<string, object> dictionary, string stName, ref SvSortieShipData[] target, ref System.Text.StringBuilder stringBuilder)
{
	// SvDeckData_Core calls this for each deck's "deck" key. In that call stName is "deck" and the
	// dictionary is the deck's own.
	if (dictionary.ContainsKey(stName))
	{
		List<object> list = (List<object>)dictionary[stName];
		
		// Zero ships in the response gives a zero-length array, not a missing-key error.
		target = new SvSortieShipData[list.Count];
		int i = 0;
		foreach (object obj in list)
		{
			// The new instance is stored first so the ref slot passed to the _Core method refers
			// to the element in the array.
			target[i] = new SvSortieShipData();
			Dictionary<string, object> d = (Dictionary<string, object>)obj;
			ParseStruct_SvSortieShipData_Core(d, ref target[i], ref stringBuilder);
			++i;
		}
	}
	else {
		stringBuilder.AppendLine("convert error " + stName);
	}
}

// SvSortieShipData[][]
public static void ParseStructArrayArray_SvSortieShipData(Dictionary<string, object> dictionary, string stName, ref SvSortieShipData[][] target, ref System.Text.StringBuilder stringBuilder)
{
	// A list of lists of ship dictionaries; each inner list becomes one row sized to its own
	// count.
	if (dictionary.ContainsKey(stName))
	{
		List<object> list = (List<object>)dictionary[stName];
		
		target = new SvSortieShipData[list.Count][];
		int i = 0;
		foreach (List<object> list1 in list)
		{
			target[i] = new SvSortieShipData[list1.Count];
			int k = 0;
			foreach (object obj in list1)
			{
				target[i][k] = new SvSortieShipData();
				Dictionary<string, object> d = (Dictionary<string, object>)obj;
				ParseStruct_SvSortieShipData_Core(d, ref target[i][k], ref stringBuilder);
				++k;
			}
			++i;
		}
	}
	else {
		stringBuilder.AppendLine("convert error " + stName);
	}
}

// private generated method
private static void ParseStruct_SvUserCpShopOfferItem_Core(Dictionary<string, object> dictionary, ref SvUserCpShopOfferItem target, ref System.Text.StringBuilder stringBuilder)
{
	// Reads eleven keys of a shop offer. uniq_id and expire_time go through ParseLong, the ids,
	// confirmed and place_id through ParseInt, and the product id, image names and texts through
	// ParseString.
	ParseLong(dictionary,"uniq_id",ref target.uniq_id, ref stringBuilder);
	ParseInt(dictionary,"offer_item_id",ref target.offer_item_id, ref stringBuilder);
	ParseInt(dictionary,"offer_id",ref target.offer_id, ref stringBuilder);
	ParseString(dictionary,"product_id",ref target.product_id, ref stringBuilder);
	ParseString(dictionary,"img_name",ref target.img_name, ref stringBuilder);
	ParseString(dictionary,"shop_img_name",ref target.shop_img_name, ref stringBuilder);
	ParseLong(dictionary,"expire_time",ref target.expire_time, ref stringBuilder);
	ParseString(dictionary,"message",ref target.message, ref stringBuilder);
	ParseString(dictionary,"btn_msg",ref target.btn_msg, ref stringBuilder);
	ParseInt(dictionary,"confirmed",ref target.confirmed, ref stringBuilder);
	ParseInt(dictionary,"place_id",ref target.place_id, ref stringBuilder);
}

// SvUserCpShopOfferItem
public static void ParseStruct_SvUserCpShopOfferItem(Dictionary<string, object> dictionary, string stName, ref SvUserCpShopOfferItem target, ref System.Text.StringBuilder stringBuilder)
{
	// Presence alone decides the branch; the cast below still requires the value to be a
	// dictionary.
	if (dictionary.ContainsKey(stName))
	{
		target = new SvUserCpShopOfferItem();
		Dictionary<string, object> d = (Dictionary<string, object>)dictionary[stName];
		ParseStruct_SvUserCpShopOfferItem_Core(d, ref target, ref stringBuilder);
	}
	else {
		stringBuilder.AppendLine("convert error " + stName);
	}
}

// SvUserCpShopOfferItem[]
public static void ParseStructArray_SvUserCpShopOfferItem(Dictionary<string, object> dictionary, string stName, ref SvUserCpShopOfferItem[] target, ref System.Text.StringBuilder stringBuilder)
{
	if (dictionary.ContainsKey(stName))
	{
		List<object> list = (List<object>)dictionary[stName];
		
		// Array length equals the response list's count, and index i advances once per element, so
		// offers keep response order.
		target = new SvUserCpShopOfferItem[list.Count];
		int i = 0;
		foreach (object obj in list)
		{
			target[i] = new SvUserCpShopOfferItem();
			Dictionary<string, object> d = (Dictionary<string, object>)obj;
			ParseStruct_SvUserCpShopOfferItem_Core(d, ref target[i], ref stringBuilder);
			++i;
		}
	}
	else {
		stringBuilder.AppendLine("convert error " + stName);
	}
}

// SvUserCpShopOfferItem[][]
public static void ParseStructArrayArray_SvUserCpShopOfferItem(Dictionary<string, object> dictionary, string stName, ref SvUserCpShopOfferItem[][] target, ref System.Text.StringBuilder stringBuilder)
{
	if (dictionary.ContainsKey(stName))
	{
		List<object> list = (List<object>)dictionary[stName];
		
		// Only the outer array is created here; each row is created inside the loop from its own
		// inner list's count.
		target = new SvUserCpShopOfferItem[list.Count][];
		int i = 0;
		foreach (List<object> list1 in list)
		{
			target[i] = new SvUserCpShopOfferItem[list1.Count];
			int k = 0;
			foreach (object obj in list1)
			{
				target[i][k] = new SvUserCpShopOfferItem();
				Dictionary<string, object> d = (Dictionary<string, object>)obj;
				ParseStruct_SvUserCpShopOfferItem_Core(d, ref target[i][k], ref stringBuilder);
				++k;
			}
			++i;
		}
	}
	else {
		stringBuilder.AppendLine("convert error " + stName);
	}
}

// private generated method
private static void ParseStruct_SvUserCurrentRanking_Core(Dictionary<string, object> dictionary, ref SvUserCurrentRanking target, ref System.Text.StringBuilder stringBuilder)
{
	// Three scalar ints plus "points", which ParseIntArray reads into an int array rather than a
	// record array.
	ParseInt(dictionary,"id",ref target.id, ref stringBuilder);
	ParseInt(dictionary,"rank",ref target.rank, ref stringBuilder);
	ParseInt(dictionary,"point",ref target.point, ref stringBuilder);
	ParseIntArray(dictionary,"points",ref target.points, ref stringBuilder);
}

// SvUserCurrentRanking
public static void ParseStruct_SvUserCurrentRanking(Dictionary<string, object> dictionary, string stName, ref SvUserCurrentRanking target, ref System.Text.StringBuilder stringBuilder)
{
	// A missing key logs "convert error" plus stName and leaves target as the caller passed it.
	if (dictionary.ContainsKey(stName))
	{
		target = new SvUserCurrentRanking();
		Dictionary<string, object> d = (Dictionary<string, object>)dictionary[stName];
		ParseStruct_SvUserCurrentRanking_Core(d, ref target, ref stringBuilder);
	}
	else {
		stringBuilder.AppendLine("convert error " + stName);
	}
}

/// <summary>
/// One ranking per list element, each parsed by ParseStruct_SvUserCurrentRanking_Core, including
/// its own "points" array.
/// </summary>
public static void ParseStructArray_SvUserCurrentRanking(Dictionary<string, object> dictionary, string stName, ref SvUserCurrentRanking[] target, ref System.Text.StringBuilder stringBuilder)
{
	if (dictionary.ContainsKey(stName))
	{
		List<object> list = (List<object>)dictionary[stName];
		
		target = new SvUserCurrentRanking[list.Count];
		int i = 0;
		foreach (object obj in list)
		{
			target[i] = new SvUserCurrentRanking();
			Dictionary<string, object> d = (Dictionary<string, object>)obj;
			ParseStruct_SvUserCurrentRanking_Core(d, ref target[i], ref stringBuilder);
			++i;
		}
	}
	else {
		stringBuilder.AppendLine("convert error " + stName);
	}
}

// SvUserCurrentRanking[][]
public static void ParseStructArrayArray_SvUserCurrentRanking(Dictionary<string, object> dictionary, string stName, ref SvUserCurrentRanking[][] target, ref System.Text.StringBuilder stringBuilder)
{
	// A jagged result: rows can hold different numbers of rankings, one row per inner list.
	if (dictionary.ContainsKey(stName))
	{
		List<object> list = (List<object>)dictionary[stName];
		
		target = new SvUserCurrentRanking[list.Count][];
		int i = 0;
		foreach (List<object> list1 in list)
		{
			target[i] = new SvUserCurrentRanking[list1.Count];
			int k = 0;
			foreach (object obj in list1)
			{
				target[i][k] = new SvUserCurrentRanking();
				Dictionary<string, object> d = (Dictionary<string, object>)obj;
				ParseStruct_SvUserCurrentRanking_Core(d, ref target[i][k], ref stringBuilder);
				++k;
			}
			++i;
		}
	}
	else {
		stringBuilder.AppendLine("convert error " + stName);
	}
}

// private generated method
private static void ParseStruct_SvUserInfo_Core(Dictionary<string, object> dictionary, ref SvUserInfo target, ref System.Text.StringBuilder stringBuilder)
{
	// Five keys: four ints and the url string.
	ParseInt(dictionary,"info_id",ref target.info_id, ref stringBuilder);
	ParseInt(dictionary,"repeat",ref target.repeat, ref stringBuilder);
	ParseString(dictionary,"url",ref target.url, ref stringBuilder);
	ParseInt(dictionary,"place_id",ref target.place_id, ref stringBuilder);
	ParseInt(dictionary,"priority",ref target.priority, ref stringBuilder);
}

// SvUserInfo
public static void ParseStruct_SvUserInfo(Dictionary<string, object> dictionary, string stName, ref SvUserInfo target, ref System.Text.StringBuilder stringBuilder)
{
	// The value under stName must be a single dictionary; a list there throws on the cast.
	if (dictionary.ContainsKey(stName))
	{
		target = new SvUserInfo();
		Dictionary<string, object> d = (Dictionary<string, object>)dictionary[stName];
		ParseStruct_SvUserInfo_Core(d, ref target, ref stringBuilder);
	}
	else {
		stringBuilder.AppendLine("convert error " + stName);
	}
}

// SvUserInfo[]
public static void ParseStructArray_SvUserInfo(Dictionary<string, object> dictionary, string stName, ref SvUserInfo[] target, ref System.Text.StringBuilder stringBuilder)
{
	// An empty list gives a zero-length array; elements that are not dictionaries throw on the
	// cast inside the loop.
	if (dictionary.ContainsKey(stName))
	{
		List<object> list = (List<object>)dictionary[stName];
		
		target = new SvUserInfo[list.Count];
		int i = 0;
		foreach (object obj in list)
		{
			target[i] = new SvUserInfo();
			Dictionary<string, object> d = (Dictionary<string, object>)obj;
			ParseStruct_SvUserInfo_Core(d, ref target[i], ref stringBuilder);
			++i;
		}
	}
	else {
		stringBuilder.AppendLine("convert error " + stName);
	}
}

// SvUserInfo[][]
public static void ParseStructArrayArray_SvUserInfo(Dictionary<string, object> dictionary, string stName, ref SvUserInfo[][] target, ref System.Text.StringBuilder stringBuilder)
{
	// target is replaced with the new outer array before any row is parsed, so a failure partway
	// through leaves the caller holding a partly filled array.
	if (dictionary.ContainsKey(stName))
	{
		List<object> list = (List<object>)dictionary[stName];
		
		target = new SvUserInfo[list.Count][];
		int i = 0;
		foreach (List<object> list1 in list)
		{
			target[i] = new SvUserInfo[list1.Count];
			int k = 0;
			foreach (object obj in list1)
			{
				target[i][k] = new SvUserInfo();
				Dictionary<string, object> d = (Dictionary<string, object>)obj;
				ParseStruct_SvUserInfo_Core(d, ref target[i][k], ref stringBuilder);
				++k;
			}
			++i;
		}
	}
	else {
		stringBuilder.AppendLine("convert error " + stName);
	}
}

// private generated method
private static void ParseStruct_SvUserRaid_Core(Dictionary<string, object> dictionary, ref SvUserRaid target, ref System.Text.StringBuilder stringBuilder)
{
	// open_tm and close_tm are read as longs. area and the two boss lists are nested record
	// arrays, parsed before the two selection ints.
	ParseLong(dictionary,"open_tm",ref target.open_tm, ref stringBuilder);
	ParseLong(dictionary,"close_tm",ref target.close_tm, ref stringBuilder);
	ParseStructArray_SvRaidArea(dictionary,"area",ref target.area, ref stringBuilder);
	// enemies and share are separate keys read by the same SvRaidBoss array helper into distinct
	// fields. A missing one only leaves its own field as it was.
	ParseStructArray_SvRaidBoss(dictionary,"enemies",ref target.enemies, ref stringBuilder);
	ParseStructArray_SvRaidBoss(dictionary,"share",ref target.share, ref stringBuilder);
	ParseInt(dictionary,"select_eid",ref target.select_eid, ref stringBuilder);
	ParseInt(dictionary,"select_qid",ref target.select_qid, ref stringBuilder);
}

// SvUserRaid<br> ユーザが参加可能なレイドに付随するレイド参加に関わる情報 
public static void ParseStruct_SvUserRaid(Dictionary<string, object> dictionary, string stName, ref SvUserRaid target, ref System.Text.StringBuilder stringBuilder)
{
	// The nested area and boss arrays are parsed through ParseStruct_SvUserRaid_Core after the new
	// instance is stored.
	if (dictionary.ContainsKey(stName))
	{
		target = new SvUserRaid();
		Dictionary<string, object> d = (Dictionary<string, object>)dictionary[stName];
		ParseStruct_SvUserRaid_Core(d, ref target, ref stringBuilder);
	}
	else {
		stringBuilder.AppendLine("convert error " + stName);
	}
}

// SvUserRaid[]<br> ユーザが参加可能なレイドに付随するレイド参加に関わる情報 
public static void ParseStructArray_SvUserRaid(Dictionary<string, object> dictionary, string stName, ref SvUserRaid[] target, ref System.Text.StringBuilder stringBuilder)
{
	// Each raid element in turn builds its own area, enemies and share arrays, so one list element
	// can add several error lines.
	if (dictionary.ContainsKey(stName))
	{
		List<object> list = (List<object>)dictionary[stName];
		
		target = new SvUserRaid[list.Count];
		int i = 0;
		foreach (object obj in list)
		{
			target[i] = new SvUserRaid();
			Dictionary<string, object> d = (Dictionary<string, object>)obj;
			ParseStruct_SvUserRaid_Core(d, ref target[i], ref stringBuilder);
			++i;
		}
	}
	else {
		stringBuilder.AppendLine("convert error " + stName);
	}
}

// SvUserRaid[][]<br> ユーザが参加可能なレイドに付随するレイド参加に関わる情報 
public static void ParseStructArrayArray_SvUserRaid(Dictionary<string, object> dictionary, string stName, ref SvUserRaid[][] target, ref System.Text.StringBuilder stringBuilder)
{
	// Two-level form; every raid in every row runs the full _Core parse, nested arrays included.
	if (dictionary.ContainsKey(stName))
	{
		List<object> list = (List<object>)dictionary[stName];
		
		target = new SvUserRaid[list.Count][];
		int i = 0;
		foreach (List<object> list1 in list)
		{
			target[i] = new SvUserRaid[list1.Count];
			int k = 0;
			foreach (object obj in list1)
			{
				target[i][k] = new SvUserRaid();
				Dictionary<string, object> d = (Dictionary<string, object>)obj;
				ParseStruct_SvUserRaid_Core(d, ref target[i][k], ref stringBuilder);
				++k;
			}
			++i;
		}
	}
	else {
		stringBuilder.AppendLine("convert error " + stName);
	}
}

// private generated method
private static void ParseStruct_SvUserConquest_Core(Dictionary<string, object> dictionary, ref SvUserConquest target, ref System.Text.StringBuilder stringBuilder)
{
	// Ten keys: all ints except block_name, which is a string.
	ParseInt(dictionary,"term_id",ref target.term_id, ref stringBuilder);
	ParseInt(dictionary,"league_id",ref target.league_id, ref stringBuilder);
	ParseString(dictionary,"block_name",ref target.block_name, ref stringBuilder);
	ParseInt(dictionary,"rank",ref target.rank, ref stringBuilder);
	ParseInt(dictionary,"point",ref target.point, ref stringBuilder);
	ParseInt(dictionary,"rankup_point",ref target.rankup_point, ref stringBuilder);
	ParseInt(dictionary,"rank_status",ref target.rank_status, ref stringBuilder);
	ParseInt(dictionary,"check_result",ref target.check_result, ref stringBuilder);
	ParseInt(dictionary,"open_state",ref target.open_state, ref stringBuilder);
	ParseInt(dictionary,"defense_set_term_id",ref target.defense_set_term_id, ref stringBuilder);
}

// SvUserConquest
public static void ParseStruct_SvUserConquest(Dictionary<string, object> dictionary, string stName, ref SvUserConquest target, ref System.Text.StringBuilder stringBuilder)
{
	// A missing key leaves target unchanged; a present key discards target's previous value for a
	// new instance.
	if (dictionary.ContainsKey(stName))
	{
		target = new SvUserConquest();
		Dictionary<string, object> d = (Dictionary<string, object>)dictionary[stName];
		ParseStruct_SvUserConquest_Core(d, ref target, ref stringBuilder);
	}
	else {
		stringBuilder.AppendLine("convert error " + stName);
	}
}

/// <summary>
/// Element order in the list is kept in the array, because i counts up once per foreach step.
/// </summary>
public static void ParseStructArray_SvUserConquest(Dictionary<string, object> dictionary, string stName, ref SvUserConquest[] target, ref System.Text.StringBuilder stringBuilder)
{
	if (dictionary.ContainsKey(stName))
	{
		List<object> list = (List<object>)dictionary[stName];
		
		target = new SvUserConquest[list.Count];
		int i = 0;
		foreach (object obj in list)
		{
			target[i] = new SvUserConquest();
			Dictionary<string, object> d = (Dictionary<string, object>)obj;
			ParseStruct_SvUserConquest_Core(d, ref target[i], ref stringBuilder);
			++i;
		}
	}
	else {
		stringBuilder.AppendLine("convert error " + stName);
	}
}

// SvUserConquest[][]
public static void ParseStructArrayArray_SvUserConquest(Dictionary<string, object> dictionary, string stName, ref SvUserConquest[][] target, ref System.Text.StringBuilder stringBuilder)
{
	// Each inner list becomes one row of conquest records; k restarts at 0 for each row.
	if (dictionary.ContainsKey(stName))
	{
		List<object> list = (List<object>)dictionary[stName];
		
		target = new SvUserConquest[list.Count][];
		int i = 0;
		foreach (List<object> list1 in list)
		{
			target[i] = new SvUserConquest[list1.Count];
			int k = 0;
			foreach (object obj in list1)
			{
				target[i][k] = new SvUserConquest();
				Dictionary<string, object> d = (Dictionary<string, object>)obj;
				ParseStruct_SvUserConquest_Core(d, ref target[i][k], ref stringBuilder);
				++k;
			}
			++i;
		}
	}
	else {
		stringBuilder.AppendLine("convert error " + stName);
	}
}

// private generated method
private static void ParseStruct_SvUserParam_Core(Dictionary<string, object> dictionary, ref SvUserParam target, ref System.Text.StringBuilder stringBuilder)
{
	// The largest record here: a name string, then ints for currencies, caps and levels, with the
	// three _max_time values read as longs.
	ParseString(dictionary,"name",ref target.name, ref stringBuilder);
	ParseInt(dictionary,"gold",ref target.gold, ref stringBuilder);
	ParseInt(dictionary,"level",ref target.level, ref stringBuilder);
	ParseInt(dictionary,"exp",ref target.exp, ref stringBuilder);
	ParseInt(dictionary,"food",ref target.food, ref stringBuilder);
	ParseInt(dictionary,"deco_point",ref target.deco_point, ref stringBuilder);
	ParseInt(dictionary,"peridot_point",ref target.peridot_point, ref stringBuilder);
	ParseInt(dictionary,"conquest_reward_point",ref target.conquest_reward_point, ref stringBuilder);
	ParseInt(dictionary,"conquest_material_point",ref target.conquest_material_point, ref stringBuilder);
	ParseInt(dictionary,"free_gacha_point",ref target.free_gacha_point, ref stringBuilder);
	ParseInt(dictionary,"travel_point",ref target.travel_point, ref stringBuilder);
	ParseInt(dictionary,"stamina",ref target.stamina, ref stringBuilder);
	ParseInt(dictionary,"stamina_max",ref target.stamina_max, ref stringBuilder);
	// stamina, pvp_cost and ga_cost each come as four keys: the value, its _max, a _max_time read
	// as long and a _recovery_sec read as int.
	ParseLong(dictionary,"stamina_max_time",ref target.stamina_max_time, ref stringBuilder);
	ParseInt(dictionary,"stamina_recovery_sec",ref target.stamina_recovery_sec, ref stringBuilder);
	ParseInt(dictionary,"pvp_cost",ref target.pvp_cost, ref stringBuilder);
	ParseInt(dictionary,"pvp_cost_max",ref target.pvp_cost_max, ref stringBuilder);
	ParseLong(dictionary,"pvp_cost_max_time",ref target.pvp_cost_max_time, ref stringBuilder);
	ParseInt(dictionary,"pvp_cost_recovery_sec",ref target.pvp_cost_recovery_sec, ref stringBuilder);
	ParseInt(dictionary,"ga_cost",ref target.ga_cost, ref stringBuilder);
	ParseInt(dictionary,"ga_cost_max",ref target.ga_cost_max, ref stringBuilder);
	ParseLong(dictionary,"ga_cost_max_time",ref target.ga_cost_max_time, ref stringBuilder);
	ParseInt(dictionary,"ga_cost_recovery_sec",ref target.ga_cost_recovery_sec, ref stringBuilder);
	ParseInt(dictionary,"food_max",ref target.food_max, ref stringBuilder);
	ParseInt(dictionary,"gold_max",ref target.gold_max, ref stringBuilder);
	ParseInt(dictionary,"hero_max",ref target.hero_max, ref stringBuilder);
	ParseInt(dictionary,"rest_max",ref target.rest_max, ref stringBuilder);
	ParseInt(dictionary,"crew_max",ref target.crew_max, ref stringBuilder);
	ParseInt(dictionary,"vip_point",ref target.vip_point, ref stringBuilder);
	ParseInt(dictionary,"vip_point_total",ref target.vip_point_total, ref stringBuilder);
	ParseInt(dictionary,"vip_level",ref target.vip_level, ref stringBuilder);
	ParseInt(dictionary,"guild_chain_stamina",ref target.guild_chain_stamina, ref stringBuilder);
	ParseInt(dictionary,"dockyard_point",ref target.dockyard_point, ref stringBuilder);
	ParseInt(dictionary,"deck_max",ref target.deck_max, ref stringBuilder);
	ParseInt(dictionary,"conquest_cost",ref target.conquest_cost, ref stringBuilder);
	ParseInt(dictionary,"conquest_cost_max",ref target.conquest_cost_max, ref stringBuilder);
}

// SvUserParam
public static void ParseStruct_SvUserParam(Dictionary<string, object> dictionary, string stName, ref SvUserParam target, ref System.Text.StringBuilder stringBuilder)
{
	// The single-record wrapper replaces target with a new instance, then fills all the keys read
	// by ParseStruct_SvUserParam_Core from the nested dictionary.
	if (dictionary.ContainsKey(stName))
	{
		target = new SvUserParam();
		Dictionary<string, object> d = (Dictionary<string, object>)dictionary[stName];
		ParseStruct_SvUserParam_Core(d, ref target, ref stringBuilder);
	}
	else {
		stringBuilder.AppendLine("convert error " + stName);
	}
}

// SvUserParam[]
public static void ParseStructArray_SvUserParam(Dictionary<string, object> dictionary, string stName, ref SvUserParam[] target, ref System.Text.StringBuilder stringBuilder)
{
	// Each element runs the whole user parameter parse; an empty list yields a zero-length array
	// without any log line.
	if (dictionary.ContainsKey(stName))
	{
		List<object> list = (List<object>)dictionary[stName];
		
		target = new SvUserParam[list.Count];
		int i = 0;
		foreach (object obj in list)
		{
			target[i] = new SvUserParam();
			Dictionary<string, object> d = (Dictionary<string, object>)obj;
			ParseStruct_SvUserParam_Core(d, ref target[i], ref stringBuilder);
			++i;
		}
	}
	else {
		stringBuilder.AppendLine("convert error " + stName);
	}
}

// SvUserParam[][]
public static void ParseStructArrayArray_SvUserParam(Dictionary<string, object> dictionary, string stName, ref SvUserParam[][] target, ref System.Text.StringBuilder stringBuilder)
{
	// Rows are allocated one by one inside the loop, so inner lengths follow each inner list's
	// count.
	if (dictionary.ContainsKey(stName))
	{
		List<object> list = (List<object>)dictionary[stName];
		
		target = new SvUserParam[list.Count][];
		int i = 0;
		foreach (List<object> list1 in list)
		{
			target[i] = new SvUserParam[list1.Count];
			int k = 0;
			foreach (object obj in list1)
			{
				target[i][k] = new SvUserParam();
				Dictionary<string, object> d = (Dictionary<string, object>)obj;
				ParseStruct_SvUserParam_Core(d, ref target[i][k], ref stringBuilder);
				++k;
			}
			++i;
		}
	}
	else {
		stringBuilder.AppendLine("convert error " + stName);
	}
}

// private generated method
private static void ParseStruct_SvUserCP_Core(Dictionary<string, object> dictionary, ref SvUserCP target, ref System.Text.StringBuilder stringBuilder)
{
	// Three int keys. cp_total is read from its own key and is not computed from cp_free and
	// cp_buy here.
	ParseInt(dictionary,"cp_free",ref target.cp_free, ref stringBuilder);
	ParseInt(dictionary,"cp_buy",ref target.cp_buy, ref stringBuilder);
	ParseInt(dictionary,"cp_total",ref target.cp_total, ref stringBuilder);
}

// SvUserCP
public static void ParseStruct_SvUserCP(Dictionary<string, object> dictionary, string stName, ref SvUserCP target, ref System.Text.StringBuilder stringBuilder)
{
	// The value under stName must be a single dictionary; its three keys are read by
	// ParseStruct_SvUserCP_Core.
	if (dictionary.ContainsKey(stName))
	{
		target = new SvUserCP();
		Dictionary<string, object> d = (Dictionary<string, object>)dictionary[stName];
		ParseStruct_SvUserCP_Core(d, ref target, ref stringBuilder);
	}
	else {
		stringBuilder.AppendLine("convert error " + stName);
	}
}

// SvUserCP[]
public static void ParseStructArray_SvUserCP(Dictionary<string, object> dictionary, string stName, ref SvUserCP[] target, ref System.Text.StringBuilder stringBuilder)
{
	// One-level array of CP records, built with the same flow as the other array wrappers.
	if (dictionary.ContainsKey(stName))
	{
		List<object> list = (List<object>)dictionary[stName];
		
		// The array length is fixed from list.Count before the loop, and each index gets a new
		// instance before its keys are read.
		target = new SvUserCP[list.Count];
		int i = 0;
		foreach (object obj in list)
		{
			target[i] = new SvUserCP();
			Dictionary<string, object> d = (Dictionary<string, object>)obj;
			ParseStruct_SvUserCP_Core(d, ref target[i], ref stringBuilder);
			++i;
		}
	}
	else {
		stringBuilder.AppendLine("convert error " + stName);
	}
}
}
