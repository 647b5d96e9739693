/*
 * Builds the client side of a set of quest-battle and regulation PvP and GA server calls, each as
 * a pair of classes: a request that turns its fields into a form post, and a response that
 * receives the parsed reply. A caller gets a request through its static Create, which stores the
 * arguments; the constructor registers RequestFactory and ResponseFactory as the delegates the
 * base class holds. RequestFactory prefixes NetworkContext.commonURL to a fixed path, fills a
 * WWWForm from the stored fields and returns a ServerWebRequest with sessionExist set and the SIM
 * server type. Each response's ParseResponse steps a matching ServerResponseParseHelper enumerator
 * and records any exception it throws through SetException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the arguments for a start-expedition-battle call; the public fields are read only when
/// RequestFactory_Common builds the form, so any change made to them between Create and that call
/// is what gets sent.
/// </summary>
public class GameStartExpeditionBattleRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// Private, so Create is the only way to get an instance; binding both delegates here means
	/// each instance can build its own request and a fresh response with no further setup.
	/// </summary>
	private GameStartExpeditionBattleRequest(
		int quest_id,
		string user_ship_id,
		string sortie_index,
		int friend_id,
		int[] campaign_id
	)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.quest_id = quest_id;
		this.user_ship_id = user_ship_id;
		this.sortie_index = sortie_index;
		this.friend_id = friend_id;
		this.campaign_id = campaign_id;
	}

	/// <summary>
	/// friend_id defaults to 0 and campaign_id to null; with those defaults the form still carries
	/// friend_id as "0" but no campaign_id field at all.
	/// </summary>
	public static GameStartExpeditionBattleRequest Create(
		int quest_id,
		string user_ship_id,
		string sortie_index,
		int friend_id = 0,
		int[] campaign_id = null
	)
	{
		return new GameStartExpeditionBattleRequest(
			quest_id,
			user_ship_id,
			sortie_index,
			friend_id,
			campaign_id
		);
	}

	public ServerWebRequest RequestFactory_Common(
		ServerResponseDelegate			rspDelegate,
		ServerResponseDelegate			rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler		errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler		errmsgHandlerFatal,
		ServerWebRequestFunctions	funcs,
		string	stBaseURL
	)
	{
		// The base URL is joined by plain concatenation, so it has to end with a slash: a base of
		// "base/" gives "base/game/StartExpeditionBattle.do", while "base" would give
		// "basegame/StartExpeditionBattle.do".
		string	stURL = stBaseURL + "game/StartExpeditionBattle.do";

		WWWForm	form = new WWWForm();
		form.AddField( "quest_id", quest_id.ToString() );
		form.AddField( "user_ship_id", user_ship_id );
		form.AddField( "sortie_index", sortie_index );
		form.AddField( "friend_id", friend_id.ToString() );
		// Each campaign id becomes its own field under the same name, so {3, 7} posts
		// campaign_id=3 and campaign_id=7; the null check keeps the foreach from running on a null
		// array, and an empty array adds nothing.
		if (campaign_id != null && campaign_id.Length > 0) {
			foreach (int value in campaign_id) {
				form.AddField("campaign_id", value.ToString());
			}
		}

		// The request name passed here is the same string that GameStartExpeditionBattleResponse
		// stores in __type.
		ServerWebRequest	webRequest = new ServerWebRequest(
			stURL,
			form,
			rspDelegate,
			rspErrDelegate,
			errmsgHandler,
			errmsgHandlerFatal,
			"GameStartExpeditionBattle",
			funcs
		);

		// Every request in this file sets sessionExist to true and ServerType to SIM after
		// construction and before returning.
		webRequest.sessionExist = true;

		webRequest.ServerType = SERVER_TYPE.SIM;
		return webRequest;
	}

	/// <summary>
	/// The method stored in ReqFactoryDelegate; it differs from RequestFactory_Common only in
	/// fixing the base URL to NetworkContext.commonURL, which is read at the time of this call
	/// rather than at Create.
	/// </summary>
	public ServerWebRequest RequestFactory(
		ServerResponseDelegate			rspDelegate,
		ServerResponseDelegate			rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler		errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler		errmsgHandlerFatal,
		ServerWebRequestFunctions	funcs
	)
	{
		return RequestFactory_Common(
			rspDelegate,
			rspErrDelegate,
			errmsgHandler,
			errmsgHandlerFatal,
			funcs,
			NetworkContext.commonURL
		);
	}

	/// <summary>
	/// Static, so the delegate set in the constructor needs no instance state; each call returns a
	/// new response object that holds only its constructor defaults until parsed.
	/// </summary>
	public static ServerWebResponse ResponseFactory()
	{
		return new GameStartExpeditionBattleResponse();
	}

	public int			quest_id;
	public string			user_ship_id;
	public string			sortie_index;
	public int			friend_id;
	public int[]			campaign_id;
};
public class GameStartExpeditionBattleResponse : ServerWebResponse
{
	/// <summary>
	/// Before ParseResponse runs, quest_battle_id is 0 and enemy_ships is null, so code that reads
	/// this object early has to allow for a null array; friend_hero instead starts as a new empty
	/// object.
	/// </summary>
	public GameStartExpeditionBattleResponse()
	{
		quest_battle_id = 0;
		enemy_ships = null;
		friend_hero = new SvSoldierTeamObj();

		__type = "GameStartExpeditionBattle";
	}

	/// <summary>
	/// Drives the helper's enumerator one step at a time so that an exception thrown while parsing
	/// is stored on this response through SetException instead of propagating to whoever iterates
	/// this method.
	/// </summary>
	public override IEnumerator	ParseResponse( Dictionary<string, object> dictionary )
	{
		IEnumerator e;

		e = ServerResponseParseHelper.ParseClass_GameStartExpeditionBattleResponse( dictionary, this );
		while(true)
		{
			bool loopBreak = false;

			// C# does not allow yield return inside a try block that has a catch clause, so the
			// try wraps only MoveNext; normal completion breaks straight out, while an exception
			// sets loopBreak and the loop ends after the catch.
			try
			{
				if (!e.MoveNext()) { break ; }
			}
			catch (System.Exception ex)
			{
				SetException( ex );

				loopBreak = true;
			}

			if (loopBreak) { break; }

			// Yields the helper's enumerator object itself, not its Current, once for each step
			// that succeeded; after the last step or an exception the method ends without a
			// further yield.
			yield return e;
		}
	}
	/// <summary>
	/// A long, while the quest_id sent in the request is an int.
	/// </summary>
	public long quest_battle_id;
	public SvShipAllData[] enemy_ships;
	public SvSoldierTeamObj friend_hero;
};

/// <summary>
/// Same five fields, defaults and form layout as the expedition request; only the endpoint path,
/// the request name and the response type it creates differ.
/// </summary>
public class GameStartQuestBattleRequest : ServerWebRequestFunctions
{
	private GameStartQuestBattleRequest(
		int quest_id,
		string user_ship_id,
		string sortie_index,
		int friend_id,
		int[] campaign_id
	)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.quest_id = quest_id;
		this.user_ship_id = user_ship_id;
		this.sortie_index = sortie_index;
		this.friend_id = friend_id;
		this.campaign_id = campaign_id;
	}

	/// <summary>
	/// As with the expedition call, leaving friend_id and campaign_id at their defaults posts
	/// friend_id "0" and no campaign_id field.
	/// </summary>
	public static GameStartQuestBattleRequest Create(
		int quest_id,
		string user_ship_id,
		string sortie_index,
		int friend_id = 0,
		int[] campaign_id = null
	)
	{
		return new GameStartQuestBattleRequest(
			quest_id,
			user_ship_id,
			sortie_index,
			friend_id,
			campaign_id
		);
	}

	public ServerWebRequest RequestFactory_Common(
		ServerResponseDelegate			rspDelegate,
		ServerResponseDelegate			rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler		errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler		errmsgHandlerFatal,
		ServerWebRequestFunctions	funcs,
		string	stBaseURL
	)
	{
		// Concatenated onto the base URL, so the base must end with a slash for the "game/"
		// segment to come out right.
		string	stURL = stBaseURL + "game/StartQuestBattle.do";

		WWWForm	form = new WWWForm();
		form.AddField( "quest_id", quest_id.ToString() );
		form.AddField( "user_ship_id", user_ship_id );
		form.AddField( "sortie_index", sortie_index );
		form.AddField( "friend_id", friend_id.ToString() );
		// Repeats the campaign_id field once per element; a single-element array {5} posts one
		// field with value "5", and null or empty posts none.
		if (campaign_id != null && campaign_id.Length > 0) {
			foreach (int value in campaign_id) {
				form.AddField("campaign_id", value.ToString());
			}
		}

		// "GameStartQuestBattle" here matches the __type set in GameStartQuestBattleResponse.
		ServerWebRequest	webRequest = new ServerWebRequest(
			stURL,
			form,
			rspDelegate,
			rspErrDelegate,
			errmsgHandler,
			errmsgHandlerFatal,
			"GameStartQuestBattle",
			funcs
		);

		webRequest.sessionExist = true;

		webRequest.ServerType = SERVER_TYPE.SIM;
		return webRequest;
	}

	public ServerWebRequest RequestFactory(
		ServerResponseDelegate			rspDelegate,
		ServerResponseDelegate			rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler		errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler		errmsgHandlerFatal,
		ServerWebRequestFunctions	funcs
	)
	{
		return RequestFactory_Common(
			rspDelegate,
			rspErrDelegate,
			errmsgHandler,
			errmsgHandlerFatal,
			funcs,
			NetworkContext.commonURL
		);
	}

	/// <summary>
	/// Supplies the empty response that ParseResponse will later fill for this call.
	/// </summary>
	public static ServerWebResponse ResponseFactory()
	{
		return new GameStartQuestBattleResponse();
	}

	public int			quest_id;
	public string			user_ship_id;
	public string			sortie_index;
	public int			friend_id;
	public int[]			campaign_id;
};
public class GameStartQuestBattleResponse : ServerWebResponse
{
	/// <summary>
	/// Every field but friend_hero starts at 0 or null: position, direction, victory_conditions,
	/// sp_ship_num and drama are all unset until parsing, so the arrays need null checks before
	/// use.
	/// </summary>
	public GameStartQuestBattleResponse()
	{
		quest_battle_id = 0;
		enemy_ships = null;
		enemy_pos_x = 0;
		enemy_pos_y = 0;
		enemy_dir = 0;
		friend_hero = new SvSoldierTeamObj();
		victory_conditions = null;
		sp_ship_num = 0;
		drama = null;

		__type = "GameStartQuestBattle";
	}

	/// <summary>
	/// Same stepping pattern as the expedition response, but driven by the quest-battle parse
	/// helper.
	/// </summary>
	public override IEnumerator	ParseResponse( Dictionary<string, object> dictionary )
	{
		IEnumerator e;

		e = ServerResponseParseHelper.ParseClass_GameStartQuestBattleResponse( dictionary, this );
		while(true)
		{
			bool loopBreak = false;

			try
			{
				// Only the MoveNext call sits in the try, because the yield below cannot.
				if (!e.MoveNext()) { break ; }
			}
			catch (System.Exception ex)
			{
				SetException( ex );

				loopBreak = true;
			}

			if (loopBreak) { break; }

			yield return e;
		}
	}
	public long quest_battle_id;
	public SvShipAllData[] enemy_ships;
	public float enemy_pos_x;
	public float enemy_pos_y;
	public float enemy_dir;
	public SvSoldierTeamObj friend_hero;
	public SvVictoryCondition[] victory_conditions;
	public int sp_ship_num;
	public SvBattleEventDramaData[] drama;
};

/// <summary>
/// Sends a single user id to a path under "dbg/" rather than "game/", while still using the common
/// base URL, the session flag and the SIM server type.
/// </summary>
public class DbgDbgReadyRegulationPvPBattleRequest : ServerWebRequestFunctions
{
	private DbgDbgReadyRegulationPvPBattleRequest(
		int user_id
	)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.user_id = user_id;
	}

	public static DbgDbgReadyRegulationPvPBattleRequest Create(
		int user_id
	)
	{
		return new DbgDbgReadyRegulationPvPBattleRequest(
			user_id
		);
	}

	public ServerWebRequest RequestFactory_Common(
		ServerResponseDelegate			rspDelegate,
		ServerResponseDelegate			rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler		errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler		errmsgHandlerFatal,
		ServerWebRequestFunctions	funcs,
		string	stBaseURL
	)
	{
		// The only path in this file outside the "game/" prefix.
		string	stURL = stBaseURL + "dbg/DbgReadyRegulationPvPBattle.do";

		WWWForm	form = new WWWForm();
		// The int goes out as decimal text, for example 42 posts "42".
		form.AddField( "user_id", user_id.ToString() );

		ServerWebRequest	webRequest = new ServerWebRequest(
			stURL,
			form,
			rspDelegate,
			rspErrDelegate,
			errmsgHandler,
			errmsgHandlerFatal,
			"DbgDbgReadyRegulationPvPBattle",
			funcs
		);

		// Set the same way as for the "game/" calls, so this call is also sent with sessionExist
		// true.
		webRequest.sessionExist = true;

		webRequest.ServerType = SERVER_TYPE.SIM;
		return webRequest;
	}

	public ServerWebRequest RequestFactory(
		ServerResponseDelegate			rspDelegate,
		ServerResponseDelegate			rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler		errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler		errmsgHandlerFatal,
		ServerWebRequestFunctions	funcs
	)
	{
		return RequestFactory_Common(
			rspDelegate,
			rspErrDelegate,
			errmsgHandler,
			errmsgHandlerFatal,
			funcs,
			NetworkContext.commonURL
		);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new DbgDbgReadyRegulationPvPBattleResponse();
	}

	public int			user_id;
};
public class DbgDbgReadyRegulationPvPBattleResponse : ServerWebResponse
{
	/// <summary>
	/// Pre-allocates opponent_data, points and leader as single objects, so those fields are
	/// non-null before parsing, unlike GameReadyRegulationPvPBattleResponse, whose opponent_data is
	/// an array that starts null.
	/// </summary>
	public DbgDbgReadyRegulationPvPBattleResponse()
	{
		opponent_data = new SvPvPBattleData();
		points = new SvPvPPointData();
		leader = new SvPvPLeaderData();
		next_ready_req_gold = 0;

		__type = "DbgDbgReadyRegulationPvPBattle";
	}

	public override IEnumerator	ParseResponse( Dictionary<string, object> dictionary )
	{
		IEnumerator e;

		// Uses the parse helper named for this debug response; a throw from it is stored with
		// SetException and ends the loop.
		e = ServerResponseParseHelper.ParseClass_DbgDbgReadyRegulationPvPBattleResponse( dictionary, this );
		while(true)
		{
			bool loopBreak = false;

			try
			{
				if (!e.MoveNext()) { break ; }
			}
			catch (System.Exception ex)
			{
				SetException( ex );

				loopBreak = true;
			}

			if (loopBreak) { break; }

			yield return e;
		}
	}
	public SvPvPBattleData opponent_data;
	public SvPvPPointData points;
	public SvPvPLeaderData leader;
	public int next_ready_req_gold;
};

/// <summary>
/// Reports a finished regulation PvP battle; Create has no default arguments, so all eight values
/// have to be supplied, and each is posted under its own field name.
/// </summary>
public class GameEndRegulationPvPBattleRequest : ServerWebRequestFunctions
{
	private GameEndRegulationPvPBattleRequest(
		long pvp_battle_id,
		int is_success,
		int point,
		int gold,
		int food,
		int battle_time,
		string replay_cmd,
		string object_param
	)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.pvp_battle_id = pvp_battle_id;
		this.is_success = is_success;
		this.point = point;
		this.gold = gold;
		this.food = food;
		this.battle_time = battle_time;
		this.replay_cmd = replay_cmd;
		this.object_param = object_param;
	}

	public static GameEndRegulationPvPBattleRequest Create(
		long pvp_battle_id,
		int is_success,
		int point,
		int gold,
		int food,
		int battle_time,
		string replay_cmd,
		string object_param
	)
	{
		// Passes the arguments through in declaration order; the constructor stores each one
		// unchanged.
		return new GameEndRegulationPvPBattleRequest(
			pvp_battle_id,
			is_success,
			point,
			gold,
			food,
			battle_time,
			replay_cmd,
			object_param
		);
	}

	public ServerWebRequest RequestFactory_Common(
		ServerResponseDelegate			rspDelegate,
		ServerResponseDelegate			rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler		errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler		errmsgHandlerFatal,
		ServerWebRequestFunctions	funcs,
		string	stBaseURL
	)
	{
		string	stURL = stBaseURL + "game/EndRegulationPvPBattle.do";

		WWWForm	form = new WWWForm();
		// Numbers are posted through ToString, so pvp_battle_id keeps its full long range as text;
		// is_success travels as an int, for example 1 posts "1".
		form.AddField( "pvp_battle_id", pvp_battle_id.ToString() );
		form.AddField( "is_success", is_success.ToString() );
		form.AddField( "point", point.ToString() );
		form.AddField( "gold", gold.ToString() );
		form.AddField( "food", food.ToString() );
		form.AddField( "battle_time", battle_time.ToString() );
		// replay_cmd and object_param are posted exactly as the caller built them; this method
		// neither alters nor checks their contents.
		form.AddField( "replay_cmd", replay_cmd );
		form.AddField( "object_param", object_param );

		// "GameEndRegulationPvPBattle" matches the __type set in
		// GameEndRegulationPvPBattleResponse.
		ServerWebRequest	webRequest = new ServerWebRequest(
			stURL,
			form,
			rspDelegate,
			rspErrDelegate,
			errmsgHandler,
			errmsgHandlerFatal,
			"GameEndRegulationPvPBattle",
			funcs
		);

		webRequest.sessionExist = true;

		webRequest.ServerType = SERVER_TYPE.SIM;
		return webRequest;
	}

	public ServerWebRequest RequestFactory(
		ServerResponseDelegate			rspDelegate,
		ServerResponseDelegate			rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler		errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler		errmsgHandlerFatal,
		ServerWebRequestFunctions	funcs
	)
	{
		return RequestFactory_Common(
			rspDelegate,
			rspErrDelegate,
			errmsgHandler,
			errmsgHandlerFatal,
			funcs,
			NetworkContext.commonURL
		);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameEndRegulationPvPBattleResponse();
	}

	public long			pvp_battle_id;
	public int			is_success;
	public int			point;
	public int			gold;
	public int			food;
	public int			battle_time;
	public string			replay_cmd;
	public string			object_param;
};
public class GameEndRegulationPvPBattleResponse : ServerWebResponse
{
	/// <summary>
	/// result is the only field and is pre-allocated, so it is non-null even before parsing.
	/// </summary>
	public GameEndRegulationPvPBattleResponse()
	{
		result = new SvPvPResultData();

		__type = "GameEndRegulationPvPBattle";
	}

	public override IEnumerator	ParseResponse( Dictionary<string, object> dictionary )
	{
		IEnumerator e;

		// Parse errors from this helper go to SetException, leaving result as whatever the helper
		// had set by then.
		e = ServerResponseParseHelper.ParseClass_GameEndRegulationPvPBattleResponse( dictionary, this );
		while(true)
		{
			bool loopBreak = false;

			try
			{
				if (!e.MoveNext()) { break ; }
			}
			catch (System.Exception ex)
			{
				SetException( ex );

				loopBreak = true;
			}

			if (loopBreak) { break; }

			yield return e;
		}
	}
	public SvPvPResultData result;
};

/// <summary>
/// Requests the menu for one regulation battle type, posted as its integer text.
/// </summary>
public class GameGetRegulationBattleMenuRequest : ServerWebRequestFunctions
{
	private GameGetRegulationBattleMenuRequest(
		int regulation_battle_type
	)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.regulation_battle_type = regulation_battle_type;
	}

	public static GameGetRegulationBattleMenuRequest Create(
		int regulation_battle_type
	)
	{
		return new GameGetRegulationBattleMenuRequest(
			regulation_battle_type
		);
	}

	public ServerWebRequest RequestFactory_Common(
		ServerResponseDelegate			rspDelegate,
		ServerResponseDelegate			rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler		errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler		errmsgHandlerFatal,
		ServerWebRequestFunctions	funcs,
		string	stBaseURL
	)
	{
		string	stURL = stBaseURL + "game/GetRegulationBattleMenu.do";

		WWWForm	form = new WWWForm();
		// The only form field; regulation_battle_type 2 would post "2".
		form.AddField( "regulation_battle_type", regulation_battle_type.ToString() );

		ServerWebRequest	webRequest = new ServerWebRequest(
			stURL,
			form,
			rspDelegate,
			rspErrDelegate,
			errmsgHandler,
			errmsgHandlerFatal,
			"GameGetRegulationBattleMenu",
			funcs
		);

		webRequest.sessionExist = true;

		webRequest.ServerType = SERVER_TYPE.SIM;
		return webRequest;
	}

	public ServerWebRequest RequestFactory(
		ServerResponseDelegate			rspDelegate,
		ServerResponseDelegate			rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler		errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler		errmsgHandlerFatal,
		ServerWebRequestFunctions	funcs
	)
	{
		return RequestFactory_Common(
			rspDelegate,
			rspErrDelegate,
			errmsgHandler,
			errmsgHandlerFatal,
			funcs,
			NetworkContext.commonURL
		);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameGetRegulationBattleMenuResponse();
	}

	public int			regulation_battle_type;
};
public class GameGetRegulationBattleMenuResponse : ServerWebResponse
{
	/// <summary>
	/// ranking, entried and regulation_id all start at 0, so after a read a 0 may be either this
	/// default or a value set by parsing.
	/// </summary>
	public GameGetRegulationBattleMenuResponse()
	{
		ranking = 0;
		entried = 0;
		regulation_id = 0;

		__type = "GameGetRegulationBattleMenu";
	}

	public override IEnumerator	ParseResponse( Dictionary<string, object> dictionary )
	{
		IEnumerator e;

		// Same capture-and-stop handling of parse exceptions as the other responses.
		e = ServerResponseParseHelper.ParseClass_GameGetRegulationBattleMenuResponse( dictionary, this );
		while(true)
		{
			bool loopBreak = false;

			try
			{
				if (!e.MoveNext()) { break ; }
			}
			catch (System.Exception ex)
			{
				SetException( ex );

				loopBreak = true;
			}

			if (loopBreak) { break; }

			yield return e;
		}
	}
	public int ranking;
	public int entried;
	public int regulation_id;
};

/// <summary>
/// Takes no arguments: the constructor only registers the two delegates, and Create passes nothing
/// through.
/// </summary>
public class GameGetRegulationGALogRequest : ServerWebRequestFunctions
{
	private GameGetRegulationGALogRequest(
	)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
	}

	public static GameGetRegulationGALogRequest Create(
	)
	{
		return new GameGetRegulationGALogRequest(
		);
	}

	public ServerWebRequest RequestFactory_Common(
		ServerResponseDelegate			rspDelegate,
		ServerResponseDelegate			rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler		errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler		errmsgHandlerFatal,
		ServerWebRequestFunctions	funcs,
		string	stBaseURL
	)
	{
		string	stURL = stBaseURL + "game/GetRegulationGALog.do";

		// The form stays empty; the endpoint path alone tells the server which call this is.
		WWWForm	form = new WWWForm();

		ServerWebRequest	webRequest = new ServerWebRequest(
			stURL,
			form,
			rspDelegate,
			rspErrDelegate,
			errmsgHandler,
			errmsgHandlerFatal,
			"GameGetRegulationGALog",
			funcs
		);

		webRequest.sessionExist = true;

		webRequest.ServerType = SERVER_TYPE.SIM;
		return webRequest;
	}

	public ServerWebRequest RequestFactory(
		ServerResponseDelegate			rspDelegate,
		ServerResponseDelegate			rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler		errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler		errmsgHandlerFatal,
		ServerWebRequestFunctions	funcs
	)
	{
		return RequestFactory_Common(
			rspDelegate,
			rspErrDelegate,
			errmsgHandler,
			errmsgHandlerFatal,
			funcs,
			NetworkContext.commonURL
		);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameGetRegulationGALogResponse();
	}

};
public class GameGetRegulationGALogResponse : ServerWebResponse
{
	/// <summary>
	/// logs_attack and logs_defence both start null, so callers need a null check on each before
	/// iterating.
	/// </summary>
	public GameGetRegulationGALogResponse()
	{
		logs_attack = null;
		logs_defence = null;

		__type = "GameGetRegulationGALog";
	}

	public override IEnumerator	ParseResponse( Dictionary<string, object> dictionary )
	{
		IEnumerator e;

		// Runs the GA log parse helper; an exception stops iteration after SetException.
		e = ServerResponseParseHelper.ParseClass_GameGetRegulationGALogResponse( dictionary, this );
		while(true)
		{
			bool loopBreak = false;

			try
			{
				if (!e.MoveNext()) { break ; }
			}
			catch (System.Exception ex)
			{
				SetException( ex );

				loopBreak = true;
			}

			if (loopBreak) { break; }

			yield return e;
		}
	}
	public SvGABattleAttackLog[] logs_attack;
	public SvGABattleDefenceLog[] logs_defence;
};

/// <summary>
/// PvP counterpart of the GA log request: same empty form and setup, a different path, and a
/// response typed with PvP log entries.
/// </summary>
public class GameGetRegulationPvPLogRequest : ServerWebRequestFunctions
{
	private GameGetRegulationPvPLogRequest(
	)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
	}

	public static GameGetRegulationPvPLogRequest Create(
	)
	{
		return new GameGetRegulationPvPLogRequest(
		);
	}

	public ServerWebRequest RequestFactory_Common(
		ServerResponseDelegate			rspDelegate,
		ServerResponseDelegate			rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler		errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler		errmsgHandlerFatal,
		ServerWebRequestFunctions	funcs,
		string	stBaseURL
	)
	{
		string	stURL = stBaseURL + "game/GetRegulationPvPLog.do";

		// No fields are added, as with the GA log request.
		WWWForm	form = new WWWForm();

		ServerWebRequest	webRequest = new ServerWebRequest(
			stURL,
			form,
			rspDelegate,
			rspErrDelegate,
			errmsgHandler,
			errmsgHandlerFatal,
			"GameGetRegulationPvPLog",
			funcs
		);

		webRequest.sessionExist = true;

		webRequest.ServerType = SERVER_TYPE.SIM;
		return webRequest;
	}

	public ServerWebRequest RequestFactory(
		ServerResponseDelegate			rspDelegate,
		ServerResponseDelegate			rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler		errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler		errmsgHandlerFatal,
		ServerWebRequestFunctions	funcs
	)
	{
		return RequestFactory_Common(
			rspDelegate,
			rspErrDelegate,
			errmsgHandler,
			errmsgHandlerFatal,
			funcs,
			NetworkContext.commonURL
		);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameGetRegulationPvPLogResponse();
	}

};
public class GameGetRegulationPvPLogResponse : ServerWebResponse
{
	/// <summary>
	/// Both log arrays start null here too, typed as PvP attack and defence log entries.
	/// </summary>
	public GameGetRegulationPvPLogResponse()
	{
		logs_attack = null;
		logs_defence = null;

		__type = "GameGetRegulationPvPLog";
	}

	public override IEnumerator	ParseResponse( Dictionary<string, object> dictionary )
	{
		IEnumerator e;

		// Runs the PvP log parse helper under the same exception capture as the other responses.
		e = ServerResponseParseHelper.ParseClass_GameGetRegulationPvPLogResponse( dictionary, this );
		while(true)
		{
			bool loopBreak = false;

			try
			{
				if (!e.MoveNext()) { break ; }
			}
			catch (System.Exception ex)
			{
				SetException( ex );

				loopBreak = true;
			}

			if (loopBreak) { break; }

			yield return e;
		}
	}
	public SvPvPBattleAttackLog[] logs_attack;
	public SvPvPBattleDefenceLog[] logs_defence;
};

/// <summary>
/// Posts a list of defence log ids under the "game/OpenRegulationGALog.do" path.
/// </summary>
public class GameOpenRegulationGALogRequest : ServerWebRequestFunctions
{
	private GameOpenRegulationGALogRequest(
		long[] defence_log_ids
	)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.defence_log_ids = defence_log_ids;
	}

	public static GameOpenRegulationGALogRequest Create(
		long[] defence_log_ids
	)
	{
		return new GameOpenRegulationGALogRequest(
			defence_log_ids
		);
	}

	public ServerWebRequest RequestFactory_Common(
		ServerResponseDelegate			rspDelegate,
		ServerResponseDelegate			rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler		errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler		errmsgHandlerFatal,
		ServerWebRequestFunctions	funcs,
		string	stBaseURL
	)
	{
		string	stURL = stBaseURL + "game/OpenRegulationGALog.do";

		WWWForm	form = new WWWForm();
		// Each id becomes a repeated defence_log_ids field, so {10, 11} posts two fields; a null
		// or empty array sends a form with no fields at all.
		if (defence_log_ids != null && defence_log_ids.Length > 0) {
			foreach (long value in defence_log_ids) {
				form.AddField("defence_log_ids", value.ToString());
			}
		}

		ServerWebRequest	webRequest = new ServerWebRequest(
			stURL,
			form,
			rspDelegate,
			rspErrDelegate,
			errmsgHandler,
			errmsgHandlerFatal,
			"GameOpenRegulationGALog",
			funcs
		);

		webRequest.sessionExist = true;

		webRequest.ServerType = SERVER_TYPE.SIM;
		return webRequest;
	}

	public ServerWebRequest RequestFactory(
		ServerResponseDelegate			rspDelegate,
		ServerResponseDelegate			rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler		errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler		errmsgHandlerFatal,
		ServerWebRequestFunctions	funcs
	)
	{
		return RequestFactory_Common(
			rspDelegate,
			rspErrDelegate,
			errmsgHandler,
			errmsgHandlerFatal,
			funcs,
			NetworkContext.commonURL
		);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameOpenRegulationGALogResponse();
	}

	public long[]			defence_log_ids;
};
public class GameOpenRegulationGALogResponse : ServerWebResponse
{
	/// <summary>
	/// Declares no fields of its own; the constructor sets only __type.
	/// </summary>
	public GameOpenRegulationGALogResponse()
	{

		__type = "GameOpenRegulationGALog";
	}

	public override IEnumerator	ParseResponse( Dictionary<string, object> dictionary )
	{
		IEnumerator e;

		// Still runs the helper for this call, so a parse failure reaches SetException even though
		// there are no fields to fill here.
		e = ServerResponseParseHelper.ParseClass_GameOpenRegulationGALogResponse( dictionary, this );
		while(true)
		{
			bool loopBreak = false;

			try
			{
				if (!e.MoveNext()) { break ; }
			}
			catch (System.Exception ex)
			{
				SetException( ex );

				loopBreak = true;
			}

			if (loopBreak) { break; }

			yield return e;
		}
	}
};

/// <summary>
/// Same shape as the GA open-log request, posting defence log ids to the PvP open-log path instead.
/// </summary>
public class GameOpenRegulationPvPLogRequest : ServerWebRequestFunctions
{
	private GameOpenRegulationPvPLogRequest(
		long[] defence_log_ids
	)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.defence_log_ids = defence_log_ids;
	}

	public static GameOpenRegulationPvPLogRequest Create(
		long[] defence_log_ids
	)
	{
		return new GameOpenRegulationPvPLogRequest(
			defence_log_ids
		);
	}

	public ServerWebRequest RequestFactory_Common(
		ServerResponseDelegate			rspDelegate,
		ServerResponseDelegate			rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler		errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler		errmsgHandlerFatal,
		ServerWebRequestFunctions	funcs,
		string	stBaseURL
	)
	{
		string	stURL = stBaseURL + "game/OpenRegulationPvPLog.do";

		WWWForm	form = new WWWForm();
		// One defence_log_ids field per element; null or empty adds none.
		if (defence_log_ids != null && defence_log_ids.Length > 0) {
			foreach (long value in defence_log_ids) {
				form.AddField("defence_log_ids", value.ToString());
			}
		}

		ServerWebRequest	webRequest = new ServerWebRequest(
			stURL,
			form,
			rspDelegate,
			rspErrDelegate,
			errmsgHandler,
			errmsgHandlerFatal,
			"GameOpenRegulationPvPLog",
			funcs
		);

		webRequest.sessionExist = true;

		webRequest.ServerType = SERVER_TYPE.SIM;
		return webRequest;
	}

	public ServerWebRequest RequestFactory(
		ServerResponseDelegate			rspDelegate,
		ServerResponseDelegate			rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler		errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler		errmsgHandlerFatal,
		ServerWebRequestFunctions	funcs
	)
	{
		return RequestFactory_Common(
			rspDelegate,
			rspErrDelegate,
			errmsgHandler,
			errmsgHandlerFatal,
			funcs,
			NetworkContext.commonURL
		);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameOpenRegulationPvPLogResponse();
	}

	public long[]			defence_log_ids;
};
public class GameOpenRegulationPvPLogResponse : ServerWebResponse
{
	/// <summary>
	/// Like the GA open-log response, only __type is set and no data fields are declared.
	/// </summary>
	public GameOpenRegulationPvPLogResponse()
	{

		__type = "GameOpenRegulationPvPLog";
	}

	public override IEnumerator	ParseResponse( Dictionary<string, object> dictionary )
	{
		IEnumerator e;

		// Exceptions from the PvP open-log helper are stored with SetException and end the loop.
		e = ServerResponseParseHelper.ParseClass_GameOpenRegulationPvPLogResponse( dictionary, this );
		while(true)
		{
			bool loopBreak = false;

			try
			{
				if (!e.MoveNext()) { break ; }
			}
			catch (System.Exception ex)
			{
				SetException( ex );

				loopBreak = true;
			}

			if (loopBreak) { break; }

			yield return e;
		}
	}
};

/// <summary>
/// Prepares a regulation PvP battle; revenge_log_id, ready_count and ready_set are all required by
/// Create and are posted as numeric text.
/// </summary>
public class GameReadyRegulationPvPBattleRequest : ServerWebRequestFunctions
{
	private GameReadyRegulationPvPBattleRequest(
		long revenge_log_id,
		int ready_count,
		int ready_set
	)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.revenge_log_id = revenge_log_id;
		this.ready_count = ready_count;
		this.ready_set = ready_set;
	}

	public static GameReadyRegulationPvPBattleRequest Create(
		long revenge_log_id,
		int ready_count,
		int ready_set
	)
	{
		return new GameReadyRegulationPvPBattleRequest(
			revenge_log_id,
			ready_count,
			ready_set
		);
	}

	public ServerWebRequest RequestFactory_Common(
		ServerResponseDelegate			rspDelegate,
		ServerResponseDelegate			rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler		errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler		errmsgHandlerFatal,
		ServerWebRequestFunctions	funcs,
		string	stBaseURL
	)
	{
		string	stURL = stBaseURL + "game/ReadyRegulationPvPBattle.do";

		WWWForm	form = new WWWForm();
		// A long like pvp_battle_id, so it is posted as full-range text; a revenge_log_id of 0
		// posts "0".
		form.AddField( "revenge_log_id", revenge_log_id.ToString() );
		form.AddField( "ready_count", ready_count.ToString() );
		form.AddField( "ready_set", ready_set.ToString() );

		ServerWebRequest	webRequest = new ServerWebRequest(
			stURL,
			form,
			rspDelegate,
			rspErrDelegate,
			errmsgHandler,
			errmsgHandlerFatal,
			"GameReadyRegulationPvPBattle",
			funcs
		);

		// Flagged the same way as the other calls before it is returned.
		webRequest.sessionExist = true;

		webRequest.ServerType = SERVER_TYPE.SIM;
		return webRequest;
	}

	public ServerWebRequest RequestFactory(
		ServerResponseDelegate			rspDelegate,
		ServerResponseDelegate			rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler		errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler		errmsgHandlerFatal,
		ServerWebRequestFunctions	funcs
	)
	{
		return RequestFactory_Common(
			rspDelegate,
			rspErrDelegate,
			errmsgHandler,
			errmsgHandlerFatal,
			funcs,
			NetworkContext.commonURL
		);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameReadyRegulationPvPBattleResponse();
	}

	public long			revenge_log_id;
	public int			ready_count;
	public int			ready_set;
};
public class GameReadyRegulationPvPBattleResponse : ServerWebResponse
{
	/// <summary>
	/// opponent_data is an array here and starts null, unlike the single pre-allocated object in
	/// the debug response; next_ready_req_gold starts at 0.
	/// </summary>
	public GameReadyRegulationPvPBattleResponse()
	{
		opponent_data = null;
		next_ready_req_gold = 0;

		__type = "GameReadyRegulationPvPBattle";
	}

	public override IEnumerator	ParseResponse( Dictionary<string, object> dictionary )
	{
		IEnumerator e;

		// Runs the ready-battle parse helper; a throw is recorded with SetException and iteration
		// stops.
		e = ServerResponseParseHelper.ParseClass_GameReadyRegulationPvPBattleResponse( dictionary, this );
		while(true)
		{
			bool loopBreak = false;

			try
			{
				if (!e.MoveNext()) { break ; }
			}
			catch (System.Exception ex)
			{
				SetException( ex );

				loopBreak = true;
			}

			if (loopBreak) { break; }

			yield return e;
		}
	}
	/// <summary>
	/// Null until parsing fills it, so check it before reading any opponent.
	/// </summary>
	public SvPvPBattleData[] opponent_data;
	public int next_ready_req_gold;
};
