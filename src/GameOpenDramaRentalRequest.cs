/// <summary>
/// Marks a rental hero's drama as opened.
/// </summary>
public class GameOpenDramaRentalRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// Identifies the rental hero by its long user_hero_id, whereas GameOpenDramaEncountRequest
	/// takes an int hero_id.
	/// </summary>
	public long user_hero_id;

	/// <summary>
	/// Private, so Create is the entry. The delegates wired here are what the base class calls to
	/// build the request and its GameOpenDramaRentalResponse.
	/// </summary>
	private GameOpenDramaRentalRequest(long user_hero_id)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.user_hero_id = user_hero_id;
	}

	public static GameOpenDramaRentalRequest Create(long user_hero_id)
	{
		return new GameOpenDramaRentalRequest(user_hero_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string stUrl = stBaseURL + "game/OpenDramaRental.do";
		UnityEngine.WWWForm qs = new UnityEngine.WWWForm ();
		// Sent as the long's decimal text, so 5000000000 exceeds the int range but still goes out
		// whole as "5000000000".
		qs.AddField ("user_hero_id", user_hero_id.ToString());
		// The tag "GameOpenDramaRental" equals the response's __type.
		ServerWebRequest sendreq = new ServerWebRequest (stUrl, qs, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameOpenDramaRental", funcs);
		// Session required, and the SIM server type is used, as in every request here.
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
		return new GameOpenDramaRentalResponse();
	}
}
