/*
 * Fills typed server-response objects from a decoded string-keyed dictionary, with one coroutine
 * per response class. Every ParseClass_ method first calls ParseClass_ServerWebResponse on the
 * same dictionary and target to fill the shared base part. It then reads its own keys in a fixed
 * order through the ParseInt, ParseLong, ParseFloat, ParseString and struct helpers, yielding null
 * after each step so a caller can spread the work over several MoveNext calls. Each call creates
 * one StringBuilder and passes it by ref through all of its helpers, so helpers such as the two
 * below can append a "convert error" line when a key is absent. The file ends with helpers that
 * turn a list of child dictionaries into an array or an id-keyed dictionary of structs.
 */
using System;
using System.Collections.Generic;
using System.Text;

public partial class ServerResponseParseHelper
{
	/// <summary>
	/// Base fields plus five keys, so the enumerator yields six times: MoveNext returns true six
	/// times and false on the seventh call, and target is only complete after that. The GvG
	/// location decks come back as an array of SvGvGMenberDefenseData.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameGvgLocationResponse(System.Collections.Generic.Dictionary<string,System.Object> dictionary, GameGvgLocationResponse target)
	{
	    // One builder per enumerator run; every helper call below receives it by ref, so their
	    // error lines accumulate in call order for this response only.
	    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		// The base part is parsed before any response-specific key, so base fields are already set
		// by the time the first yield hands control back.
		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		// Pauses after each step; if the caller stops calling MoveNext here, target keeps only
		// what has been parsed so far.
		yield return null;

		// Fields are passed with ref, which C# allows only for fields and variables, so
		// location_decks must be a field on the response class and not a property.
		ParseStructArray_SvGvGMenberDefenseData(dictionary, "location_decks", ref target.location_decks, ref stringBuilder );
		yield return null;

		ParseInt(dictionary, "defense_deck_limit", ref target.defense_deck_limit, ref stringBuilder );
		yield return null;

		ParseInt(dictionary, "location_deck_limit", ref target.location_deck_limit, ref stringBuilder );
		yield return null;

		ParseInt(dictionary, "bonus_color", ref target.bonus_color, ref stringBuilder );
		yield return null;

		// bonus_value is read as a float, unlike the int bonus_color before it; both keys are also
		// read by the ready and start battle parsers.
		ParseFloat(dictionary, "bonus_value", ref target.bonus_value, ref stringBuilder );
		yield return null;

	}

	/// <summary>
	/// Fourteen yields: the base part plus thirteen keys. Times come in as longs, and the map,
	/// logs, guild data and help text are all taken from one response.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameGvgMapResponse(System.Collections.Generic.Dictionary<string,System.Object> dictionary, GameGvgMapResponse target)
	{
	    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

		// season_id, term_id and phase_id are three separate int reads in that order; each one
		// resumes on its own MoveNext.
		ParseInt(dictionary, "season_id", ref target.season_id, ref stringBuilder );
		yield return null;

		ParseInt(dictionary, "term_id", ref target.term_id, ref stringBuilder );
		yield return null;

		ParseInt(dictionary, "phase_id", ref target.phase_id, ref stringBuilder );
		yield return null;

		ParseLong(dictionary, "start_time", ref target.start_time, ref stringBuilder );
		yield return null;

		ParseLong(dictionary, "end_time", ref target.end_time, ref stringBuilder );
		yield return null;

		// my_guild and enmy_guild go through the same SvGvGGuild helper and differ only in key and
		// destination field. Lookups use the dictionary's default string comparer, which is
		// case-sensitive and ordinal, so the key must match the server spelling exactly.
		ParseStruct_SvGvGGuild(dictionary, "my_guild", ref target.my_guild, ref stringBuilder );
		yield return null;

		ParseStruct_SvGvGGuild(dictionary, "enmy_guild", ref target.enmy_guild, ref stringBuilder );
		yield return null;

		ParseStruct_SvGvGMap(dictionary, "map_data", ref target.map_data, ref stringBuilder );
		yield return null;

		ParseLong(dictionary, "last_gvg_access", ref target.last_gvg_access, ref stringBuilder );
		yield return null;

		// help_url and recover_time below are both read as strings, while the other time values
		// here are longs.
		ParseString(dictionary, "help_url", ref target.help_url, ref stringBuilder );
		yield return null;

		// map_logs is an array of SvGvgMapUpdate; note the lower-case "g" in this type name
		// compared with the SvGvG types above.
		ParseStructArray_SvGvgMapUpdate(dictionary, "map_logs", ref target.map_logs, ref stringBuilder );
		yield return null;

		ParseString(dictionary, "recover_time", ref target.recover_time, ref stringBuilder );
		yield return null;

		// is_last_term is an int, not a bool, so callers compare it numerically.
		ParseInt(dictionary, "is_last_term", ref target.is_last_term, ref stringBuilder );
		yield return null;

	}

