/*
 * Requests GA battle logs from game/GetGALog.do with an empty form and parses the answer into
 * separate attack and defence arrays. Create wires the factory delegates, and RequestFactory
 * targets NetworkContext.commonURL. ResponseFactory creates the GameGetGALogResponse that the
 * parse helper writes into.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameGetGALogRequest : ServerWebRequestFunctions
{

    private GameGetGALogRequest()
    {
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
	}

	public static GameGetGALogRequest Create()
	{
		return new GameGetGALogRequest();
	}

	public ServerWebRequest RequestFactory_Common (ServerResponseDelegate	rspDelegate,
												  ServerResponseDelegate	rspErrDelegate,
												  ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
												  ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
												  ServerWebRequestFunctions	funcs,
                                                  string stBaseURL)
	{
		string url = stBaseURL + "game/GetGALog.do";
		UnityEngine.WWWForm wwwform = new UnityEngine.WWWForm();
		
		
		// The tag string here equals the response's __type, which pairs this request with
		// GameGetGALogResponse.
		var req=new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetGALog",funcs);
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
		return new GameGetGALogResponse();
	}
}

public class GameGetGALogResponse : ServerWebResponse
{
	/// <summary>
	/// Both arrays start null and remain null unless the helper assigns them. Check each one before
	/// iterating, since either can be missing independently of the other.
	/// </summary>
	public SvGABattleAttackLog[] logs_attack;
	public SvGABattleDefenceLog[] logs_defence;

    public GameGetGALogResponse()
	{
		logs_attack = null;
		logs_defence = null;
		__type = "GameGetGALog";
	}
	
	/// <summary>
	/// Exceptions thrown while the helper runs are captured by SetException rather than propagated,
	/// and iteration stops at that step.
	/// </summary>
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{

        IEnumerator en = ServerResponseParseHelper.ParseClass_GameGetGALogResponse(dictionary, this);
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
