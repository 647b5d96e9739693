/*
 * Builds the form request for game/PurchaseGaShopItem.do with one index value. The constructor,
 * reached only through Create, stores the index and binds RequestFactory and ResponseFactory to
 * the inherited delegates. The request layer calls these to build the ServerWebRequest and an
 * empty GamePurchaseGaShopItemResponse.
 */
using UnityEngine;

public class GamePurchaseGaShopItemRequest : ServerWebRequestFunctions
{
    public int index;

    private GamePurchaseGaShopItemRequest(int index)
    {
        this.ReqFactoryDelegate = RequestFactory;
        this.RespFactoryDelegate = ResponseFactory;

        this.index = index;
    }

    public static GamePurchaseGaShopItemRequest Create(int index)
    {
        return new GamePurchaseGaShopItemRequest(index);
    }

    public ServerWebRequest RequestFactory_Common
        (ServerResponseDelegate rspDelegate,
        ServerResponseDelegate rspErrDelegate,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
        ServerWebRequestFunctions funcs, string stBaseURL)
    {
        // No separator is inserted, so NetworkContext.commonURL, or any other base, must end with
        // "/" for the path to form correctly.
        string url = stBaseURL + "game/PurchaseGaShopItem.do";
        WWWForm data = new WWWForm();

        // The value is read from the field at build time, so an index changed after Create but
        // before this runs is the one sent.
        data.AddField("index", index.ToString());

        ServerWebRequest req = new ServerWebRequest(url,
            data, rspDelegate,
            rspErrDelegate, errmsgHandler,
            errmsgHandlerFatal,
            "GamePurchaseGaShopItem", funcs);

        req.sessionExist = true;
        req.ServerType = SERVER_TYPE.SIM;

        return req;
    }

    /// <summary>
    /// Supplies the shared base URL; a caller that needs another base can call
    /// RequestFactory_Common directly.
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
        return new GamePurchaseGaShopItemResponse();
    }
}
