/*
 * Builds the request for game/DojoGetActiveLog.do, which sends no fields of its own. Create binds
 * RequestFactory and ResponseFactory into the inherited delegates. RequestFactory appends the
 * endpoint path to NetworkContext.commonURL and returns a session-bound request for the SIM server
 * type. ResponseFactory returns a fresh GameDojoGetActiveLogResponse.
 */
using UnityEngine;

public class GameDojoGetActiveLogRequest : ServerWebRequestFunctions
{
	private GameDojoGetActiveLogRequest()
	{
		this.ReqFactoryDelegate = this.RequestFactory;
		this.RespFactoryDelegate = ResponseFactory;
	}

	public static GameDojoGetActiveLogRequest Create()
	{
		return new GameDojoGetActiveLogRequest();
	}

	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL + "game/DojoGetActiveLog.do";

		// The form stays empty, but it is still passed to ServerWebRequest.
		WWWForm wwwf = new WWWForm();

		ServerWebRequest request = new ServerWebRequest(url,wwwf,rspDelegate,rspErrDelegate,errmsgHandler,errmsgHandlerFatal,"GameDojoGetActiveLog",funcs);

		request.sessionExist = true;
		request.ServerType = SERVER_TYPE.SIM;

		return request;
    }

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// RequestFactory_Common is public and takes the base URL as a parameter; this overload
		// fixes the base to NetworkContext.commonURL.
		return RequestFactory_Common( rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameDojoGetActiveLogResponse();
	}
}
