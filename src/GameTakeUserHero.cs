/*
 * Sends a request for the hero-boarding endpoint, with the target user ship as its only parameter,
 * and parses a reply with no fields of its own. Create calls the private constructor, which sets
 * the factory delegates. RequestFactory passes NetworkContext.commonURL to RequestFactory_Common,
 * which builds the form and the ServerWebRequest. ResponseFactory supplies
 * GameTakeUserHeroResponse, which ParseResponse fills through the generated helper.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ユーザー船に武将を搭乗させる
/// </summary>
// HTTPリクエストクラス
public class GameTakeUserHeroRequest : ServerWebRequestFunctions
{
	// クエリパラメータ
		public long		user_ship_id;		// 搭乗させるユーザー船のID

	/// <summary>
	/// Create is the only caller of this private constructor, so the factory delegates are set on
	/// every instance.
	/// </summary>
	private GameTakeUserHeroRequest( long user_ship_id)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;

			// クエリパラメータ格納
				this.user_ship_id = user_ship_id;


	}

	/// <summary>
	/// 生成
	/// </summary>
	public static GameTakeUserHeroRequest Create(long user_ship_id)
	{
		return new GameTakeUserHeroRequest(user_ship_id);
	}
	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler,  ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL + "game/TakeUserHero.do" ;

		WWWForm form = new WWWForm();

			// クエリパラメータ設定
				form.AddField("user_ship_id", user_ship_id.ToString());


		// The request name "GameTakeUserHero" is the same string the response uses as __type.
		ServerWebRequest req = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameTakeUserHero", funcs);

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
		return new GameTakeUserHeroResponse();
	}

}


// HTTPレスポンスクラス
public class GameTakeUserHeroResponse : ServerWebResponse
{

	// レスポンスフィールド
	

	public GameTakeUserHeroResponse()
	{

		// レスポンスフィールド初期化
			

		__type = "GameTakeUserHero";

	}

	/// <summary>
	/// レスポンスのパース
	/// </summary>
	public override IEnumerator ParseResponse( Dictionary<string , object> dictionary)
	{



		// Because C# disallows yield return inside a try with a catch, only MoveNext is guarded; a
		// helper exception is stored by SetException and the loop ends.
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameTakeUserHeroResponse(dictionary, this);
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
			// The yielded value is the helper's enumerator object itself.
			yield return enumerator;
		}

	}

}
