/*
 * Builds the request that reports a finished tower quest battle to game/EndTowerQuestBattle.do.
 * Create passes twenty values through the private constructor into public fields. When
 * RequestFactory runs with NetworkContext.commonURL as base, RequestFactory_Common copies each
 * field into a WWWForm entry of the same name, in declaration order. The class checks nothing:
 * string fields go out as given, and numbers are only turned into text.
 */
using System.Globalization;
using UnityEngine;

public class GameEndTowerQuestBattleRequest : ServerWebRequestFunctions
{
	public long quest_battle_id;

	public int is_success;

	public int point;

	public int gold;

	public int food;

	/// <summary>
	/// This and the other string fields are written to the form verbatim, so any packing of several
	/// values into one string is the caller's job.
	/// </summary>
	public string user_ship_id;

	public string atk_pos_x;

	public string atk_pos_y;

	public string ship_id;

	public string ship_level;

	public string hero_id;

	public string hero_level;

	public int item_num;

	public int sp_item_num;

	public int battle_time;

	public string object_param;

	public string damage;

	public string fighting_power;

	public int score_damage;

	public float score_time;

	/// <summary>
	/// The request delegate is bound to this instance and reads the twenty fields only when
	/// invoked, so fields changed after Create still reach the form. The response delegate is
	/// static.
	/// </summary>
	private GameEndTowerQuestBattleRequest(long quest_battle_id, int is_success, int point, int gold, int food, string user_ship_id, string atk_pos_x, string atk_pos_y, string ship_id, string ship_level, string hero_id, string hero_level, int item_num, int sp_item_num, int battle_time, string object_param, string damage, string fighting_power, int score_damage, float score_time)
	{
		this.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		this.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(GameEndTowerQuestBattleRequest.ResponseFactory);
		this.quest_battle_id = quest_battle_id;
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
		this.score_damage = score_damage;
		this.score_time = score_time;
	}

	public static GameEndTowerQuestBattleRequest Create(long quest_battle_id, int is_success, int point, int gold, int food, string user_ship_id, string atk_pos_x, string atk_pos_y, string ship_id, string ship_level, string hero_id, string hero_level, int item_num, int sp_item_num, int battle_time, string object_param, string damage, string fighting_power, int score_damage, float score_time)
	{
		return new GameEndTowerQuestBattleRequest(quest_battle_id, is_success, point, gold, food, user_ship_id, atk_pos_x, atk_pos_y, ship_id, ship_level, hero_id, hero_level, item_num, sp_item_num, battle_time, object_param, damage, fighting_power, score_damage, score_time);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// No separator is added, so a base of "B/" yields "B/game/EndTowerQuestBattle.do", and an
		// empty commonURL leaves only the relative path.
		string url = stBaseURL + "game/EndTowerQuestBattle.do";
		WWWForm wwwform = new WWWForm();
		// WWWForm.AddField has overloads for string and int but none for long, so the long id is
		// turned into text first; 9000000000 becomes "9000000000".
		wwwform.AddField("quest_battle_id", this.quest_battle_id.ToString());
		// The int fields use WWWForm's int overload, which writes the value as decimal text, so
		// 250 is sent as "250".
		wwwform.AddField("is_success", this.is_success);
		wwwform.AddField("point", this.point);
		wwwform.AddField("gold", this.gold);
		wwwform.AddField("food", this.food);
		wwwform.AddField("user_ship_id", this.user_ship_id);
		wwwform.AddField("atk_pos_x", this.atk_pos_x);
		wwwform.AddField("atk_pos_y", this.atk_pos_y);
		wwwform.AddField("ship_id", this.ship_id);
		wwwform.AddField("ship_level", this.ship_level);
		wwwform.AddField("hero_id", this.hero_id);
		wwwform.AddField("hero_level", this.hero_level);
		wwwform.AddField("item_num", this.item_num);
		wwwform.AddField("sp_item_num", this.sp_item_num);
		wwwform.AddField("battle_time", this.battle_time);
		wwwform.AddField("object_param", this.object_param);
		wwwform.AddField("damage", this.damage);
		wwwform.AddField("fighting_power", this.fighting_power);
		wwwform.AddField("score_damage", this.score_damage);
		// score_time is a float sent by ToString with the invariant culture, so 1.5 stays "1.5"
		// on every locale.
		wwwform.AddField("score_time", this.score_time.ToString(CultureInfo.InvariantCulture));
		// The name passed here is the same text that GameEndTowerQuestBattleResponse sets as
		// __type.
		return new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameEndTowerQuestBattle", funcs)
		{
			sessionExist = true,
			ServerType = SERVER_TYPE.SIM
		};
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// Binds RequestFactory_Common to NetworkContext.commonURL.
		return this.RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameEndTowerQuestBattleResponse();
	}
}
