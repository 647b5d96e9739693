/// <summary>
/// Creates a group chat room on a channel; the reply is the new room list.
/// </summary>
public class ChatGroupRoomCreateRequest : ServerWebRequestFunctions
{
	public int chan;
	public string title;
	public string password;

	/// <summary>
	/// Private, so instances come from Create; the values are kept until the request is built.
	/// </summary>
	private ChatGroupRoomCreateRequest(int chan, string title, string password)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.chan = chan;
		this.title = title;
		this.password = password;
	}

	public static ChatGroupRoomCreateRequest Create(int chan, string title, string password)
	{
		return new ChatGroupRoomCreateRequest(chan, title, password);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// Posts to chat/GroupRoomCreate.do under the given base URL, marked as needing a session
		// and sent to the chat server.
		string stUrl = stBaseURL + "chat/GroupRoomCreate.do";
		UnityEngine.WWWForm qs = new UnityEngine.WWWForm ();
		// The channel is sent as a decimal string, and the title and password as given.
		qs.AddField ("chan", chan.ToString());
		qs.AddField ("title", title);
		qs.AddField ("password", password);
		ServerWebRequest sendreq = new ServerWebRequest (stUrl, qs, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "ChatGroupRoomCreate", funcs);
		sendreq.sessionExist = true;
		sendreq.ServerType = SERVER_TYPE.CHAT;
		return sendreq;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// The base URL is always NetworkContext.chatURL.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.chatURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		// The reply is parsed into ChatGroupRoomCreateResponse, which carries the room list.
		return new ChatGroupRoomCreateResponse();
	}
}
