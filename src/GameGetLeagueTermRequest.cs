/*
 * Builds the game/GetLeagueTerm.do request from one league_type number. Create builds it through
 * the private constructor, which stores the value and points the inherited delegates at
 * RequestFactory and ResponseFactory. RequestFactory gives the unchanged common base URL to
 * RequestFactory_Common, which posts league_type as text. ResponseFactory supplies an empty
 * GameGetLeagueTermResponse.
 */
using UnityEngine;
	
public class GameGetLeagueTermRequest : ServerWebRequestFunctions
{
	public int league_type;
	
	private GameGetLeagueTermRequest(int league_type)
	{
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
		
		this.league_type = league_type;
	}

	public static GameGetLeagueTermRequest Create(int league_type)
	{
		return new GameGetLeagueTermRequest(league_type);
		
	}
	
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		ServerWebRequest req;
		string url = stBaseURL + "game/GetLeagueTerm.do";
		
		WWWForm form = new WWWForm();
	
		// Sent as decimal text, such as "2", and is the same single field sent by the
		// GetLeagueResult request.
		form.AddField("league_type", league_type.ToString());
		
	
		req = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetLeagueTerm", funcs);
		// Built with sessionExist true.
		req.sessionExist = true;
		req.ServerType = SERVER_TYPE.SIM;
		return req;
	}	
	
	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// The base URL is passed through without the https rewrite.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameGetLeagueTermResponse();
	}
}
