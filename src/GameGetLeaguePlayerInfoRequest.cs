/*
 * Builds a form request for one player's league information, selected by league type, user id and
 * term id, and supplies the reply parser. Create stores the three ints, the constructor binds
 * RequestFactory and ResponseFactory to the inherited delegates, and RequestFactory supplies
 * NetworkContext.commonURL as the base address.
 */
using UnityEngine;

public class GameGetLeaguePlayerInfoRequest : ServerWebRequestFunctions
{
	public int league_type = 0;
	public int user_id = 0;
	public int term_id = 0;
	
	private GameGetLeaguePlayerInfoRequest(int league_type, int user_id, int term_id)
	:base()
	{
		// The bound instance method reads the three fields when the request is built, so changes
		// made to the public fields after Create are what get sent.
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
	
		this.league_type = league_type;
		this.user_id = user_id;
		this.term_id = term_id;
	}
	
	public static GameGetLeaguePlayerInfoRequest Create(int league_type, int user_id, int term_id)
	{
		return new GameGetLeaguePlayerInfoRequest(league_type, user_id, term_id);
	}
	public ServerWebRequest RequestFactory_Common (ServerResponseDelegate rspDelegate , ServerResponseDelegate rspErrDelegate , ServerWebAccessManager.ErrorMessageHandler errmsgHandler , ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal , ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL + "game/GetLeaguePlayerInfo.do";
		WWWForm wwwform = new WWWForm();
		// Example: Create(2, 1001, 5) sends league_type=2, user_id=1001 and term_id=5; no range
		// check is made, so 0 or negative values go out unchanged.
		wwwform.AddField("league_type", this.league_type.ToString());
		wwwform.AddField("user_id", this.user_id.ToString());
		wwwform.AddField("term_id", this.term_id.ToString());
		ServerWebRequest req = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetLeaguePlayerInfo", funcs);
		req.sessionExist = true;
		req.ServerType = SERVER_TYPE.SIM;
		
		return req;
	}
	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate , ServerResponseDelegate rspErrDelegate , ServerWebAccessManager.ErrorMessageHandler errmsgHandler , ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal , ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}
	public static ServerWebResponse ResponseFactory()
	{
		return new GameGetLeaguePlayerInfoResponse();
	}
}
