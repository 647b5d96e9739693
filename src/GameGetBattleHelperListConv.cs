/*
 * Asks for the list of battle helpers. The form carries no fields, so the request holds only the
 * URL, the session flag and the server type. The reply holds helper_list as SvFriendProfileData
 * entries, which the shared parse helper fills while ParseResponse steps through it.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

public class GameGetBattleHelperListRequest : ServerWebRequestFunctions
{

	private GameGetBattleHelperListRequest()
	{
		// Storing the factories in the inherited delegates lets code that sees only the base type
		// create the request and its reply.
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
	}


    public static GameGetBattleHelperListRequest Create()
	{
		return new GameGetBattleHelperListRequest();
	}


	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate,
	                                              ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
	                                              ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
	                                              ServerWebRequestFunctions funcs,
	                                              string stBaseURL)
	{
		// URL
		string url = stBaseURL + "game/GetBattleHelperList.do";
		// POST Parameters
	    WWWForm form = new WWWForm();
    
		// The form stays empty, because this call takes no arguments.
		ServerWebRequest webreq = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetBattleHelperList", funcs);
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
		// commonURL is read each time the factory runs.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

    // Create an instance
	public static ServerWebResponse ResponseFactory()
	{
		return new GameGetBattleHelperListResponse();
	}

}
public class GameGetBattleHelperListResponse : ServerWebResponse
{
	public SvFriendProfileData[] helper_list;

	public GameGetBattleHelperListResponse()
	{
		// helper_list stays null unless the parse helper assigns it, so readers must handle null
		// as well as an empty array.
		helper_list = null;
		
		__type = "GameGetBattleHelperList";
	}

    public override IEnumerator ParseResponse(Dictionary<string, System.Object> dictionary)
    {
        IEnumerator e = ServerResponseParseHelper.ParseClass_GameGetBattleHelperListResponse(dictionary, this);
        while (true) {
            try {
                // Only MoveNext can be inside the try, because C# does not allow yield return in a
                // try block with a catch. A parse exception goes to SetException and stops the
                // loop.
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
