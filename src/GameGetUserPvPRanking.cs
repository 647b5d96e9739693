using System;
using System.Collections;
using System.Collections.Generic;
#if UNITY_DEBUG
using UnityEngine ;
#endif

//-----------------------------------------------------------

public class GameGetUserPvPRankingRequest : ServerWebRequestFunctions
{
	// コンストラクタ

	public int top_num  ;
	private GameGetUserPvPRankingRequest(
		int top_num)
	{
		ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);


		this.top_num = top_num;
	}

	//-----------------------------------------------------------

	public static GameGetUserPvPRankingRequest Create (
		int top_num)
	{
		return new GameGetUserPvPRankingRequest (top_num);
	}

	//-----------------------------------------------------------

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate			rspDelegate,
	                                              ServerResponseDelegate			rspErrDelegate,
	                                              ServerWebAccessManager.ErrorMessageHandler	errmsgHandler,
	                                              ServerWebAccessManager.ErrorMessageHandler	errmsgHandlerFatal,
	                                              ServerWebRequestFunctions			funcs,
	                                              string stBaseURL)
	{
		string url = stBaseURL + "game/GetUserPvPRanking.do";
		UnityEngine.WWWForm form = new UnityEngine.WWWForm();
		form.AddField("top_num", top_num.ToString() );

		ServerWebRequest w = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetUserPvPRanking", funcs);
		w.sessionExist = true;
		w.ServerType = SERVER_TYPE.SIM;
		return w;
	}
	public ServerWebRequest RequestFactory(ServerResponseDelegate			rspDelegate,
	                                       ServerResponseDelegate			rspErrDelegate,
	                                       ServerWebAccessManager.ErrorMessageHandler	errmsgHandler,
	                                       ServerWebAccessManager.ErrorMessageHandler	errmsgHandlerFatal,
	                                       ServerWebRequestFunctions			funcs)
	{
		return RequestFactory_Common ( rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal,
		                              funcs, NetworkContext.commonURL);
	}

	//-----------------------------------------------------------

	public static ServerWebResponse ResponseFactory() { return new GameGetUserPvPRankingResponse(); }
}

//------------------------------------------------------------

public class GameGetUserPvPRankingResponse : ServerWebResponse
{
	// コンストラクタ
	public int              ranking_id                 ;
	public long             start_time                 ;
	public long             end_time                   ;
	public long             start_reward_time          ;
	public long             end_reward_time            ;
	public SvRankingPlayer[]  top_players               ;
	public SvRankingPlayer[]  near_players              ;
	public SvRankingReward[]  reward_list               ;

	public GameGetUserPvPRankingResponse()
	{
		ranking_id = 0;
		start_time = 0;
		end_time = 0;
		start_reward_time = 0;
		end_reward_time = 0;
		top_players = null;
		near_players = null;
		reward_list = null;

		__type = "GameGetUserPvPRanking";
	}

	//-----------------------------------------------------------

	// レスポンスパース用
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary) {
		IEnumerator e = ServerResponseParseHelper.ParseClass_GameGetUserPvPRankingResponse(dictionary, this);
		while(true) {
			try {
				if (!e.MoveNext()) break;
			} catch( Exception ex ) {
				SetException(ex);
				break;
			}
			yield return e;
		}
	}
}
