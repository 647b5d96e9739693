/*
 * Sends a lineup id to game/PurchaseGuildShopItem.do and receives an SvGuildShopItem result.
 * Create stores the id. The inherited request delegate later turns it into a single-field form
 * request against NetworkContext.commonURL. The response delegate supplies the object that
 * ParseResponse hands to the parse helper.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/** リクエスト */
public class GamePurchaseGuildShopItemRequest : ServerWebRequestFunctions
{
	public int lineup_id = 0;

	private GamePurchaseGuildShopItemRequest( int lineup_id )
	{
		this.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(RequestFactory);
		this.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.lineup_id = lineup_id;
	}

	public static GamePurchaseGuildShopItemRequest Create( int lineup_id )
	{
		return new GamePurchaseGuildShopItemRequest( lineup_id );
	}

	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// No slash is inserted, so stBaseURL must already end with one.
		string url = stBaseURL + "game/PurchaseGuildShopItem.do";
		WWWForm form = new WWWForm();
		form.AddField("lineup_id", lineup_id.ToString());
		// "GamePurchaseGuildShopItem" is the same text the response sets as __type.
		ServerWebRequest req = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GamePurchaseGuildShopItem", funcs);
		req.sessionExist = true;
		req.ServerType = SERVER_TYPE.SIM;
		return req;
	}

	public ServerWebRequest RequestFactory( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// Fixing the base URL here leaves RequestFactory_Common free to target another base with
		// the same form.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GamePurchaseGuildShopItemResponse();
	}
}

/** レスポンス */
public class GamePurchaseGuildShopItemResponse : ServerWebResponse
{
	/// <summary>
	/// Allocated at construction, so result is not null when parsing starts.
	/// </summary>
	public SvGuildShopItem result = new SvGuildShopItem();

	/* コンストラクタ */
	public GamePurchaseGuildShopItemResponse()
	{
		__type = "GamePurchaseGuildShopItem";
	}

	public override IEnumerator ParseResponse( Dictionary<string, object> dictionary )
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GamePurchaseGuildShopItemResponse(dictionary, this);
		// C# rejects yield return inside a try that has a catch, so only MoveNext is wrapped. A
		// thrown exception is passed to SetException and iteration ends there.
		while(true) {
			try {
				if(!enumerator.MoveNext())
					break;
			}
			catch(System.Exception ex) {
				SetException(ex);
				break;
			}
			yield return enumerator;
		}
	}
}
