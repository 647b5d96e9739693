/*
 * Builds one server call that posts a column name, two integers and a command string to the debug
 * user-data endpoint, and parses the reply. Create stores the four values, and the private
 * constructor points the base-class request and response delegates at this class's own factories.
 * RequestFactory passes NetworkContext.commonURL to RequestFactory_Common, which copies the stored
 * fields into a form and wraps it in a session-flagged ServerWebRequest. Each reply goes to a
 * fresh DbgDbgUserDataResponse, whose ParseResponse steps the shared parse helper and records any
 * exception instead of throwing it.
 */
using System.Collections.Generic;

public class DbgDbgUserDataRequest : ServerWebRequestFunctions
{
    /// <summary>
    /// Posted unchanged as the "col" field; the two ints below go out as their decimal text, so
    /// val1 = 42 is sent as "42".
    /// </summary>
    public string col;
    public int val1;
    public int val2;
    public string cmd;

    private DbgDbgUserDataRequest(string col, int val1, int val2, string cmd)
    {
        // Both delegates are bound here, so every instance that Create returns already carries its
        // request and response builders.
        ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
        RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
        this.col = col;
        this.val1 = val1;
        this.val2 = val2;
        this.cmd = cmd;
    }

    public static DbgDbgUserDataRequest Create(string col, int val1, int val2, string cmd)
    {
        return new DbgDbgUserDataRequest(col, val1, val2, cmd);
    }

    // Resuest
    public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, 
                                                    ServerResponseDelegate rspErrDelegate,
                                                    ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
                                                    ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
                                                    ServerWebRequestFunctions funcs,
                                                    string stBaseURL) 
    {
        // The relative path is appended with no separator, so stBaseURL must end with one: a base
        // of "root/" gives "root/dbg/DbgUserData.do".
        string url = stBaseURL + "dbg/DbgUserData.do";

        UnityEngine.WWWForm builder = new UnityEngine.WWWForm();
        builder.AddField("col", col);
        builder.AddField("val1", val1.ToString());
        builder.AddField("val2", val2.ToString());
        builder.AddField("cmd", cmd);
        // The name tag passed here is the same string the response sets as its __type.
        ServerWebRequest web = new ServerWebRequest(url, builder, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "DbgDbgUserData", funcs);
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
        // RequestFactory_Common is public, so another base URL can be supplied directly; this
        // overload always uses the common URL.
        return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
    }

    // Response
    public static ServerWebResponse ResponseFactory()
    {
        return new DbgDbgUserDataResponse();
    }
}

public class DbgDbgUserDataResponse : ServerWebResponse
{
    public DbgDbgUserDataResponse()
    {
        __type = "DbgDbgUserData";
    }

    public override System.Collections.IEnumerator ParseResponse(System.Collections.Generic.Dictionary<string, object> dictionary) 
    {
        System.Collections.IEnumerator e = ServerResponseParseHelper.ParseClass_DbgDbgUserDataResponse(dictionary, this);
        while (true)
        {
            try
            {
                // Only MoveNext is inside the try because C# does not allow yield return inside a
                // try block that has a catch clause; this way a failing parse step is caught while
                // steps are still yielded one at a time.
                if (!e.MoveNext()) break;
            }
            catch (System.Exception ex) 
            {
                // The exception is stored on the response and the loop ends, so the caller's
                // iteration finishes normally rather than rethrowing.
                SetException(ex);
                break;
            }
            
            // Yields the helper's enumerator object itself, not its Current value, once per
            // successful step.
            yield return e;
        }
    }

}
