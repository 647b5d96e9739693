/*
 * Builds the common/AccountCooperateSetting.do request from an account id and a password. Create
 * makes the instance, whose constructor points the inherited delegates at RequestFactory and
 * ResponseFactory. RequestFactory forces https on the common base URL and hands it to
 * RequestFactory_Common, which adds both fields to a form and wraps it in a ServerWebRequest.
 * ResponseFactory gives the empty CommonAccountCooperateSettingResponse that the reply is parsed
 * into.
 */
using UnityEngine;
	
public class CommonAccountCooperateSettingRequest : ServerWebRequestFunctions
{
	public string account_id;
	public string password;
	
	/// <summary>
	/// Private, so instances come only from Create, with both delegates already set.
	/// </summary>
	private CommonAccountCooperateSettingRequest(string account_id, string password)
	{
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
		
		this.account_id = account_id;
		this.password = password;
	}

	public static CommonAccountCooperateSettingRequest Create(string account_id, string password)
	{
		return new CommonAccountCooperateSettingRequest(account_id, password);
		
	}
	
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		ServerWebRequest req;
		string url = stBaseURL + "common/AccountCooperateSetting.do";
		
		WWWForm form = new WWWForm();
	
		form.AddField("account_id", account_id);
		form.AddField("password", password);
		
	
		req = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "CommonAccountCooperateSetting", funcs);
		// Unlike the AccountCooperate request, which sends the same two fields, this one is built
		// with sessionExist true.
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
		return new CommonAccountCooperateSettingResponse();
	}
}
