/*
 * Builds the form request for game/ScoutUserHero.do from an index and a campaign type. Create is
 * the only entry point. The constructor stores both ints and binds RequestFactory and
 * ResponseFactory to the inherited delegates, which the request layer calls to build a
 * ServerWebRequest on NetworkContext.commonURL and an empty GameScoutUserHeroResponse.
 */
using UnityEngine;

public class GameScoutUserHeroRequest : ServerWebRequestFunctions
{
    public int index;
    public int campaign_type;

    private GameScoutUserHeroRequest(int index, int campaign_type)
    {
        this.ReqFactoryDelegate = RequestFactory;
        this.RespFactoryDelegate = ResponseFactory;

        this.index = index;
        this.campaign_type = campaign_type;
    }

    public static GameScoutUserHeroRequest Create(int index, int campaign_type)
    {
        return new GameScoutUserHeroRequest(index, campaign_type);
    }

    public ServerWebRequest RequestFactory_Common
        (ServerResponseDelegate rspDelegate,
        ServerResponseDelegate rspErrDelegate,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
        ServerWebRequestFunctions funcs, string stBaseURL)
    {
        string url = stBaseURL + "game/ScoutUserHero.do";
        WWWForm data = new WWWForm();

        // Both ints are converted to decimal text, so index 4 is sent as "4"; neither value is
        // range-checked here.
        data.AddField("index", index.ToString());
        data.AddField("campaign_type", campaign_type.ToString());

        // The "GameScoutUserHero" tag is the text that GameScoutUserHeroResponse also stores in
        // __type.
        ServerWebRequest req = new ServerWebRequest(url,
            data, rspDelegate,
            rspErrDelegate, errmsgHandler,
            errmsgHandlerFatal,
            "GameScoutUserHero", funcs);

        // Set after construction, so these replace whatever the ServerWebRequest constructor left.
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
        return new GameScoutUserHeroResponse();
    }
}
