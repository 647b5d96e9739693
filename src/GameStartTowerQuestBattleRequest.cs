/*
 * Builds the request that starts a tower quest battle at game/StartTowerQuestBattle.do. Create
 * passes a quest id, a ship id string, a sortie index string, a friend id and an array of campaign
 * ids into public fields. RequestFactory_Common then writes the scalar fields once each and the
 * campaign ids as repeated entries, with NetworkContext.commonURL as base.
 */
using UnityEngine;

public class GameStartTowerQuestBattleRequest : ServerWebRequestFunctions
{
	public int quest_id;

	public string user_ship_id;

	public string sortie_index;

	public int friend_id;

	public int[] campaign_id;

	/// <summary>
	/// campaign_id keeps the caller's array reference, not a copy, so changes made to that array
	/// before RequestFactory runs show up in the form.
	/// </summary>
	private GameStartTowerQuestBattleRequest(int quest_id, string user_ship_id, string sortie_index, int friend_id, int[] campaign_id)
	{
		this.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		this.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(GameStartTowerQuestBattleRequest.ResponseFactory);
		this.quest_id = quest_id;
		this.user_ship_id = user_ship_id;
		this.sortie_index = sortie_index;
		this.friend_id = friend_id;
		this.campaign_id = campaign_id;
	}

	public static GameStartTowerQuestBattleRequest Create(int quest_id, string user_ship_id, string sortie_index, int friend_id, int[] campaign_id)
	{
		return new GameStartTowerQuestBattleRequest(quest_id, user_ship_id, sortie_index, friend_id, campaign_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// No separator is added, so a base of "B/" gives "B/game/StartTowerQuestBattle.do".
		string url = stBaseURL + "game/StartTowerQuestBattle.do";
		WWWForm wwwform = new WWWForm();
		wwwform.AddField("quest_id", this.quest_id.ToString());
		wwwform.AddField("user_ship_id", this.user_ship_id);
		wwwform.AddField("sortie_index", this.sortie_index);
		// The ints go through ToString, the same decimal text the int overload would write;
		// friend_id 0 is still sent as "0".
		wwwform.AddField("friend_id", this.friend_id.ToString());
		// Each id becomes its own entry under the same key, in array order, so {3, 7} adds
		// campaign_id=3 and then campaign_id=7. A null or empty array adds no campaign_id entry at
		// all rather than an empty one.
		if (this.campaign_id != null && this.campaign_id.Length > 0)
		{
			int i = 0;
			int[] ids = this.campaign_id;
			while (i < ids.Length)
			{
				int id = ids[i];
				wwwform.AddField("campaign_id", id.ToString());
				i++;
			}
		}
		return new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameStartTowerQuestBattle", funcs)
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
		return new GameStartTowerQuestBattleResponse();
	}
}
