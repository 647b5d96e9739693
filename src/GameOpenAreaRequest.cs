/*
 * Builds the POST that opens an area by id. Create calls the private constructor, which stores
 * area_id and registers RequestFactory and ResponseFactory. RequestFactory passes
 * NetworkContext.commonURL to RequestFactory_Common, which posts area_id as decimal text.
 */
using UnityEngine;

public class GameOpenAreaRequest : ServerWebRequestFunctions {
	public int area_id;

	private GameOpenAreaRequest(
		  int area_id
	) {
		this.ReqFactoryDelegate = this.RequestFactory;
		this.RespFactoryDelegate = ResponseFactory;

		this.area_id = area_id;
	}

	public static GameOpenAreaRequest Create(
		  int area_id
	) {
		return new GameOpenAreaRequest(
			  area_id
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
		// The base URL and the path are joined with no separator, so the base URL needs a trailing
		// slash.
		string url = stBaseURL + "game/OpenArea.do";

		WWWForm form = new WWWForm();
		form.AddField("area_id", this.area_id.ToString());

		ServerWebRequest req = new ServerWebRequest(
			url,
			form,
			rspDelegate,
			rspErrDelegate,
			errmsgHandler,
			errmsgHandlerFatal,
			"GameOpenArea",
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

	/// <summary>
	/// A new response object is made on each call, so two replies never share one response
	/// instance.
	/// </summary>
	public static ServerWebResponse ResponseFactory() {
		return (new GameOpenAreaResponse());
	}
}
