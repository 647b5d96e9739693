/*
 * Builds the request that saves a GvG deck entry to game/GvgSetDeck.do. Create stores location_id,
 * index, three strings and two more ints. The private constructor binds this instance's factories,
 * and RequestFactory_Common later writes those seven values as same-named form fields.
 * user_ship_id, user_hero_id and sort_index are sent exactly as the caller formats them, with no
 * conversion, and the reply is parsed into GameGvgSetDeckResponse.
 */
using UnityEngine;

public class GameGvgSetDeckRequest : ServerWebRequestFunctions
{
	public int location_id;
	public int index;
	public string user_ship_id;
	public string user_hero_id;
	public string sort_index;
	public int deck_power;
	public int clear;
	private GameGvgSetDeckRequest(int location_id, int index, string user_ship_id, string user_hero_id, string sort_index, int deck_power, int clear)
	{
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
		this.location_id = location_id;
		this.index = index;
		this.user_ship_id = user_ship_id;
		this.user_hero_id = user_hero_id;
		this.sort_index = sort_index;
		this.deck_power = deck_power;
		this.clear = clear;
	}
	public static GameGvgSetDeckRequest Create(int location_id, int index, string user_ship_id, string user_hero_id, string sort_index, int deck_power, int clear)
	{
		return new GameGvgSetDeckRequest(location_id, index, user_ship_id, user_hero_id, sort_index, deck_power, clear);
	}
	/// <summary>
	/// Ints are converted with ToString, and strings go in untouched. The request carries the
	/// "GameGvgSetDeck" tag that GameGvgSetDeckResponse also uses as its __type, needs a session,
	/// and targets SIM.
	/// </summary>
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string urlstr = stBaseURL + "game/GvgSetDeck.do";
		WWWForm wwwForm = new WWWForm();
		wwwForm.AddField("location_id", this.location_id.ToString());
		wwwForm.AddField("index", this.index.ToString());
		wwwForm.AddField("user_ship_id", this.user_ship_id);
		wwwForm.AddField("user_hero_id", this.user_hero_id);
		wwwForm.AddField("sort_index", this.sort_index);
		wwwForm.AddField("deck_power", this.deck_power.ToString());
		wwwForm.AddField("clear", this.clear.ToString());
		ServerWebRequest serverWebRequest = new ServerWebRequest(urlstr, wwwForm, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGvgSetDeck", funcs);
		serverWebRequest.sessionExist = true;
		serverWebRequest.ServerType = SERVER_TYPE.SIM;
		return serverWebRequest;
	}
	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// Uses commonURL without changing its scheme.
		return this.RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}
	public static ServerWebResponse ResponseFactory()
	{
		return new GameGvgSetDeckResponse();
	}
}
