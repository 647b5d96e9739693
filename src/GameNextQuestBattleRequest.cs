/*
 * Builds the POST that reports one quest battle round and receives the next battle setup. The
 * report covers the success flag, points, ship and hero data, item counts, time, damage and power.
 * Create forwards all fourteen values to the private constructor, which stores them and registers
 * the factories. RequestFactory passes NetworkContext.commonURL to RequestFactory_Common, which
 * writes every value into the form under its own name. The reply is parsed into a
 * GameNextQuestBattleResponse.
 */
using System;
using UnityEngine;

public class GameNextQuestBattleRequest : ServerWebRequestFunctions {
	public Int64 quest_battle_id;
	public int round;
	/// <summary>
	/// is_success is an int rather than a bool, so whatever int is stored goes out as decimal text.
	/// </summary>
	public int is_success;
	public int point;
	/// <summary>
	/// ship_id through hero_level are strings. Any list or encoding inside them is built by the
	/// caller and sent unchanged.
	/// </summary>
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

	private GameNextQuestBattleRequest(
		  Int64 quest_battle_id
		, int round
		, int is_success
		, int point
		, string ship_id
		, string ship_level
		, string hero_id
		, string hero_level
		, int item_num
		, int sp_item_num
		, int battle_time
		, string object_param
		, string damage
		, string fighting_power
	) {
		this.ReqFactoryDelegate = this.RequestFactory;
		this.RespFactoryDelegate = ResponseFactory;

		this.quest_battle_id = quest_battle_id;
		this.round = round;
		this.is_success = is_success;
		this.point = point;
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
	}

	/// <summary>
	/// The fourteen parameters mix ints and strings in a fixed order that the constructor and the
	/// form both follow. A reordered argument of the same type compiles but sends the wrong field.
	/// </summary>
	public static GameNextQuestBattleRequest Create(
		  Int64 quest_battle_id
		, int round
		, int is_success
		, int point
		, string ship_id
		, string ship_level
		, string hero_id
		, string hero_level
		, int item_num
		, int sp_item_num
		, int battle_time
		, string object_param
		, string damage
		, string fighting_power
	) {
		return new GameNextQuestBattleRequest(
			  quest_battle_id
			, round
			, is_success
			, point
			, ship_id
			, ship_level
			, hero_id
			, hero_level
			, item_num
			, sp_item_num
			, battle_time
			, object_param
			, damage
			, fighting_power
		);
	}

	public ServerWebRequest RequestFactory_Common(
		  ServerResponseDelegate rspDelegate
		, ServerResponseDelegate rspErrDelegate
		, ServerWebAccessManager.ErrorMessageHandler errmsgHandler
		, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal
		, ServerWebRequestFunctions funcs
		, string stBaseURL
	) {
		string url = stBaseURL + "game/NextQuestBattle.do";

		WWWForm form = new WWWForm();
		// quest_battle_id is Int64, so its full value is written; for example, 5000000000 becomes
		// "5000000000".
		form.AddField("quest_battle_id", this.quest_battle_id.ToString());
		form.AddField("round", this.round.ToString());
		form.AddField("is_success", this.is_success.ToString());
		form.AddField("point", this.point.ToString());
		form.AddField("ship_id", this.ship_id);
		form.AddField("ship_level", this.ship_level);
		form.AddField("hero_id", this.hero_id);
		form.AddField("hero_level", this.hero_level);
		form.AddField("item_num", this.item_num.ToString());
		form.AddField("sp_item_num", this.sp_item_num.ToString());
		form.AddField("battle_time", this.battle_time.ToString());
		// object_param, damage and fighting_power are likewise caller-built strings added as they
		// are.
		form.AddField("object_param", this.object_param);
		form.AddField("damage", this.damage);
		form.AddField("fighting_power", this.fighting_power);

		ServerWebRequest req = new ServerWebRequest(
			url,
			form,
			rspDelegate,
			rspErrDelegate,
			errmsgHandler,
			errmsgHandlerFatal,
			"GameNextQuestBattle",
			funcs
		);
		req.sessionExist = true;
		req.ServerType = SERVER_TYPE.SIM;
		return req;
	}

	public ServerWebRequest RequestFactory(
		  ServerResponseDelegate rspDelegate
		, ServerResponseDelegate rspErrDelegate
		, ServerWebAccessManager.ErrorMessageHandler errmsgHandler
		, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal
		, ServerWebRequestFunctions funcs
	) {
		return this.RequestFactory_Common(
			rspDelegate,
			rspErrDelegate,
			errmsgHandler,
			errmsgHandlerFatal,
			funcs,
			NetworkContext.commonURL
		);
	}

	public static ServerWebResponse ResponseFactory() {
		return (new GameNextQuestBattleResponse());
	}
}
