/// <summary>
/// Puts a hero on a ship.
/// </summary>
public class GamePutUserHeroRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// Both ids are longs sent as decimal text, ship first and then hero.
	/// </summary>
	public long user_ship_id;
	public long user_hero_id;

	/// <summary>
	/// Private, so Create is the way in. Setting both delegates lets the base class build the
	/// request and a GamePutUserHeroResponse.
	/// </summary>
	private GamePutUserHeroRequest(long user_ship_id, long user_hero_id)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.user_ship_id = user_ship_id;
		this.user_hero_id = user_hero_id;
	}

	public static GamePutUserHeroRequest Create(long user_ship_id, long user_hero_id)
	{
		return new GamePutUserHeroRequest(user_ship_id, user_hero_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string stUrl = stBaseURL + "game/PutUserHero.do";
		UnityEngine.WWWForm qs = new UnityEngine.WWWForm ();
		// For ship 7 and hero 300, the form carries user_ship_id "7" and user_hero_id "300".
		qs.AddField ("user_ship_id", user_ship_id.ToString());
		qs.AddField ("user_hero_id", user_hero_id.ToString());
		// The tag "GamePutUserHero" names this call for ServerWebRequest.
		ServerWebRequest sendreq = new ServerWebRequest (stUrl, qs, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GamePutUserHero", funcs);
		// Session-bound and routed to the SIM server type, like every request here.
		sendreq.sessionExist = true;
		sendreq.ServerType = SERVER_TYPE.SIM;
		return sendreq;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// Uses NetworkContext.commonURL, and the path is concatenated with no separator inserted.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GamePutUserHeroResponse();
	}
}
