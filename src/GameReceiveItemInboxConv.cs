/*
 * Claims an item from the inbox by message id, and receives a reply that has no fields of its own.
 * Create calls the private constructor, which stores the id and both factories. RequestFactory
 * adds the shared base URL, and RequestFactory_Common sends user_msg_id as text. ParseResponse
 * steps the shared parse helper and turns any exception into SetException.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

public class GameReceiveItemInboxRequest : ServerWebRequestFunctions
{
	// Request Arguments
	public long user_msg_id;

	private GameReceiveItemInboxRequest(long user_msg_id)
	{
		// The factories are stored in the inherited delegates so that base-typed code can build
		// the request and its reply.
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;

		// Request Arguments
		this.user_msg_id = user_msg_id;
		
	}


    public static GameReceiveItemInboxRequest Create(long user_msg_id)
	{
		return new GameReceiveItemInboxRequest(user_msg_id);
	}


	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate,
	                                              ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
	                                              ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
	                                              ServerWebRequestFunctions funcs,
	                                              string stBaseURL)
	{
		// URL
		string url = stBaseURL + "game/ReceiveItemInbox.do";
		// POST Parameters
	    WWWForm form = new WWWForm();
		// The id is a long and is sent as decimal text. For example, 9000000000 is sent whole as
		// "9000000000", a value larger than an int can hold.
		form.AddField("user_msg_id", user_msg_id.ToString());
		
		// The name passed here is the same text as the response's __type.
		ServerWebRequest webreq = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameReceiveItemInbox", funcs);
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
		// NetworkContext.commonURL is read when this method runs, not at Create.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

    // Create an instance
	public static ServerWebResponse ResponseFactory()
	{
		return new GameReceiveItemInboxResponse();
	}

}
public class GameReceiveItemInboxResponse : ServerWebResponse
{
	public GameReceiveItemInboxResponse()
	{
		// Only __type is set, because this class declares no reply fields.
		__type = "GameReceiveItemInbox";
	}

	public override IEnumerator ParseResponse(Dictionary<string, System.Object> dictionary)
    {
        IEnumerator e = ServerResponseParseHelper.ParseClass_GameReceiveItemInboxResponse(dictionary, this);
        while (true) {
            try {
                // The try wraps MoveNext alone, because C# does not allow yield return in a try
                // block that has a catch; an exception is stored and ends the loop.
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
