/*
 * Builds the request that reports the end of a conquest battle. It sends base_id, is_success,
 * object_param and battle_time, which are captured when the request is created. The constructor
 * registers RequestFactory and ResponseFactory in the inherited delegates. RequestFactory passes
 * NetworkContext.commonURL to RequestFactory_Common, which fills the form and builds the
 * ServerWebRequest. ResponseFactory supplies a fresh GameEndConquestBattleResponse to parse the
 * reply into.
 */
using UnityEngine;

public class GameEndConquestBattleRequest : ServerWebRequestFunctions {

    public int base_id;
    public int is_success;
    public string object_param;
    public int battle_time;

    /// <summary>
    /// The constructor is private, so Create is the only way to get an instance. The public fields
    /// are read only when the factory runs, so any change made to them in between is what gets
    /// sent.
    /// </summary>
    private GameEndConquestBattleRequest(int base_id, int is_success, string object_param, int battle_time) {
		ReqFactoryDelegate	= RequestFactory;
		RespFactoryDelegate	= ResponseFactory;
        this.base_id = base_id;
        this.is_success = is_success;
        this.object_param = object_param;
        this.battle_time = battle_time;
    }
    public static GameEndConquestBattleRequest Create(int base_id, int is_success, string object_param, int battle_time) {
        return new GameEndConquestBattleRequest(base_id, is_success, object_param, battle_time);
    }

    /// <summary>
    /// This can also be called directly with another base URL. The path is appended with no
    /// separator, so stBaseURL must end with a slash: "api/" gives "api/game/EndConquestBattle.do".
    /// </summary>
    public ServerWebRequest RequestFactory_Common(ServerResponseDelegate 		rspDelegate,
	                               				  ServerResponseDelegate 		rspErrDelegate,
	                               				  ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
	                               				  ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
	                               				  ServerWebRequestFunctions	    funcs,
                                                  string stBaseURL)
    {
		string urlCmd = stBaseURL + "game/EndConquestBattle.do"; 

		WWWForm form = new WWWForm();
        // The int fields are sent as their ToString text, so is_success 1 is sent as "1".
        // object_param is added exactly as given.
        form.AddField("base_id", base_id.ToString());
        form.AddField("is_success", is_success.ToString());
        form.AddField("object_param", object_param);
        form.AddField("battle_time", battle_time.ToString());

        // The name "GameEndConquestBattle" matches the __type set by the response constructor.
        ServerWebRequest req = new ServerWebRequest
		(
			urlCmd, form, 
			rspDelegate, 
			rspErrDelegate, 
			errmsgHandler, 
			errmsgHandlerFatal,
			"GameEndConquestBattle",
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
        return new GameEndConquestBattleResponse();
    }
}
