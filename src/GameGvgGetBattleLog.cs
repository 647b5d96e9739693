/*
 * Requests a page of battle logs for a guild at one location from game/GvgGetBattleLog.do, sending
 * guild id, location id and an offset, and reads back a log array with a maximum count. Create
 * stores the three ints and registers the request and response factories. RequestFactory posts
 * them as decimal text to the common base URL. ParseResponse fills the response through the
 * generated helper and stops at the first exception.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;

//#################################################################
//# REQ GameGvgGetBattleLogRequest
//#################################################################
public class GameGvgGetBattleLogRequest : ServerWebRequestFunctions
{
    public int guild_id;		// Field Name
    public int location_id;		// Field Name
    /// <summary>
    /// Sent unchanged as text, for example 20 becomes "20"; the class does not check or adjust it
    /// against max_count.
    /// </summary>
    public int offset;		// Field Name


    /// <summary>
    /// Private, so instances come only from Create; the delegates set here defer building the form
    /// until RequestFactory is invoked.
    /// </summary>
    private GameGvgGetBattleLogRequest( int guild_id, int location_id, int offset )
    {
        	ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.guild_id = guild_id;
		this.location_id = location_id;
		this.offset = offset;
	
    }

    public static GameGvgGetBattleLogRequest Create( int guild_id, int location_id, int offset )
    {
        return new GameGvgGetBattleLogRequest( guild_id, location_id, offset ); 
    }



    public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate,
                                      ServerResponseDelegate rspErrDelegate,
                                      ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
                                      ServerWebRequestFunctions funcs, string stBaseURL )
    {
        // The base must end with "/": "x/" gives "x/game/GvgGetBattleLog.do".
        string url = string.Format( "{0}game/GvgGetBattleLog.do", stBaseURL );
        
        WWWForm form = new WWWForm();

	// Fields are added in the order guild_id, location_id, offset.
	form.AddField("guild_id", guild_id.ToString());
	form.AddField("location_id", location_id.ToString());
	form.AddField("offset", offset.ToString());

       // Session use and the SIM server type are set after construction, on the object returned to
       // the caller.
       ServerWebRequest req = new ServerWebRequest( url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGvgGetBattleLog", funcs );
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
        return new GameGvgGetBattleLogResponse();
    }
}

//#################################################################

//#################################################################
//# RESP GameGvgGetBattleLogResponse
//#################################################################
public class GameGvgGetBattleLogResponse : ServerWebResponse
{

    // any properties

    public SvGvgBattleLog[] logs;		// 戦闘ログ
    public int max_count;		// ログ最大件数
        
    public GameGvgGetBattleLogResponse()
    {
        // logs remains null and max_count 0 unless the parse helper assigns them, so an empty
        // reply and an unparsed one look alike.
        logs = null;	// 戦闘ログ
        max_count = 0;	// ログ最大件数
        __type = "GameGvgGetBattleLog";
    }


    /// <summary>
    /// Only MoveNext sits in the try, because C# bars yield inside a try with a catch. On an
    /// exception, SetException stores it and iteration ends quietly. Each step yields the inner
    /// enumerator object.
    /// </summary>
    public override System.Collections.IEnumerator ParseResponse( Dictionary<string,object> dictionary )
    {
        System.Collections.IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameGvgGetBattleLogResponse( dictionary, this );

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
