/*
 * Builds a form request to the game/.do path carrying one user_ship_obj_id. Create stores the id,
 * and the constructor binds RequestFactory and ResponseFactory to the inherited delegates.
 * RequestFactory later produces a ServerWebRequest tagged "Game" against NetworkContext.commonURL,
 * and ResponseFactory produces a GameResponse for the reply.
 */
using UnityEngine;

public class GameRequest : ServerWebRequestFunctions
{
    /// <summary>
    /// Held as a long, so ids beyond the int range, such as 3000000000, are sent intact as
    /// "3000000000".
    /// </summary>
    public long user_ship_obj_id;

    private GameRequest(long user_ship_obj_id )
    {
        this.ReqFactoryDelegate = RequestFactory;
        this.RespFactoryDelegate = ResponseFactory;

        this.user_ship_obj_id = user_ship_obj_id;
    }

    public static GameRequest Create(long user_ship_obj_id )
    {
        return new GameRequest(user_ship_obj_id );
    }

    public ServerWebRequest RequestFactory_Common
        (ServerResponseDelegate rspDelegate,
        ServerResponseDelegate rspErrDelegate,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
        ServerWebRequestFunctions funcs, string stBaseURL)
    {
        // The path is concatenated with no separator, so the base URL has to end with "/".
        string url = stBaseURL + "game/.do";
        WWWForm data = new WWWForm();

        data.AddField("user_ship_obj_id", user_ship_obj_id.ToString());

        ServerWebRequest req = new ServerWebRequest(url,
            data, rspDelegate,
            rspErrDelegate, errmsgHandler,
            errmsgHandlerFatal,
            "Game", funcs);

        req.sessionExist = true;
        req.ServerType = SERVER_TYPE.SIM;

        return req;
    }

    /// <summary>
    /// Reads NetworkContext.commonURL when called, so the base in effect at build time is the one
    /// used.
    /// </summary>
    public ServerWebRequest RequestFactory
        (ServerResponseDelegate rspDelegate,
        ServerResponseDelegate rspErrDelegate,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
        ServerWebRequestFunctions funcs)
    {
        return RequestFactory_Common(rspDelegate,
                                     rspErrDelegate,
                                     errmsgHandler,
                                     errmsgHandlerFatal,
                                     funcs,
                                     NetworkContext.commonURL);
    }

    public static ServerWebResponse ResponseFactory()
    {
        return new GameResponse();
    }
}
