/*
 * Sends a request to exchange a category, item id and count at the game/ExchangeWantedPoster.do
 * endpoint, and reads the reply into an array of reward items. Create builds the request and
 * stores its two factory methods in inherited delegate slots. When RequestFactory is invoked, it
 * turns the stored fields into a POST form on the common base URL. ResponseFactory supplies the
 * empty response that ParseResponse fills by stepping the generated parse helper.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;

//#################################################################
//# REQ GameExchangeWantedPosterRequest
//#################################################################
public class GameExchangeWantedPosterRequest : ServerWebRequestFunctions
{
    /// <summary>
    /// These three ints are turned into decimal text only when the form is built, so a change to
    /// these public fields between Create and RequestFactory is what gets sent.
    /// </summary>
    public int item_category;		// design/gamedatas.xml select MS_ItemBuyShopCategory
    public int item_id;		// design/gamedatas.xml select MS_ItemBuyShopInforef
    public int num;		// design/gamedatas.xml select MS_ItemBuyShopInforef


    /// <summary>
    /// Being private, this constructor leaves Create as the only way to get an instance from
    /// outside the class.
    /// </summary>
    private GameExchangeWantedPosterRequest( int item_category, int item_id, int num )
    {
        	ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.item_category = item_category;
		this.item_id = item_id;
		this.num = num;
	
    }

    public static GameExchangeWantedPosterRequest Create( int item_category, int item_id, int num )
    {
        return new GameExchangeWantedPosterRequest( item_category, item_id, num ); 
    }



    public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate,
                                      ServerResponseDelegate rspErrDelegate,
                                      ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
                                      ServerWebRequestFunctions funcs, string stBaseURL )
    {
        // The base URL is joined with no separator, so it must end in a slash: a base of "x/"
        // gives "x/game/ExchangeWantedPoster.do".
        string url = string.Format( "{0}game/ExchangeWantedPoster.do", stBaseURL );
        
        WWWForm form = new WWWForm();

	form.AddField("item_category", item_category.ToString());
	form.AddField("item_id", item_id.ToString());
	form.AddField("num", num.ToString());

       ServerWebRequest req = new ServerWebRequest( url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameExchangeWantedPoster", funcs );
       // Marks the call as made within an existing session and routes it to the SIM server type,
       // as the other request builders here also do.
       req.sessionExist = true;
       req.ServerType = SERVER_TYPE.SIM;
       return req;
    }

    public ServerWebRequest RequestFactory( ServerResponseDelegate rspDelegate,
                                      ServerResponseDelegate rspErrDelegate,
                                      ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
                                      ServerWebRequestFunctions funcs )
    {
        // Uses NetworkContext.commonURL as the base; calling RequestFactory_Common directly lets a
        // caller choose another base.
        return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
    }


    public static ServerWebResponse ResponseFactory()
    {
        return new GameExchangeWantedPosterResponse();
    }
}

//#################################################################

//#################################################################
//# RESP GameExchangeWantedPosterResponse
//#################################################################
public class GameExchangeWantedPosterResponse : ServerWebResponse
{

    // any properties
    public SvItemData[] rewards;
        
    public GameExchangeWantedPosterResponse()
    {
        // rewards stays null unless the parse helper assigns it, so check it before indexing.
        rewards = null;
        __type = "GameExchangeWantedPoster";
    }


    /// <summary>
    /// Advances the helper one step per step of this iterator. C# forbids yield return inside a try
    /// that has a catch, so only MoveNext sits in the try and the yield comes after it. An
    /// exception from the helper is stored through SetException and ends the loop rather than
    /// reaching the caller. Each yielded value is the inner enumerator itself, not its Current.
    /// </summary>
    public override System.Collections.IEnumerator ParseResponse( Dictionary<string,object> dictionary )
    {
        System.Collections.IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameExchangeWantedPosterResponse( dictionary, this );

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
