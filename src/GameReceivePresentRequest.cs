/// <summary>
/// Receives one present, or all (id 0) filtered by item category: the listed categories only, or
/// all but them when is_exclude is 1.
/// </summary>
public class GameReceivePresentRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// Sent as decimal text, like every number in this form.
	/// </summary>
	public long user_present_id;
	public int is_delete;
	public int[] category;
	public int is_exclude;

	private GameReceivePresentRequest(long user_present_id, int is_delete, int[] category, int is_exclude)
	{
		// Stored in the base fields, so code that holds only a ServerWebRequestFunctions can build
		// both the web request and its GameReceivePresentResponse.
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.user_present_id = user_present_id;
		this.is_delete = is_delete;
		this.category = category;
		this.is_exclude = is_exclude;
	}

	/// <summary>
	/// The defaults leave category null and is_exclude 0, so the form then carries no category
	/// field at all.
	/// </summary>
	public static GameReceivePresentRequest Create(long user_present_id, int is_delete, int[] category = null, int is_exclude = 0)
	{
		return new GameReceivePresentRequest(user_present_id, is_delete, category, is_exclude);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// The full address is the base URL with game/ReceivePresent.do appended; RequestFactory
		// passes NetworkContext.commonURL as that base.
		string stUrl = stBaseURL + "game/ReceivePresent.do";
		UnityEngine.WWWForm qs = new UnityEngine.WWWForm ();
		qs.AddField ("user_present_id", user_present_id.ToString());
		qs.AddField ("is_delete", is_delete.ToString());
		// One field per element under the same key; a null or empty array sends nothing.
		if (category != null) {
			foreach (var v in category) {
				// For category {2, 5} and is_exclude 1, the form holds category=2, category=5 and
				// is_exclude=1, in that order.
				qs.AddField ("category", v.ToString());
			}
		}
		qs.AddField ("is_exclude", is_exclude.ToString());
		// The name "GameReceivePresent" is the same as the __type that GameReceivePresentResponse
		// sets in its constructor.
		ServerWebRequest sendreq = new ServerWebRequest (stUrl, qs, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameReceivePresent", funcs);
		// Marks the request as sent within the player's session, unlike account registration,
		// which sets this to false.
		sendreq.sessionExist = true;
		sendreq.ServerType = SERVER_TYPE.SIM;
		return sendreq;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	/// <summary>
	/// Each call makes a fresh, empty response for the parse helper to fill.
	/// </summary>
	public static ServerWebResponse ResponseFactory()
	{
		return new GameReceivePresentResponse();
	}
}
