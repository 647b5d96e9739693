/// <summary>
/// Marks the given presents as read.
/// </summary>
public class GameOpenPresentRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// Null and empty are both accepted; RequestFactory_Common then sends the call with no
	/// user_present_id field.
	/// </summary>
	public long[] user_present_id;

	/// <summary>
	/// Stores the array reference itself, not a copy, so changes the caller makes before the
	/// request is built show up in the sent fields.
	/// </summary>
	private GameOpenPresentRequest(long[] user_present_id)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.user_present_id = user_present_id;
	}

	public static GameOpenPresentRequest Create(long[] user_present_id)
	{
		return new GameOpenPresentRequest(user_present_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string stUrl = stBaseURL + "game/OpenPresent.do";
		UnityEngine.WWWForm qs = new UnityEngine.WWWForm ();
		// One field per element under the same key; a null or empty array sends nothing.
		if (user_present_id != null) {
			// With {3, 7} the form gets two user_present_id fields, "3" then "7", in array order.
			foreach (var v in user_present_id) {
				qs.AddField ("user_present_id", v.ToString());
			}
		}
		// The tag "GameOpenPresent" matches the __type of GameOpenPresentResponse.
		ServerWebRequest sendreq = new ServerWebRequest (stUrl, qs, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameOpenPresent", funcs);
		sendreq.sessionExist = true;
		sendreq.ServerType = SERVER_TYPE.SIM;
		return sendreq;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// Builds against NetworkContext.commonURL, and the path is joined to it with no separator
		// added.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	/// <summary>
	/// Returns the reply object, which has no fields of its own.
	/// </summary>
	public static ServerWebResponse ResponseFactory()
	{
		return new GameOpenPresentResponse();
	}
}
