/*
 * Sends an item-use call naming a category, an item id and a count, then parses a reply with no
 * fields. Create stores the three numbers, and the private constructor binds the base-class
 * delegates to this class's RequestFactory and ResponseFactory. RequestFactory passes the common
 * URL to RequestFactory_Common, which posts all three as text on a session-flagged SIM request.
 * GameUseItemResponse only sets its __type, and its ParseResponse steps the shared helper and
 * records any exception instead of throwing.
 */
using System.Collections.Generic;

public class GameUseItemRequest : ServerWebRequestFunctions
{
    /// <summary>
    /// All three are posted as decimal text: category = 2, id = 10, num = 3 become "2", "10" and
    /// "3".
    /// </summary>
    public int category;
    public int id;
    public int num;

    private GameUseItemRequest(int category, int id, int num)
    {
        ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
        RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
        // Only stored here; the form is built later when RequestFactory runs.
        this.category = category;
        this.id = id;
        this.num = num;
    }

    public static GameUseItemRequest Create(int category, int id, int num)
    {
        return new GameUseItemRequest(category, id, num);
    }

    // Resuest
    public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, 
                                                    ServerResponseDelegate rspErrDelegate,
                                                    ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
                                                    ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
                                                    ServerWebRequestFunctions funcs,
                                                    string stBaseURL) 
    {
        // Appended with no separator, so "root/" gives "root/game/UseItem.do".
        string url = stBaseURL + "game/UseItem.do";

        UnityEngine.WWWForm builder = new UnityEngine.WWWForm();
        builder.AddField("category", category.ToString());
        builder.AddField("id", id.ToString());
        builder.AddField("num", num.ToString());
        // The tag "GameUseItem" equals the response's __type.
        ServerWebRequest web = new ServerWebRequest(url, builder, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameUseItem", funcs);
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
        return new GameUseItemResponse();
    }
}

public class GameUseItemResponse : ServerWebResponse
{
    public GameUseItemResponse()
    {
        __type = "GameUseItem";
    }

    public override System.Collections.IEnumerator ParseResponse(System.Collections.Generic.Dictionary<string, object> dictionary) 
    {
        System.Collections.IEnumerator e = ServerResponseParseHelper.ParseClass_GameUseItemResponse(dictionary, this);
        while (true)
        {
            try
            {
                // Only MoveNext is inside the try since C# does not allow yield return within a
                // try that has a catch clause.
                if (!e.MoveNext()) break;
            }
            catch (System.Exception ex) 
            {
                // Records the exception and stops, so the caller's iteration ends normally instead
                // of failing.
                SetException(ex);
                break;
            }
            
            yield return e;
        }
    }
}
