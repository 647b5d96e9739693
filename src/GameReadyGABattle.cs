/*
 * Prepares a GA battle by posting revenge_log_id, ready_count and ready_set to
 * game/ReadyGABattle.do, and reads back an opponent array and a next_ready_req_cost value. Create
 * stores the three values and wires the delegates. RequestFactory converts them to decimal text
 * under the common base URL. ResponseFactory creates the GameReadyGABattleResponse that the shared
 * helper fills.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameReadyGABattleRequest : ServerWebRequestFunctions
{
    /// <summary>
    /// All three values are sent without validation. The same endpoint is also used by
    /// GameReadyGABattleDummyRequest, which sends none of them.
    /// </summary>
    public long				revenge_log_id;
    public int				ready_count;
    public int				ready_set;

    private GameReadyGABattleRequest (long revenge_log_id, int ready_count, int ready_set )
    {
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.revenge_log_id = revenge_log_id;
		this.ready_count = ready_count;
		this.ready_set = ready_set;
	}

	public static GameReadyGABattleRequest Create( long revenge_log_id, int ready_count, int ready_set )
	{
		return new GameReadyGABattleRequest( revenge_log_id, ready_count, ready_set );
	}

	public ServerWebRequest RequestFactory_Common (ServerResponseDelegate	rspDelegate,
												  ServerResponseDelegate	rspErrDelegate,
												  ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
												  ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
												  ServerWebRequestFunctions	funcs,
                                                  string stBaseURL)
	{
		string url = stBaseURL + "game/ReadyGABattle.do";
		UnityEngine.WWWForm wwwform = new UnityEngine.WWWForm();
		
		wwwform.AddField( "revenge_log_id", revenge_log_id.ToString() );
		wwwform.AddField( "ready_count", ready_count.ToString() );
		wwwform.AddField( "ready_set", ready_set.ToString() );
		
		var req=new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameReadyGABattle",funcs);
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
		return new GameReadyGABattleResponse();
	}
}

public class GameReadyGABattleResponse : ServerWebResponse
{
	/// <summary>
	/// opponent_data starts null and next_ready_req_cost starts at 0. Both keep those values unless
	/// the parse helper sets them, so an interrupted parse can leave opponent_data null.
	/// </summary>
	public SvGABattleData[]	opponent_data;
	public int				next_ready_req_cost;

	public GameReadyGABattleResponse()
	{
		opponent_data = null;
		next_ready_req_cost = 0;
		__type = "GameReadyGABattle";
	}
	
	/// <summary>
	/// SetException receives any helper failure, and the loop then ends without yielding further
	/// steps.
	/// </summary>
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{

        IEnumerator en = ServerResponseParseHelper.ParseClass_GameReadyGABattleResponse(dictionary, this);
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
