/// <summary>
/// Logs the stored account in; the reply carries the tutorial progress and the server time.
/// </summary>
public class GameLoginRequest : ServerWebRequestFunctions
{
	public string account_id;
	public string uuid;
	public string hash;
	public string language;
	public string platform;
	public string device;
	public string carrier;
	public int platform_type;
	public string noah_id;

	/// <summary>
	/// Private, so callers use Create. Assigning both delegates lets the base class build the login
	/// call and a fresh GameLoginResponse when it runs.
	/// </summary>
	private GameLoginRequest(string account_id, string uuid, string hash, string language, string platform, string device, string carrier, int platform_type, string noah_id)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.account_id = account_id;
		this.uuid = uuid;
		this.hash = hash;
		this.language = language;
		this.platform = platform;
		this.device = device;
		this.carrier = carrier;
		this.platform_type = platform_type;
		this.noah_id = noah_id;
	}

	public static GameLoginRequest Create(string account_id, string uuid, string hash, string language, string platform, string device, string carrier, int platform_type, string noah_id)
	{
		return new GameLoginRequest(account_id, uuid, hash, language, platform, device, carrier, platform_type, noah_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// The base URL comes from NetworkContext.commonURL through RequestFactory, and it is
		// joined with no separator added.
		string stUrl = stBaseURL + "game/Login.do";
		UnityEngine.WWWForm qs = new UnityEngine.WWWForm ();
		// The keys are literal strings that happen to equal the field names, so renaming a field
		// here does not change what the server receives.
		qs.AddField ("account_id", account_id);
		qs.AddField ("uuid", uuid);
		qs.AddField ("hash", hash);
		qs.AddField ("language", language);
		qs.AddField ("platform", platform);
		qs.AddField ("device", device);
		qs.AddField ("carrier", carrier);
		// This is the only non-string field, so platform_type 2 is sent as "2".
		qs.AddField ("platform_type", platform_type.ToString());
		qs.AddField ("noah_id", noah_id);
		ServerWebRequest sendreq = new ServerWebRequest (stUrl, qs, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameLogin", funcs);
		// Login is still flagged as a session call and sent to the SIM server type, the same
		// settings as every other request in this set.
		sendreq.sessionExist = true;
		sendreq.ServerType = SERVER_TYPE.SIM;
		return sendreq;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	/// <summary>
	/// Returns a new GameLoginResponse, whose ParseResponse handles the reply.
	/// </summary>
	public static ServerWebResponse ResponseFactory()
	{
		return new GameLoginResponse();
	}
}
