/*
 * Requests data about another user by id and parses back that user's id, guild id, guild name and
 * the server time. Create stores the target id, and the private constructor binds the base-class
 * delegates to RequestFactory and ResponseFactory. RequestFactory passes NetworkContext.commonURL
 * to RequestFactory_Common, which posts the id on a session-flagged SIM request.
 * GameGetUserDataOthersResponse starts from zeros and an empty string, and its ParseResponse
 * drives the shared helper, storing rather than throwing any parse error.
 */
using System.Collections.Generic;

public class GameGetUserDataOthersRequest : ServerWebRequestFunctions
{
    /// <summary>
    /// The user to look up; separate from the user_id field on the response, which is filled from
    /// the reply.
    /// </summary>
    public int user_id;

    private GameGetUserDataOthersRequest(int user_id)
    {
        ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
        RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
        this.user_id = user_id;
    }

    public static GameGetUserDataOthersRequest Create(int user_id)
    {
        return new GameGetUserDataOthersRequest(user_id);
    }

    // Resuest
    public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, 
                                                    ServerResponseDelegate rspErrDelegate,
                                                    ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
                                                    ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
                                                    ServerWebRequestFunctions funcs,
                                                    string stBaseURL) 
    {
        // The base needs a trailing separator: "root/" yields "root/game/GetUserDataOthers.do".
        string url = stBaseURL + "game/GetUserDataOthers.do";

        UnityEngine.WWWForm builder = new UnityEngine.WWWForm();
        // user_id = 88 goes out as "88".
        builder.AddField("user_id", user_id.ToString());
        ServerWebRequest web = new ServerWebRequest(url, builder, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetUserDataOthers", funcs);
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
        // Always uses the common URL; pass another base through RequestFactory_Common.
        return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
    }

    // Response
    public static ServerWebResponse ResponseFactory()
    {
        return new GameGetUserDataOthersResponse();
    }
}

public class GameGetUserDataOthersResponse : ServerWebResponse
{
    /// <summary>
    /// All four fields start at zero or empty, so an unfilled response still holds defined values.
    /// </summary>
    public int user_id;
    public int guild_id;
    public string guild_name;
    public long server_time;

    public GameGetUserDataOthersResponse()
    {
        user_id = 0;
        guild_id = 0;
        guild_name = string.Empty;
        server_time = 0;
        __type = "GameGetUserDataOthers";
    }

    public override System.Collections.IEnumerator ParseResponse(System.Collections.Generic.Dictionary<string, object> dictionary) 
    {
        System.Collections.IEnumerator e = ServerResponseParseHelper.ParseClass_GameGetUserDataOthersResponse(dictionary, this);
        while (true)
        {
            try
            {
                // The yield comes after the try because C# rejects yield return inside a try that
                // has a catch clause.
                if (!e.MoveNext()) break;
            }
            catch (System.Exception ex) 
            {
                // Recording the exception and breaking ends iteration without rethrowing to the
                // caller.
                SetException(ex);
                break;
            }
            
            yield return e;
        }
    }
}
