/*
 * Builds the request for game/GetResCode.do, which sends one integer, res. Create stores it, the
 * constructor registers the factory delegates, and RequestFactory writes res into a WWWForm under
 * commonURL.
 */
using UnityEngine;

public class GameGetResCodeRequest : ServerWebRequestFunctions
{
	public int res;

	private GameGetResCodeRequest(int res)
	{
		this.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		// The response delegate is static and makes a fresh GameGetResCodeResponse on each call.
		this.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(GameGetResCodeRequest.ResponseFactory);
		this.res = res;
	}

	public static GameGetResCodeRequest Create(int res)
	{
		return new GameGetResCodeRequest(res);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// Plain concatenation: "B/" plus the path gives "B/game/GetResCode.do".
		string url = stBaseURL + "game/GetResCode.do";
		WWWForm wwwform = new WWWForm();
		// The int overload of AddField writes res as decimal text, so 5 goes out as "5".
		wwwform.AddField("res", this.res);
		return new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetResCode", funcs)
		{
			sessionExist = true,
			ServerType = SERVER_TYPE.SIM
		};
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// commonURL is read at the moment this runs, not when Create ran.
		return this.RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameGetResCodeResponse();
	}
}
