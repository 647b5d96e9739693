/// <summary>
/// Sends one lineup_id to game/PurchaseExchangeShopItem.do and names
/// GamePurchaseExchangeShopItemResponse as the parser for the result. The private constructor,
/// reached only through Create, stores the id and binds RequestFactory and ResponseFactory to the
/// base-class delegates. RequestFactory hands NetworkContext.commonURL to RequestFactory_Common,
/// which builds the form and the ServerWebRequest.
/// </summary>
public class GamePurchaseExchangeShopItemRequest : ServerWebRequestFunctions
{
	public int lineup_id;

	private GamePurchaseExchangeShopItemRequest(int lineup_id)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.lineup_id = lineup_id;
	}

	public static GamePurchaseExchangeShopItemRequest Create(int lineup_id)
	{
		return new GamePurchaseExchangeShopItemRequest(lineup_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string stUrl = stBaseURL + "game/PurchaseExchangeShopItem.do";
		UnityEngine.WWWForm qs = new UnityEngine.WWWForm ();
		// The id is posted as decimal text: lineup 15 goes out as "15".
		qs.AddField ("lineup_id", lineup_id.ToString());
		// The "GamePurchaseExchangeShopItem" tag matches the __type the response constructor sets.
		ServerWebRequest sendreq = new ServerWebRequest (stUrl, qs, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GamePurchaseExchangeShopItem", funcs);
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
		return new GamePurchaseExchangeShopItemResponse();
	}
}
