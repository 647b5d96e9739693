/*
 * Builds the request for game/NotifyIngameTutorial.do, which sends two integers, ingame_id and
 * ingame2_id. Create stores both, the constructor registers the factory delegates, and
 * RequestFactory writes them into a WWWForm with NetworkContext.commonURL as base.
 */
using UnityEngine;

public class GameNotifyIngameTutorialRequest : ServerWebRequestFunctions
{
	public int ingame_id;

	public int ingame2_id;

	private GameNotifyIngameTutorialRequest(int ingame_id, int ingame2_id)
	{
		// The request delegate is bound to this instance, so it reads both ids only when invoked.
		// The response delegate is static.
		this.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		this.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(GameNotifyIngameTutorialRequest.ResponseFactory);
		this.ingame_id = ingame_id;
		this.ingame2_id = ingame2_id;
	}

	public static GameNotifyIngameTutorialRequest Create(int ingame_id, int ingame2_id)
	{
		return new GameNotifyIngameTutorialRequest(ingame_id, ingame2_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// Plain concatenation: "B/" plus the path gives "B/game/NotifyIngameTutorial.do".
		string url = stBaseURL + "game/NotifyIngameTutorial.do";
		WWWForm wwwform = new WWWForm();
		// Both ids use the int overload and are written in this order, so ingame_id 3 and
		// ingame2_id 0 give "3" and "0".
		wwwform.AddField("ingame_id", this.ingame_id);
		wwwform.AddField("ingame2_id", this.ingame2_id);
		return new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameNotifyIngameTutorial", funcs)
		{
			sessionExist = true,
			ServerType = SERVER_TYPE.SIM
		};
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// commonURL is read at call time; while it is string.Empty the URL is the relative path
		// alone.
		return this.RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameNotifyIngameTutorialResponse();
	}
}
