/*
 * Asks game/ReadySimulationGABattle.do to set up a simulated GA battle against one opponent user
 * id, and reads back that opponent's SvGABattleData. Create stores the id and wires both factory
 * delegates. RequestFactory posts the id as decimal text under NetworkContext.commonURL.
 * ResponseFactory supplies the GameReadySimulationGABattleResponse that the shared parse helper
 * fills.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameReadySimulationGABattleRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// This field is an int, while GameStartGABattleRequest takes opponent_user_id as a long. A
	/// value taken from there must be narrowed before use here, which can lose data above
	/// int.MaxValue.
	/// </summary>
	public int				opponent_user_id;

    private GameReadySimulationGABattleRequest(int opponent_user_id)
    {
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.opponent_user_id = opponent_user_id;
	}

	public static GameReadySimulationGABattleRequest Create(int opponent_user_id)
	{
		return new GameReadySimulationGABattleRequest( opponent_user_id );
	}

	public ServerWebRequest RequestFactory_Common (ServerResponseDelegate	rspDelegate,
												  ServerResponseDelegate	rspErrDelegate,
												  ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
												  ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
												  ServerWebRequestFunctions	funcs,
                                                  string stBaseURL)
	{
		string url = stBaseURL + "game/ReadySimulationGABattle.do";
		UnityEngine.WWWForm wwwform = new UnityEngine.WWWForm();
		
		wwwform.AddField( "opponent_user_id", opponent_user_id.ToString() );
		
		var req=new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameReadySimulationGABattle",funcs);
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
		return new GameReadySimulationGABattleResponse();
	}
}

public class GameReadySimulationGABattleResponse : ServerWebResponse
{
	/// <summary>
	/// A single object preallocated empty, unlike the opponent array in GameReadyGABattleResponse,
	/// which starts null.
	/// </summary>
	public SvGABattleData		opponent_data;

	public GameReadySimulationGABattleResponse()
	{
        opponent_data = new SvGABattleData();
        __type = "GameReadySimulationGABattle";
	}
	
	/// <summary>
	/// If the helper throws, SetException stores the error and opponent_data keeps whatever state
	/// it had reached.
	/// </summary>
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{

        IEnumerator en = ServerResponseParseHelper.ParseClass_GameReadySimulationGABattleResponse(dictionary, this);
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
