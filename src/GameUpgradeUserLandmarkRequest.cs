/*
 * Builds a form request for the UpgradeUserLandmark endpoint with a single 64-bit landmark id, and
 * supplies the reply parser. The constructor binds RequestFactory and ResponseFactory to the
 * inherited delegates, and RequestFactory passes NetworkContext.commonURL to
 * RequestFactory_Common, which assembles the URL and form.
 */
using System;
using UnityEngine;

public class GameUpgradeUserLandmarkRequest : ServerWebRequestFunctions
{
	public Int64 user_landmark_id = 0;
	
	private GameUpgradeUserLandmarkRequest(Int64 user_landmark_id)
	:base()
	{
		// Create is the only public way to get an instance because the constructor is private, so
		// these two delegates are set on every instance.
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
	
		this.user_landmark_id = user_landmark_id;
	}
	
	public static GameUpgradeUserLandmarkRequest Create(Int64 user_landmark_id)
	{
		return new GameUpgradeUserLandmarkRequest(user_landmark_id);
	}
	public ServerWebRequest RequestFactory_Common (ServerResponseDelegate rspDelegate , ServerResponseDelegate rspErrDelegate , ServerWebAccessManager.ErrorMessageHandler errmsgHandler , ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal , ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL + "game/UpgradeUserLandmark.do";
		WWWForm wwwform = new WWWForm();
		// Example: Create(7) sends user_landmark_id=7 to the base URL followed by
		// game/UpgradeUserLandmark.do.
		wwwform.AddField("user_landmark_id", this.user_landmark_id.ToString());
		ServerWebRequest req = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameUpgradeUserLandmark", funcs);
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
		return new GameUpgradeUserLandmarkResponse();
	}
}
