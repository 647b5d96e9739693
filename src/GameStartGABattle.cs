/*
 * Starts a GA battle against one opponent through game/StartGABattle.do, optionally listing
 * campaign ids, and reads back the new battle's ga_battle_id. Create keeps the opponent id and a
 * reference to the caller's array, then wires the delegates. RequestFactory expands the array into
 * repeated form fields under NetworkContext.commonURL. ResponseFactory creates the
 * GameStartGABattleResponse that the parse helper fills.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameStartGABattleRequest : ServerWebRequestFunctions
{
	public long				opponent_user_id;
	/// <summary>
	/// Despite the singular name, this is an array. Each element is posted as a separate
	/// campaign_id field.
	/// </summary>
	public int[]			campaign_id;

    private GameStartGABattleRequest(long opponent_user_id, int[] campaign_id )
    {
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.opponent_user_id = opponent_user_id;
		this.campaign_id = campaign_id;
	}

	public static GameStartGABattleRequest Create( long opponent_user_id, int[] campaign_id )
	{
		return new GameStartGABattleRequest( opponent_user_id, campaign_id );
	}

	public ServerWebRequest RequestFactory_Common (ServerResponseDelegate	rspDelegate,
												  ServerResponseDelegate	rspErrDelegate,
												  ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
												  ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
												  ServerWebRequestFunctions	funcs,
                                                  string stBaseURL)
	{
		string url = stBaseURL + "game/StartGABattle.do";
		UnityEngine.WWWForm wwwform = new UnityEngine.WWWForm();
		
		wwwform.AddField( "opponent_user_id", opponent_user_id.ToString() );
		// A null or empty array adds no campaign_id field at all. For example, {3, 7} posts
		// campaign_id=3 and campaign_id=7 after opponent_user_id.
		if (campaign_id!=null && campaign_id.Length>0)
		{
			foreach (int it in campaign_id)
				wwwform.AddField( "campaign_id", it.ToString() );
		}
		
		var req=new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameStartGABattle",funcs);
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
		return new GameStartGABattleResponse();
	}
}

public class GameStartGABattleResponse : ServerWebResponse
{
	/// <summary>
	/// Starts at 0 until parsed. It is a long, the same type as
	/// GameEndGABattleRequest.ga_battle_id, so it can be passed there without conversion.
	/// </summary>
	public long				ga_battle_id;

	public GameStartGABattleResponse()
	{
		ga_battle_id = 0;
		__type = "GameStartGABattle";
	}
	
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{

        IEnumerator en = ServerResponseParseHelper.ParseClass_GameStartGABattleResponse(dictionary, this);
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
