/*
 * Asks game/GvgNextBattle.do for the next enemy in a battle chain. It sends the location and
 * attack ids, replay commands, and three strings describing the player's ship facilities and
 * heroes. The reply gives enemy ships, the enemy's position and direction, its name, a boss flag,
 * the round, an attack id and victory conditions. Create stores the arguments and registers the
 * factories. ParseResponse fills the response through the generated helper.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;

//#################################################################
//# REQ GameGvgNextBattleRequest
//#################################################################
public class GameGvgNextBattleRequest : ServerWebRequestFunctions
{
    public int location_id;		// FN
    public int attack_id;		// FN
    /// <summary>
    /// The three string fields after attack_id go into the form exactly as stored, so their format
    /// is set by whoever calls Create.
    /// </summary>
    public string replay_cmd;		// FN
    public string player_ship_basic_facility_hp;		// FN
    public string player_ship_add_facility_hp;		// FN
    public string player_hero_data;		// FN


    /// <summary>
    /// Copies six arguments; Create passes them in the same order, so both parameter lists must
    /// change together.
    /// </summary>
    private GameGvgNextBattleRequest( int location_id, int attack_id, string replay_cmd, string player_ship_basic_facility_hp, string player_ship_add_facility_hp, string player_hero_data )
    {
        	ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.location_id = location_id;
		this.attack_id = attack_id;
		this.replay_cmd = replay_cmd;
		this.player_ship_basic_facility_hp = player_ship_basic_facility_hp;
		this.player_ship_add_facility_hp = player_ship_add_facility_hp;
		this.player_hero_data = player_hero_data;
	
    }

    public static GameGvgNextBattleRequest Create( int location_id, int attack_id, string replay_cmd, string player_ship_basic_facility_hp, string player_ship_add_facility_hp, string player_hero_data )
    {
        return new GameGvgNextBattleRequest( location_id, attack_id, replay_cmd, player_ship_basic_facility_hp, player_ship_add_facility_hp, player_hero_data ); 
    }



    public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate,
                                      ServerResponseDelegate rspErrDelegate,
                                      ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
                                      ServerWebRequestFunctions funcs, string stBaseURL )
    {
        // Joined to a base URL that must end with a slash.
        string url = string.Format( "{0}game/GvgNextBattle.do", stBaseURL );
        
        WWWForm form = new WWWForm();

	// attack_id is sent back here and also comes back in the response, so a caller can carry the
	// server's value into the next request.
	form.AddField("location_id", location_id.ToString());
	form.AddField("attack_id", attack_id.ToString());
	form.AddField("replay_cmd", replay_cmd);
	form.AddField("player_ship_basic_facility_hp", player_ship_basic_facility_hp);
	form.AddField("player_ship_add_facility_hp", player_ship_add_facility_hp);
	form.AddField("player_hero_data", player_hero_data);

       // The request name matches the response's __type, "GameGvgNextBattle".
       ServerWebRequest req = new ServerWebRequest( url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGvgNextBattle", funcs );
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
        return new GameGvgNextBattleResponse();
    }
}

//#################################################################

//#################################################################
//# RESP GameGvgNextBattleResponse
//#################################################################
public class GameGvgNextBattleResponse : ServerWebResponse
{

    // any properties

    public SvShipAllData[] enemy_ships;
    public float enemy_pos_x;
    public float enemy_pos_y;
    public float enemy_dir;
    public string enemy_name;
    public int is_boss;
    public int round;
    public int attack_id;
        
    public SvVictoryCondition[] victory_conditions;
        
    public GameGvgNextBattleResponse()
    {
        // enemy_ships and victory_conditions start null, and the other fields start at zero or
        // empty, until parsing assigns them.
        enemy_ships = null;
        enemy_pos_x = 0f;
        enemy_pos_y = 0f;
        enemy_dir = 0f;
        enemy_name = string.Empty;
        is_boss = 0;
        round = 0;
        attack_id = 0;
        victory_conditions = null;
        __type = "GameGvgNextBattle";
    }


    /// <summary>
    /// C# will not compile yield return inside a try with a catch, so the wrapper tries only
    /// MoveNext and yields afterwards. A helper exception is routed to SetException and ends
    /// iteration without being rethrown. Each yielded value is the inner enumerator.
    /// </summary>
    public override System.Collections.IEnumerator ParseResponse( Dictionary<string,object> dictionary )
    {
        System.Collections.IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameGvgNextBattleResponse( dictionary, this );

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
