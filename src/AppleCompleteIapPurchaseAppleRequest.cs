/*
 * Builds the request that reports a finished Apple in-app purchase to the server. Create stores
 * eight values, and the constructor binds this instance's RequestFactory and ResponseFactory into
 * the base class. RequestFactory later writes every stored value into a form field of the same
 * name, with numbers sent as their ToString text. The base URL is switched to https first, and the
 * reply is parsed into an AppleCompleteIapPurchaseAppleResponse.
 */
using System;
using UnityEngine;

public class AppleCompleteIapPurchaseAppleRequest : ServerWebRequestFunctions
{
	public int lang;
	public int platform;
	public int store;
	public string bundle_id;
	public string transaction_id;
	public string receipt_data;
	public int presentbox;
	public long offer_item_uid;
	/// <summary>
	/// Private, so instances come only from Create; the two delegate assignments tie the base
	/// class's factories to this instance, whose fields RequestFactory_Common later reads.
	/// </summary>
	private AppleCompleteIapPurchaseAppleRequest(int lang, int platform, int store, string bundle_id, string transaction_id, string receipt_data, int presentbox, long offer_item_uid)
	{
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
		this.lang = lang;
		this.platform = platform;
		this.store = store;
		this.bundle_id = bundle_id;
		this.transaction_id = transaction_id;
		this.receipt_data = receipt_data;
		this.presentbox = presentbox;
		this.offer_item_uid = offer_item_uid;
	}
	public static AppleCompleteIapPurchaseAppleRequest Create(int lang, int platform, int store, string bundle_id, string transaction_id, string receipt_data, int presentbox, long offer_item_uid)
	{
		return new AppleCompleteIapPurchaseAppleRequest(lang, platform, store, bundle_id, transaction_id, receipt_data, presentbox, offer_item_uid);
	}
	/// <summary>
	/// The endpoint path is appended to stBaseURL with no separator, so the base must end in one.
	/// The request gets the same type string that the response sets as __type, is marked as needing
	/// a session, and is routed to the SIM server type.
	/// </summary>
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string urlstr = stBaseURL + "apple/CompleteIapPurchaseApple.do";
		WWWForm wwwForm = new WWWForm();
		wwwForm.AddField("lang", this.lang.ToString());
		wwwForm.AddField("platform", this.platform.ToString());
		wwwForm.AddField("store", this.store.ToString());
		wwwForm.AddField("bundle_id", this.bundle_id);
		wwwForm.AddField("transaction_id", this.transaction_id);
		wwwForm.AddField("receipt_data", this.receipt_data);
		wwwForm.AddField("presentbox", this.presentbox.ToString());
		wwwForm.AddField("offer_item_uid", this.offer_item_uid.ToString());
		ServerWebRequest serverWebRequest = new ServerWebRequest(urlstr, wwwForm, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "AppleCompleteIapPurchaseApple", funcs);
		serverWebRequest.sessionExist = true;
		serverWebRequest.ServerType = SERVER_TYPE.SIM;
		return serverWebRequest;
	}
	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return this.RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL.Replace("http:", "https:"));
	}
	public static ServerWebResponse ResponseFactory()
	{
		return new AppleCompleteIapPurchaseAppleResponse();
	}
}
