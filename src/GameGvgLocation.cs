/*
 * Loads the state of one location from game/GvgLocation.do, sending its id, and reads back the
 * defense decks placed there, two placement limits, and a bonus colour and value. Create stores
 * the id and registers both factories. RequestFactory builds the POST form on the common base URL
 * with session and SIM settings. ResponseFactory supplies the empty response that ParseResponse
 * fills by stepping the generated helper.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;

//#################################################################
//# REQ GameGvgLocationRequest
//#################################################################
public class GameGvgLocationRequest : ServerWebRequestFunctions
{
    /// <summary>
    /// Read at form-building time and sent as decimal text.
    /// </summary>
    public int location_id;		// Field Name


    private GameGvgLocationRequest( int location_id )
    {
        	ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.location_id = location_id;
	
    }

    public static GameGvgLocationRequest Create( int location_id )
    {
        return new GameGvgLocationRequest( location_id ); 
    }



    public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate,
                                      ServerResponseDelegate rspErrDelegate,
                                      ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
                                      ServerWebRequestFunctions funcs, string stBaseURL )
    {
        // Requires a base URL ending in "/", since the path is appended with no separator.
        string url = string.Format( "{0}game/GvgLocation.do", stBaseURL );
        
        WWWForm form = new WWWForm();

	form.AddField("location_id", location_id.ToString());

       ServerWebRequest req = new ServerWebRequest( url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGvgLocation", funcs );
       req.sessionExist = true;
       // Every request here targets SERVER_TYPE.SIM; changing it affects where this call is
       // routed.
       req.ServerType = SERVER_TYPE.SIM;
       return req;
    }

    public ServerWebRequest RequestFactory( ServerResponseDelegate rspDelegate,
                                      ServerResponseDelegate rspErrDelegate,
                                      ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
                                      ServerWebRequestFunctions funcs )
    {
        // Passes NetworkContext.commonURL as the base; RequestFactory_Common is public for callers
        // that need a different one.
        return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
    }


    public static ServerWebResponse ResponseFactory()
    {
        return new GameGvgLocationResponse();
    }
}

//#################################################################

//#################################################################
//# RESP GameGvgLocationResponse
//#################################################################
public class GameGvgLocationResponse : ServerWebResponse
{

    // any properties

    public SvGvGMenberDefenseData[] location_decks;		// all defender members
    public int defense_deck_limit;		// 所持 全ベースの防衛エリア配置上限数
    public int location_deck_limit;		// 配置数 // 防衛エリアの配置制限
    public int bonus_color;		// gvg_bonus.$location_idref
    public float bonus_value;		// gvg_bonus.value
        
    public GameGvgLocationResponse()
    {
        // The deck array starts null, and the limits and bonus colour start at 0.
        location_decks = null;	// all defender members
        defense_deck_limit = 0;	// 所持 全ベースの防衛エリア配置上限数
        location_deck_limit = 0;	// 配置数 // 防衛エリアの配置制限
        bonus_color = 0;	// gvg_bonus.$location_idref
        // bonus_value is a float, so 0f here means no bonus value has been parsed yet.
        bonus_value = 0f;	// gvg_bonus.value
        __type = "GameGvgLocation";
    }


    /// <summary>
    /// Steps the helper inside a try and yields outside it, since C# forbids yield in a try that
    /// has a catch. A thrown exception is recorded with SetException and ends parsing. The value
    /// yielded each step is the inner enumerator itself.
    /// </summary>
    public override System.Collections.IEnumerator ParseResponse( Dictionary<string,object> dictionary )
    {
        System.Collections.IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameGvgLocationResponse( dictionary, this );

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
