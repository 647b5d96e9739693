/*
 * Requests the user's quests with an empty form, and receives them as an array of SvQuestAllData.
 * Create calls the private constructor, which stores both factories. RequestFactory adds the
 * shared base URL and calls RequestFactory_Common, which sets the session flag and the server
 * type. ParseResponse drives the shared parse helper and records any failure with SetException.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

public class GameGetUserQuestRequest : ServerWebRequestFunctions
{
	private GameGetUserQuestRequest()
	{
		// The factories are kept in the inherited delegates so base-typed code can use them.
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
	}


    public static GameGetUserQuestRequest Create()
	{
		return new GameGetUserQuestRequest();
	}


	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate,
	                                              ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
	                                              ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
	                                              ServerWebRequestFunctions funcs,
	                                              string stBaseURL)
	{
		// URL
		string url = stBaseURL + "game/GetUserQuest.do";
		// POST Parameters
	    WWWForm form = new WWWForm();
    
		// The form is left empty, because no argument is sent.
		ServerWebRequest webreq = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetUserQuest", funcs);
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
		// The base URL comes from NetworkContext.commonURL each time this runs.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

    // Create an instance
	public static ServerWebResponse ResponseFactory()
	{
		return new GameGetUserQuestResponse();
	}

}
public class GameGetUserQuestResponse : ServerWebResponse
{
	public SvQuestAllData[] quests;

	public GameGetUserQuestResponse()
	{
		// quests stays null unless the parse helper assigns it, so readers must handle null as
		// well as an empty array.
		quests = null;

		__type = "GameGetUserQuest";
	}

    public override IEnumerator ParseResponse(Dictionary<string, System.Object> dictionary)
    {
        IEnumerator e = ServerResponseParseHelper.ParseClass_GameGetUserQuestResponse(dictionary, this);
        while (true) {
            try {
                // MoveNext runs alone in the try, because C# does not allow yield return inside a
                // try block with a catch; a throw is stored and stops the loop.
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
