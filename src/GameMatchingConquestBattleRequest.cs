/*
 * Builds the parameterless request that asks for conquest battle matching. The constructor
 * registers RequestFactory and ResponseFactory in the inherited delegates. RequestFactory supplies
 * NetworkContext.commonURL to RequestFactory_Common, which builds an empty form for
 * game/MatchingConquestBattle.do. ResponseFactory creates the GameMatchingConquestBattleResponse
 * that receives the enemy and skill lists.
 */
using UnityEngine;

public class GameMatchingConquestBattleRequest : ServerWebRequestFunctions {

    private GameMatchingConquestBattleRequest() {
		ReqFactoryDelegate	= RequestFactory;
		RespFactoryDelegate	= ResponseFactory;
    }
    public static GameMatchingConquestBattleRequest Create() {
        return new GameMatchingConquestBattleRequest();
    }

    public ServerWebRequest RequestFactory_Common(ServerResponseDelegate 		rspDelegate,
	                               				  ServerResponseDelegate 		rspErrDelegate,
	                               				  ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
	                               				  ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
	                               				  ServerWebRequestFunctions	    funcs,
                                                  string stBaseURL)
    {
		// The path is added straight to the base: "api/" gives
		// "api/game/MatchingConquestBattle.do".
		string urlCmd = stBaseURL + "game/MatchingConquestBattle.do"; 

		// No fields are added to the form.
		WWWForm form = new WWWForm();
        ServerWebRequest req = new ServerWebRequest
		(
			urlCmd, form, 
			rspDelegate,
			rspErrDelegate,
			errmsgHandler, 
			errmsgHandlerFatal,
			"GameMatchingConquestBattle",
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
        return new GameMatchingConquestBattleResponse();
    }
}
