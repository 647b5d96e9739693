/*
 * Asks game/OpenSpecialQuest.do to open a special quest and reads back a quest id. Create stores
 * special_quest_id, and RequestFactory_Common sends it as the single form field. ResponseFactory
 * supplies a blank response. Its ParseResponse passes that response and the decoded reply to
 * ServerResponseParseHelper.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/** リクエスト */
public class GameOpenSpecialQuestRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// Sent under the key special_quest_id, while the reply uses the separate field quest_id.
	/// </summary>
	public int special_quest_id = 0;

	private GameOpenSpecialQuestRequest( int special_quest_id )
	{
		this.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(RequestFactory);
		this.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.special_quest_id = special_quest_id;
	}

	public static GameOpenSpecialQuestRequest Create( int special_quest_id )
	{
		return new GameOpenSpecialQuestRequest( special_quest_id );
	}

	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// Calling RequestFactory_Common with another stBaseURL reuses the same path and form
		// against a different base.
		string url = stBaseURL + "game/OpenSpecialQuest.do";
		WWWForm form = new WWWForm();
		// For example, 301 is sent as "301".
		form.AddField("special_quest_id", special_quest_id.ToString());
		ServerWebRequest req = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameOpenSpecialQuest", funcs);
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
		return new GameOpenSpecialQuestResponse();
	}
}

/** レスポンス */
public class GameOpenSpecialQuestResponse : ServerWebResponse
{
	/// <summary>
	/// Stays 0 unless the parse step assigns it.
	/// </summary>
	public int quest_id = 0;

	/* コンストラクタ */
	public GameOpenSpecialQuestResponse()
	{
		__type = "GameOpenSpecialQuest";
	}

	public override IEnumerator ParseResponse( Dictionary<string, object> dictionary )
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameOpenSpecialQuestResponse(dictionary, this);
		// Only MoveNext is guarded, because C# does not allow yield return within a try block that
		// has a catch clause. A thrown exception goes to SetException rather than to the running
		// coroutine.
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
