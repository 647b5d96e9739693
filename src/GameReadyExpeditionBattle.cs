/*
 * Requests game/ReadyExpeditionBattle.do for a quest id and decodes the enemy ships, helper list
 * and expedition save data it returns. The request object holds only quest_id and builds the form
 * request when its bound delegate is invoked. ParseResponse steps ServerResponseParseHelper over
 * the reply and stops on the first exception.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/** リクエスト */
public class GameReadyExpeditionBattleRequest : ServerWebRequestFunctions
{
	public int quest_id = 0;

	private GameReadyExpeditionBattleRequest( int quest_id )
	{
		this.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(RequestFactory);
		this.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.quest_id = quest_id;
	}

	public static GameReadyExpeditionBattleRequest Create( int quest_id )
	{
		return new GameReadyExpeditionBattleRequest( quest_id );
	}

	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL + "game/ReadyExpeditionBattle.do";
		WWWForm form = new WWWForm();
		// quest_id 15 is sent as "15", the only form field.
		form.AddField("quest_id", quest_id.ToString());
		ServerWebRequest req = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameReadyExpeditionBattle", funcs);
		req.sessionExist = true;
		req.ServerType = SERVER_TYPE.SIM;
		return req;
	}

	public ServerWebRequest RequestFactory( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// Uses NetworkContext.commonURL as it stands when this delegate is invoked.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameReadyExpeditionBattleResponse();
	}
}

/** レスポンス */
public class GameReadyExpeditionBattleResponse : ServerWebResponse
{
	/// <summary>
	/// Both arrays start null, unlike save_data, so readers must handle null until they are
	/// assigned.
	/// </summary>
	public SvShipAllData[] enemy_ships = null;
	public SvFriendProfileData[] helper_list = null;
	/// <summary>
	/// Allocated at construction, so it is not null when parsing starts.
	/// </summary>
	public SvExpeditionSaveData save_data = new SvExpeditionSaveData();

	/* コンストラクタ */
	public GameReadyExpeditionBattleResponse()
	{
		__type = "GameReadyExpeditionBattle";
	}

	public override IEnumerator ParseResponse( Dictionary<string, object> dictionary )
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameReadyExpeditionBattleResponse(dictionary, this);
		// Only MoveNext is inside the try, because C# forbids yield return in a try with a catch.
		// Each yield hands the helper's enumerator to the caller.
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
