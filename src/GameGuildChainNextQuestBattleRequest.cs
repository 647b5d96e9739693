/*
 * Builds the session-bound request for the next ship group in a guild chain battle, posting quest
 * id, guild id and attack number as decimal strings. Its constructor wires the request and
 * response factories, so the request can be created with NetworkContext.commonURL and the reply
 * parsed into GameGuildChainNextQuestBattleResponse.
 */
using UnityEngine;

// GC戦次始まる船情報取得
public class GameGuildChainNextQuestBattleRequest : ServerWebRequestFunctions
{
	// クエストID
	public int quest_id;

	// ギルドID
	public int guild_id;

	// 何撃目か
	public int attack_id;

	/// <summary>
	/// Private, so construction goes through Create, which ensures both factory delegates are set.
	/// </summary>
	private GameGuildChainNextQuestBattleRequest( int quest_id, int guild_id, int attack_id )
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.quest_id = quest_id;
		this.guild_id = guild_id;
		this.attack_id = attack_id;
	}
	
	/// <summary>
	/// Arguments are passed straight through in the same order: quest, guild, attack number.
	/// </summary>
	public static GameGuildChainNextQuestBattleRequest Create( int quest_id, int guild_id, int attack_id )
	{
		return new GameGuildChainNextQuestBattleRequest( quest_id, guild_id, attack_id );
	}
	
	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL )
	{
		string URL = stBaseURL + "game/GuildChainNextQuestBattle.do";
		WWWForm form = new WWWForm();
		// All three ids are sent under their own field names; no validation happens here, so zero
		// or negative values go out unchanged.
		form.AddField( "quest_id", quest_id.ToString() );
		form.AddField( "guild_id", guild_id.ToString() );
		form.AddField( "attack_id", attack_id.ToString() );

		// The name "GameGuildChainNextQuestBattle" matches the response __type.
		ServerWebRequest webRequest = new ServerWebRequest( URL, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGuildChainNextQuestBattle", funcs );
		webRequest.sessionExist = true;
		webRequest.ServerType = SERVER_TYPE.SIM;
		return webRequest;
	}
	
	public ServerWebRequest RequestFactory( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs )
	{
		// Uses the common base URL, which must end in a slash because the path is appended
		// directly.
		return RequestFactory_Common( rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL );
	}
	
	public static ServerWebResponse ResponseFactory()
	{
		return new GameGuildChainNextQuestBattleResponse();
	}
}
