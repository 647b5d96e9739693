/*
 * Sends a request that moves the heroes listed in user_hero_id to the lounge numbered to_lounge,
 * and parses a reply with no fields of its own. Create calls the private constructor, which sets
 * the factory delegates. RequestFactory passes NetworkContext.commonURL to RequestFactory_Common,
 * which writes to_lounge first and then one field per hero id. ResponseFactory gives the
 * GameSetHeroLoungeResponse that the generated helper parses.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 武将のロビー配置の設定
/// </summary>
// HTTPリクエストクラス
public class GameSetHeroLoungeRequest : ServerWebRequestFunctions
{
	// クエリパラメータ
		public int		to_lounge;		// 移動先ロビー
		public long[]		user_hero_id;		// ユーザー武将のID

	/// <summary>
	/// The private constructor leaves Create as the only way in; the hero array is kept by
	/// reference.
	/// </summary>
	private GameSetHeroLoungeRequest( int to_lounge, long[] user_hero_id)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;

			// クエリパラメータ格納
				this.to_lounge = to_lounge;
				this.user_hero_id = user_hero_id;


	}

	/// <summary>
	/// 生成
	/// </summary>
	public static GameSetHeroLoungeRequest Create(int to_lounge, long[] user_hero_id)
	{
		return new GameSetHeroLoungeRequest(to_lounge, user_hero_id);
	}
	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler,  ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL + "game/SetHeroLounge.do" ;

		WWWForm form = new WWWForm();

			// クエリパラメータ設定
				form.AddField("to_lounge", to_lounge.ToString());
				// Ids repeat under one key after to_lounge: to_lounge 2 with {30, 31} gives "2",
				// then "30" and "31". A null or empty array sends to_lounge alone.
				if( this.user_hero_id != null && this.user_hero_id.Length > 0){	for( int i = 0; i < this.user_hero_id.Length ; i++ ) { form.AddField("user_hero_id", this.user_hero_id[i].ToString()); }	}


		// The name "GameSetHeroLounge" is the same string the response stores in __type.
		ServerWebRequest req = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameSetHeroLounge", funcs);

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
		return new GameSetHeroLoungeResponse();
	}

}


// HTTPレスポンスクラス
public class GameSetHeroLoungeResponse : ServerWebResponse
{

	// レスポンスフィールド
	

	public GameSetHeroLoungeResponse()
	{

		// レスポンスフィールド初期化
			

		__type = "GameSetHeroLounge";

	}

	/// <summary>
	/// レスポンスのパース
	/// </summary>
	public override IEnumerator ParseResponse( Dictionary<string , object> dictionary)
	{



		// Only MoveNext is inside the try because C# forbids yield return in a try with a catch; a
		// helper exception goes to SetException and the loop stops.
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameSetHeroLoungeResponse(dictionary, this);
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
			// Each step yields the helper's enumerator object itself.
			yield return enumerator;
		}

	}

}
