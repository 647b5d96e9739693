/*
 * Builds the POST that sends a guild invite message, carrying only the message text. Create calls
 * the private constructor, which stores msg and registers RequestFactory and ResponseFactory.
 * RequestFactory fills in NetworkContext.commonURL, and RequestFactory_Common posts msg as the
 * single form field.
 */
using UnityEngine;

public class GameGuildSendInviteMsgRequest : ServerWebRequestFunctions {
	public string msg;

	private GameGuildSendInviteMsgRequest(
		  string msg
	) {
		this.ReqFactoryDelegate = this.RequestFactory;
		this.RespFactoryDelegate = ResponseFactory;

		this.msg = msg;
	}

	public static GameGuildSendInviteMsgRequest Create(
		  string msg
	) {
		return new GameGuildSendInviteMsgRequest(
			  msg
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
		// The base URL is joined directly to the relative path, so it needs a trailing slash.
		string url = stBaseURL + "game/GuildSendInviteMsg.do";

		WWWForm form = new WWWForm();
		form.AddField("msg", this.msg);

		ServerWebRequest req = new ServerWebRequest(
			url,
			form,
			rspDelegate,
			rspErrDelegate,
			errmsgHandler,
			errmsgHandlerFatal,
			"GameGuildSendInviteMsg",
			funcs
		);
		// The request is flagged with sessionExist and the SIM server type, the same as the other
		// requests here.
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
		return (new GameGuildSendInviteMsgResponse());
	}
}
