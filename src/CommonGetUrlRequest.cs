/// <summary>
/// First request of the boot: asks the root server for the server, asset and web URLs and the
/// function flags of this app version.
/// </summary>
public class CommonGetUrlRequest : ServerWebRequestFunctions
{
	public string version;
	public int platform;

	private CommonGetUrlRequest(string version, int platform)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.version = version;
		this.platform = platform;
	}

	public static CommonGetUrlRequest Create(string version, int platform)
	{
		return new CommonGetUrlRequest(version, platform);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string stUrl = stBaseURL + "common/GetUrl.do";
		UnityEngine.WWWForm qs = new UnityEngine.WWWForm ();
		qs.AddField ("version", version);
		qs.AddField ("platform", platform.ToString());
		ServerWebRequest sendreq = new ServerWebRequest (stUrl, qs, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "CommonGetUrl", funcs);
		// No account exists yet: the parameters are hashed with the fixed key of ServerParamsUtil.
		sendreq.sessionExist = false;
		sendreq.ServerType = SERVER_TYPE.SIM;
		return sendreq;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.rootURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new CommonGetUrlResponse();
	}
}
