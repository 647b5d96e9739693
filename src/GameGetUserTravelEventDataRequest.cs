/*
 * Builds the form request for the travel event data call and pairs it with a factory for the
 * matching response object. Create stores the event type. Later the request pipeline calls
 * RequestFactory, which adds the common base URL and hands off to RequestFactory_Common to
 * assemble the ServerWebRequest.
 */
using System;
using UnityEngine;

public class GameGetUserTravelEventDataRequest : ServerWebRequestFunctions
{

	public int		event_type;

	//===================
	// コンストラクタ
	//===================
	private GameGetUserTravelEventDataRequest(int event_type)
	{
		// Binding the instance method means the form is built from this object's fields when the
		// delegate runs, not when Create runs.
		ReqFactoryDelegate    = new ServerWebRequestFactoryDelegate(this.RequestFactory);
		RespFactoryDelegate	  = new ServerResponseFactoryDelegate(ResponseFactory);

		this.event_type = event_type;

	}

	public static GameGetUserTravelEventDataRequest Create(int event_type )
	{
		return new GameGetUserTravelEventDataRequest(event_type );
	}

	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL )
	{
		// No separator is added here, so a base ending in '/' gives base +
		// 'game/GetUserTravelEventData.do'.
		String url = stBaseURL + "game/GetUserTravelEventData.do";

		WWWForm form = new WWWForm();

		form.AddField("event_type", event_type.ToString());

		ServerWebRequest request = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetUserTravelEventData", funcs);
		request.sessionExist = true;
		request.ServerType = SERVER_TYPE.SIM;
		return request;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs )
	{
		return RequestFactory_Common( rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL );
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameGetUserTravelEventDataResponse();
	}

}