	/// <summary>
	/// Ten yields. It reads the enemy fleet, its position and heading as three floats, name, boss
	/// flag, round, attack id and victory conditions. The start-battle parser below reads the same
	/// leading keys in the same order and then adds more.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameGvgNextBattleResponse(System.Collections.Generic.Dictionary<string,System.Object> dictionary, GameGvgNextBattleResponse target)
	{
	    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

		// enemy_ships is an array of SvShipAllData, the same helper used for league parties and
		// ship skill results later in the file.
		ParseStructArray_SvShipAllData(dictionary, "enemy_ships", ref target.enemy_ships, ref stringBuilder );
		yield return null;

		ParseFloat(dictionary, "enemy_pos_x", ref target.enemy_pos_x, ref stringBuilder );
		yield return null;

		ParseFloat(dictionary, "enemy_pos_y", ref target.enemy_pos_y, ref stringBuilder );
		yield return null;

		ParseFloat(dictionary, "enemy_dir", ref target.enemy_dir, ref stringBuilder );
		yield return null;

		ParseString(dictionary, "enemy_name", ref target.enemy_name, ref stringBuilder );
		yield return null;

		// is_boss is read as an int flag.
		ParseInt(dictionary, "is_boss", ref target.is_boss, ref stringBuilder );
		yield return null;

		ParseInt(dictionary, "round", ref target.round, ref stringBuilder );
		yield return null;

		ParseInt(dictionary, "attack_id", ref target.attack_id, ref stringBuilder );
		yield return null;

		ParseStructArray_SvVictoryCondition(dictionary, "victory_conditions", ref target.victory_conditions, ref stringBuilder );
		yield return null;

	}

	/// <summary>
	/// Sixteen yields, the longest parser in the file. The leading round's ships are a single
	/// SvGuildChainRoundData under first_ships, while the later rounds are an array of the same
	/// type under follow_ships.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameGvgReadyBattleResponse(System.Collections.Generic.Dictionary<string,System.Object> dictionary, GameGvgReadyBattleResponse target)
	{
	    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

		ParseStruct_SvGuildChainRoundData(dictionary, "first_ships", ref target.first_ships, ref stringBuilder );
		yield return null;

		ParseFloat(dictionary, "enemy_pos_x", ref target.enemy_pos_x, ref stringBuilder );
		yield return null;

		ParseFloat(dictionary, "enemy_pos_y", ref target.enemy_pos_y, ref stringBuilder );
		yield return null;

		ParseFloat(dictionary, "enemy_dir", ref target.enemy_dir, ref stringBuilder );
		yield return null;

		ParseInt(dictionary, "round", ref target.round, ref stringBuilder );
		yield return null;

		ParseInt(dictionary, "end_round", ref target.end_round, ref stringBuilder );
		yield return null;

		ParseInt(dictionary, "attack_id", ref target.attack_id, ref stringBuilder );
		yield return null;

		// used_hero_id_list and used_ship_id_list are both long arrays read by ParseLongArray.
		ParseLongArray(dictionary, "used_hero_id_list", ref target.used_hero_id_list, ref stringBuilder );
		yield return null;

		ParseLongArray(dictionary, "used_ship_id_list", ref target.used_ship_id_list, ref stringBuilder );
		yield return null;

		// save_data uses the same SvGvGChainSaveData helper as the start-battle parser.
		ParseStruct_SvGvGChainSaveData(dictionary, "save_data", ref target.save_data, ref stringBuilder );
		yield return null;

		ParseStructArray_SvGuildChainRoundData(dictionary, "follow_ships", ref target.follow_ships, ref stringBuilder );
		yield return null;

		// Stamina and its maximum are two independent ints; nothing here checks that gvg_stamina
		// is at most gvg_stamina_max.
		ParseInt(dictionary, "gvg_stamina", ref target.gvg_stamina, ref stringBuilder );
		yield return null;

		ParseInt(dictionary, "gvg_stamina_max", ref target.gvg_stamina_max, ref stringBuilder );
		yield return null;

		ParseInt(dictionary, "bonus_color", ref target.bonus_color, ref stringBuilder );
		yield return null;

		ParseFloat(dictionary, "bonus_value", ref target.bonus_value, ref stringBuilder );
		yield return null;

	}

	/// <summary>
	/// Three yields: the base part, then update_deck as one SvGvGDefenseDeckData and
	/// update_defenders as an array of SvGvGDefender.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameGvgSetDeckResponse(System.Collections.Generic.Dictionary<string,System.Object> dictionary, GameGvgSetDeckResponse target)
	{
	    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

		ParseStruct_SvGvGDefenseDeckData(dictionary, "update_deck", ref target.update_deck, ref stringBuilder );
		yield return null;

		ParseStructArray_SvGvGDefender(dictionary, "update_defenders", ref target.update_defenders, ref stringBuilder );
		yield return null;

	}

