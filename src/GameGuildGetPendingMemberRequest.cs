/*
 * Builds the request for a guild's pending members, using the same path as the other guild
 * requests. Create and the private constructor register the factory delegates. RequestFactory
 * supplies NetworkContext.commonURL, and RequestFactory_Common builds a request that carries only
 * the URL and flags. ResponseFactory pairs it with GameGuildGetPendingMemberResponse.
 */
using UnityEngine;

public class GameGuildGetPendingMemberRequest : ServerWebRequestFunctions
{
	
	/// <summary>
	/// Takes no arguments because the form sends no fields, so every instance builds the same
	/// request.
	/// </summary>
	private GameGuildGetPendingMemberRequest()
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
	}
	public static GameGuildGetPendingMemberRequest Create()
	{
		return new GameGuildGetPendingMemberRequest();
	}
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// With a base ending in "/api/", this gives ".../api/game/GuildGetPendingMember.do".
		string url = stBaseURL + "game/GuildGetPendingMember.do";
		// An empty form is still created and passed, so the request is built the same way as the
		// requests that carry fields.
		WWWForm wf = new WWWForm();
		ServerWebRequest request = new ServerWebRequest(url: url, wf: wf, rspDelegate: rspDelegate, rspErrDelegate: rspErrDelegate, errmsgHandler: errmsgHandler, errmsgHandlerFatal: errmsgHandlerFatal, tagName: "GameGuildGetPendingMember", funcs: funcs);
		request.sessionExist = true;
		// Set after construction, so these values override the ServerWebRequest constructor's
		// defaults.
		request.ServerType = SERVER_TYPE.SIM;
		return request;
	}
	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}
	public static ServerWebResponse ResponseFactory()
	{
		return new GameGuildGetPendingMemberResponse();
	}
}
