/*
 * Sends one quest id to game/OpenLockQuest.do and parses a reply that adds no fields to
 * ServerWebResponse. The request's constructor binds RequestFactory and ResponseFactory to
 * inherited delegates. RequestFactory fixes the base URL to NetworkContext.commonURL and defers to
 * RequestFactory_Common.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/** リクエスト */
public class GameOpenLockQuestRequest : ServerWebRequestFunctions
{
	public int quest_id = 0;

	/// <summary>
	/// Reachable only through Create, which forwards its argument unchanged.
	/// </summary>
	private GameOpenLockQuestRequest( int quest_id )
	{
		this.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(RequestFactory);
		this.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.quest_id = quest_id;
	}

	public static GameOpenLockQuestRequest Create( int quest_id )
	{
		return new GameOpenLockQuestRequest( quest_id );
	}

	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// stBaseURL is concatenated as is, so it needs its trailing slash.
		string url = stBaseURL + "game/OpenLockQuest.do";
		WWWForm form = new WWWForm();
		form.AddField("quest_id", quest_id.ToString());
		// The name "GameOpenLockQuest" matches the __type set in the response constructor.
		ServerWebRequest req = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameOpenLockQuest", funcs);
		req.sessionExist = true;
		req.ServerType = SERVER_TYPE.SIM;
		return req;
	}

	public ServerWebRequest RequestFactory( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameOpenLockQuestResponse();
	}
}

/** レスポンス */
public class GameOpenLockQuestResponse : ServerWebResponse
{

	/* コンストラクタ */
	public GameOpenLockQuestResponse()
	{
		// With no fields of its own, this response carries only what ServerWebResponse holds.
		__type = "GameOpenLockQuest";
	}

	public override IEnumerator ParseResponse( Dictionary<string, object> dictionary )
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameOpenLockQuestResponse(dictionary, this);
		// Each successful MoveNext yields the helper's enumerator itself, so the caller's
		// coroutine steps along with it. When the helper finishes or throws, the loop breaks and
		// iteration stops.
		while(true) {
			try {
				if(!enumerator.MoveNext())
					break;
			}
			catch(System.Exception ex) {
				SetException(ex);
				break;
			}
			yield return enumerator;
		}
	}
}
