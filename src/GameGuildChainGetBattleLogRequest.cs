/*
 * Builds the session-bound request that fetches guild chain battle logs, posting one sort_type
 * integer. The constructor assigns the request and response factory delegates so the caller can
 * build the request against NetworkContext.commonURL and parse the reply into
 * GameGuildChainGetBattleLogResponse.
 */
using UnityEngine;

// GC戦バトルログ取得
public class GameGuildChainGetBattleLogRequest : ServerWebRequestFunctions
{
	public int sort_type;

	private GameGuildChainGetBattleLogRequest( int sort_type )
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		// sort_type is stored unchecked; whatever integer is given is sent as its decimal string.
		this.sort_type = sort_type;
	}
	
	/// <summary>
	/// The only way to create an instance, since the constructor is private.
	/// </summary>
	public static GameGuildChainGetBattleLogRequest Create( int sort_type )
	{
		return new GameGuildChainGetBattleLogRequest( sort_type );
	}
	
	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL )
	{
		// Appended to the base URL as is, so the base must end with a slash.
		string URL = stBaseURL + "game/GuildChainGetBattleLog.do";
		WWWForm form = new WWWForm();
		form.AddField( "sort_type", sort_type.ToString() );

		// "GameGuildChainGetBattleLog" matches the __type of the response class.
		ServerWebRequest webRequest = new ServerWebRequest( URL, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGuildChainGetBattleLog", funcs );
		webRequest.sessionExist = true;
		webRequest.ServerType = SERVER_TYPE.SIM;
		return webRequest;
	}
	
	public ServerWebRequest RequestFactory( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs )
	{
		// Supplies NetworkContext.commonURL as the base.
		return RequestFactory_Common( rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL );
	}
	
	public static ServerWebResponse ResponseFactory()
	{
		return new GameGuildChainGetBattleLogResponse();
	}
}
