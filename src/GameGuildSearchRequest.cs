/*
 * Builds the guild search POST from a name and four integer filters. Create wraps the private
 * constructor, which stores the filters and registers this object's RequestFactory and the static
 * ResponseFactory with the base class. RequestFactory passes NetworkContext.commonURL to
 * RequestFactory_Common, which copies each filter into the form and returns a ServerWebRequest.
 * The reply becomes a GameGuildSearchResponse.
 */
using UnityEngine;

public class GameGuildSearchRequest : ServerWebRequestFunctions {
	public string guild_name;
	public int attribute;
	public int level_condition;
	public int rookie_condition;
	public int approve_status;

	private GameGuildSearchRequest(
		  string guild_name
		, int attribute
		, int level_condition
		, int rookie_condition
		, int approve_status
	) {
		this.ReqFactoryDelegate = this.RequestFactory;
		this.RespFactoryDelegate = ResponseFactory;

		this.guild_name = guild_name;
		this.attribute = attribute;
		this.level_condition = level_condition;
		this.rookie_condition = rookie_condition;
		this.approve_status = approve_status;
	}

	public static GameGuildSearchRequest Create(
		  string guild_name
		, int attribute
		, int level_condition
		, int rookie_condition
		, int approve_status
	) {
		return new GameGuildSearchRequest(
			  guild_name
			, attribute
			, level_condition
			, rookie_condition
			, approve_status
		);
	}

	public ServerWebRequest RequestFactory_Common(
		  ServerResponseDelegate rspDelegate
		, ServerResponseDelegate rspErrDelegate
		, ServerWebAccessManager.ErrorMessageHandler errmsgHandler
		, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal
		, ServerWebRequestFunctions funcs
		, string stBaseURL
	) {
		string url = stBaseURL + "game/GuildSearch.do";

		WWWForm form = new WWWForm();
		// guild_name is passed through unchanged, while the four filters are sent as decimal text;
		// for example, level_condition 30 becomes "30".
		form.AddField("guild_name", this.guild_name);
		form.AddField("attribute", this.attribute.ToString());
		form.AddField("level_condition", this.level_condition.ToString());
		form.AddField("rookie_condition", this.rookie_condition.ToString());
		form.AddField("approve_status", this.approve_status.ToString());

		ServerWebRequest req = new ServerWebRequest(
			url,
			form,
			rspDelegate,
			rspErrDelegate,
			errmsgHandler,
			errmsgHandlerFatal,
			"GameGuildSearch",
			funcs
		);
		// Every request shown here sets these two flags the same way: sessionExist to true and
		// ServerType to SIM.
		req.sessionExist = true;
		req.ServerType = SERVER_TYPE.SIM;
		return req;
	}

	public ServerWebRequest RequestFactory(
		  ServerResponseDelegate rspDelegate
		, ServerResponseDelegate rspErrDelegate
		, ServerWebAccessManager.ErrorMessageHandler errmsgHandler
		, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal
		, ServerWebRequestFunctions funcs
	) {
		// Only the base URL is added at this layer. A caller that needs another base can call
		// RequestFactory_Common directly.
		return this.RequestFactory_Common(
			rspDelegate,
			rspErrDelegate,
			errmsgHandler,
			errmsgHandlerFatal,
			funcs,
			NetworkContext.commonURL
		);
	}

	public static ServerWebResponse ResponseFactory() {
		return (new GameGuildSearchResponse());
	}
}
