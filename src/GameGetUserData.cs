/*
 * Fetches the signed-in user's own data: guild membership and name, last guild invite time, user
 * id, friend code, server time and function data. The call takes no parameters; Create only makes
 * an instance whose constructor wires the base-class delegates to this class's factories.
 * RequestFactory hands the common URL to RequestFactory_Common, which posts an empty form with the
 * session flag set. GameGetUserDataResponse sets defaults for every field in its constructor, then
 * the shared helper fills them while ParseResponse records any exception.
 */
using System.Collections.Generic;

public class GameGetUserDataRequest : ServerWebRequestFunctions
{

    private GameGetUserDataRequest()
    {
        ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
        RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
    }

    public static GameGetUserDataRequest Create()
    {
        return new GameGetUserDataRequest();
    }

    // Resuest
    public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, 
                                                    ServerResponseDelegate rspErrDelegate,
                                                    ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
                                                    ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
                                                    ServerWebRequestFunctions funcs,
                                                    string stBaseURL) 
    {
        // Appended with no separator, so "root/" becomes "root/game/GetUserData.do".
        string url = stBaseURL + "game/GetUserData.do";

        // No fields are added; the empty form is passed because the request constructor requires
        // one.
        UnityEngine.WWWForm builder = new UnityEngine.WWWForm();
        ServerWebRequest web = new ServerWebRequest(url, builder, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetUserData", funcs);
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
        // The common URL is always the base here; RequestFactory_Common accepts any other.
        return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
    }

    // Response
    public static ServerWebResponse ResponseFactory()
    {
        return new GameGetUserDataResponse();
    }
}

public class GameGetUserDataResponse : ServerWebResponse
{
    public SvGuildMember user_guild_data;
    public string guild_name;
    /// <summary>
    /// The long fields start at 0, which is what callers read if the helper does not set them.
    /// </summary>
    public long last_guild_invite_time;
    public int user_id;
    public int friend_code;
    public long server_time;
    public SvGameFunctionData functions;

	public GameGetUserDataResponse()
    {
        // Nested objects are built here, so user_guild_data and functions are non-null on a fresh
        // response.
        user_guild_data = new SvGuildMember();
        guild_name = string.Empty;
        last_guild_invite_time = 0;
        user_id = 0;
        friend_code = 0;
        server_time = 0;
        functions = new SvGameFunctionData();
        __type = "GameGetUserData";
    }

    public override System.Collections.IEnumerator ParseResponse(System.Collections.Generic.Dictionary<string, object> dictionary) 
    {
        System.Collections.IEnumerator e = ServerResponseParseHelper.ParseClass_GameGetUserDataResponse(dictionary, this);
        while (true)
        {
            try
            {
                // MoveNext sits alone in the try because C# does not allow yield return in a try
                // with a catch clause.
                if (!e.MoveNext()) break;
            }
            catch (System.Exception ex) 
            {
                // Once recorded, the exception ends the loop, so any fields not yet parsed keep
                // their constructor defaults.
                SetException(ex);
                break;
            }
            
            yield return e;
        }
    }
}
