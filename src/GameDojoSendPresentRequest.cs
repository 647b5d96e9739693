/// <summary>
/// Posts an empty form to game/DojoSendPresent.do and names GameDojoSendPresentResponse as the
/// reply's parser. Create wraps the private constructor, which binds the two factory delegates.
/// RequestFactory then feeds NetworkContext.commonURL to RequestFactory_Common, which builds the
/// ServerWebRequest with sessionExist set and the SIM server type.
/// </summary>
public class GameDojoSendPresentRequest : ServerWebRequestFunctions
{
	private GameDojoSendPresentRequest()
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
	}

	public static GameDojoSendPresentRequest Create()
	{
		return new GameDojoSendPresentRequest();
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string stUrl = stBaseURL + "game/DojoSendPresent.do";
		// The form gets no fields, so the path alone picks the action.
		UnityEngine.WWWForm qs = new UnityEngine.WWWForm ();
		ServerWebRequest sendreq = new ServerWebRequest (stUrl, qs, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameDojoSendPresent", funcs);
		sendreq.sessionExist = true;
		sendreq.ServerType = SERVER_TYPE.SIM;
		return sendreq;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	/// <summary>
	/// Static, so the constructor can bind it to RespFactoryDelegate without tying the new response
	/// to this instance.
	/// </summary>
	public static ServerWebResponse ResponseFactory()
	{
		return new GameDojoSendPresentResponse();
	}
}
