/*
 * Calls game/ResetUserExpedition.do with no parameters and parses a reply that adds no fields to
 * ServerWebResponse. The request type has no state of its own. Create therefore takes no
 * arguments, and the constructor only binds RequestFactory and ResponseFactory to the inherited
 * delegates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/** リクエスト */
public class GameResetUserExpeditionRequest : ServerWebRequestFunctions
{

	private GameResetUserExpeditionRequest(  )
	{
		this.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(RequestFactory);
		this.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
	}

	public static GameResetUserExpeditionRequest Create()
	{
		return new GameResetUserExpeditionRequest( );
	}

	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL + "game/ResetUserExpedition.do";
		// No fields are added; the empty form is passed on unchanged.
		WWWForm form = new WWWForm();
		ServerWebRequest req = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameResetUserExpedition", funcs);
		req.sessionExist = true;
		req.ServerType = SERVER_TYPE.SIM;
		return req;
	}

	public ServerWebRequest RequestFactory( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// RequestFactory_Common is the variant to call with a base URL other than
		// NetworkContext.commonURL.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameResetUserExpeditionResponse();
	}
}

/** レスポンス */
public class GameResetUserExpeditionResponse : ServerWebResponse
{

	/* コンストラクタ */
	public GameResetUserExpeditionResponse()
	{
		// __type matches the name given to ServerWebRequest in RequestFactory_Common.
		__type = "GameResetUserExpedition";
	}

	public override IEnumerator ParseResponse( Dictionary<string, object> dictionary )
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameResetUserExpeditionResponse(dictionary, this);
		// C# disallows yield return in a try block with a catch, so MoveNext alone is guarded. An
		// exception ends the loop after SetException records it.
		while(true) {
			try {
				if(!enumerator.MoveNext())
					break;
			}
			catch(System.Exception ex) {
				SetException(ex);
				break;
			}
			yield return enumerator;
		}
	}
}
