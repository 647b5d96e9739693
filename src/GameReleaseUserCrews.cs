/*
 * Sends the ids of user crews to be released, along with a campaign_id, and parses a reply with no
 * fields of its own. Create and the private constructor set the factory delegates. RequestFactory
 * uses NetworkContext.commonURL, and RequestFactory_Common writes one form field per id.
 * ResponseFactory supplies GameReleaseUserCrewsResponse, whose ParseResponse runs the generated
 * helper and stores any exception on the response.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ユーザーのクリスタライズを解除
/// </summary>
// HTTPリクエストクラス
public class GameReleaseUserCrewsRequest : ServerWebRequestFunctions
{
	// クエリパラメータ
		public long[]		user_crew_id;		// ユーザークリスタライズID
		public int		campaign_id;		// キャンペーンID

	/// <summary>
	/// The array is kept by reference, not copied, so changing it after Create but before the
	/// request is built changes what gets sent.
	/// </summary>
	private GameReleaseUserCrewsRequest( long[] user_crew_id, int campaign_id)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;

			// クエリパラメータ格納
				this.user_crew_id = user_crew_id;
				this.campaign_id = campaign_id;


	}

	/// <summary>
	/// 生成
	/// </summary>
	public static GameReleaseUserCrewsRequest Create(long[] user_crew_id, int campaign_id)
	{
		return new GameReleaseUserCrewsRequest(user_crew_id, campaign_id);
	}
	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler,  ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL + "game/ReleaseUserCrews.do" ;

		WWWForm form = new WWWForm();

			// クエリパラメータ設定
				if( this.user_crew_id != null && this.user_crew_id.Length > 0){	for( int i = 0; i < this.user_crew_id.Length ; i++ ) { form.AddField("user_crew_id", this.user_crew_id[i].ToString()); }	}
				// campaign_id is always sent, even when no crew ids were added above.
				form.AddField("campaign_id", campaign_id.ToString());


		ServerWebRequest req = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameReleaseUserCrews", funcs);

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
		return new GameReleaseUserCrewsResponse();
	}

}


// HTTPレスポンスクラス
public class GameReleaseUserCrewsResponse : ServerWebResponse
{

	// レスポンスフィールド
	

	public GameReleaseUserCrewsResponse()
	{

		// レスポンスフィールド初期化
			

		__type = "GameReleaseUserCrews";

	}

	/// <summary>
	/// レスポンスのパース
	/// </summary>
	public override IEnumerator ParseResponse( Dictionary<string , object> dictionary)
	{



        // MoveNext alone is guarded because C# rejects yield return inside a try with a catch; on
        // an exception, SetException stores it and the loop ends.
        IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameReleaseUserCrewsResponse(dictionary, this);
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
			yield return enumerator;
		}

	}

}
