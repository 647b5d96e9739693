/*
 * Builds a form request for the StartIapPurchaseGoogle endpoint, sending language, platform,
 * store, product id and offer item uid, and supplies the reply parser. Create stores the five
 * values, the constructor binds RequestFactory and ResponseFactory to the inherited delegates, and
 * RequestFactory adds NetworkContext.commonURL before RequestFactory_Common assembles the request.
 * Unlike the game calls, the path lives under google/.
 */
using System;
using UnityEngine;

public class GoogleStartIapPurchaseGoogleRequest : ServerWebRequestFunctions
{
	public int lang = 0;
	public int platform = 0;
	public int store = 0;
	public string product_id = string.Empty;
	public Int64 offer_item_uid = 0;
	
	private GoogleStartIapPurchaseGoogleRequest(int lang, int platform, int store, string product_id, Int64 offer_item_uid)
	:base()
	{
		// The bound instance method reads all five fields at build time, so the public fields can
		// be changed after Create and the new values are sent.
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
	
		this.lang = lang;
		this.platform = platform;
		this.store = store;
		this.product_id = product_id;
		this.offer_item_uid = offer_item_uid;
	}
	
	public static GoogleStartIapPurchaseGoogleRequest Create(int lang, int platform, int store, string product_id, Int64 offer_item_uid)
	{
		return new GoogleStartIapPurchaseGoogleRequest(lang, platform, store, product_id, offer_item_uid);
	}
	public ServerWebRequest RequestFactory_Common (ServerResponseDelegate rspDelegate , ServerResponseDelegate rspErrDelegate , ServerWebAccessManager.ErrorMessageHandler errmsgHandler , ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal , ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL + "google/StartIapPurchaseGoogle.do";
		WWWForm wwwform = new WWWForm();
		wwwform.AddField("lang", this.lang.ToString());
		wwwform.AddField("platform", this.platform.ToString());
		wwwform.AddField("store", this.store.ToString());
		// product_id is already a string and goes in as is; the ints and the Int64 are converted
		// with ToString, so an offer_item_uid of 5000000000 becomes the text 5000000000.
		wwwform.AddField("product_id", this.product_id);
		wwwform.AddField("offer_item_uid", this.offer_item_uid.ToString());
		ServerWebRequest req = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GoogleStartIapPurchaseGoogle", funcs);
		req.sessionExist = true;
		req.ServerType = SERVER_TYPE.SIM;
		
		return req;
	}
	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate , ServerResponseDelegate rspErrDelegate , ServerWebAccessManager.ErrorMessageHandler errmsgHandler , ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal , ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}
	public static ServerWebResponse ResponseFactory()
	{
		return new GoogleStartIapPurchaseGoogleResponse();
	}
}
