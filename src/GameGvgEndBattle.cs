/*
 * Reports the end of a battle at a location to game/GvgEndBattle.do and receives one battle-result
 * object. The request carries twelve values: ids, a success flag, time, points, and several
 * strings for enemy state, damage, power and replay commands. Create copies them into public
 * fields and registers the factories. RequestFactory later writes each field into a POST form on
 * the common base URL. ParseResponse fills the preallocated result by stepping the generated parse
 * helper.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;

//#################################################################
//# REQ GameGvgEndBattleRequest
//#################################################################
public class GameGvgEndBattleRequest : ServerWebRequestFunctions
{
    /// <summary>
    /// The int fields are sent as decimal text and the string fields are sent exactly as held, so
    /// any string encoding of enemy state, damage or replay commands must be done by the caller
    /// before Create.
    /// </summary>
    public int location_id;		// FN
    public int attack_id;		// FN
    /// <summary>
    /// is_success is an int, not a bool, so the form carries digits such as "1" or "0", not "True".
    /// </summary>
    public int is_success;		// FN
    public string enemy_ship_basic_facility_hp;		// FN
    public string enemy_ship_add_facility_hp;		// FN
    public string enemy_hero_data;		// FN
    /// <summary>
    /// An int of milliseconds holds at most about 24.8 days (2147483647 ms) before it overflows.
    /// </summary>
    public int battle_time;		// FN ms
    public string object_param;		// FN リアル戦闘破壊カウント
    public string damage;		// FN リアル戦闘
    public string fighting_power;		// FN リアル戦闘戦力
    public int get_point;		// FN リアル戦闘ポイント
    public string replay_cmd;		// FN リプレイコマンド


    /// <summary>
    /// Copies all twelve arguments in the same order as the parameter list; Create forwards its
    /// arguments to this constructor in that order, so a reordering must change both signatures
    /// together.
    /// </summary>
    private GameGvgEndBattleRequest( int location_id, int attack_id, int is_success, string enemy_ship_basic_facility_hp, string enemy_ship_add_facility_hp, string enemy_hero_data, int battle_time, string object_param, string damage, string fighting_power, int get_point, string replay_cmd )
    {
        	ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.location_id = location_id;
		this.attack_id = attack_id;
		this.is_success = is_success;
		this.enemy_ship_basic_facility_hp = enemy_ship_basic_facility_hp;
		this.enemy_ship_add_facility_hp = enemy_ship_add_facility_hp;
		this.enemy_hero_data = enemy_hero_data;
		this.battle_time = battle_time;
		this.object_param = object_param;
		this.damage = damage;
		this.fighting_power = fighting_power;
		this.get_point = get_point;
		this.replay_cmd = replay_cmd;
	
    }

    public static GameGvgEndBattleRequest Create( int location_id, int attack_id, int is_success, string enemy_ship_basic_facility_hp, string enemy_ship_add_facility_hp, string enemy_hero_data, int battle_time, string object_param, string damage, string fighting_power, int get_point, string replay_cmd )
    {
        return new GameGvgEndBattleRequest( location_id, attack_id, is_success, enemy_ship_basic_facility_hp, enemy_ship_add_facility_hp, enemy_hero_data, battle_time, object_param, damage, fighting_power, get_point, replay_cmd ); 
    }



    public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate,
                                      ServerResponseDelegate rspErrDelegate,
                                      ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
                                      ServerWebRequestFunctions funcs, string stBaseURL )
    {
        // Appended straight to the base URL, which must therefore end in a slash.
        string url = string.Format( "{0}game/GvgEndBattle.do", stBaseURL );
        
        WWWForm form = new WWWForm();

	// Field names here are the keys the server reads; each one matches its public field's name.
	form.AddField("location_id", location_id.ToString());
	form.AddField("attack_id", attack_id.ToString());
	form.AddField("is_success", is_success.ToString());
	// The string values go in without ToString or any conversion, so each reaches the form as the
	// caller supplied it.
	form.AddField("enemy_ship_basic_facility_hp", enemy_ship_basic_facility_hp);
	form.AddField("enemy_ship_add_facility_hp", enemy_ship_add_facility_hp);
	form.AddField("enemy_hero_data", enemy_hero_data);
	form.AddField("battle_time", battle_time.ToString());
	form.AddField("object_param", object_param);
	form.AddField("damage", damage);
	form.AddField("fighting_power", fighting_power);
	form.AddField("get_point", get_point.ToString());
	form.AddField("replay_cmd", replay_cmd);

       // The endpoint name given here matches the response's __type.
       ServerWebRequest req = new ServerWebRequest( url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGvgEndBattle", funcs );
       req.sessionExist = true;
       req.ServerType = SERVER_TYPE.SIM;
       return req;
    }

    public ServerWebRequest RequestFactory( ServerResponseDelegate rspDelegate,
                                      ServerResponseDelegate rspErrDelegate,
                                      ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
                                      ServerWebRequestFunctions funcs )
    {
        return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
    }


    public static ServerWebResponse ResponseFactory()
    {
        return new GameGvgEndBattleResponse();
    }
}

//#################################################################

//#################################################################
//# RESP GameGvgEndBattleResponse
//#################################################################
public class GameGvgEndBattleResponse : ServerWebResponse
{

    // any properties
    public SvGuildChainQuestResultData result;		// リアル戦闘 バトル結果
        
    public GameGvgEndBattleResponse()
    {
        // result is allocated here rather than left null, so readers get an empty result object
        // even if parsing never assigns it.
        result = new SvGuildChainQuestResultData();	// リアル戦闘 バトル結果
        __type = "GameGvgEndBattle";
    }


    /// <summary>
    /// Runs the helper one step per step of this iterator and yields the helper's enumerator each
    /// time. A parse exception is handed to SetException and stops the loop. The catch cannot
    /// surround the yield, which is why MoveNext alone is in the try.
    /// </summary>
    public override System.Collections.IEnumerator ParseResponse( Dictionary<string,object> dictionary )
    {
        System.Collections.IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameGvgEndBattleResponse( dictionary, this );

        while( true )
        {
            try
            {
                if( !enumerator.MoveNext() ) break;
            }
            catch( Exception e )
            {
                SetException( e );
                break;
            }

            yield return enumerator;
        }
    }    
}
//#################################################################
