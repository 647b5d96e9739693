using System;
using System.Collections;
using System.Collections.Generic;
#if UNITY_DEBUG
using UnityEngine ;
#endif

//-----------------------------------------------------------

public class DbgDbgReadyGABattleRequest : ServerWebRequestFunctions
{
	// コンストラクタ

	public int user_id  ;
	private DbgDbgReadyGABattleRequest(
		int user_id)
	{
		ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);


		this.user_id = user_id;
	}

	//-----------------------------------------------------------

	public static DbgDbgReadyGABattleRequest Create (
		int user_id)
	{
		return new DbgDbgReadyGABattleRequest (user_id);
	}

	//-----------------------------------------------------------

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate			rspDelegate,
	                                              ServerResponseDelegate			rspErrDelegate,
	                                              ServerWebAccessManager.ErrorMessageHandler	errmsgHandler,
	                                              ServerWebAccessManager.ErrorMessageHandler	errmsgHandlerFatal,
	                                              ServerWebRequestFunctions			funcs,
	                                              string stBaseURL)
	{
		string url = stBaseURL + "dbg/DbgReadyGABattle.do";
		UnityEngine.WWWForm form = new UnityEngine.WWWForm();
		form.AddField("user_id", user_id.ToString() );

		ServerWebRequest w = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "DbgDbgReadyGABattle", funcs);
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

	public static ServerWebResponse ResponseFactory() { return new DbgDbgReadyGABattleResponse(); }
}

//------------------------------------------------------------

public class DbgDbgReadyGABattleResponse : ServerWebResponse
{
	// コンストラクタ

	public SvGABattleData  opponent_data              ;
	public SvPvPPointData  points                    ;
	public SvPvPLeaderData  leader                    ;
	public int              next_ready_req_gold        ;

	public DbgDbgReadyGABattleResponse()
	{
		opponent_data = new SvGABattleData();
		points = new SvPvPPointData();
		leader = new SvPvPLeaderData();
		next_ready_req_gold = 0;

		__type = "DbgDbgReadyGABattle";
	}

	//-----------------------------------------------------------

	// レスポンスパース用
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary) {
		IEnumerator e = ServerResponseParseHelper.ParseClass_DbgDbgReadyGABattleResponse(dictionary, this);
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
