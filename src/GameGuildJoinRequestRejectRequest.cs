/*
 * Builds the request that rejects a user's request to join a guild. Create captures the guild id,
 * user id and comment, and the constructor registers the factory delegates. RequestFactory_Common
 * posts the three values as form fields with the session and server flags set. ResponseFactory
 * pairs the request with GameGuildJoinRequestRejectResponse.
 */
using UnityEngine;

public class GameGuildJoinRequestRejectRequest : ServerWebRequestFunctions
{
	public int guild_id;
	public int user_id;
	public string comment;
	
	/// <summary>
	/// Private, so instances come only from Create, which forwards its arguments unchanged.
	/// </summary>
	private GameGuildJoinRequestRejectRequest(int guild_id, int user_id, string comment)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.guild_id = guild_id;
		this.user_id = user_id;
		this.comment = comment;
	}
	public static GameGuildJoinRequestRejectRequest Create(int guild_id, int user_id, string comment)
	{
		return new GameGuildJoinRequestRejectRequest(guild_id, user_id, comment);
	}
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// The strings are concatenated directly, so a base ending in "/api/" gives
		// ".../api/game/GuildJoinRequestReject.do".
		string url = stBaseURL + "game/GuildJoinRequestReject.do";
		WWWForm wf = new WWWForm();
		// The ids are sent as decimal strings, so guild 12 is sent as "12".
		wf.AddField("guild_id", guild_id.ToString());
		wf.AddField("user_id", user_id.ToString());
		// comment is passed exactly as given, and no trimming or validation happens here.
		wf.AddField("comment", comment);
		ServerWebRequest request = new ServerWebRequest(url: url, wf: wf, rspDelegate: rspDelegate, rspErrDelegate: rspErrDelegate, errmsgHandler: errmsgHandler, errmsgHandlerFatal: errmsgHandlerFatal, tagName: "GameGuildJoinRequestReject", funcs: funcs);
		// Set after construction, so these values override the ServerWebRequest constructor's
		// defaults.
		request.sessionExist = true;
		request.ServerType = SERVER_TYPE.SIM;
		return request;
	}
	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// Always uses NetworkContext.commonURL as the base URL.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}
	public static ServerWebResponse ResponseFactory()
	{
		return new GameGuildJoinRequestRejectResponse();
	}
}
