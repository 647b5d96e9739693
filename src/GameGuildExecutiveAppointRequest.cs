/*
 * Sends a guild id, a target user id, a comment and a type id as form fields on a session-bound
 * request to the executive appointment endpoint. Create stores them. RequestFactory supplies the
 * common base URL, and RequestFactory_Common builds the ServerWebRequest and tags it with the name
 * that the response's __type also carries.
 */
using System;
using UnityEngine;

public class GameGuildExecutiveAppointRequest : ServerWebRequestFunctions
{

	public int		guild_id;
	public int		user_id;
	public string	comment;
	public int		type_id;

	//===================
	// コンストラクタ
	//===================
	private GameGuildExecutiveAppointRequest(int guild_id, int user_id, string comment, int type_id)
	{
		ReqFactoryDelegate    = new ServerWebRequestFactoryDelegate(this.RequestFactory);
		RespFactoryDelegate	  = new ServerResponseFactoryDelegate(ResponseFactory);

		this.guild_id = guild_id;
		this.user_id = user_id;
		this.comment = comment;
		this.type_id = type_id;

	}

	public static GameGuildExecutiveAppointRequest Create(int guild_id, int user_id, string comment, int type_id )
	{
		return new GameGuildExecutiveAppointRequest(guild_id, user_id, comment, type_id );
	}

	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL )
	{
		// The endpoint path is appended directly to the base URL, with no separator inserted.
		String url = stBaseURL + "game/GuildExecutiveAppoint.do";

		WWWForm form = new WWWForm();

		form.AddField("guild_id", guild_id.ToString());
		form.AddField("user_id", user_id.ToString());
		// The comment string is added unchanged; only the int fields are converted with ToString.
		form.AddField("comment", comment);
		form.AddField("type_id", type_id.ToString());

		// The name argument matches the __type set by GameGuildExecutiveAppointResponse.
		ServerWebRequest request = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGuildExecutiveAppoint", funcs);
		request.sessionExist = true;
		// Every request class shown targets the SIM server type.
		request.ServerType = SERVER_TYPE.SIM;
		return request;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs )
	{
		return RequestFactory_Common( rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL );
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameGuildExecutiveAppointResponse();
	}

}
