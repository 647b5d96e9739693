/*
 * Builds the request that sends a list of offer uids to game/NotifyCpShopOfferConfirmed.do. Create
 * keeps the caller's long array by reference, and the private constructor binds this instance's
 * factories. RequestFactory_Common adds one offer_item_uids field per element and uses commonURL
 * unchanged. The request is tagged "GameNotifyCpShopOfferConfirmed", needs a session, and targets
 * SIM.
 */
using UnityEngine;

public class GameNotifyCpShopOfferConfirmedRequest : ServerWebRequestFunctions
{
	public long[] offer_item_uids;
	private GameNotifyCpShopOfferConfirmedRequest(long[] offer_item_uids)
	{
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
		this.offer_item_uids = offer_item_uids;
	}
	public static GameNotifyCpShopOfferConfirmedRequest Create(long[] offer_item_uids)
	{
		return new GameNotifyCpShopOfferConfirmedRequest(offer_item_uids);
	}
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string urlstr = stBaseURL + "game/NotifyCpShopOfferConfirmed.do";
		WWWForm wwwForm = new WWWForm();
		// With a null or empty array, the form stays empty and the request is still built. An
		// array of {10, 20} yields two offer_item_uids fields, "10" then "20".
		if (this.offer_item_uids != null && this.offer_item_uids.Length > 0)
		{
			for (int i = 0; i < this.offer_item_uids.Length; i++)
			{
				long value = this.offer_item_uids[i];
				wwwForm.AddField("offer_item_uids", value.ToString());
			}
		}
		ServerWebRequest serverWebRequest = new ServerWebRequest(urlstr, wwwForm, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameNotifyCpShopOfferConfirmed", funcs);
		serverWebRequest.sessionExist = true;
		serverWebRequest.ServerType = SERVER_TYPE.SIM;
		return serverWebRequest;
	}
	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return this.RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}
	public static ServerWebResponse ResponseFactory()
	{
		return new GameNotifyCpShopOfferConfirmedResponse();
	}
}
