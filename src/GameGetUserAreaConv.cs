/*
 * Requests the user's areas with an empty form, and receives them as an int array. Create calls
 * the private constructor, which stores both factories. RequestFactory adds the shared base URL
 * and calls RequestFactory_Common, which sets the session flag and the server type. ParseResponse
 * steps the shared parse helper and records any exception with SetException.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

public class GameGetUserAreaRequest : ServerWebRequestFunctions
{
	private GameGetUserAreaRequest()
	{
		// The inherited delegates hold both factories for base-typed callers.
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
	}


    public static GameGetUserAreaRequest Create()
	{
		return new GameGetUserAreaRequest();
	}


	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate,
	                                              ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
	                                              ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
	                                              ServerWebRequestFunctions funcs,
	                                              string stBaseURL)
	{
		// URL
		string url = stBaseURL + "game/GetUserArea.do";
		// POST Parameters
	    WWWForm form = new WWWForm();
    
		// No fields are added, because this call takes no arguments.
		ServerWebRequest webreq = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetUserArea", funcs);
		webreq.sessionExist = true;
		webreq.ServerType = SERVER_TYPE.SIM;
		return webreq;
	}

    // Create an instance
	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate,
	                                              ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
	                                              ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
	                                              ServerWebRequestFunctions funcs)
	{
		// commonURL is read on each call and concatenated in front of the path.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

    // Create an instance
	public static ServerWebResponse ResponseFactory()
	{
		return new GameGetUserAreaResponse();
	}

}
public class GameGetUserAreaResponse : ServerWebResponse
{
	public int[] areas;

	public GameGetUserAreaResponse()
	{
		// areas stays null unless the parse helper assigns it, so readers must handle null as well
		// as an empty array.
		areas = null;

		__type = "GameGetUserArea";
	}

    public override IEnumerator ParseResponse(Dictionary<string, System.Object> dictionary)
    {
        IEnumerator e = ServerResponseParseHelper.ParseClass_GameGetUserAreaResponse(dictionary, this);
        while (true) {
            try {
                // The try holds only MoveNext, because C# does not allow yield return inside a try
                // block that has a catch; any parse exception ends the loop.
                if (!e.MoveNext())
                    break;
            } catch (System.Exception ex) {
                SetException(ex);
                break;
            }
            yield return e;
        }
    }
};
