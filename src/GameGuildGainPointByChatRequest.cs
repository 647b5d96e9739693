/*
 * Reports a user id to the chat point gain endpoint through a session-bound request, and pairs it
 * with a factory for the response holding todays_chat_gain_num. Create stores the id, and the form
 * is built later when the request pipeline calls RequestFactory.
 */
using System;
using UnityEngine;

public class GameGuildGainPointByChatRequest : ServerWebRequestFunctions
{

	public int		user_id;

	//===================
	// コンストラクタ
	//===================
	private GameGuildGainPointByChatRequest(int user_id)
	{
		// The delegate captures this instance, so each call to it builds a fresh form.
		ReqFactoryDelegate    = new ServerWebRequestFactoryDelegate(this.RequestFactory);
		RespFactoryDelegate	  = new ServerResponseFactoryDelegate(ResponseFactory);

		// Read each time RequestFactory runs, so changing it after Create changes what is sent.
		this.user_id = user_id;

	}

	public static GameGuildGainPointByChatRequest Create(int user_id )
	{
		return new GameGuildGainPointByChatRequest(user_id );
	}

	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL )
	{
		// For a base ending in '/', the final URL is base + 'game/GuildGainPointByChat.do'.
		String url = stBaseURL + "game/GuildGainPointByChat.do";

		WWWForm form = new WWWForm();

		form.AddField("user_id", user_id.ToString());

		ServerWebRequest request = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGuildGainPointByChat", funcs);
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
		return new GameGuildGainPointByChatResponse();
	}

}
