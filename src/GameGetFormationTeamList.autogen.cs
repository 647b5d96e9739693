/*
 * Builds a parameterless request to game/GetFormationTeamList.do and supplies the response that
 * receives the formation teams. Create takes no arguments and only binds the two factories to the
 * base delegates. RequestFactory posts an empty form to the common URL. The response fills its
 * teams array through the parse helper.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameGetFormationTeamListRequest : ServerWebRequestFunctions {
	private GameGetFormationTeamListRequest()
	{
		ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate (this.RequestFactory);
		RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate (ResponseFactory);
	}

	public static GameGetFormationTeamListRequest Create(
	)
	{
		return new GameGetFormationTeamListRequest();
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
		string url = stBaseURL + "game/GetFormationTeamList.do";
		// The form is created even though no fields are added, so the request still carries a form
		// body.
		WWWForm form = new WWWForm();
		ServerWebRequest req = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetFormationTeamList", funcs);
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
		return new GameGetFormationTeamListResponse();
	}

}



public class GameGetFormationTeamListResponse : ServerWebResponse {
	/// <summary>
	/// teams starts as null and remains null unless the helper assigns it, so callers must check it
	/// before iterating.
	/// </summary>
	public SvSoldierFormation[] teams;
	public GameGetFormationTeamListResponse()
		: base()
	{
		teams = null;
		__type = "GameGetFormationTeamList";
	}

	/// <summary>
	/// The helper's enumerator is advanced under a try. An exception is recorded with SetException
	/// and ends parsing, and each successful step yields the enumerator.
	/// </summary>
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator it = ServerResponseParseHelper.ParseClass_GameGetFormationTeamListResponse(dictionary,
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
