/*
 * Builds the form POST that forcibly removes a user from a guild, with a comment. The private
 * constructor makes Create the only entry point. It stores the values and registers RequestFactory
 * and ResponseFactory as the delegates the base class calls. RequestFactory_Common then turns the
 * stored fields into a ServerWebRequest.
 */
using UnityEngine;

public class GameGuildMemberReleaseForceRequest : ServerWebRequestFunctions {
	public int guild_id;
	public int user_id;
	public string comment;

	private GameGuildMemberReleaseForceRequest(
		  int guild_id
		, int user_id
		, string comment
	) {
		// RequestFactory is bound to this instance, so the request reads these public fields when
		// the delegate runs. It does not capture their values at construction.
		this.ReqFactoryDelegate = this.RequestFactory;
		this.RespFactoryDelegate = ResponseFactory;

		this.guild_id = guild_id;
		this.user_id = user_id;
		this.comment = comment;
	}

	public static GameGuildMemberReleaseForceRequest Create(
		  int guild_id
		, int user_id
		, string comment
	) {
		return new GameGuildMemberReleaseForceRequest(
			  guild_id
			, user_id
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
		// stBaseURL is joined with no separator, so it must already end with a slash.
		string url = stBaseURL + "game/GuildMemberReleaseForce.do";

		WWWForm form = new WWWForm();
		form.AddField("guild_id", this.guild_id.ToString());
		form.AddField("user_id", this.user_id.ToString());
		// The comment is added to the form as given, while ints go as decimal text; for example,
		// user_id 1005 becomes "1005".
		form.AddField("comment", this.comment);

		ServerWebRequest req = new ServerWebRequest(
			url,
			form,
			rspDelegate,
			rspErrDelegate,
			errmsgHandler,
			errmsgHandlerFatal,
			"GameGuildMemberReleaseForce",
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
		return (new GameGuildMemberReleaseForceResponse());
	}
}
