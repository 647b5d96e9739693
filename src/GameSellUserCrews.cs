/*
 * Sends a request to sell a list of user crews and parses the reply's total_price. Create calls
 * the private constructor, which sets the factory delegates. RequestFactory passes
 * NetworkContext.commonURL to RequestFactory_Common, which adds one user_crew_id field per array
 * entry. ResponseFactory supplies GameSellUserCrewsResponse, and its ParseResponse runs the
 * generated helper and records any exception on the response.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ユーザークリスタライズを売却
/// </summary>
// HTTPリクエストクラス
public class GameSellUserCrewsRequest : ServerWebRequestFunctions
{
	// クエリパラメータ
		public long[]		user_crew_id;		// ユーザークリスタライズID

	/// <summary>
	/// The id array is held by reference until RequestFactory_Common reads it, so edits made in
	/// between are sent.
	/// </summary>
	private GameSellUserCrewsRequest( long[] user_crew_id)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;

			// クエリパラメータ格納
				this.user_crew_id = user_crew_id;


	}

	/// <summary>
	/// 生成
	/// </summary>
	public static GameSellUserCrewsRequest Create(long[] user_crew_id)
	{
		return new GameSellUserCrewsRequest(user_crew_id);
	}
	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler,  ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL + "game/SellUserCrews.do" ;

		WWWForm form = new WWWForm();

			// クエリパラメータ設定
				if( this.user_crew_id != null && this.user_crew_id.Length > 0){	for( int i = 0; i < this.user_crew_id.Length ; i++ ) { form.AddField("user_crew_id", this.user_crew_id[i].ToString()); }	}


		ServerWebRequest req = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameSellUserCrews", funcs);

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
		return new GameSellUserCrewsResponse();
	}

}


// HTTPレスポンスクラス
public class GameSellUserCrewsResponse : ServerWebResponse
{

	// レスポンスフィールド
		public int		total_price;		// 合計金額


	/// <summary>
	/// total_price is 0 before ParseResponse runs.
	/// </summary>
	public GameSellUserCrewsResponse()
	{

		// レスポンスフィールド初期化
			total_price = 0;	
			

		__type = "GameSellUserCrews";

	}

	/// <summary>
	/// レスポンスのパース
	/// </summary>
	public override IEnumerator ParseResponse( Dictionary<string , object> dictionary)
	{


		// The try covers only MoveNext because yield return may not appear in a try with a catch.
		// Any exception is passed to SetException and the loop ends without rethrowing.
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameSellUserCrewsResponse(dictionary, this);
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
