/*
 * Builds the parameterless request for game/GetDockyardLineup.do. Create yields an instance with
 * RequestFactory and ResponseFactory bound to the inherited delegates. RequestFactory joins
 * NetworkContext.commonURL with the path, attaches an empty form, and returns a request flagged as
 * session-bound and aimed at the SIM server type. ResponseFactory supplies the lineup response.
 */
using UnityEngine;

public class GameGetDockyardLineupRequest : ServerWebRequestFunctions
{
	private GameGetDockyardLineupRequest()
	{
		this.ReqFactoryDelegate = this.RequestFactory;
		this.RespFactoryDelegate = ResponseFactory;
	}

	public static GameGetDockyardLineupRequest Create()
	{
		return new GameGetDockyardLineupRequest();
	}

	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL + "game/GetDockyardLineup.do";

		// An empty form; no parameters go with this call.
		WWWForm wwwf = new WWWForm();

		ServerWebRequest request = new ServerWebRequest(url,wwwf,rspDelegate,rspErrDelegate,errmsgHandler,errmsgHandlerFatal,"GameGetDockyardLineup",funcs);

		request.sessionExist = true;
		request.ServerType = SERVER_TYPE.SIM;

		return request;
    }

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// The base URL is fixed here; RequestFactory_Common accepts any base passed to it.
		return RequestFactory_Common( rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameGetDockyardLineupResponse();
	}
}
