public partial class ServerResponseParseHelper {
	/// <summary>
	/// Fills a jagged array from the value stored under stName, which must be a list of lists of
	/// dictionaries. When the key exists, target is replaced outright by a new outer array sized to
	/// the outer list. Each row is sized to its own inner list, so rows can differ in length: for
	/// [[{a},{b}],[]] the result has two rows, of lengths 2 and 0. When the key is absent, target
	/// keeps whatever it held, and only a "convert error" line naming the key is added to
	/// stringBuilder.
	/// </summary>
	public static void ParseStructArrayArray_SvUserCP( System.Collections.Generic.Dictionary<string, object> dictionary, string stName, ref SvUserCP[][] target, ref System.Text.StringBuilder stringBuilder )
	{
		// ContainsKey is the only check made. If the key is present but holds null, the cast gives
		// null and the Count read below throws NullReferenceException. A value that is not a
		// List<object> throws InvalidCastException on the cast.
		if( dictionary.ContainsKey( stName ) ){
			var arrayArray = (System.Collections.Generic.List<object>)dictionary[stName];
			// The previous array in target is discarded, not merged. An empty outer list yields a
			// zero-length array, not null.
			target = new SvUserCP[ arrayArray.Count ][];
			// foreach gives no counter, so index tracks the row position. It must advance once per
			// outer element so that row i of the list lands in target[i].
			int index = 0;
			// Typing the loop variable as List<object> makes foreach cast each row. A row of any
			// other type throws InvalidCastException partway through, leaving earlier rows filled
			// and later rows null.
			foreach( System.Collections.Generic.List<object> element in arrayArray  )
			{
				// Row length comes from this inner list alone, so ragged input keeps its shape.
				target[ index ] = new SvUserCP[ element.Count ];
				// index2 restarts at zero for every row. Without this reset, the second row would
				// start writing at the first row's final count and run past its own bounds.
				int index2 = 0;
				foreach( object element2 in element  )
				{
					// The slot gets a newly constructed value before the core parser receives it
					// by reference. The parser therefore works on a constructed instance, not on
					// whatever default the new array slot held.
					target[ index ][ index2 ] = new SvUserCP();
					// Each cell must be a string-keyed dictionary; anything else throws
					// InvalidCastException here.
					var element2Dictionary = (System.Collections.Generic.Dictionary<string, object>) element2;
					// Passing the array cell by ref lets the core parser write straight into
					// target. Passing stringBuilder by ref lets it add its own error lines to the
					// same log this method writes to.
					ParseStruct_SvUserCP_Core( element2Dictionary, ref target[ index ][ index2 ], ref stringBuilder );
					index2++;
				}
				index++;
			}
		}
		else{
			// This is the only line this method itself appends. target is left untouched on this
			// path, so the caller still sees its earlier value, which may be null.
			stringBuilder.AppendLine( "convert error " + stName );
		}
	}
	/// <summary>
	/// Each ParseClass_ method here is a C# iterator, so nothing runs when it is called. Each
	/// MoveNext on the returned enumerator performs exactly one parse step, up to the next yield
	/// return null. The fields common to every response are parsed first, then this type's own
	/// fields in the listed order. Here that makes two steps: the base fields, then "achievements".
	/// A caller that stops enumerating early leaves the later fields of target unset.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameGetUserAchievementResponse( System.Collections.Generic.Dictionary<string, object> dictionary, GameGetUserAchievementResponse target)
	{
		// Iterator methods cannot take ref parameters, so the builder is created locally. It is
		// handed by ref to every helper and lasts for this one enumeration.
		var stringBuilder = new System.Text.StringBuilder();
		// The shared fields are filled before any field specific to this response. Every method in
		// this file keeps that order.
		ParseClass_ServerWebResponse ( dictionary, target, ref stringBuilder );
		// Yielding null hands control back to whatever drives the enumerator between fields. A
		// long response is thus spread over several steps instead of one.
		yield return null;
		// "achievements" is read as an array of SvAchievement straight into the field on target.
		ParseStructArray_SvAchievement ( dictionary, "achievements", ref target.achievements, ref stringBuilder );
		yield return null;
	}
	/// <summary>
	/// Two steps: the base fields, then "next", parsed as a single SvAchievement rather than an
	/// array.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameReceiveUserAchievementItemResponse( System.Collections.Generic.Dictionary<string, object> dictionary, GameReceiveUserAchievementItemResponse target)
	{
		var stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse ( dictionary, target, ref stringBuilder );
		yield return null;
		ParseStruct_SvAchievement ( dictionary, "next", ref target.next, ref stringBuilder );
		yield return null;
	}
	/// <summary>
	/// Two steps; "ranking_rewards" is read as an array of SvRankingRewardInfo.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameAgitoResponse( System.Collections.Generic.Dictionary<string, object> dictionary, GameAgitoResponse target)
	{
		var stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse ( dictionary, target, ref stringBuilder );
		yield return null;
		ParseStructArray_SvRankingRewardInfo ( dictionary, "ranking_rewards", ref target.ranking_rewards, ref stringBuilder );
		yield return null;
	}
	/// <summary>
	/// Three steps, one per string after the base fields: "invite_url" first, then "invite_code".
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_AtomAtomInviteResponse( System.Collections.Generic.Dictionary<string, object> dictionary, AtomAtomInviteResponse target)
	{
		var stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse ( dictionary, target, ref stringBuilder );
		yield return null;
		ParseString ( dictionary, "invite_url", ref target.invite_url, ref stringBuilder );
		yield return null;
		ParseString ( dictionary, "invite_code", ref target.invite_code, ref stringBuilder );
		yield return null;
	}
	/// <summary>
	/// Three steps mixing helpers: "prizepack_id" goes through the integer parser, then "info_msg"
	/// through the string parser.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_AtomAtomRewardResponse( System.Collections.Generic.Dictionary<string, object> dictionary, AtomAtomRewardResponse target)
	{
		var stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse ( dictionary, target, ref stringBuilder );
		yield return null;
		ParseInt ( dictionary, "prizepack_id", ref target.prizepack_id, ref stringBuilder );
		yield return null;
		ParseString ( dictionary, "info_msg", ref target.info_msg, ref stringBuilder );
		yield return null;
	}
	/// <summary>
	/// Two steps. "basedata" is parsed as one BaseData struct inside a single step, so however
	/// large that object is, all of it is handled between the same two yields.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameGetBaseDataResponse( System.Collections.Generic.Dictionary<string, object> dictionary, GameGetBaseDataResponse target)
	{
		var stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse ( dictionary, target, ref stringBuilder );
		yield return null;
		ParseStruct_BaseData ( dictionary, "basedata", ref target.basedata, ref stringBuilder );
		yield return null;
	}
	/// <summary>
	/// Three steps: the "chat" message array first, then the "interval" integer.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_ChatResponse( System.Collections.Generic.Dictionary<string, object> dictionary, ChatResponse target)
	{
		var stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse ( dictionary, target, ref stringBuilder );
		yield return null;
		ParseStructArray_SSvChatMessage ( dictionary, "chat", ref target.chat, ref stringBuilder );
		yield return null;
		ParseInt ( dictionary, "interval", ref target.interval, ref stringBuilder );
		yield return null;
	}
	/// <summary>
	/// Three steps. "room_list" goes through the string-array helper, while "key" is a single
	/// string.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_ChatChatEntryResponse( System.Collections.Generic.Dictionary<string, object> dictionary, ChatChatEntryResponse target)
	{
		var stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse ( dictionary, target, ref stringBuilder );
		yield return null;
		ParseString ( dictionary, "key", ref target.key, ref stringBuilder );
		yield return null;
		ParseStringArray ( dictionary, "room_list", ref target.room_list, ref stringBuilder );
		yield return null;
	}
	/// <summary>
	/// Two steps. This uses the same "group_room_array" key and element type as the room-list
	/// response, so both fill their group_room_array field the same way.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_ChatGroupRoomCreateResponse( System.Collections.Generic.Dictionary<string, object> dictionary, ChatGroupRoomCreateResponse target)
	{
		var stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse ( dictionary, target, ref stringBuilder );
		yield return null;
		ParseStructArray_SSvChatGroupRoom ( dictionary, "group_room_array", ref target.group_room_array, ref stringBuilder );
		yield return null;
	}
	/// <summary>
	/// Only the shared base fields are read. MoveNext returns true once, then false.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_ChatGroupRoomJoinResponse( System.Collections.Generic.Dictionary<string, object> dictionary, ChatGroupRoomJoinResponse target)
	{
		var stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse ( dictionary, target, ref stringBuilder );
		yield return null;
	}
	/// <summary>
	/// Two steps; the field handling is identical to the room-create response.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_ChatGroupRoomListResponse( System.Collections.Generic.Dictionary<string, object> dictionary, ChatGroupRoomListResponse target)
	{
		var stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse ( dictionary, target, ref stringBuilder );
		yield return null;
		ParseStructArray_SSvChatGroupRoom ( dictionary, "group_room_array", ref target.group_room_array, ref stringBuilder );
		yield return null;
	}
	/// <summary>
	/// Three steps: an SSvChatRoom array under "room", then "black_list" as an int array.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_ChatStartResponse( System.Collections.Generic.Dictionary<string, object> dictionary, ChatStartResponse target)
	{
		var stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse ( dictionary, target, ref stringBuilder );
		yield return null;
		ParseStructArray_SSvChatRoom ( dictionary, "room", ref target.room, ref stringBuilder );
		yield return null;
		ParseIntArray ( dictionary, "black_list", ref target.black_list, ref stringBuilder );
		yield return null;
	}
	/// <summary>
	/// Base fields only, in one step.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_ChatUnfairReportResponse( System.Collections.Generic.Dictionary<string, object> dictionary, ChatUnfairReportResponse target)
	{
		var stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse ( dictionary, target, ref stringBuilder );
		yield return null;
	}
	/// <summary>
	/// The longest sequence in this file: the base fields, one SvGameFunctionData struct, then
	/// eighteen strings, each in its own step, for twenty yields in total. "getdata_web_url" is
	/// filled only during the twentieth MoveNext. Code that reads target must therefore wait until
	/// the enumeration has finished.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_CommonGetUrlResponse( System.Collections.Generic.Dictionary<string, object> dictionary, CommonGetUrlResponse target)
	{
		var stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse ( dictionary, target, ref stringBuilder );
		yield return null;
		// "functions" is parsed as one struct, the same type and key the user-data response fills.
		ParseStruct_SvGameFunctionData ( dictionary, "functions", ref target.functions, ref stringBuilder );
		yield return null;
		// Each string is read under its own key into the field of the same name. Reordering these
		// lines changes only which step fills which field.
		ParseString ( dictionary, "asset_bundle_url", ref target.asset_bundle_url, ref stringBuilder );
		yield return null;
		ParseString ( dictionary, "base_data_url", ref target.base_data_url, ref stringBuilder );
		yield return null;
		ParseString ( dictionary, "notice_url", ref target.notice_url, ref stringBuilder );
		yield return null;
		ParseString ( dictionary, "help_url", ref target.help_url, ref stringBuilder );
		yield return null;
		ParseString ( dictionary, "chat_url", ref target.chat_url, ref stringBuilder );
		yield return null;
		ParseString ( dictionary, "banner_web_url", ref target.banner_web_url, ref stringBuilder );
		yield return null;
		ParseString ( dictionary, "banner_asset_url", ref target.banner_asset_url, ref stringBuilder );
		yield return null;
		ParseString ( dictionary, "tokushou_url", ref target.tokushou_url, ref stringBuilder );
		yield return null;
		ParseString ( dictionary, "kiyaku_url", ref target.kiyaku_url, ref stringBuilder );
		yield return null;
		ParseString ( dictionary, "picture_book_url", ref target.picture_book_url, ref stringBuilder );
		yield return null;
		ParseString ( dictionary, "invite_url", ref target.invite_url, ref stringBuilder );
		yield return null;
		ParseString ( dictionary, "contact_url", ref target.contact_url, ref stringBuilder );
		yield return null;
		ParseString ( dictionary, "update_url", ref target.update_url, ref stringBuilder );
		yield return null;
		ParseString ( dictionary, "credit_url", ref target.credit_url, ref stringBuilder );
		yield return null;
		ParseString ( dictionary, "pirate_rank_url", ref target.pirate_rank_url, ref stringBuilder );
		yield return null;
		ParseString ( dictionary, "publishment", ref target.publishment, ref stringBuilder );
		yield return null;
		ParseString ( dictionary, "privacy_web_url", ref target.privacy_web_url, ref stringBuilder );
		yield return null;
		ParseString ( dictionary, "getdata_web_url", ref target.getdata_web_url, ref stringBuilder );
		yield return null;
	}
	/// <summary>
	/// One step; base fields only.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_DbgDbgUserDataResponse( System.Collections.Generic.Dictionary<string, object> dictionary, DbgDbgUserDataResponse target)
	{
		var stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse ( dictionary, target, ref stringBuilder );
		yield return null;
	}
	/// <summary>
	/// Two steps; this uses the same "items" key and SvItemData array as the user-item response.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_DbgGetUserItemResponse( System.Collections.Generic.Dictionary<string, object> dictionary, DbgGetUserItemResponse target)
	{
		var stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse ( dictionary, target, ref stringBuilder );
		yield return null;
		ParseStructArray_SvItemData ( dictionary, "items", ref target.items, ref stringBuilder );
		yield return null;
	}
	/// <summary>
	/// One step; base fields only.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameCollectResourcesResponse( System.Collections.Generic.Dictionary<string, object> dictionary, GameCollectResourcesResponse target)
	{
		var stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse ( dictionary, target, ref stringBuilder );
		yield return null;
	}
	/// <summary>
	/// Four steps: "drama_name" as a string, then "action" and "action_arg" as integers, in that
	/// order.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameGetLoginDramaResponse( System.Collections.Generic.Dictionary<string, object> dictionary, GameGetLoginDramaResponse target)
	{
		var stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse ( dictionary, target, ref stringBuilder );
		yield return null;
		ParseString ( dictionary, "drama_name", ref target.drama_name, ref stringBuilder );
		yield return null;
		ParseInt ( dictionary, "action", ref target.action, ref stringBuilder );
		yield return null;
		ParseInt ( dictionary, "action_arg", ref target.action_arg, ref stringBuilder );
		yield return null;
	}
	/// <summary>
	/// Two steps; "user" is parsed as a single SvFriendProfileData struct.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameGetProfileResponse( System.Collections.Generic.Dictionary<string, object> dictionary, GameGetProfileResponse target)
	{
		var stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse ( dictionary, target, ref stringBuilder );
		yield return null;
		ParseStruct_SvFriendProfileData ( dictionary, "user", ref target.user, ref stringBuilder );
		yield return null;
	}
	/// <summary>
	/// Eight steps in total. The two time-named fields use the long parser, while "user_id" and
	/// "friend_code" use the int parser. A ref argument must match the field's declared type
	/// exactly, so each helper choice is tied to the type of its field on target.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameGetUserDataResponse( System.Collections.Generic.Dictionary<string, object> dictionary, GameGetUserDataResponse target)
	{
		var stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse ( dictionary, target, ref stringBuilder );
		yield return null;
		// "user_guild_data" is parsed as one SvGuildMember struct, ahead of the separate
		// "guild_name" string.
		ParseStruct_SvGuildMember ( dictionary, "user_guild_data", ref target.user_guild_data, ref stringBuilder );
		yield return null;
		ParseString ( dictionary, "guild_name", ref target.guild_name, ref stringBuilder );
		yield return null;
		ParseLong ( dictionary, "last_guild_invite_time", ref target.last_guild_invite_time, ref stringBuilder );
		yield return null;
		ParseInt ( dictionary, "user_id", ref target.user_id, ref stringBuilder );
		yield return null;
		ParseInt ( dictionary, "friend_code", ref target.friend_code, ref stringBuilder );
		yield return null;
		ParseLong ( dictionary, "server_time", ref target.server_time, ref stringBuilder );
		yield return null;
		ParseStruct_SvGameFunctionData ( dictionary, "functions", ref target.functions, ref stringBuilder );
		yield return null;
	}
	/// <summary>
	/// Five steps: the base fields, "user_id", "guild_id", "guild_name", then "server_time" through
	/// the long parser.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameGetUserDataOthersResponse( System.Collections.Generic.Dictionary<string, object> dictionary, GameGetUserDataOthersResponse target)
	{
		var stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse ( dictionary, target, ref stringBuilder );
		yield return null;
		ParseInt ( dictionary, "user_id", ref target.user_id, ref stringBuilder );
		yield return null;
		ParseInt ( dictionary, "guild_id", ref target.guild_id, ref stringBuilder );
		yield return null;
		ParseString ( dictionary, "guild_name", ref target.guild_name, ref stringBuilder );
		yield return null;
		ParseLong ( dictionary, "server_time", ref target.server_time, ref stringBuilder );
		yield return null;
	}
	/// <summary>
	/// Two steps; same shape as the debug item response.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameGetUserItemResponse( System.Collections.Generic.Dictionary<string, object> dictionary, GameGetUserItemResponse target)
	{
		var stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse ( dictionary, target, ref stringBuilder );
		yield return null;
		ParseStructArray_SvItemData ( dictionary, "items", ref target.items, ref stringBuilder );
		yield return null;
	}
	/// <summary>
	/// One step; base fields only, like the several responses that follow with no keys of their
	/// own.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameInputUserNameResponse( System.Collections.Generic.Dictionary<string, object> dictionary, GameInputUserNameResponse target)
	{
		var stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse ( dictionary, target, ref stringBuilder );
		yield return null;
	}
	public static System.Collections.IEnumerator ParseClass_GameSetInfoNeverTodayResponse( System.Collections.Generic.Dictionary<string, object> dictionary, GameSetInfoNeverTodayResponse target)
	{
		var stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse ( dictionary, target, ref stringBuilder );
		yield return null;
	}
	public static System.Collections.IEnumerator ParseClass_GameUseItemResponse( System.Collections.Generic.Dictionary<string, object> dictionary, GameUseItemResponse target)
	{
		var stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse ( dictionary, target, ref stringBuilder );
		yield return null;
	}
	public static System.Collections.IEnumerator ParseClass_GameSetConfigResponse( System.Collections.Generic.Dictionary<string, object> dictionary, GameSetConfigResponse target)
	{
		var stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse ( dictionary, target, ref stringBuilder );
		yield return null;
	}
	/// <summary>
	/// One step; the conquest battle-end response carries no fields beyond the shared ones.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameEndConquestBattleResponse( System.Collections.Generic.Dictionary<string, object> dictionary, GameEndConquestBattleResponse target)
	{
		var stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse ( dictionary, target, ref stringBuilder );
		yield return null;
	}
	public static System.Collections.IEnumerator ParseClass_GameEntryConquestResponse( System.Collections.Generic.Dictionary<string, object> dictionary, GameEntryConquestResponse target)
	{
		var stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse ( dictionary, target, ref stringBuilder );
		yield return null;
	}
	/// <summary>
	/// Two steps. "is_end_conquest_battle" is read with the int parser, as in the map, ready and
	/// result responses.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameForceEndConquestBattleResponse( System.Collections.Generic.Dictionary<string, object> dictionary, GameForceEndConquestBattleResponse target)
	{
		var stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse ( dictionary, target, ref stringBuilder );
		yield return null;
		ParseInt ( dictionary, "is_end_conquest_battle", ref target.is_end_conquest_battle, ref stringBuilder );
		yield return null;
	}
	/// <summary>
	/// Three steps: "map_id" first, then "base_info" as a ConquestMapHubDefenseDeckData array.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameGetConquestBaseInfoResponse( System.Collections.Generic.Dictionary<string, object> dictionary, GameGetConquestBaseInfoResponse target)
	{
		var stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse ( dictionary, target, ref stringBuilder );
		yield return null;
		ParseInt ( dictionary, "map_id", ref target.map_id, ref stringBuilder );
		yield return null;
		ParseStructArray_ConquestMapHubDefenseDeckData ( dictionary, "base_info", ref target.base_info, ref stringBuilder );
		yield return null;
	}
	/// <summary>
	/// Three steps. The attack and defense logs are two separate structs of different types, read
	/// under "attack_logs" and "defense_logs".
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameGetConquestLogResponse( System.Collections.Generic.Dictionary<string, object> dictionary, GameGetConquestLogResponse target)
	{
		var stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse ( dictionary, target, ref stringBuilder );
		yield return null;
		ParseStruct_SvConquestBattleAttackLogs ( dictionary, "attack_logs", ref target.attack_logs, ref stringBuilder );
		yield return null;
		ParseStruct_SvConquestBattleDefenceLogs ( dictionary, "defense_logs", ref target.defense_logs, ref stringBuilder );
		yield return null;
	}
	/// <summary>
	/// Eight steps. Of the scalar fields, only "battle_finish_time" goes through the long parser;
	/// "opponent_user_name" is the one string. The "enemy_base_status" array of
	/// ConquestMapHubAttackData comes last.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameGetConquestMapResponse( System.Collections.Generic.Dictionary<string, object> dictionary, GameGetConquestMapResponse target)
	{
		var stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse ( dictionary, target, ref stringBuilder );
		yield return null;
		ParseInt ( dictionary, "is_end_conquest_battle", ref target.is_end_conquest_battle, ref stringBuilder );
		yield return null;
		ParseInt ( dictionary, "opponent_user_id", ref target.opponent_user_id, ref stringBuilder );
		yield return null;
		ParseInt ( dictionary, "opponent_user_level", ref target.opponent_user_level, ref stringBuilder );
		yield return null;
		ParseString ( dictionary, "opponent_user_name", ref target.opponent_user_name, ref stringBuilder );
		yield return null;
		ParseLong ( dictionary, "battle_finish_time", ref target.battle_finish_time, ref stringBuilder );
		yield return null;
		ParseInt ( dictionary, "clear_rate", ref target.clear_rate, ref stringBuilder );
		yield return null;
		ParseStructArray_ConquestMapHubAttackData ( dictionary, "enemy_base_status", ref target.enemy_base_status, ref stringBuilder );
		yield return null;
	}
	/// <summary>
	/// Five steps: "is_battle", then two struct arrays of different types under "enemy_list" and
	/// "skill_list", then "enable_skill_total_num".
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameMatchingConquestBattleResponse( System.Collections.Generic.Dictionary<string, object> dictionary, GameMatchingConquestBattleResponse target)
	{
		var stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse ( dictionary, target, ref stringBuilder );
		yield return null;
		ParseInt ( dictionary, "is_battle", ref target.is_battle, ref stringBuilder );
		yield return null;
		ParseStructArray_SvConquestMatchingData ( dictionary, "enemy_list", ref target.enemy_list, ref stringBuilder );
		yield return null;
		ParseStructArray_SvConquestUserSkillInfo ( dictionary, "skill_list", ref target.skill_list, ref stringBuilder );
		yield return null;
		ParseInt ( dictionary, "enable_skill_total_num", ref target.enable_skill_total_num, ref stringBuilder );
		yield return null;
	}
	/// <summary>
	/// One step; base fields only.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameOpenConquestBattleResponse( System.Collections.Generic.Dictionary<string, object> dictionary, GameOpenConquestBattleResponse target)
	{
		var stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse ( dictionary, target, ref stringBuilder );
		yield return null;
	}
	/// <summary>
	/// Seven steps. The same SvReadyConquestSkill array parser is called twice, first for
	/// "selected_skill_passive" and then for "selected_skill_active", each into its own field.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameReadyConquestBattleResponse( System.Collections.Generic.Dictionary<string, object> dictionary, GameReadyConquestBattleResponse target)
	{
		var stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse ( dictionary, target, ref stringBuilder );
		yield return null;
		ParseInt ( dictionary, "usable_hero_max_num", ref target.usable_hero_max_num, ref stringBuilder );
		yield return null;
		// "opponent_data" uses the same SvConquestBattleData struct parser as the start-battle
		// response.
		ParseStruct_SvConquestBattleData ( dictionary, "opponent_data", ref target.opponent_data, ref stringBuilder );
		yield return null;
		ParseStruct_SvConquestBattleUsedHeroInfos ( dictionary, "used_hero_infos", ref target.used_hero_infos, ref stringBuilder );
		yield return null;
		ParseInt ( dictionary, "is_end_conquest_battle", ref target.is_end_conquest_battle, ref stringBuilder );
		yield return null;
		ParseStructArray_SvReadyConquestSkill ( dictionary, "selected_skill_passive", ref target.selected_skill_passive, ref stringBuilder );
		yield return null;
		ParseStructArray_SvReadyConquestSkill ( dictionary, "selected_skill_active", ref target.selected_skill_active, ref stringBuilder );
		yield return null;
	}
	/// <summary>
	/// Four steps: an int flag, then "result" as one ConquestResult struct and "leader" as one
	/// SvConquestHeroIcon.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameResultConquestBattleResponse( System.Collections.Generic.Dictionary<string, object> dictionary, GameResultConquestBattleResponse target)
	{
		var stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse ( dictionary, target, ref stringBuilder );
		yield return null;
		ParseInt ( dictionary, "is_end_conquest_battle", ref target.is_end_conquest_battle, ref stringBuilder );
		yield return null;
		ParseStruct_ConquestResult ( dictionary, "result", ref target.result, ref stringBuilder );
		yield return null;
		ParseStruct_SvConquestHeroIcon ( dictionary, "leader", ref target.leader, ref stringBuilder );
		yield return null;
	}
	/// <summary>
	/// One step; base fields only.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameSetConquestDeckResponse( System.Collections.Generic.Dictionary<string, object> dictionary, GameSetConquestDeckResponse target)
	{
		var stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse ( dictionary, target, ref stringBuilder );
		yield return null;
	}
	/// <summary>
	/// Two steps; only "opponent_data" follows the base fields.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameStartConquestBattleResponse( System.Collections.Generic.Dictionary<string, object> dictionary, GameStartConquestBattleResponse target)
	{
		var stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse ( dictionary, target, ref stringBuilder );
		yield return null;
		ParseStruct_SvConquestBattleData ( dictionary, "opponent_data", ref target.opponent_data, ref stringBuilder );
		yield return null;
	}
	/// <summary>
	/// Four steps; the three integers are parsed in the order "next_gold", "next_material",
	/// "now_site_level".
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameUpgradeConquestBaseResponse( System.Collections.Generic.Dictionary<string, object> dictionary, GameUpgradeConquestBaseResponse target)
	{
		var stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse ( dictionary, target, ref stringBuilder );
		yield return null;
		ParseInt ( dictionary, "next_gold", ref target.next_gold, ref stringBuilder );
		yield return null;
		ParseInt ( dictionary, "next_material", ref target.next_material, ref stringBuilder );
		yield return null;
		ParseInt ( dictionary, "now_site_level", ref target.now_site_level, ref stringBuilder );
		yield return null;
	}
	/// <summary>
	/// Three steps: "state", then "new_badge_flags", both read as ints.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_CroproCroProJoinStateResponse( System.Collections.Generic.Dictionary<string, object> dictionary, CroproCroProJoinStateResponse target)
	{
		var stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse ( dictionary, target, ref stringBuilder );
		yield return null;
		ParseInt ( dictionary, "state", ref target.state, ref stringBuilder );
		yield return null;
		ParseInt ( dictionary, "new_badge_flags", ref target.new_badge_flags, ref stringBuilder );
		yield return null;
	}
	/// <summary>
	/// Two steps; "missions" is read as an SvDailyMission array.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameGetUserDailyMissionResponse( System.Collections.Generic.Dictionary<string, object> dictionary, GameGetUserDailyMissionResponse target)
	{
		var stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse ( dictionary, target, ref stringBuilder );
		yield return null;
		ParseStructArray_SvDailyMission ( dictionary, "missions", ref target.missions, ref stringBuilder );
		yield return null;
	}
	/// <summary>
	/// One step; base fields only.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameReceiveUserDailyMissionItemResponse( System.Collections.Generic.Dictionary<string, object> dictionary, GameReceiveUserDailyMissionItemResponse target)
	{
		var stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse ( dictionary, target, ref stringBuilder );
		yield return null;
	}
	public static System.Collections.IEnumerator ParseClass_GameExchageDockyardPointResponse( System.Collections.Generic.Dictionary<string, object> dictionary, GameExchageDockyardPointResponse target)
	{
		var stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse ( dictionary, target, ref stringBuilder );
		yield return null;
	}
	/// <summary>
	/// Six steps. "refresh_unix_time" goes through the long parser, then come two arrays of
	/// different item types, then the "is_renewed" and "reset_cp" integers.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameGetDockyardLineupResponse( System.Collections.Generic.Dictionary<string, object> dictionary, GameGetDockyardLineupResponse target)
	{
		var stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse ( dictionary, target, ref stringBuilder );
		yield return null;
		ParseLong ( dictionary, "refresh_unix_time", ref target.refresh_unix_time, ref stringBuilder );
		yield return null;
		ParseStructArray_SvUserDockyardItemData ( dictionary, "dockyard_items", ref target.dockyard_items, ref stringBuilder );
		yield return null;
		ParseStructArray_SvUserPremiumItemData ( dictionary, "premium_items", ref target.premium_items, ref stringBuilder );
		yield return null;
		ParseInt ( dictionary, "is_renewed", ref target.is_renewed, ref stringBuilder );
		yield return null;
		ParseInt ( dictionary, "reset_cp", ref target.reset_cp, ref stringBuilder );
		yield return null;
	}
	/// <summary>
	/// One step; base fields only.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GamePurchaseDockyardItemResponse( System.Collections.Generic.Dictionary<string, object> dictionary, GamePurchaseDockyardItemResponse target)
	{
		var stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse ( dictionary, target, ref stringBuilder );
		yield return null;
	}
	/// <summary>
	/// Three steps. The "dockyard_items" and "reset_cp" keys are the same as in the lineup
	/// response, but the premium list, the refresh time and the renewal flag are not read.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameResetUserDockyardLineupResponse( System.Collections.Generic.Dictionary<string, object> dictionary, GameResetUserDockyardLineupResponse target)
	{
		var stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse ( dictionary, target, ref stringBuilder );
		yield return null;
		ParseStructArray_SvUserDockyardItemData ( dictionary, "dockyard_items", ref target.dockyard_items, ref stringBuilder );
		yield return null;
		ParseInt ( dictionary, "reset_cp", ref target.reset_cp, ref stringBuilder );
		yield return null;
	}
	/// <summary>
	/// One step; base fields only.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameDojoGetActiveLogResponse( System.Collections.Generic.Dictionary<string, object> dictionary, GameDojoGetActiveLogResponse target)
	{
		var stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse ( dictionary, target, ref stringBuilder );
		yield return null;
	}
	/// <summary>
	/// Two steps; "dojo_data" is one SvDojoData struct.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameDojoGetDataResponse( System.Collections.Generic.Dictionary<string, object> dictionary, GameDojoGetDataResponse target)
	{
		var stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse ( dictionary, target, ref stringBuilder );
		yield return null;
		ParseStruct_SvDojoData ( dictionary, "dojo_data", ref target.dojo_data, ref stringBuilder );
		yield return null;
	}
	public static System.Collections.IEnumerator ParseClass_GameDojoSendPresentResponse( System.Collections.Generic.Dictionary<string, object> dictionary, GameDojoSendPresentResponse target)
	{
		var stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse ( dictionary, target, ref stringBuilder );
		yield return null;
	}
	/// <summary>
	/// Two steps; "exchange_items" is read as an SvUserExchangeShopLineup array.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameGetUserExchangeShopLineupResponse( System.Collections.Generic.Dictionary<string, object> dictionary, GameGetUserExchangeShopLineupResponse target)
	{
		var stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse ( dictionary, target, ref stringBuilder );
		yield return null;
		ParseStructArray_SvUserExchangeShopLineup ( dictionary, "exchange_items", ref target.exchange_items, ref stringBuilder );
		yield return null;
	}
	/// <summary>
	/// Two steps. "result" is parsed as a single SvUserExchangeShopLineup, the element type of the
	/// lineup array above.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GamePurchaseExchangeShopItemResponse( System.Collections.Generic.Dictionary<string, object> dictionary, GamePurchaseExchangeShopItemResponse target)
	{
		var stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse ( dictionary, target, ref stringBuilder );
		yield return null;
		ParseStruct_SvUserExchangeShopLineup ( dictionary, "result", ref target.result, ref stringBuilder );
		yield return null;
	}
	public static System.Collections.IEnumerator ParseClass_DbgDbgFriendResponse( System.Collections.Generic.Dictionary<string, object> dictionary, DbgDbgFriendResponse target)
	{
		var stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse ( dictionary, target, ref stringBuilder );
		yield return null;
	}
	/// <summary>
	/// One step; base fields only, the last response handled here.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_GameAcceptFriendRequestResponse( System.Collections.Generic.Dictionary<string, object> dictionary, GameAcceptFriendRequestResponse target)
	{
		var stringBuilder = new System.Text.StringBuilder();
		ParseClass_ServerWebResponse ( dictionary, target, ref stringBuilder );
		yield return null;
	}
}
