/*
 * Builds a form request for the ImmediateBuildUserLandmark endpoint, sending a landmark's 64-bit
 * id and the use_cp int, and supplies the matching reply parser. Create stores both values, the
 * constructor binds the factories to the inherited delegates, and RequestFactory adds
 * NetworkContext.commonURL as the base address.
 */
using System;
using UnityEngine;

public class GameImmediateBuildUserLandmarkRequest : ServerWebRequestFunctions
{
	public Int64 user_landmark_id = 0;
	public int use_cp = 0;
	
	private GameImmediateBuildUserLandmarkRequest(Int64 user_landmark_id, int use_cp)
	:base()
	{
		// Binding the instance method ties the delegate to this object, so both fields are read
		// when the request is built.
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
	
		this.user_landmark_id = user_landmark_id;
		this.use_cp = use_cp;
	}
	
	public static GameImmediateBuildUserLandmarkRequest Create(Int64 user_landmark_id, int use_cp)
	{
		return new GameImmediateBuildUserLandmarkRequest(user_landmark_id, use_cp);
	}
	public ServerWebRequest RequestFactory_Common (ServerResponseDelegate rspDelegate , ServerResponseDelegate rspErrDelegate , ServerWebAccessManager.ErrorMessageHandler errmsgHandler , ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal , ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL + "game/ImmediateBuildUserLandmark.do";
		WWWForm wwwform = new WWWForm();
		wwwform.AddField("user_landmark_id", this.user_landmark_id.ToString());
		// Example: Create(42, 1) sends user_landmark_id=42 and use_cp=1; the int goes out as typed
		// with no range check.
		wwwform.AddField("use_cp", this.use_cp.ToString());
		ServerWebRequest req = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameImmediateBuildUserLandmark", funcs);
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
		return new GameImmediateBuildUserLandmarkResponse();
	}
}
