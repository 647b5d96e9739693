/// <summary>
/// Starts chat with the key from ChatChatEntry; the reply lists the rooms and the blocked users.
/// </summary>
public class ChatStartRequest : ServerWebRequestFunctions
{
	public string key;

	/// <summary>
	/// Private, so Create is the entry point. It wires both factory delegates before storing the
	/// key, so the base can build the request and a ChatStartResponse from this object.
	/// </summary>
	private ChatStartRequest(string key)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.key = key;
	}

	public static ChatStartRequest Create(string key)
	{
		return new ChatStartRequest(key);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// Only the key is posted, to chat/Start.do on the base that RequestFactory passes in,
		// NetworkContext.chatURL.
		string stUrl = stBaseURL + "chat/Start.do";
		UnityEngine.WWWForm qs = new UnityEngine.WWWForm ();
		qs.AddField ("key", key);
		ServerWebRequest sendreq = new ServerWebRequest (stUrl, qs, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "ChatStart", funcs);
		// A session request, like ChatRequest, and routed to the CHAT server type.
		sendreq.sessionExist = true;
		sendreq.ServerType = SERVER_TYPE.CHAT;
		return sendreq;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.chatURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		// Each call returns a fresh, unfilled response for the parser to fill.
		return new ChatStartResponse();
	}
}
