/// <summary>
/// Opens a unit communication of a hero; the reply is the hero.
/// </summary>
public class GameOpenUnitCommunicationRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// Both fields are converted to decimal text and sent on every call, in this order.
	/// </summary>
	public int unit_commu_id;
	public long user_hero_id;

	/// <summary>
	/// Private, so Create is the public construction path. Wiring the delegates lets the base class
	/// build the call and a GameOpenUnitCommunicationResponse, whose hero field receives the reply.
	/// </summary>
	private GameOpenUnitCommunicationRequest(int unit_commu_id, long user_hero_id)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.unit_commu_id = unit_commu_id;
		this.user_hero_id = user_hero_id;
	}

	public static GameOpenUnitCommunicationRequest Create(int unit_commu_id, long user_hero_id)
	{
		return new GameOpenUnitCommunicationRequest(unit_commu_id, user_hero_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string stUrl = stBaseURL + "game/OpenUnitCommunication.do";
		UnityEngine.WWWForm qs = new UnityEngine.WWWForm ();
		// For example, unit_commu_id 4 and user_hero_id 88 produce the fields "4" and "88".
		qs.AddField ("unit_commu_id", unit_commu_id.ToString());
		qs.AddField ("user_hero_id", user_hero_id.ToString());
		// The tag "GameOpenUnitCommunication" matches the response's __type.
		ServerWebRequest sendreq = new ServerWebRequest (stUrl, qs, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameOpenUnitCommunication", funcs);
		// Session-bound call to the SIM server type.
		sendreq.sessionExist = true;
		sendreq.ServerType = SERVER_TYPE.SIM;
		return sendreq;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// Supplies NetworkContext.commonURL as the base. RequestFactory_Common accepts any base
		// string and appends game/OpenUnitCommunication.do to it unchanged.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameOpenUnitCommunicationResponse();
	}
}
