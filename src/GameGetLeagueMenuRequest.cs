/*
 * Builds a parameterless form request for the league menu and supplies the matching reply parser.
 * The private constructor only wires RequestFactory and ResponseFactory to the inherited
 * delegates, and RequestFactory adds NetworkContext.commonURL before calling
 * RequestFactory_Common.
 */
using UnityEngine;

public class GameGetLeagueMenuRequest : ServerWebRequestFunctions
{
	private GameGetLeagueMenuRequest()
	:base()
	{
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
	
	}
	
	public static GameGetLeagueMenuRequest Create()
	{
		return new GameGetLeagueMenuRequest();
	}
	public ServerWebRequest RequestFactory_Common (ServerResponseDelegate rspDelegate , ServerResponseDelegate rspErrDelegate , ServerWebAccessManager.ErrorMessageHandler errmsgHandler , ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal , ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL + "game/GetLeagueMenu.do";
		// No fields are added, so the form goes out empty; the endpoint, the name
		// GameGetLeagueMenu, the session flag and the server type are the only inputs.
		WWWForm wwwform = new WWWForm();
		ServerWebRequest req = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetLeagueMenu", funcs);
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
		return new GameGetLeagueMenuResponse();
	}
}
