/*
 * Sends a request that makes one user hero, given by user_hero_id, the leader, and parses a reply
 * with no fields of its own. Create calls the private constructor, which sets the factory
 * delegates. RequestFactory passes NetworkContext.commonURL to RequestFactory_Common, which builds
 * a one-field form and the ServerWebRequest. ResponseFactory supplies GameSetLeaderResponse, whose
 * ParseResponse runs the generated helper.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 武将をリーダーに設定
/// </summary>
// HTTPリクエストクラス
public class GameSetLeaderRequest : ServerWebRequestFunctions
{
	// クエリパラメータ
		public long		user_hero_id;		// ユーザー武将のID

	/// <summary>
	/// Being private, this constructor can be reached only through Create, so both delegates are
	/// always set.
	/// </summary>
	private GameSetLeaderRequest( long user_hero_id)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;

			// クエリパラメータ格納
				this.user_hero_id = user_hero_id;


	}

	/// <summary>
	/// 生成
	/// </summary>
	public static GameSetLeaderRequest Create(long user_hero_id)
	{
		return new GameSetLeaderRequest( user_hero_id);
	}
	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler,  ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL + "game/SetLeader.do" ;

		WWWForm form = new WWWForm();

			// クエリパラメータ設定
				form.AddField("user_hero_id", user_hero_id.ToString());


		// "GameSetLeader" here matches the __type string set by the response constructor.
		ServerWebRequest req = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameSetLeader", funcs);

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
		return new GameSetLeaderResponse();
	}

}


// HTTPレスポンスクラス
public class GameSetLeaderResponse : ServerWebResponse
{

	// レスポンスフィールド
	

	public GameSetLeaderResponse()
	{

		// レスポンスフィールド初期化
			

		__type = "GameSetLeader";

	}

	/// <summary>
	/// レスポンスのパース
	/// </summary>
	public override IEnumerator ParseResponse( Dictionary<string , object> dictionary)
	{



		// yield return is not allowed in a try that has a catch, so the try covers MoveNext alone;
		// an exception is recorded with SetException and parsing ends.
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameSetLeaderResponse(dictionary, this);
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
			// Yields the helper's enumerator object, not its Current.
			yield return enumerator;
		}

	}

}
