/// <summary>
/// Cancels the building of a ship.
/// </summary>
public class GameCancelUserShipRequest : ServerWebRequestFunctions
{
	public long user_ship_id;
	public int pos_x;
	public int pos_y;

	/// <summary>
	/// Private, so Create is the only way to get an instance; the constructor wires RequestFactory
	/// and ResponseFactory into the base delegates before storing the ship id and grid coordinates.
	/// </summary>
	private GameCancelUserShipRequest(long user_ship_id, int pos_x, int pos_y)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.user_ship_id = user_ship_id;
		this.pos_x = pos_x;
		this.pos_y = pos_y;
	}

	public static GameCancelUserShipRequest Create(long user_ship_id, int pos_x, int pos_y)
	{
		return new GameCancelUserShipRequest(user_ship_id, pos_x, pos_y);
	}

	/// <summary>
	/// Builds the form for game/CancelUserShip.do under the given base URL, sending each value as a
	/// decimal string; e.g. pos_x 3 goes as "3".
	/// </summary>
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string stUrl = stBaseURL + "game/CancelUserShip.do";
		UnityEngine.WWWForm qs = new UnityEngine.WWWForm ();
		qs.AddField ("user_ship_id", user_ship_id.ToString());
		qs.AddField ("pos_x", pos_x.ToString());
		qs.AddField ("pos_y", pos_y.ToString());
		// The name GameCancelUserShip matches the __type that GameCancelUserShipResponse sets.
		ServerWebRequest sendreq = new ServerWebRequest (stUrl, qs, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameCancelUserShip", funcs);
		sendreq.sessionExist = true;
		sendreq.ServerType = SERVER_TYPE.SIM;
		return sendreq;
	}

	/// <summary>
	/// Uses NetworkContext.commonURL as the base; RequestFactory_Common can be called directly with
	/// another base.
	/// </summary>
	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	/// <summary>
	/// Makes the empty response object that the parse step fills.
	/// </summary>
	public static ServerWebResponse ResponseFactory()
	{
		return new GameCancelUserShipResponse();
	}
}
