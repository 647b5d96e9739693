/*
 * Builds the POST that rewrites a guild's profile, keyed by guild id. The profile covers the name,
 * attribute, level and rookie conditions, approval status and comment. Create forwards to the
 * private constructor, which stores all seven values and registers RequestFactory and
 * ResponseFactory with the base class. RequestFactory supplies NetworkContext.commonURL, and
 * RequestFactory_Common copies each value into the form, with ints as decimal text.
 */
using UnityEngine;

public class GameGuildUpdateProfileRequest : ServerWebRequestFunctions {
	public int guild_id;
	public string guild_name;
	public int attribute;
	public int level_condition;
	public int rookie_condition;
	/// <summary>
	/// These share names with the guild search filters and are sent under the same form keys.
	/// </summary>
	public int approve_status;
	public string comment;

	private GameGuildUpdateProfileRequest(
		  int guild_id
		, string guild_name
		, int attribute
		, int level_condition
		, int rookie_condition
		, int approve_status
		, string comment
	) {
		this.ReqFactoryDelegate = this.RequestFactory;
		this.RespFactoryDelegate = ResponseFactory;

		this.guild_id = guild_id;
		this.guild_name = guild_name;
		this.attribute = attribute;
		this.level_condition = level_condition;
		this.rookie_condition = rookie_condition;
		this.approve_status = approve_status;
		this.comment = comment;
	}

	public static GameGuildUpdateProfileRequest Create(
		  int guild_id
		, string guild_name
		, int attribute
		, int level_condition
		, int rookie_condition
		, int approve_status
		, string comment
	) {
		// Several parameters share a type, so a swapped argument compiles without error. The order
		// must match the constructor's.
		return new GameGuildUpdateProfileRequest(
			  guild_id
			, guild_name
			, attribute
			, level_condition
			, rookie_condition
			, approve_status
			, comment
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
		string url = stBaseURL + "game/GuildUpdateProfile.do";

		WWWForm form = new WWWForm();
		form.AddField("guild_id", this.guild_id.ToString());
		// Strings go in unchanged, while the ints become text; for example, approve_status 1 is
		// sent as "1".
		form.AddField("guild_name", this.guild_name);
		form.AddField("attribute", this.attribute.ToString());
		form.AddField("level_condition", this.level_condition.ToString());
		form.AddField("rookie_condition", this.rookie_condition.ToString());
		form.AddField("approve_status", this.approve_status.ToString());
		form.AddField("comment", this.comment);

		ServerWebRequest req = new ServerWebRequest(
			url,
			form,
			rspDelegate,
			rspErrDelegate,
			errmsgHandler,
			errmsgHandlerFatal,
			"GameGuildUpdateProfile",
			funcs
		);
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
		return (new GameGuildUpdateProfileResponse());
	}
}
