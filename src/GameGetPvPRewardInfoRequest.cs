/// <summary>
/// Sends the is_first int to game/GetPvPRewardInfo.do and names GameGetPvPRewardInfoResponse as the
/// reply's parser. The private constructor, reached through Create, stores the value and binds both
/// factory delegates. RequestFactory gives NetworkContext.commonURL to RequestFactory_Common, which
/// builds the form and the ServerWebRequest.
/// </summary>
public class GameGetPvPRewardInfoRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// An int rather than a bool, sent as its decimal text, so 1 goes out as "1".
	/// </summary>
	public int is_first;

	private GameGetPvPRewardInfoRequest(int is_first)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.is_first = is_first;
	}

	public static GameGetPvPRewardInfoRequest Create(int is_first)
	{
		return new GameGetPvPRewardInfoRequest(is_first);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// Joined with no separator, so the base has to end in a slash.
		string stUrl = stBaseURL + "game/GetPvPRewardInfo.do";
		UnityEngine.WWWForm qs = new UnityEngine.WWWForm ();
		qs.AddField ("is_first", is_first.ToString());
		ServerWebRequest sendreq = new ServerWebRequest (stUrl, qs, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetPvPRewardInfo", funcs);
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
		return new GameGetPvPRewardInfoResponse();
	}
}
