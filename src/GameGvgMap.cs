/*
 * Fetches the whole map view from game/GvgMap.do with an empty form. The reply covers season, term
 * and phase ids, start and end times, both guilds, the map, update logs, a help URL fragment, a
 * recovery time string and a last-term flag. Create registers the two factories. RequestFactory
 * builds the request on the common base URL with session and SIM settings. ParseResponse fills the
 * response by stepping the generated helper.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;

//#################################################################
//# REQ GameGvgMapRequest
//#################################################################
public class GameGvgMapRequest : ServerWebRequestFunctions
{


    private GameGvgMapRequest()
    {
        	ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
	
    }

    public static GameGvgMapRequest Create()
    {
        return new GameGvgMapRequest(); 
    }



    public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate,
                                      ServerResponseDelegate rspErrDelegate,
                                      ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
                                      ServerWebRequestFunctions funcs, string stBaseURL )
    {
        string url = string.Format( "{0}game/GvgMap.do", stBaseURL );
        
        // No fields are added, so the server relies on the session alone to decide which map to
        // return.
        WWWForm form = new WWWForm();


       // Uses "GameGvgMap" as the request name, the same text stored in the response's __type.
       ServerWebRequest req = new ServerWebRequest( url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGvgMap", funcs );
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
        return new GameGvgMapResponse();
    }
}

//#################################################################

//#################################################################
//# RESP GameGvgMapResponse
//#################################################################
public class GameGvgMapResponse : ServerWebResponse
{

    // any properties
    public int season_id;		// seasons
    public int term_id;
    public int phase_id;
    /// <summary>
    /// Times are held as long, unlike the int ids above, so values past the int range fit.
    /// </summary>
    public long start_time;
    public long end_time;
    public SvGvGGuild my_guild;
    public SvGvGGuild enmy_guild;
    public SvGvGMap map_data;
    public long last_gvg_access;
    public string help_url;		// About help/url?id=
        
    public SvGvgMapUpdate[] map_logs;		// map update logs
    public string recover_time;
    /// <summary>
    /// An int flag rather than a bool, as the int-typed flags in the other responses here are.
    /// </summary>
    public int is_last_term;
        
    public GameGvgMapResponse()
    {
        season_id = 0;	// seasons
        term_id = 0;
        phase_id = 0;
        start_time = 0;
        end_time = 0;
        // Both guild objects and map_data are allocated up front, so they are never null before
        // parsing; map_logs alone among the reference fields starts null.
        my_guild = new SvGvGGuild();
        enmy_guild = new SvGvGGuild();
        map_data = new SvGvGMap();
        last_gvg_access = 0;
        // The string fields start as string.Empty rather than null, so callers can read them
        // without a null check.
        help_url = string.Empty;	// About help/url?id=
        map_logs = null;	// map update logs
        recover_time = string.Empty;
        is_last_term = 0;
        __type = "GameGvgMap";
    }


    /// <summary>
    /// Only MoveNext is in the try, because yield cannot sit in a try with a catch. On an
    /// exception, SetException stores it and the loop ends. Each step yields the helper's
    /// enumerator object, not a parsed value.
    /// </summary>
    public override System.Collections.IEnumerator ParseResponse( Dictionary<string,object> dictionary )
    {
        System.Collections.IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameGvgMapResponse( dictionary, this );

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
