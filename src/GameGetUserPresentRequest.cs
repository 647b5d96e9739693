/// <summary>
/// Fetches the presents in the user's present box.
/// </summary>
public class GameGetUserPresentRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// Private; Create gives the instance, and the base delegates are pointed at RequestFactory and
	/// ResponseFactory.
	/// </summary>
	private GameGetUserPresentRequest()
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
	}

	public static GameGetUserPresentRequest Create()
	{
		return new GameGetUserPresentRequest();
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string stUrl = stBaseURL + "game/GetUserPresent.do";
		// No parameters are sent, so the form is empty.
		UnityEngine.WWWForm qs = new UnityEngine.WWWForm ();
		// The name GameGetUserPresent matches the __type of GameGetUserPresentResponse, which
		// ResponseFactory creates.
		ServerWebRequest sendreq = new ServerWebRequest (stUrl, qs, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetUserPresent", funcs);
		sendreq.sessionExist = true;
		sendreq.ServerType = SERVER_TYPE.SIM;
		return sendreq;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// Uses NetworkContext.commonURL as the base for game/GetUserPresent.do.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameGetUserPresentResponse();
	}
}
