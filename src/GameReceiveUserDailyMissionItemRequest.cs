/*
 * Builds the request for game/ReceiveUserDailyMissionItem.do from a mission_id and a campaign_id.
 * Create stores the pair and binds the inherited request and response factory delegates.
 * RequestFactory reads the stored ids when invoked, adds them as form fields, and returns a
 * request to the path under NetworkContext.commonURL that requires a session and targets the SIM
 * server type. ResponseFactory returns the matching empty response.
 */
using UnityEngine;

public class GameReceiveUserDailyMissionItemRequest : ServerWebRequestFunctions
{
	public int mission_id;
	public int campaign_id;

	/// <summary>
	/// Private; the two ids are kept on the instance so RequestFactory can be invoked later through
	/// the delegate.
	/// </summary>
	private GameReceiveUserDailyMissionItemRequest(int mission_id, int campaign_id)
	{
		this.ReqFactoryDelegate = this.RequestFactory;
		this.RespFactoryDelegate = ResponseFactory;

		this.mission_id = mission_id;
		this.campaign_id = campaign_id;
	}

	public static GameReceiveUserDailyMissionItemRequest Create(int mission_id, int campaign_id)
	{
		return new GameReceiveUserDailyMissionItemRequest(mission_id,campaign_id);
	}

	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL + "game/ReceiveUserDailyMissionItem.do";

		WWWForm wwwf = new WWWForm();

		// Both ids are sent as decimal text; mission_id 10 with campaign_id 0 gives "10" and "0".
		wwwf.AddField( "mission_id", mission_id.ToString() );
		wwwf.AddField( "campaign_id", campaign_id.ToString() );

		// The name string matches the response's __type.
		ServerWebRequest request = new ServerWebRequest(url,wwwf,rspDelegate,rspErrDelegate,errmsgHandler,errmsgHandlerFatal,"GameReceiveUserDailyMissionItem",funcs);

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
		return new GameReceiveUserDailyMissionItemResponse();
	}
}
