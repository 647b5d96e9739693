/*
 * Builds the session-bound request that prepares a gacha box reset, sending one gacha id as a form
 * field. The private constructor wires RequestFactory and ResponseFactory into the inherited
 * delegates, so code holding only a ServerWebRequestFunctions can later build the ServerWebRequest
 * and an empty GameGachaBoxResetPreparationResponse to parse the reply into.
 */
using UnityEngine;

// 召喚ルーレットボックスリセット準備情報
public class GameGachaBoxResetPreparationRequest : ServerWebRequestFunctions
{
	// 召喚ルーレットID
	public int gacha_id;

	private GameGachaBoxResetPreparationRequest( int gacha_id )
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.gacha_id = gacha_id;
	}
	
	/// <summary>
	/// The only way to get an instance, since the constructor is private and is where both factory
	/// delegates are assigned.
	/// </summary>
	public static GameGachaBoxResetPreparationRequest Create( int gacha_id )
	{
		return new GameGachaBoxResetPreparationRequest( gacha_id );
	}
	
	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL )
	{
		// The path has no leading slash, so the base URL must already end with one: a base of "X/"
		// gives "X/game/GachaBoxResetPreparation.do".
		string URL = stBaseURL + "game/GachaBoxResetPreparation.do";
		WWWForm form = new WWWForm();
		form.AddField( "gacha_id", gacha_id.ToString() );

		ServerWebRequest webRequest = new ServerWebRequest( URL, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGachaBoxResetPreparation", funcs );
		webRequest.sessionExist = true;
		webRequest.ServerType = SERVER_TYPE.SIM;
		return webRequest;
	}
	
	public ServerWebRequest RequestFactory( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs )
	{
		// Supplies NetworkContext.commonURL as the base; other bases can be passed by calling
		// RequestFactory_Common directly.
		return RequestFactory_Common( rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL );
	}
	
	public static ServerWebResponse ResponseFactory()
	{
		return new GameGachaBoxResetPreparationResponse();
	}
}
