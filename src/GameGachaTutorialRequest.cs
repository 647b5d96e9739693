/*
 * Builds the request for game/GachaTutorial.do, which carries no parameters. The constructor
 * registers its two factory delegates with the base class, and RequestFactory joins
 * NetworkContext.commonURL to the path.
 */
using UnityEngine;

public class GameGachaTutorialRequest : ServerWebRequestFunctions
{
	private GameGachaTutorialRequest()
	{
		// The request delegate is bound to this instance; the response delegate is static and
		// returns a new GameGachaTutorialResponse on each call.
		this.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		this.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(GameGachaTutorialRequest.ResponseFactory);
	}

	public static GameGachaTutorialRequest Create()
	{
		return new GameGachaTutorialRequest();
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL + "game/GachaTutorial.do";
		// The form stays empty, so only the URL, the name string and the two flags below set this
		// request apart.
		WWWForm wwwform = new WWWForm();
		return new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGachaTutorial", funcs)
		{
			sessionExist = true,
			ServerType = SERVER_TYPE.SIM
		};
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// An unset commonURL is string.Empty, which leaves only "game/GachaTutorial.do" as the
		// URL.
		return this.RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameGachaTutorialResponse();
	}
}
