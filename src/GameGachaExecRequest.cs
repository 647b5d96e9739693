/*
 * Builds the session-bound request that runs a gacha, posting the gacha id and the integer c as
 * decimal-string form fields. The constructor assigns the request and response factory delegates,
 * so the request can later be built with NetworkContext.commonURL and its reply parsed into a
 * fresh GameGachaExecResponse.
 */
using UnityEngine;

// 召喚ルーレット実行
public class GameGachaExecRequest : ServerWebRequestFunctions
{
	// 召喚ルーレットID
	public int gacha_id;

	public int c;

	/// <summary>
	/// Private so that instances come only through Create, which guarantees both factory delegates
	/// are set.
	/// </summary>
	private GameGachaExecRequest( int gacha_id, int c )
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.gacha_id = gacha_id;
		this.c = c;
	}
	
	public static GameGachaExecRequest Create( int gacha_id, int c )
	{
		return new GameGachaExecRequest( gacha_id, c );
	}
	
	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL )
	{
		string URL = stBaseURL + "game/GachaExec.do";
		WWWForm form = new WWWForm();
		form.AddField( "gacha_id", gacha_id.ToString() );
		// c is sent under its own name exactly as stored, with no range check here.
		form.AddField( "c", c.ToString() );

		// The name "GameGachaExec" matches the __type set by GameGachaExecResponse.
		ServerWebRequest webRequest = new ServerWebRequest( URL, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGachaExec", funcs );
		webRequest.sessionExist = true;
		webRequest.ServerType = SERVER_TYPE.SIM;
		return webRequest;
	}
	
	public ServerWebRequest RequestFactory( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs )
	{
		// Reuses RequestFactory_Common with the shared common base URL, which must end in a slash
		// because the path is appended as is.
		return RequestFactory_Common( rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL );
	}
	
	public static ServerWebResponse ResponseFactory()
	{
		return new GameGachaExecResponse();
	}
}
