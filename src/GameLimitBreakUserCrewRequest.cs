/// <summary>
/// Limit-breaks a crew; the reply is the crew.
/// </summary>
public class GameLimitBreakUserCrewRequest : ServerWebRequestFunctions
{
	public long user_crew_id;

	/// <summary>
	/// Create is the only way in. The constructor hooks RequestFactory and ResponseFactory into the
	/// base so it can build the call and its GameLimitBreakUserCrewResponse.
	/// </summary>
	private GameLimitBreakUserCrewRequest(long user_crew_id)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.user_crew_id = user_crew_id;
	}

	public static GameLimitBreakUserCrewRequest Create(long user_crew_id)
	{
		return new GameLimitBreakUserCrewRequest(user_crew_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string stUrl = stBaseURL + "game/LimitBreakUserCrew.do";
		UnityEngine.WWWForm qs = new UnityEngine.WWWForm ();
		// The single field is the crew id as decimal text, so 1001 is sent as "1001".
		qs.AddField ("user_crew_id", user_crew_id.ToString());
		// The tag "GameLimitBreakUserCrew" equals the __type set by the matching response class.
		ServerWebRequest sendreq = new ServerWebRequest (stUrl, qs, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameLimitBreakUserCrew", funcs);
		// Requires an existing session and targets the SIM server type, like the other requests
		// here.
		sendreq.sessionExist = true;
		sendreq.ServerType = SERVER_TYPE.SIM;
		return sendreq;
	}

	/// <summary>
	/// Entry point used through ReqFactoryDelegate. It fixes the base URL to
	/// NetworkContext.commonURL, while RequestFactory_Common accepts any base.
	/// </summary>
	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameLimitBreakUserCrewResponse();
	}
}
