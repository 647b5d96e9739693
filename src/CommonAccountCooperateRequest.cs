/*
 * Builds the request for the common/AccountCooperate.do endpoint from an account id and a
 * password. Create makes the instance, and its constructor hands RequestFactory and
 * ResponseFactory to the inherited delegates. RequestFactory switches the common base URL to https
 * and passes it to RequestFactory_Common, which fills the form and returns the ServerWebRequest.
 * ResponseFactory supplies an empty CommonAccountCooperateResponse for the reply.
 */
using UnityEngine;
	
public class CommonAccountCooperateRequest : ServerWebRequestFunctions
{
	public string account_id;
	public string password;
	
	/// <summary>
	/// Private, so Create is the only way to get an instance, and wiring both delegates here means
	/// each instance can be sent as soon as it exists.
	/// </summary>
	private CommonAccountCooperateRequest(string account_id, string password)
	{
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
		
		this.account_id = account_id;
		this.password = password;
	}

	public static CommonAccountCooperateRequest Create(string account_id, string password)
	{
		return new CommonAccountCooperateRequest(account_id, password);
		
	}
	
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		ServerWebRequest req;
		string url = stBaseURL + "common/AccountCooperate.do";
		
		WWWForm form = new WWWForm();
	
		form.AddField("account_id", account_id);
		form.AddField("password", password);
		
	
		req = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "CommonAccountCooperate", funcs);
		// sessionExist is false here, while the AccountCooperateSetting request in this document
		// sends the same two fields with it set true.
		req.sessionExist = false;
		req.ServerType = SERVER_TYPE.SIM;
		return req;
	}	
	
	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL.Replace("http:", "https:"));
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new CommonAccountCooperateResponse();
	}
}
