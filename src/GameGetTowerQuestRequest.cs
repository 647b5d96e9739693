/*
 * Builds the request for game/GetTowerQuest.do, which sends one long, event_id. Create stores it,
 * the constructor registers the factory delegates, and RequestFactory writes the id into a WWWForm
 * with NetworkContext.commonURL as base.
 */
using UnityEngine;

public class GameGetTowerQuestRequest : ServerWebRequestFunctions
{
	public long event_id;

	private GameGetTowerQuestRequest(long event_id)
	{
		this.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		// The response delegate is static and returns a new GameGetTowerQuestResponse on each
		// call.
		this.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(GameGetTowerQuestRequest.ResponseFactory);
		this.event_id = event_id;
	}

	public static GameGetTowerQuestRequest Create(long event_id)
	{
		return new GameGetTowerQuestRequest(event_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// No separator is added, so commonURL must end with its own slash.
		string url = stBaseURL + "game/GetTowerQuest.do";
		WWWForm wwwform = new WWWForm();
		// AddField has no long overload, so the id goes through ToString; 12345678901 is sent as
		// "12345678901".
		wwwform.AddField("event_id", this.event_id.ToString());
		return new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetTowerQuest", funcs)
		{
			sessionExist = true,
			ServerType = SERVER_TYPE.SIM
		};
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// An unset commonURL is string.Empty, which leaves only the relative path.
		return this.RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameGetTowerQuestResponse();
	}
}
