/*
 * Builds the form request for game/ResetUserScoutLineup.do with one campaign type. Create is the
 * only way in. The constructor stores the value and binds RequestFactory and ResponseFactory to
 * the inherited delegates, which the request layer calls to build the ServerWebRequest and an
 * empty GameResetUserScoutLineupResponse.
 */
using UnityEngine;

public class GameResetUserScoutLineupRequest : ServerWebRequestFunctions
{
    public int campaign_type;

    private GameResetUserScoutLineupRequest(int campaign_type)
    {
        this.ReqFactoryDelegate = RequestFactory;
        this.RespFactoryDelegate = ResponseFactory;

        this.campaign_type = campaign_type;
    }

    public static GameResetUserScoutLineupRequest Create(int campaign_type)
    {
        return new GameResetUserScoutLineupRequest(campaign_type);
    }

    public ServerWebRequest RequestFactory_Common
        (ServerResponseDelegate rspDelegate,
        ServerResponseDelegate rspErrDelegate,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
        ServerWebRequestFunctions funcs, string stBaseURL)
    {
        string url = stBaseURL + "game/ResetUserScoutLineup.do";
        WWWForm data = new WWWForm();

        // Sent as decimal text, so campaign_type 2 becomes "2"; the value is not validated here.
        data.AddField("campaign_type", campaign_type.ToString());

        // The "GameResetUserScoutLineup" tag is the same text that the matching response stores in
        // __type.
        ServerWebRequest req = new ServerWebRequest(url,
            data, rspDelegate,
            rspErrDelegate, errmsgHandler,
            errmsgHandlerFatal,
            "GameResetUserScoutLineup", funcs);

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
    /// Static and argument-free, so it can be bound to the delegate without an instance, and it
    /// gives a new response on every call.
    /// </summary>
    public static ServerWebResponse ResponseFactory()
    {
        return new GameResetUserScoutLineupResponse();
    }
}
