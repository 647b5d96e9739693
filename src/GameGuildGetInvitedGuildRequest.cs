/*
 * Requests an array of guild search results from the invited guild endpoint with an empty form, on
 * a session-bound request to the SIM server, paired with GameGuildGetInvitedGuildResponse. The
 * parameterless Create and constructor set only the two delegates. RequestFactory supplies the
 * common base URL to RequestFactory_Common.
 */
using System;
using UnityEngine;

public class GameGuildGetInvitedGuildRequest : ServerWebRequestFunctions
{


	//===================
	// コンストラクタ
	//===================
	private GameGuildGetInvitedGuildRequest()
	{
		ReqFactoryDelegate    = new ServerWebRequestFactoryDelegate(this.RequestFactory);
		RespFactoryDelegate	  = new ServerResponseFactoryDelegate(ResponseFactory);

	}

	public static GameGuildGetInvitedGuildRequest Create()
	{
		return new GameGuildGetInvitedGuildRequest();
	}

	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL )
	{
		String url = stBaseURL + "game/GuildGetInvitedGuild.do";

		// No fields are added, so the form goes out empty.
		WWWForm form = new WWWForm();


		// The name argument matches the response's __type, GameGuildGetInvitedGuild.
		ServerWebRequest request = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGuildGetInvitedGuild", funcs);
		request.sessionExist = true;
		request.ServerType = SERVER_TYPE.SIM;
		return request;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs )
	{
		// Always uses the shared base URL; another host requires calling RequestFactory_Common
		// directly.
		return RequestFactory_Common( rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL );
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameGuildGetInvitedGuildResponse();
	}

}
