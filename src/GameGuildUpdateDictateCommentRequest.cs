/*
 * Builds the POST that replaces a guild's dictate comment, sending the guild id and the new text.
 * Create goes through the private constructor, which stores both values and registers the request
 * and response factories. RequestFactory supplies NetworkContext.commonURL, and
 * RequestFactory_Common puts both values in the form and wraps them in a ServerWebRequest.
 */
using UnityEngine;

public class GameGuildUpdateDictateCommentRequest : ServerWebRequestFunctions {
	public int guild_id;
	public string dictate_comment;

	private GameGuildUpdateDictateCommentRequest(
		  int guild_id
		, string dictate_comment
	) {
		// The delegate reads guild_id and dictate_comment only when it is invoked. Any change to
		// these public fields before then ends up in the request.
		this.ReqFactoryDelegate = this.RequestFactory;
		this.RespFactoryDelegate = ResponseFactory;

		this.guild_id = guild_id;
		this.dictate_comment = dictate_comment;
	}

	public static GameGuildUpdateDictateCommentRequest Create(
		  int guild_id
		, string dictate_comment
	) {
		return new GameGuildUpdateDictateCommentRequest(
			  guild_id
			, dictate_comment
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
		string url = stBaseURL + "game/GuildUpdateDictateComment.do";

		WWWForm form = new WWWForm();
		form.AddField("guild_id", this.guild_id.ToString());
		// The comment text is added unchanged, while guild_id 12 would be sent as "12".
		form.AddField("dictate_comment", this.dictate_comment);

		ServerWebRequest req = new ServerWebRequest(
			url,
			form,
			rspDelegate,
			rspErrDelegate,
			errmsgHandler,
			errmsgHandlerFatal,
			"GameGuildUpdateDictateComment",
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
		return (new GameGuildUpdateDictateCommentResponse());
	}
}
