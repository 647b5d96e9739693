/// <summary>
/// Sends one user_id to game/DenyFriendRequest.do and names GameDenyFriendRequestResponse as the
/// reply's parser. Create is the only entry, since the constructor is private; the constructor
/// stores the id and sets ReqFactoryDelegate and RespFactoryDelegate. When RequestFactory is
/// called, it passes NetworkContext.commonURL to RequestFactory_Common, which builds the form and
/// the ServerWebRequest.
/// </summary>
public class GameDenyFriendRequestRequest : ServerWebRequestFunctions
{
	public int user_id;

	private GameDenyFriendRequestRequest(int user_id)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.user_id = user_id;
	}

	public static GameDenyFriendRequestRequest Create(int user_id)
	{
		return new GameDenyFriendRequestRequest(user_id);
	}

	/// <summary>
	/// Taking the base URL as a parameter lets the same request target another root. The path is
	/// appended with no separator, so "root/" yields "root/game/DenyFriendRequest.do".
	/// </summary>
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string stUrl = stBaseURL + "game/DenyFriendRequest.do";
		UnityEngine.WWWForm qs = new UnityEngine.WWWForm ();
		qs.AddField ("user_id", user_id.ToString());
		ServerWebRequest sendreq = new ServerWebRequest (stUrl, qs, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameDenyFriendRequest", funcs);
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
		return new GameDenyFriendRequestResponse();
	}
}
