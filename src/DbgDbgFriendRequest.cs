/// <summary>
/// Builds a form request to the dbg/DbgDummyFriend.do path that carries one command string, and
/// names DbgDbgFriendResponse as the object that parses the reply. Create goes through the private
/// constructor, which stores the command and binds the two factory delegates. RequestFactory later
/// hands NetworkContext.commonURL to RequestFactory_Common, which assembles the ServerWebRequest.
/// </summary>
public class DbgDbgFriendRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// Sent unchanged as the "command" form field; nothing here checks or alters it.
	/// </summary>
	public string command;

	private DbgDbgFriendRequest(string command)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.command = command;
	}

	public static DbgDbgFriendRequest Create(string command)
	{
		return new DbgDbgFriendRequest(command);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// The path is appended with no separator, so stBaseURL must end in a slash: "base/" gives
		// "base/dbg/DbgDummyFriend.do".
		string stUrl = stBaseURL + "dbg/DbgDummyFriend.do";
		UnityEngine.WWWForm qs = new UnityEngine.WWWForm ();
		qs.AddField ("command", command);
		ServerWebRequest sendreq = new ServerWebRequest (stUrl, qs, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "DbgDbgFriend", funcs);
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
		return new DbgDbgFriendResponse();
	}
}
