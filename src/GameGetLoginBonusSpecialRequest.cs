/// <summary>
/// Fetches the special (event) login bonuses.
/// </summary>
public class GameGetLoginBonusSpecialRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// Private; Create is the only way to build it, and it sets the base delegates to
	/// RequestFactory and ResponseFactory.
	/// </summary>
	private GameGetLoginBonusSpecialRequest()
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
	}

	public static GameGetLoginBonusSpecialRequest Create()
	{
		return new GameGetLoginBonusSpecialRequest();
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string stUrl = stBaseURL + "game/GetLoginBonusSpecial.do";
		// No parameters, so the form carries no fields.
		UnityEngine.WWWForm qs = new UnityEngine.WWWForm ();
		// The name GameGetLoginBonusSpecial matches the __type set by
		// GameGetLoginBonusSpecialResponse.
		ServerWebRequest sendreq = new ServerWebRequest (stUrl, qs, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetLoginBonusSpecial", funcs);
		sendreq.sessionExist = true;
		sendreq.ServerType = SERVER_TYPE.SIM;
		return sendreq;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// Uses NetworkContext.commonURL; call RequestFactory_Common for another base.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		// The empty reply that the parse step fills.
		return new GameGetLoginBonusSpecialResponse();
	}
}
