/*
 * Builds the request that force-ends a conquest battle. It carries a base_id and a skill_id, both
 * fixed when Create is called. The constructor registers RequestFactory and ResponseFactory in the
 * inherited delegates. RequestFactory supplies NetworkContext.commonURL to RequestFactory_Common,
 * which adds both values to the form for game/ForceEndConquestBattle.do. ResponseFactory creates
 * the GameForceEndConquestBattleResponse that receives the reply.
 */
using UnityEngine;

public class GameForceEndConquestBattleRequest : ServerWebRequestFunctions {

    public int base_id;
    public string skill_id;

    /// <summary>
    /// The constructor is private; Create is the only entry point. The values are stored, not sent,
    /// until a factory builds the request.
    /// </summary>
    private GameForceEndConquestBattleRequest(int base_id, string skill_id) {
		ReqFactoryDelegate	= RequestFactory;
		RespFactoryDelegate	= ResponseFactory;
        this.base_id = base_id;
        this.skill_id = skill_id;
    }
    public static GameForceEndConquestBattleRequest Create(int base_id, string skill_id) {
        return new GameForceEndConquestBattleRequest(base_id, skill_id);
    }

    public ServerWebRequest RequestFactory_Common(ServerResponseDelegate 		rspDelegate,
	                               				  ServerResponseDelegate 		rspErrDelegate,
	                               				  ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
	                               				  ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
	                               				  ServerWebRequestFunctions	    funcs,
                                                  string stBaseURL)
    {
		// With a base of "api/", this gives "api/game/ForceEndConquestBattle.do". No slash is
		// inserted, so the base must end with one.
		string urlCmd = stBaseURL + "game/ForceEndConquestBattle.do"; 

		WWWForm form = new WWWForm();
        // base_id is sent as decimal text, so 7 becomes "7". skill_id is sent as given.
        form.AddField("base_id", base_id.ToString());
        form.AddField("skill_id", skill_id);

        ServerWebRequest req = new ServerWebRequest
		(
			urlCmd, form, 
			rspDelegate,
			rspErrDelegate,
			errmsgHandler, 
			errmsgHandlerFatal,
			"GameForceEndConquestBattle",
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
        return new GameForceEndConquestBattleResponse();
    }
}
