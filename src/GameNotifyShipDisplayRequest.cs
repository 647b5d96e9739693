/// <summary>
/// Tells the server the new ships have been shown.
/// </summary>
public class GameNotifyShipDisplayRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// The call takes no parameters, so the private constructor only wires the delegates the base
	/// class calls to build the request and its GameNotifyShipDisplayResponse.
	/// </summary>
	private GameNotifyShipDisplayRequest()
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
	}

	public static GameNotifyShipDisplayRequest Create()
	{
		return new GameNotifyShipDisplayRequest();
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string stUrl = stBaseURL + "game/NotifyShipDisplay.do";
		// The form stays empty because the call carries no fields, so the endpoint path and the
		// session are all that identify it.
		UnityEngine.WWWForm qs = new UnityEngine.WWWForm ();
		ServerWebRequest sendreq = new ServerWebRequest (stUrl, qs, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameNotifyShipDisplay", funcs);
		// The session flag and SIM server type match every other request in this set.
		sendreq.sessionExist = true;
		sendreq.ServerType = SERVER_TYPE.SIM;
		return sendreq;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// Supplies NetworkContext.commonURL as the base; no separator is added before game/.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameNotifyShipDisplayResponse();
	}
}
