/*
 * Builds a form request that cancels a user landmark by its 64-bit id, and pairs it with the reply
 * parser type. The id stored by Create is read when the request is built, and RequestFactory
 * supplies NetworkContext.commonURL as the base address.
 */
using System;
using UnityEngine;

public class GameCancelUserLandmarkRequest : ServerWebRequestFunctions
{
	public Int64 user_landmark_id = 0;
	
	private GameCancelUserLandmarkRequest(Int64 user_landmark_id)
	:base()
	{
		// Binding the instance method captures this object, so the id is read at request-build
		// time rather than copied into the delegate.
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
	
		this.user_landmark_id = user_landmark_id;
	}
	
	public static GameCancelUserLandmarkRequest Create(Int64 user_landmark_id)
	{
		return new GameCancelUserLandmarkRequest(user_landmark_id);
	}
	public ServerWebRequest RequestFactory_Common (ServerResponseDelegate rspDelegate , ServerResponseDelegate rspErrDelegate , ServerWebAccessManager.ErrorMessageHandler errmsgHandler , ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal , ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL + "game/CancelUserLandmark.do";
		WWWForm wwwform = new WWWForm();
		// Int64 keeps ids past the int range intact: 9000000000 is sent as the text 9000000000.
		wwwform.AddField("user_landmark_id", this.user_landmark_id.ToString());
		ServerWebRequest req = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameCancelUserLandmark", funcs);
		req.sessionExist = true;
		req.ServerType = SERVER_TYPE.SIM;
		
		return req;
	}
	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate , ServerResponseDelegate rspErrDelegate , ServerWebAccessManager.ErrorMessageHandler errmsgHandler , ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal , ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}
	public static ServerWebResponse ResponseFactory()
	{
		return new GameCancelUserLandmarkResponse();
	}
}
