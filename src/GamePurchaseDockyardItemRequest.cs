/*
 * Builds the request for game/PurchaseDockyardItem.do from an index and a campaign_type. Create
 * stores both and binds RequestFactory and ResponseFactory to the inherited delegates. When
 * RequestFactory runs, it converts both integers to form fields, targets the path under
 * NetworkContext.commonURL, and marks the request as session-bound and for the SIM server type.
 * ResponseFactory supplies an empty purchase response.
 */
using UnityEngine;

public class GamePurchaseDockyardItemRequest : ServerWebRequestFunctions
{
	public int index;
	public int campaign_type;

	private GamePurchaseDockyardItemRequest(int index, int campaign_type)
	{
		this.ReqFactoryDelegate = this.RequestFactory;
		this.RespFactoryDelegate = ResponseFactory;

		this.index = index;
		this.campaign_type = campaign_type;
	}

	public static GamePurchaseDockyardItemRequest Create(int index, int campaign_type)
	{
		return new GamePurchaseDockyardItemRequest(index,campaign_type);
	}

	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL + "game/PurchaseDockyardItem.do";

		WWWForm wwwf = new WWWForm();

		// Field names match the member names; index 0 and campaign_type 1 are sent as "0" and "1".
		wwwf.AddField( "index", index.ToString() );
		wwwf.AddField( "campaign_type", campaign_type.ToString() );

		// This name is also the __type that GamePurchaseDockyardItemResponse sets.
		ServerWebRequest request = new ServerWebRequest(url,wwwf,rspDelegate,rspErrDelegate,errmsgHandler,errmsgHandlerFatal,"GamePurchaseDockyardItem",funcs);

		request.sessionExist = true;
		request.ServerType = SERVER_TYPE.SIM;

		return request;
    }

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common( rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GamePurchaseDockyardItemResponse();
	}
}
