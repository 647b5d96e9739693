/*
 * Starts a PvP battle against an opponent and receives a battle id, a friend hero and the
 * opponent's data. The request carries the opponent and revenge-log ids, ship and sortie text, a
 * friend id and a list of campaign ids. Create copies these arguments into public fields, and
 * RequestFactory_Common writes them into the form. The campaign list becomes one repeated form
 * field.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

public class GameStartPvPBattleRequest : ServerWebRequestFunctions
{
    // Request Arguments
	public long opponent_user_id;
	public long revenge_log_id;
	public string user_ship_id;
	public string sortie_index;
	public int friend_id;
	public int[] campaign_id;

	private GameStartPvPBattleRequest(long opponent_user_id, long revenge_log_id, string user_ship_id, string sortie_index, int friend_id, int[] campaign_id)
	{
		// Both factories go into the inherited delegates, so base-typed code can create the
		// request and its reply.
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;

		// Request Arguments
		this.opponent_user_id = opponent_user_id;
		this.revenge_log_id = revenge_log_id;
		this.user_ship_id = user_ship_id;
		this.sortie_index = sortie_index;
		this.friend_id = friend_id;
		this.campaign_id = campaign_id;
	}


    public static GameStartPvPBattleRequest Create(long opponent_user_id, long revenge_log_id, string user_ship_id, string sortie_index, int friend_id, int[] campaign_id)
	{
		return new GameStartPvPBattleRequest(opponent_user_id, revenge_log_id, user_ship_id, sortie_index, friend_id, campaign_id);
	}


	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate,
	                                              ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
	                                              ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
	                                              ServerWebRequestFunctions funcs,
	                                              string stBaseURL)
	{
		// URL
		string url = stBaseURL + "game/StartPvPBattle.do";
		// POST Parameters
	    WWWForm form = new WWWForm();
		// The two long ids and friend_id are sent as decimal text; for example, a revenge_log_id
		// of 0 is sent as "0".
		form.AddField("opponent_user_id", opponent_user_id.ToString());
		form.AddField("revenge_log_id", revenge_log_id.ToString());
		form.AddField("user_ship_id", user_ship_id);
		form.AddField("sortie_index", sortie_index);
		form.AddField("friend_id", friend_id.ToString());
        // The null check stops foreach from throwing a NullReferenceException on a null array.
        // Each element adds a separate "campaign_id" field in array order. For example, {3, 5}
        // gives campaign_id=3 and then campaign_id=5, while a null or empty array adds no field.
        if (campaign_id != null && campaign_id.Length > 0)
        {
            foreach (int el in campaign_id)
            {
                form.AddField("campaign_id", el.ToString());
            }
        }
    
		// The name passed here is the same text as the response's __type.
		ServerWebRequest webreq = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameStartPvPBattle", funcs);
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
		// The base URL is read from NetworkContext.commonURL on each call.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
    }

    // Create an instance
    public static ServerWebResponse ResponseFactory()
    {
        // Each call returns a new response holding only the constructor defaults.
        return new GameStartPvPBattleResponse();
    }

}
public class GameStartPvPBattleResponse : ServerWebResponse
{
	public long pvp_battle_id;
	public SvSoldierTeamObj friend_hero;
	public SvPvPBattleData opponent_data;

	public GameStartPvPBattleResponse()
	{
		// Any field that the parse helper leaves unset keeps these values: pvp_battle_id is 0, and
		// the two objects are empty rather than null.
		pvp_battle_id = 0;
		friend_hero = new SvSoldierTeamObj();
		opponent_data = new SvPvPBattleData();

		__type = "GameStartPvPBattle";
	}

    public override IEnumerator ParseResponse(Dictionary<string, System.Object> dictionary)
    {
        IEnumerator e = ServerResponseParseHelper.ParseClass_GameStartPvPBattleResponse(dictionary, this);
        while (true) {
            try {
                // MoveNext is the only call inside the try, because C# does not allow yield return
                // in a try block with a catch. A parse exception goes to SetException and ends
                // iteration.
                if (!e.MoveNext())
                    break;
            } catch (System.Exception ex) {
                SetException(ex);
                break;
            }
            yield return e;
        }
    }
};
