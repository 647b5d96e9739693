/*
 * Builds the session-bound request that claims the glory map reward, posting an empty form. Its
 * constructor registers the request and response factories so the caller can build the
 * ServerWebRequest with NetworkContext.commonURL and parse the reply into
 * GameGloryMapRewardResponse.
 */
using UnityEngine;

// 栄誉イベントマップ獲得報酬
public class GameGloryMapRewardRequest : ServerWebRequestFunctions
{
	private GameGloryMapRewardRequest()
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
	}
	
	public static GameGloryMapRewardRequest Create()
	{
		return new GameGloryMapRewardRequest();
	}
	
	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL )
	{
		string URL = stBaseURL + "game/GloryMapReward.do";
		// Nothing is added to the form; the request relies on the session, enabled below.
		WWWForm form = new WWWForm();

		// "GameGloryMapReward" matches the __type given to the response object.
		ServerWebRequest webRequest = new ServerWebRequest( URL, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGloryMapReward", funcs );
		webRequest.sessionExist = true;
		webRequest.ServerType = SERVER_TYPE.SIM;
		return webRequest;
	}
	
	public ServerWebRequest RequestFactory( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs )
	{
		// Passes the common base URL through; since the path is appended as is, that base must end
		// in a slash.
		return RequestFactory_Common( rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL );
	}
	
	public static ServerWebResponse ResponseFactory()
	{
		return new GameGloryMapRewardResponse();
	}
}
