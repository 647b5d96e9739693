/*
 * Builds the request that withdraws a guild invitation. Create stores the guild id and user id,
 * and the constructor registers the factory delegates. RequestFactory_Common sends just these two
 * ids as form fields with the session and server flags set. ResponseFactory pairs the request with
 * GameGuildMemberInviteCancelResponse.
 */
using UnityEngine;

public class GameGuildMemberInviteCancelRequest : ServerWebRequestFunctions
{
	public int guild_id;
	public int user_id;
	
	/// <summary>
	/// Private, so instances are created only through Create.
	/// </summary>
	private GameGuildMemberInviteCancelRequest(int guild_id, int user_id)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.guild_id = guild_id;
		this.user_id = user_id;
	}
	public static GameGuildMemberInviteCancelRequest Create(int guild_id, int user_id)
	{
		return new GameGuildMemberInviteCancelRequest(guild_id, user_id);
	}
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// The strings are concatenated directly, so a base ending in "/api/" gives
		// ".../api/game/GuildMemberInviteCancel.do".
		string url = stBaseURL + "game/GuildMemberInviteCancel.do";
		WWWForm wf = new WWWForm();
		// Both ids are sent as decimal text, and no comment field is added for this call.
		wf.AddField("guild_id", guild_id.ToString());
		wf.AddField("user_id", user_id.ToString());
		ServerWebRequest request = new ServerWebRequest(url: url, wf: wf, rspDelegate: rspDelegate, rspErrDelegate: rspErrDelegate, errmsgHandler: errmsgHandler, errmsgHandlerFatal: errmsgHandlerFatal, tagName: "GameGuildMemberInviteCancel", funcs: funcs);
		// Set after construction, so these values override the ServerWebRequest constructor's
		// defaults.
		request.sessionExist = true;
		request.ServerType = SERVER_TYPE.SIM;
		return request;
	}
	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// Uses NetworkContext.commonURL; call RequestFactory_Common directly to use another base.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}
	public static ServerWebResponse ResponseFactory()
	{
		return new GameGuildMemberInviteCancelResponse();
	}
}
