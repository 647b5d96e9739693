/*
 * Builds the POST that sends a guild present to one user, identified by target_user_id. The
 * private constructor, reached only through Create, stores the id and registers RequestFactory and
 * ResponseFactory. RequestFactory_Common then posts the id as text, using the base URL that
 * RequestFactory takes from NetworkContext.commonURL.
 */
using UnityEngine;

public class GameGuildSendPresentRequest : ServerWebRequestFunctions {
	public int target_user_id;

	private GameGuildSendPresentRequest(
		  int target_user_id
	) {
		// Registering the bound instance method lets the base class build the request later
		// through the delegate alone.
		this.ReqFactoryDelegate = this.RequestFactory;
		this.RespFactoryDelegate = ResponseFactory;

		this.target_user_id = target_user_id;
	}

	public static GameGuildSendPresentRequest Create(
		  int target_user_id
	) {
		return new GameGuildSendPresentRequest(
			  target_user_id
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
		string url = stBaseURL + "game/GuildSendPresent.do";

		WWWForm form = new WWWForm();
		// The id is sent as decimal text, so 77 becomes "77".
		form.AddField("target_user_id", this.target_user_id.ToString());

		ServerWebRequest req = new ServerWebRequest(
			url,
			form,
			rspDelegate,
			rspErrDelegate,
			errmsgHandler,
			errmsgHandlerFatal,
			"GameGuildSendPresent",
			funcs
		);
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
		return (new GameGuildSendPresentResponse());
	}
}
