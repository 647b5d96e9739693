/// <summary>
/// Fetches today's login bonus and the bonus calendar.
/// </summary>
public class GameGetLoginBonusRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// Private; reached through Create, and it sets the base delegates to this type's builders.
	/// </summary>
	private GameGetLoginBonusRequest()
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
	}

	public static GameGetLoginBonusRequest Create()
	{
		return new GameGetLoginBonusRequest();
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string stUrl = stBaseURL + "game/GetLoginBonus.do";
		// The call takes no parameters, so the form is sent empty.
		UnityEngine.WWWForm qs = new UnityEngine.WWWForm ();
		// The name GameGetLoginBonus matches the __type of GameGetLoginBonusResponse.
		ServerWebRequest sendreq = new ServerWebRequest (stUrl, qs, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetLoginBonus", funcs);
		sendreq.sessionExist = true;
		sendreq.ServerType = SERVER_TYPE.SIM;
		return sendreq;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// Uses NetworkContext.commonURL as the base URL.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		// The empty reply that the parse step fills.
		return new GameGetLoginBonusResponse();
	}
}
