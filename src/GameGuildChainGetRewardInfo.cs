using System;
using System.Collections;
using System.Collections.Generic;
#if UNITY_DEBUG
using UnityEngine ;
#endif

//-----------------------------------------------------------

public class GameGuildChainGetRewardInfoRequest : ServerWebRequestFunctions
{
	// コンストラクタ

	public int is_first  ;
	private GameGuildChainGetRewardInfoRequest(
		int is_first)
	{
		ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);


		this.is_first = is_first;
	}

	//-----------------------------------------------------------

	public static GameGuildChainGetRewardInfoRequest Create (
		int is_first)
	{
		return new GameGuildChainGetRewardInfoRequest (is_first);
	}

	//-----------------------------------------------------------

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate			rspDelegate,
	                                              ServerResponseDelegate			rspErrDelegate,
	                                              ServerWebAccessManager.ErrorMessageHandler	errmsgHandler,
	                                              ServerWebAccessManager.ErrorMessageHandler	errmsgHandlerFatal,
	                                              ServerWebRequestFunctions			funcs,
	                                              string stBaseURL)
	{
		string url = stBaseURL + "game/GuildChainGetRewardInfo.do";
		UnityEngine.WWWForm form = new UnityEngine.WWWForm();
		form.AddField("is_first", is_first.ToString() );

		ServerWebRequest w = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGuildChainGetRewardInfo", funcs);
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

	public static ServerWebResponse ResponseFactory() { return new GameGuildChainGetRewardInfoResponse(); }
}

//------------------------------------------------------------

public class GameGuildChainGetRewardInfoResponse : ServerWebResponse
{
	// コンストラクタ
	public int              rank                      ;
	public SvRankingReward  reward                    ;
	public long             next_start                 ;
	public long             next_end                   ;
	public int              next_end_margin            ;

	public GameGuildChainGetRewardInfoResponse()
	{
		rank = 0;
		reward = new SvRankingReward();
		next_start = 0;
		next_end = 0;
		next_end_margin = 0;

		__type = "GameGuildChainGetRewardInfo";
	}

	//-----------------------------------------------------------

	// レスポンスパース用
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary) {
		IEnumerator e = ServerResponseParseHelper.ParseClass_GameGuildChainGetRewardInfoResponse(dictionary, this);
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
