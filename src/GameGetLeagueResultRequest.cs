/*
 * Builds the game/GetLeagueResult.do request from one league_type number. Create builds it through
 * the private constructor, which stores the value and binds the inherited delegates to
 * RequestFactory and ResponseFactory. RequestFactory passes the unchanged common base URL to
 * RequestFactory_Common, which posts league_type as text. ResponseFactory supplies an empty
 * GameGetLeagueResultResponse.
 */
using UnityEngine;
	
public class GameGetLeagueResultRequest : ServerWebRequestFunctions
{
	public int league_type;
	
	private GameGetLeagueResultRequest(int league_type)
	{
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
		
		this.league_type = league_type;
	}

	public static GameGetLeagueResultRequest Create(int league_type)
	{
		return new GameGetLeagueResultRequest(league_type);
		
	}
	
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		ServerWebRequest req;
		string url = stBaseURL + "game/GetLeagueResult.do";
		
		WWWForm form = new WWWForm();
	
		// The only field, sent as decimal text, so 1 is sent as "1".
		form.AddField("league_type", league_type.ToString());
		
	
		req = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetLeagueResult", funcs);
		// Built with sessionExist true.
		req.sessionExist = true;
		req.ServerType = SERVER_TYPE.SIM;
		return req;
	}	
	
	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// The common base URL is used as given, with no https swap.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameGetLeagueResultResponse();
	}
}
