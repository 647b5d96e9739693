/*
 * Asks game/GvgClearDeck.do to clear the deck at one location, sending only the location id, and
 * reads back the updated defender list and two placement limits. Create stores the id and
 * registers the factories. RequestFactory builds a POST form on the common base URL with the
 * session flag and SIM server type. ResponseFactory gives an empty response, which ParseResponse
 * fills through the generated helper, recording the first exception it meets.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;

//#################################################################
//# REQ GameGvgClearDeckRequest
//#################################################################
public class GameGvgClearDeckRequest : ServerWebRequestFunctions
{
    /// <summary>
    /// Sent as decimal text, for example 12 becomes "12"; the value is read when the form is built,
    /// not here.
    /// </summary>
    public int location_id;		// Field Name


    private GameGvgClearDeckRequest( int location_id )
    {
        	ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.location_id = location_id;
	
    }

    public static GameGvgClearDeckRequest Create( int location_id )
    {
        return new GameGvgClearDeckRequest( location_id ); 
    }



    public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate,
                                      ServerResponseDelegate rspErrDelegate,
                                      ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
                                      ServerWebRequestFunctions funcs, string stBaseURL )
    {
        // stBaseURL must end with a slash, since "game/GvgClearDeck.do" is appended directly.
        string url = string.Format( "{0}game/GvgClearDeck.do", stBaseURL );
        
        WWWForm form = new WWWForm();

	form.AddField("location_id", location_id.ToString());

       // Passes both response delegates and both error handlers through unchanged, so this class
       // does no error handling of its own.
       ServerWebRequest req = new ServerWebRequest( url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGvgClearDeck", funcs );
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
        return new GameGvgClearDeckResponse();
    }
}

//#################################################################

//#################################################################
//# RESP GameGvgClearDeckResponse
//#################################################################
public class GameGvgClearDeckResponse : ServerWebResponse
{

    // any properties

    public SvGvGDefender[] update_defenders;		// all defender members
    public int defense_deck_limit;		// 所持 全ベースの防衛エリア配置上限数
    public int location_deck_limit;		// 配置数 // 防衛エリアの配置制限
        
    public GameGvgClearDeckResponse()
    {
        // Until parsing assigns it, update_defenders is null, while the two limits default to 0.
        update_defenders = null;	// all defender members
        defense_deck_limit = 0;	// 所持 全ベースの防衛エリア配置上限数
        location_deck_limit = 0;	// 配置数 // 防衛エリアの配置制限
        // Matches the request name passed to ServerWebRequest above.
        __type = "GameGvgClearDeck";
    }


    /// <summary>
    /// Only MoveNext is inside the try, because C# allows no yield return in a try with a catch. On
    /// an exception, SetException records it and the loop breaks, so the caller sees a normal end
    /// of iteration. Each step yields the helper's enumerator object itself.
    /// </summary>
    public override System.Collections.IEnumerator ParseResponse( Dictionary<string,object> dictionary )
    {
        System.Collections.IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameGvgClearDeckResponse( dictionary, this );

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
