/// <summary>
/// Moves ships; each field is an underscore-joined list (ConnectBase.GetUnderScoreString), one
/// entry per ship.
/// </summary>
public class GameMoveUserShipRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// These are kept as prebuilt strings, so this class does no joining or checking, and entry
	/// counts across the four fields are not compared here.
	/// </summary>
	public string user_ship_id;
	public string pos_x;
	public string pos_y;
	public string placement_id;

	/// <summary>
	/// Private, so Create is the public path. The delegates set here let the base class produce the
	/// request and a GameMoveUserShipResponse.
	/// </summary>
	private GameMoveUserShipRequest(string user_ship_id, string pos_x, string pos_y, string placement_id)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.user_ship_id = user_ship_id;
		this.pos_x = pos_x;
		this.pos_y = pos_y;
		this.placement_id = placement_id;
	}

	public static GameMoveUserShipRequest Create(string user_ship_id, string pos_x, string pos_y, string placement_id)
	{
		return new GameMoveUserShipRequest(user_ship_id, pos_x, pos_y, placement_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string stUrl = stBaseURL + "game/MoveUserShip.do";
		UnityEngine.WWWForm qs = new UnityEngine.WWWForm ();
		// The strings are added exactly as given, without the ToString conversion that numeric
		// fields in other requests go through.
		qs.AddField ("user_ship_id", user_ship_id);
		qs.AddField ("pos_x", pos_x);
		qs.AddField ("pos_y", pos_y);
		qs.AddField ("placement_id", placement_id);
		// Its tag "GameMoveUserShip" is the __type that GameMoveUserShipResponse sets.
		ServerWebRequest sendreq = new ServerWebRequest (stUrl, qs, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameMoveUserShip", funcs);
		sendreq.sessionExist = true;
		sendreq.ServerType = SERVER_TYPE.SIM;
		return sendreq;
	}

	/// <summary>
	/// Used through ReqFactoryDelegate and fixes the base to NetworkContext.commonURL, so
	/// RequestFactory_Common is the place to target another base.
	/// </summary>
	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	/// <summary>
	/// Returns GameMoveUserShipResponse, the reply type for this call, which has no fields.
	/// </summary>
	public static ServerWebResponse ResponseFactory()
	{
		return new GameMoveUserShipResponse();
	}
}
