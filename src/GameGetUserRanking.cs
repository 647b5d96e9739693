using System;
using System.Collections;
using System.Collections.Generic;
#if UNITY_DEBUG
using UnityEngine ;
#endif

//-----------------------------------------------------------

public class GameGetUserRankingRequest : ServerWebRequestFunctions
{
	// コンストラクタ

	public int top_num  ;
	public int ranking_id  ;
	private GameGetUserRankingRequest(
		int top_num,
		int ranking_id)
	{
		ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);


		this.top_num = top_num;
		this.ranking_id = ranking_id;
	}

	//-----------------------------------------------------------

	public static GameGetUserRankingRequest Create (
		int top_num,
		int ranking_id)
	{
		return new GameGetUserRankingRequest (top_num, ranking_id);
	}

	//-----------------------------------------------------------

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate			rspDelegate,
	                                              ServerResponseDelegate			rspErrDelegate,
	                                              ServerWebAccessManager.ErrorMessageHandler	errmsgHandler,
	                                              ServerWebAccessManager.ErrorMessageHandler	errmsgHandlerFatal,
	                                              ServerWebRequestFunctions			funcs,
	                                              string stBaseURL)
	{
		string url = stBaseURL + "game/GetUserRanking.do";
		UnityEngine.WWWForm form = new UnityEngine.WWWForm();
		form.AddField("top_num", top_num.ToString() );
		form.AddField("ranking_id", ranking_id.ToString() );

		ServerWebRequest w = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetUserRanking", funcs);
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

	public static ServerWebResponse ResponseFactory() { return new GameGetUserRankingResponse(); }
}

//------------------------------------------------------------

public class GameGetUserRankingResponse : ServerWebResponse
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
	public SvRankingPlayer[]  pre_top_players           ;
	public SvRankingPlayer  pre_my_rank                ;

	public GameGetUserRankingResponse()
	{
		ranking_id = 0;
		start_time = 0;
		end_time = 0;
		start_reward_time = 0;
		end_reward_time = 0;
		top_players = null;
		near_players = null;
		reward_list = null;
		pre_top_players = null;
		pre_my_rank = new SvRankingPlayer();

		__type = "GameGetUserRanking";
	}

	//-----------------------------------------------------------

	// レスポンスパース用
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary) {
		IEnumerator e = ServerResponseParseHelper.ParseClass_GameGetUserRankingResponse(dictionary, this);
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
