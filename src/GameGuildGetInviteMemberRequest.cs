/*
 * Requests the invite member list for the guild given by guild_id over a session-bound request to
 * the SIM server, with GameGuildGetInviteMemberResponse as the reply type. Create stores the id.
 * RequestFactory later hands NetworkContext.commonURL to RequestFactory_Common, which builds the
 * one-field form and the ServerWebRequest.
 */
using System;
using UnityEngine;

public class GameGuildGetInviteMemberRequest : ServerWebRequestFunctions
{

	public int		guild_id;

	//===================
	// コンストラクタ
	//===================
	private GameGuildGetInviteMemberRequest(int guild_id)
	{
		// The instance-bound RequestFactory reads guild_id when it runs, so the value sent is the
		// field's value at that moment.
		ReqFactoryDelegate    = new ServerWebRequestFactoryDelegate(this.RequestFactory);
		RespFactoryDelegate	  = new ServerResponseFactoryDelegate(ResponseFactory);

		this.guild_id = guild_id;

	}

	public static GameGuildGetInviteMemberRequest Create(int guild_id )
	{
		return new GameGuildGetInviteMemberRequest(guild_id );
	}

	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL )
	{
		// The path is joined directly to the base URL.
		String url = stBaseURL + "game/GuildGetInviteMember.do";

		WWWForm form = new WWWForm();

		// The id becomes decimal text; for example, 1234 is sent as "1234".
		form.AddField("guild_id", guild_id.ToString());

		ServerWebRequest request = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGuildGetInviteMember", funcs);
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
		return new GameGuildGetInviteMemberResponse();
	}

}
