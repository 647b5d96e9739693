/*
 * Builds a parameterless request for game/GetHonorList.do. The form is created but left empty, the
 * request needs a session and goes to the SIM server type, and the base URL is commonURL as is.
 * The private constructor only binds this instance's factories, so Create is the entry point, and
 * the reply is parsed into GameGetHonorListResponse.
 */
using UnityEngine;

public class GameGetHonorListRequest : ServerWebRequestFunctions
{
	private GameGetHonorListRequest()
	{
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
	}
	public static GameGetHonorListRequest Create()
	{
		return new GameGetHonorListRequest();
	}
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string urlstr = stBaseURL + "game/GetHonorList.do";
		// An empty WWWForm is still created, because the ServerWebRequest constructor takes a form
		// argument.
		WWWForm wwwForm = new WWWForm();
		ServerWebRequest serverWebRequest = new ServerWebRequest(urlstr, wwwForm, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetHonorList", funcs);
		serverWebRequest.sessionExist = true;
		serverWebRequest.ServerType = SERVER_TYPE.SIM;
		return serverWebRequest;
	}
	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return this.RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}
	public static ServerWebResponse ResponseFactory()
	{
		return new GameGetHonorListResponse();
	}
}
