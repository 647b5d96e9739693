/*
 * Builds the request for the dbg/DbgUserIngameTutorial.do endpoint, which sends one integer,
 * clearall. Create fixes the value, the constructor hands two factory delegates to the base class,
 * and RequestFactory later joins NetworkContext.commonURL to the path and writes clearall into a
 * WWWForm.
 */
using UnityEngine;

public class DbgDbgUserIngameTutorialRequest : ServerWebRequestFunctions
{
	public int clearall;

	private DbgDbgUserIngameTutorialRequest(int clearall)
	{
		// The request delegate is bound to this instance, so when it is invoked it reads this
		// object's clearall. The response delegate is static and makes a fresh response object on
		// each call.
		this.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		this.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(DbgDbgUserIngameTutorialRequest.ResponseFactory);
		this.clearall = clearall;
	}

	public static DbgDbgUserIngameTutorialRequest Create(int clearall)
	{
		return new DbgDbgUserIngameTutorialRequest(clearall);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// Plain concatenation adds no separator, so stBaseURL must carry its own trailing slash:
		// "B/" gives "B/dbg/DbgUserIngameTutorial.do".
		string url = stBaseURL + "dbg/DbgUserIngameTutorial.do";
		WWWForm wwwform = new WWWForm();
		wwwform.AddField("clearall", this.clearall.ToString());
		// The name string is the same text that DbgDbgUserIngameTutorialResponse stores in __type.
		return new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "DbgDbgUserIngameTutorial", funcs)
		{
			sessionExist = true,
			ServerType = SERVER_TYPE.SIM
		};
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// commonURL starts as string.Empty, so until it is assigned the URL is only the relative
		// path.
		return this.RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new DbgDbgUserIngameTutorialResponse();
	}
}
