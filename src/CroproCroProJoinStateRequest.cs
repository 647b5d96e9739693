/*
 * Builds the request for the cropro/CroProJoinState.do endpoint from a cpn string and a
 * check_trigger integer. Create stores both values and binds the inherited request and response
 * factory delegates. When RequestFactory later runs, it appends the path to
 * NetworkContext.commonURL, packs the stored values into a form, and returns a session-bound
 * request for the SIM server type. ResponseFactory supplies the empty response object.
 */
using UnityEngine;

public class CroproCroProJoinStateRequest : ServerWebRequestFunctions
{
	public string cpn;
	public int check_trigger;

	/// <summary>
	/// Private, so callers go through Create. RequestFactory is bound to this instance, so cpn and
	/// check_trigger are read when the delegate runs, not when it is assigned.
	/// </summary>
	private CroproCroProJoinStateRequest(string cpn, int check_trigger)
	{
		this.ReqFactoryDelegate = this.RequestFactory;
		this.RespFactoryDelegate = ResponseFactory;

		this.cpn = cpn;
		this.check_trigger = check_trigger;
	}

	public static CroproCroProJoinStateRequest Create(string cpn, int check_trigger)
	{
		return new CroproCroProJoinStateRequest(cpn,check_trigger);
	}

	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL + "cropro/CroProJoinState.do";

		WWWForm wwwf = new WWWForm();

		wwwf.AddField( "cpn", cpn );
		// Form fields take strings, so the integer is sent as its ToString text; a check_trigger
		// of 1 goes out as "1".
		wwwf.AddField( "check_trigger", check_trigger.ToString() );

		// The name given here is the same text the matching response sets as __type.
		ServerWebRequest request = new ServerWebRequest(url,wwwf,rspDelegate,rspErrDelegate,errmsgHandler,errmsgHandlerFatal,"CroproCroProJoinState",funcs);

		request.sessionExist = true;
		request.ServerType = SERVER_TYPE.SIM;

		return request;
    }

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common( rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new CroproCroProJoinStateResponse();
	}
}
