/*
 * Builds the game/GetLeagueReplayLog.do request from a league_type and a league_id. Create builds
 * it through the private constructor, which stores both values and sets the inherited delegates to
 * RequestFactory and ResponseFactory. RequestFactory hands the unchanged common base URL to
 * RequestFactory_Common, which posts both numbers as form text. ResponseFactory gives an empty
 * GameGetLeagueReplayLogResponse.
 */
using UnityEngine;
	
public class GameGetLeagueReplayLogRequest : ServerWebRequestFunctions
{
	public int league_type;
	public int league_id;
	
	private GameGetLeagueReplayLogRequest(int league_type, int league_id)
	{
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
		
		this.league_type = league_type;
		this.league_id = league_id;
	}

	public static GameGetLeagueReplayLogRequest Create(int league_type, int league_id)
	{
		return new GameGetLeagueReplayLogRequest(league_type, league_id);
		
	}
	
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		ServerWebRequest req;
		string url = stBaseURL + "game/GetLeagueReplayLog.do";
		
		WWWForm form = new WWWForm();
	
		// Sends the same two fields as the ranking-reward request, each as decimal text such as
		// "4".
		form.AddField("league_type", league_type.ToString());
		form.AddField("league_id", league_id.ToString());
		
	
		req = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetLeagueReplayLog", funcs);
		// Built with sessionExist true.
		req.sessionExist = true;
		req.ServerType = SERVER_TYPE.SIM;
		return req;
	}	
	
	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// The base URL is not rewritten to https here.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameGetLeagueReplayLogResponse();
	}
}
