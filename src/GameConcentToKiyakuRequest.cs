/*
 * Builds the game/ConcentToKiyaku.do request, which sends no fields. Create makes the instance,
 * whose constructor sets the inherited delegates to RequestFactory and ResponseFactory.
 * RequestFactory passes the common base URL through unchanged to RequestFactory_Common, which
 * wraps an empty form in a ServerWebRequest. ResponseFactory supplies an empty
 * GameConcentToKiyakuResponse.
 */
using UnityEngine;
	
public class GameConcentToKiyakuRequest : ServerWebRequestFunctions
{
	
	private GameConcentToKiyakuRequest()
	{
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
		
	}

	public static GameConcentToKiyakuRequest Create()
	{
		return new GameConcentToKiyakuRequest();
		
	}
	
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		ServerWebRequest req;
		string url = stBaseURL + "game/ConcentToKiyaku.do";
		
		// The form is created but left empty, because this call carries no parameters.
		WWWForm form = new WWWForm();
	
		
	
		req = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameConcentToKiyaku", funcs);
		// Built with sessionExist true.
		req.sessionExist = true;
		req.ServerType = SERVER_TYPE.SIM;
		return req;
	}	
	
	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// The base URL is used as given, with no "http:" to "https:" swap, unlike the common/ and
		// dbg/ requests in this document.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameConcentToKiyakuResponse();
	}
}
