/*
 * Builds the common/AccountTransferPasswordRegist.do request from an account id, a uuid and a
 * password. Create is the only entry point; the private constructor stores the three values and
 * sets the inherited delegates to RequestFactory and ResponseFactory. RequestFactory rewrites the
 * common base URL to https and calls RequestFactory_Common, which posts the three values as form
 * fields. ResponseFactory supplies the empty CommonAccountTransferPasswordRegistResponse for
 * parsing.
 */
using UnityEngine;
	
public class CommonAccountTransferPasswordRegistRequest : ServerWebRequestFunctions
{
	public string account_id;
	public string uuid;
	public string password;
	
	private CommonAccountTransferPasswordRegistRequest(string account_id, string uuid, string password)
	{
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
		
		this.account_id = account_id;
		this.uuid = uuid;
		this.password = password;
	}

	public static CommonAccountTransferPasswordRegistRequest Create(string account_id, string uuid, string password)
	{
		return new CommonAccountTransferPasswordRegistRequest(account_id, uuid, password);
		
	}
	
	/// <summary>
	/// Adds the fields in the order account_id, uuid, password, and the endpoint path is appended
	/// directly to stBaseURL, so the base must end with a slash.
	/// </summary>
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		ServerWebRequest req;
		string url = stBaseURL + "common/AccountTransferPasswordRegist.do";
		
		WWWForm form = new WWWForm();
	
		form.AddField("account_id", account_id);
		form.AddField("uuid", uuid);
		form.AddField("password", password);
		
	
		req = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "CommonAccountTransferPasswordRegist", funcs);
		// Built with sessionExist true, whereas the AccountTransfer request, which also sends
		// account_id, uuid and password, sets it false.
		req.sessionExist = true;
		req.ServerType = SERVER_TYPE.SIM;
		return req;
	}	
	
	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL.Replace("http:", "https:"));
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new CommonAccountTransferPasswordRegistResponse();
	}
}
