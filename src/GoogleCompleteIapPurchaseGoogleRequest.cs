/*
 * Builds the request that reports a finished Google in-app purchase. It carries the same eight
 * values as the Apple completion request but sends them to google/CompleteIapPurchaseGoogle.do
 * with the "GoogleCompleteIapPurchaseGoogle" tag. Create is the only constructor path; the
 * constructor binds this instance's RequestFactory and ResponseFactory into the base class, and
 * RequestFactory builds the form from the stored fields. The base URL is switched to https first,
 * and the reply is parsed into GoogleCompleteIapPurchaseGoogleResponse.
 */
using System;
using UnityEngine;

public class GoogleCompleteIapPurchaseGoogleRequest : ServerWebRequestFunctions
{
	public int lang;
	public int platform;
	public int store;
	public string bundle_id;
	public string transaction_id;
	public string receipt_data;
	public int presentbox;
	public long offer_item_uid;
	private GoogleCompleteIapPurchaseGoogleRequest(int lang, int platform, int store, string bundle_id, string transaction_id, string receipt_data, int presentbox, long offer_item_uid)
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
	public static GoogleCompleteIapPurchaseGoogleRequest Create(int lang, int platform, int store, string bundle_id, string transaction_id, string receipt_data, int presentbox, long offer_item_uid)
	{
		return new GoogleCompleteIapPurchaseGoogleRequest(lang, platform, store, bundle_id, transaction_id, receipt_data, presentbox, offer_item_uid);
	}
	/// <summary>
	/// The path is appended with no separator, so stBaseURL must end in one. Ints and the long
	/// offer_item_uid are sent as ToString text and strings as given, and the request is marked as
	/// needing a session on the SIM server type.
	/// </summary>
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string urlstr = stBaseURL + "google/CompleteIapPurchaseGoogle.do";
		WWWForm wwwForm = new WWWForm();
		wwwForm.AddField("lang", this.lang.ToString());
		wwwForm.AddField("platform", this.platform.ToString());
		wwwForm.AddField("store", this.store.ToString());
		wwwForm.AddField("bundle_id", this.bundle_id);
		wwwForm.AddField("transaction_id", this.transaction_id);
		wwwForm.AddField("receipt_data", this.receipt_data);
		wwwForm.AddField("presentbox", this.presentbox.ToString());
		wwwForm.AddField("offer_item_uid", this.offer_item_uid.ToString());
		ServerWebRequest serverWebRequest = new ServerWebRequest(urlstr, wwwForm, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GoogleCompleteIapPurchaseGoogle", funcs);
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
		return new GoogleCompleteIapPurchaseGoogleResponse();
	}
}
