/*
 * Requests gacha data from game/Gacha.do without sending any parameters of its own. Create binds
 * the factory delegates, and RequestFactory targets NetworkContext.commonURL. The reply is parsed
 * into a GameGachaResponse, whose fields start as null, zeros and an empty string until the shared
 * helper fills them.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameGachaRequest : ServerWebRequestFunctions
{

    private GameGachaRequest()
    {
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
	}

	public static GameGachaRequest Create()
	{
		return new GameGachaRequest();
	}

	public ServerWebRequest RequestFactory_Common (ServerResponseDelegate	rspDelegate,
												  ServerResponseDelegate	rspErrDelegate,
												  ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
												  ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
												  ServerWebRequestFunctions	funcs,
                                                  string stBaseURL)
	{
		string url = stBaseURL + "game/Gacha.do";
		// No AddField calls follow, so the form reaches ServerWebRequest empty.
		UnityEngine.WWWForm wwwform = new UnityEngine.WWWForm();
		
		
		var req=new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGacha",funcs);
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
		return new GameGachaResponse();
	}
}

public class GameGachaResponse : ServerWebResponse
{
	/// <summary>
	/// packs starts as null rather than an empty array. It stays null unless the parse helper
	/// assigns it, so code reading it must check for null before indexing.
	/// </summary>
	public SvGachaPack[]			packs;
	public int						cp_num;
	public int						ticket_num;
	public string					lineup_explanation;

    public GameGachaResponse()
	{
		packs = null;
		cp_num = 0;
		ticket_num = 0;
		lineup_explanation = string.Empty;
		__type = "GameGacha";
	}
	
	/// <summary>
	/// This is the same stepping wrapper as the other responses. A failure inside the helper is
	/// recorded with SetException and stops iteration early, so callers do not see it as a thrown
	/// exception.
	/// </summary>
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{

        IEnumerator en = ServerResponseParseHelper.ParseClass_GameGachaResponse(dictionary, this);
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
