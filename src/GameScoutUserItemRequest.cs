/*
 * Builds the form request for game/ScoutUserItem.do from an index and a campaign type. Create
 * stores both ints, and the constructor binds RequestFactory and ResponseFactory to the inherited
 * delegates. The request layer calls these to get a ServerWebRequest on NetworkContext.commonURL
 * and an empty GameScoutUserItemResponse for the reply.
 */
using UnityEngine;

public class GameScoutUserItemRequest : ServerWebRequestFunctions
{
    public int index;
    public int campaign_type;

    private GameScoutUserItemRequest(int index, int campaign_type)
    {
        this.ReqFactoryDelegate = RequestFactory;
        this.RespFactoryDelegate = ResponseFactory;

        this.index = index;
        this.campaign_type = campaign_type;
    }

    public static GameScoutUserItemRequest Create(int index, int campaign_type)
    {
        return new GameScoutUserItemRequest(index, campaign_type);
    }

    public ServerWebRequest RequestFactory_Common
        (ServerResponseDelegate rspDelegate,
        ServerResponseDelegate rspErrDelegate,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
        ServerWebRequestFunctions funcs, string stBaseURL)
    {
        // The base URL is prefixed directly, so "game/ScoutUserItem.do" follows the base's
        // trailing slash.
        string url = stBaseURL + "game/ScoutUserItem.do";
        WWWForm data = new WWWForm();

        // Taken from the public fields when the request is built, so the values current at that
        // moment are sent; index 2, for example, is sent as "2".
        data.AddField("index", index.ToString());
        data.AddField("campaign_type", campaign_type.ToString());

        ServerWebRequest req = new ServerWebRequest(url,
            data, rspDelegate,
            rspErrDelegate, errmsgHandler,
            errmsgHandlerFatal,
            "GameScoutUserItem", funcs);

        req.sessionExist = true;
        req.ServerType = SERVER_TYPE.SIM;

        return req;
    }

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

    /// <summary>
    /// Static, so it can be bound to the delegate in the constructor; each call creates a separate
    /// response.
    /// </summary>
    public static ServerWebResponse ResponseFactory()
    {
        return new GameScoutUserItemResponse();
    }
}
