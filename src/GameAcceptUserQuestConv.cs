/*
 * Builds the request that accepts a quest by id, and the object that takes the parsed reply.
 * Create calls the private constructor, which stores both factories. RequestFactory adds the
 * shared base URL and passes on to RequestFactory_Common, which puts quest_id in the form.
 * ParseResponse steps the shared parse helper and records any exception with SetException.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

public class GameAcceptUserQuestRequest : ServerWebRequestFunctions
{
	// Request Arguments
	public string quest_id;

	private GameAcceptUserQuestRequest(string quest_id)
	{
		// Both factories are stored in the inherited delegates, so code that holds this object
		// only as a ServerWebRequestFunctions can still build the request and its reply object.
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;

		// Request Arguments
		this.quest_id = quest_id;
	}


    public static GameAcceptUserQuestRequest Create(string quest_id)
	{
		return new GameAcceptUserQuestRequest(quest_id);
	}


	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate,
	                                              ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
	                                              ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
	                                              ServerWebRequestFunctions funcs,
	                                              string stBaseURL)
	{
		// URL
		string url = stBaseURL + "game/AcceptUserQuest.do";
		// POST Parameters
	    WWWForm form = new WWWForm();
		// quest_id is added exactly as given; nothing here checks it for null or empty.
		form.AddField("quest_id", quest_id);
    
		ServerWebRequest webreq = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameAcceptUserQuest", funcs);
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
		// NetworkContext.commonURL is read on each call, and it is joined to the path by plain
		// concatenation, so it must already end where "game/..." can follow.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

    // Create an instance
	public static ServerWebResponse ResponseFactory()
	{
		return new GameAcceptUserQuestResponse();
	}

}
public class GameAcceptUserQuestResponse : ServerWebResponse
{
	public GameAcceptUserQuestResponse()
	{
		__type = "GameAcceptUserQuest";
	}

	public override IEnumerator ParseResponse(Dictionary<string, System.Object> dictionary)
    {
        IEnumerator e = ServerResponseParseHelper.ParseClass_GameAcceptUserQuestResponse(dictionary, this);
        while (true) {
            // Only MoveNext sits in the try, because C# does not allow yield return inside a try
            // block that has a catch; an exception thrown while parsing is stored and ends the
            // loop.
            try {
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
