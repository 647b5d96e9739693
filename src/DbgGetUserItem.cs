/*
 * Asks the debug user-item endpoint for item data and parses the answer into an item array. The
 * call takes no parameters, so Create just makes an instance whose constructor wires
 * RequestFactory and ResponseFactory into the base-class delegates. RequestFactory hands the
 * common URL to RequestFactory_Common, which posts an empty form on a session-flagged request of
 * SIM server type. Each reply is read by a new DbgGetUserItemResponse through the shared parse
 * helper, with exceptions kept by SetException.
 */
using System.Collections.Generic;

public class DbgGetUserItemRequest : ServerWebRequestFunctions
{

    private DbgGetUserItemRequest()
    {
        ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
        RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
    }

    public static DbgGetUserItemRequest Create()
    {
        return new DbgGetUserItemRequest();
    }

    // Resuest
    public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, 
                                                    ServerResponseDelegate rspErrDelegate,
                                                    ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
                                                    ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
                                                    ServerWebRequestFunctions funcs,
                                                    string stBaseURL) 
    {
        // Appended straight onto the base, so a base of "root/" gives "root/dbg/GetUserItem.do".
        string url = stBaseURL + "dbg/GetUserItem.do";

        // The form stays empty but is still built, because the ServerWebRequest constructor takes
        // it as an argument.
        UnityEngine.WWWForm builder = new UnityEngine.WWWForm();
        ServerWebRequest web = new ServerWebRequest(url, builder, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "DbgGetUserItem", funcs);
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
        return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
    }

    // Response
    public static ServerWebResponse ResponseFactory()
    {
        return new DbgGetUserItemResponse();
    }
}

public class DbgGetUserItemResponse : ServerWebResponse
{
    /// <summary>
    /// Stays null unless the parse helper assigns it, so check for null before reading it.
    /// </summary>
    public SvItemData[] items;

	public DbgGetUserItemResponse()
    {
        items = null;
        __type = "DbgGetUserItem";
    }

    public override System.Collections.IEnumerator ParseResponse(System.Collections.Generic.Dictionary<string, object> dictionary) 
    {
        System.Collections.IEnumerator e = ServerResponseParseHelper.ParseClass_DbgGetUserItemResponse(dictionary, this);
        while (true)
        {
            try
            {
                // The yield sits after the try because C# rejects yield return inside a try that
                // has a catch clause.
                if (!e.MoveNext()) break;
            }
            catch (System.Exception ex) 
            {
                // A failing step records the exception and stops the loop, leaving items as the
                // helper had left it at that point.
                SetException(ex);
                break;
            }
            
            yield return e;
        }
    }
}
