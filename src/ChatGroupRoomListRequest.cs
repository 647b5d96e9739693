/// <summary>
/// Lists the group chat rooms.
/// </summary>
public class ChatGroupRoomListRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// Private, so instances come from Create; wires up the factories the base class calls.
	/// </summary>
	private ChatGroupRoomListRequest()
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
	}

	public static ChatGroupRoomListRequest Create()
	{
		return new ChatGroupRoomListRequest();
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// Posts an empty form to chat/GroupRoomList.do under the given base URL, marked as needing
		// a session and sent to the chat server.
		string stUrl = stBaseURL + "chat/GroupRoomList.do";
		UnityEngine.WWWForm qs = new UnityEngine.WWWForm ();
		ServerWebRequest sendreq = new ServerWebRequest (stUrl, qs, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "ChatGroupRoomList", funcs);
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
		// The reply is parsed into ChatGroupRoomListResponse.
		return new ChatGroupRoomListResponse();
	}
}
