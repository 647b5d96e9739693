/*
 * Builds the request that enters conquest, which carries no parameters. Create returns a new
 * instance whose constructor registers RequestFactory and ResponseFactory in the inherited
 * delegates. RequestFactory passes NetworkContext.commonURL to RequestFactory_Common, which pairs
 * game/EntryConquest.do with an empty form. ResponseFactory supplies the GameEntryConquestResponse
 * that the reply is parsed into.
 */
using UnityEngine;

public class GameEntryConquestRequest : ServerWebRequestFunctions {

    private GameEntryConquestRequest() {
		ReqFactoryDelegate	= RequestFactory;
		RespFactoryDelegate	= ResponseFactory;
    }
    public static GameEntryConquestRequest Create() {
        return new GameEntryConquestRequest();
    }

    public ServerWebRequest RequestFactory_Common(ServerResponseDelegate 		rspDelegate,
	                               				  ServerResponseDelegate 		rspErrDelegate,
	                               				  ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
	                               				  ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
	                               				  ServerWebRequestFunctions	    funcs,
                                                  string stBaseURL)
    {
		// The base and the path are joined directly, so the base needs its trailing slash: "api/"
		// gives "api/game/EntryConquest.do".
		string urlCmd = stBaseURL + "game/EntryConquest.do"; 

		// No fields are added, but the empty form is still handed to ServerWebRequest.
		WWWForm form = new WWWForm();
        ServerWebRequest req=  new ServerWebRequest
		(
			urlCmd, form, 
			rspDelegate, 
			rspErrDelegate, 
			errmsgHandler, 
			errmsgHandlerFatal,
			"GameEntryConquest",
			funcs
		);
        // This uses the same session flag and SERVER_TYPE.SIM as every other conquest request in
        // this set.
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
        return new GameEntryConquestResponse();
    }
}
