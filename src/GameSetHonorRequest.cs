/*
 * Builds the request for game/SetHonor.do, whose only field is the long uniq_id. Create is the
 * only way to construct it, and the constructor binds this instance's factories.
 * RequestFactory_Common writes uniq_id as its decimal text into a single form field. The request
 * needs a session, targets SIM, uses commonURL unchanged, and its reply is parsed into
 * GameSetHonorResponse.
 */
using UnityEngine;

public class GameSetHonorRequest : ServerWebRequestFunctions
{
	public long uniq_id;
	private GameSetHonorRequest(long uniq_id)
	{
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
		this.uniq_id = uniq_id;
	}
	public static GameSetHonorRequest Create(long uniq_id)
	{
		return new GameSetHonorRequest(uniq_id);
	}
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string urlstr = stBaseURL + "game/SetHonor.do";
		WWWForm wwwForm = new WWWForm();
		// uniq_id is a long, so values past the int range still go out exactly; for example,
		// 5000000000 is sent as "5000000000".
		wwwForm.AddField("uniq_id", this.uniq_id.ToString());
		ServerWebRequest serverWebRequest = new ServerWebRequest(urlstr, wwwForm, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameSetHonor", funcs);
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
		return new GameSetHonorResponse();
	}
}
