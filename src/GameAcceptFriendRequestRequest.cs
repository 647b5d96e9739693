/// <summary>
/// Sends one user_id to game/AcceptFriendRequest.do and pairs the call with
/// GameAcceptFriendRequestResponse for the reply. The private constructor, reached only through
/// Create, stores the id and binds RequestFactory and ResponseFactory to the base-class delegates.
/// RequestFactory supplies NetworkContext.commonURL, and RequestFactory_Common builds the
/// ServerWebRequest, marked with sessionExist and SERVER_TYPE.SIM.
/// </summary>
public class GameAcceptFriendRequestRequest : ServerWebRequestFunctions
{
	public int user_id;

	private GameAcceptFriendRequestRequest(int user_id)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.user_id = user_id;
	}

	public static GameAcceptFriendRequestRequest Create(int user_id)
	{
		return new GameAcceptFriendRequestRequest(user_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string stUrl = stBaseURL + "game/AcceptFriendRequest.do";
		UnityEngine.WWWForm qs = new UnityEngine.WWWForm ();
		// The int travels as decimal text, so 4021 is posted as "4021".
		qs.AddField ("user_id", user_id.ToString());
		// "GameAcceptFriendRequest" is the same tag the response constructor writes into __type.
		ServerWebRequest sendreq = new ServerWebRequest (stUrl, qs, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameAcceptFriendRequest", funcs);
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
		return new GameAcceptFriendRequestResponse();
	}
}
