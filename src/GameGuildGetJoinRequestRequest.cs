/*
 * Requests guild search results from the join request endpoint with an empty form, on a
 * session-bound request to the SIM server, paired with GameGuildGetJoinRequestResponse. Create
 * takes no arguments, so instances differ only in the delegates they hold. RequestFactory supplies
 * the common base URL.
 */
using System;
using UnityEngine;

public class GameGuildGetJoinRequestRequest : ServerWebRequestFunctions
{


	//===================
	// コンストラクタ
	//===================
	private GameGuildGetJoinRequestRequest()
	{
		ReqFactoryDelegate    = new ServerWebRequestFactoryDelegate(this.RequestFactory);
		RespFactoryDelegate	  = new ServerResponseFactoryDelegate(ResponseFactory);

	}

	public static GameGuildGetJoinRequestRequest Create()
	{
		return new GameGuildGetJoinRequestRequest();
	}

	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL )
	{
		// With a base ending in '/', this gives base + 'game/GuildGetJoinRequest.do'.
		String url = stBaseURL + "game/GuildGetJoinRequest.do";

		// The form stays empty; nothing is added before it is passed on.
		WWWForm form = new WWWForm();


		ServerWebRequest request = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGuildGetJoinRequest", funcs);
		request.sessionExist = true;
		// Uses the same session flag and server type as every other request class in this set.
		request.ServerType = SERVER_TYPE.SIM;
		return request;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs )
	{
		return RequestFactory_Common( rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL );
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameGuildGetJoinRequestResponse();
	}

}
