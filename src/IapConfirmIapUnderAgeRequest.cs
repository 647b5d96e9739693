/*
 * Builds a form request for the ConfirmIapUnderAge endpoint, sending a single uuid string, and
 * supplies the reply parser. The constructor binds the two factories to the inherited delegates,
 * and RequestFactory supplies NetworkContext.commonURL as the base address.
 */
using UnityEngine;

public class IapConfirmIapUnderAgeRequest : ServerWebRequestFunctions
{
	public string uuid = string.Empty;
	
	private IapConfirmIapUnderAgeRequest(string uuid)
	:base()
	{
		// The delegate captures this object, so RequestFactory_Common reads whatever uuid the
		// public field holds when the request is built.
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
	
		this.uuid = uuid;
	}
	
	public static IapConfirmIapUnderAgeRequest Create(string uuid)
	{
		return new IapConfirmIapUnderAgeRequest(uuid);
	}
	public ServerWebRequest RequestFactory_Common (ServerResponseDelegate rspDelegate , ServerResponseDelegate rspErrDelegate , ServerWebAccessManager.ErrorMessageHandler errmsgHandler , ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal , ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL + "iap/ConfirmIapUnderAge.do";
		WWWForm wwwform = new WWWForm();
		// The uuid string is added as is, without conversion or validation, so its value reaches
		// the form unchanged.
		wwwform.AddField("uuid", this.uuid);
		ServerWebRequest req = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "IapConfirmIapUnderAge", funcs);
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
		return new IapConfirmIapUnderAgeResponse();
	}
}
