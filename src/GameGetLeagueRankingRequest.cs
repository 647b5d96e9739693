/*
 * Builds the game/GetLeagueRanking.do request from four ints: league_type, term_id, league_id and
 * sort_type. Create builds it through the private constructor, which also binds the inherited
 * delegates to RequestFactory and ResponseFactory. RequestFactory passes the common base URL
 * unchanged to RequestFactory_Common, which posts the four numbers as text. ResponseFactory gives
 * an empty GameGetLeagueRankingResponse for the ranking list.
 */
using UnityEngine;
	
public class GameGetLeagueRankingRequest : ServerWebRequestFunctions
{
	public int league_type;
	public int term_id;
	public int league_id;
	public int sort_type;
	
	/// <summary>
	/// Private, so Create is the only way to set the four values.
	/// </summary>
	private GameGetLeagueRankingRequest(int league_type, int term_id, int league_id, int sort_type)
	{
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
		
		this.league_type = league_type;
		this.term_id = term_id;
		this.league_id = league_id;
		this.sort_type = sort_type;
	}

	public static GameGetLeagueRankingRequest Create(int league_type, int term_id, int league_id, int sort_type)
	{
		return new GameGetLeagueRankingRequest(league_type, term_id, league_id, sort_type);
		
	}
	
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		ServerWebRequest req;
		string url = stBaseURL + "game/GetLeagueRanking.do";
		
		WWWForm form = new WWWForm();
	
		// WWWForm takes strings, so each int goes as decimal text; for example, league_id 12 is
		// sent as "12".
		form.AddField("league_type", league_type.ToString());
		form.AddField("term_id", term_id.ToString());
		form.AddField("league_id", league_id.ToString());
		form.AddField("sort_type", sort_type.ToString());
		
	
		req = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetLeagueRanking", funcs);
		// Built with sessionExist true, like every game/ request in this document.
		req.sessionExist = true;
		req.ServerType = SERVER_TYPE.SIM;
		return req;
	}	
	
	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// The common base URL is used as given, without the https swap done by the account
		// requests.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameGetLeagueRankingResponse();
	}
}
