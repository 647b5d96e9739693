/*
 * Builds the POST that notifies the server of a recovery in a quest battle, identified by
 * quest_battle_id and recovery_type. Create wraps the private constructor, which stores both
 * values and registers the factories. RequestFactory passes NetworkContext.commonURL to
 * RequestFactory_Common, which sends both as decimal text and returns a ServerWebRequest.
 */
using System;
using UnityEngine;

public class GameNotifyBattleRecoveryRequest : ServerWebRequestFunctions {
	/// <summary>
	/// The battle id is Int64, the same type as quest_battle_id in the next-battle request and
	/// reply.
	/// </summary>
	public Int64 quest_battle_id;
	public int recovery_type;

	private GameNotifyBattleRecoveryRequest(
		  Int64 quest_battle_id
		, int recovery_type
	) {
		this.ReqFactoryDelegate = this.RequestFactory;
		this.RespFactoryDelegate = ResponseFactory;

		this.quest_battle_id = quest_battle_id;
		this.recovery_type = recovery_type;
	}

	public static GameNotifyBattleRecoveryRequest Create(
		  Int64 quest_battle_id
		, int recovery_type
	) {
		return new GameNotifyBattleRecoveryRequest(
			  quest_battle_id
			, recovery_type
		);
	}

	public ServerWebRequest RequestFactory_Common(
		  ServerResponseDelegate rspDelegate
		, ServerResponseDelegate rspErrDelegate
		, ServerWebAccessManager.ErrorMessageHandler errmsgHandler
		, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal
		, ServerWebRequestFunctions funcs
		, string stBaseURL
	) {
		string url = stBaseURL + "game/NotifyBattleRecovery.do";

		WWWForm form = new WWWForm();
		form.AddField("quest_battle_id", this.quest_battle_id.ToString());
		// recovery_type is sent as text, so a value of 2 becomes "2".
		form.AddField("recovery_type", this.recovery_type.ToString());

		ServerWebRequest req = new ServerWebRequest(
			url,
			form,
			rspDelegate,
			rspErrDelegate,
			errmsgHandler,
			errmsgHandlerFatal,
			"GameNotifyBattleRecovery",
			funcs
		);
		// Session and SIM server settings match the other requests.
		req.sessionExist = true;
		req.ServerType = SERVER_TYPE.SIM;
		return req;
	}

	public ServerWebRequest RequestFactory(
		  ServerResponseDelegate rspDelegate
		, ServerResponseDelegate rspErrDelegate
		, ServerWebAccessManager.ErrorMessageHandler errmsgHandler
		, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal
		, ServerWebRequestFunctions funcs
	) {
		return this.RequestFactory_Common(
			rspDelegate,
			rspErrDelegate,
			errmsgHandler,
			errmsgHandlerFatal,
			funcs,
			NetworkContext.commonURL
		);
	}

	public static ServerWebResponse ResponseFactory() {
		return (new GameNotifyBattleRecoveryResponse());
	}
}
