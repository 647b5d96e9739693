/*
 * Builds the network request for the "game/Agito.do" endpoint, sent as a POST with an empty form,
 * and supplies GameAgitoResponse as the object that receives the reply. Create calls the private
 * constructor, which stores RequestFactory and ResponseFactory into the delegates inherited from
 * ServerWebRequestFunctions, so every instance carries both factories from the start.
 */
using UnityEngine;


/// <summary>
/// フェス終了
/// </summary>
public class GameAgitoRequest : ServerWebRequestFunctions
{
	
	
	// イニシャライザ
	private GameAgitoRequest(  )
	{
		ReqFactoryDelegate  = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		
	}
	
	// 生成
	public static GameAgitoRequest Create(  )
	{
		GameAgitoRequest ret = new GameAgitoRequest(  );
		
		return ret;
	}
	
	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate  rspDelegate, ServerResponseDelegate  rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL )
	{
		// http
		string url = stBaseURL + "game/Agito.do";
		
		// POSTパラメータ
		WWWForm form     = new WWWForm();
		
		
		// The tag "GameAgito" matches the __type that GameAgitoResponse sets.
		ServerWebRequest retWebRequest = new ServerWebRequest( url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameAgito", funcs );
		retWebRequest.sessionExist = true;
		retWebRequest.ServerType = SERVER_TYPE.SIM;
		return retWebRequest;
	}
	
	public ServerWebRequest RequestFactory( ServerResponseDelegate  rspDelegate, ServerResponseDelegate  rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs )
	{
		// The URL is commonURL with the path appended directly, so no slash is inserted between
		// them.
		return RequestFactory_Common( rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL );
	}
	
	// 生成
	public static ServerWebResponse ResponseFactory()
	{
		return new GameAgitoResponse();
	}
	
}
