/// <summary>
/// Claims the Atom reward named by the URL scheme the app was opened with.
/// </summary>
public class AtomAtomRewardRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// Sent unchanged in the url_scheme form field.
	/// </summary>
	public string url_scheme;
	/// <summary>
	/// Turned into decimal text for the platform_type field.
	/// </summary>
	public int platform_type;
	/// <summary>
	/// Sent as given in the noah_id field.
	/// </summary>
	public string noah_id;

	/// <summary>
	/// Private, so Create is the only way to get an object; the two factory delegates are set to
	/// this class's methods here.
	/// </summary>
	private AtomAtomRewardRequest(string url_scheme, int platform_type, string noah_id)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.url_scheme = url_scheme;
		this.platform_type = platform_type;
		this.noah_id = noah_id;
	}

	public static AtomAtomRewardRequest Create(string url_scheme, int platform_type, string noah_id)
	{
		return new AtomAtomRewardRequest(url_scheme, platform_type, noah_id);
	}

	/// <summary>
	/// Same shape as the invite request, but posts three fields to atom/AtomReward.do appended
	/// straight onto stBaseURL; the request name AtomAtomReward matches the response's __type, and
	/// the call needs a session and targets SERVER_TYPE.SIM.
	/// </summary>
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string stUrl = stBaseURL + "atom/AtomReward.do";
		UnityEngine.WWWForm qs = new UnityEngine.WWWForm ();
		qs.AddField ("url_scheme", url_scheme);
		qs.AddField ("platform_type", platform_type.ToString());
		qs.AddField ("noah_id", noah_id);
		ServerWebRequest sendreq = new ServerWebRequest (stUrl, qs, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "AtomAtomReward", funcs);
		sendreq.sessionExist = true;
		sendreq.ServerType = SERVER_TYPE.SIM;
		return sendreq;
	}

	/// <summary>
	/// The base URL is always NetworkContext.commonURL.
	/// </summary>
	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	/// <summary>
	/// A new, empty AtomAtomRewardResponse per call, ready for ParseResponse to fill.
	/// </summary>
	public static ServerWebResponse ResponseFactory()
	{
		return new AtomAtomRewardResponse();
	}
}
