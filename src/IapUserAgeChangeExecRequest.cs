/*
 * Builds a form request for the UserAgeChangeExec endpoint, sending a year and a month as ints,
 * and supplies the reply parser. Create stores both, the constructor binds the two factories to
 * the inherited delegates, and RequestFactory adds NetworkContext.commonURL before
 * RequestFactory_Common assembles the request.
 */
using UnityEngine;

public class IapUserAgeChangeExecRequest : ServerWebRequestFunctions
{
	public int year = 0;
	public int month = 0;
	
	private IapUserAgeChangeExecRequest(int year, int month)
	:base()
	{
		// Because the delegate is bound to this instance, year and month are read when the request
		// is built.
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
	
		this.year = year;
		this.month = month;
	}
	
	public static IapUserAgeChangeExecRequest Create(int year, int month)
	{
		return new IapUserAgeChangeExecRequest(year, month);
	}
	public ServerWebRequest RequestFactory_Common (ServerResponseDelegate rspDelegate , ServerResponseDelegate rspErrDelegate , ServerWebAccessManager.ErrorMessageHandler errmsgHandler , ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal , ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL + "iap/UserAgeChangeExec.do";
		WWWForm wwwform = new WWWForm();
		// No range check is made: a month of 0 or 13 is sent as typed, so month 13 becomes
		// month=13.
		wwwform.AddField("year", this.year.ToString());
		wwwform.AddField("month", this.month.ToString());
		ServerWebRequest req = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "IapUserAgeChangeExec", funcs);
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
		return new IapUserAgeChangeExecResponse();
	}
}
