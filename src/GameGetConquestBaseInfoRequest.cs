/*
 * Builds the parameterless request that fetches conquest base information. The constructor
 * registers RequestFactory and ResponseFactory in the inherited delegates. RequestFactory passes
 * NetworkContext.commonURL to RequestFactory_Common, which builds an empty form for
 * game/GetConquestBaseInfo.do. ResponseFactory returns the GameGetConquestBaseInfoResponse that
 * receives map_id and base_info.
 */
using UnityEngine;

public class GameGetConquestBaseInfoRequest : ServerWebRequestFunctions {

    private GameGetConquestBaseInfoRequest() {
		ReqFactoryDelegate	= RequestFactory;
		RespFactoryDelegate	= ResponseFactory;
    }
    public static GameGetConquestBaseInfoRequest Create() {
        return new GameGetConquestBaseInfoRequest();
    }

    public ServerWebRequest RequestFactory_Common(ServerResponseDelegate 		rspDelegate,
	                               				  ServerResponseDelegate 		rspErrDelegate,
	                               				  ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
	                               				  ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
	                               				  ServerWebRequestFunctions	    funcs,
                                                  string stBaseURL)
    {
		// The path is appended straight to the base: "api/" gives
		// "api/game/GetConquestBaseInfo.do".
		string urlCmd = stBaseURL + "game/GetConquestBaseInfo.do"; 

		// The form is empty because this request has no fields to send.
		WWWForm form = new WWWForm();
        ServerWebRequest req = new ServerWebRequest
		(
			urlCmd, form, 
			rspDelegate, 
			rspErrDelegate, 
			errmsgHandler, 
			errmsgHandlerFatal,
			"GameGetConquestBaseInfo",
			funcs
		);
        req.sessionExist = true;
        req.ServerType   = SERVER_TYPE.SIM;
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
        return new GameGetConquestBaseInfoResponse();
    }
}
