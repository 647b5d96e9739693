/*
 * Wraps the raid quest server calls, one request class and one response class per endpoint,
 * covering the quest list, the map, battle preparation, battle start and battle end. Each request
 * class stores its arguments in public fields and hooks its own RequestFactory and ResponseFactory
 * into the base class delegates. When RequestFactory runs, it turns those fields into a WWWForm
 * and posts it to the common base URL plus a fixed path. The matching response object starts with
 * defaults and is filled by stepping a ServerResponseParseHelper enumerator, with any exception
 * captured through SetException. The request name passed to ServerWebRequest equals the response's
 * __type, so the two stay paired by string.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Request for the end of a raid quest battle, carrying the result and the battle statistics to
/// report.
/// </summary>
public class GameEndRaidQuestBattleRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// Declared long here, the same type as quest_battle_id in GameStartRaidQuestBattleResponse, so
	/// that value can be passed back without narrowing.
	/// </summary>
	public	long	quest_battle_id;
	public	long	eid;
	public	int		is_success;
	public	int		point;
	public	int		gold;
	public	int		food;
	/// <summary>
	/// All string fields are posted exactly as given, so their text format is fixed by the caller;
	/// no joining or escaping happens in this class.
	/// </summary>
	public	string	user_ship_id;
	public	string	atk_pos_x;
	public	string	atk_pos_y;
	public	string	ship_id;
	public	string	ship_level;
	public	string	hero_id;
	public	string	hero_level;
	public	int		item_num;
	public	int		sp_item_num;
	public	int		battle_time;
	public	string	object_param;
	public	string	damage;
	public	string	fighting_power;
	public	int	hero_eid;
	/// <summary>
	/// Private, so instances come only from Create; the constructor also binds the two factory
	/// delegates that the base class reads.
	/// </summary>
	private GameEndRaidQuestBattleRequest( long quest_battle_id,long eid,int is_success,int point,int gold,int food,string user_ship_id,string atk_pos_x,string atk_pos_y,string ship_id,string ship_level,string hero_id,string hero_level,int item_num,int sp_item_num,int battle_time,string object_param,string damage,string fighting_power,int hero_eid ) {

		// Assigning the instance method binds RequestFactory to this object, so the form is built
		// from the field values at the time the delegate is invoked, not at construction; public
		// fields changed after Create are sent with their new values.
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;

 		this.quest_battle_id = quest_battle_id;
 		this.eid = eid;
 		this.is_success = is_success;
 		this.point = point;
 		this.gold = gold;
 		this.food = food;
 		this.user_ship_id = user_ship_id;
 		this.atk_pos_x = atk_pos_x;
 		this.atk_pos_y = atk_pos_y;
 		this.ship_id = ship_id;
 		this.ship_level = ship_level;
 		this.hero_id = hero_id;
 		this.hero_level = hero_level;
 		this.item_num = item_num;
 		this.sp_item_num = sp_item_num;
 		this.battle_time = battle_time;
 		this.object_param = object_param;
 		this.damage = damage;
 		this.fighting_power = fighting_power;
 		this.hero_eid = hero_eid;
	}

	/// <summary>
	/// Passes every argument straight through in the same order, so the parameter lists of Create
	/// and the constructor must be kept in step when a field is added.
	/// </summary>
	public static GameEndRaidQuestBattleRequest	Create( long quest_battle_id,long eid,int is_success,int point,int gold,int food,string user_ship_id,string atk_pos_x,string atk_pos_y,string ship_id,string ship_level,string hero_id,string hero_level,int item_num,int sp_item_num,int battle_time,string object_param,string damage, string fighting_power,int hero_eid ){

		return new  GameEndRaidQuestBattleRequest( quest_battle_id,eid,is_success,point,gold,food,user_ship_id,atk_pos_x,atk_pos_y,ship_id,ship_level,hero_id,hero_level,item_num,sp_item_num,battle_time,object_param,damage,fighting_power,hero_eid );
	}

	//	Common
	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate, 
													ServerResponseDelegate rspErrDelegate, 
													ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
													ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
													ServerWebRequestFunctions funcs,
													string stBaseURL) {

		// Plain concatenation, so stBaseURL must already end with a slash; otherwise the path is
		// glued onto the last segment of the base.
		string stURL =  stBaseURL + "game/EndRaidQuestBattle.do";

		WWWForm form = new WWWForm();
		// Integers are sent as their decimal text, so a long such as 1234567890123 is posted as
		// "1234567890123". The keys are the field names expected by the endpoint.
		form.AddField( "quest_battle_id", quest_battle_id.ToString() ); 
		form.AddField( "eid", eid.ToString() ); 
		form.AddField( "is_success", is_success.ToString() ); 
		form.AddField( "point", point.ToString() ); 
		form.AddField( "gold", gold.ToString() ); 
		form.AddField( "food", food.ToString() ); 
		form.AddField( "user_ship_id", user_ship_id ); 
		form.AddField( "atk_pos_x", atk_pos_x ); 
		form.AddField( "atk_pos_y", atk_pos_y ); 
		form.AddField( "ship_id", ship_id ); 
		form.AddField( "ship_level", ship_level ); 
		form.AddField( "hero_id", hero_id ); 
		form.AddField( "hero_level", hero_level ); 
		form.AddField( "item_num", item_num.ToString() ); 
		form.AddField( "sp_item_num", sp_item_num.ToString() ); 
		form.AddField( "battle_time", battle_time.ToString() ); 
		form.AddField( "object_param", object_param ); 
		form.AddField( "damage", damage ); 
		form.AddField( "fighting_power", fighting_power ); 
		form.AddField( "hero_eid", hero_eid.ToString() ); 
		// The request name must equal the __type that GameEndRaidQuestBattleResponse sets, because
		// that string is the only link between the two classes.
		ServerWebRequest req = new ServerWebRequest( stURL, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, 
														"GameEndRaidQuestBattle", funcs );
		// Every request in these files sets the same two flags: sessionExist true and the SIM
		// server type.
		req.sessionExist = true;
		req.ServerType = SERVER_TYPE.SIM;
		
		return req;
	}

	//	N/W Request
	public ServerWebRequest RequestFactory( 	ServerResponseDelegate rspDelegate, 
												ServerResponseDelegate rspErrDelegate, 
												ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
												ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
												ServerWebRequestFunctions funcs ) {

		// Fixes the base URL to NetworkContext.commonURL; RequestFactory_Common stays public, so
		// other code can post the same form to a different base.
		return	RequestFactory_Common( rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL );
	}

	//	Response Class
	public static ServerWebResponse	ResponseFactory(){

		// Returns a new, empty response on each call, so parsed data never leaks between two
		// requests.
		return new GameEndRaidQuestBattleResponse();
	}

}

public class GameEndRaidQuestBattleResponse : ServerWebResponse
{
	/// <summary>
	/// Object fields are created up front, so readers get an empty object instead of null even if
	/// the parse helper never assigns them.
	/// </summary>
	public 	SvQuestResultData result;
	public 	SvLevelupData levelup;
	public 	int open_quest_id;
	public 	SvRaidBoss discovered_enemy;

	public	GameEndRaidQuestBattleResponse(){
		result = new SvQuestResultData();
		levelup = new SvLevelupData();
		open_quest_id = 0;
		discovered_enemy = new SvRaidBoss();
		__type = "GameEndRaidQuestBattle";
	}

	/// <summary>
	/// The helper does the parsing in steps; this wrapper forwards each step and turns a failure
	/// into a recorded exception rather than a thrown one.
	/// </summary>
	public override IEnumerator ParseResponse( Dictionary<string,object> dictionary ){

		IEnumerator 	en = ServerResponseParseHelper.ParseClass_GameEndRaidQuestBattleResponse( dictionary, this );

		// Only MoveNext is inside the try, because C# does not allow yield return inside a try
		// block that has a catch clause.
		while( true ){
			try{
				if	(en.MoveNext() == false){
					break;
				}
			}catch( System.Exception e ){
				// After SetException, break ends this enumerator normally, so a caller iterating
				// it simply stops and must check the recorded exception instead of catching one.
				SetException( e );
				break;
			}
			// Yields the helper enumerator object itself, not en.Current, once per step the helper
			// takes.
			yield return	en;
		}
	}
}

/// <summary>
/// Request for the raid map; unlike GameEndRaidQuestBattleRequest, eid is an int here.
/// </summary>
public class GameGetRaidMapRequest : ServerWebRequestFunctions
{
	public	long	id;
	public	int		qid;
	public	int		eid;
	private GameGetRaidMapRequest( long id,int qid,int eid ) {

		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;

 		this.id = id;
 		this.qid = qid;
 		this.eid = eid;
	}

	public static GameGetRaidMapRequest	Create( long id,int qid,int eid ){

		return new  GameGetRaidMapRequest( id,qid,eid );
	}

	//	Common
	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate, 
													ServerResponseDelegate rspErrDelegate, 
													ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
													ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
													ServerWebRequestFunctions funcs,
													string stBaseURL) {

		string stURL =  stBaseURL + "game/GetRaidMap.do";

		WWWForm form = new WWWForm();
		// With no arrays or strings involved, the form always has exactly these three fields.
		form.AddField( "id", id.ToString() ); 
		form.AddField( "qid", qid.ToString() ); 
		form.AddField( "eid", eid.ToString() ); 
		ServerWebRequest req = new ServerWebRequest( stURL, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, 
														"GameGetRaidMap", funcs );
		req.sessionExist = true;
		req.ServerType = SERVER_TYPE.SIM;
		
		return req;
	}

	//	N/W Request
	public ServerWebRequest RequestFactory( 	ServerResponseDelegate rspDelegate, 
												ServerResponseDelegate rspErrDelegate, 
												ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
												ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
												ServerWebRequestFunctions funcs ) {

		return	RequestFactory_Common( rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL );
	}

	//	Response Class
	public static ServerWebResponse	ResponseFactory(){

		return new GameGetRaidMapResponse();
	}

}

public class GameGetRaidMapResponse : ServerWebResponse
{
	/// <summary>
	/// Array fields start as null while object fields start as new instances, so code reading
	/// enemies, decks, enemy_ships or legend_crew_reward_list must check for null when the response
	/// lacks them.
	/// </summary>
	public 	SvRaidBoss[] enemies;
	public 	SvDeckData[] decks;
	public 	SvShipAllData[] enemy_ships;
	public 	int select_qid;
	public 	SvQuestAllData quest;
	public	SvRaidBoss select_enemy;
	public 	SvRaidItemCrew[] legend_crew_reward_list;
	public 	int is_event;
	public 	int is_info_enable;
	public 	int my_point;
	public 	int my_rank;
	public 	SvTravelPointNextReward next_reward;

	public	GameGetRaidMapResponse(){
		enemies = null;
		decks = null;
		enemy_ships = null;
		select_qid = 0;
		quest = new SvQuestAllData();
		select_enemy = new SvRaidBoss();
		legend_crew_reward_list = null;
		is_event = 0;
		is_info_enable = 0;
		my_point = 0;
		my_rank = 0;
		next_reward = new SvTravelPointNextReward();
		// Must match "GameGetRaidMap" in GameGetRaidMapRequest.
		__type = "GameGetRaidMap";
	}

	public override IEnumerator ParseResponse( Dictionary<string,object> dictionary ){

		IEnumerator 	en = ServerResponseParseHelper.ParseClass_GameGetRaidMapResponse( dictionary, this );

		while( true ){
			try{
				if	(en.MoveNext() == false){
					break;
				}
			}catch( System.Exception e ){
				SetException( e );
				break;
			}
			yield return	en;
		}
	}
}

/// <summary>
/// Request for the raid quest list, sending only id and eid.
/// </summary>
public class GameGetRaidQuestRequest : ServerWebRequestFunctions
{
	public	long	id;
	public	int eid;
	private GameGetRaidQuestRequest( long id,int eid ) {

		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;

 		this.id = id;
 		this.eid = eid;
	}

	public static GameGetRaidQuestRequest	Create( long id,int eid ){

		return new  GameGetRaidQuestRequest( id,eid );
	}

	//	Common
	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate, 
													ServerResponseDelegate rspErrDelegate, 
													ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
													ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
													ServerWebRequestFunctions funcs,
													string stBaseURL) {

		string stURL =  stBaseURL + "game/GetRaidQuest.do";

		WWWForm form = new WWWForm();
		form.AddField( "id", id.ToString() ); 
		form.AddField( "eid", eid.ToString() ); 
		ServerWebRequest req = new ServerWebRequest( stURL, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, 
														"GameGetRaidQuest", funcs );
		req.sessionExist = true;
		req.ServerType = SERVER_TYPE.SIM;
		
		return req;
	}

	//	N/W Request
	public ServerWebRequest RequestFactory( 	ServerResponseDelegate rspDelegate, 
												ServerResponseDelegate rspErrDelegate, 
												ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
												ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
												ServerWebRequestFunctions funcs ) {

		return	RequestFactory_Common( rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL );
	}

	//	Response Class
	public static ServerWebResponse	ResponseFactory(){

		return new GameGetRaidQuestResponse();
	}

}

public class GameGetRaidQuestResponse : ServerWebResponse
{
	public 	int area_id;
	public 	int hub_id;
	/// <summary>
	/// Stays null unless the parse helper assigns it, which is unlike the single quest object in
	/// GameGetRaidMapResponse.
	/// </summary>
	public 	SvQuestAllData[] quests;
	public 	SvRaidItemCrew[] legend_crew_reward_list;

	public	GameGetRaidQuestResponse(){
		area_id = 0;
		hub_id = 0;
		quests = null;
		legend_crew_reward_list = null;
		__type = "GameGetRaidQuest";
	}

	public override IEnumerator ParseResponse( Dictionary<string,object> dictionary ){

		IEnumerator 	en = ServerResponseParseHelper.ParseClass_GameGetRaidQuestResponse( dictionary, this );

		while( true ){
			try{
				if	(en.MoveNext() == false){
					break;
				}
			}catch( System.Exception e ){
				SetException( e );
				break;
			}
			yield return	en;
		}
	}
}

/// <summary>
/// Request made before a raid battle starts; quest_id is an int, while eid is a long as in the
/// end-battle request.
/// </summary>
public class GameReadyRaidQuestBattleRequest : ServerWebRequestFunctions
{
	public	int		quest_id;
	public	long	eid;
	public	int	hero_eid;
	private GameReadyRaidQuestBattleRequest( int quest_id,long eid,int hero_eid ) {

		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;

 		this.quest_id = quest_id;
 		this.eid = eid;
 		this.hero_eid = hero_eid;
	}

	public static GameReadyRaidQuestBattleRequest	Create( int quest_id,long eid,int hero_eid ){

		return new  GameReadyRaidQuestBattleRequest( quest_id,eid,hero_eid );
	}

	//	Common
	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate, 
													ServerResponseDelegate rspErrDelegate, 
													ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
													ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
													ServerWebRequestFunctions funcs,
													string stBaseURL) {

		string stURL =  stBaseURL + "game/ReadyRaidQuestBattle.do";

		WWWForm form = new WWWForm();
		form.AddField( "quest_id", quest_id.ToString() ); 
		form.AddField( "eid", eid.ToString() ); 
		form.AddField( "hero_eid", hero_eid.ToString() ); 
		ServerWebRequest req = new ServerWebRequest( stURL, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, 
														"GameReadyRaidQuestBattle", funcs );
		req.sessionExist = true;
		req.ServerType = SERVER_TYPE.SIM;
		
		return req;
	}

	//	N/W Request
	public ServerWebRequest RequestFactory( 	ServerResponseDelegate rspDelegate, 
												ServerResponseDelegate rspErrDelegate, 
												ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
												ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
												ServerWebRequestFunctions funcs ) {

		return	RequestFactory_Common( rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL );
	}

	//	Response Class
	public static ServerWebResponse	ResponseFactory(){

		return new GameReadyRaidQuestBattleResponse();
	}

}

public class GameReadyRaidQuestBattleResponse : ServerWebResponse
{
	public 	SvShipAllData[] enemy_ships;
	/// <summary>
	/// Enemy position and direction are floats and default to 0, so an unparsed response places the
	/// enemy at the origin with direction 0.
	/// </summary>
	public 	float enemy_pos_x;
	public 	float enemy_pos_y;
	public 	float enemy_dir;
	public 	SvFriendProfileData[] helper_list;

	public	GameReadyRaidQuestBattleResponse(){
		enemy_ships = null;
		enemy_pos_x = 0;
		enemy_pos_y = 0;
		enemy_dir = 0;
		helper_list = null;
		__type = "GameReadyRaidQuestBattle";
	}

	public override IEnumerator ParseResponse( Dictionary<string,object> dictionary ){

		IEnumerator 	en = ServerResponseParseHelper.ParseClass_GameReadyRaidQuestBattleResponse( dictionary, this );

		while( true ){
			try{
				if	(en.MoveNext() == false){
					break;
				}
			}catch( System.Exception e ){
				SetException( e );
				break;
			}
			yield return	en;
		}
	}
}

/// <summary>
/// Request to start a raid battle. quest_battle_id in its response is the long value that
/// GameEndRaidQuestBattleRequest later sends.
/// </summary>
public class GameStartRaidQuestBattleRequest : ServerWebRequestFunctions
{
	public	int		quest_id;
	public	long		eid;
	public	string		user_ship_id;
	public	string		sortie_index;
	public	int		friend_id;
	/// <summary>
	/// Can be null or empty; either case adds no campaign_id field at all.
	/// </summary>
	public  int[]   campaign_id;
	public	int hero_eid;
	private GameStartRaidQuestBattleRequest( int quest_id
		, long eid
		, string user_ship_id
		, string sortie_index
		, int friend_id
		, int[] campaign_id
		,int hero_eid ) {

		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;

 		this.quest_id = quest_id;
 		this.eid = eid;
 		this.user_ship_id = user_ship_id;
 		this.sortie_index = sortie_index;
 		this.friend_id = friend_id;
 		this.campaign_id = campaign_id;
  		this.hero_eid = hero_eid;
	}

	public static	GameStartRaidQuestBattleRequest	Create( int quest_id,
														long eid,
														string user_ship_id,
														string sortie_index,
														int friend_id,
														int[] campaign_id,
														int hero_eid )
	{

		return new  GameStartRaidQuestBattleRequest( quest_id,eid,user_ship_id,sortie_index,friend_id,campaign_id,hero_eid );
	}

	//	Common
	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate, 
													ServerResponseDelegate rspErrDelegate, 
													ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
													ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
													ServerWebRequestFunctions funcs,
													string stBaseURL) {

		string stURL =  stBaseURL + "game/StartRaidQuestBattle.do";

		WWWForm form = new WWWForm();
		form.AddField( "quest_id", quest_id.ToString() ); 
		form.AddField( "eid", eid.ToString() ); 
		form.AddField( "user_ship_id", user_ship_id ); 
		form.AddField( "sortie_index", sortie_index ); 
		form.AddField( "friend_id", friend_id.ToString() ); 
		// Each element becomes its own field with the same key. For example, {3, 7} posts
		// campaign_id=3 and campaign_id=7, and the order of the array is kept.
		if (campaign_id != null && campaign_id.Length > 0) {
			foreach (int d in campaign_id) {
				form.AddField ("campaign_id", d.ToString ());
			}
		}
		// Added after the campaign fields, so hero_eid is sent whether or not campaign_id is
		// empty.
		form.AddField( "hero_eid", hero_eid.ToString() ); 
		ServerWebRequest req = new ServerWebRequest( stURL, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, 
														"GameStartRaidQuestBattle", funcs );
		req.sessionExist = true;
		req.ServerType = SERVER_TYPE.SIM;
		
		return req;
	}

	//	N/W Request
	public ServerWebRequest RequestFactory( 	ServerResponseDelegate rspDelegate, 
												ServerResponseDelegate rspErrDelegate, 
												ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
												ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
												ServerWebRequestFunctions funcs ) {

		return	RequestFactory_Common( rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL );
	}

	//	Response Class
	public static ServerWebResponse	ResponseFactory(){

		return new GameStartRaidQuestBattleResponse();
	}

}

public class GameStartRaidQuestBattleResponse : ServerWebResponse
{
	public 	long quest_battle_id;
	public 	SvShipAllData[] enemy_ships;
	public 	float enemy_pos_x;
	public 	float enemy_pos_y;
	public 	float enemy_dir;
	/// <summary>
	/// friend_hero is created empty, so it is never null, whereas victory_conditions and drama stay
	/// null when not parsed.
	/// </summary>
	public 	SvSoldierTeamObj friend_hero;
	public 	SvVictoryCondition[] victory_conditions;
	public 	int sp_ship_num;
	public 	SvBattleEventDramaData[] drama;

	public	GameStartRaidQuestBattleResponse(){
		quest_battle_id = 0;
		enemy_ships = null;
		enemy_pos_x = 0;
		enemy_pos_y = 0;
		enemy_dir = 0;
		friend_hero = new SvSoldierTeamObj();
		victory_conditions = null;
		sp_ship_num = 0;
		drama = null;
		__type = "GameStartRaidQuestBattle";
	}

	public override IEnumerator ParseResponse( Dictionary<string,object> dictionary ){

		IEnumerator 	en = ServerResponseParseHelper.ParseClass_GameStartRaidQuestBattleResponse( dictionary, this );

		while( true ){
			try{
				if	(en.MoveNext() == false){
					break;
				}
			}catch( System.Exception e ){
				SetException( e );
				break;
			}
			yield return	en;
		}
	}
}
