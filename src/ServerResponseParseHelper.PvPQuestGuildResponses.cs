/*
 * Fills typed response objects from a dictionary of string keys to object values, covering PvP
 * battle, inbox, quest, expedition and guild responses. Every method follows one pattern. It makes
 * a new StringBuilder, fills the common fields through ParseClass_ServerWebResponse, then reads
 * each response-specific key with the matching ParseInt, ParseLong, ParseFloat, ParseIntArray,
 * ParseStruct_ or ParseStructArray_ helper from other parts of this partial class. Each method is
 * an iterator that yields null after every step, so nothing is parsed until the caller starts
 * stepping it, and the target is complete only once the enumerator has run out. One builder goes
 * by ref through every call for a single response and is never shared between responses.
 */
using System.Collections.Generic;
using System.Collections;
using System.Text;
using UnityEngine;

public partial class ServerResponseParseHelper
{
	/// <summary>
	/// Has no keys beyond the common ones, so it has one step. The first MoveNext fills the common
	/// fields and yields, and the second returns false. Other methods in this file with the same
	/// shape behave the same way.
	/// </summary>
	public static IEnumerator ParseClass_GameDeleteMessageInboxResponse( Dictionary<string,object> dictionary, GameDeleteMessageInboxResponse target )
	{
		// Each call gets a fresh builder, so nothing from another response's parse is carried
		// over. Because it is passed by ref, a helper could swap the instance, and every later
		// call in this method would then see the new one.
		StringBuilder sb = new StringBuilder();
		// Iterator bodies are deferred, so this line runs on the first MoveNext, not when the
		// method is called. The common fields are therefore always set before any
		// response-specific field.
		ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary,target, ref sb);

