/*
 * Fetches the wanted-list data from game/GetWantedList.do. The request carries no parameters, and
 * the reply holds an exchange-rate array and an integer base value. Create registers the request
 * and response factories. The request is built on the common base URL only when RequestFactory
 * runs. ParseResponse fills a fresh response by stepping the generated parse helper and stops at
 * its first exception.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;

//#################################################################
//# REQ GameGetWantedListRequest
//#################################################################
public class GameGetWantedListRequest : ServerWebRequestFunctions
{


    private GameGetWantedListRequest()
    {
        	ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
	
    }

    public static GameGetWantedListRequest Create()
    {
        return new GameGetWantedListRequest(); 
    }



    public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate,
                                      ServerResponseDelegate rspErrDelegate,
                                      ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
                                      ServerWebRequestFunctions funcs, string stBaseURL )
    {
        string url = string.Format( "{0}game/GetWantedList.do", stBaseURL );
        
        // The form gets no fields; besides the URL, the request is defined only by the session and
        // server settings set below.
        WWWForm form = new WWWForm();


       // The name passed here is the same text that the response stores in __type.
       ServerWebRequest req = new ServerWebRequest( url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetWantedList", funcs );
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


    /// <summary>
    /// Hands back a fresh, unparsed response each time; its fields hold only the defaults set in
    /// its constructor.
    /// </summary>
    public static ServerWebResponse ResponseFactory()
    {
        return new GameGetWantedListResponse();
    }
}

//#################################################################

//#################################################################
//# RESP GameGetWantedListResponse
//#################################################################
public class GameGetWantedListResponse : ServerWebResponse
{

    // any properties

    public SvGuillotineExchangeRate[] rate;
    public int base_value;
        
    public GameGetWantedListResponse()
    {
        // If the helper never assigns them, callers see a null rate array and a base_value of 0,
        // so a zero base should not be taken as a server answer without checking.
        rate = null;
        base_value = 0;
        __type = "GameGetWantedList";
    }


    /// <summary>
    /// The MoveNext call is wrapped in try and catch because yield cannot appear inside such a try.
    /// A helper exception goes to SetException and ends parsing, and the caller receives the inner
    /// enumerator at each step.
    /// </summary>
    public override System.Collections.IEnumerator ParseResponse( Dictionary<string,object> dictionary )
    {
        System.Collections.IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameGetWantedListResponse( dictionary, this );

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
