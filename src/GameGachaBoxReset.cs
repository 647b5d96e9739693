/*
 * Asks the server to reset one gacha box, chosen by gacha_id, through game/GachaBoxReset.do, and
 * reads back a single SvGachaPack. Create stores the id and wires both factory delegates.
 * RequestFactory posts the id as decimal text under the common base URL. ResponseFactory supplies
 * the GameGachaBoxResetResponse that the shared parse helper fills.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameGachaBoxResetRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// Any int is accepted, with no range check before sending; for example, 42 goes out as the
	/// field gacha_id=42.
	/// </summary>
	public int				gacha_id;

    private GameGachaBoxResetRequest(int gacha_id )
    {
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.gacha_id = gacha_id;
	}

	public static GameGachaBoxResetRequest Create( int gacha_id )
	{
		return new GameGachaBoxResetRequest( gacha_id );
	}

	public ServerWebRequest RequestFactory_Common (ServerResponseDelegate	rspDelegate,
												  ServerResponseDelegate	rspErrDelegate,
												  ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
												  ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
												  ServerWebRequestFunctions	funcs,
                                                  string stBaseURL)
	{
		string url = stBaseURL + "game/GachaBoxReset.do";
		UnityEngine.WWWForm wwwform = new UnityEngine.WWWForm();
		
		wwwform.AddField( "gacha_id", gacha_id.ToString() );
		
		var req=new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGachaBoxReset",funcs);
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
		return new GameGachaBoxResetResponse();
	}
}

public class GameGachaBoxResetResponse : ServerWebResponse
{
	/// <summary>
	/// Unlike GameGachaResponse.packs, this field starts as a new empty object, so it is not null
	/// before parsing.
	/// </summary>
	public SvGachaPack		pack;

	public GameGachaBoxResetResponse()
	{
        pack = new SvGachaPack();
        __type = "GameGachaBoxReset";
	}
	
	/// <summary>
	/// A helper exception ends parsing through SetException and leaves pack with whatever values it
	/// held at that point.
	/// </summary>
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{

        IEnumerator en = ServerResponseParseHelper.ParseClass_GameGachaBoxResetResponse(dictionary, this);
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
