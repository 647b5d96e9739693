/*
 * Requests the profile of one user by id and parses it into a friend-profile object. Create stores
 * user_id, and the private constructor binds the base-class delegates to this class's
 * RequestFactory and ResponseFactory. RequestFactory passes the common URL to
 * RequestFactory_Common, which posts the id on a session-flagged SIM request.
 * GameGetProfileResponse starts with an empty SvFriendProfileData and fills it through the shared
 * parse helper, recording rather than throwing any parse exception.
 */
using System.Collections.Generic;

public class GameGetProfileRequest : ServerWebRequestFunctions
{
    public int user_id;

    private GameGetProfileRequest(int user_id)
    {
        ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
        RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
        // Kept as an int and converted to text only when the form is built.
        this.user_id = user_id;
    }

    public static GameGetProfileRequest Create(int user_id)
    {
        return new GameGetProfileRequest(user_id);
    }

    // Resuest
    public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, 
                                                    ServerResponseDelegate rspErrDelegate,
                                                    ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
                                                    ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
                                                    ServerWebRequestFunctions funcs,
                                                    string stBaseURL) 
    {
        // The base must end with a separator: "root/" gives "root/game/GetProfile.do".
        string url = stBaseURL + "game/GetProfile.do";

        UnityEngine.WWWForm builder = new UnityEngine.WWWForm();
        // user_id = 1005 goes out as the field value "1005".
        builder.AddField("user_id", user_id.ToString());
        ServerWebRequest web = new ServerWebRequest(url, builder, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetProfile", funcs);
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
        // This overload always takes NetworkContext.commonURL as the base.
        return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
    }

    // Response
    public static ServerWebResponse ResponseFactory()
    {
        return new GameGetProfileResponse();
    }
}

public class GameGetProfileResponse : ServerWebResponse
{
    public SvFriendProfileData user;

    public GameGetProfileResponse()
    {
        // Created up front, so user is non-null on a new response even if the helper never assigns
        // it.
        user = new SvFriendProfileData();
        __type = "GameGetProfile";
    }

    public override System.Collections.IEnumerator ParseResponse(System.Collections.Generic.Dictionary<string, object> dictionary) 
    {
        System.Collections.IEnumerator e = ServerResponseParseHelper.ParseClass_GameGetProfileResponse(dictionary, this);
        while (true)
        {
            try
            {
                // Guarding only MoveNext is required because C# bars yield return from a try block
                // that has a catch clause.
                if (!e.MoveNext()) break;
            }
            catch (System.Exception ex) 
            {
                // The error is stored and iteration stops, so the caller sees a normal end of the
                // sequence.
                SetException(ex);
                break;
            }
            
            yield return e;
        }
    }
}
