/*
 * Builds the session-bound request for the glory map screen; it takes no arguments and posts an
 * empty form. The constructor hooks up the request and response factories so the caller can create
 * the ServerWebRequest against NetworkContext.commonURL and parse the reply into
 * GameGloryMapResponse.
 */
using UnityEngine;

// ゲート画面
public class GameGloryMapRequest : ServerWebRequestFunctions
{
	private GameGloryMapRequest()
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
	}
	
	public static GameGloryMapRequest Create()
	{
		return new GameGloryMapRequest();
	}
	
	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL )
	{
		string URL = stBaseURL + "game/GloryMap.do";
		// No fields are added; the session flag set below is what identifies the caller.
		WWWForm form = new WWWForm();

		// The label "GameGloryMap" matches the __type of GameGloryMapResponse.
		ServerWebRequest webRequest = new ServerWebRequest( URL, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGloryMap", funcs );
		webRequest.sessionExist = true;
		webRequest.ServerType = SERVER_TYPE.SIM;
		return webRequest;
	}
	
	public ServerWebRequest RequestFactory( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs )
	{
		// The common URL is used as the base, and the relative path in RequestFactory_Common needs
		// it to end with a slash.
		return RequestFactory_Common( rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL );
	}
	
	public static ServerWebResponse ResponseFactory()
	{
		return new GameGloryMapResponse();
	}
}
