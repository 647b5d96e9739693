/*
 * Sends one info_id to the never-today endpoint and parses a reply that carries no fields. Create
 * stores the id, and the private constructor points the base-class delegates at RequestFactory and
 * ResponseFactory. RequestFactory passes NetworkContext.commonURL to RequestFactory_Common, which
 * posts the id on a session-flagged SIM request. GameSetInfoNeverTodayResponse only sets its
 * __type; its ParseResponse steps the shared helper and stores any exception through SetException.
 */
using System.Collections.Generic;

public class GameSetInfoNeverTodayRequest : ServerWebRequestFunctions
{
    public int info_id;

    private GameSetInfoNeverTodayRequest(int info_id)
    {
        ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
        RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
        // Stored as an int; it becomes text only when the form is built.
        this.info_id = info_id;
    }

    public static GameSetInfoNeverTodayRequest Create(int info_id)
    {
        return new GameSetInfoNeverTodayRequest(info_id);
    }

    // Resuest
    public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, 
                                                    ServerResponseDelegate rspErrDelegate,
                                                    ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
                                                    ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
                                                    ServerWebRequestFunctions funcs,
                                                    string stBaseURL) 
    {
        // The base must end with a separator: "root/" yields "root/game/SetInfoNeverToday.do".
        string url = stBaseURL + "game/SetInfoNeverToday.do";

        UnityEngine.WWWForm builder = new UnityEngine.WWWForm();
        // info_id = 5 is posted as "5".
        builder.AddField("info_id", info_id.ToString());
        ServerWebRequest web = new ServerWebRequest(url, builder, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameSetInfoNeverToday", funcs);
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
        // Always uses the common URL as the base; RequestFactory_Common takes any other.
        return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
    }

    // Response
    public static ServerWebResponse ResponseFactory()
    {
        return new GameSetInfoNeverTodayResponse();
    }
}

public class GameSetInfoNeverTodayResponse : ServerWebResponse
{
    public GameSetInfoNeverTodayResponse()
    {
        __type = "GameSetInfoNeverToday";
    }

    public override System.Collections.IEnumerator ParseResponse(System.Collections.Generic.Dictionary<string, object> dictionary) 
    {
        System.Collections.IEnumerator e = ServerResponseParseHelper.ParseClass_GameSetInfoNeverTodayResponse(dictionary, this);
        while (true)
        {
            try
            {
                // MoveNext is guarded alone because C# forbids yield return inside a try with a
                // catch clause.
                if (!e.MoveNext()) break;
            }
            catch (System.Exception ex) 
            {
                // The error is kept on the response and iteration ends without rethrowing.
                SetException(ex);
                break;
            }
            
            // Yields the helper's enumerator once per completed step.
            yield return e;
        }
    }
}
