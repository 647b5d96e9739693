/*
 * Builds the game/GetLeagueRankingReward.do request from a league_type and a league_id. Create
 * builds it through the private constructor, which stores both values and binds the inherited
 * delegates to RequestFactory and ResponseFactory. RequestFactory passes the unchanged common base
 * URL to RequestFactory_Common, which posts both ints as text. ResponseFactory supplies an empty
 * GameGetLeagueRankingRewardResponse for the reward list.
 */
using UnityEngine;
	
public class GameGetLeagueRankingRewardRequest : ServerWebRequestFunctions
{
	public int league_type;
	public int league_id;
	
	/// <summary>
	/// Private, so both values come only through Create.
	/// </summary>
	private GameGetLeagueRankingRewardRequest(int league_type, int league_id)
	{
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
		
		this.league_type = league_type;
		this.league_id = league_id;
	}

	public static GameGetLeagueRankingRewardRequest Create(int league_type, int league_id)
	{
		return new GameGetLeagueRankingRewardRequest(league_type, league_id);
		
	}
	
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		ServerWebRequest req;
		string url = stBaseURL + "game/GetLeagueRankingReward.do";
		
		WWWForm form = new WWWForm();
	
		// Each int goes as its decimal text, so league_type 2 and league_id 7 are sent as "2" and
		// "7".
		form.AddField("league_type", league_type.ToString());
		form.AddField("league_id", league_id.ToString());
		
	
		req = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetLeagueRankingReward", funcs);
		// Built with sessionExist true.
		req.sessionExist = true;
		req.ServerType = SERVER_TYPE.SIM;
		return req;
	}	
	
	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// The common base URL is passed through unchanged here.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameGetLeagueRankingRewardResponse();
	}
}
