/*
 * Sends a list of defence log ids to game/OpenGALog.do; the matching response declares no data
 * fields. Create keeps a reference to the caller's array rather than a copy, so the array's
 * contents when RequestFactory runs are what get posted. ResponseFactory gives a
 * GameOpenGALogResponse that only runs its dedicated parse helper.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameOpenGALogRequest : ServerWebRequestFunctions
{
	public long[]			defence_log_ids;

    private GameOpenGALogRequest(long[] defence_log_ids)
    {
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.defence_log_ids = defence_log_ids;
	}

	public static GameOpenGALogRequest Create(long[] defence_log_ids)
	{
		return new GameOpenGALogRequest(defence_log_ids);
	}

	public ServerWebRequest RequestFactory_Common (ServerResponseDelegate	rspDelegate,
												  ServerResponseDelegate	rspErrDelegate,
												  ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
												  ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
												  ServerWebRequestFunctions	funcs,
                                                  string stBaseURL)
	{
		string url = stBaseURL + "game/OpenGALog.do";
		UnityEngine.WWWForm wwwform = new UnityEngine.WWWForm();
		
		
		// Each id becomes its own field under the same name. For example, {5, 9} posts
		// defence_log_ids=5 and defence_log_ids=9. A null or empty array adds nothing, so the
		// request then goes out with an empty form.
		if (defence_log_ids!=null && defence_log_ids.Length>0)
		{
			foreach (long it in defence_log_ids)
				wwwform.AddField( "defence_log_ids", it.ToString() );
		}
		
		var req=new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameOpenGALog",funcs);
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
		return new GameOpenGALogResponse();
	}
}

/// <summary>
/// Adds no members to ServerWebResponse beyond setting __type in its constructor.
/// </summary>
public class GameOpenGALogResponse : ServerWebResponse
{

    public GameOpenGALogResponse()
	{
		__type = "GameOpenGALog";
	}
	
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{

        IEnumerator en = ServerResponseParseHelper.ParseClass_GameOpenGALogResponse(dictionary, this);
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
