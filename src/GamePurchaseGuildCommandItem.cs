/*
 * Sends a lineup id to game/PurchaseGuildCommandItem.do and receives an SvGuildShopCommand result.
 * Create, the private constructor and the two factory delegates follow the same pattern as the
 * other request types here. Only the path, the form field and the response fields differ.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/** リクエスト */
public class GamePurchaseGuildCommandItemRequest : ServerWebRequestFunctions
{
	public int lineup_id = 0;

	/// <summary>
	/// Private, so callers go through Create.
	/// </summary>
	private GamePurchaseGuildCommandItemRequest( int lineup_id )
	{
		this.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(RequestFactory);
		this.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.lineup_id = lineup_id;
	}

	public static GamePurchaseGuildCommandItemRequest Create( int lineup_id )
	{
		return new GamePurchaseGuildCommandItemRequest( lineup_id );
	}

	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// The path is joined directly to stBaseURL, which therefore must end with a slash.
		string url = stBaseURL + "game/PurchaseGuildCommandItem.do";
		WWWForm form = new WWWForm();
		// A lineup_id of 4 becomes the form value "4".
		form.AddField("lineup_id", lineup_id.ToString());
		ServerWebRequest req = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GamePurchaseGuildCommandItem", funcs);
		req.sessionExist = true;
		req.ServerType = SERVER_TYPE.SIM;
		return req;
	}

	public ServerWebRequest RequestFactory( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// NetworkContext.commonURL is read when the delegate is invoked, not when Create runs. A
		// change to it made before invocation therefore takes effect.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GamePurchaseGuildCommandItemResponse();
	}
}

/** レスポンス */
public class GamePurchaseGuildCommandItemResponse : ServerWebResponse
{
	/// <summary>
	/// Same type as the result of GamePurchaseGuildShopCommandResponse. It is allocated at
	/// construction, so it is not null when parsing starts.
	/// </summary>
	public SvGuildShopCommand result = new SvGuildShopCommand();

	/* コンストラクタ */
	public GamePurchaseGuildCommandItemResponse()
	{
		__type = "GamePurchaseGuildCommandItem";
	}

	public override IEnumerator ParseResponse( Dictionary<string, object> dictionary )
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GamePurchaseGuildCommandItemResponse(dictionary, this);
		// yield return is not allowed in a try with a catch, so MoveNext alone is guarded. On an
		// exception, SetException records it and the loop stops.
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
