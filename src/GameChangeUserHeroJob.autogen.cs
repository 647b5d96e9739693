/*
 * Builds the request that sends one user hero id to game/ChangeUserHeroJob.do, and supplies the
 * response that receives the updated hero data and a message. The constructor binds the instance
 * RequestFactory and the static ResponseFactory into the base delegates. RequestFactory posts a
 * single form field under the stored id, at the shared common URL. The reply dictionary is handed
 * to ServerResponseParseHelper through a guarded iterator.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameChangeUserHeroJobRequest : ServerWebRequestFunctions {
	public long user_hero_id;
	private GameChangeUserHeroJobRequest(long user_hero_id)
	{
		ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate (this.RequestFactory);
		RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate (ResponseFactory);
		// This is the only value sent; the form field name matches the field name.
		this.user_hero_id = user_hero_id;
	}

	public static GameChangeUserHeroJobRequest Create(
		long user_hero_id
	)
	{
		return new GameChangeUserHeroJobRequest(user_hero_id);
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
		// stBaseURL is joined to the path directly, so it must carry its own trailing separator.
		string url = stBaseURL + "game/ChangeUserHeroJob.do";
		WWWForm form = new WWWForm();
		form.AddField("user_hero_id", user_hero_id.ToString());
		ServerWebRequest req = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameChangeUserHeroJob", funcs);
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
		return new GameChangeUserHeroJobResponse();
	}

}



public class GameChangeUserHeroJobResponse : ServerWebResponse {
	public SvUserHeroData result;
	public string result_msg;
	public GameChangeUserHeroJobResponse()
		: base()
	{
		// result and result_msg start as a new object and an empty string, so they are non-null
		// before parsing runs.
		result = new SvUserHeroData();
		result_msg = string.Empty;
		__type = "GameChangeUserHeroJob";
	}

	/// <summary>
	/// Exceptions raised while stepping the helper are stored with SetException and stop the loop.
	/// yield return is kept outside the try because C# forbids it inside a try with a catch.
	/// </summary>
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator it = ServerResponseParseHelper.ParseClass_GameChangeUserHeroJobResponse(dictionary,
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
