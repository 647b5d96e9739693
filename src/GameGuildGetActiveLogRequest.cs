/*
 * Requests the activity log of the guild given by guild_id as a session-bound request to the SIM
 * server, with GameGuildGetActiveLogResponse as the response type. Create captures the id. The
 * pipeline later calls RequestFactory, which forwards to RequestFactory_Common with
 * NetworkContext.commonURL.
 */
using System;
using UnityEngine;

public class GameGuildGetActiveLogRequest : ServerWebRequestFunctions
{

	public int		guild_id;

	//===================
	// コンストラクタ
	//===================
	private GameGuildGetActiveLogRequest(int guild_id)
	{
		ReqFactoryDelegate    = new ServerWebRequestFactoryDelegate(this.RequestFactory);
		RespFactoryDelegate	  = new ServerResponseFactoryDelegate(ResponseFactory);

		this.guild_id = guild_id;

	}

	public static GameGuildGetActiveLogRequest Create(int guild_id )
	{
		return new GameGuildGetActiveLogRequest(guild_id );
	}

	/// <summary>
	/// Because the base URL is a parameter, a caller can point the same form at another host, but
	/// RequestFactory always passes the common URL.
	/// </summary>
	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL )
	{
		String url = stBaseURL + "game/GuildGetActiveLog.do";

		WWWForm form = new WWWForm();

		// The id is sent as decimal text, and a value of 0 or a negative value is not rejected
		// here.
		form.AddField("guild_id", guild_id.ToString());

		ServerWebRequest request = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGuildGetActiveLog", funcs);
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
		return new GameGuildGetActiveLogResponse();
	}

}
