/*
 * Builds the request that starts a GvG battle at game/GvgStartBattle.do. Create stores the
 * location, the attack id, an int array of campaign ids and three strings. RequestFactory_Common
 * writes them into a form, repeating the campaign_id field once per element, and tags the request
 * "GameGvgStartBattle" with a session required and the SIM server type. The constructor binds this
 * instance's factories, and the reply becomes a GameGvgStartBattleResponse.
 */
using UnityEngine;

public class GameGvgStartBattleRequest : ServerWebRequestFunctions
{
	public int location_id;
	public int attack_id;
	/// <summary>
	/// The array is kept by reference, so any changes the caller makes before the form is built are
	/// what gets sent.
	/// </summary>
	public int[] campaign_id;
	public string user_ship_id_list;
	public string user_hero_id_list;
	public string sortie_index_list;
	private GameGvgStartBattleRequest(int location_id, int attack_id, int[] campaign_id, string user_ship_id_list, string user_hero_id_list, string sortie_index_list)
	{
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
		this.location_id = location_id;
		this.attack_id = attack_id;
		this.campaign_id = campaign_id;
		this.user_ship_id_list = user_ship_id_list;
		this.user_hero_id_list = user_hero_id_list;
		this.sortie_index_list = sortie_index_list;
	}
	public static GameGvgStartBattleRequest Create(int location_id, int attack_id, int[] campaign_id, string user_ship_id_list, string user_hero_id_list, string sortie_index_list)
	{
		return new GameGvgStartBattleRequest(location_id, attack_id, campaign_id, user_ship_id_list, user_hero_id_list, sortie_index_list);
	}
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string urlstr = stBaseURL + "game/GvgStartBattle.do";
		WWWForm wwwForm = new WWWForm();
		wwwForm.AddField("location_id", this.location_id.ToString());
		wwwForm.AddField("attack_id", this.attack_id.ToString());
		// A null or empty array adds no campaign_id field at all. For {3, 7}, the loop adds two
		// fields named campaign_id with the values "3" and "7", in array order.
		if (this.campaign_id != null && this.campaign_id.Length > 0)
		{
			for (int i = 0; i < this.campaign_id.Length; i++)
			{
				int value = this.campaign_id[i];
				wwwForm.AddField("campaign_id", value.ToString());
			}
		}
		// These three strings are sent as given, after the campaign ids.
		wwwForm.AddField("user_ship_id_list", this.user_ship_id_list);
		wwwForm.AddField("user_hero_id_list", this.user_hero_id_list);
		wwwForm.AddField("sortie_index_list", this.sortie_index_list);
		ServerWebRequest serverWebRequest = new ServerWebRequest(urlstr, wwwForm, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGvgStartBattle", funcs);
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
		return new GameGvgStartBattleResponse();
	}
}
