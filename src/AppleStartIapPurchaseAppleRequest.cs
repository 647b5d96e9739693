/*
 * Builds the request that opens an Apple in-app purchase for a product_id. Create fills five
 * fields, and the private constructor binds this instance's request and response factories.
 * RequestFactory sends lang, platform, store, product_id and offer_item_uid as form fields to
 * apple/StartIapPurchaseApple.do. Unlike the completion request, it uses NetworkContext.commonURL
 * as it stands, with no https rewrite, and its reply is parsed into
 * AppleStartIapPurchaseAppleResponse.
 */
using UnityEngine;

public class AppleStartIapPurchaseAppleRequest : ServerWebRequestFunctions
{
	public int lang;
	public int platform;
	public int store;
	public string product_id;
	public long offer_item_uid;
	private AppleStartIapPurchaseAppleRequest(int lang, int platform, int store, string product_id, long offer_item_uid)
	{
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
		this.lang = lang;
		this.platform = platform;
		this.store = store;
		this.product_id = product_id;
		this.offer_item_uid = offer_item_uid;
	}
	public static AppleStartIapPurchaseAppleRequest Create(int lang, int platform, int store, string product_id, long offer_item_uid)
	{
		return new AppleStartIapPurchaseAppleRequest(lang, platform, store, product_id, offer_item_uid);
	}
	/// <summary>
	/// stBaseURL is joined to the path with no separator, so it must end in one. product_id is
	/// added as given, while the numbers are converted with ToString, so an offer_item_uid of 0
	/// goes out as "0".
	/// </summary>
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string urlstr = stBaseURL + "apple/StartIapPurchaseApple.do";
		WWWForm wwwForm = new WWWForm();
		wwwForm.AddField("lang", this.lang.ToString());
		wwwForm.AddField("platform", this.platform.ToString());
		wwwForm.AddField("store", this.store.ToString());
		wwwForm.AddField("product_id", this.product_id);
		wwwForm.AddField("offer_item_uid", this.offer_item_uid.ToString());
		ServerWebRequest serverWebRequest = new ServerWebRequest(urlstr, wwwForm, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "AppleStartIapPurchaseApple", funcs);
		serverWebRequest.sessionExist = true;
		serverWebRequest.ServerType = SERVER_TYPE.SIM;
		return serverWebRequest;
	}
	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// Passes the base URL unchanged, so the request uses whatever scheme commonURL has.
		return this.RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}
	public static ServerWebResponse ResponseFactory()
	{
		return new AppleStartIapPurchaseAppleResponse();
	}
}
