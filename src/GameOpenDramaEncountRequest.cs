/// <summary>
/// Marks a hero's encounter drama as opened.
/// </summary>
public class GameOpenDramaEncountRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// This is an int hero_id, unlike the long user_hero_id used by GameOpenDramaRentalRequest.
	/// </summary>
	public int hero_id;

	/// <summary>
	/// Private, so Create builds instances. Both delegates are set so the base can make the request
	/// and a GameOpenDramaEncountResponse.
	/// </summary>
	private GameOpenDramaEncountRequest(int hero_id)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.hero_id = hero_id;
	}

	public static GameOpenDramaEncountRequest Create(int hero_id)
	{
		return new GameOpenDramaEncountRequest(hero_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string stUrl = stBaseURL + "game/OpenDramaEncount.do";
		UnityEngine.WWWForm qs = new UnityEngine.WWWForm ();
		// Sent as decimal text, so hero_id 12 goes out as "12".
		qs.AddField ("hero_id", hero_id.ToString());
		// The tag matches the __type "GameOpenDramaEncount" set by the response class.
		ServerWebRequest sendreq = new ServerWebRequest (stUrl, qs, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameOpenDramaEncount", funcs);
		// Needs an existing session and goes to the SIM server type.
		sendreq.sessionExist = true;
		sendreq.ServerType = SERVER_TYPE.SIM;
		return sendreq;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// Fixes the base to NetworkContext.commonURL for the plain string join in
		// RequestFactory_Common.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameOpenDramaEncountResponse();
	}
}
