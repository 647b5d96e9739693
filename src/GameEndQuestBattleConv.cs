/*
 * Reports the end of a quest battle and reads back the result, level-up data, an opened quest id,
 * a discovered enemy and an int flag. The request mixes int and long values with preformatted
 * text: ship, hero, position, object, damage and fighting-power data. Create copies all eighteen
 * arguments into public fields. RequestFactory_Common then writes them into the form in
 * declaration order. The response starts with default values that the shared parse helper
 * overwrites as ParseResponse steps through it.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

public class GameEndQuestBattleRequest : ServerWebRequestFunctions
{
	// Request Arguments
	public long quest_battle_id;
	public int is_success;
	public int point;
	public int gold;
	public int food;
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

	private GameEndQuestBattleRequest(long quest_battle_id, int is_success, int point, int gold, int food, string user_ship_id, string atk_pos_x, string atk_pos_y, string ship_id, string ship_level, string hero_id, string hero_level, int item_num, int sp_item_num, int battle_time, string object_param, string damage, string fighting_power)
	{
		// The factories go into the inherited delegates so that base-typed code can build this
		// request and its reply.
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;

		// Request Arguments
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
	}


	public static GameEndQuestBattleRequest Create(long quest_battle_id, int is_success, int point, int gold, int food, string user_ship_id, string atk_pos_x, string atk_pos_y, string ship_id, string ship_level, string hero_id, string hero_level, int item_num, int sp_item_num, int battle_time, string object_param, string damage, string fighting_power)
	{
		return new GameEndQuestBattleRequest(quest_battle_id, is_success, point, gold, food, user_ship_id, atk_pos_x, atk_pos_y, ship_id, ship_level, hero_id, hero_level, item_num, sp_item_num, battle_time, object_param, damage, fighting_power);
	}


	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate,
	                                              ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
	                                              ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
	                                              ServerWebRequestFunctions funcs,
	                                              string stBaseURL)
	{
		// URL
		string url = stBaseURL + "game/EndQuestBattle.do";
		// POST Parameters
	    WWWForm form = new WWWForm();
		// Each numeric field is sent as its decimal text at the moment this method runs; for
		// example, gold of 350 becomes "350" and quest_battle_id of 7 becomes "7".
		form.AddField("quest_battle_id", quest_battle_id.ToString());
		form.AddField("is_success", is_success.ToString());
		form.AddField("point", point.ToString());
		form.AddField("gold", gold.ToString());
		form.AddField("food", food.ToString());
		// The string fields, such as the atk_pos_x and atk_pos_y pair, are added unchanged, so the
		// caller decides their format.
		form.AddField("user_ship_id", user_ship_id);
		form.AddField("atk_pos_x", atk_pos_x);
		form.AddField("atk_pos_y", atk_pos_y);
		form.AddField("ship_id", ship_id);
		form.AddField("ship_level", ship_level);
		form.AddField("hero_id", hero_id);
		form.AddField("hero_level", hero_level);
		// item_num, sp_item_num and battle_time are ints, converted to text in the same way as
		// gold and food.
		form.AddField("item_num", item_num.ToString());
		form.AddField("sp_item_num", sp_item_num.ToString());
		form.AddField("battle_time", battle_time.ToString());
		form.AddField("object_param", object_param);
		form.AddField("damage", damage);
		form.AddField("fighting_power", fighting_power);
    
		// The request name matches the __type set in GameEndQuestBattleResponse.
		ServerWebRequest webreq = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameEndQuestBattle", funcs);
		webreq.sessionExist = true;
		webreq.ServerType = SERVER_TYPE.SIM;
		return webreq;
	}

    // Create an instance
	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate,
	                                              ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
	                                              ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
	                                              ServerWebRequestFunctions funcs)
	{
		// The shared base URL is read on every call and joined by plain concatenation.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

    // Create an instance
	public static ServerWebResponse ResponseFactory()
	{
		// Each call returns a new response with only the constructor defaults set.
		return new GameEndQuestBattleResponse();
	}

}
public class GameEndQuestBattleResponse : ServerWebResponse
{
	public SvQuestResultData result;
    public SvLevelupData levelup;
    public int open_quest_id;
    public SvRaidBoss discovered_enemy;
    public int is_tapjoy_btn_enable;
    
	public GameEndQuestBattleResponse()
	{
		// Any field that the parse helper does not assign keeps these values. The three objects
		// are empty but not null, and open_quest_id and is_tapjoy_btn_enable are 0.
		result = new SvQuestResultData();
		levelup = new SvLevelupData();
        open_quest_id = 0;
        discovered_enemy = new SvRaidBoss();
        is_tapjoy_btn_enable = 0;
        
		__type = "GameEndQuestBattle";
	}

    public override IEnumerator ParseResponse(Dictionary<string, System.Object> dictionary)
    {
        IEnumerator e = ServerResponseParseHelper.ParseClass_GameEndQuestBattleResponse(dictionary, this);
        while (true) {
            try {
                // MoveNext is wrapped alone because C# does not allow yield return inside a try
                // block that has a catch. A throw is stored with SetException and ends the loop.
                if (!e.MoveNext())
                    break;
            } catch (System.Exception ex) {
                SetException(ex);
                break;
            }
            // The yielded value is the helper enumerator itself.
            yield return e;
        }
    }

};
