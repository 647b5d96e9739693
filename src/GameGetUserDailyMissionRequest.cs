/*
 * Builds the request for game/GetUserDailyMission.do, parameterised by one integer place_id.
 * Create stores place_id and binds the inherited request and response factory delegates.
 * RequestFactory reads place_id when it runs, posts it as a form field to the path under
 * NetworkContext.commonURL, and returns a session-bound request for the SIM server type.
 * ResponseFactory returns the daily-mission response.
 */
using UnityEngine;

public class GameGetUserDailyMissionRequest : ServerWebRequestFunctions
{
	public int place_id;

	/// <summary>
	/// Private constructor; Create is the entry point, and the delegate binding happens before
	/// place_id is stored.
	/// </summary>
	private GameGetUserDailyMissionRequest(int place_id)
	{
		this.ReqFactoryDelegate = this.RequestFactory;
		this.RespFactoryDelegate = ResponseFactory;

		this.place_id = place_id;
	}

	public static GameGetUserDailyMissionRequest Create(int place_id)
	{
		return new GameGetUserDailyMissionRequest(place_id);
	}

	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL + "game/GetUserDailyMission.do";

		WWWForm wwwf = new WWWForm();

		// Sent as text; a place_id of 2 becomes "2".
		wwwf.AddField( "place_id", place_id.ToString() );

		ServerWebRequest request = new ServerWebRequest(url,wwwf,rspDelegate,rspErrDelegate,errmsgHandler,errmsgHandlerFatal,"GameGetUserDailyMission",funcs);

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
		return new GameGetUserDailyMissionResponse();
	}
}
