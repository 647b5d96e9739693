/// <summary>
/// Fetches the ships and soldier teams for the defence selection.
/// </summary>
public class GameGetDefenseUserShipRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// Private constructor reached through Create; it points the base delegates at RequestFactory
	/// and ResponseFactory.
	/// </summary>
	private GameGetDefenseUserShipRequest()
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
	}

	public static GameGetDefenseUserShipRequest Create()
	{
		return new GameGetDefenseUserShipRequest();
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string stUrl = stBaseURL + "game/GetDefenseUserShip.do";
		// The request carries no parameters, so the form stays empty.
		UnityEngine.WWWForm qs = new UnityEngine.WWWForm ();
		// The name GameGetDefenseUserShip matches the __type set by
		// GameGetDefenseUserShipResponse.
		ServerWebRequest sendreq = new ServerWebRequest (stUrl, qs, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetDefenseUserShip", funcs);
		sendreq.sessionExist = true;
		sendreq.ServerType = SERVER_TYPE.SIM;
		return sendreq;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// Uses NetworkContext.commonURL as the base for game/GetDefenseUserShip.do.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		// Returns the empty reply whose ships and soldiers the parse step fills.
		return new GameGetDefenseUserShipResponse();
	}
}
