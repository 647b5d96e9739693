/// <summary>
/// Fetches the base data (master lists) of the game.
/// </summary>
public class GameGetBaseDataRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// Private; Create is the entry point, and the base delegates are pointed at this type's
	/// request and response builders.
	/// </summary>
	private GameGetBaseDataRequest()
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
	}

	public static GameGetBaseDataRequest Create()
	{
		return new GameGetBaseDataRequest();
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string stUrl = stBaseURL + "game/GetBaseData.do";
		// No parameters, so the form goes out with no fields.
		UnityEngine.WWWForm qs = new UnityEngine.WWWForm ();
		// The name GameGetBaseData matches the __type of GameGetBaseDataResponse, which
		// ResponseFactory creates.
		ServerWebRequest sendreq = new ServerWebRequest (stUrl, qs, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetBaseData", funcs);
		sendreq.sessionExist = true;
		sendreq.ServerType = SERVER_TYPE.SIM;
		return sendreq;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// Uses NetworkContext.commonURL; RequestFactory_Common takes any other base.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameGetBaseDataResponse();
	}
}
