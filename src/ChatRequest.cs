/// <summary>
/// Posts a message (or an empty poll) to a chat room; the reply holds the room's latest messages.
/// </summary>
public class ChatRequest : ServerWebRequestFunctions
{
	public string cat;
	public int chan;
	public string msg;
	public string whisper;
	public int battle_id;
	public int alliance_id;

	/// <summary>
	/// The constructor is private, so Create is the only way to get an instance. It hooks
	/// ReqFactoryDelegate and RespFactoryDelegate to this object's factories, which the base class
	/// calls later to build the request and the empty response.
	/// </summary>
	private ChatRequest(string cat, int chan, string msg, string whisper, int battle_id, int alliance_id)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.cat = cat;
		this.chan = chan;
		this.msg = msg;
		this.whisper = whisper;
		this.battle_id = battle_id;
		this.alliance_id = alliance_id;
	}

	public static ChatRequest Create(string cat, int chan, string msg, string whisper, int battle_id, int alliance_id)
	{
		return new ChatRequest(cat, chan, msg, whisper, battle_id, alliance_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// The path is appended directly to the base URL. Each field is posted as a form field, and
		// the int fields are sent as decimal strings.
		string stUrl = stBaseURL + "chat/.do";
		UnityEngine.WWWForm qs = new UnityEngine.WWWForm ();
		qs.AddField ("cat", cat);
		qs.AddField ("chan", chan.ToString());
		qs.AddField ("msg", msg);
		qs.AddField ("whisper", whisper);
		qs.AddField ("battle_id", battle_id.ToString());
		qs.AddField ("alliance_id", alliance_id.ToString());
		ServerWebRequest sendreq = new ServerWebRequest (stUrl, qs, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "Chat", funcs);
		// Marked as a session request; CommonGetUrlRequest is the shown request that sets this to
		// false, because no account exists yet.
		sendreq.sessionExist = true;
		sendreq.ServerType = SERVER_TYPE.CHAT;
		return sendreq;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// The delegate form always targets the chat server base in NetworkContext.chatURL, with
		// the common builder doing the rest.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.chatURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new ChatResponse();
	}
}
