/*
 * Builds the session-bound request that readies a guild chain battle, posting a quest id and a
 * guild id. The constructor registers the request and response factories so the caller can build
 * the request with NetworkContext.commonURL and parse the reply into
 * GameGuildChainReadyQuestBattleResponse.
 */
using UnityEngine;

// GC戦始め
public class GameGuildChainReadyQuestBattleRequest : ServerWebRequestFunctions
{
	// クエストID
	public int quest_id;

	// ギルドID
	public int guild_id;

	/// <summary>
	/// Private, so every instance comes from Create with both factory delegates assigned.
	/// </summary>
	private GameGuildChainReadyQuestBattleRequest( int quest_id, int guild_id )
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.quest_id = quest_id;
		this.guild_id = guild_id;
	}
	
	/// <summary>
	/// Passes quest id then guild id; both are ints, so swapping them would still compile.
	/// </summary>
	public static GameGuildChainReadyQuestBattleRequest Create( int quest_id, int guild_id )
	{
		return new GameGuildChainReadyQuestBattleRequest( quest_id, guild_id );
	}
	
	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL )
	{
		string URL = stBaseURL + "game/GuildChainReadyQuestBattle.do";
		WWWForm form = new WWWForm();
		// Both ids are sent as decimal strings with no range check, so zero goes out as "0".
		form.AddField( "quest_id", quest_id.ToString() );
		form.AddField( "guild_id", guild_id.ToString() );

		// "GameGuildChainReadyQuestBattle" matches the __type of the response class.
		ServerWebRequest webRequest = new ServerWebRequest( URL, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGuildChainReadyQuestBattle", funcs );
		webRequest.sessionExist = true;
		webRequest.ServerType = SERVER_TYPE.SIM;
		return webRequest;
	}
	
	public ServerWebRequest RequestFactory( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs )
	{
		// Builds the request against NetworkContext.commonURL, which must end with a slash because
		// the path is appended directly.
		return RequestFactory_Common( rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL );
	}
	
	public static ServerWebResponse ResponseFactory()
	{
		return new GameGuildChainReadyQuestBattleResponse();
	}
}
