/*
 * Builds the parameterless request that fetches conquest logs. Create returns an instance whose
 * constructor registers RequestFactory and ResponseFactory in the inherited delegates.
 * RequestFactory supplies NetworkContext.commonURL to RequestFactory_Common, which attaches an
 * empty form to game/GetConquestLog.do. ResponseFactory creates the GameGetConquestLogResponse
 * that receives the attack and defense logs.
 */
using UnityEngine;

public class GameGetConquestLogRequest : ServerWebRequestFunctions {

    private GameGetConquestLogRequest() {
		ReqFactoryDelegate	= RequestFactory;
		RespFactoryDelegate	= ResponseFactory;
    }
    public static GameGetConquestLogRequest Create() {
        return new GameGetConquestLogRequest();
    }

    public ServerWebRequest RequestFactory_Common(ServerResponseDelegate 		rspDelegate,
	                               				  ServerResponseDelegate 		rspErrDelegate,
	                               				  ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
	                               				  ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
	                               				  ServerWebRequestFunctions	    funcs,
                                                  string stBaseURL)
    {
		// The base is concatenated without a separator, so "api/" gives
		// "api/game/GetConquestLog.do".
		string urlCmd = stBaseURL + "game/GetConquestLog.do"; 

		// No fields are added; only the session and the URL identify this request.
		WWWForm form = new WWWForm();
        ServerWebRequest req = new ServerWebRequest
		(
			urlCmd, form, 
			rspDelegate, 
			rspErrDelegate, 
			errmsgHandler, 
			errmsgHandlerFatal,
			"GameGetConquestLog",
			funcs
		);
        req.sessionExist = true;
        req.ServerType = SERVER_TYPE.SIM;
        return req;
    }
    public ServerWebRequest RequestFactory(ServerResponseDelegate 		rspDelegate,
	                                       ServerResponseDelegate 		rspErrDelegate,
	                                       ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
	                                       ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
	                                       ServerWebRequestFunctions	funcs)
    {
        return RequestFactory_Common( rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL );
    }

    public static ServerWebResponse ResponseFactory() {
        return new GameGetConquestLogResponse();
    }
}
