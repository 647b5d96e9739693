/*
 * Sends the outcome of an expedition battle and receives a quest result. The request carries the
 * battle id, a success flag and a point value, plus six text fields with facility HP and hero data
 * for both sides. Create and the private constructor copy the nine arguments into public fields.
 * RequestFactory_Common writes those fields into the form in the same order, and the response's
 * parse helper fills result.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

public class GameEndExpeditionBattleRequest : ServerWebRequestFunctions
{
    // Request Arguments
	public long quest_battle_id;
	public int is_success;
	public int point;
	public string my_ship_basic_facility_hp;
	public string my_ship_add_facility_hp;
	public string my_hero_data;
	public string enemy_ship_basic_facility_hp;
	public string enemy_ship_add_facility_hp;
	public string enemy_hero_data;

	private GameEndExpeditionBattleRequest(long quest_battle_id, int is_success, int point, string my_ship_basic_facility_hp, string my_ship_add_facility_hp, string my_hero_data, string enemy_ship_basic_facility_hp, string enemy_ship_add_facility_hp, string enemy_hero_data)
	{
		// Storing the factories in the inherited delegates lets base-typed code build both the
		// request and the matching reply without knowing this class.
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;

		// Request Arguments
		this.quest_battle_id = quest_battle_id;
		this.is_success = is_success;
		this.point = point;
		this.my_ship_basic_facility_hp = my_ship_basic_facility_hp;
		this.my_ship_add_facility_hp = my_ship_add_facility_hp;
		this.my_hero_data = my_hero_data;
		this.enemy_ship_basic_facility_hp = enemy_ship_basic_facility_hp;
		this.enemy_ship_add_facility_hp = enemy_ship_add_facility_hp;
		this.enemy_hero_data = enemy_hero_data;
	}


    public static GameEndExpeditionBattleRequest Create(long quest_battle_id, int is_success, int point, string my_ship_basic_facility_hp, string my_ship_add_facility_hp, string my_hero_data, string enemy_ship_basic_facility_hp, string enemy_ship_add_facility_hp, string enemy_hero_data)
	{
		return new GameEndExpeditionBattleRequest(quest_battle_id, is_success, point, my_ship_basic_facility_hp, my_ship_add_facility_hp, my_hero_data, enemy_ship_basic_facility_hp, enemy_ship_add_facility_hp, enemy_hero_data);
	}


	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate,
	                                              ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
	                                              ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
	                                              ServerWebRequestFunctions funcs,
	                                              string stBaseURL)
	{
		// URL
		string url = stBaseURL + "game/EndExpeditionBattle.do";
		// POST Parameters
	    WWWForm form = new WWWForm();
		// Numbers are sent as decimal text; for example, a quest_battle_id of 1200 becomes "1200".
		// The public fields are read here and not at Create, so any change made to them after
		// Create and before this call is what gets sent.
		form.AddField("quest_battle_id", quest_battle_id.ToString());
		form.AddField("is_success", is_success.ToString());
		form.AddField("point", point.ToString());
		// The six string fields go into the form unchanged, so any formatting they need is left to
		// the caller.
		form.AddField("my_ship_basic_facility_hp", my_ship_basic_facility_hp);
		form.AddField("my_ship_add_facility_hp", my_ship_add_facility_hp);
		form.AddField("my_hero_data", my_hero_data);
		form.AddField("enemy_ship_basic_facility_hp", enemy_ship_basic_facility_hp);
		form.AddField("enemy_ship_add_facility_hp", enemy_ship_add_facility_hp);
		form.AddField("enemy_hero_data", enemy_hero_data);
    
		// The name passed here is the same text as the response's __type.
		ServerWebRequest webreq = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameEndExpeditionBattle", funcs);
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
		// commonURL is read when the factory runs, not when Create runs.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

    // Create an instance
	public static ServerWebResponse ResponseFactory()
	{
		// Each call returns a new response, so parsed data never carries over from one request to
		// the next.
		return new GameEndExpeditionBattleResponse();
	}

}
public class GameEndExpeditionBattleResponse : ServerWebResponse
{
	public SvQuestResultData result;

	public GameEndExpeditionBattleResponse()
	{
		// Before parsing, result is an empty SvQuestResultData and not null.
		result = new SvQuestResultData();
		
		__type = "GameEndExpeditionBattle";
	}

    public override IEnumerator ParseResponse(Dictionary<string, System.Object> dictionary)
    {
        IEnumerator e = ServerResponseParseHelper.ParseClass_GameEndExpeditionBattleResponse(dictionary, this);
        while (true) {
            try {
                // The try covers only MoveNext, because C# does not allow yield return inside a
                // try block with a catch. An exception from the helper is passed to SetException
                // and ends iteration instead of propagating.
                if (!e.MoveNext())
                    break;
            } catch (System.Exception ex) {
                SetException(ex);
                break;
            }
            // Each step yields the helper enumerator object itself, not its Current value.
            yield return e;
        }
    }

};
