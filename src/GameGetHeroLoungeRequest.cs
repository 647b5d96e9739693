/// <summary>
/// Fetches the soldier teams resting in the hero lounge.
/// </summary>
public class GameGetHeroLoungeRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// Private; Create builds the instance, and the base delegates are set to RequestFactory and
	/// ResponseFactory.
	/// </summary>
	private GameGetHeroLoungeRequest()
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
	}

	public static GameGetHeroLoungeRequest Create()
	{
		return new GameGetHeroLoungeRequest();
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string stUrl = stBaseURL + "game/GetHeroLounge.do";
		// No parameters are sent, so the form is empty.
		UnityEngine.WWWForm qs = new UnityEngine.WWWForm ();
		// The name GameGetHeroLounge matches the __type set by GameGetHeroLoungeResponse.
		ServerWebRequest sendreq = new ServerWebRequest (stUrl, qs, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetHeroLounge", funcs);
		sendreq.sessionExist = true;
		sendreq.ServerType = SERVER_TYPE.SIM;
		return sendreq;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// Uses NetworkContext.commonURL; RequestFactory_Common accepts another base URL.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		// The empty reply that the parse step fills.
		return new GameGetHeroLoungeResponse();
	}
}
