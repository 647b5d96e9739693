/*
 * Sends a request to upgrade one user crew, with a campaign_id and a level, and parses the updated
 * crew into GameUpgradeUserCrewResponse.crew. Create calls the private constructor, which sets the
 * factory delegates. RequestFactory passes NetworkContext.commonURL to RequestFactory_Common,
 * which builds a three-field form and the ServerWebRequest. ResponseFactory supplies the response,
 * and ParseResponse fills it through the generated helper.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// クリスタライズを強化
/// </summary>
// HTTPリクエストクラス
public class GameUpgradeUserCrewRequest : ServerWebRequestFunctions
{
	// クエリパラメータ
		public long		user_crew_id;		// ユーザークリスタライズID
		public int		campaign_id;		// キャンペーンID
		public int		level;		// レベル

	/// <summary>
	/// Create is the only route to this private constructor; all three values are stored without
	/// checks.
	/// </summary>
	private GameUpgradeUserCrewRequest( long user_crew_id, int campaign_id, int level)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;

			// クエリパラメータ格納
				this.user_crew_id = user_crew_id;
				this.campaign_id = campaign_id;
				this.level = level;


	}

	/// <summary>
	/// 生成
	/// </summary>
	public static GameUpgradeUserCrewRequest Create(long user_crew_id, int campaign_id, int level = 0)
	{
		// level defaults to 0 when left out, so Create(42, 1) sends user_crew_id "42", campaign_id
		// "1" and level "0"; the level field is always present in the form.
		return new GameUpgradeUserCrewRequest(user_crew_id, campaign_id, level);
	}
	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler,  ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL + "game/UpgradeUserCrew.do" ;

		WWWForm form = new WWWForm();

			// クエリパラメータ設定
				form.AddField("user_crew_id", user_crew_id.ToString());
				form.AddField("campaign_id", campaign_id.ToString());
				form.AddField("level", level.ToString());


		ServerWebRequest req = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameUpgradeUserCrew", funcs);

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
		return new GameUpgradeUserCrewResponse();
	}

}


// HTTPレスポンスクラス
public class GameUpgradeUserCrewResponse : ServerWebResponse
{

	// レスポンスフィールド
		public SvUserCrewData  		crew;		// crew情報


	/// <summary>
	/// crew is set to a new SvUserCrewData, so it is not null before parsing.
	/// </summary>
	public GameUpgradeUserCrewResponse()
	{

		// レスポンスフィールド初期化
			this.crew = new SvUserCrewData();	
			

		__type = "GameUpgradeUserCrew";

	}

	/// <summary>
	/// レスポンスのパース
	/// </summary>
	public override IEnumerator ParseResponse( Dictionary<string , object> dictionary)
	{


		// The try wraps MoveNext alone, as yield return cannot appear in a try that has a catch;
		// an exception is passed to SetException and parsing stops without rethrowing.
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameUpgradeUserCrewResponse(dictionary, this);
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
			// Each step yields the helper's enumerator object, not its Current value.
			yield return enumerator;
		}

	}

}
