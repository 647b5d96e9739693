/*
 * Builds the request that sends a list of user hero ids to game/FireUserHeros.do, and supplies a
 * response type with no fields of its own. Create keeps the id array. RequestFactory, bound as a
 * delegate in the constructor, encodes the array into the form against NetworkContext.commonURL.
 * The response runs the matching parse helper over the reply.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameFireUserHerosRequest : ServerWebRequestFunctions {
	public long[] user_hero_id;
	private GameFireUserHerosRequest(long[] user_hero_id)
	{
		ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate (this.RequestFactory);
		RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate (ResponseFactory);
		// The array is not copied; edits made before the factory runs are reflected in the
		// request.
		this.user_hero_id = user_hero_id;
	}

	public static GameFireUserHerosRequest Create(
		long[] user_hero_id
	)
	{
		return new GameFireUserHerosRequest(user_hero_id);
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
		string url = stBaseURL + "game/FireUserHeros.do";
		WWWForm form = new WWWForm();
		// Each id becomes its own user_hero_id field. For example, {3, 4} sends two fields. A null
		// or empty array leaves the form empty, and the request is sent anyway.
		if (user_hero_id != null && user_hero_id.Length > 0) {
			foreach (var enm1 in user_hero_id) {
				form.AddField("user_hero_id", enm1.ToString());
			}
		}
		ServerWebRequest req = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameFireUserHeros", funcs);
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
		return new GameFireUserHerosResponse();
	}

}



/// <summary>
/// There are no data fields; parsing affects only what the helper and base class handle.
/// </summary>
public class GameFireUserHerosResponse : ServerWebResponse {
	public GameFireUserHerosResponse()
		: base()
	{
		__type = "GameFireUserHeros";
	}

	/// <summary>
	/// Failures while stepping the helper go to SetException and stop the loop. The yield sits
	/// outside the try because C# requires that.
	/// </summary>
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator it = ServerResponseParseHelper.ParseClass_GameFireUserHerosResponse(dictionary,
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
