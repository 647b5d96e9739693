/*
 * Prepares a battle at one location via game/GvgReadyBattle.do, sending only the location id. It
 * reads back the first assault wave, follow-up waves, the enemy's position and direction, round
 * limits, the attack id, lists of used hero and ship ids, chain save data, stamina values and a
 * location bonus. Create stores the id and registers both factories. RequestFactory posts it to
 * the common base URL. ParseResponse fills the response by stepping the generated helper.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;

//#################################################################
//# REQ GameGvgReadyBattleRequest
//#################################################################
public class GameGvgReadyBattleRequest : ServerWebRequestFunctions
{
    /// <summary>
    /// Sent as decimal text when the form is built; later changes to this public field take effect
    /// if they come before RequestFactory runs.
    /// </summary>
    public int location_id;		// Field Name


    private GameGvgReadyBattleRequest( int location_id )
    {
        	ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.location_id = location_id;
	
    }

    public static GameGvgReadyBattleRequest Create( int location_id )
    {
        return new GameGvgReadyBattleRequest( location_id ); 
    }



    public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate,
                                      ServerResponseDelegate rspErrDelegate,
                                      ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
                                      ServerWebRequestFunctions funcs, string stBaseURL )
    {
        // The base must end in "/" because this path is appended directly.
        string url = string.Format( "{0}game/GvgReadyBattle.do", stBaseURL );
        
        WWWForm form = new WWWForm();

	form.AddField("location_id", location_id.ToString());

       // Both response delegates and both error handlers pass straight through to
       // ServerWebRequest.
       ServerWebRequest req = new ServerWebRequest( url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGvgReadyBattle", funcs );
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
        return new GameGvgReadyBattleResponse();
    }
}

//#################################################################

//#################################################################
//# RESP GameGvgReadyBattleResponse
//#################################################################
public class GameGvgReadyBattleResponse : ServerWebResponse
{

    // any properties
    public SvGuildChainRoundData first_ships;		// first assault ships
    public float enemy_pos_x;
    public float enemy_pos_y;
    public float enemy_dir;
    public int round;
    public int end_round;
    public int attack_id;

    /// <summary>
    /// The id lists are long arrays and start null, so an absent list and an unparsed one both read
    /// as null.
    /// </summary>
    public long[] used_hero_id_list;
        
    public long[] used_ship_id_list;
    public SvGvGChainSaveData save_data;

    public SvGuildChainRoundData[] follow_ships;
    public int gvg_stamina;
    public int gvg_stamina_max;
    public int bonus_color;		// gvg_bonus.$location_idref
    public float bonus_value;		// gvg_bonus.value
        
    public GameGvgReadyBattleResponse()
    {
        // first_ships and save_data are allocated here, so they are non-null before parsing,
        // unlike follow_ships and the id arrays.
        first_ships = new SvGuildChainRoundData();	// first assault ships
        enemy_pos_x = 0f;
        enemy_pos_y = 0f;
        enemy_dir = 0f;
        round = 0;
        end_round = 0;
        attack_id = 0;
        used_hero_id_list = null;
        used_ship_id_list = null;
        save_data = new SvGvGChainSaveData();
        follow_ships = null;
        // Stamina and its maximum both start at 0, so a ratio taken before parsing would divide by
        // zero.
        gvg_stamina = 0;
        gvg_stamina_max = 0;
        bonus_color = 0;	// gvg_bonus.$location_idref
        bonus_value = 0f;	// gvg_bonus.value
        __type = "GameGvgReadyBattle";
    }


    /// <summary>
    /// Runs the helper one MoveNext at a time inside a try, with the yield outside, since C# bars
    /// yield in a try with a catch. A thrown exception is kept through SetException and stops
    /// parsing. The inner enumerator is what each step yields.
    /// </summary>
    public override System.Collections.IEnumerator ParseResponse( Dictionary<string,object> dictionary )
    {
        System.Collections.IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameGvgReadyBattleResponse( dictionary, this );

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
