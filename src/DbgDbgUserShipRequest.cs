/*
 * Builds a form request to dbg/DbgUserShip.do that carries six caller-supplied strings about a
 * user ship. Create is the only way to get an instance, and the constructor stores the values and
 * points the inherited request and response delegates at RequestFactory and ResponseFactory. When
 * the request layer invokes them, RequestFactory turns the stored fields into a ServerWebRequest
 * against NetworkContext.commonURL and ResponseFactory returns an empty DbgDbgUserShipResponse for
 * the reply.
 */
using UnityEngine;

public class DbgDbgUserShipRequest : ServerWebRequestFunctions
{
    /// <summary>
    /// Every value is a string placed in the form unchanged, so its text format is whatever the
    /// caller supplies.
    /// </summary>
    public string ship_id;
    public string level;
    public string is_building;
    public string pos_x;
    public string pos_y;
    public string insert;

    private DbgDbgUserShipRequest(string ship_id, string level, string is_building, string pos_x, string pos_y, string insert )
    {
        this.ReqFactoryDelegate = RequestFactory;
        this.RespFactoryDelegate = ResponseFactory;

        this.ship_id = ship_id;
        this.level = level;
        this.is_building = is_building;
        this.pos_x = pos_x;
        this.pos_y = pos_y;
        this.insert = insert;
    }

    public static DbgDbgUserShipRequest Create(string ship_id, string level, string is_building, string pos_x, string pos_y, string insert )
    {
        return new DbgDbgUserShipRequest(ship_id, level, is_building, pos_x, pos_y, insert );
    }

    public ServerWebRequest RequestFactory_Common
        (ServerResponseDelegate rspDelegate,
        ServerResponseDelegate rspErrDelegate,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
        ServerWebRequestFunctions funcs, string stBaseURL)
    {
        // The base is joined with no separator, so it needs a trailing slash; a base ending in "/"
        // gives ".../dbg/DbgUserShip.do".
        string url = stBaseURL + "dbg/DbgUserShip.do";
        WWWForm data = new WWWForm();

        // The form is filled from the fields when this method runs, not in Create, so any change
        // to the public fields before then is what gets sent.
        data.AddField("ship_id", ship_id);
        data.AddField("level", level);
        data.AddField("is_building", is_building);
        data.AddField("pos_x", pos_x);
        data.AddField("pos_y", pos_y);
        data.AddField("insert", insert);

        ServerWebRequest req = new ServerWebRequest(url,
            data, rspDelegate,
            rspErrDelegate, errmsgHandler,
            errmsgHandlerFatal,
            "DbgDbgUserShip", funcs);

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
        return new DbgDbgUserShipResponse();
    }
}
