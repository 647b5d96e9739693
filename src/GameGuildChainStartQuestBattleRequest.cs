/*
 * Builds the session-bound request that starts a guild chain battle, posting the quest, guild,
 * attack number, a friend id, any campaign ids and three caller-formatted id lists. The
 * constructor registers the request and response factories, so the request can be built with
 * NetworkContext.commonURL and the reply parsed into GameGuildChainStartQuestBattleResponse.
 */
using UnityEngine;

// GC戦開始処理
public class GameGuildChainStartQuestBattleRequest : ServerWebRequestFunctions
{
	// クエストID
	public int quest_id;

	// ギルドID
	public int guild_id;

	// 何撃目か
	public int attack_id;

	public int friend_id;

	// キャンペーンID群
	public int[] campaign_id;

	public string user_ship_id_list;

	public string user_hero_id_list;

	public string sortie_index_list;

	/// <summary>
	/// Stores the campaign array reference without copying, so changes the caller makes to it
	/// before the form is built are what get sent.
	/// </summary>
	private GameGuildChainStartQuestBattleRequest( int quest_id, int guild_id, int attack_id, int friend_id, int[] campaign_id, string user_ship_id_list, string user_hero_id_list, string sortie_index_list )
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.quest_id = quest_id;
		this.guild_id = guild_id;
		this.attack_id = attack_id;
		this.friend_id = friend_id;
		this.campaign_id = campaign_id;
		this.user_ship_id_list = user_ship_id_list;
		this.user_hero_id_list = user_hero_id_list;
		this.sortie_index_list = sortie_index_list;
	}
	
	/// <summary>
	/// The only public way to create the request; parameters are forwarded in the same order.
	/// </summary>
	public static GameGuildChainStartQuestBattleRequest Create( int quest_id, int guild_id, int attack_id, int friend_id, int[] campaign_id, string user_ship_id_list, string user_hero_id_list, string sortie_index_list )
	{
		return new GameGuildChainStartQuestBattleRequest( quest_id, guild_id, attack_id, friend_id, campaign_id, user_ship_id_list, user_hero_id_list, sortie_index_list );
	}
	
	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL )
	{
		string URL = stBaseURL + "game/GuildChainStartQuestBattle.do";
		WWWForm form = new WWWForm();
		form.AddField( "quest_id", quest_id.ToString() );
		form.AddField( "guild_id", guild_id.ToString() );
		form.AddField( "attack_id", attack_id.ToString() );
		form.AddField( "friend_id", friend_id.ToString() );

		// A null or empty campaign array adds no campaign_id field at all, rather than an empty
		// one.
		if( campaign_id != null && campaign_id.Length > 0 )
		{
			foreach( int tempValue in campaign_id )
			{
				// Each id is added under the same name, so the form repeats the key: {3, 7} yields
				// two campaign_id fields, "3" then "7", in array order.
				form.AddField( "campaign_id", tempValue.ToString() );
			}
		}

		// These three lists are strings already joined by the caller and are sent without change,
		// so their separator and format are up to the caller.
		form.AddField( "user_ship_id_list", user_ship_id_list );
		form.AddField( "user_hero_id_list", user_hero_id_list );
		form.AddField( "sortie_index_list", sortie_index_list );

		// The name "GameGuildChainStartQuestBattle" matches the response __type.
		ServerWebRequest webRequest = new ServerWebRequest( URL, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGuildChainStartQuestBattle", funcs );
		webRequest.sessionExist = true;
		webRequest.ServerType = SERVER_TYPE.SIM;
		return webRequest;
	}
	
	public ServerWebRequest RequestFactory( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs )
	{
		// Uses the common base URL, which must end with a slash because the path is appended
		// directly.
		return RequestFactory_Common( rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL );
	}
	
	public static ServerWebResponse ResponseFactory()
	{
		return new GameGuildChainStartQuestBattleResponse();
	}
}
