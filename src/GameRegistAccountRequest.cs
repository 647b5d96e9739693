/// <summary>
/// Registers a new account for this device; the reply carries the account_id.
/// </summary>
public class GameRegistAccountRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// The strings go into the form exactly as given; only platform_type is turned into text with
	/// ToString.
	/// </summary>
	public string uuid;
	public string language;
	public string platform;
	public int platform_type;
	public string device;
	public string carrier;

	private GameRegistAccountRequest(string uuid, string language, string platform, int platform_type, string device, string carrier)
	{
		// Registering the factories in the base fields lets code that holds only a
		// ServerWebRequestFunctions build this request and a GameRegistAccountResponse.
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.uuid = uuid;
		this.language = language;
		this.platform = platform;
		this.platform_type = platform_type;
		this.device = device;
		this.carrier = carrier;
	}

	/// <summary>
	/// Create is the only way to get an instance, because the constructor is private; every field
	/// keeps the value passed in.
	/// </summary>
	public static GameRegistAccountRequest Create(string uuid, string language, string platform, int platform_type, string device, string carrier)
	{
		return new GameRegistAccountRequest(uuid, language, platform, platform_type, device, carrier);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// With the base from RequestFactory, the request goes to NetworkContext.commonURL followed
		// by game/RegistAccount.do.
		string stUrl = stBaseURL + "game/RegistAccount.do";
		UnityEngine.WWWForm qs = new UnityEngine.WWWForm ();
		qs.AddField ("uuid", uuid);
		qs.AddField ("language", language);
		qs.AddField ("platform", platform);
		qs.AddField ("platform_type", platform_type.ToString());
		qs.AddField ("device", device);
		qs.AddField ("carrier", carrier);
		// The name "GameRegistAccount" is the same as the __type that GameRegistAccountResponse
		// sets.
		ServerWebRequest sendreq = new ServerWebRequest (stUrl, qs, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameRegistAccount", funcs);
		// No account exists yet: the parameters are hashed with the fixed key of ServerParamsUtil.
		sendreq.sessionExist = false;
		sendreq.ServerType = SERVER_TYPE.SIM;
		return sendreq;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// Every request of this kind uses the common URL; RequestFactory_Common takes a base only
		// so that another address can be passed.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	/// <summary>
	/// Makes a new GameRegistAccountResponse on each call; the parse then fills its account_id.
	/// </summary>
	public static ServerWebResponse ResponseFactory()
	{
		return new GameRegistAccountResponse();
	}
}
