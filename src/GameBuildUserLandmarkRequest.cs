/*
 * Builds a form request that asks the game server to build a landmark at a given position, and
 * supplies the response object that will parse the reply. Create is the only public way in, the
 * constructor registers RequestFactory and ResponseFactory on inherited delegates, and
 * RequestFactory fills in NetworkContext.commonURL before handing off to RequestFactory_Common.
 */
using UnityEngine;

public class GameBuildUserLandmarkRequest : ServerWebRequestFunctions
{
	public int landmark_id = 0;
	public int pos_index = 0;
	
	private GameBuildUserLandmarkRequest(int landmark_id, int pos_index)
	:base()
	{
		// RequestFactory is an instance method, so this delegate is bound to this object and later
		// reads its landmark_id and pos_index.
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
	
		this.landmark_id = landmark_id;
		this.pos_index = pos_index;
	}
	
	public static GameBuildUserLandmarkRequest Create(int landmark_id, int pos_index)
	{
		return new GameBuildUserLandmarkRequest(landmark_id, pos_index);
	}
	public ServerWebRequest RequestFactory_Common (ServerResponseDelegate rspDelegate , ServerResponseDelegate rspErrDelegate , ServerWebAccessManager.ErrorMessageHandler errmsgHandler , ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal , ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// Example: Create(12, 3) yields the path game/BuildUserLandmark.do after the base URL, and
		// form fields landmark_id=12 and pos_index=3.
		string url = stBaseURL + "game/BuildUserLandmark.do";
		WWWForm wwwform = new WWWForm();
		wwwform.AddField("landmark_id", this.landmark_id.ToString());
		wwwform.AddField("pos_index", this.pos_index.ToString());
		ServerWebRequest req = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameBuildUserLandmark", funcs);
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
		return new GameBuildUserLandmarkResponse();
	}
}
