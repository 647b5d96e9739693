/*
 * Sends a collect-resources call carrying two caller-built strings and a campaign number, then
 * parses the server's reply. Create captures the three values, and the private constructor binds
 * the base-class request and response delegates to this class's factories. RequestFactory supplies
 * NetworkContext.commonURL to RequestFactory_Common, which copies the values into form fields and
 * returns a ServerWebRequest with the session flag set and SIM server type.
 * GameCollectResourcesResponse holds no fields of its own; its ParseResponse only drives the
 * shared helper and stores failures through SetException.
 */
using System.Collections.Generic;

public class GameCollectResourcesRequest : ServerWebRequestFunctions
{
    /// <summary>
    /// Both strings are posted exactly as given; any list or separator format inside them must be
    /// built by the caller.
    /// </summary>
    public string user_product_ids;
    public string values;
    /// <summary>
    /// Converted with ToString when the form is built, so campaign_id = 7 becomes the field value
    /// "7".
    /// </summary>
    public int campaign_id;

    private GameCollectResourcesRequest(string user_product_ids, string values, int campaign_id)
    {
        ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
        RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
        this.user_product_ids = user_product_ids;
        this.values = values;
        this.campaign_id = campaign_id;
    }

    public static GameCollectResourcesRequest Create(string user_product_ids, string values, int campaign_id)
    {
        return new GameCollectResourcesRequest(user_product_ids, values, campaign_id);
    }

    // Resuest
    public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, 
                                                    ServerResponseDelegate rspErrDelegate,
                                                    ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
                                                    ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
                                                    ServerWebRequestFunctions funcs,
                                                    string stBaseURL) 
    {
        // No separator is inserted, so the base must end with one: "root/" gives
        // "root/game/CollectResources.do".
        string url = stBaseURL + "game/CollectResources.do";

        UnityEngine.WWWForm builder = new UnityEngine.WWWForm();
        builder.AddField("user_product_ids", user_product_ids);
        builder.AddField("values", values);
        builder.AddField("campaign_id", campaign_id.ToString());
        // The tag "GameCollectResources" matches the __type the response sets.
        ServerWebRequest web = new ServerWebRequest(url, builder, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameCollectResources", funcs);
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
        // This overload always uses the common URL; a different base can only come through the
        // public RequestFactory_Common.
        return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
    }

    // Response
    public static ServerWebResponse ResponseFactory()
    {
        return new GameCollectResourcesResponse();
    }
}

public class GameCollectResourcesResponse : ServerWebResponse
{
    public GameCollectResourcesResponse()
    {
        __type = "GameCollectResources";
    }

    public override System.Collections.IEnumerator ParseResponse(System.Collections.Generic.Dictionary<string, object> dictionary) 
    {
        System.Collections.IEnumerator e = ServerResponseParseHelper.ParseClass_GameCollectResourcesResponse(dictionary, this);
        while (true)
        {
            try
            {
                // MoveNext is wrapped alone because C# forbids yield return within a try that has
                // a catch clause.
                if (!e.MoveNext()) break;
            }
            catch (System.Exception ex) 
            {
                // Recording the exception and breaking ends the iteration quietly instead of
                // passing the error to the caller.
                SetException(ex);
                break;
            }
            
            yield return e;
        }
    }

}
