/*
 * Posts an empty form to the same game/ReadyGABattle.do endpoint that GameReadyGABattleRequest
 * uses, but under its own tag and with its own fieldless response type. Create wires the
 * delegates, and RequestFactory uses NetworkContext.commonURL. ResponseFactory creates
 * GameReadyGABattleDummyResponse.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameReadyGABattleDummyRequest : ServerWebRequestFunctions
{

    private GameReadyGABattleDummyRequest()
    {
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
	}

	public static GameReadyGABattleDummyRequest Create()
	{
		return new GameReadyGABattleDummyRequest();
	}

	public ServerWebRequest RequestFactory_Common (ServerResponseDelegate	rspDelegate,
												  ServerResponseDelegate	rspErrDelegate,
												  ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
												  ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
												  ServerWebRequestFunctions	funcs,
                                                  string stBaseURL)
	{
		// This is the same path as GameReadyGABattle. Here revenge_log_id, ready_count and
		// ready_set are absent from the form, and the tag GameReadyGABattleDummy is the only other
		// difference in the request.
		string url = stBaseURL + "game/ReadyGABattle.do";
		UnityEngine.WWWForm wwwform = new UnityEngine.WWWForm();
		
		
		var req=new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameReadyGABattleDummy",funcs);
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
		return new GameReadyGABattleDummyResponse();
	}
}

/// <summary>
/// Declares no data fields of its own. ParseResponse still runs the dedicated
/// ParseClass_GameReadyGABattleDummyResponse helper and records any exception it throws.
/// </summary>
public class GameReadyGABattleDummyResponse : ServerWebResponse
{

    public GameReadyGABattleDummyResponse()
	{
		__type = "GameReadyGABattleDummy";
	}
	
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{

        IEnumerator en = ServerResponseParseHelper.ParseClass_GameReadyGABattleDummyResponse(dictionary, this);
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