	/// <summary>
	/// Fourteen yields. The first nine keys match the next-battle parser except that end_round sits
	/// between round and attack_id. save_data, bonus_color and bonus_value are then appended, the
	/// same three used in the ready-battle and location parsers.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameGvgStartBattleResponse(System.Collections.Generic.Dictionary<string,System.Object> dictionary, GameGvgStartBattleResponse target)
	{
	    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

		ParseStructArray_SvShipAllData(dictionary, "enemy_ships", ref target.enemy_ships, ref stringBuilder );
		yield return null;

		ParseFloat(dictionary, "enemy_pos_x", ref target.enemy_pos_x, ref stringBuilder );
		yield return null;

		ParseFloat(dictionary, "enemy_pos_y", ref target.enemy_pos_y, ref stringBuilder );
		yield return null;

		ParseFloat(dictionary, "enemy_dir", ref target.enemy_dir, ref stringBuilder );
		yield return null;

		ParseString(dictionary, "enemy_name", ref target.enemy_name, ref stringBuilder );
		yield return null;

		ParseInt(dictionary, "is_boss", ref target.is_boss, ref stringBuilder );
		yield return null;

		ParseInt(dictionary, "round", ref target.round, ref stringBuilder );
		yield return null;

		ParseInt(dictionary, "end_round", ref target.end_round, ref stringBuilder );
		yield return null;

		ParseInt(dictionary, "attack_id", ref target.attack_id, ref stringBuilder );
		yield return null;

		ParseStructArray_SvVictoryCondition(dictionary, "victory_conditions", ref target.victory_conditions, ref stringBuilder );
		yield return null;

		ParseStruct_SvGvGChainSaveData(dictionary, "save_data", ref target.save_data, ref stringBuilder );
		yield return null;

		ParseInt(dictionary, "bonus_color", ref target.bonus_color, ref stringBuilder );
		yield return null;

		ParseFloat(dictionary, "bonus_value", ref target.bonus_value, ref stringBuilder );
		yield return null;

	}

	/// <summary>
	/// Two yields; honorObjs is the only key, read as an array of SvHonorInfo.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameGetHonorListResponse(System.Collections.Generic.Dictionary<string,System.Object> dictionary, GameGetHonorListResponse target)
	{
	    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

		ParseStructArray_SvHonorInfo(dictionary, "honorObjs", ref target.honorObjs, ref stringBuilder );
		yield return null;

	}

	/// <summary>
	/// Only the base part is parsed, so the enumerator yields once and the response carries no
	/// extra fields.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameSetHonorResponse(System.Collections.Generic.Dictionary<string,System.Object> dictionary, GameSetHonorResponse target)
	{
	    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

	}

	/// <summary>
	/// Seven yields. The key order is cp, cp_destination, msg, stat, remaining_days,
	/// buy_again_start_ts, identical to the Google completion parser below, so both responses fill
	/// the same-named fields in the same order.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_AppleCompleteIapPurchaseAppleResponse(System.Collections.Generic.Dictionary<string,System.Object> dictionary, AppleCompleteIapPurchaseAppleResponse target)
	{
	    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

		ParseInt(dictionary, "cp", ref target.cp, ref stringBuilder );
		yield return null;

		ParseInt(dictionary, "cp_destination", ref target.cp_destination, ref stringBuilder );
		yield return null;

		// msg is a string and stat an int; they are read in that order after the two cp values.
		ParseString(dictionary, "msg", ref target.msg, ref stringBuilder );
		yield return null;

		ParseInt(dictionary, "stat", ref target.stat, ref stringBuilder );
		yield return null;

		ParseInt(dictionary, "remaining_days", ref target.remaining_days, ref stringBuilder );
		yield return null;

		// buy_again_start_ts is read as a long, the only non-int and non-string value in this
		// response.
		ParseLong(dictionary, "buy_again_start_ts", ref target.buy_again_start_ts, ref stringBuilder );
		yield return null;

	}

	/// <summary>
	/// Four yields: need_parental_confirm as an int, then item_id and uniq_id as strings. The
	/// Google start parser uses the same three keys in the same order.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_AppleStartIapPurchaseAppleResponse(System.Collections.Generic.Dictionary<string,System.Object> dictionary, AppleStartIapPurchaseAppleResponse target)
	{
	    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

		ParseInt(dictionary, "need_parental_confirm", ref target.need_parental_confirm, ref stringBuilder );
		yield return null;

		ParseString(dictionary, "item_id", ref target.item_id, ref stringBuilder );
		yield return null;

		ParseString(dictionary, "uniq_id", ref target.uniq_id, ref stringBuilder );
		yield return null;

	}

