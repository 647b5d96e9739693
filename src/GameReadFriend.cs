using System;
using System.Collections;
using System.Collections.Generic;
#if UNITY_DEBUG
using UnityEngine ;
#endif

//-----------------------------------------------------------

public class GameReadFriendRequest : ServerWebRequestFunctions
{
	// コンストラクタ

	public int target  ;
	private GameReadFriendRequest(
		int target)
	{
		ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);


		this.target = target;
	}

	//-----------------------------------------------------------

	public static GameReadFriendRequest Create (
		int target)
	{
		return new GameReadFriendRequest (target);
	}

	//-----------------------------------------------------------

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate			rspDelegate,
	                                              ServerResponseDelegate			rspErrDelegate,
	                                              ServerWebAccessManager.ErrorMessageHandler	errmsgHandler,
	                                              ServerWebAccessManager.ErrorMessageHandler	errmsgHandlerFatal,
	                                              ServerWebRequestFunctions			funcs,
	                                              string stBaseURL)
	{
		string url = stBaseURL + "game/ReadFriend.do";
		UnityEngine.WWWForm form = new UnityEngine.WWWForm();
		form.AddField("target", target.ToString() );

		ServerWebRequest w = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameReadFriend", funcs);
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

	public static ServerWebResponse ResponseFactory() { return new GameReadFriendResponse(); }
}

//------------------------------------------------------------

public class GameReadFriendResponse : ServerWebResponse
{
	// コンストラクタ

	public GameReadFriendResponse()
	{

		__type = "GameReadFriend";
	}

	//-----------------------------------------------------------

	// レスポンスパース用
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary) {
		IEnumerator e = ServerResponseParseHelper.ParseClass_GameReadFriendResponse(dictionary, this);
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
