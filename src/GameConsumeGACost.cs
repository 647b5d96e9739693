using System;
using System.Collections;
using System.Collections.Generic;
#if UNITY_DEBUG
using UnityEngine ;
#endif

//-----------------------------------------------------------

public class GameConsumeGACostRequest : ServerWebRequestFunctions
{
	// コンストラクタ

	private GameConsumeGACostRequest()
	{
		ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);


	}

	//-----------------------------------------------------------

	public static GameConsumeGACostRequest Create ()
	{
		return new GameConsumeGACostRequest ();
	}

	//-----------------------------------------------------------

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate			rspDelegate,
	                                              ServerResponseDelegate			rspErrDelegate,
	                                              ServerWebAccessManager.ErrorMessageHandler	errmsgHandler,
	                                              ServerWebAccessManager.ErrorMessageHandler	errmsgHandlerFatal,
	                                              ServerWebRequestFunctions			funcs,
	                                              string stBaseURL)
	{
		string url = stBaseURL + "game/ConsumeGACost.do";
		UnityEngine.WWWForm form = new UnityEngine.WWWForm();

		ServerWebRequest w = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameConsumeGACost", funcs);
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

	public static ServerWebResponse ResponseFactory() { return new GameConsumeGACostResponse(); }
}

//------------------------------------------------------------

public class GameConsumeGACostResponse : ServerWebResponse
{
	// コンストラクタ

	public GameConsumeGACostResponse()
	{

		__type = "GameConsumeGACost";
	}

	//-----------------------------------------------------------

	// レスポンスパース用
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary) {
		IEnumerator e = ServerResponseParseHelper.ParseClass_GameConsumeGACostResponse(dictionary, this);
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