	/// <summary>
	/// Three yields; reads only remaining_days and buy_again_start_ts, the last two keys of the
	/// completion parsers above.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_DbgDbgCpShopExecResponse(System.Collections.Generic.Dictionary<string,System.Object> dictionary, DbgDbgCpShopExecResponse target)
	{
	    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

		ParseInt(dictionary, "remaining_days", ref target.remaining_days, ref stringBuilder );
		yield return null;

		ParseLong(dictionary, "buy_again_start_ts", ref target.buy_again_start_ts, ref stringBuilder );
		yield return null;

	}

	/// <summary>
	/// Base part only; one yield.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameNotifyCpShopOfferConfirmedResponse(System.Collections.Generic.Dictionary<string,System.Object> dictionary, GameNotifyCpShopOfferConfirmedResponse target)
	{
	    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

	}

	/// <summary>
	/// Same seven keys in the same order as the Apple completion parser above.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GoogleCompleteIapPurchaseGoogleResponse(System.Collections.Generic.Dictionary<string,System.Object> dictionary, GoogleCompleteIapPurchaseGoogleResponse target)
	{
	    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

		ParseInt(dictionary, "cp", ref target.cp, ref stringBuilder );
		yield return null;

		ParseInt(dictionary, "cp_destination", ref target.cp_destination, ref stringBuilder );
		yield return null;

		ParseString(dictionary, "msg", ref target.msg, ref stringBuilder );
		yield return null;

		ParseInt(dictionary, "stat", ref target.stat, ref stringBuilder );
		yield return null;

		ParseInt(dictionary, "remaining_days", ref target.remaining_days, ref stringBuilder );
		yield return null;

		ParseLong(dictionary, "buy_again_start_ts", ref target.buy_again_start_ts, ref stringBuilder );
		yield return null;

	}

	/// <summary>
	/// Same three keys and order as the Apple start parser.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GoogleStartIapPurchaseGoogleResponse(System.Collections.Generic.Dictionary<string,System.Object> dictionary, GoogleStartIapPurchaseGoogleResponse target)
	{
	    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

		ParseInt(dictionary, "need_parental_confirm", ref target.need_parental_confirm, ref stringBuilder );
		yield return null;

		ParseString(dictionary, "item_id", ref target.item_id, ref stringBuilder );
		yield return null;

		ParseString(dictionary, "uniq_id", ref target.uniq_id, ref stringBuilder );
		yield return null;

	}

	/// <summary>
	/// Four helper calls over three yields; item_id and uniq_id match the start parsers, without
	/// need_parental_confirm.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_IapConfirmIapUnderAgeResponse(System.Collections.Generic.Dictionary<string,System.Object> dictionary, IapConfirmIapUnderAgeResponse target)
	{
	    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

		ParseString(dictionary, "item_id", ref target.item_id, ref stringBuilder );
		yield return null;

		ParseString(dictionary, "uniq_id", ref target.uniq_id, ref stringBuilder );
		yield return null;

	}

	/// <summary>
	/// Two yields; product_list is an array of SvProductID.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_IapCpProductListResponse(System.Collections.Generic.Dictionary<string,System.Object> dictionary, IapCpProductListResponse target)
	{
	    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

		ParseStructArray_SvProductID(dictionary, "product_list", ref target.product_list, ref stringBuilder );
		yield return null;

	}

	/// <summary>
	/// Two yields; limit is the single int read after the base part.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_IapUserAgeChangeExecResponse(System.Collections.Generic.Dictionary<string,System.Object> dictionary, IapUserAgeChangeExecResponse target)
	{
	    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

		ParseInt(dictionary, "limit", ref target.limit, ref stringBuilder );
		yield return null;

	}

	/// <summary>
	/// Two yields; the new landmark id is read as a long into user_landmark_id.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameBuildUserLandmarkResponse(System.Collections.Generic.Dictionary<string,System.Object> dictionary, GameBuildUserLandmarkResponse target)
	{
	    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

		ParseLong(dictionary, "user_landmark_id", ref target.user_landmark_id, ref stringBuilder );
		yield return null;

	}

	/// <summary>
	/// Base part only; one yield.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameCancelUserLandmarkResponse(System.Collections.Generic.Dictionary<string,System.Object> dictionary, GameCancelUserLandmarkResponse target)
	{
	    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

	}

	/// <summary>
	/// Two yields; landmarks is an array of SvLandmarkAllData.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameGetUserLandmarkResponse(System.Collections.Generic.Dictionary<string,System.Object> dictionary, GameGetUserLandmarkResponse target)
	{
	    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

		ParseStructArray_SvLandmarkAllData(dictionary, "landmarks", ref target.landmarks, ref stringBuilder );
		yield return null;

	}