		// Every yield null hands control back to the caller. Under a Unity coroutine, the next
		// step then waits a frame, which spreads one response over several frames.
		yield return null;
	}

	/// <summary>
	/// Has five yields, so a caller stepping it once per frame finishes it on the sixth MoveNext.
	/// If any helper throws, the exception leaves MoveNext and the later fields keep whatever
	/// values they had.
	/// </summary>
	public static IEnumerator ParseClass_GameEndPvPBattleResponse( Dictionary<string,object> dictionary, GameEndPvPBattleResponse target )
	{
		StringBuilder sb = new StringBuilder();
		ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary,target, ref sb);

		yield return null;

		// Every field is passed with ref, which C# allows only for fields and not for properties.
		// Turning items or any target field here into a property would stop this line from
		// compiling.
		ServerResponseParseHelper.ParseStructArray_SvItemData(dictionary, "items", ref target.items, ref sb);

		yield return null;

		// Here the "result" key is read as SvPvPResultData. Other methods read the same key into
		// SvQuestResultData, SvGuildShopCommand or SvGuildShopItem, so the key alone does not fix
		// the shape.
		ServerResponseParseHelper.ParseStruct_SvPvPResultData(dictionary, "result", ref target.result, ref sb);

		yield return null;

		// The same levelup helper runs at the end of a quest battle. Both responses fill this
		// struct only after their result step.
		ServerResponseParseHelper.ParseStruct_SvLevelupData(dictionary, "levelup", ref target.levelup, ref sb);

		yield return null;
		// Read last, after all the struct steps. A caller that reads the target before the
		// enumerator finishes may see this int still unset.
		ParseInt( dictionary, "is_tapjoy_btn_enable", ref target.is_tapjoy_btn_enable, ref sb );
		yield return null;
	}

	/// <summary>
	/// The attack and defence logs come from separate keys, and each array gets its own step. The
	/// attack list is always filled one step before the defence list.
	/// </summary>
	public static IEnumerator ParseClass_GameGetPvPLogResponse( Dictionary<string,object> dictionary, GameGetPvPLogResponse target )
	{
		StringBuilder sb = new StringBuilder();
		ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary,target, ref sb);

		yield return null;

		// With a null target, this ref target.logs_attack argument throws NullReferenceException
		// when the step is reached, unless the common-field helper has already failed.
		ServerResponseParseHelper.ParseStructArray_SvPvPBattleAttackLog(dictionary, "logs_attack", ref target.logs_attack, ref sb);

		yield return null;

		ServerResponseParseHelper.ParseStructArray_SvPvPBattleDefenceLog(dictionary, "logs_defence", ref target.logs_defence, ref sb);

		yield return null;
	}

	/// <summary>
	/// Reads opponent_data as one SvPvPBattleData struct here. The regular ready response reads the
	/// same key as an array.
	/// </summary>
	public static IEnumerator ParseClass_GameGetPvPOpponentResponse( Dictionary<string,object> dictionary, GameGetPvPOpponentResponse target )
	{
		StringBuilder sb = new StringBuilder();
		ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary,target, ref sb);

		yield return null;

		// The opponent struct is filled before the point data, so a partly stepped target has
		// opponent data but no points yet.
		ServerResponseParseHelper.ParseStruct_SvPvPBattleData(dictionary, "opponent_data", ref target.opponent_data, ref sb);

		yield return null;

		ServerResponseParseHelper.ParseStruct_SvPvPPointData(dictionary, "points", ref target.points, ref sb);

		yield return null;
	}

	public static IEnumerator ParseClass_GameOpenMessageInboxResponse( Dictionary<string,object> dictionary, GameOpenMessageInboxResponse target )
	{
		StringBuilder sb = new StringBuilder();
		ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary,target, ref sb);

		yield return null;
	}

	public static IEnumerator ParseClass_GameOpenPvPLogResponse( Dictionary<string,object> dictionary, GameOpenPvPLogResponse target )
	{
		StringBuilder sb = new StringBuilder();
		ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary,target, ref sb);

		yield return null;
	}

	public static IEnumerator ParseClass_GamePurchaseProductResponse( Dictionary<string,object> dictionary, GamePurchaseProductResponse target )
	{
		StringBuilder sb = new StringBuilder();
		ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary,target, ref sb);

		yield return null;
	}

	/// <summary>
	/// Has the same shape as the simulation ready response further down: the common fields, then
	/// one opponent_data struct.
	/// </summary>
	public static IEnumerator ParseClass_GameReadyImitationPvPBattleResponse( Dictionary<string,object> dictionary, GameReadyImitationPvPBattleResponse target )
	{
		StringBuilder sb = new StringBuilder();
		ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary,target, ref sb);

		yield return null;

		ServerResponseParseHelper.ParseStruct_SvPvPBattleData(dictionary, "opponent_data", ref target.opponent_data, ref sb);

		yield return null;
	}

	/// <summary>
	/// The only method that reads opponent_data through ParseStructArray_SvPvPBattleData. A ref
	/// argument must match the parameter type exactly, so this target's field must stay an array,
	/// and switching it to the single-struct helper would not compile.
	/// </summary>
	public static IEnumerator ParseClass_GameReadyPvPBattleResponse( Dictionary<string,object> dictionary, GameReadyPvPBattleResponse target )
	{
		StringBuilder sb = new StringBuilder();
		ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary,target, ref sb);

		yield return null;

		ServerResponseParseHelper.ParseStructArray_SvPvPBattleData(dictionary, "opponent_data", ref target.opponent_data, ref sb);

		yield return null;
		// The gold value is read after the opponent array, so it is the last field set on this
		// target.
		ParseInt( dictionary, "next_ready_req_gold", ref target.next_ready_req_gold, ref sb );
		yield return null;
	}

	public static IEnumerator ParseClass_GameReadySimulationPvPBattleResponse( Dictionary<string,object> dictionary, GameReadySimulationPvPBattleResponse target )
	{
		StringBuilder sb = new StringBuilder();
		ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary,target, ref sb);

		yield return null;

		ServerResponseParseHelper.ParseStruct_SvPvPBattleData(dictionary, "opponent_data", ref target.opponent_data, ref sb);

		yield return null;
	}

	public static IEnumerator ParseClass_GameReceiveItemInboxResponse( Dictionary<string,object> dictionary, GameReceiveItemInboxResponse target )
	{
		StringBuilder sb = new StringBuilder();
		ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary,target, ref sb);

		yield return null;
	}

	/// <summary>
	/// Fills three specific values in order: the battle id, the friend hero team, then the
	/// opponent. That gives four yields in all.
	/// </summary>
	public static IEnumerator ParseClass_GameStartPvPBattleResponse( Dictionary<string,object> dictionary, GameStartPvPBattleResponse target )
	{
		StringBuilder sb = new StringBuilder();
		ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary,target, ref sb);

		yield return null;
		// Read with ParseLong, so pvp_battle_id on the target must be declared long for the ref
		// argument to compile.
		ParseLong( dictionary, "pvp_battle_id", ref target.pvp_battle_id, ref sb );
		yield return null;

		ServerResponseParseHelper.ParseStruct_SvSoldierTeamObj(dictionary, "friend_hero", ref target.friend_hero, ref sb);

		yield return null;

		ServerResponseParseHelper.ParseStruct_SvPvPBattleData(dictionary, "opponent_data", ref target.opponent_data, ref sb);

		yield return null;
	}

	public static IEnumerator ParseClass_GameAcceptUserQuestResponse( Dictionary<string,object> dictionary, GameAcceptUserQuestResponse target )
	{
		StringBuilder sb = new StringBuilder();
		ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary,target, ref sb);

		yield return null;
	}

	/// <summary>
	/// Reads the same SvQuestResultData "result" as the quest battle end and the treasure box
	/// responses, but fills nothing else.
	/// </summary>
	public static IEnumerator ParseClass_GameEndExpeditionBattleResponse( Dictionary<string,object> dictionary, GameEndExpeditionBattleResponse target )
	{
		StringBuilder sb = new StringBuilder();
		ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary,target, ref sb);

		yield return null;

		ServerResponseParseHelper.ParseStruct_SvQuestResultData(dictionary, "result", ref target.result, ref sb);

		yield return null;
	}

	/// <summary>
	/// Has six yields and so needs seven MoveNext calls. It is one of the longer parses here,
	/// though the guild data and next quest battle responses have eight yields each.
	/// </summary>
	public static IEnumerator ParseClass_GameEndQuestBattleResponse( Dictionary<string,object> dictionary, GameEndQuestBattleResponse target )
	{
		StringBuilder sb = new StringBuilder();
		ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary,target, ref sb);

		yield return null;

		ServerResponseParseHelper.ParseStruct_SvQuestResultData(dictionary, "result", ref target.result, ref sb);

		yield return null;

		ServerResponseParseHelper.ParseStruct_SvLevelupData(dictionary, "levelup", ref target.levelup, ref sb);

		yield return null;
		// The quest id sits between the levelup struct and the raid boss struct, so after this
		// step the target has result, levelup and the id, but no discovered_enemy yet.
		ParseInt( dictionary, "open_quest_id", ref target.open_quest_id, ref sb );
		yield return null;

		// discovered_enemy goes into a SvRaidBoss struct. It is the only place in this file that
		// reads that type.
		ServerResponseParseHelper.ParseStruct_SvRaidBoss(dictionary, "discovered_enemy", ref target.discovered_enemy, ref sb);

		yield return null;
		ParseInt( dictionary, "is_tapjoy_btn_enable", ref target.is_tapjoy_btn_enable, ref sb );
		yield return null;
	}

	/// <summary>
	/// helper_list uses the same SvFriendProfileData array helper as the expedition ready response.
	/// </summary>
	public static IEnumerator ParseClass_GameGetBattleHelperListResponse( Dictionary<string,object> dictionary, GameGetBattleHelperListResponse target )
	{
		StringBuilder sb = new StringBuilder();
		ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary,target, ref sb);

		yield return null;

		ServerResponseParseHelper.ParseStructArray_SvFriendProfileData(dictionary, "helper_list", ref target.helper_list, ref sb);

		yield return null;
	}

	public static IEnumerator ParseClass_GameGetTagGaugeInfoResponse( Dictionary<string,object> dictionary, GameGetTagGaugeInfoResponse target )
	{
		StringBuilder sb = new StringBuilder();
		ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary,target, ref sb);

		yield return null;

		ServerResponseParseHelper.ParseStruct_SvTagProgress(dictionary, "tag_progress", ref target.tag_progress, ref sb);

		yield return null;
	}

	public static IEnumerator ParseClass_GameGetUserAreaResponse( Dictionary<string,object> dictionary, GameGetUserAreaResponse target )
	{
		StringBuilder sb = new StringBuilder();
		ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary,target, ref sb);

		yield return null;
		// areas is the only key in this file read with ParseIntArray, so the target field must be
		// an int array.
		ParseIntArray( dictionary, "areas", ref target.areas, ref sb );
		yield return null;
	}

	public static IEnumerator ParseClass_GameGetUserQuestResponse( Dictionary<string,object> dictionary, GameGetUserQuestResponse target )
	{
		StringBuilder sb = new StringBuilder();
		ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary,target, ref sb);

		yield return null;

		ServerResponseParseHelper.ParseStructArray_SvQuestAllData(dictionary, "quests", ref target.quests, ref sb);

		yield return null;
	}

	/// <summary>
	/// Reads four ints one step each, then one struct. The next_reward struct is set only on the
	/// sixth step, after my_point and my_rank.
	/// </summary>
	public static IEnumerator ParseClass_GameGetUserTravelEventDataResponse( Dictionary<string,object> dictionary, GameGetUserTravelEventDataResponse target )
	{
		StringBuilder sb = new StringBuilder();
		ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary,target, ref sb);

		yield return null;
		// Each int gets its own yield, so in a partly stepped target, is_event can be set while
		// the later ints are not.
		ParseInt( dictionary, "is_event", ref target.is_event, ref sb );
		yield return null;
		ParseInt( dictionary, "is_info_enable", ref target.is_info_enable, ref sb );
		yield return null;
		ParseInt( dictionary, "my_point", ref target.my_point, ref sb );
		yield return null;
		ParseInt( dictionary, "my_rank", ref target.my_rank, ref sb );
		yield return null;

		ServerResponseParseHelper.ParseStruct_SvTravelPointNextReward(dictionary, "next_reward", ref target.next_reward, ref sb);

		yield return null;
	}

	/// <summary>
	/// Fills guild_data as a single SvGuildData, the same as the other-guild data response. The
	/// invited guild, join request and search responses read the same key as an array of
	/// SvGuildSearchResult.
	/// </summary>
	public static IEnumerator ParseClass_GameGuildCreateResponse( Dictionary<string,object> dictionary, GameGuildCreateResponse target )
	{
		StringBuilder sb = new StringBuilder();
		ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary,target, ref sb);

		yield return null;

		ServerResponseParseHelper.ParseStruct_SvGuildData(dictionary, "guild_data", ref target.guild_data, ref sb);

		yield return null;
	}

	public static IEnumerator ParseClass_GameGuildExecutiveAppointResponse( Dictionary<string,object> dictionary, GameGuildExecutiveAppointResponse target )
	{
		StringBuilder sb = new StringBuilder();
		ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary,target, ref sb);

		yield return null;
	}

	/// <summary>
	/// After the common fields, only the todays_chat_gain_num int is read.
	/// </summary>
	public static IEnumerator ParseClass_GameGuildGainPointByChatResponse( Dictionary<string,object> dictionary, GameGuildGainPointByChatResponse target )
	{
		StringBuilder sb = new StringBuilder();
		ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary,target, ref sb);

		yield return null;
		ParseInt( dictionary, "todays_chat_gain_num", ref target.todays_chat_gain_num, ref sb );
		yield return null;
	}

	public static IEnumerator ParseClass_GameGuildGetActiveLogResponse( Dictionary<string,object> dictionary, GameGuildGetActiveLogResponse target )
	{
		StringBuilder sb = new StringBuilder();
		ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary,target, ref sb);

		yield return null;

		ServerResponseParseHelper.ParseStructArray_SvGuildActiveLog(dictionary, "logs", ref target.logs, ref sb);

		yield return null;
	}

	/// <summary>
	/// The lineup and the active commands are two arrays from two keys. active_commands uses the
	/// ParseStructArray_SvGuildCampagin helper, which the shop command purchase response calls too.
	/// </summary>
	public static IEnumerator ParseClass_GameGuildGetCommandShopLineupResponse( Dictionary<string,object> dictionary, GameGuildGetCommandShopLineupResponse target )
	{
		StringBuilder sb = new StringBuilder();
		ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary,target, ref sb);

		yield return null;

		ServerResponseParseHelper.ParseStructArray_SvGuildShopCommand(dictionary, "lineup", ref target.lineup, ref sb);

		yield return null;

		ServerResponseParseHelper.ParseStructArray_SvGuildCampagin(dictionary, "active_commands", ref target.active_commands, ref sb);

		yield return null;
	}

	/// <summary>
	/// Has eight yields, so it finishes on the ninth MoveNext. guild_data, the shop items, the
	/// guild event array and the chain reward are set in that order before the gvg values.
	/// </summary>
	public static IEnumerator ParseClass_GameGuildGetDataResponse( Dictionary<string,object> dictionary, GameGuildGetDataResponse target )
	{
		StringBuilder sb = new StringBuilder();
		ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary,target, ref sb);

		yield return null;

		ServerResponseParseHelper.ParseStruct_SvGuildData(dictionary, "guild_data", ref target.guild_data, ref sb);

		yield return null;

		// Reads an array of SvGuildShopItem, while the guild shop item purchase response reads one
		// SvGuildShopItem under the key "result".
		ServerResponseParseHelper.ParseStructArray_SvGuildShopItem(dictionary, "guild_shop_items", ref target.guild_shop_items, ref sb);

		yield return null;

		// guild_event is an array of SvCampaignData here. The shop command purchase reads one
		// SvCampaignData from occur_campaign.
		ServerResponseParseHelper.ParseStructArray_SvCampaignData(dictionary, "guild_event", ref target.guild_event, ref sb);

		yield return null;

		ServerResponseParseHelper.ParseStruct_SvRankingRewardInfo(dictionary, "guild_chain_reward", ref target.guild_chain_reward, ref sb);

		yield return null;
		// An int phase value sits between the chain reward struct and the two gvg result structs.
		// It is set before the term result, which is set before the season result.
		ParseInt( dictionary, "guild_gvg_phase", ref target.guild_gvg_phase, ref sb );
		yield return null;

		ServerResponseParseHelper.ParseStruct_SvGvGTermResult(dictionary, "gvg_term_result", ref target.gvg_term_result, ref sb);

		yield return null;

		ServerResponseParseHelper.ParseStruct_SvGvGSeasonResult(dictionary, "gvg_season_result", ref target.gvg_season_result, ref sb);

		yield return null;
	}

	public static IEnumerator ParseClass_GameGuildGetDataOtherResponse( Dictionary<string,object> dictionary, GameGuildGetDataOtherResponse target )
	{
		StringBuilder sb = new StringBuilder();
		ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary,target, ref sb);

		yield return null;

		ServerResponseParseHelper.ParseStruct_SvGuildData(dictionary, "guild_data", ref target.guild_data, ref sb);

		yield return null;
	}

	/// <summary>
	/// Has the same shape as the member list response: one SvGuildMember array under "member".
	/// </summary>
	public static IEnumerator ParseClass_GameGuildGetInviteMemberResponse( Dictionary<string,object> dictionary, GameGuildGetInviteMemberResponse target )
	{
		StringBuilder sb = new StringBuilder();
		ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary,target, ref sb);

		yield return null;

		ServerResponseParseHelper.ParseStructArray_SvGuildMember(dictionary, "member", ref target.member, ref sb);

		yield return null;
	}

	/// <summary>
	/// Reads "guild_data" as an array of SvGuildSearchResult, unlike the create and get-data
	/// responses, which read it as one SvGuildData. The target field type must match whichever
	/// helper is called.
	/// </summary>
	public static IEnumerator ParseClass_GameGuildGetInvitedGuildResponse( Dictionary<string,object> dictionary, GameGuildGetInvitedGuildResponse target )
	{
		StringBuilder sb = new StringBuilder();
		ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary,target, ref sb);

		yield return null;

		ServerResponseParseHelper.ParseStructArray_SvGuildSearchResult(dictionary, "guild_data", ref target.guild_data, ref sb);

		yield return null;
	}

	public static IEnumerator ParseClass_GameGuildGetJoinRequestResponse( Dictionary<string,object> dictionary, GameGuildGetJoinRequestResponse target )
	{
		StringBuilder sb = new StringBuilder();
		ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary,target, ref sb);

		yield return null;

		ServerResponseParseHelper.ParseStructArray_SvGuildSearchResult(dictionary, "guild_data", ref target.guild_data, ref sb);

		yield return null;
	}

	public static IEnumerator ParseClass_GameGuildGetMemberResponse( Dictionary<string,object> dictionary, GameGuildGetMemberResponse target )
	{
		StringBuilder sb = new StringBuilder();
		ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary,target, ref sb);

		yield return null;

		ServerResponseParseHelper.ParseStructArray_SvGuildMember(dictionary, "member", ref target.member, ref sb);

		yield return null;
	}

	/// <summary>
	/// Fills my_info as one SvGuildMember, then member as an array of the same element type.
	/// my_info is always set a step before the list.
	/// </summary>
	public static IEnumerator ParseClass_GameGuildGetPendingMemberResponse( Dictionary<string,object> dictionary, GameGuildGetPendingMemberResponse target )
	{
		StringBuilder sb = new StringBuilder();
		ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary,target, ref sb);

		yield return null;

		ServerResponseParseHelper.ParseStruct_SvGuildMember(dictionary, "my_info", ref target.my_info, ref sb);

		yield return null;

		ServerResponseParseHelper.ParseStructArray_SvGuildMember(dictionary, "member", ref target.member, ref sb);

		yield return null;
	}

	public static IEnumerator ParseClass_GameGuildJoinRequestResponse( Dictionary<string,object> dictionary, GameGuildJoinRequestResponse target )
	{
		StringBuilder sb = new StringBuilder();
		ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary,target, ref sb);

		yield return null;
		// accept_status is the only specific field, read as an int after the common fields.
		ParseInt( dictionary, "accept_status", ref target.accept_status, ref sb );
		yield return null;
	}

	public static IEnumerator ParseClass_GameGuildJoinRequestAcceptResponse( Dictionary<string,object> dictionary, GameGuildJoinRequestAcceptResponse target )
	{
		StringBuilder sb = new StringBuilder();
		ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary,target, ref sb);

		yield return null;
	}

	public static IEnumerator ParseClass_GameGuildJoinRequestCancelResponse( Dictionary<string,object> dictionary, GameGuildJoinRequestCancelResponse target )
	{
		StringBuilder sb = new StringBuilder();
		ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary,target, ref sb);

		yield return null;
	}

	public static IEnumerator ParseClass_GameGuildJoinRequestRejectResponse( Dictionary<string,object> dictionary, GameGuildJoinRequestRejectResponse target )
	{
		StringBuilder sb = new StringBuilder();
		ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary,target, ref sb);

		yield return null;
	}

	public static IEnumerator ParseClass_GameGuildMemberInviteResponse( Dictionary<string,object> dictionary, GameGuildMemberInviteResponse target )
	{
		StringBuilder sb = new StringBuilder();
		ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary,target, ref sb);

		yield return null;
	}

	public static IEnumerator ParseClass_GameGuildMemberInviteAcceptResponse( Dictionary<string,object> dictionary, GameGuildMemberInviteAcceptResponse target )
	{
		StringBuilder sb = new StringBuilder();
		ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary,target, ref sb);

		yield return null;
	}

	public static IEnumerator ParseClass_GameGuildMemberInviteCancelResponse( Dictionary<string,object> dictionary, GameGuildMemberInviteCancelResponse target )
	{
		StringBuilder sb = new StringBuilder();
		ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary,target, ref sb);

		yield return null;
	}

	public static IEnumerator ParseClass_GameGuildMemberInviteRejectResponse( Dictionary<string,object> dictionary, GameGuildMemberInviteRejectResponse target )
	{
		StringBuilder sb = new StringBuilder();
		ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary,target, ref sb);

		yield return null;
	}

	public static IEnumerator ParseClass_GameGuildMemberReleaseResponse( Dictionary<string,object> dictionary, GameGuildMemberReleaseResponse target )
	{
		StringBuilder sb = new StringBuilder();
		ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary,target, ref sb);

		yield return null;
	}

	public static IEnumerator ParseClass_GameGuildMemberReleaseForceResponse( Dictionary<string,object> dictionary, GameGuildMemberReleaseForceResponse target )
	{
		StringBuilder sb = new StringBuilder();
		ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary,target, ref sb);

		yield return null;
	}

	public static IEnumerator ParseClass_GameGuildSearchResponse( Dictionary<string,object> dictionary, GameGuildSearchResponse target )
	{
		StringBuilder sb = new StringBuilder();
		ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary,target, ref sb);

		yield return null;

		ServerResponseParseHelper.ParseStructArray_SvGuildSearchResult(dictionary, "guild_data", ref target.guild_data, ref sb);

		yield return null;
	}

	/// <summary>
	/// last_guild_invite_time is read with ParseLong, so the target field must be long for the ref
	/// argument to compile.
	/// </summary>
	public static IEnumerator ParseClass_GameGuildSendInviteMsgResponse( Dictionary<string,object> dictionary, GameGuildSendInviteMsgResponse target )
	{
		StringBuilder sb = new StringBuilder();
		ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary,target, ref sb);

		yield return null;
		ParseLong( dictionary, "last_guild_invite_time", ref target.last_guild_invite_time, ref sb );
		yield return null;
	}

	public static IEnumerator ParseClass_GameGuildSendPresentResponse( Dictionary<string,object> dictionary, GameGuildSendPresentResponse target )
	{
		StringBuilder sb = new StringBuilder();
		ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary,target, ref sb);

		yield return null;
	}

	public static IEnumerator ParseClass_GameGuildUpdateDictateCommentResponse( Dictionary<string,object> dictionary, GameGuildUpdateDictateCommentResponse target )
	{
		StringBuilder sb = new StringBuilder();
		ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary,target, ref sb);

		yield return null;
	}

	public static IEnumerator ParseClass_GameGuildUpdateMemberProfileResponse( Dictionary<string,object> dictionary, GameGuildUpdateMemberProfileResponse target )
	{
		StringBuilder sb = new StringBuilder();
		ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary,target, ref sb);

		yield return null;
		// hero_power and ship_power are separate int steps, with hero_power always filled first.
		ParseInt( dictionary, "hero_power", ref target.hero_power, ref sb );
		yield return null;
		ParseInt( dictionary, "ship_power", ref target.ship_power, ref sb );
		yield return null;
	}

	public static IEnumerator ParseClass_GameGuildUpdateProfileResponse( Dictionary<string,object> dictionary, GameGuildUpdateProfileResponse target )
	{
		StringBuilder sb = new StringBuilder();
		ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary,target, ref sb);

		yield return null;

		// guild_profile is read into one SvGuildProfile. It is the only place in this file that
		// uses that helper.
		ServerResponseParseHelper.ParseStruct_SvGuildProfile(dictionary, "guild_profile", ref target.guild_profile, ref sb);

		yield return null;
	}

	/// <summary>
	/// Has eight yields, so it finishes on the ninth MoveNext. It fills the battle id, the enemy
	/// ship array, the victory conditions, three floats and an int, in that order.
	/// </summary>
	public static IEnumerator ParseClass_GameNextQuestBattleResponse( Dictionary<string,object> dictionary, GameNextQuestBattleResponse target )
	{
		StringBuilder sb = new StringBuilder();
		ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary,target, ref sb);

		yield return null;
		// The quest battle id is read as a long, the same as the PvP battle id in the start
		// response.
		ParseLong( dictionary, "quest_battle_id", ref target.quest_battle_id, ref sb );
		yield return null;

		ServerResponseParseHelper.ParseStructArray_SvShipAllData(dictionary, "enemy_ships", ref target.enemy_ships, ref sb);

		yield return null;

		ServerResponseParseHelper.ParseStructArray_SvVictoryCondition(dictionary, "victory_conditions", ref target.victory_conditions, ref sb);

		yield return null;
		// enemy_pos_x, enemy_pos_y and enemy_dir are the only float reads in this file. Each needs
		// a float field on the target for its ref argument.
		ParseFloat( dictionary, "enemy_pos_x", ref target.enemy_pos_x, ref sb );
		yield return null;
		ParseFloat( dictionary, "enemy_pos_y", ref target.enemy_pos_y, ref sb );
		yield return null;
		ParseFloat( dictionary, "enemy_dir", ref target.enemy_dir, ref sb );
		yield return null;
		ParseInt( dictionary, "sp_ship_num", ref target.sp_ship_num, ref sb );
		yield return null;
	}

	public static IEnumerator ParseClass_GameNotifyBattleRecoveryResponse( Dictionary<string,object> dictionary, GameNotifyBattleRecoveryResponse target )
	{
		StringBuilder sb = new StringBuilder();
		ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary,target, ref sb);

		yield return null;
		// continue_num and recovery_num are read as two separate int steps.
		ParseInt( dictionary, "continue_num", ref target.continue_num, ref sb );
		yield return null;
		ParseInt( dictionary, "recovery_num", ref target.recovery_num, ref sb );
		yield return null;
	}

	public static IEnumerator ParseClass_GameOpenAreaResponse( Dictionary<string,object> dictionary, GameOpenAreaResponse target )
	{
		StringBuilder sb = new StringBuilder();
		ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary,target, ref sb);

		yield return null;

		// hero_data is read into one SvUserHeroData after the common fields.
		ServerResponseParseHelper.ParseStruct_SvUserHeroData(dictionary, "hero_data", ref target.hero_data, ref sb);

		yield return null;
	}

	public static IEnumerator ParseClass_GameOpenAwakeningQuestResponse( Dictionary<string,object> dictionary, GameOpenAwakeningQuestResponse target )
	{
		StringBuilder sb = new StringBuilder();
		ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary,target, ref sb);

		yield return null;
		// The awakening and special quest open responses share this shape: the common fields, then
		// one int quest_id.
		ParseInt( dictionary, "quest_id", ref target.quest_id, ref sb );
		yield return null;
	}

	public static IEnumerator ParseClass_GameOpenLockQuestResponse( Dictionary<string,object> dictionary, GameOpenLockQuestResponse target )
	{
		StringBuilder sb = new StringBuilder();
		ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary,target, ref sb);

		yield return null;
	}

	public static IEnumerator ParseClass_GameOpenSpecialQuestResponse( Dictionary<string,object> dictionary, GameOpenSpecialQuestResponse target )
	{
		StringBuilder sb = new StringBuilder();
		ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary,target, ref sb);

		yield return null;
		ParseInt( dictionary, "quest_id", ref target.quest_id, ref sb );
		yield return null;
	}

	public static IEnumerator ParseClass_GameOpenTreasureBoxResponse( Dictionary<string,object> dictionary, GameOpenTreasureBoxResponse target )
	{
		StringBuilder sb = new StringBuilder();
		ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary,target, ref sb);

		yield return null;

		// "result" is read as SvQuestResultData, the same type used by both battle end responses.
		ServerResponseParseHelper.ParseStruct_SvQuestResultData(dictionary, "result", ref target.result, ref sb);

		yield return null;
	}

	public static IEnumerator ParseClass_GamePurchaseGuildCommandItemResponse( Dictionary<string,object> dictionary, GamePurchaseGuildCommandItemResponse target )
	{
		StringBuilder sb = new StringBuilder();
		ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary,target, ref sb);

		yield return null;

		// The command item purchase and the shop command purchase both read "result" as one
		// SvGuildShopCommand. The get-lineup response reads that type as an array under "lineup".
		ServerResponseParseHelper.ParseStruct_SvGuildShopCommand(dictionary, "result", ref target.result, ref sb);

		yield return null;
	}

	public static IEnumerator ParseClass_GamePurchaseGuildShopCommandResponse( Dictionary<string,object> dictionary, GamePurchaseGuildShopCommandResponse target )
	{
		StringBuilder sb = new StringBuilder();
		ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary,target, ref sb);

		yield return null;

		ServerResponseParseHelper.ParseStruct_SvGuildShopCommand(dictionary, "result", ref target.result, ref sb);

		yield return null;

		ServerResponseParseHelper.ParseStructArray_SvGuildCampagin(dictionary, "active_commands", ref target.active_commands, ref sb);

		yield return null;

		// occur_campaign is one SvCampaignData, read after active_commands, so it is the last
		// field set on this target.
		ServerResponseParseHelper.ParseStruct_SvCampaignData(dictionary, "occur_campaign", ref target.occur_campaign, ref sb);

		yield return null;
	}

	public static IEnumerator ParseClass_GamePurchaseGuildShopItemResponse( Dictionary<string,object> dictionary, GamePurchaseGuildShopItemResponse target )
	{
		StringBuilder sb = new StringBuilder();
		ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary,target, ref sb);

		yield return null;

		// Here "result" is one SvGuildShopItem, the same element type that the guild data response
		// reads as an array.
		ServerResponseParseHelper.ParseStruct_SvGuildShopItem(dictionary, "result", ref target.result, ref sb);

		yield return null;
	}

	/// <summary>
	/// Fills enemy_ships, helper_list and save_data in that order. The enemy ships use the same
	/// SvShipAllData array helper as the next quest battle response.
	/// </summary>
	public static IEnumerator ParseClass_GameReadyExpeditionBattleResponse( Dictionary<string,object> dictionary, GameReadyExpeditionBattleResponse target )
	{
		StringBuilder sb = new StringBuilder();
		ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary,target, ref sb);

		yield return null;

		ServerResponseParseHelper.ParseStructArray_SvShipAllData(dictionary, "enemy_ships", ref target.enemy_ships, ref sb);

		yield return null;

		ServerResponseParseHelper.ParseStructArray_SvFriendProfileData(dictionary, "helper_list", ref target.helper_list, ref sb);

		yield return null;

		// save_data is the only SvExpeditionSaveData read in this file. It is filled on the last
		// step, so it is unset until the fourth MoveNext runs.
		ServerResponseParseHelper.ParseStruct_SvExpeditionSaveData(dictionary, "save_data", ref target.save_data, ref sb);

		yield return null;
	}
}
