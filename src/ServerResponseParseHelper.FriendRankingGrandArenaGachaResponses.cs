/*
 * Fills typed response objects from decoded server reply dictionaries, one iterator method per
 * response type, covering friend, ranking, GA battle, gacha, glory map, guild chain, wanted poster
 * and Gvg replies. Each method first fills the common fields through ParseClass_ServerWebResponse,
 * then reads its own keys in a fixed order with the shared ParseInt, ParseLong, ParseFloat,
 * ParseString, ParseLongArray, ParseStruct_ and ParseStructArray_ helpers, which write straight
 * into the target's fields by reference. Each call creates one StringBuilder and threads it by ref
 * through every helper of that call. Each method yields null after each field, so a caller driving
 * it with MoveNext spreads one response over several steps and must run it to the end for the
 * target to be complete.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;

public partial class ServerResponseParseHelper {

	/// <summary>
	/// The body is an iterator, so nothing runs until the first MoveNext; that call parses the base
	/// fields and yields, and the second MoveNext returns false. If the enumerator is never
	/// advanced, the target is left untouched.
	/// </summary>
	public static IEnumerator ParseClass_GameDenyFriendRequestResponse(Dictionary<string, object> dictionary, GameDenyFriendRequestResponse target) {
		// A fresh builder per call keeps responses parsed in parallel from sharing one; because it
		// is passed by ref, whatever instance a helper leaves in ps_sb is what the next helper of
		// this call receives.
		StringBuilder ps_sb = new StringBuilder();

		// The base fields are read before the first yield, so they are set as soon as the first
		// MoveNext returns, ahead of any response-specific field.
		ParseClass_ServerWebResponse(dictionary, target, ref ps_sb);
		// Hands control back with null as Current; the caller decides when the next step runs.
		yield return null;
	}

	/// <summary>
	/// Three parse steps give three yields: MoveNext 1 reads the base fields, 2 reads friend_code,
	/// 3 reads friend_list, and 4 returns false. Stopping after step 2 leaves friend_list at
	/// whatever value it held before.
	/// </summary>
	public static IEnumerator ParseClass_GameGetFriendListResponse(Dictionary<string, object> dictionary, GameGetFriendListResponse target) {
		StringBuilder ps_sb = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref ps_sb);
		yield return null;

		// Passing a field by ref requires its type to match the helper exactly, so friend_code
		// must stay int; changing the field to long means switching this call to ParseLong.
		ParseInt(dictionary, "friend_code", ref target.friend_code, ref ps_sb);
		yield return null;

		// The same profile struct is read singly for a search result and as a list of helpers
		// elsewhere in this class.
		ParseStructArray_SvFriendProfileData(dictionary, "friend_list", ref target.friend_list, ref ps_sb);
		yield return null;
	}

	/// <summary>
	/// Eleven response-specific steps plus the base step make twelve yields, so the thirteenth
	/// MoveNext returns false. This is the only ranking reply here that also reads my_rank.
	/// </summary>
	public static IEnumerator ParseClass_GameGetGuildRankingResponse(Dictionary<string, object> dictionary, GameGetGuildRankingResponse target) {
		StringBuilder ps_sb = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref ps_sb);
		yield return null;

		// The ranking id is read as int while the four time fields after it are read as long.
		ParseInt(dictionary, "ranking_id", ref target.ranking_id, ref ps_sb);
		yield return null;

		ParseLong(dictionary, "start_time", ref target.start_time, ref ps_sb);
		yield return null;

		ParseLong(dictionary, "end_time", ref target.end_time, ref ps_sb);
		yield return null;

		ParseLong(dictionary, "start_reward_time", ref target.start_reward_time, ref ps_sb);
		yield return null;

		ParseLong(dictionary, "end_reward_time", ref target.end_reward_time, ref ps_sb);
		yield return null;

		// top_guilds and near_guilds use the same array helper but land in separate fields, so a
		// key mix-up would silently swap the two lists.
		ParseStructArray_SvRankingGuild(dictionary, "top_guilds", ref target.top_guilds, ref ps_sb);
		yield return null;

		ParseStructArray_SvRankingGuild(dictionary, "near_guilds", ref target.near_guilds, ref ps_sb);
		yield return null;

		// Despite its name, reward_guilds holds reward structs, not guild structs; its field must
		// be typed to match SvRankingReward.
		ParseStructArray_SvRankingReward(dictionary, "reward_guilds", ref target.reward_guilds, ref ps_sb);
		yield return null;

		ParseStructArray_SvRankingGuild(dictionary, "pre_top_guilds", ref target.pre_top_guilds, ref ps_sb);
		yield return null;

		// The previous-period own rank is a single struct while the previous top list before it is
		// an array.
		ParseStruct_SvRankingGuild(dictionary, "pre_my_rank", ref target.pre_my_rank, ref ps_sb);
		yield return null;

		ParseStruct_SvRankingGuild(dictionary, "my_rank", ref target.my_rank, ref ps_sb);
		yield return null;
	}

	/// <summary>
	/// Unlike the other ranking replies, this one reads its list first and uses the keys start_tm
	/// and end_tm rather than start_time and end_time.
	/// </summary>
	public static IEnumerator ParseClass_GameGetHeroRankingResponse(Dictionary<string, object> dictionary, GameGetHeroRankingResponse target) {
		StringBuilder ps_sb = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref ps_sb);
		yield return null;

		ParseStructArray_CharacterRankingData(dictionary, "ranking", ref target.ranking, ref ps_sb);
		yield return null;

		ParseLong(dictionary, "start_tm", ref target.start_tm, ref ps_sb);
		yield return null;

		ParseLong(dictionary, "end_tm", ref target.end_tm, ref ps_sb);
		yield return null;

		// term_id, ranking_id and league_id are all read as int; changing a field type needs the
		// matching helper because of the ref parameter.
		ParseInt(dictionary, "term_id", ref target.term_id, ref ps_sb);
		yield return null;

		ParseInt(dictionary, "ranking_id", ref target.ranking_id, ref ps_sb);
		yield return null;

		ParseInt(dictionary, "league_id", ref target.league_id, ref ps_sb);
		yield return null;
	}

	/// <summary>
	/// One response-specific step: the party list array.
	/// </summary>
	public static IEnumerator ParseClass_GameGetPvPPartyResponse(Dictionary<string, object> dictionary, GameGetPvPPartyResponse target) {
		StringBuilder ps_sb = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref ps_sb);
		yield return null;

		ParseStructArray_SvPvPParty(dictionary, "party_list", ref target.party_list, ref ps_sb);
		yield return null;
	}

	/// <summary>
	/// Reads the same keys, in the same order and with the same helpers, as the guild chain reward
	/// info reply, so a change to one layout usually means checking the other.
	/// </summary>
	public static IEnumerator ParseClass_GameGetPvPRewardInfoResponse(Dictionary<string, object> dictionary, GameGetPvPRewardInfoResponse target) {
		StringBuilder ps_sb = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref ps_sb);
		yield return null;

		// Here rank is a single int and reward a single struct, unlike the reward lists read as
		// arrays in the ranking replies.
		ParseInt(dictionary, "rank", ref target.rank, ref ps_sb);
		yield return null;

		ParseStruct_SvRankingReward(dictionary, "reward", ref target.reward, ref ps_sb);
		yield return null;

		ParseLong(dictionary, "next_start", ref target.next_start, ref ps_sb);
		yield return null;

		ParseLong(dictionary, "next_end", ref target.next_end, ref ps_sb);
		yield return null;

		// The margin is read as int, while next_start and next_end before it are read as long.
		ParseInt(dictionary, "next_end_margin", ref target.next_end_margin, ref ps_sb);
		yield return null;
	}

	/// <summary>
	/// Reads the same first eight keys as the user ranking reply but stops after reward_list, with
	/// no previous-period fields.
	/// </summary>
	public static IEnumerator ParseClass_GameGetUserPvPRankingResponse(Dictionary<string, object> dictionary, GameGetUserPvPRankingResponse target) {
		StringBuilder ps_sb = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref ps_sb);
		yield return null;

		ParseInt(dictionary, "ranking_id", ref target.ranking_id, ref ps_sb);
		yield return null;

		ParseLong(dictionary, "start_time", ref target.start_time, ref ps_sb);
		yield return null;

		ParseLong(dictionary, "end_time", ref target.end_time, ref ps_sb);
		yield return null;

		ParseLong(dictionary, "start_reward_time", ref target.start_reward_time, ref ps_sb);
		yield return null;

		ParseLong(dictionary, "end_reward_time", ref target.end_reward_time, ref ps_sb);
		yield return null;

		// Both player lists use the same array helper into separate fields.
		ParseStructArray_SvRankingPlayer(dictionary, "top_players", ref target.top_players, ref ps_sb);
		yield return null;

		ParseStructArray_SvRankingPlayer(dictionary, "near_players", ref target.near_players, ref ps_sb);
		yield return null;

		ParseStructArray_SvRankingReward(dictionary, "reward_list", ref target.reward_list, ref ps_sb);
		yield return null;
	}

	/// <summary>
	/// Ten response-specific steps; the tower ranking reply reads the identical key set in the
	/// identical order.
	/// </summary>
	public static IEnumerator ParseClass_GameGetUserRankingResponse(Dictionary<string, object> dictionary, GameGetUserRankingResponse target) {
		StringBuilder ps_sb = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref ps_sb);
		yield return null;

		ParseInt(dictionary, "ranking_id", ref target.ranking_id, ref ps_sb);
		yield return null;

		ParseLong(dictionary, "start_time", ref target.start_time, ref ps_sb);
		yield return null;

		ParseLong(dictionary, "end_time", ref target.end_time, ref ps_sb);
		yield return null;

		ParseLong(dictionary, "start_reward_time", ref target.start_reward_time, ref ps_sb);
		yield return null;

		ParseLong(dictionary, "end_reward_time", ref target.end_reward_time, ref ps_sb);
		yield return null;

		ParseStructArray_SvRankingPlayer(dictionary, "top_players", ref target.top_players, ref ps_sb);
		yield return null;

		ParseStructArray_SvRankingPlayer(dictionary, "near_players", ref target.near_players, ref ps_sb);
		yield return null;

		ParseStructArray_SvRankingReward(dictionary, "reward_list", ref target.reward_list, ref ps_sb);
		yield return null;

		// pre_top_players is an array of the same struct that pre_my_rank reads as a single value.
		ParseStructArray_SvRankingPlayer(dictionary, "pre_top_players", ref target.pre_top_players, ref ps_sb);
		yield return null;

		ParseStruct_SvRankingPlayer(dictionary, "pre_my_rank", ref target.pre_my_rank, ref ps_sb);
		yield return null;
	}

	/// <summary>
	/// Key-for-key the same as the user ranking reply, writing into a different response type.
	/// </summary>
	public static IEnumerator ParseClass_GameGetUserTowerRankingResponse(Dictionary<string, object> dictionary, GameGetUserTowerRankingResponse target) {
		StringBuilder ps_sb = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref ps_sb);
		yield return null;

		ParseInt(dictionary, "ranking_id", ref target.ranking_id, ref ps_sb);
		yield return null;

		ParseLong(dictionary, "start_time", ref target.start_time, ref ps_sb);
		yield return null;

		ParseLong(dictionary, "end_time", ref target.end_time, ref ps_sb);
		yield return null;

		ParseLong(dictionary, "start_reward_time", ref target.start_reward_time, ref ps_sb);
		yield return null;

		ParseLong(dictionary, "end_reward_time", ref target.end_reward_time, ref ps_sb);
		yield return null;

		ParseStructArray_SvRankingPlayer(dictionary, "top_players", ref target.top_players, ref ps_sb);
		yield return null;

		ParseStructArray_SvRankingPlayer(dictionary, "near_players", ref target.near_players, ref ps_sb);
		yield return null;

		ParseStructArray_SvRankingReward(dictionary, "reward_list", ref target.reward_list, ref ps_sb);
		yield return null;

		ParseStructArray_SvRankingPlayer(dictionary, "pre_top_players", ref target.pre_top_players, ref ps_sb);
		yield return null;

		ParseStruct_SvRankingPlayer(dictionary, "pre_my_rank", ref target.pre_my_rank, ref ps_sb);
		yield return null;
	}

	/// <summary>
	/// Same layout as the PvP reward info reply: rank, one reward struct, two long times and an int
	/// margin.
	/// </summary>
	public static IEnumerator ParseClass_GameGuildChainGetRewardInfoResponse(Dictionary<string, object> dictionary, GameGuildChainGetRewardInfoResponse target) {
		StringBuilder ps_sb = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref ps_sb);
		yield return null;

		ParseInt(dictionary, "rank", ref target.rank, ref ps_sb);
		yield return null;

		ParseStruct_SvRankingReward(dictionary, "reward", ref target.reward, ref ps_sb);
		yield return null;

		ParseLong(dictionary, "next_start", ref target.next_start, ref ps_sb);
		yield return null;

		ParseLong(dictionary, "next_end", ref target.next_end, ref ps_sb);
		yield return null;

		ParseInt(dictionary, "next_end_margin", ref target.next_end_margin, ref ps_sb);
		yield return null;
	}

	/// <summary>
	/// Only the base fields are read; two MoveNext calls finish it.
	/// </summary>
	public static IEnumerator ParseClass_GameReadFriendResponse(Dictionary<string, object> dictionary, GameReadFriendResponse target) {
		StringBuilder ps_sb = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref ps_sb);
		yield return null;
	}

	/// <summary>
	/// Only the base fields are read.
	/// </summary>
	public static IEnumerator ParseClass_GameReleaseFriendResponse(Dictionary<string, object> dictionary, GameReleaseFriendResponse target) {
		StringBuilder ps_sb = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref ps_sb);
		yield return null;
	}

	/// <summary>
	/// Only the base fields are read.
	/// </summary>
	public static IEnumerator ParseClass_GameRequestFriendResponse(Dictionary<string, object> dictionary, GameRequestFriendResponse target) {
		StringBuilder ps_sb = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref ps_sb);
		yield return null;
	}

	/// <summary>
	/// A search returns one profile struct under friend, not a list.
	/// </summary>
	public static IEnumerator ParseClass_GameSearchFriendResponse(Dictionary<string, object> dictionary, GameSearchFriendResponse target) {
		StringBuilder ps_sb = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref ps_sb);
		yield return null;

		ParseStruct_SvFriendProfileData(dictionary, "friend", ref target.friend, ref ps_sb);
		yield return null;
	}

	/// <summary>
	/// Reads opponent_data as a single struct here, while the non-debug ready reply reads the same
	/// key as an array.
	/// </summary>
	public static IEnumerator ParseClass_DbgDbgReadyGABattleResponse(Dictionary<string, object> dictionary, DbgDbgReadyGABattleResponse target) {
		StringBuilder ps_sb = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref ps_sb);
		yield return null;

		ParseStruct_SvGABattleData(dictionary, "opponent_data", ref target.opponent_data, ref ps_sb);
		yield return null;

		ParseStruct_SvPvPPointData(dictionary, "points", ref target.points, ref ps_sb);
		yield return null;

		ParseStruct_SvPvPLeaderData(dictionary, "leader", ref target.leader, ref ps_sb);
		yield return null;

		// The follow-up cost key here is next_ready_req_gold; the non-debug ready reply uses
		// next_ready_req_cost.
		ParseInt(dictionary, "next_ready_req_gold", ref target.next_ready_req_gold, ref ps_sb);
		yield return null;
	}

	/// <summary>
	/// Only the base fields are read.
	/// </summary>
	public static IEnumerator ParseClass_GameConsumeGACostResponse(Dictionary<string, object> dictionary, GameConsumeGACostResponse target) {
		StringBuilder ps_sb = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref ps_sb);
		yield return null;
	}

	/// <summary>
	/// Reads one result struct and then an int flag.
	/// </summary>
	public static IEnumerator ParseClass_GameEndGABattleResponse(Dictionary<string, object> dictionary, GameEndGABattleResponse target) {
		StringBuilder ps_sb = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref ps_sb);
		yield return null;

		ParseStruct_SvGAResultData(dictionary, "result", ref target.result, ref ps_sb);
		yield return null;

		// The flag is kept as int rather than bool, so callers compare numbers; the same holds for
		// is_present_box and is_cast_enable below.
		ParseInt(dictionary, "is_tapjoy_btn_enable", ref target.is_tapjoy_btn_enable, ref ps_sb);
		yield return null;
	}

	/// <summary>
	/// Attack and defence logs use different struct types, each with its own array helper.
	/// </summary>
	public static IEnumerator ParseClass_GameGetGALogResponse(Dictionary<string, object> dictionary, GameGetGALogResponse target) {
		StringBuilder ps_sb = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref ps_sb);
		yield return null;

		ParseStructArray_SvGABattleAttackLog(dictionary, "logs_attack", ref target.logs_attack, ref ps_sb);
		yield return null;

		ParseStructArray_SvGABattleDefenceLog(dictionary, "logs_defence", ref target.logs_defence, ref ps_sb);
		yield return null;
	}

	/// <summary>
	/// Only the base fields are read.
	/// </summary>
	public static IEnumerator ParseClass_GameOpenGALogResponse(Dictionary<string, object> dictionary, GameOpenGALogResponse target) {
		StringBuilder ps_sb = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref ps_sb);
		yield return null;
	}

	/// <summary>
	/// opponent_data is read as an array here, so the target field must be an array of the battle
	/// struct.
	/// </summary>
	public static IEnumerator ParseClass_GameReadyGABattleResponse(Dictionary<string, object> dictionary, GameReadyGABattleResponse target) {
		StringBuilder ps_sb = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref ps_sb);
		yield return null;

		ParseStructArray_SvGABattleData(dictionary, "opponent_data", ref target.opponent_data, ref ps_sb);
		yield return null;

		ParseInt(dictionary, "next_ready_req_cost", ref target.next_ready_req_cost, ref ps_sb);
		yield return null;
	}

	/// <summary>
	/// Only the base fields are read.
	/// </summary>
	public static IEnumerator ParseClass_GameReadyGABattleDummyResponse(Dictionary<string, object> dictionary, GameReadyGABattleDummyResponse target) {
		StringBuilder ps_sb = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref ps_sb);
		yield return null;
	}

	/// <summary>
	/// The simulation reply reads one opponent struct rather than a list.
	/// </summary>
	public static IEnumerator ParseClass_GameReadySimulationGABattleResponse(Dictionary<string, object> dictionary, GameReadySimulationGABattleResponse target) {
		StringBuilder ps_sb = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref ps_sb);
		yield return null;

		ParseStruct_SvGABattleData(dictionary, "opponent_data", ref target.opponent_data, ref ps_sb);
		yield return null;
	}

	/// <summary>
	/// Only the base fields are read.
	/// </summary>
	public static IEnumerator ParseClass_GameSetGADeckResponse(Dictionary<string, object> dictionary, GameSetGADeckResponse target) {
		StringBuilder ps_sb = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref ps_sb);
		yield return null;
	}

	/// <summary>
	/// The battle id is read as long, so its field must be long to fit the ref parameter.
	/// </summary>
	public static IEnumerator ParseClass_GameStartGABattleResponse(Dictionary<string, object> dictionary, GameStartGABattleResponse target) {
		StringBuilder ps_sb = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref ps_sb);
		yield return null;

		ParseLong(dictionary, "ga_battle_id", ref target.ga_battle_id, ref ps_sb);
		yield return null;
	}

	/// <summary>
	/// Reads the pack list, two int counts and a text field, one step each.
	/// </summary>
	public static IEnumerator ParseClass_GameGachaResponse(Dictionary<string, object> dictionary, GameGachaResponse target) {
		StringBuilder ps_sb = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref ps_sb);
		yield return null;

		ParseStructArray_SvGachaPack(dictionary, "packs", ref target.packs, ref ps_sb);
		yield return null;

		ParseInt(dictionary, "cp_num", ref target.cp_num, ref ps_sb);
		yield return null;

		ParseInt(dictionary, "ticket_num", ref target.ticket_num, ref ps_sb);
		yield return null;

		// The string is read last; stopping the iteration early leaves it at its previous value.
		ParseString(dictionary, "lineup_explanation", ref target.lineup_explanation, ref ps_sb);
		yield return null;
	}

	/// <summary>
	/// A reset returns a single pack under pack, while other gacha replies read packs as an array.
	/// </summary>
	public static IEnumerator ParseClass_GameGachaBoxResetResponse(Dictionary<string, object> dictionary, GameGachaBoxResetResponse target) {
		StringBuilder ps_sb = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref ps_sb);
		yield return null;

		ParseStruct_SvGachaPack(dictionary, "pack", ref target.pack, ref ps_sb);
		yield return null;
	}

	/// <summary>
	/// Reads the box and lineup before the reset, then the box and lineup after it, each pair
	/// through the same two helpers.
	/// </summary>
	public static IEnumerator ParseClass_GameGachaBoxResetPreparationResponse(Dictionary<string, object> dictionary, GameGachaBoxResetPreparationResponse target) {
		StringBuilder ps_sb = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref ps_sb);
		yield return null;

		ParseStruct_SvGachaBox(dictionary, "before_box_gacha", ref target.before_box_gacha, ref ps_sb);
		yield return null;

		ParseStructArray_SvGachaLineup(dictionary, "before", ref target.before, ref ps_sb);
		yield return null;

		ParseStruct_SvGachaBox(dictionary, "after_box_gacha", ref target.after_box_gacha, ref ps_sb);
		yield return null;

		ParseStructArray_SvGachaLineup(dictionary, "after", ref target.after, ref ps_sb);
		yield return null;

		// message and webview_url are both plain strings read after the lineups.
		ParseString(dictionary, "message", ref target.message, ref ps_sb);
		yield return null;

		ParseString(dictionary, "webview_url", ref target.webview_url, ref ps_sb);
		yield return null;
	}

	/// <summary>
	/// Nine response-specific steps, so ten yields in all before MoveNext returns false.
	/// </summary>
	public static IEnumerator ParseClass_GameGachaExecResponse(Dictionary<string, object> dictionary, GameGachaExecResponse target) {
		StringBuilder ps_sb = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref ps_sb);
		yield return null;

		// used_item is one SvItemData, while bonus_items and items below are arrays of the same
		// struct.
		ParseStruct_SvItemData(dictionary, "used_item", ref target.used_item, ref ps_sb);
		yield return null;

		ParseInt(dictionary, "is_present_box", ref target.is_present_box, ref ps_sb);
		yield return null;

		// Two strings follow the int flag: the reset message and its detail.
		ParseString(dictionary, "auto_box_reset_msg", ref target.auto_box_reset_msg, ref ps_sb);
		yield return null;

		ParseString(dictionary, "auto_box_reset_detail", ref target.auto_box_reset_detail, ref ps_sb);
		yield return null;

		ParseStructArray_SvItemData(dictionary, "bonus_items", ref target.bonus_items, ref ps_sb);
		yield return null;

		ParseStructArray_SvItemData(dictionary, "items", ref target.items, ref ps_sb);
		yield return null;

		// Heroes are read as an array of user hero structs between the item lists and the pack
		// list.
		ParseStructArray_SvUserHeroData(dictionary, "heroes", ref target.heroes, ref ps_sb);
		yield return null;

		// The pack list is read with the same helper and key as in the plain gacha reply.
		ParseStructArray_SvGachaPack(dictionary, "packs", ref target.packs, ref ps_sb);
		yield return null;
	}

	/// <summary>
	/// Reads the quest array, a long remaining time and an int flag.
	/// </summary>
	public static IEnumerator ParseClass_GameGloryMapResponse(Dictionary<string, object> dictionary, GameGloryMapResponse target) {
		StringBuilder ps_sb = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref ps_sb);
		yield return null;

		ParseStructArray_SvQuestData(dictionary, "quests", ref target.quests, ref ps_sb);
		yield return null;

		// recast_time_left is long here and in the reward reply below.
		ParseLong(dictionary, "recast_time_left", ref target.recast_time_left, ref ps_sb);
		yield return null;

		ParseInt(dictionary, "is_cast_enable", ref target.is_cast_enable, ref ps_sb);
		yield return null;
	}

	/// <summary>
	/// Reads reward items, the updated glory quest list and the remaining recast time.
	/// </summary>
	public static IEnumerator ParseClass_GameGloryMapRewardResponse(Dictionary<string, object> dictionary, GameGloryMapRewardResponse target) {
		StringBuilder ps_sb = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref ps_sb);
		yield return null;

		ParseStructArray_SvItemData(dictionary, "rewards", ref target.rewards, ref ps_sb);
		yield return null;

		ParseStructArray_SvGloryUserQuest(dictionary, "glory_quests", ref target.glory_quests, ref ps_sb);
		yield return null;

		ParseLong(dictionary, "recast_time_left", ref target.recast_time_left, ref ps_sb);
		yield return null;
	}

	/// <summary>
	/// The result struct type is the same one the Gvg end-battle reply reads.
	/// </summary>
	public static IEnumerator ParseClass_GameGuildChainEndQuestBattleResponse(Dictionary<string, object> dictionary, GameGuildChainEndQuestBattleResponse target) {
		StringBuilder ps_sb = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref ps_sb);
		yield return null;

		ParseStruct_SvGuildChainQuestResultData(dictionary, "result", ref target.result, ref ps_sb);
		yield return null;
	}

	/// <summary>
	/// Only the attack log list is read; there is no defence list here.
	/// </summary>
	public static IEnumerator ParseClass_GameGuildChainGetBattleLogResponse(Dictionary<string, object> dictionary, GameGuildChainGetBattleLogResponse target) {
		StringBuilder ps_sb = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref ps_sb);
		yield return null;

		ParseStructArray_SvGuildChainBattleLog(dictionary, "logs_attack", ref target.logs_attack, ref ps_sb);
		yield return null;
	}

	/// <summary>
	/// Eight response-specific steps; unlike the ready and start replies, no end_round is read.
	/// </summary>
	public static IEnumerator ParseClass_GameGuildChainNextQuestBattleResponse(Dictionary<string, object> dictionary, GameGuildChainNextQuestBattleResponse target) {
		StringBuilder ps_sb = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref ps_sb);
		yield return null;

		ParseStructArray_SvShipAllData(dictionary, "enemy_ships", ref target.enemy_ships, ref ps_sb);
		yield return null;

		// Position and direction are read as float, three steps in a row.
		ParseFloat(dictionary, "enemy_pos_x", ref target.enemy_pos_x, ref ps_sb);
		yield return null;

		ParseFloat(dictionary, "enemy_pos_y", ref target.enemy_pos_y, ref ps_sb);
		yield return null;

		ParseFloat(dictionary, "enemy_dir", ref target.enemy_dir, ref ps_sb);
		yield return null;

		// round and attack_id are read as int.
		ParseInt(dictionary, "round", ref target.round, ref ps_sb);
		yield return null;

		ParseInt(dictionary, "attack_id", ref target.attack_id, ref ps_sb);
		yield return null;

		ParseStructArray_SvVictoryCondition(dictionary, "victory_conditions", ref target.victory_conditions, ref ps_sb);
		yield return null;
	}

	/// <summary>
	/// first_ships is one round data struct, while follow_ships at the end is an array of the same
	/// struct.
	/// </summary>
	public static IEnumerator ParseClass_GameGuildChainReadyQuestBattleResponse(Dictionary<string, object> dictionary, GameGuildChainReadyQuestBattleResponse target) {
		StringBuilder ps_sb = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref ps_sb);
		yield return null;

		ParseStruct_SvGuildChainRoundData(dictionary, "first_ships", ref target.first_ships, ref ps_sb);
		yield return null;

		ParseFloat(dictionary, "enemy_pos_x", ref target.enemy_pos_x, ref ps_sb);
		yield return null;

		ParseFloat(dictionary, "enemy_pos_y", ref target.enemy_pos_y, ref ps_sb);
		yield return null;

		ParseFloat(dictionary, "enemy_dir", ref target.enemy_dir, ref ps_sb);
		yield return null;

		ParseInt(dictionary, "round", ref target.round, ref ps_sb);
		yield return null;

		ParseInt(dictionary, "end_round", ref target.end_round, ref ps_sb);
		yield return null;

		ParseInt(dictionary, "attack_id", ref target.attack_id, ref ps_sb);
		yield return null;

		// The only array of longs in this class, read with ParseLongArray.
		ParseLongArray(dictionary, "used_hero_id_list", ref target.used_hero_id_list, ref ps_sb);
		yield return null;

		// The helper list reuses the friend profile struct from the friend replies.
		ParseStructArray_SvFriendProfileData(dictionary, "helper_list", ref target.helper_list, ref ps_sb);
		yield return null;

		// save_data uses the same struct as in the start reply.
		ParseStruct_SvGuildChainSaveData(dictionary, "save_data", ref target.save_data, ref ps_sb);
		yield return null;

		ParseStructArray_SvGuildChainRoundData(dictionary, "follow_ships", ref target.follow_ships, ref ps_sb);
		yield return null;
	}

	/// <summary>
	/// Ten response-specific steps: ships, position, rounds, attack id, one friend hero, the
	/// victory conditions and the save data.
	/// </summary>
	public static IEnumerator ParseClass_GameGuildChainStartQuestBattleResponse(Dictionary<string, object> dictionary, GameGuildChainStartQuestBattleResponse target) {
		StringBuilder ps_sb = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref ps_sb);
		yield return null;

		ParseStructArray_SvShipAllData(dictionary, "enemy_ships", ref target.enemy_ships, ref ps_sb);
		yield return null;

		ParseFloat(dictionary, "enemy_pos_x", ref target.enemy_pos_x, ref ps_sb);
		yield return null;

		ParseFloat(dictionary, "enemy_pos_y", ref target.enemy_pos_y, ref ps_sb);
		yield return null;

		ParseFloat(dictionary, "enemy_dir", ref target.enemy_dir, ref ps_sb);
		yield return null;

		ParseInt(dictionary, "round", ref target.round, ref ps_sb);
		yield return null;

		ParseInt(dictionary, "end_round", ref target.end_round, ref ps_sb);
		yield return null;

		ParseInt(dictionary, "attack_id", ref target.attack_id, ref ps_sb);
		yield return null;

		// friend_hero is a single SvSoldierTeamObj struct, not a list.
		ParseStruct_SvSoldierTeamObj(dictionary, "friend_hero", ref target.friend_hero, ref ps_sb);
		yield return null;

		ParseStructArray_SvVictoryCondition(dictionary, "victory_conditions", ref target.victory_conditions, ref ps_sb);
		yield return null;

		ParseStruct_SvGuildChainSaveData(dictionary, "save_data", ref target.save_data, ref ps_sb);
		yield return null;
	}

	/// <summary>
	/// Reads only the reward item array after the base fields.
	/// </summary>
	public static IEnumerator ParseClass_GameExchangeWantedPosterResponse(Dictionary<string, object> dictionary, GameExchangeWantedPosterResponse target) {
		StringBuilder ps_sb = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref ps_sb);
		yield return null;

		ParseStructArray_SvItemData(dictionary, "rewards", ref target.rewards, ref ps_sb);
		yield return null;
	}

	/// <summary>
	/// Reads the exchange rate array and an int base value.
	/// </summary>
	public static IEnumerator ParseClass_GameGetWantedListResponse(Dictionary<string, object> dictionary, GameGetWantedListResponse target) {
		StringBuilder ps_sb = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref ps_sb);
		yield return null;

		ParseStructArray_SvGuillotineExchangeRate(dictionary, "rate", ref target.rate, ref ps_sb);
		yield return null;

		ParseInt(dictionary, "base_value", ref target.base_value, ref ps_sb);
		yield return null;
	}

	/// <summary>
	/// Reads the updated defenders and two int limits.
	/// </summary>
	public static IEnumerator ParseClass_GameGvgClearDeckResponse(Dictionary<string, object> dictionary, GameGvgClearDeckResponse target) {
		StringBuilder ps_sb = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref ps_sb);
		yield return null;

		ParseStructArray_SvGvGDefender(dictionary, "update_defenders", ref target.update_defenders, ref ps_sb);
		yield return null;

		// Both limits are read as int, one step each.
		ParseInt(dictionary, "defense_deck_limit", ref target.defense_deck_limit, ref ps_sb);
		yield return null;

		ParseInt(dictionary, "location_deck_limit", ref target.location_deck_limit, ref ps_sb);
		yield return null;
	}

	/// <summary>
	/// Reads one result struct of the guild chain result type.
	/// </summary>
	public static IEnumerator ParseClass_GameGvgEndBattleResponse(Dictionary<string, object> dictionary, GameGvgEndBattleResponse target) {
		StringBuilder ps_sb = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref ps_sb);
		yield return null;

		ParseStruct_SvGuildChainQuestResultData(dictionary, "result", ref target.result, ref ps_sb);
		yield return null;
	}

	/// <summary>
	/// Reads the log array, then an int count.
	/// </summary>
	public static IEnumerator ParseClass_GameGvgGetBattleLogResponse(Dictionary<string, object> dictionary, GameGvgGetBattleLogResponse target) {
		StringBuilder ps_sb = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref ps_sb);
		yield return null;

		ParseStructArray_SvGvgBattleLog(dictionary, "logs", ref target.logs, ref ps_sb);
		yield return null;

		// The last step of this method; after it, one more MoveNext returns false.
		ParseInt(dictionary, "max_count", ref target.max_count, ref ps_sb);
		yield return null;
	}
}
