/*
 * Sends a lineup id to game/PurchaseGuildShopCommand.do and decodes a reply with three fields: a
 * purchased SvGuildShopCommand, an array of SvGuildCampagin and an SvCampaignData. The request is
 * built only when the delegates bound in the private constructor are invoked. ParseResponse drives
 * ServerResponseParseHelper over the decoded dictionary.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/** リクエスト */
public class GamePurchaseGuildShopCommandRequest : ServerWebRequestFunctions
{
	public int lineup_id = 0;

	private GamePurchaseGuildShopCommandRequest( int lineup_id )
	{
		// Delegates are bound before lineup_id is set. RequestFactory_Common reads lineup_id only
		// when invoked, so that order has no effect.
		this.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(RequestFactory);
		this.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.lineup_id = lineup_id;
	}

	public static GamePurchaseGuildShopCommandRequest Create( int lineup_id )
	{
		return new GamePurchaseGuildShopCommandRequest( lineup_id );
	}

	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL + "game/PurchaseGuildShopCommand.do";
		WWWForm form = new WWWForm();
		// A lineup_id of 9 is sent as "9" under the key lineup_id.
		form.AddField("lineup_id", lineup_id.ToString());
		ServerWebRequest req = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GamePurchaseGuildShopCommand", funcs);
		req.sessionExist = true;
		req.ServerType = SERVER_TYPE.SIM;
		return req;
	}

	public ServerWebRequest RequestFactory( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GamePurchaseGuildShopCommandResponse();
	}
}

/** レスポンス */
public class GamePurchaseGuildShopCommandResponse : ServerWebResponse
{
	public SvGuildShopCommand result = new SvGuildShopCommand();
	/// <summary>
	/// Starts null while the other two fields are allocated, so code reading active_commands must
	/// handle null until it is assigned.
	/// </summary>
	public SvGuildCampagin[] active_commands = null;
	/// <summary>
	/// Allocated at construction, so it is not null when parsing begins.
	/// </summary>
	public SvCampaignData occur_campaign = new SvCampaignData();

	/* コンストラクタ */
	public GamePurchaseGuildShopCommandResponse()
	{
		__type = "GamePurchaseGuildShopCommand";
	}

	public override IEnumerator ParseResponse( Dictionary<string, object> dictionary )
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GamePurchaseGuildShopCommandResponse(dictionary, this);
		// Each step yields the helper's own enumerator. An exception from MoveNext goes to
		// SetException and ends the loop.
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