	/// <summary>
	/// Base part only; one yield.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameImmediateBuildUserLandmarkResponse(System.Collections.Generic.Dictionary<string,System.Object> dictionary, GameImmediateBuildUserLandmarkResponse target)
	{
	    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

	}

	/// <summary>
	/// Base part only; one yield.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameUpgradeUserLandmarkResponse(System.Collections.Generic.Dictionary<string,System.Object> dictionary, GameUpgradeUserLandmarkResponse target)
	{
	    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

	}

	/// <summary>
	/// Four yields. pvp, ga and conquest are three keys fed to the same SvLeagueMenu helper, each
	/// into its own field.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameGetLeagueMenuResponse(System.Collections.Generic.Dictionary<string,System.Object> dictionary, GameGetLeagueMenuResponse target)
	{
	    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

		ParseStruct_SvLeagueMenu(dictionary, "pvp", ref target.pvp, ref stringBuilder );
		yield return null;

		ParseStruct_SvLeagueMenu(dictionary, "ga", ref target.ga, ref stringBuilder );
		yield return null;

		ParseStruct_SvLeagueMenu(dictionary, "conquest", ref target.conquest, ref stringBuilder );
		yield return null;

	}

	/// <summary>
	/// Six yields: last_attack_time as a long, history as an array of SvUserLeagueData, then three
	/// ship arrays.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameGetLeaguePlayerInfoResponse(System.Collections.Generic.Dictionary<string,System.Object> dictionary, GameGetLeaguePlayerInfoResponse target)
	{
	    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

		ParseLong(dictionary, "last_attack_time", ref target.last_attack_time, ref stringBuilder );
		yield return null;

		ParseStructArray_SvUserLeagueData(dictionary, "history", ref target.history, ref stringBuilder );
		yield return null;

		// party1, party2 and party3 each get a separate array from the same SvShipAllData helper;
		// a missing one does not stop the others from being read.
		ParseStructArray_SvShipAllData(dictionary, "party1", ref target.party1, ref stringBuilder );
		yield return null;

		ParseStructArray_SvShipAllData(dictionary, "party2", ref target.party2, ref stringBuilder );
		yield return null;

		ParseStructArray_SvShipAllData(dictionary, "party3", ref target.party3, ref stringBuilder );
		yield return null;

	}

	/// <summary>
	/// Two yields; ranking_players uses the SvLeagueRankingPlayer array helper, which the term
	/// parser below also uses.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameGetLeagueRankingResponse(System.Collections.Generic.Dictionary<string,System.Object> dictionary, GameGetLeagueRankingResponse target)
	{
	    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

		ParseStructArray_SvLeagueRankingPlayer(dictionary, "ranking_players", ref target.ranking_players, ref stringBuilder );
		yield return null;

	}

	/// <summary>
	/// Two yields; reward_list is an array of SvLeagueRankingReward.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameGetLeagueRankingRewardResponse(System.Collections.Generic.Dictionary<string,System.Object> dictionary, GameGetLeagueRankingRewardResponse target)
	{
	    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

		ParseStructArray_SvLeagueRankingReward(dictionary, "reward_list", ref target.reward_list, ref stringBuilder );
		yield return null;

	}

	/// <summary>
	/// Two yields; replay_logs is an array of SvLeagueReplayLog.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameGetLeagueReplayLogResponse(System.Collections.Generic.Dictionary<string,System.Object> dictionary, GameGetLeagueReplayLogResponse target)
	{
	    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

		ParseStructArray_SvLeagueReplayLog(dictionary, "replay_logs", ref target.replay_logs, ref stringBuilder );
		yield return null;

	}

	/// <summary>
	/// Two yields; result is a single SvLeagueResult struct.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameGetLeagueResultResponse(System.Collections.Generic.Dictionary<string,System.Object> dictionary, GameGetLeagueResultResponse target)
	{
	    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

		ParseStruct_SvLeagueResult(dictionary, "result", ref target.result, ref stringBuilder );
		yield return null;

	}

	/// <summary>
	/// Four yields: terms, ranking_players and rank_info, with rank_info read as a plain string.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameGetLeagueTermResponse(System.Collections.Generic.Dictionary<string,System.Object> dictionary, GameGetLeagueTermResponse target)
	{
	    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

		ParseStructArray_SvLeagueTerm(dictionary, "terms", ref target.terms, ref stringBuilder );
		yield return null;

		ParseStructArray_SvLeagueRankingPlayer(dictionary, "ranking_players", ref target.ranking_players, ref stringBuilder );
		yield return null;

		ParseString(dictionary, "rank_info", ref target.rank_info, ref stringBuilder );
		yield return null;

	}

