/*
 * Builds the request that fetches a conquest battle's result. It sends is_force_end as given to
 * Create. The constructor registers RequestFactory and ResponseFactory in the inherited delegates.
 * RequestFactory passes NetworkContext.commonURL to RequestFactory_Common, which adds the flag to
 * the form for game/ResultConquestBattle.do. ResponseFactory returns the
 * GameResultConquestBattleResponse that receives the result and leader data.
 */
using UnityEngine;

public class GameResultConquestBattleRequest : ServerWebRequestFunctions {

    public int is_force_end;

    /// <summary>
    /// The constructor is private; Create is the only way to make one. The value is stored until
    /// the factory builds the form.
    /// </summary>
    private GameResultConquestBattleRequest(int is_force_end) {
		ReqFactoryDelegate	= RequestFactory;
		RespFactoryDelegate	= ResponseFactory;
        this.is_force_end = is_force_end;
    }
    public static GameResultConquestBattleRequest Create(int is_force_end) {
        return new GameResultConquestBattleRequest(is_force_end);
    }

    public ServerWebRequest RequestFactory_Common(ServerResponseDelegate 		rspDelegate,
	                               				  ServerResponseDelegate 		rspErrDelegate,
	                               				  ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
	                               				  ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
	                               				  ServerWebRequestFunctions	    funcs,
                                                  string stBaseURL)
    {
		// The path is appended to the base without a slash, so "api/" gives
		// "api/game/ResultConquestBattle.do".
		string urlCmd = stBaseURL + "game/ResultConquestBattle.do"; 

		WWWForm form = new WWWForm();
        // The int is sent as its decimal text, so 0 becomes "0" and 1 becomes "1". No check limits
        // it to those values.
        form.AddField("is_force_end", is_force_end.ToString());

        ServerWebRequest req = new ServerWebRequest
		(
			urlCmd, form, 
			rspDelegate, 
			rspErrDelegate, 
			errmsgHandler, 
			errmsgHandlerFatal,
			"GameResultConquestBattle",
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
        return new GameResultConquestBattleResponse();
    }
}
