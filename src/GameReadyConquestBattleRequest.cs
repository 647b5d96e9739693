/*
 * Builds the request that prepares a conquest battle at one base, identified by base_id. The
 * constructor registers RequestFactory and ResponseFactory in the inherited delegates.
 * RequestFactory passes NetworkContext.commonURL to RequestFactory_Common, which sends base_id to
 * game/ReadyConquestBattle.do. ResponseFactory supplies the GameReadyConquestBattleResponse that
 * receives the opponent, hero and skill data.
 */
using UnityEngine;

public class GameReadyConquestBattleRequest : ServerWebRequestFunctions {

    public int base_id;

    /// <summary>
    /// The constructor is private; Create is the only way to build one. base_id is read again when
    /// the form is built.
    /// </summary>
    private GameReadyConquestBattleRequest(int base_id) {
		ReqFactoryDelegate	= RequestFactory;
		RespFactoryDelegate	= ResponseFactory;
        this.base_id = base_id;
    }
    public static GameReadyConquestBattleRequest Create(int base_id) {
        return new GameReadyConquestBattleRequest(base_id);
    }

    public ServerWebRequest RequestFactory_Common(ServerResponseDelegate 		rspDelegate,
	                               				  ServerResponseDelegate 		rspErrDelegate,
	                               				  ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
	                               				  ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
	                               				  ServerWebRequestFunctions	    funcs,
                                                  string stBaseURL)
    {
		// The base and the path are joined with no separator: "api/" gives
		// "api/game/ReadyConquestBattle.do".
		string urlCmd = stBaseURL + "game/ReadyConquestBattle.do"; 

		WWWForm form = new WWWForm();
        // base_id is sent as decimal text, so 3 becomes "3".
        form.AddField("base_id", base_id.ToString());

        ServerWebRequest req = new ServerWebRequest
		(
			urlCmd, form, 
			rspDelegate, 
			rspErrDelegate, 
			errmsgHandler, 
			errmsgHandlerFatal,
			"GameReadyConquestBattle",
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
        return new GameReadyConquestBattleResponse();
    }
}
