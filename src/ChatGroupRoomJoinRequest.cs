/// <summary>
/// Joins the group chat room of a channel.
/// </summary>
public class ChatGroupRoomJoinRequest : ServerWebRequestFunctions
{
	public int chan;
	public string password;

	/// <summary>
	/// Private, so instances come from Create; the channel and password are kept until the request
	/// is built.
	/// </summary>
	private ChatGroupRoomJoinRequest(int chan, string password)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.chan = chan;
		this.password = password;
	}

	public static ChatGroupRoomJoinRequest Create(int chan, string password)
	{
		return new ChatGroupRoomJoinRequest(chan, password);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// Posts to chat/GroupRoomJoin.do under the given base URL, marked as needing a session and
		// sent to the chat server.
		string stUrl = stBaseURL + "chat/GroupRoomJoin.do";
		UnityEngine.WWWForm qs = new UnityEngine.WWWForm ();
		// The channel is sent as a decimal string and the password as given; no title is sent.
		qs.AddField ("chan", chan.ToString());
		qs.AddField ("password", password);
		ServerWebRequest sendreq = new ServerWebRequest (stUrl, qs, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "ChatGroupRoomJoin", funcs);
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
		// The reply is parsed into ChatGroupRoomJoinResponse.
		return new ChatGroupRoomJoinResponse();
	}
}
