/// <summary>
/// Sends ranking_id and league_id to game/GetHeroRanking.do and names GameGetHeroRankingResponse as
/// the reply's parser. Create forwards both ints to the private constructor, which stores them and
/// binds ReqFactoryDelegate and RespFactoryDelegate. RequestFactory passes NetworkContext.commonURL
/// to RequestFactory_Common, which adds the fields and builds the ServerWebRequest with
/// sessionExist and SERVER_TYPE.SIM.
/// </summary>
public class GameGetHeroRankingRequest : ServerWebRequestFunctions
{
	public int ranking_id;
	public int league_id;

	private GameGetHeroRankingRequest(int ranking_id, int league_id)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.ranking_id = ranking_id;
		this.league_id = league_id;
	}

	public static GameGetHeroRankingRequest Create(int ranking_id, int league_id)
	{
		return new GameGetHeroRankingRequest(ranking_id, league_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string stUrl = stBaseURL + "game/GetHeroRanking.do";
		UnityEngine.WWWForm qs = new UnityEngine.WWWForm ();
		// Create(7, 2) posts ranking_id "7" and then league_id "2", each as decimal text.
		qs.AddField ("ranking_id", ranking_id.ToString());
		qs.AddField ("league_id", league_id.ToString());
		ServerWebRequest sendreq = new ServerWebRequest (stUrl, qs, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetHeroRanking", funcs);
		sendreq.sessionExist = true;
		sendreq.ServerType = SERVER_TYPE.SIM;
		return sendreq;
	}

	/// <summary>
	/// Always uses NetworkContext.commonURL; calling RequestFactory_Common directly allows a
	/// different base.
	/// </summary>
	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameGetHeroRankingResponse();
	}
}
