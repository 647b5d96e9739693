/*
 * Sends a debug request that marks the quest given by quest_id as cleared, then parses a reply
 * with no fields of its own. Create calls the private constructor, which puts RequestFactory and
 * ResponseFactory into the inherited delegate fields. RequestFactory passes
 * NetworkContext.commonURL to RequestFactory_Common, which builds the form and the
 * ServerWebRequest. ResponseFactory supplies the DbgDbgClearUserQuestResponse, and its
 * ParseResponse runs a helper enumerator step by step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 指定のクエストをクリア済にする
/// </summary>
// HTTPリクエストクラス
public class DbgDbgClearUserQuestRequest : ServerWebRequestFunctions
{
	// クエリパラメータ
		public int		quest_id;		// クエストID

	/// <summary>
	/// The constructor is private, so Create is the only way to get an instance, and both delegates
	/// are always set once it returns.
	/// </summary>
	private DbgDbgClearUserQuestRequest( int quest_id)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;

			// クエリパラメータ格納
				this.quest_id = quest_id;


	}

	/// <summary>
	/// 生成
	/// </summary>
	public static DbgDbgClearUserQuestRequest Create(int quest_id)
	{
		return new DbgDbgClearUserQuestRequest(quest_id);
	}
	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler,  ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// The base URL is joined to the path as is, so the base must already end with whatever
		// separator the endpoint path needs.
		string url = stBaseURL + "dbg/DbgClearUserQuest.do" ;

		WWWForm form = new WWWForm();

			// クエリパラメータ設定
				form.AddField("quest_id", quest_id.ToString());


		// The name passed here is the same string the response constructor stores in __type.
		ServerWebRequest req = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "DbgDbgClearUserQuest", funcs);

		req.sessionExist = true;
		req.ServerType = SERVER_TYPE.SIM;

		return req;
	}

	public ServerWebRequest RequestFactory( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler,  ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)	
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL );
	}

	/// <summary>
	/// レスポンスインスタンス生成
	/// </summary>
	public static ServerWebResponse ResponseFactory()	
	{
		return new DbgDbgClearUserQuestResponse();
	}

}


// HTTPレスポンスクラス
public class DbgDbgClearUserQuestResponse : ServerWebResponse
{

	// レスポンスフィールド
	

	public DbgDbgClearUserQuestResponse()
	{

		// レスポンスフィールド初期化
			

		__type = "DbgDbgClearUserQuest";

	}

	/// <summary>
	/// レスポンスのパース
	/// </summary>
	public override IEnumerator ParseResponse( Dictionary<string , object> dictionary)
	{



		// C# does not allow yield return inside a try block that has a catch, so only MoveNext is
		// guarded; a helper exception is stored with SetException and ends the loop instead of
		// reaching the caller.
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_DbgDbgClearUserQuestResponse(dictionary, this);
		while(true)
		{
			try
			{
				if ( !enumerator.MoveNext() )
				{
					break;
				}
			}
			catch (System.Exception ex)
			{
				this.SetException(ex);
				break;
			}
			// Each step yields the helper's enumerator object itself, not its Current value.
			yield return enumerator;
		}

	}

}
