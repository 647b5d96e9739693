/*
 * Builds the form request for game/PurchaseDecorationPointShopItem.do, sending a single shop
 * index. Create stores the index, and the constructor binds RequestFactory and ResponseFactory to
 * the inherited delegates. RequestFactory later builds the ServerWebRequest on
 * NetworkContext.commonURL, and ResponseFactory supplies an empty
 * GamePurchaseDecorationPointShopItemResponse.
 */
using UnityEngine;

public class GamePurchaseDecorationPointShopItemRequest : ServerWebRequestFunctions
{
    public int index;

    /// <summary>
    /// Private, so Create is the only entry point, and every instance leaves the constructor with
    /// both delegates already bound.
    /// </summary>
    private GamePurchaseDecorationPointShopItemRequest(int index)
    {
        this.ReqFactoryDelegate = RequestFactory;
        this.RespFactoryDelegate = ResponseFactory;

        this.index = index;
    }

    public static GamePurchaseDecorationPointShopItemRequest Create(int index)
    {
        return new GamePurchaseDecorationPointShopItemRequest(index);
    }

    public ServerWebRequest RequestFactory_Common
        (ServerResponseDelegate rspDelegate,
        ServerResponseDelegate rspErrDelegate,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
        ServerWebRequestFunctions funcs, string stBaseURL)
    {
        string url = stBaseURL + "game/PurchaseDecorationPointShopItem.do";
        WWWForm data = new WWWForm();

        // The index is sent as decimal text, so 0 becomes "0"; the client passes any int through
        // unchecked.
        data.AddField("index", index.ToString());

        ServerWebRequest req = new ServerWebRequest(url,
            data, rspDelegate,
            rspErrDelegate, errmsgHandler,
            errmsgHandlerFatal,
            "GamePurchaseDecorationPointShopItem", funcs);

        // These are set after the constructor call, so they replace whatever values it left on the
        // request.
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
        return new GamePurchaseDecorationPointShopItemResponse();
    }
}
