/*
 * Builds the guild member list request and names the response type that will hold its result.
 * Create stores the guild id. The private constructor registers RequestFactory and ResponseFactory
 * in the inherited delegate slots. RequestFactory supplies the base URL, and RequestFactory_Common
 * builds the form and the ServerWebRequest. ResponseFactory returns an empty
 * GameGuildGetMemberResponse whose __type equals this request's tagName.
 */
using UnityEngine;

public class GameGuildGetMemberRequest : ServerWebRequestFunctions
{
	public int guild_id;
	
	/// <summary>
	/// Private, so Create is the only way to get an instance from outside the class.
	/// </summary>
	private GameGuildGetMemberRequest(int guild_id)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.guild_id = guild_id;
	}
	public static GameGuildGetMemberRequest Create(int guild_id)
	{
		return new GameGuildGetMemberRequest(guild_id);
	}
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// The base is joined by plain concatenation, so it must end with a slash: a base ending in
		// "/api/" gives ".../api/game/GuildGetMember.do".
		string url = stBaseURL + "game/GuildGetMember.do";
		WWWForm wf = new WWWForm();
		wf.AddField("guild_id", guild_id.ToString());
		ServerWebRequest request = new ServerWebRequest(url: url, wf: wf, rspDelegate: rspDelegate, rspErrDelegate: rspErrDelegate, errmsgHandler: errmsgHandler, errmsgHandlerFatal: errmsgHandlerFatal, tagName: "GameGuildGetMember", funcs: funcs);
		// Both flags are assigned after the constructor runs, so they override whatever the
		// ServerWebRequest constructor set.
		request.sessionExist = true;
		request.ServerType = SERVER_TYPE.SIM;
		return request;
	}
	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// Always uses NetworkContext.commonURL as the base; call RequestFactory_Common directly to
		// target another base URL.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}
	public static ServerWebResponse ResponseFactory()
	{
		return new GameGuildGetMemberResponse();
	}
}