	/// <summary>
	/// Base part only; one yield.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_CommonAccountCooperateResponse(System.Collections.Generic.Dictionary<string,System.Object> dictionary, CommonAccountCooperateResponse target)
	{
	    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

	}

	/// <summary>
	/// Base part only; one yield.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_CommonAccountCooperateSettingResponse(System.Collections.Generic.Dictionary<string,System.Object> dictionary, CommonAccountCooperateSettingResponse target)
	{
	    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

	}

	/// <summary>
	/// Base part only; one yield.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_CommonAccountTransferResponse(System.Collections.Generic.Dictionary<string,System.Object> dictionary, CommonAccountTransferResponse target)
	{
	    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

	}

	/// <summary>
	/// Base part only; one yield.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_CommonAccountTransferPasswordRegistResponse(System.Collections.Generic.Dictionary<string,System.Object> dictionary, CommonAccountTransferPasswordRegistResponse target)
	{
	    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

	}

	/// <summary>
	/// Two yields; account_id is read as a string, like in the non-debug registration parser below.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_DbgDbgRegistAccountResponse(System.Collections.Generic.Dictionary<string,System.Object> dictionary, DbgDbgRegistAccountResponse target)
	{
	    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

		ParseString(dictionary, "account_id", ref target.account_id, ref stringBuilder );
		yield return null;

	}

	/// <summary>
	/// Base part only; one yield.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameConcentToKiyakuResponse(System.Collections.Generic.Dictionary<string,System.Object> dictionary, GameConcentToKiyakuResponse target)
	{
	    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

	}

	/// <summary>
	/// Eight yields. intro_tutorial is an int, while ingame_tutorial and ingame_tutorial_2 are
	/// longs, so the two kinds of tutorial state are held at different widths.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameLoginResponse(System.Collections.Generic.Dictionary<string,System.Object> dictionary, GameLoginResponse target)
	{
	    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

		ParseInt(dictionary, "intro_tutorial", ref target.intro_tutorial, ref stringBuilder );
		yield return null;

		ParseLong(dictionary, "ingame_tutorial", ref target.ingame_tutorial, ref stringBuilder );
		yield return null;

		ParseLong(dictionary, "ingame_tutorial_2", ref target.ingame_tutorial_2, ref stringBuilder );
		yield return null;

		ParseInt(dictionary, "borrowed_num", ref target.borrowed_num, ref stringBuilder );
		yield return null;

		ParseInt(dictionary, "kiyaku_consent", ref target.kiyaku_consent, ref stringBuilder );
		yield return null;

		// server_time is read as a long after the consent flag; any use of it waits until the
		// enumerator reaches this step.
		ParseLong(dictionary, "server_time", ref target.server_time, ref stringBuilder );
		yield return null;

		// item_reward_list is the last step, an array of SvItemData.
		ParseStructArray_SvItemData(dictionary, "item_reward_list", ref target.item_reward_list, ref stringBuilder );
		yield return null;

	}

	/// <summary>
	/// Two yields; the only key is account_id as a string.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameRegistAccountResponse(System.Collections.Generic.Dictionary<string,System.Object> dictionary, GameRegistAccountResponse target)
	{
	    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

		ParseString(dictionary, "account_id", ref target.account_id, ref stringBuilder );
		yield return null;

	}

	/// <summary>
	/// Four yields. received_bonus is one SvLoginBonus, and bonus_calendar is an array of the same
	/// type from the matching array helper.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameGetLoginBonusResponse(System.Collections.Generic.Dictionary<string,System.Object> dictionary, GameGetLoginBonusResponse target)
	{
	    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

		ParseStruct_SvLoginBonus(dictionary, "received_bonus", ref target.received_bonus, ref stringBuilder );
		yield return null;

		ParseStructArray_SvLoginBonus(dictionary, "bonus_calendar", ref target.bonus_calendar, ref stringBuilder );
		yield return null;

		// regulation_id_for_info is an int read last.
		ParseInt(dictionary, "regulation_id_for_info", ref target.regulation_id_for_info, ref stringBuilder );
		yield return null;

	}

	/// <summary>
	/// Two yields; bonus is an array of SvLoginBonusSpecial.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameGetLoginBonusSpecialResponse(System.Collections.Generic.Dictionary<string,System.Object> dictionary, GameGetLoginBonusSpecialResponse target)
	{
	    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

		ParseStructArray_SvLoginBonusSpecial(dictionary, "bonus", ref target.bonus, ref stringBuilder );
		yield return null;

	}

	/// <summary>
	/// Two yields; option is a single SvOptionData struct.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameGetUserOptionsResponse(System.Collections.Generic.Dictionary<string,System.Object> dictionary, GameGetUserOptionsResponse target)
	{
	    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

		ParseStruct_SvOptionData(dictionary, "option", ref target.option, ref stringBuilder );
		yield return null;

	}

