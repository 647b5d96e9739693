/*
 * Requests the user's item list and parses it into an array of item data. No parameters are sent;
 * Create makes an instance whose constructor points the base-class delegates at this class's
 * factories. RequestFactory passes the common URL to RequestFactory_Common, which posts an empty
 * form on a session-flagged request of SIM server type. A new GameGetUserItemResponse is filled by
 * the shared parse helper, and any exception during parsing is stored through SetException.
 */
using System.Collections.Generic;

public class GameGetUserItemRequest : ServerWebRequestFunctions
{

    private GameGetUserItemRequest()
    {
        ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
        RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
    }

    public static GameGetUserItemRequest Create()
    {
        return new GameGetUserItemRequest();
    }

    // Resuest
    public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, 
                                                    ServerResponseDelegate rspErrDelegate,
                                                    ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
                                                    ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
                                                    ServerWebRequestFunctions funcs,
                                                    string stBaseURL) 
    {
        // Joined with no separator, so a base of "root/" gives "root/game/GetUserItem.do".
        string url = stBaseURL + "game/GetUserItem.do";

        // The form is empty, yet it is still created because the request constructor takes one.
        UnityEngine.WWWForm builder = new UnityEngine.WWWForm();
        ServerWebRequest web = new ServerWebRequest(url, builder, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetUserItem", funcs);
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
        return new GameGetUserItemResponse();
    }
}

public class GameGetUserItemResponse : ServerWebResponse
{
    /// <summary>
    /// Null until the parse helper assigns it; test for null before iterating.
    /// </summary>
    public SvItemData[] items;

	public GameGetUserItemResponse()
    {
        items = null;
        __type = "GameGetUserItem";
    }

    public override System.Collections.IEnumerator ParseResponse(System.Collections.Generic.Dictionary<string, object> dictionary) 
    {
        System.Collections.IEnumerator e = ServerResponseParseHelper.ParseClass_GameGetUserItemResponse(dictionary, this);
        while (true)
        {
            try
            {
                // Only MoveNext is guarded since C# forbids yield return inside a try with a catch
                // clause.
                if (!e.MoveNext()) break;
            }
            catch (System.Exception ex) 
            {
                // The exception is kept on the response and the loop stops, leaving items as the
                // helper had set it by then.
                SetException(ex);
                break;
            }
            
            yield return e;
        }
    }
}
