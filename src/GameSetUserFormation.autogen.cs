/*
 * Builds the request that sets the user's formation through game/SetUserFormation.do, and supplies
 * a response with no data fields. Create stores three string values and an integer flag.
 * RequestFactory_Common places them into the form, and RequestFactory calls it with the common
 * URL. The reply is parsed through the matching ServerResponseParseHelper method.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameSetUserFormationRequest : ServerWebRequestFunctions {
	/// <summary>
	/// These three values are strings and are posted exactly as given, with no per-element
	/// expansion like the array-based requests use, so any list encoding must already be present in
	/// the string.
	/// </summary>
	public string user_ship_id;
	public string user_hero_id;
	public string sortie_index;
	public int is_defense;
	private GameSetUserFormationRequest(string user_ship_id, string user_hero_id, string sortie_index, int is_defense)
	{
		ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate (this.RequestFactory);
		RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate (ResponseFactory);
		this.user_ship_id = user_ship_id;
		this.user_hero_id = user_hero_id;
		this.sortie_index = sortie_index;
		this.is_defense = is_defense;
	}

	public static GameSetUserFormationRequest Create(
		string user_ship_id,
		string user_hero_id,
		string sortie_index,
		int is_defense
	)
	{
		return new GameSetUserFormationRequest(user_ship_id, user_hero_id, sortie_index, is_defense);
	}

	public ServerWebRequest RequestFactory_Common(
		ServerResponseDelegate rspDelegate,
		ServerResponseDelegate rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
		ServerWebRequestFunctions funcs,
		string stBaseURL
	)
	{
		string url = stBaseURL + "game/SetUserFormation.do";
		WWWForm form = new WWWForm();
		form.AddField("user_ship_id", user_ship_id);
		form.AddField("user_hero_id", user_hero_id);
		form.AddField("sortie_index", sortie_index);
		// is_defense is the only value converted with ToString, and it is always sent.
		form.AddField("is_defense", is_defense.ToString());
		// The name passed here matches the response's __type value "GameSetUserFormation".
		ServerWebRequest req = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameSetUserFormation", funcs);
		req.sessionExist = true;
		req.ServerType = SERVER_TYPE.SIM;
		return req;
	}

	public ServerWebRequest RequestFactory(
		ServerResponseDelegate rspDelegate,
		ServerResponseDelegate rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
		ServerWebRequestFunctions funcs
	)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameSetUserFormationResponse();
	}

}



/// <summary>
/// The response has no fields; ParseResponse only runs the helper over the reply.
/// </summary>
public class GameSetUserFormationResponse : ServerWebResponse {
	public GameSetUserFormationResponse()
		: base()
	{
		__type = "GameSetUserFormation";
	}

	/// <summary>
	/// An exception from the helper is captured by SetException instead of propagating, and the
	/// loop ends. Yielding happens outside the try because C# forbids yield inside a try with a
	/// catch.
	/// </summary>
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator it = ServerResponseParseHelper.ParseClass_GameSetUserFormationResponse(dictionary,
			this);
		while (true) {
			try {
				if (!it.MoveNext()) {
					break;
				}
			} catch (Exception ex) {
				SetException(ex);
				break;
			}
			yield return it;
		}

	}

}