	/// <summary>
	/// Base part only; one yield.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameSetUserOptionsResponse(System.Collections.Generic.Dictionary<string,System.Object> dictionary, GameSetUserOptionsResponse target)
	{
	    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

	}

	/// <summary>
	/// Base part only; one yield.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameDeletePresentResponse(System.Collections.Generic.Dictionary<string,System.Object> dictionary, GameDeletePresentResponse target)
	{
	    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

	}

	/// <summary>
	/// Two yields; presents is an array of SvPresent, the same key and helper used by the receive
	/// parser.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameGetUserPresentResponse(System.Collections.Generic.Dictionary<string,System.Object> dictionary, GameGetUserPresentResponse target)
	{
	    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

		ParseStructArray_SvPresent(dictionary, "presents", ref target.presents, ref stringBuilder );
		yield return null;

	}

	/// <summary>
	/// Base part only; one yield.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameOpenPresentResponse(System.Collections.Generic.Dictionary<string,System.Object> dictionary, GameOpenPresentResponse target)
	{
	    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

	}

	/// <summary>
	/// Three yields: the presents array as in the get parser, then is_delete as an int flag.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameReceivePresentResponse(System.Collections.Generic.Dictionary<string,System.Object> dictionary, GameReceivePresentResponse target)
	{
	    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

		ParseStructArray_SvPresent(dictionary, "presents", ref target.presents, ref stringBuilder );
		yield return null;

		ParseInt(dictionary, "is_delete", ref target.is_delete, ref stringBuilder );
		yield return null;

	}
	/// <summary>
	/// Five yields: opponent_data, points and leader, each a single struct, then
	/// next_ready_req_gold as an int.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_DbgDbgReadyPvPBattleResponse(System.Collections.Generic.Dictionary<string,System.Object> dictionary, DbgDbgReadyPvPBattleResponse target)
	{
	    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

		ParseStruct_SvPvPBattleData(dictionary, "opponent_data", ref target.opponent_data, ref stringBuilder );
		yield return null;

		ParseStruct_SvPvPPointData(dictionary, "points", ref target.points, ref stringBuilder );
		yield return null;

		ParseStruct_SvPvPLeaderData(dictionary, "leader", ref target.leader, ref stringBuilder );
		yield return null;

		ParseInt(dictionary, "next_ready_req_gold", ref target.next_ready_req_gold, ref stringBuilder );
		yield return null;

	}

	/// <summary>
	/// Base part only; one yield.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameConsumePvPCostResponse(System.Collections.Generic.Dictionary<string,System.Object> dictionary, GameConsumePvPCostResponse target)
	{
	    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

	}

	/// <summary>
	/// Seven yields. It shares phase_id, end_time, my_guild and enmy_guild with the GvG map parser,
	/// then adds two map names as strings.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameGuildBattleMapResponse(System.Collections.Generic.Dictionary<string,System.Object> dictionary, GameGuildBattleMapResponse target)
	{
	    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

		ParseInt(dictionary, "phase_id", ref target.phase_id, ref stringBuilder );
		yield return null;

		ParseLong(dictionary, "end_time", ref target.end_time, ref stringBuilder );
		yield return null;

		ParseStruct_SvGvGGuild(dictionary, "my_guild", ref target.my_guild, ref stringBuilder );
		yield return null;

		ParseStruct_SvGvGGuild(dictionary, "enmy_guild", ref target.enmy_guild, ref stringBuilder );
		yield return null;

		ParseString(dictionary, "defence_map_name", ref target.defence_map_name, ref stringBuilder );
		yield return null;

		ParseString(dictionary, "attack_map_name", ref target.attack_map_name, ref stringBuilder );
		yield return null;

	}

	/// <summary>
	/// Three yields: ships as SvShipAllData and ship_skills through the SvShipEquipNumData array
	/// helper defined just below.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameShipSkillSetResponse(System.Collections.Generic.Dictionary<string,System.Object> dictionary, GameShipSkillSetResponse target)
	{
	    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

		ParseStructArray_SvShipAllData(dictionary, "ships", ref target.ships, ref stringBuilder );
		yield return null;

		ParseStructArray_SvShipEquipNumData(dictionary, "ship_skills", ref target.ship_skills, ref stringBuilder );
		yield return null;

	}

	/// <summary>
	/// Two yields; only the ships array follows the base part.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameShipSkillUnlockResponse(System.Collections.Generic.Dictionary<string,System.Object> dictionary, GameShipSkillUnlockResponse target)
	{
	    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

		ParseStructArray_SvShipAllData(dictionary, "ships", ref target.ships, ref stringBuilder );
		yield return null;

	}

