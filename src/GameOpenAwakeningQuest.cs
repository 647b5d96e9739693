/*
 * Builds and decodes one server call that sends a hero id to game/OpenAwakeningQuest.do and reads
 * back a quest id. Create returns a request whose constructor binds RequestFactory and
 * ResponseFactory to inherited delegates, so nothing is built until a caller invokes those
 * delegates. RequestFactory_Common assembles the form and the URL. The response object hands
 * itself and the decoded reply dictionary to ServerResponseParseHelper through ParseResponse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/** リクエスト */
public class GameOpenAwakeningQuestRequest : ServerWebRequestFunctions
{
	public int hero_id = 0;

	/// <summary>
	/// Private, so instances come only from Create; the 0 default on hero_id is always replaced
	/// here.
	/// </summary>
	private GameOpenAwakeningQuestRequest( int hero_id )
	{
		this.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(RequestFactory);
		this.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.hero_id = hero_id;
	}

	public static GameOpenAwakeningQuestRequest Create( int hero_id )
	{
		return new GameOpenAwakeningQuestRequest( hero_id );
	}

	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// The path is appended with no separator, so stBaseURL must already end in a slash.
		string url = stBaseURL + "game/OpenAwakeningQuest.do";
		WWWForm form = new WWWForm();
		// A hero_id of 12 goes out as the text "12".
		form.AddField("hero_id", hero_id.ToString());
		ServerWebRequest req = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameOpenAwakeningQuest", funcs);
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
		return new GameOpenAwakeningQuestResponse();
	}
}

/** レスポンス */
public class GameOpenAwakeningQuestResponse : ServerWebResponse
{
	public int quest_id = 0;

	/* コンストラクタ */
	public GameOpenAwakeningQuestResponse()
	{
		__type = "GameOpenAwakeningQuest";
	}

	public override IEnumerator ParseResponse( Dictionary<string, object> dictionary )
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameOpenAwakeningQuestResponse(dictionary, this);
		// C# forbids yield return inside a try block that has a catch, so only MoveNext is
		// guarded. An exception is handed to SetException and ends parsing instead of escaping to
		// the coroutine.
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
