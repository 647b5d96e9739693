/*
 * Fetches data for the guild named by guild_id over a session-bound request to the SIM server, and
 * pairs it with a factory for GameGuildGetDataOtherResponse. Create stores the id. The request
 * pipeline later calls RequestFactory, which passes NetworkContext.commonURL to
 * RequestFactory_Common, where the form and the ServerWebRequest are built.
 */
using System;
using UnityEngine;

public class GameGuildGetDataOtherRequest : ServerWebRequestFunctions
{

	public int		guild_id;

	//===================
	// コンストラクタ
	//===================
	private GameGuildGetDataOtherRequest(int guild_id)
	{
		// Binding RequestFactory to this instance is what lets the pipeline read guild_id later.
		ReqFactoryDelegate    = new ServerWebRequestFactoryDelegate(this.RequestFactory);
		RespFactoryDelegate	  = new ServerResponseFactoryDelegate(ResponseFactory);

		this.guild_id = guild_id;

	}

	public static GameGuildGetDataOtherRequest Create(int guild_id )
	{
		return new GameGuildGetDataOtherRequest(guild_id );
	}

	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL )
	{
		// The base URL and the path are joined with no separator.
		String url = stBaseURL + "game/GuildGetDataOther.do";

		WWWForm form = new WWWForm();

		form.AddField("guild_id", guild_id.ToString());

		// The name given here matches the response's __type.
		ServerWebRequest request = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGuildGetDataOther", funcs);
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
		return new GameGuildGetDataOtherResponse();
	}

}
