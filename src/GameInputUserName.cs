/*
 * Sends a user name to the server and parses the reply, which carries no fields of its own. Create
 * stores the name, and the private constructor binds the base-class delegates to RequestFactory
 * and ResponseFactory. RequestFactory passes the common URL to RequestFactory_Common, which posts
 * the name as a form field on a session-flagged SIM request. GameInputUserNameResponse only sets
 * its __type; its ParseResponse steps the shared helper and records any exception instead of
 * throwing.
 */
using System.Collections.Generic;

public class GameInputUserNameRequest : ServerWebRequestFunctions
{
    /// <summary>
    /// Posted exactly as given; nothing here trims or checks it.
    /// </summary>
    public string name;

    private GameInputUserNameRequest(string name)
    {
        ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
        RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
        this.name = name;
    }

    public static GameInputUserNameRequest Create(string name)
    {
        return new GameInputUserNameRequest(name);
    }

    // Resuest
    public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, 
                                                    ServerResponseDelegate rspErrDelegate,
                                                    ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
                                                    ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
                                                    ServerWebRequestFunctions funcs,
                                                    string stBaseURL) 
    {
        // A base of "root/" gives "root/game/InputUserName.do", so the base must end with a
        // separator.
        string url = stBaseURL + "game/InputUserName.do";

        UnityEngine.WWWForm builder = new UnityEngine.WWWForm();
        // The string goes into the form unchanged, with no ToString step unlike the int fields of
        // the other requests.
        builder.AddField("name", name);
        ServerWebRequest web = new ServerWebRequest(url, builder, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameInputUserName", funcs);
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
        // This overload always uses NetworkContext.commonURL.
        return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
    }

    // Response
    public static ServerWebResponse ResponseFactory()
    {
        return new GameInputUserNameResponse();
    }
}

public class GameInputUserNameResponse : ServerWebResponse
{
    public GameInputUserNameResponse()
    {
        __type = "GameInputUserName";
    }

    public override System.Collections.IEnumerator ParseResponse(System.Collections.Generic.Dictionary<string, object> dictionary) 
    {
        System.Collections.IEnumerator e = ServerResponseParseHelper.ParseClass_GameInputUserNameResponse(dictionary, this);
        while (true)
        {
            try
            {
                // MoveNext is the only call in the try because C# bars yield return from a try
                // with a catch clause.
                if (!e.MoveNext()) break;
            }
            catch (System.Exception ex) 
            {
                // Stores the error and ends the loop, so the caller's iteration completes
                // normally.
                SetException(ex);
                break;
            }
            
            yield return e;
        }
    }
}
