/*
 * Packages the inputs for founding a guild into a session-bound request to the guild creation
 * endpoint, and supplies the factory for its response type. Create copies all ten values into
 * public fields. The pipeline later invokes RequestFactory through the delegate, which fixes the
 * base URL to NetworkContext.commonURL and lets RequestFactory_Common build the form. The fields
 * are public and are read only when the form is built, so edits made between Create and that call
 * go into the request.
 */
using System;
using UnityEngine;

public class GameGuildCreateRequest : ServerWebRequestFunctions
{

	public int		user_id;
	public Int64	uniq_hero_id;
	public Int64	uniq_ship_id;
	public string	guild_name;
	public int		leader_user_id;
	public int		attribute;
	public int		level_condition;
	public int		rookie_condition;
	public int		approve_status;
	public string	comment;

	//===================
	// コンストラクタ
	//===================
	private GameGuildCreateRequest(int user_id, Int64 uniq_hero_id, Int64 uniq_ship_id, string guild_name, int leader_user_id, int attribute, int level_condition, int rookie_condition, int approve_status, string comment)
	{
		// RequestFactory is bound to this instance so it can read the fields, while
		// ResponseFactory is static because a response needs no request state.
		ReqFactoryDelegate    = new ServerWebRequestFactoryDelegate(this.RequestFactory);
		RespFactoryDelegate	  = new ServerResponseFactoryDelegate(ResponseFactory);

		this.user_id = user_id;
		this.uniq_hero_id = uniq_hero_id;
		this.uniq_ship_id = uniq_ship_id;
		this.guild_name = guild_name;
		this.leader_user_id = leader_user_id;
		this.attribute = attribute;
		this.level_condition = level_condition;
		this.rookie_condition = rookie_condition;
		this.approve_status = approve_status;
		this.comment = comment;

	}

	public static GameGuildCreateRequest Create(int user_id, Int64 uniq_hero_id, Int64 uniq_ship_id, string guild_name, int leader_user_id, int attribute, int level_condition, int rookie_condition, int approve_status, string comment )
	{
		return new GameGuildCreateRequest(user_id, uniq_hero_id, uniq_ship_id, guild_name, leader_user_id, attribute, level_condition, rookie_condition, approve_status, comment );
	}

	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL )
	{
		String url = stBaseURL + "game/GuildCreate.do";

		WWWForm form = new WWWForm();

		form.AddField("user_id", user_id.ToString());
		// Int64 ids are sent as their decimal text, the same as the int fields, so the form holds
		// only strings.
		form.AddField("uniq_hero_id", uniq_hero_id.ToString());
		form.AddField("uniq_ship_id", uniq_ship_id.ToString());
		// Text fields go in as they are, without ToString, unlike the numeric ones.
		form.AddField("guild_name", guild_name);
		form.AddField("leader_user_id", leader_user_id.ToString());
		form.AddField("attribute", attribute.ToString());
		form.AddField("level_condition", level_condition.ToString());
		form.AddField("rookie_condition", rookie_condition.ToString());
		form.AddField("approve_status", approve_status.ToString());
		form.AddField("comment", comment);

		ServerWebRequest request = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGuildCreate", funcs);
		// Marks the call as needing an existing session, as every request class here does.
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
		return new GameGuildCreateResponse();
	}

}
