/// <summary>
/// Sends one string, user_id_list, to game/GetPvPParty.do and names GameGetPvPPartyResponse as the
/// reply's parser. Create passes the string through the private constructor, which also binds the
/// two factory delegates. RequestFactory supplies NetworkContext.commonURL to
/// RequestFactory_Common, which builds the form and the ServerWebRequest.
/// </summary>
public class GameGetPvPPartyRequest : ServerWebRequestFunctions
{
	public string user_id_list;

	private GameGetPvPPartyRequest(string user_id_list)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.user_id_list = user_id_list;
	}

	public static GameGetPvPPartyRequest Create(string user_id_list)
	{
		return new GameGetPvPPartyRequest(user_id_list);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string stUrl = stBaseURL + "game/GetPvPParty.do";
		UnityEngine.WWWForm qs = new UnityEngine.WWWForm ();
		// The list is posted exactly as given; no joining or splitting happens here, so the caller
		// must already have it in its final text form.
		qs.AddField ("user_id_list", user_id_list);
		ServerWebRequest sendreq = new ServerWebRequest (stUrl, qs, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetPvPParty", funcs);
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
		return new GameGetPvPPartyResponse();
	}
}
