/*
 * Builds the request for game/ResetUserDockyardLineup.do carrying one integer, campaign_type.
 * Create stores it and binds RequestFactory and ResponseFactory into the inherited delegates.
 * Invoking RequestFactory reads campaign_type, adds it as a form field, and returns a
 * session-bound request for the SIM server type at the path under NetworkContext.commonURL.
 * ResponseFactory supplies the reset response.
 */
using UnityEngine;

public class GameResetUserDockyardLineupRequest : ServerWebRequestFunctions
{
	public int campaign_type;

	/// <summary>
	/// Private; Create is the only constructor path.
	/// </summary>
	private GameResetUserDockyardLineupRequest(int campaign_type)
	{
		this.ReqFactoryDelegate = this.RequestFactory;
		this.RespFactoryDelegate = ResponseFactory;

		this.campaign_type = campaign_type;
	}

	public static GameResetUserDockyardLineupRequest Create(int campaign_type)
	{
		return new GameResetUserDockyardLineupRequest(campaign_type);
	}

	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL + "game/ResetUserDockyardLineup.do";

		WWWForm wwwf = new WWWForm();

		// Converted with ToString; campaign_type 2 goes out as "2".
		wwwf.AddField( "campaign_type", campaign_type.ToString() );

		// Uses the same name text as GameResetUserDockyardLineupResponse's __type.
		ServerWebRequest request = new ServerWebRequest(url,wwwf,rspDelegate,rspErrDelegate,errmsgHandler,errmsgHandlerFatal,"GameResetUserDockyardLineup",funcs);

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
		return new GameResetUserDockyardLineupResponse();
	}
}
