/*
 * Builds the request that opens a conquest battle against an opponent, using a chosen skill_id.
 * Create stores the opponent's id and the skill. The constructor registers RequestFactory and
 * ResponseFactory in the inherited delegates. RequestFactory supplies NetworkContext.commonURL to
 * RequestFactory_Common, which puts both values in the form for game/OpenConquestBattle.do.
 * ResponseFactory returns the GameOpenConquestBattleResponse that receives the reply.
 */
using UnityEngine;

public class GameOpenConquestBattleRequest : ServerWebRequestFunctions {

    /// <summary>
    /// The opponent id is held as a long and sent as its decimal text.
    /// </summary>
    public long opponent_user_id;
    public string skill_id;

    /// <summary>
    /// The constructor is private, so Create is the only way in. The stored values are read only
    /// when the factory builds the form.
    /// </summary>
    private GameOpenConquestBattleRequest(long opponent_user_id, string skill_id) {
		ReqFactoryDelegate	= RequestFactory;
		RespFactoryDelegate	= ResponseFactory;
        this.opponent_user_id = opponent_user_id;
        this.skill_id = skill_id;
    }
    public static GameOpenConquestBattleRequest Create(long opponent_user_id, string skill_id) {
        return new GameOpenConquestBattleRequest(opponent_user_id, skill_id);
    }

    public ServerWebRequest RequestFactory_Common(ServerResponseDelegate 		rspDelegate,
	                               				  ServerResponseDelegate 		rspErrDelegate,
	                               				  ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
	                               				  ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
	                               				  ServerWebRequestFunctions	    funcs,
                                                  string stBaseURL)
    {
		// With a base of "api/", this yields "api/game/OpenConquestBattle.do". No slash is
		// inserted.
		string urlCmd = stBaseURL + "game/OpenConquestBattle.do"; 

		WWWForm form = new WWWForm();
        // ToString on the long turns 123 into "123". skill_id is added as given.
        form.AddField("opponent_user_id", opponent_user_id.ToString());
        form.AddField("skill_id", skill_id);

        ServerWebRequest req = new ServerWebRequest
		(
			urlCmd, form, 
			rspDelegate, 
			rspErrDelegate, 
			errmsgHandler, 
			errmsgHandlerFatal,
			"GameOpenConquestBattle",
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
        return new GameOpenConquestBattleResponse();
    }
}
