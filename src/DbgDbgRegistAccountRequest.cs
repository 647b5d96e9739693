/*
 * Builds the dbg/DbgRegistAccount.do request from a uuid, a dbg account id, language, platform,
 * platform_type, device and carrier. Create builds it through the private constructor, which
 * stores all seven values and binds the inherited delegates to RequestFactory and ResponseFactory.
 * RequestFactory upgrades the common base URL to https and calls RequestFactory_Common, which
 * writes every value into the form. ResponseFactory gives an empty DbgDbgRegistAccountResponse,
 * whose account_id the reply fills.
 */
using UnityEngine;
	
public class DbgDbgRegistAccountRequest : ServerWebRequestFunctions
{
	public string uuid;
	public string dbg_account_id;
	public string language;
	public string platform;
	/// <summary>
	/// Kept as an int beside the string platform field; both are sent.
	/// </summary>
	public int platform_type;
	public string device;
	public string carrier;
	
	/// <summary>
	/// Private, so the seven values can be set only through Create, with the delegates already
	/// bound.
	/// </summary>
	private DbgDbgRegistAccountRequest(string uuid, string dbg_account_id, string language, string platform, int platform_type, string device, string carrier)
	{
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
		
		this.uuid = uuid;
		this.dbg_account_id = dbg_account_id;
		this.language = language;
		this.platform = platform;
		this.platform_type = platform_type;
		this.device = device;
		this.carrier = carrier;
	}

	public static DbgDbgRegistAccountRequest Create(string uuid, string dbg_account_id, string language, string platform, int platform_type, string device, string carrier)
	{
		return new DbgDbgRegistAccountRequest(uuid, dbg_account_id, language, platform, platform_type, device, carrier);
		
	}
	
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		ServerWebRequest req;
		// Unlike the other endpoints in this document, this path sits under dbg/ rather than
		// common/ or game/.
		string url = stBaseURL + "dbg/DbgRegistAccount.do";
		
		WWWForm form = new WWWForm();
	
		form.AddField("uuid", uuid);
		form.AddField("dbg_account_id", dbg_account_id);
		form.AddField("language", language);
		form.AddField("platform", platform);
		// Converted with ToString, so 1 is sent as "1"; the other six fields are already strings.
		form.AddField("platform_type", platform_type.ToString());
		form.AddField("device", device);
		form.AddField("carrier", carrier);
		
	
		req = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "DbgDbgRegistAccount", funcs);
		// sessionExist is false, the same as the AccountTransfer request.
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
		return new DbgDbgRegistAccountResponse();
	}
}
