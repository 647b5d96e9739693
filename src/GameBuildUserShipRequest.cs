/*
 * Builds the form request for game/BuildUserShip.do from a ship id and an x/y position. Create
 * stores the three ints, and the constructor binds RequestFactory and ResponseFactory to the
 * inherited delegates. The request layer later calls RequestFactory to get a ServerWebRequest
 * aimed at NetworkContext.commonURL, and ResponseFactory to get a fresh GameBuildUserShipResponse.
 */
using UnityEngine;

public class GameBuildUserShipRequest : ServerWebRequestFunctions
{
    public int ship_id;
    public int pos_x;
    public int pos_y;

    private GameBuildUserShipRequest(int ship_id, int pos_x, int pos_y)
    {
        this.ReqFactoryDelegate = RequestFactory;
        this.RespFactoryDelegate = ResponseFactory;

        this.ship_id = ship_id;
        this.pos_x = pos_x;
        this.pos_y = pos_y;
    }

    public static GameBuildUserShipRequest Create(int ship_id, int pos_x, int pos_y)
    {
        return new GameBuildUserShipRequest(ship_id, pos_x, pos_y);
    }

    public ServerWebRequest RequestFactory_Common
        (ServerResponseDelegate rspDelegate,
        ServerResponseDelegate rspErrDelegate,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
        ServerWebRequestFunctions funcs, string stBaseURL)
    {
        string url = stBaseURL + "game/BuildUserShip.do";
        WWWForm data = new WWWForm();

        // Each int goes out as its decimal text, so ship_id 7 and pos_x -3 become "7" and "-3";
        // any int is passed through here without a range check.
        data.AddField("ship_id", ship_id.ToString());
        data.AddField("pos_x", pos_x.ToString());
        data.AddField("pos_y", pos_y.ToString());

        // The "GameBuildUserShip" tag is the same text that GameBuildUserShipResponse puts in
        // __type.
        ServerWebRequest req = new ServerWebRequest(url,
            data, rspDelegate,
            rspErrDelegate, errmsgHandler,
            errmsgHandlerFatal,
            "GameBuildUserShip", funcs);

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
    /// Returns a new object on every call, so each reply is parsed into its own response.
    /// </summary>
    public static ServerWebResponse ResponseFactory()
    {
        return new GameBuildUserShipResponse();
    }
}
