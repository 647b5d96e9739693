/*
 * Sends a quest id to game/OpenTreasureBox.do and receives an SvQuestResultData result. The
 * request object holds only quest_id. Through the delegates bound in its constructor, it builds
 * the ServerWebRequest and a fresh response on demand. ParseResponse passes the reply dictionary
 * and the response to ServerResponseParseHelper and steps through the enumerator that the helper
 * returns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/** リクエスト */
public class GameOpenTreasureBoxRequest : ServerWebRequestFunctions
{
	public int quest_id = 0;

	/// <summary>
	/// The factory methods are bound before quest_id is stored. The order does not matter, since
	/// RequestFactory_Common reads quest_id only when it is invoked.
	/// </summary>
	private GameOpenTreasureBoxRequest( int quest_id )
	{
		this.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(RequestFactory);
		this.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.quest_id = quest_id;
	}

	public static GameOpenTreasureBoxRequest Create( int quest_id )
	{
		return new GameOpenTreasureBoxRequest( quest_id );
	}

	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL + "game/OpenTreasureBox.do";
		WWWForm form = new WWWForm();
		// quest_id is the only form field; 7 is sent as "7".
		form.AddField("quest_id", quest_id.ToString());
		ServerWebRequest req = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameOpenTreasureBox", funcs);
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
		return new GameOpenTreasureBoxResponse();
	}
}

/** レスポンス */
public class GameOpenTreasureBoxResponse : ServerWebResponse
{
	/// <summary>
	/// Allocated at construction, so result is not null when parsing starts.
	/// </summary>
	public SvQuestResultData result = new SvQuestResultData();

	/* コンストラクタ */
	public GameOpenTreasureBoxResponse()
	{
		__type = "GameOpenTreasureBox";
	}

	public override IEnumerator ParseResponse( Dictionary<string, object> dictionary )
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameOpenTreasureBoxResponse(dictionary, this);
		// An exception from MoveNext is recorded through SetException and ends the loop, so it is
		// not rethrown to the caller. C# forbids yield return inside a try with a catch, which
		// keeps the yield outside.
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
