/*
 * Builds the request that sends a list of user crew ids to game/FireUserCrews.do, and supplies a
 * response type that carries no fields of its own. Create stores the id array. RequestFactory,
 * reached through the delegate bound in the constructor, writes the array into the form against
 * the common URL. The response only runs the matching parse helper over the reply.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameFireUserCrewsRequest : ServerWebRequestFunctions {
	public long[] user_crew_id;
	private GameFireUserCrewsRequest(long[] user_crew_id)
	{
		ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate (this.RequestFactory);
		RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate (ResponseFactory);
		// The array is kept by reference until the form is built.
		this.user_crew_id = user_crew_id;
	}

	public static GameFireUserCrewsRequest Create(
		long[] user_crew_id
	)
	{
		return new GameFireUserCrewsRequest(user_crew_id);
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
		string url = stBaseURL + "game/FireUserCrews.do";
		WWWForm form = new WWWForm();
		// Every id is posted under the same field name user_crew_id. With a null or empty array
		// the form carries no fields at all, but the request is still built.
		if (user_crew_id != null && user_crew_id.Length > 0) {
			foreach (var enm1 in user_crew_id) {
				form.AddField("user_crew_id", enm1.ToString());
			}
		}
		ServerWebRequest req = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameFireUserCrews", funcs);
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
		return new GameFireUserCrewsResponse();
	}

}



/// <summary>
/// The response declares no data fields; only the reply's status handling in the base class
/// applies.
/// </summary>
public class GameFireUserCrewsResponse : ServerWebResponse {
	public GameFireUserCrewsResponse()
		: base()
	{
		__type = "GameFireUserCrews";
	}

	/// <summary>
	/// Each helper step runs inside a try. An exception is stored via SetException and ends
	/// parsing, rather than escaping the coroutine.
	/// </summary>
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator it = ServerResponseParseHelper.ParseClass_GameFireUserCrewsResponse(dictionary,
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
