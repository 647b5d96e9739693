/*
 * Builds the form request for game/ScoutUseWantedPoster.do from an item id and an item type.
 * Create stores both ints, and the constructor binds RequestFactory and ResponseFactory to the
 * inherited delegates. The request layer calls them to get a ServerWebRequest on
 * NetworkContext.commonURL and a GameScoutUseWantedPosterResponse with hero and used_item already
 * allocated.
 */
using UnityEngine;

public class GameScoutUseWantedPosterRequest : ServerWebRequestFunctions
{
    public int item_id;
    public int item_type;

    /// <summary>
    /// Private, so callers must go through Create, which passes both values straight through.
    /// </summary>
    private GameScoutUseWantedPosterRequest(int item_id, int item_type)
    {
        this.ReqFactoryDelegate = RequestFactory;
        this.RespFactoryDelegate = ResponseFactory;

        this.item_id = item_id;
        this.item_type = item_type;
    }

    public static GameScoutUseWantedPosterRequest Create(int item_id, int item_type)
    {
        return new GameScoutUseWantedPosterRequest(item_id, item_type);
    }

    public ServerWebRequest RequestFactory_Common
        (ServerResponseDelegate rspDelegate,
        ServerResponseDelegate rspErrDelegate,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
        ServerWebRequestFunctions funcs, string stBaseURL)
    {
        string url = stBaseURL + "game/ScoutUseWantedPoster.do";
        WWWForm data = new WWWForm();

        // Values are read from the public fields here, so edits made after Create but before this
        // call are what get sent. Each value becomes decimal text, so 5 is sent as "5".
        data.AddField("item_id", item_id.ToString());
        data.AddField("item_type", item_type.ToString());

        ServerWebRequest req = new ServerWebRequest(url,
            data, rspDelegate,
            rspErrDelegate, errmsgHandler,
            errmsgHandlerFatal,
            "GameScoutUseWantedPoster", funcs);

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

    public static ServerWebResponse ResponseFactory()
    {
        return new GameScoutUseWantedPosterResponse();
    }
}
