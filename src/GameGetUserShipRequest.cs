/// <summary>
/// Fetches a user's ships, or the one ship given by user_ship_id.
/// </summary>
public class GameGetUserShipRequest : ServerWebRequestFunctions
{
	public string user_id;
	public long user_ship_id;

	/// <summary>
	/// Private, so instances come only from Create. Wiring both delegates here lets the base
	/// ServerWebRequestFunctions build the outgoing request and a matching empty response later.
	/// </summary>
	private GameGetUserShipRequest(string user_id, long user_ship_id)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.user_id = user_id;
		this.user_ship_id = user_ship_id;
	}

	public static GameGetUserShipRequest Create(string user_id, long user_ship_id)
	{
		return new GameGetUserShipRequest(user_id, user_ship_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// Plain concatenation inserts no separator, so the base URL has to supply any trailing
		// slash before game/.
		string stUrl = stBaseURL + "game/GetUserShip.do";
		UnityEngine.WWWForm qs = new UnityEngine.WWWForm ();
		qs.AddField ("user_id", user_id);
		// The id travels as decimal text, so 42 becomes the field value "42". Both fields are sent
		// on every call.
		qs.AddField ("user_ship_id", user_ship_id.ToString());
		ServerWebRequest sendreq = new ServerWebRequest (stUrl, qs, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetUserShip", funcs);
		// Marks the call as needing a session and routes it to the SIM server type. The name
		// "GameGetUserShip" above matches the __type set by GameGetUserShipResponse.
		sendreq.sessionExist = true;
		sendreq.ServerType = SERVER_TYPE.SIM;
		return sendreq;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameGetUserShipResponse();
	}
}
