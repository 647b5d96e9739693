/// <summary>
/// Deletes the given presents (id 0: all received ones).
/// </summary>
public class GameDeletePresentRequest : ServerWebRequestFunctions
{
	public long[] user_present_id;

	/// <summary>
	/// Private, so Create is the only way in; it wires RequestFactory and ResponseFactory into the
	/// base delegates.
	/// </summary>
	private GameDeletePresentRequest(long[] user_present_id)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		// The array reference is kept, not copied, and the form is built later, so changes the
		// caller makes before sending show up in the form.
		this.user_present_id = user_present_id;
	}

	public static GameDeletePresentRequest Create(long[] user_present_id)
	{
		return new GameDeletePresentRequest(user_present_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string stUrl = stBaseURL + "game/DeletePresent.do";
		UnityEngine.WWWForm qs = new UnityEngine.WWWForm ();
		// One field per element under the same key; a null or empty array sends nothing.
		if (user_present_id != null) {
			foreach (var v in user_present_id) {
				// E.g. ids {5, 9} give two user_present_id fields, "5" and "9".
				qs.AddField ("user_present_id", v.ToString());
			}
		}
		// The name GameDeletePresent matches the __type of GameDeletePresentResponse.
		ServerWebRequest sendreq = new ServerWebRequest (stUrl, qs, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameDeletePresent", funcs);
		sendreq.sessionExist = true;
		sendreq.ServerType = SERVER_TYPE.SIM;
		return sendreq;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// Uses NetworkContext.commonURL as the base URL.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameDeletePresentResponse();
	}
}
