/*
 * Builds the request for game/NotifyTutorialPhase.do, which sends one integer, phase. Create
 * stores it, the constructor registers the factory delegates, and RequestFactory writes it into a
 * WWWForm with NetworkContext.commonURL as base.
 */
using UnityEngine;

public class GameNotifyTutorialPhaseRequest : ServerWebRequestFunctions
{
	public int phase;

	private GameNotifyTutorialPhaseRequest(int phase)
	{
		this.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		// The response delegate is static and returns a new GameNotifyTutorialPhaseResponse on
		// each call.
		this.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(GameNotifyTutorialPhaseRequest.ResponseFactory);
		this.phase = phase;
	}

	public static GameNotifyTutorialPhaseRequest Create(int phase)
	{
		return new GameNotifyTutorialPhaseRequest(phase);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// No separator is added, so the base must end with a slash.
		string url = stBaseURL + "game/NotifyTutorialPhase.do";
		WWWForm wwwform = new WWWForm();
		// The int overload writes phase as decimal text, so 4 is sent as "4".
		wwwform.AddField("phase", this.phase);
		return new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameNotifyTutorialPhase", funcs)
		{
			sessionExist = true,
			ServerType = SERVER_TYPE.SIM
		};
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// commonURL is read when this runs, so a value assigned after Create is still used.
		return this.RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameNotifyTutorialPhaseResponse();
	}
}
