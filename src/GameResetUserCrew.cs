/*
 * Sends a request that resets the level of one user crew, chosen by user_crew_id, and parses the
 * updated crew data into GameResetUserCrewResponse.crew. Create calls the private constructor,
 * which sets the factory delegates. RequestFactory passes NetworkContext.commonURL to
 * RequestFactory_Common, which builds the single-field form and the ServerWebRequest.
 * ResponseFactory creates the response, and ParseResponse fills it through the generated helper.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ユーザークリスタライズのレベルをリセット
/// </summary>
// HTTPリクエストクラス
public class GameResetUserCrewRequest : ServerWebRequestFunctions
{
	// クエリパラメータ
		public long		user_crew_id;		// ユーザークリスタライズID

	/// <summary>
	/// Because this constructor is private, Create is the only way to build the request.
	/// </summary>
	private GameResetUserCrewRequest( long user_crew_id)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;

			// クエリパラメータ格納
				this.user_crew_id = user_crew_id;


	}

	/// <summary>
	/// 生成
	/// </summary>
	public static GameResetUserCrewRequest Create(long user_crew_id)
	{
		return new GameResetUserCrewRequest(user_crew_id);
	}
	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler,  ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL + "game/ResetUserCrew.do" ;

		WWWForm form = new WWWForm();

			// クエリパラメータ設定
				form.AddField("user_crew_id", user_crew_id.ToString());


		ServerWebRequest req = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameResetUserCrew", funcs);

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
		return new GameResetUserCrewResponse();
	}

}


// HTTPレスポンスクラス
public class GameResetUserCrewResponse : ServerWebResponse
{

	// レスポンスフィールド
		public SvUserCrewData  		crew;		// crew情報


	/// <summary>
	/// crew starts as a new SvUserCrewData, so it is not null even before parsing.
	/// </summary>
	public GameResetUserCrewResponse()
	{

		// レスポンスフィールド初期化
			this.crew = new SvUserCrewData();	
			

		__type = "GameResetUserCrew";

	}

	/// <summary>
	/// レスポンスのパース
	/// </summary>
	public override IEnumerator ParseResponse( Dictionary<string , object> dictionary)
	{


		// C# will not compile yield return inside a try that has a catch, so only the MoveNext
		// call is wrapped; an exception goes to SetException and stops parsing.
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameResetUserCrewResponse(dictionary, this);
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
			// Yields the helper's enumerator object, not the value it produced.
			yield return enumerator;
		}

	}

}
