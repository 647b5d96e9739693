/*
 * Builds the parameterless request for game/DojoGetData.do. Create produces an instance whose
 * RequestFactory and ResponseFactory are bound to the inherited delegates. Invoking RequestFactory
 * joins NetworkContext.commonURL with the endpoint path, attaches an empty form, and marks the
 * request as needing a session and targeting the SIM server type.
 */
using UnityEngine;

public class GameDojoGetDataRequest : ServerWebRequestFunctions
{
	private GameDojoGetDataRequest()
	{
		this.ReqFactoryDelegate = this.RequestFactory;
		this.RespFactoryDelegate = ResponseFactory;
	}

	public static GameDojoGetDataRequest Create()
	{
		return new GameDojoGetDataRequest();
	}

	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL + "game/DojoGetData.do";

		// No fields are added; the request is identified by its URL alone.
		WWWForm wwwf = new WWWForm();

		ServerWebRequest request = new ServerWebRequest(url,wwwf,rspDelegate,rspErrDelegate,errmsgHandler,errmsgHandlerFatal,"GameDojoGetData",funcs);

		// Both flags are set on the constructed request before it is returned, so callers receive
		// it fully configured.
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
		return new GameDojoGetDataResponse();
	}
}
