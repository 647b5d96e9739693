/*
 * Builds a shop request for dbg/DbgCpShopExec.do carrying platform, store, product_id and
 * offer_item_uid, with no lang field. Create is the only way to construct it; the constructor
 * wires this instance's factories into the base class, and RequestFactory uses commonURL
 * unchanged. The request is tagged "DbgDbgCpShopExec", needs a session and targets the SIM server
 * type, and its reply becomes a DbgDbgCpShopExecResponse.
 */
using UnityEngine;

public class DbgDbgCpShopExecRequest : ServerWebRequestFunctions
{
	public int platform;
	public int store;
	public string product_id;
	public long offer_item_uid;
	private DbgDbgCpShopExecRequest(int platform, int store, string product_id, long offer_item_uid)
	{
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
		this.platform = platform;
		this.store = store;
		this.product_id = product_id;
		this.offer_item_uid = offer_item_uid;
	}
	public static DbgDbgCpShopExecRequest Create(int platform, int store, string product_id, long offer_item_uid)
	{
		return new DbgDbgCpShopExecRequest(platform, store, product_id, offer_item_uid);
	}
	/// <summary>
	/// Fields enter the form in the order of the AddField calls. The type tag passed here matches
	/// the __type that DbgDbgCpShopExecResponse sets.
	/// </summary>
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string urlstr = stBaseURL + "dbg/DbgCpShopExec.do";
		WWWForm wwwForm = new WWWForm();
		wwwForm.AddField("platform", this.platform.ToString());
		wwwForm.AddField("store", this.store.ToString());
		wwwForm.AddField("product_id", this.product_id);
		wwwForm.AddField("offer_item_uid", this.offer_item_uid.ToString());
		ServerWebRequest serverWebRequest = new ServerWebRequest(urlstr, wwwForm, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "DbgDbgCpShopExec", funcs);
		serverWebRequest.sessionExist = true;
		serverWebRequest.ServerType = SERVER_TYPE.SIM;
		return serverWebRequest;
	}
	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return this.RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}
	public static ServerWebResponse ResponseFactory()
	{
		return new DbgDbgCpShopExecResponse();
	}
}
