/*
 * Builds the request that upgrades one user ship object through game/UpgradeUserShipObj.do, and
 * supplies a response with no data fields. Create stores the object id and two level values. The
 * constructor binds the instance RequestFactory and the static ResponseFactory to the base
 * delegates. RequestFactory posts the three values to the common URL, and the response runs its
 * parse helper over the reply.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameUpgradeUserShipObjRequest : ServerWebRequestFunctions {
	public long user_ship_obj_id;
	public int obj_level;
	public int level;
	/// <summary>
	/// obj_level and level are separate fields, and each is sent under its own name.
	/// </summary>
	private GameUpgradeUserShipObjRequest(long user_ship_obj_id, int obj_level, int level)
	{
		ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate (this.RequestFactory);
		RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate (ResponseFactory);
		this.user_ship_obj_id = user_ship_obj_id;
		this.obj_level = obj_level;
		this.level = level;
	}

	public static GameUpgradeUserShipObjRequest Create(
		long user_ship_obj_id,
		int obj_level,
		int level
	)
	{
		return new GameUpgradeUserShipObjRequest(user_ship_obj_id, obj_level, level);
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
		// The path is joined directly to stBaseURL, so the base must end with the separator.
		string url = stBaseURL + "game/UpgradeUserShipObj.do";
		WWWForm form = new WWWForm();
		// Every value is converted with ToString and always sent.
		form.AddField("user_ship_obj_id", user_ship_obj_id.ToString());
		form.AddField("obj_level", obj_level.ToString());
		form.AddField("level", level.ToString());
		ServerWebRequest req = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameUpgradeUserShipObj", funcs);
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
		return new GameUpgradeUserShipObjResponse();
	}

}



/// <summary>
/// The response has no data fields; only the parse helper and base class act on the reply.
/// </summary>
public class GameUpgradeUserShipObjResponse : ServerWebResponse {
	public GameUpgradeUserShipObjResponse()
		: base()
	{
		__type = "GameUpgradeUserShipObj";
	}

	/// <summary>
	/// Each MoveNext runs under a try. An exception stops the loop and is stored with SetException
	/// rather than thrown to the coroutine runner.
	/// </summary>
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator it = ServerResponseParseHelper.ParseClass_GameUpgradeUserShipObjResponse(dictionary,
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
