/*
 * Requests the guild command shop lineup with an empty form on a session-bound request to the SIM
 * server, paired with a factory for GameGuildGetCommandShopLineupResponse. Create takes no
 * arguments, so every instance produces the same request. RequestFactory supplies the common base
 * URL and RequestFactory_Common builds the request.
 */
using System;
using UnityEngine;

public class GameGuildGetCommandShopLineupRequest : ServerWebRequestFunctions
{


	//===================
	// コンストラクタ
	//===================
	private GameGuildGetCommandShopLineupRequest()
	{
		// With no fields to store, the delegates are the only state this constructor sets.
		ReqFactoryDelegate    = new ServerWebRequestFactoryDelegate(this.RequestFactory);
		RespFactoryDelegate	  = new ServerResponseFactoryDelegate(ResponseFactory);

	}

	public static GameGuildGetCommandShopLineupRequest Create()
	{
		return new GameGuildGetCommandShopLineupRequest();
	}

	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL )
	{
		String url = stBaseURL + "game/GuildGetCommandShopLineup.do";

		// No fields are added, but the empty form is still handed to ServerWebRequest.
		WWWForm form = new WWWForm();


		ServerWebRequest request = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGuildGetCommandShopLineup", funcs);
		request.sessionExist = true;
		request.ServerType = SERVER_TYPE.SIM;
		return request;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs )
	{
		return RequestFactory_Common( rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL );
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameGuildGetCommandShopLineupResponse();
	}

}
