/*
 * Builds the common/AccountTransfer.do request from an account id, a uuid, a password and a
 * platform_type number. Create builds the instance through the private constructor, which also
 * points the inherited delegates at RequestFactory and ResponseFactory. RequestFactory switches
 * the common base URL to https and gives it to RequestFactory_Common, which turns the four values
 * into form fields. ResponseFactory hands back an empty CommonAccountTransferResponse for the
 * reply.
 */
using UnityEngine;
	
public class CommonAccountTransferRequest : ServerWebRequestFunctions
{
	public string account_id;
	public string uuid;
	public string password;
	/// <summary>
	/// The only non-string field; it is sent as text.
	/// </summary>
	public int platform_type;
	
	private CommonAccountTransferRequest(string account_id, string uuid, string password, int platform_type)
	{
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
		
		this.account_id = account_id;
		this.uuid = uuid;
		this.password = password;
		this.platform_type = platform_type;
	}

	public static CommonAccountTransferRequest Create(string account_id, string uuid, string password, int platform_type)
	{
		return new CommonAccountTransferRequest(account_id, uuid, password, platform_type);
		
	}
	
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		ServerWebRequest req;
		string url = stBaseURL + "common/AccountTransfer.do";
		
		WWWForm form = new WWWForm();
	
		form.AddField("account_id", account_id);
		form.AddField("uuid", uuid);
		form.AddField("password", password);
		// WWWForm fields are strings, so the int goes as its decimal text, for example 3 becomes
		// "3".
		form.AddField("platform_type", platform_type.ToString());
		
	
		req = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "CommonAccountTransfer", funcs);
		// Built with sessionExist false, unlike the password-registration request for the same
		// three string values.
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
		return new CommonAccountTransferResponse();
	}
}
