/*
 * Builds the POST that updates a guild member profile from a guild id, hero and ship ids, and a
 * comment. The private constructor, called only from Create, stores the four values and registers
 * the factories. RequestFactory passes NetworkContext.commonURL to RequestFactory_Common, which
 * writes the values as form fields. It returns a ServerWebRequest whose reply becomes a
 * GameGuildUpdateMemberProfileResponse.
 */
using System;
using UnityEngine;

public class GameGuildUpdateMemberProfileRequest : ServerWebRequestFunctions {
	public int guild_id;
	/// <summary>
	/// The hero and ship ids are 64-bit, unlike guild_id, so they can hold values past the int
	/// range.
	/// </summary>
	public Int64 uniq_hero_id;
	public Int64 uniq_ship_id;
	public string comment;

	private GameGuildUpdateMemberProfileRequest(
		  int guild_id
		, Int64 uniq_hero_id
		, Int64 uniq_ship_id
		, string comment
	) {
		this.ReqFactoryDelegate = this.RequestFactory;
		this.RespFactoryDelegate = ResponseFactory;

		this.guild_id = guild_id;
		this.uniq_hero_id = uniq_hero_id;
		this.uniq_ship_id = uniq_ship_id;
		this.comment = comment;
	}

	public static GameGuildUpdateMemberProfileRequest Create(
		  int guild_id
		, Int64 uniq_hero_id
		, Int64 uniq_ship_id
		, string comment
	) {
		return new GameGuildUpdateMemberProfileRequest(
			  guild_id
			, uniq_hero_id
			, uniq_ship_id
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
		string url = stBaseURL + "game/GuildUpdateMemberProfile.do";

		WWWForm form = new WWWForm();
		form.AddField("guild_id", this.guild_id.ToString());
		// Int64.ToString writes every digit, so an id such as 3000000000, too large for an int, is
		// sent intact.
		form.AddField("uniq_hero_id", this.uniq_hero_id.ToString());
		form.AddField("uniq_ship_id", this.uniq_ship_id.ToString());
		form.AddField("comment", this.comment);

		ServerWebRequest req = new ServerWebRequest(
			url,
			form,
			rspDelegate,
			rspErrDelegate,
			errmsgHandler,
			errmsgHandlerFatal,
			"GameGuildUpdateMemberProfile",
			funcs
		);
		// Same session flag and SIM server type as the other requests.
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
		return (new GameGuildUpdateMemberProfileResponse());
	}
}