	/// <summary>
	/// Reads id and then num from one child dictionary with no yield, so a whole element is filled
	/// in one step; any error lines go into the caller's builder.
	/// </summary>
	private static void ParseStruct_SvShipEquipNumData_Core(Dictionary<string, object> dictionary, ref SvShipEquipNumData target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
		ParseInt(dictionary, "num", ref target.num, ref stringBuilder);
	}
	/// <summary>
	/// Replaces target with one SvShipEquipNumData per list element, in list order. If the key is
	/// absent, target is left as it was and an error line is added.
	/// </summary>
	public static void ParseStructArray_SvShipEquipNumData(Dictionary<string, object> dictionary, string stName, ref SvShipEquipNumData[] target, ref StringBuilder stringBuilder)
	{
		// This checks only that the key exists; the type of the stored value is checked by the
		// cast below.
		if(dictionary.ContainsKey(stName))
		{
			// The value must be a List<object>: any other type throws InvalidCastException, and a
			// null value makes the Count read below throw NullReferenceException.
			var tempList = (List<object>)dictionary[stName];
			// The new array is assigned through ref before any element is parsed, so if an element
			// fails, the caller still sees this array with the later slots left at their default.
			target = new SvShipEquipNumData[tempList.Count];
			// foreach gives no index, so count tracks the slot; it ends equal to the list size,
			// for example 0 for an empty list, which yields a zero-length array and not null.
			int count = 0;
			foreach (var childDic in tempList)
			{
				// Each slot starts from a fresh instance so it never carries over state; for a
				// class type the slot would otherwise be null when passed to Core.
				target[count] = new SvShipEquipNumData();
				// Each element must itself be a Dictionary<string, object>, or the cast throws and
				// the loop stops at this slot.
				var tempChild = (Dictionary<string, object>)(childDic);
				// The slot is passed by ref so Core writes into the array element itself, whether
				// the element type is a struct or a class.
				ParseStruct_SvShipEquipNumData_Core(tempChild, ref (target[count]), ref stringBuilder);
				count++;
			}
		}
		else
		{
			// With stName "ship_skills" absent, this appends the line "convert error ship_skills".
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads id followed by three groups of three ints, one group per slot: item id, item count and
	/// enable level.
	/// </summary>
	private static void ParseStruct_SvShipSlotOpenData_Core(Dictionary<string, object> dictionary, ref SvShipSlotOpenData target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
		ParseInt(dictionary, "slot1_item_id", ref target.slot1_item_id, ref stringBuilder);
		ParseInt(dictionary, "slot1_item_num", ref target.slot1_item_num, ref stringBuilder);
		ParseInt(dictionary, "slot1_enable_level", ref target.slot1_enable_level, ref stringBuilder);
		ParseInt(dictionary, "slot2_item_id", ref target.slot2_item_id, ref stringBuilder);
		ParseInt(dictionary, "slot2_item_num", ref target.slot2_item_num, ref stringBuilder);
		ParseInt(dictionary, "slot2_enable_level", ref target.slot2_enable_level, ref stringBuilder);
		ParseInt(dictionary, "slot3_item_id", ref target.slot3_item_id, ref stringBuilder);
		ParseInt(dictionary, "slot3_item_num", ref target.slot3_item_num, ref stringBuilder);
		ParseInt(dictionary, "slot3_enable_level", ref target.slot3_enable_level, ref stringBuilder);
	}
	/// <summary>
	/// Builds a map from each element's id to its parsed SvShipSlotOpenData. If the key is absent,
	/// target keeps its previous value and an error line is added.
	/// </summary>
	public static void ParseStructDictionary_SvShipSlotOpenData(Dictionary<string, object> dictionary, string stName, ref Dictionary<int, SvShipSlotOpenData> target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName))
		{
			// Same cast rules as the array helper: a non-list value throws InvalidCastException,
			// and a null value throws when it is enumerated.
			var tempList = (List<object>)dictionary[stName];
			// A new map is made on each call, so entries from an earlier target never mix with
			// this list; an empty list gives an empty map.
			target = new Dictionary<int, SvShipSlotOpenData>();
			foreach (var childDic in tempList)
			{
				// A fresh value per element, filled by Core and then stored.
				var setData = new SvShipSlotOpenData();
				// The element is cast inline; a non-dictionary element throws and stops the loop,
				// leaving the entries stored so far in target.
				ParseStruct_SvShipSlotOpenData_Core((Dictionary<string, object>)childDic, ref setData, ref stringBuilder);
				// The entry is stored only after Core has filled it, so the key is the parsed id
				// and not a default one. The indexer overwrites rather than throwing: two elements
				// with id 5 leave one entry, holding the later element.
				target[setData.id] = setData;
			}
		}
		else
		{
			// Same message format as the array helper, for example "convert error " followed by
			// the missing key.
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

}
