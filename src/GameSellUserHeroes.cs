/*
 * Sends a request to sell a list of user heroes and parses two totals from the reply: one for the
 * heroes and one for their crews. Create calls the private constructor, which sets the factory
 * delegates. RequestFactory passes NetworkContext.commonURL to RequestFactory_Common, which adds
 * one user_hero_id field per array entry. ResponseFactory supplies GameSellUserHeroesResponse,
 * which is filled by the generated helper during ParseResponse.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ユーザー武将を売却
/// </summary>
// HTTPリクエストクラス
public class GameSellUserHeroesRequest : ServerWebRequestFunctions
{
	// クエリパラメータ
		public long[]		user_hero_id;		// ユーザー武将のID

	/// <summary>
	/// Create is the only entry point; the array is stored as passed, not copied.
	/// </summary>
	private GameSellUserHeroesRequest( long[] user_hero_id)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;

			// クエリパラメータ格納
				this.user_hero_id = user_hero_id;


	}

	/// <summary>
	/// 生成
	/// </summary>
	public static GameSellUserHeroesRequest Create(long[] user_hero_id)
	{
		return new GameSellUserHeroesRequest(user_hero_id);
	}
	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler,  ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL + "game/SellUserHeroes.do" ;

		WWWForm form = new WWWForm();

			// クエリパラメータ設定
				if( this.user_hero_id != null && this.user_hero_id.Length > 0){	for( int i = 0; i < this.user_hero_id.Length ; i++ ) { form.AddField("user_hero_id", this.user_hero_id[i].ToString()); }	}


		ServerWebRequest req = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameSellUserHeroes", funcs);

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
		return new GameSellUserHeroesResponse();
	}

}


// HTTPレスポンスクラス
public class GameSellUserHeroesResponse : ServerWebResponse
{

	// レスポンスフィールド
		public int		total_hero_price;		// 売却する武将の売却金額合計
		public int		total_crew_price;		// 習得していたスキルの売却金額合計


	/// <summary>
	/// Both totals are 0 before parsing; they are set apart from each other, so a reader wanting
	/// the full amount adds the two.
	/// </summary>
	public GameSellUserHeroesResponse()
	{

		// レスポンスフィールド初期化
			total_hero_price = 0;	
			total_crew_price = 0;	
			

		__type = "GameSellUserHeroes";

	}

	/// <summary>
	/// レスポンスのパース
	/// </summary>
	public override IEnumerator ParseResponse( Dictionary<string , object> dictionary)
	{


		// yield return cannot go inside a try that has a catch, so only MoveNext is guarded; a
		// thrown exception is stored with SetException and ends parsing.
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameSellUserHeroesResponse(dictionary, this);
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
			// The helper's enumerator object is yielded, not its Current value.
			yield return enumerator;
		}

	}

}
