/// <summary>
/// Sends top_num and ranking_id to game/GetGuildRanking.do and pairs the call with
/// GameGetGuildRankingResponse. Create passes both ints to the private constructor, which stores
/// them and binds the two factory delegates. RequestFactory later gives NetworkContext.commonURL to
/// RequestFactory_Common, which writes the fields into the form and builds the ServerWebRequest.
/// </summary>
public class GameGetGuildRankingRequest : ServerWebRequestFunctions
{
	public int top_num;
	public int ranking_id;

	private GameGetGuildRankingRequest(int top_num, int ranking_id)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.top_num = top_num;
		this.ranking_id = ranking_id;
	}

	/// <summary>
	/// Both parameters are ints taken top_num first, so swapped arguments compile and simply send
	/// the wrong values.
	/// </summary>
	public static GameGetGuildRankingRequest Create(int top_num, int ranking_id)
	{
		return new GameGetGuildRankingRequest(top_num, ranking_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string stUrl = stBaseURL + "game/GetGuildRanking.do";
		UnityEngine.WWWForm qs = new UnityEngine.WWWForm ();
		// Both ints go out as decimal text in this order: Create(10, 3) posts top_num "10" and
		// ranking_id "3".
		qs.AddField ("top_num", top_num.ToString());
		qs.AddField ("ranking_id", ranking_id.ToString());
		ServerWebRequest sendreq = new ServerWebRequest (stUrl, qs, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetGuildRanking", funcs);
		sendreq.sessionExist = true;
		sendreq.ServerType = SERVER_TYPE.SIM;
		return sendreq;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameGetGuildRankingResponse();
	}
}
