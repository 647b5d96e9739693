/*
 * Builds the request for game/ReadyTowerQuestBattle.do, which sends one quest_id. Create stores
 * it, the constructor registers the factory delegates, and RequestFactory writes the id into a
 * WWWForm with NetworkContext.commonURL as base.
 */
using UnityEngine;

public class GameReadyTowerQuestBattleRequest : ServerWebRequestFunctions
{
	public int quest_id;

	private GameReadyTowerQuestBattleRequest(int quest_id)
	{
		this.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		// The response delegate is static and makes a fresh GameReadyTowerQuestBattleResponse on
		// each call.
		this.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(GameReadyTowerQuestBattleRequest.ResponseFactory);
		this.quest_id = quest_id;
	}

	public static GameReadyTowerQuestBattleRequest Create(int quest_id)
	{
		return new GameReadyTowerQuestBattleRequest(quest_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// Plain concatenation: "B/" plus the path gives "B/game/ReadyTowerQuestBattle.do".
		string url = stBaseURL + "game/ReadyTowerQuestBattle.do";
		WWWForm wwwform = new WWWForm();
		// This goes through ToString rather than the int overload; both write the same decimal
		// text, so 301 becomes "301".
		wwwform.AddField("quest_id", this.quest_id.ToString());
		return new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameReadyTowerQuestBattle", funcs)
		{
			sessionExist = true,
			ServerType = SERVER_TYPE.SIM
		};
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// An unset commonURL is string.Empty, which leaves the relative path alone.
		return this.RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameReadyTowerQuestBattleResponse();
	}
}
