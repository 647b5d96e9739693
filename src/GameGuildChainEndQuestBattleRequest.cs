/*
 * Builds the session-bound request that ends a guild chain battle, reporting the quest, guild,
 * attack number, outcome, battle time and several string payloads. Integer fields are converted
 * with ToString, while the string fields go into the form exactly as the caller built them, so
 * their format is decided wholly by the caller. The constructor wires up the request and response
 * factories so the request can be built against NetworkContext.commonURL and its reply parsed into
 * GameGuildChainEndQuestBattleResponse.
 */
using UnityEngine;

// GC戦終了トリガー
public class GameGuildChainEndQuestBattleRequest : ServerWebRequestFunctions
{
	// クエストID
	public int quest_id;

	// ギルドID
	public int guild_id;

	// 何撃目か
	public int attack_id;

	// true:クリア / false:未クリア
	public int is_success;

	public string enemy_ship_basic_facility_hp;

	public string enemy_ship_add_facility_hp;

	public string enemy_hero_data;

	// バトルタイム（s)
	public int battle_time;

	public string object_param;

	public string damage;

	public string fighting_power;

	/// <summary>
	/// Private, and its parameter order matches Create one for one; a caller that swaps two strings
	/// of the same type gets no compile error, so the order must be kept in step.
	/// </summary>
	private GameGuildChainEndQuestBattleRequest( int quest_id, int guild_id, int attack_id, int is_success, string enemy_ship_basic_facility_hp, string enemy_ship_add_facility_hp, string enemy_hero_data, int battle_time, string object_param, string damage, string fighting_power )
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.quest_id = quest_id;
		this.guild_id = guild_id;
		this.attack_id = attack_id;
		this.is_success = is_success;
		this.enemy_ship_basic_facility_hp = enemy_ship_basic_facility_hp;
		this.enemy_ship_add_facility_hp = enemy_ship_add_facility_hp;
		this.enemy_hero_data = enemy_hero_data;
		this.battle_time = battle_time;
		this.object_param = object_param;
		this.damage = damage;
		this.fighting_power = fighting_power;
	}
	
	/// <summary>
	/// The only public entry point; it forwards all eleven values unchanged.
	/// </summary>
	public static GameGuildChainEndQuestBattleRequest Create( int quest_id, int guild_id, int attack_id, int is_success, string enemy_ship_basic_facility_hp, string enemy_ship_add_facility_hp, string enemy_hero_data, int battle_time, string object_param, string damage, string fighting_power )
	{
		return new GameGuildChainEndQuestBattleRequest( quest_id, guild_id, attack_id, is_success, enemy_ship_basic_facility_hp, enemy_ship_add_facility_hp, enemy_hero_data, battle_time, object_param, damage, fighting_power );
	}
	
	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL )
	{
		// The base URL must end with a slash because this path has no leading one.
		string URL = stBaseURL + "game/GuildChainEndQuestBattle.do";
		WWWForm form = new WWWForm();
		form.AddField( "quest_id", quest_id.ToString() );
		form.AddField( "guild_id", guild_id.ToString() );
		form.AddField( "attack_id", attack_id.ToString() );
		// Sent as an integer, not as a bool, so it goes over the wire as "1" or "0" when the
		// caller passes those values.
		form.AddField( "is_success", is_success.ToString() );
		// The three string fields here and the three below are sent without any transformation, so
		// any encoding they need must already be applied by the caller.
		form.AddField( "enemy_ship_basic_facility_hp", enemy_ship_basic_facility_hp );
		form.AddField( "enemy_ship_add_facility_hp", enemy_ship_add_facility_hp );
		form.AddField( "enemy_hero_data", enemy_hero_data );
		// Battle time goes over as whole seconds in decimal, for example 95 becomes "95".
		form.AddField( "battle_time", battle_time.ToString() );
		form.AddField( "object_param", object_param );
		form.AddField( "damage", damage );
		form.AddField( "fighting_power", fighting_power );

		// The name "GameGuildChainEndQuestBattle" matches the __type set in the response.
		ServerWebRequest webRequest = new ServerWebRequest( URL, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGuildChainEndQuestBattle", funcs );
		webRequest.sessionExist = true;
		webRequest.ServerType = SERVER_TYPE.SIM;
		return webRequest;
	}
	
	public ServerWebRequest RequestFactory( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs )
	{
		// Uses the shared common URL as the base.
		return RequestFactory_Common( rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL );
	}
	
	public static ServerWebResponse ResponseFactory()
	{
		return new GameGuildChainEndQuestBattleResponse();
	}
}
