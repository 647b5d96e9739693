using System;
using System.Collections;
using System.Collections.Generic;
#if UNITY_DEBUG
using UnityEngine ;
#endif

//-----------------------------------------------------------

public class GameRequestFriendRequest : ServerWebRequestFunctions
{
	// コンストラクタ

	public int user_id  ;
	public int req_place  ;
	private GameRequestFriendRequest(
		int user_id,
		int req_place)
	{
		ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);


		this.user_id = user_id;
		this.req_place = req_place;
	}

	//-----------------------------------------------------------

	public static GameRequestFriendRequest Create (
		int user_id,
		int req_place)
	{
		return new GameRequestFriendRequest (user_id, req_place);
	}

	//-----------------------------------------------------------

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate			rspDelegate,
	                                              ServerResponseDelegate			rspErrDelegate,
	                                              ServerWebAccessManager.ErrorMessageHandler	errmsgHandler,
	                                              ServerWebAccessManager.ErrorMessageHandler	errmsgHandlerFatal,
	                                              ServerWebRequestFunctions			funcs,
	                                              string stBaseURL)
	{
		string url = stBaseURL + "game/RequestFriend.do";
		UnityEngine.WWWForm form = new UnityEngine.WWWForm();
		form.AddField("user_id", user_id.ToString() );
		form.AddField("req_place", req_place.ToString() );

		ServerWebRequest w = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameRequestFriend", funcs);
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

	public static ServerWebResponse ResponseFactory() { return new GameRequestFriendResponse(); }
}

//------------------------------------------------------------

public class GameRequestFriendResponse : ServerWebResponse
{
	// コンストラクタ

	public GameRequestFriendResponse()
	{

		__type = "GameRequestFriend";
	}

	//-----------------------------------------------------------

	// レスポンスパース用
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary) {
		IEnumerator e = ServerResponseParseHelper.ParseClass_GameRequestFriendResponse(dictionary, this);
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
