/*
 * Builds a form request for the CpProductList endpoint, sending platform and store ints, and
 * supplies the reply parser. Create stores both values, the constructor binds RequestFactory and
 * ResponseFactory to the inherited delegates, and RequestFactory adds NetworkContext.commonURL
 * before RequestFactory_Common assembles the request.
 */
using UnityEngine;

public class IapCpProductListRequest : ServerWebRequestFunctions
{
	public int platform = 0;
	public int store = 0;
	
	private IapCpProductListRequest(int platform, int store)
	:base()
	{
		// The bound instance method reads platform and store when the request is built, not when
		// Create runs.
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
	
		this.platform = platform;
		this.store = store;
	}
	
	public static IapCpProductListRequest Create(int platform, int store)
	{
		return new IapCpProductListRequest(platform, store);
	}
	public ServerWebRequest RequestFactory_Common (ServerResponseDelegate rspDelegate , ServerResponseDelegate rspErrDelegate , ServerWebAccessManager.ErrorMessageHandler errmsgHandler , ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal , ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL + "iap/CpProductList.do";
		WWWForm wwwform = new WWWForm();
		// Example: Create(1, 2) sends platform=1 and store=2 under iap/CpProductList.do; the
		// values are not checked against any range.
		wwwform.AddField("platform", this.platform.ToString());
		wwwform.AddField("store", this.store.ToString());
		ServerWebRequest req = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "IapCpProductList", funcs);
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
		return new IapCpProductListResponse();
	}
}
