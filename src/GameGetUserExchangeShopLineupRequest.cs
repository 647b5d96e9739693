/// <summary>
/// Sends a shop_type int to game/GetUserExchangeShopLineup.do and pairs the call with
/// GameGetUserExchangeShopLineupResponse. Create reaches the private constructor, which stores
/// shop_type and binds both factory delegates. RequestFactory passes NetworkContext.commonURL to
/// RequestFactory_Common, which writes shop_type into the form and builds the ServerWebRequest with
/// sessionExist and the SIM server type.
/// </summary>
public class GameGetUserExchangeShopLineupRequest : ServerWebRequestFunctions
{
	public int shop_type;

	private GameGetUserExchangeShopLineupRequest(int shop_type)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.shop_type = shop_type;
	}

	public static GameGetUserExchangeShopLineupRequest Create(int shop_type)
	{
		return new GameGetUserExchangeShopLineupRequest(shop_type);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string stUrl = stBaseURL + "game/GetUserExchangeShopLineup.do";
		UnityEngine.WWWForm qs = new UnityEngine.WWWForm ();
		// Sent as decimal text, so shop type 2 posts "2".
		qs.AddField ("shop_type", shop_type.ToString());
		ServerWebRequest sendreq = new ServerWebRequest (stUrl, qs, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetUserExchangeShopLineup", funcs);
		sendreq.sessionExist = true;
		sendreq.ServerType = SERVER_TYPE.SIM;
		return sendreq;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	/// <summary>
	/// Returns a new response on every call, so each request gets its own object to fill.
	/// </summary>
	public static ServerWebResponse ResponseFactory()
	{
		return new GameGetUserExchangeShopLineupResponse();
	}
}
