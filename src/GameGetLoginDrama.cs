/*
 * Fetches the login drama for one op_drama_id and reads back a drama name plus an action code and
 * its argument. Create stores the id, and the private constructor registers RequestFactory and
 * ResponseFactory as the base-class delegates. RequestFactory passes the common URL to
 * RequestFactory_Common, which posts the id as a form field on a session-flagged SIM request.
 * GameGetLoginDramaResponse starts with empty and zero defaults, and its ParseResponse steps the
 * shared helper over the reply dictionary, catching and recording any exception.
 */
using System.Collections.Generic;

public class GameGetLoginDramaRequest : ServerWebRequestFunctions
{
    public int op_drama_id;

    private GameGetLoginDramaRequest(int op_drama_id)
    {
        ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
        RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
        // The id is only stored here; it is turned into text when RequestFactory_Common builds the
        // form.
        this.op_drama_id = op_drama_id;
    }

    public static GameGetLoginDramaRequest Create(int op_drama_id)
    {
        return new GameGetLoginDramaRequest(op_drama_id);
    }

    // Resuest
    public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, 
                                                    ServerResponseDelegate rspErrDelegate,
                                                    ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
                                                    ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
                                                    ServerWebRequestFunctions funcs,
                                                    string stBaseURL) 
    {
        // Joined without a separator: a base of "root/" yields "root/game/GetLoginDrama.do".
        string url = stBaseURL + "game/GetLoginDrama.do";

        UnityEngine.WWWForm builder = new UnityEngine.WWWForm();
        // op_drama_id = 12 is posted as "12".
        builder.AddField("op_drama_id", op_drama_id.ToString());
        ServerWebRequest web = new ServerWebRequest(url, builder, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetLoginDrama", funcs);
        web.sessionExist = true;
        web.ServerType = SERVER_TYPE.SIM;
        return web;
    }

    public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, 
                                                    ServerResponseDelegate rspErrDelegate,
                                                    ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
                                                    ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
                                                    ServerWebRequestFunctions funcs)
    {
        // Always uses NetworkContext.commonURL as the base; RequestFactory_Common stays public for
        // other bases.
        return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
    }

    // Response
    public static ServerWebResponse ResponseFactory()
    {
        return new GameGetLoginDramaResponse();
    }
}

public class GameGetLoginDramaResponse : ServerWebResponse
{
    /// <summary>
    /// These start as an empty string and zeros, so a response that was never filled still holds
    /// defined values rather than null.
    /// </summary>
    public string drama_name;
    public int action;
    public int action_arg;

    public GameGetLoginDramaResponse()
    {
        drama_name = string.Empty;
        action = 0;
        action_arg = 0;
        __type = "GameGetLoginDrama";
    }

    public override System.Collections.IEnumerator ParseResponse(System.Collections.Generic.Dictionary<string, object> dictionary) 
    {
        System.Collections.IEnumerator e = ServerResponseParseHelper.ParseClass_GameGetLoginDramaResponse(dictionary, this);
        while (true)
        {
            try
            {
                // The try covers only MoveNext since C# does not permit yield return inside a try
                // with a catch clause.
                if (!e.MoveNext()) break;
            }
            catch (System.Exception ex) 
            {
                // After SetException the loop exits, so fields the helper had not reached keep
                // their defaults.
                SetException(ex);
                break;
            }
            
            // Each step yields the helper's enumerator object rather than its Current value.
            yield return e;
        }
    }
}
