/*
 * Sends one configuration setting, a type number and a value, and parses the reply, which holds no
 * fields. Create stores the pair, and the private constructor registers RequestFactory and
 * ResponseFactory as the base-class delegates. RequestFactory hands the common URL to
 * RequestFactory_Common, which posts both numbers as text on a session-flagged SIM request.
 * GameSetConfigResponse only sets its __type, and its ParseResponse drives the shared parse helper
 * while catching and recording exceptions.
 */
using System.Collections.Generic;

public class GameSetConfigRequest : ServerWebRequestFunctions
{
    /// <summary>
    /// Both ints are sent as decimal text: type = 3 and val = 1 become the fields "3" and "1".
    /// </summary>
    public int type;
    public int val;

    private GameSetConfigRequest(int type, int val)
    {
        ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
        RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
        // Values are only stored here; the form is built later, so changing them before
        // RequestFactory runs changes what is sent.
        this.type = type;
        this.val = val;
    }

    public static GameSetConfigRequest Create(int type, int val)
    {
        return new GameSetConfigRequest(type, val);
    }

    // Resuest
    public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, 
                                                    ServerResponseDelegate rspErrDelegate,
                                                    ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
                                                    ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
                                                    ServerWebRequestFunctions funcs,
                                                    string stBaseURL) 
    {
        // No separator is added: "root/" gives "root/game/SetConfig.do".
        string url = stBaseURL + "game/SetConfig.do";

        UnityEngine.WWWForm builder = new UnityEngine.WWWForm();
        builder.AddField("type", type.ToString());
        builder.AddField("val", val.ToString());
        ServerWebRequest web = new ServerWebRequest(url, builder, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameSetConfig", funcs);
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
        // Always passes the common URL; use RequestFactory_Common for another base.
        return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
    }

    // Response
    public static ServerWebResponse ResponseFactory()
    {
        return new GameSetConfigResponse();
    }
}

public class GameSetConfigResponse : ServerWebResponse
{
    public GameSetConfigResponse()
    {
        __type = "GameSetConfig";
    }

    public override System.Collections.IEnumerator ParseResponse(System.Collections.Generic.Dictionary<string, object> dictionary) 
    {
        System.Collections.IEnumerator e = ServerResponseParseHelper.ParseClass_GameSetConfigResponse(dictionary, this);
        while (true)
        {
            try
            {
                // Only MoveNext is wrapped since C# does not permit yield return inside a try that
                // has a catch clause.
                if (!e.MoveNext()) break;
            }
            catch (System.Exception ex) 
            {
                // After SetException the loop breaks, ending the sequence rather than propagating
                // the error.
                SetException(ex);
                break;
            }
            
            // Each step yields the helper's enumerator object, not its Current value.
            yield return e;
        }
    }
}
