/*
 * Builds the form request for game/PurchasePremiumItem.do from a lineup id and a campaign type.
 * Create stores both ints, and the constructor binds RequestFactory and ResponseFactory to the
 * inherited delegates. The request layer calls them to get a ServerWebRequest on
 * NetworkContext.commonURL and a GamePurchasePremiumItemResponse whose result object already
 * exists.
 */
using UnityEngine;

public class GamePurchasePremiumItemRequest : ServerWebRequestFunctions
{
    public int lineup_id;
    public int campaign_type;

    private GamePurchasePremiumItemRequest(int lineup_id, int campaign_type)
    {
        this.ReqFactoryDelegate = RequestFactory;
        this.RespFactoryDelegate = ResponseFactory;

        this.lineup_id = lineup_id;
        this.campaign_type = campaign_type;
    }

    public static GamePurchasePremiumItemRequest Create(int lineup_id, int campaign_type)
    {
        return new GamePurchasePremiumItemRequest(lineup_id, campaign_type);
    }

    public ServerWebRequest RequestFactory_Common
        (ServerResponseDelegate rspDelegate,
        ServerResponseDelegate rspErrDelegate,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
        ServerWebRequestFunctions funcs, string stBaseURL)
    {
        string url = stBaseURL + "game/PurchasePremiumItem.do";
        WWWForm data = new WWWForm();

        // Both ints go out as decimal text in this order, so lineup_id 12 and campaign_type 1
        // become "12" and "1".
        data.AddField("lineup_id", lineup_id.ToString());
        data.AddField("campaign_type", campaign_type.ToString());

        // The tag matches the __type set by GamePurchasePremiumItemResponse.
        ServerWebRequest req = new ServerWebRequest(url,
            data, rspDelegate,
            rspErrDelegate, errmsgHandler,
            errmsgHandlerFatal,
            "GamePurchasePremiumItem", funcs);

        // These are applied after construction, so the two settings replace any values the
        // ServerWebRequest constructor set.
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
        return new GamePurchasePremiumItemResponse();
    }
}
