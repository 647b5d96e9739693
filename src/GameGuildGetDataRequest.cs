/*
 * Requests guild data with no form fields, unlike the guild_id-based request, and pairs it with a
 * factory for GameGuildGetDataResponse. The constructor only wires the two delegates. The form is
 * empty and the request is marked session-bound for the SIM server.
 */
using System;
using UnityEngine;

public class GameGuildGetDataRequest : ServerWebRequestFunctions
{


	//===================
	// コンストラクタ
	//===================
	private GameGuildGetDataRequest()
	{
		ReqFactoryDelegate    = new ServerWebRequestFactoryDelegate(this.RequestFactory);
		RespFactoryDelegate	  = new ServerResponseFactoryDelegate(ResponseFactory);

	}

	public static GameGuildGetDataRequest Create()
	{
		return new GameGuildGetDataRequest();
	}

	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL )
	{
		String url = stBaseURL + "game/GuildGetData.do";

		// No fields are added, and the empty form is still passed to ServerWebRequest.
		WWWForm form = new WWWForm();


		ServerWebRequest request = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGuildGetData", funcs);
		request.sessionExist = true;
		request.ServerType = SERVER_TYPE.SIM;
		return request;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs )
	{
		// Uses the shared base URL; calling RequestFactory_Common directly allows another base.
		return RequestFactory_Common( rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL );
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameGuildGetDataResponse();
	}

}
