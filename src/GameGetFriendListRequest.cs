/// <summary>
/// Requests game/GetFriendList.do with an empty form and names GameGetFriendListResponse as the
/// parser for the answer. The private constructor, reached through Create, binds RequestFactory and
/// ResponseFactory to the base-class delegates. RequestFactory supplies NetworkContext.commonURL to
/// RequestFactory_Common, which builds the ServerWebRequest.
/// </summary>
public class GameGetFriendListRequest : ServerWebRequestFunctions
{
	private GameGetFriendListRequest()
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
	}

	public static GameGetFriendListRequest Create()
	{
		return new GameGetFriendListRequest();
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string stUrl = stBaseURL + "game/GetFriendList.do";
		UnityEngine.WWWForm qs = new UnityEngine.WWWForm ();
		ServerWebRequest sendreq = new ServerWebRequest (stUrl, qs, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetFriendList", funcs);
		// The request is flagged with sessionExist and SERVER_TYPE.SIM, the same two settings
		// every request type in this set uses.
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
		return new GameGetFriendListResponse();
	}
}
