/// <summary>
/// Sets the crews of a hero; the reply is the hero's team.
/// </summary>
public class GamePutUserCrewsRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// The hero is a single value, while the crews are an array sent as repeated fields under one
	/// key.
	/// </summary>
	public long user_hero_id;
	public long[] user_crew_id;

	/// <summary>
	/// Private, so Create builds instances. The array reference is stored as is, not copied, and it
	/// is read only when RequestFactory_Common runs.
	/// </summary>
	private GamePutUserCrewsRequest(long user_hero_id, long[] user_crew_id)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.user_hero_id = user_hero_id;
		this.user_crew_id = user_crew_id;
	}

	public static GamePutUserCrewsRequest Create(long user_hero_id, long[] user_crew_id)
	{
		return new GamePutUserCrewsRequest(user_hero_id, user_crew_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string stUrl = stBaseURL + "game/PutUserCrews.do";
		UnityEngine.WWWForm qs = new UnityEngine.WWWForm ();
		// The hero id goes first as decimal text, and the crew ids follow.
		qs.AddField ("user_hero_id", user_hero_id.ToString());
		// One field per element under the same key; a null or empty array sends nothing.
		if (user_crew_id != null) {
			// For hero 10 with crews {21, 22}, the form holds user_hero_id "10", then user_crew_id
			// "21" and "22".
			foreach (var v in user_crew_id) {
				qs.AddField ("user_crew_id", v.ToString());
			}
		}
		// The tag "GamePutUserCrews" matches the response's __type.
		ServerWebRequest sendreq = new ServerWebRequest (stUrl, qs, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GamePutUserCrews", funcs);
		// Needs a session and is sent to the SIM server type.
		sendreq.sessionExist = true;
		sendreq.ServerType = SERVER_TYPE.SIM;
		return sendreq;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		// Returns a response whose team field receives the hero's team from the reply.
		return new GamePutUserCrewsResponse();
	}
}
