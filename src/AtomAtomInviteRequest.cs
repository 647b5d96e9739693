/// <summary>
/// Asks the Atom service for this user's invite link and code for the named campaign.
/// </summary>
public class AtomAtomInviteRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// Sent unchanged as the fes_name form field of the request.
	/// </summary>
	public string fes_name;
	/// <summary>
	/// Sent as its decimal text in the platform_type form field.
	/// </summary>
	public int platform_type;

	/// <summary>
	/// Private, so objects come only from Create; it points both factory delegates at this class's
	/// own methods before storing the fields.
	/// </summary>
	private AtomAtomInviteRequest(string fes_name, int platform_type)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.fes_name = fes_name;
		this.platform_type = platform_type;
	}

	public static AtomAtomInviteRequest Create(string fes_name, int platform_type)
	{
		return new AtomAtomInviteRequest(fes_name, platform_type);
	}

	/// <summary>
	/// Appends atom/AtomInvite.do straight onto stBaseURL, posts both fields as a form and names
	/// the request AtomAtomInvite, the same string the response puts in __type; the request needs a
	/// session and goes to SERVER_TYPE.SIM.
	/// </summary>
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string stUrl = stBaseURL + "atom/AtomInvite.do";
		UnityEngine.WWWForm qs = new UnityEngine.WWWForm ();
		qs.AddField ("fes_name", fes_name);
		qs.AddField ("platform_type", platform_type.ToString());
		ServerWebRequest sendreq = new ServerWebRequest (stUrl, qs, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "AtomAtomInvite", funcs);
		sendreq.sessionExist = true;
		sendreq.ServerType = SERVER_TYPE.SIM;
		return sendreq;
	}

	/// <summary>
	/// Always builds against NetworkContext.commonURL as the base.
	/// </summary>
	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	/// <summary>
	/// Static, so it fits RespFactoryDelegate; each call makes a new, unfilled response.
	/// </summary>
	public static ServerWebResponse ResponseFactory()
	{
		return new AtomAtomInviteResponse();
	}
}
