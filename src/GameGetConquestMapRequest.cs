/*
 * Builds the parameterless request for the conquest map. The constructor registers RequestFactory
 * and ResponseFactory in the inherited delegates. RequestFactory feeds NetworkContext.commonURL
 * into RequestFactory_Common, which pairs game/GetConquestMap.do with an empty form.
 * ResponseFactory creates the GameGetConquestMapResponse that receives the opponent and
 * base-status data.
 */
using UnityEngine;

public class GameGetConquestMapRequest : ServerWebRequestFunctions {

    private GameGetConquestMapRequest() {
		ReqFactoryDelegate	= RequestFactory;
		RespFactoryDelegate	= ResponseFactory;
    }
    public static GameGetConquestMapRequest Create() {
        return new GameGetConquestMapRequest();
    }

    public ServerWebRequest RequestFactory_Common(ServerResponseDelegate 		rspDelegate,
	                               				  ServerResponseDelegate 		rspErrDelegate,
	                               				  ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
	                               				  ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
	                               				  ServerWebRequestFunctions	    funcs,
                                                  string stBaseURL)
    {
		// Joined with no separator, so the base must end with a slash: "api/" gives
		// "api/game/GetConquestMap.do".
		string urlCmd = stBaseURL + "game/GetConquestMap.do"; 

		// The form stays empty because this request sends no fields.
		WWWForm form = new WWWForm();
        ServerWebRequest req = new ServerWebRequest
		(
			urlCmd, form, 
			rspDelegate, 
			rspErrDelegate, 
			errmsgHandler, 
			errmsgHandlerFatal,
			"GameGetConquestMap",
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
        return new GameGetConquestMapResponse();
    }
}
