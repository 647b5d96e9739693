/// <summary>
/// Enters the chat server; the reply carries the key that ChatStartRequest sends.
/// </summary>
public class ChatChatEntryRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// Private, so instances come from Create; wires up the factories the base class calls to build
	/// the request and its response.
	/// </summary>
	private ChatChatEntryRequest()
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
	}

	public static ChatChatEntryRequest Create()
	{
		return new ChatChatEntryRequest();
	}

	/// <summary>
	/// Posts an empty form to chat/ChatEntry.do under the given base URL, marked as needing a
	/// session and sent to the chat server.
	/// </summary>
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string stUrl = stBaseURL + "chat/ChatEntry.do";
		UnityEngine.WWWForm qs = new UnityEngine.WWWForm ();
		ServerWebRequest sendreq = new ServerWebRequest (stUrl, qs, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "ChatChatEntry", funcs);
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
		// The reply is parsed into ChatChatEntryResponse.
		return new ChatChatEntryResponse();
	}
}
