/*
 * Fetches tag gauge progress and sends one int argument, is_rush_bonus. Create calls the private
 * constructor, which stores that value and both factories. RequestFactory supplies the shared base
 * URL to RequestFactory_Common, which builds the form. ParseResponse drives the shared parse
 * helper into tag_progress and records any exception.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

public class GameGetTagGaugeInfoRequest : ServerWebRequestFunctions
{

	// Request Arguments
	public int is_rush_bonus;

	private GameGetTagGaugeInfoRequest(int is_rush_bonus)
	{
		// Both factories are placed in the inherited delegates, so base-typed code can build this
		// request and the reply.
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;

		// The value is kept as an int and sent as its decimal text; for example, 1 becomes "1".
		this.is_rush_bonus = is_rush_bonus;
	}


    public static GameGetTagGaugeInfoRequest Create(int is_rush_bonus)
	{
		return new GameGetTagGaugeInfoRequest(is_rush_bonus);
	}


	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate,
	                                              ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
	                                              ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
	                                              ServerWebRequestFunctions funcs,
	                                              string stBaseURL)
	{
		// URL
		string url = stBaseURL + "game/GetTagGaugeInfo.do";
		// POST Parameters
	    WWWForm form = new WWWForm();
		form.AddField("is_rush_bonus", is_rush_bonus.ToString());
    
		// The name passed here is the same text as the response's __type.
		ServerWebRequest webreq = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetTagGaugeInfo", funcs);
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
		// The URL uses NetworkContext.commonURL as it stands when this method runs.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
    }

    // Create an instance
	public static ServerWebResponse ResponseFactory()
	{
		return new GameGetTagGaugeInfoResponse();
	}

}
public class GameGetTagGaugeInfoResponse : ServerWebResponse
{
	public SvTagProgress tag_progress;

	public GameGetTagGaugeInfoResponse()
	{
		// tag_progress starts as an empty SvTagProgress, so it is not null before parsing.
		tag_progress = new SvTagProgress();

		__type = "GameGetTagGaugeInfo";
	}

    public override IEnumerator ParseResponse(Dictionary<string, System.Object> dictionary)
    {
        IEnumerator e = ServerResponseParseHelper.ParseClass_GameGetTagGaugeInfoResponse(dictionary, this);
        while (true) {
            try {
                // MoveNext is isolated because C# does not allow yield return inside a try block
                // with a catch. A throw is stored and ends iteration.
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
