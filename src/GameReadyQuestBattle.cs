/*
 * Requests game/ReadyQuestBattle.do for a quest id and decodes enemy ships, an enemy position and
 * direction, and a helper list. Create keeps quest_id. The delegates bound in the private
 * constructor build the form request and a blank response on demand. ParseResponse drives
 * ServerResponseParseHelper over the decoded dictionary.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/** リクエスト */
public class GameReadyQuestBattleRequest : ServerWebRequestFunctions
{
	public int quest_id = 0;

	private GameReadyQuestBattleRequest( int quest_id )
	{
		this.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(RequestFactory);
		this.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.quest_id = quest_id;
	}

	public static GameReadyQuestBattleRequest Create( int quest_id )
	{
		return new GameReadyQuestBattleRequest( quest_id );
	}

	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL + "game/ReadyQuestBattle.do";
		WWWForm form = new WWWForm();
		// A quest_id of 8 goes out as "8".
		form.AddField("quest_id", quest_id.ToString());
		ServerWebRequest req = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameReadyQuestBattle", funcs);
		req.sessionExist = true;
		req.ServerType = SERVER_TYPE.SIM;
		return req;
	}

	public ServerWebRequest RequestFactory( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameReadyQuestBattleResponse();
	}
}

/** レスポンス */
public class GameReadyQuestBattleResponse : ServerWebResponse
{
	public SvShipAllData[] enemy_ships = null;
	/// <summary>
	/// These three floats default to 0f, so an unassigned value cannot be told apart from a real
	/// zero.
	/// </summary>
	public float enemy_pos_x = 0f;
	public float enemy_pos_y = 0f;
	public float enemy_dir = 0f;
	/// <summary>
	/// Like enemy_ships, null until assigned.
	/// </summary>
	public SvFriendProfileData[] helper_list = null;

	/* コンストラクタ */
	public GameReadyQuestBattleResponse()
	{
		__type = "GameReadyQuestBattle";
	}

	public override IEnumerator ParseResponse( Dictionary<string, object> dictionary )
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameReadyQuestBattleResponse(dictionary, this);
		// A thrown exception is recorded with SetException and stops the loop, so the caller's
		// iteration simply ends instead of seeing the exception.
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
