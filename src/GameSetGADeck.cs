/*
 * Saves a three-slot deck to game/SetGADeck.do. Each slot has a ship id, a hero id and a sortie
 * index, and one is_defense flag is sent alongside them. The nine slot values are held as strings
 * and forwarded verbatim; only is_defense is converted to text. Create stores everything and wires
 * the delegates, RequestFactory builds the form at call time, and the response type declares no
 * data fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameSetGADeckRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// Each id and index is a string, so the caller decides its text form. The numeric suffix 1 to
	/// 3 on each member is reused unchanged in its form field name.
	/// </summary>
	public string				user_ship_id_1;
	public string				user_ship_id_2;
	public string				user_ship_id_3;
    public string				user_hero_id_1;
    public string				user_hero_id_2;
    public string				user_hero_id_3;
	public string				sortie_index_1;
	public string				sortie_index_2;
	public string				sortie_index_3;
	/// <summary>
	/// This is the only numeric field, sent as decimal text, so 1 posts is_defense=1. Any int
	/// passes through unchecked.
	/// </summary>
	public int					is_defense;

    /// <summary>
    /// Parameters run ships 1 to 3, then heroes 1 to 3, then sortie indexes 1 to 3. Because all
    /// nine are strings, swapping any two still compiles and silently sends the wrong field.
    /// </summary>
    private GameSetGADeckRequest(string user_ship_id_1, string user_ship_id_2, string user_ship_id_3, string user_hero_id_1, string user_hero_id_2, string user_hero_id_3, string sortie_index_1, string sortie_index_2, string sortie_index_3, int is_defense )
    {
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.user_ship_id_1 = user_ship_id_1;
		this.user_ship_id_2 = user_ship_id_2;
		this.user_ship_id_3 = user_ship_id_3;
		this.user_hero_id_1 = user_hero_id_1;
		this.user_hero_id_2 = user_hero_id_2;
		this.user_hero_id_3 = user_hero_id_3;
		this.sortie_index_1 = sortie_index_1;
		this.sortie_index_2 = sortie_index_2;
		this.sortie_index_3 = sortie_index_3;
		this.is_defense = is_defense;
	}

	public static GameSetGADeckRequest Create( string user_ship_id_1, string user_ship_id_2, string user_ship_id_3, string user_hero_id_1, string user_hero_id_2, string user_hero_id_3, string sortie_index_1, string sortie_index_2, string sortie_index_3, int is_defense )
	{
		return new GameSetGADeckRequest( user_ship_id_1, user_ship_id_2, user_ship_id_3, user_hero_id_1, user_hero_id_2, user_hero_id_3, sortie_index_1, sortie_index_2, sortie_index_3, is_defense );
	}

	public ServerWebRequest RequestFactory_Common (ServerResponseDelegate	rspDelegate,
												  ServerResponseDelegate	rspErrDelegate,
												  ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
												  ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
												  ServerWebRequestFunctions	funcs,
                                                  string stBaseURL)
	{
		string url = stBaseURL + "game/SetGADeck.do";
		UnityEngine.WWWForm wwwform = new UnityEngine.WWWForm();
		
		// All nine string fields are added on every call, whatever their content. Unlike the array
		// requests, nothing here is skipped.
		wwwform.AddField( "user_ship_id_1", user_ship_id_1 );
		wwwform.AddField( "user_ship_id_2", user_ship_id_2 );
		wwwform.AddField( "user_ship_id_3", user_ship_id_3 );
        wwwform.AddField( "user_hero_id_1", user_hero_id_1 );
        wwwform.AddField( "user_hero_id_2", user_hero_id_2 );
        wwwform.AddField( "user_hero_id_3", user_hero_id_3 );
		wwwform.AddField( "sortie_index_1", sortie_index_1 );
		wwwform.AddField( "sortie_index_2", sortie_index_2 );
		wwwform.AddField( "sortie_index_3", sortie_index_3 );
		wwwform.AddField( "is_defense", is_defense.ToString() );
		
		var req=new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameSetGADeck",funcs);
		req.sessionExist = true;
		req.ServerType = SERVER_TYPE.SIM;
		return req;
	}
    
	public ServerWebRequest RequestFactory (ServerResponseDelegate	rspDelegate,
		ServerResponseDelegate	rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
		ServerWebRequestFunctions	funcs )
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

    public static ServerWebResponse ResponseFactory()
	{
		return new GameSetGADeckResponse();
	}
}

public class GameSetGADeckResponse : ServerWebResponse
{

    public GameSetGADeckResponse()
	{
		__type = "GameSetGADeck";
	}
	
	/// <summary>
	/// A helper failure is captured by SetException and ends iteration. With no data fields, that
	/// recorded exception is the only outcome this type keeps.
	/// </summary>
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{

        IEnumerator en = ServerResponseParseHelper.ParseClass_GameSetGADeckResponse(dictionary, this);
        while (true)
        {
            try
            {
                if (!en.MoveNext()) break;
            }
            catch (Exception e)
            {
                SetException(e);
                break;
            }
            yield return en;
        }
	}
}
