/*
 * Builds form-encoded server calls for a set of endpoints and creates the response objects that
 * read their replies. Each request class stores its arguments in fields and registers its request
 * and response factories with its base class. RequestFactory_Common turns the stored fields into a
 * WWWForm, joins a path to a base URL and marks the resulting ServerWebRequest with sessionExist
 * and ServerType SIM. Each response class records a __type name and steps a helper parser, storing
 * any exception that parser throws instead of letting it escape. A caller obtains a request
 * through Create, and the registered delegates later produce the ServerWebRequest and an empty
 * response to fill.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>DBG DbgGetRtsFormation</summary>
public class DbgDbgGetRtsFormationRequest : ServerWebRequestFunctions
{
    /// <summary>
    /// Sent as the rts_id form field in decimal text. The constructor sets it, and it is read only
    /// when RequestFactory_Common builds the form, so a change made after Create but before that
    /// call is what gets sent.
    /// </summary>
    public int	rts_id;

    /// <summary>DbgDbgGetRtsFormation</summary>
    DbgDbgGetRtsFormationRequest(
        int	rts_id
    )
    {
        // RequestFactory is bound as an instance method, so the request it builds later reads this
        // object's fields. ResponseFactory is static and needs no instance. Both delegates are
        // stored on the base class, which is how outside code reaches them.
        ReqFactoryDelegate = RequestFactory;
        RespFactoryDelegate = ResponseFactory;
        this.rts_id = rts_id;
    }

    /// <summary>DbgDbgGetRtsFormation</summary>
    public static DbgDbgGetRtsFormationRequest Create(
        int	rts_id
    )
    {
        // The constructor has no access modifier and is therefore private. Create is the only way
        // for other classes to get an instance, and the factory delegates are always wired before
        // it is returned.
        return new DbgDbgGetRtsFormationRequest(
            rts_id
        );
    }

    /// <summary>サーバー通信のリクエスト生成</summary>
    public ServerWebRequest RequestFactory_Common(
        ServerResponseDelegate rspDelegate,
        ServerResponseDelegate rspErrDelegate,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
        ServerWebRequestFunctions funcs,
        string stBaseURL
    )
    {
        // URL
        string URL = stBaseURL + "dbg/DbgGetRtsFormation.do";

        // The URL above is plain string concatenation with no separator added, so stBaseURL must
        // already end in a slash. For example, a base ending in /api/ yields
        // /api/dbg/DbgGetRtsFormation.do, while a base ending in /api yields
        // /apidbg/DbgGetRtsFormation.do.
        WWWForm data = new WWWForm();

        // パラメータ設定
        data.AddField("rts_id", this.rts_id.ToString());

        // The callbacks and funcs are passed through unchanged. The name string here is the same
        // text that DbgDbgGetRtsFormationResponse stores in __type.
        ServerWebRequest req = new ServerWebRequest(
            URL,
            data,
            rspDelegate,
            rspErrDelegate,
            errmsgHandler,
            errmsgHandlerFatal,
            "DbgDbgGetRtsFormation",
            funcs
        );
        // These two flags are assigned after construction, so they replace whatever the
        // ServerWebRequest constructor left in them. Every request class in this file sets the
        // same pair of values.
        req.sessionExist = true;
        req.ServerType = SERVER_TYPE.SIM;
        return req;
    }

    /// <summary>サーバー通信のリクエスト生成</summary>
    public ServerWebRequest RequestFactory(
        ServerResponseDelegate rspDelegate,
        ServerResponseDelegate rspErrDelegate,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
        ServerWebRequestFunctions funcs
    )
    {
        // This is the overload bound as ReqFactoryDelegate. It reads NetworkContext.commonURL when
        // it is called, not when Create runs, so a base URL changed between Create and sending is
        // picked up. Call RequestFactory_Common directly to target another base.
        return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
    }

    /// <summary>レスポンス生成</summary>
    public static ServerWebResponse ResponseFactory()
    {
        // Each call returns a new, unparsed response whose fields hold the constructor defaults
        // until ParseResponse fills them.
        var res = new DbgDbgGetRtsFormationResponse();
        return res;
    }

}

/// <summary>DBG DbgGetRtsFormationResponse</summary>
public class DbgDbgGetRtsFormationResponse : ServerWebResponse
{
    /// <summary>敵機の情報</summary>
    public SvShipAllData[]	enemy_ships;

    /// <summary>フォーメーション中心座標X</summary>
    public float	enemy_pos_x;

    /// <summary>フォーメーション中心座標Y</summary>
    public float	enemy_pos_y;

    /// <summary>フォーメーション初期進行方向</summary>
    public float	enemy_dir;

    /// <summary>勝利条件</summary>
    public SvVictoryCondition[]	victory_conditions;

    /// <summary>constructor</summary>
    public DbgDbgGetRtsFormationResponse()
    {
        // The arrays start as null, not empty. Code that reads enemy_ships or victory_conditions
        // after a failed or unfinished parse must check for null. Likewise, 0 for the position and
        // direction fields cannot be told apart from a real zero.
        this.enemy_ships = null;
        this.enemy_pos_x = 0;
        this.enemy_pos_y = 0;
        this.enemy_dir = 0;
        this.victory_conditions = null;
        // This value matches the name string the request passes to ServerWebRequest.
        this.__type = "DbgDbgGetRtsFormation";
    }

    /// <summary>レスポンス解析</summary>
    public override IEnumerator ParseResponse(Dictionary<string, System.Object> dictionary)
    {
        // Any work the helper defers to its enumerator runs only as MoveNext is called below, one
        // step per outer step.
        IEnumerator ie = ServerResponseParseHelper.ParseClass_DbgDbgGetRtsFormationResponse(dictionary, this);
        while (true)
        {
            // MoveNext sits alone in the try because C# forbids yield return inside a try block
            // that has a catch clause, so the yield has to come after the try.
            try
            {
                if (!ie.MoveNext())
                {
                    break;
                }
            }
            catch (Exception e)
            {
                // The exception is stored on the response rather than rethrown, and parsing stops
                // there. The coroutine itself ends normally, so callers must check the stored
                // exception. For example, if the helper throws on its second step, this method
                // yields once, records the exception, then finishes.
                this.SetException(e);
                break;
            }
            // This yields the inner enumerator object itself, not its Current value, once for each
            // successful inner step. A helper that yields three times makes this method yield
            // three times before it ends.
            yield return ie;
        }
    }
}

/// <summary>DBG DbgInitAccount</summary>
public class DbgDbgInitAccountRequest : ServerWebRequestFunctions
{

    /// <summary>DbgDbgInitAccount</summary>
    DbgDbgInitAccountRequest(
    )
    {
        // This request has no fields, so the constructor only wires the delegates, and every
        // instance builds an identical form.
        ReqFactoryDelegate = RequestFactory;
        RespFactoryDelegate = ResponseFactory;
    }

    /// <summary>DbgDbgInitAccount</summary>
    public static DbgDbgInitAccountRequest Create(
    )
    {
        // With a private constructor and no arguments, Create is the single entry point and always
        // returns a fresh instance.
        return new DbgDbgInitAccountRequest(
        );
    }

    /// <summary>サーバー通信のリクエスト生成</summary>
    public ServerWebRequest RequestFactory_Common(
        ServerResponseDelegate rspDelegate,
        ServerResponseDelegate rspErrDelegate,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
        ServerWebRequestFunctions funcs,
        string stBaseURL
    )
    {
        // URL
        string URL = stBaseURL + "dbg/DbgInitAccount.do";

        // The form is still created and passed when no fields are added, so the request carries no
        // parameters of its own.
        WWWForm data = new WWWForm();

        ServerWebRequest req = new ServerWebRequest(
            URL,
            data,
            rspDelegate,
            rspErrDelegate,
            errmsgHandler,
            errmsgHandlerFatal,
            "DbgDbgInitAccount",
            funcs
        );
        // sessionExist is set to true here just as in the requests that have parameters, so having
        // no parameters does not change how the request is flagged.
        req.sessionExist = true;
        req.ServerType = SERVER_TYPE.SIM;
        return req;
    }

    /// <summary>サーバー通信のリクエスト生成</summary>
    public ServerWebRequest RequestFactory(
        ServerResponseDelegate rspDelegate,
        ServerResponseDelegate rspErrDelegate,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
        ServerWebRequestFunctions funcs
    )
    {
        // The base URL is read from NetworkContext.commonURL at the moment of this call.
        return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
    }

    /// <summary>レスポンス生成</summary>
    public static ServerWebResponse ResponseFactory()
    {
        // Creates an empty DbgDbgInitAccountResponse for the parser to fill.
        var res = new DbgDbgInitAccountResponse();
        return res;
    }

}

/// <summary>DBG DbgInitAccountResponse</summary>
public class DbgDbgInitAccountResponse : ServerWebResponse
{

    /// <summary>constructor</summary>
    public DbgDbgInitAccountResponse()
    {
        // This class has no data fields, so after parsing the outcome shows only through the
        // stored exception state.
        this.__type = "DbgDbgInitAccount";
    }

    /// <summary>レスポンス解析</summary>
    public override IEnumerator ParseResponse(Dictionary<string, System.Object> dictionary)
    {
        // The helper receives this response object and writes results onto it as it runs.
        IEnumerator ie = ServerResponseParseHelper.ParseClass_DbgDbgInitAccountResponse(dictionary, this);
        while (true)
        {
            try
            {
                if (!ie.MoveNext())
                {
                    break;
                }
            }
            catch (Exception e)
            {
                // Breaking after SetException ends the outer enumerator without yielding for the
                // failed step.
                this.SetException(e);
                break;
            }
            // The consumer receives the inner enumerator once for each completed inner step.
            yield return ie;
        }
    }
}

/// <summary>DBG DbgRankingCommand</summary>
public class DbgDbgRankingCommandRequest : ServerWebRequestFunctions
{

    /// <summary>DbgDbgRankingCommand</summary>
    DbgDbgRankingCommandRequest(
    )
    {
        // As in the other requests without parameters, the only state set here is the two factory
        // delegates.
        ReqFactoryDelegate = RequestFactory;
        RespFactoryDelegate = ResponseFactory;
    }

    /// <summary>DbgDbgRankingCommand</summary>
    public static DbgDbgRankingCommandRequest Create(
    )
    {
        // Create returns a new instance on every call, and no instances are reused.
        return new DbgDbgRankingCommandRequest(
        );
    }

    /// <summary>サーバー通信のリクエスト生成</summary>
    public ServerWebRequest RequestFactory_Common(
        ServerResponseDelegate rspDelegate,
        ServerResponseDelegate rspErrDelegate,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
        ServerWebRequestFunctions funcs,
        string stBaseURL
    )
    {
        // URL
        string URL = stBaseURL + "dbg/DbgRankingCommand.do";

        // An empty form, so the endpoint path alone identifies the call.
        WWWForm data = new WWWForm();

        // The name string DbgDbgRankingCommand is also what the response stores in __type.
        ServerWebRequest req = new ServerWebRequest(
            URL,
            data,
            rspDelegate,
            rspErrDelegate,
            errmsgHandler,
            errmsgHandlerFatal,
            "DbgDbgRankingCommand",
            funcs
        );
        // The same session and server flags as every other request in this file.
        req.sessionExist = true;
        req.ServerType = SERVER_TYPE.SIM;
        return req;
    }

    /// <summary>サーバー通信のリクエスト生成</summary>
    public ServerWebRequest RequestFactory(
        ServerResponseDelegate rspDelegate,
        ServerResponseDelegate rspErrDelegate,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
        ServerWebRequestFunctions funcs
    )
    {
        // This delegates to RequestFactory_Common with the shared base URL, as read when this
        // method is called.
        return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
    }

    /// <summary>レスポンス生成</summary>
    public static ServerWebResponse ResponseFactory()
    {
        // Returns a new response object, unparsed.
        var res = new DbgDbgRankingCommandResponse();
        return res;
    }

}

/// <summary>DBG DbgRankingCommandResponse</summary>
public class DbgDbgRankingCommandResponse : ServerWebResponse
{

    /// <summary>constructor</summary>
    public DbgDbgRankingCommandResponse()
    {
        // Only __type is set because the class declares no data fields.
        this.__type = "DbgDbgRankingCommand";
    }

    /// <summary>レスポンス解析</summary>
    public override IEnumerator ParseResponse(Dictionary<string, System.Object> dictionary)
    {
        // Stepping is driven by whoever iterates this method. Nothing here advances the helper on
        // its own.
        IEnumerator ie = ServerResponseParseHelper.ParseClass_DbgDbgRankingCommandResponse(dictionary, this);
        while (true)
        {
            try
            {
                if (!ie.MoveNext())
                {
                    break;
                }
            }
            catch (Exception e)
            {
                // After this point the response holds the exception, and no further helper steps
                // run.
                this.SetException(e);
                break;
            }
            // This yields the helper's enumerator, not a value computed from it.
            yield return ie;
        }
    }
}

/// <summary>DBG DbgUserAdditionShortcut</summary>
public class DbgDbgUserAdditionShortcutRequest : ServerWebRequestFunctions
{
    /// <summary>
    /// Sent once as the category field, in decimal text.
    /// </summary>
    public int	category;
    /// <summary>
    /// The array is stored by reference, not copied. Changes the caller makes to it before
    /// RequestFactory_Common runs appear in the sent fields.
    /// </summary>
    public int[]	id;

    /// <summary>DbgDbgUserAdditionShortcut</summary>
    DbgDbgUserAdditionShortcutRequest(
        int	category,
        int[]	id
    )
    {
        ReqFactoryDelegate = RequestFactory;
        RespFactoryDelegate = ResponseFactory;
        this.category = category;
        // Neither the null case nor the length of id is checked here. RequestFactory_Common
        // handles null when it builds the form.
        this.id = id;
    }

    /// <summary>DbgDbgUserAdditionShortcut</summary>
    public static DbgDbgUserAdditionShortcutRequest Create(
        int	category,
        int[]	id
    )
    {
        return new DbgDbgUserAdditionShortcutRequest(
            category,
            id
        );
    }

    /// <summary>サーバー通信のリクエスト生成</summary>
    public ServerWebRequest RequestFactory_Common(
        ServerResponseDelegate rspDelegate,
        ServerResponseDelegate rspErrDelegate,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
        ServerWebRequestFunctions funcs,
        string stBaseURL
    )
    {
        // URL
        string URL = stBaseURL + "dbg/DbgUserAdditionShortcut.do";

        WWWForm data = new WWWForm();

        // パラメータ設定
        data.AddField("category", this.category.ToString());
        // A null id sends no id field at all, and an empty array does the same, so the server
        // receives identical forms for both.
        if (this.id != null)
        {
            foreach (var v in this.id)
            {
                // Each element becomes its own repeated id field, in array order. For example, id
                // = {3, 7} adds id=3 and then id=7. Duplicates are sent as they are.
                data.AddField("id", v.ToString());
            }
        }

        ServerWebRequest req = new ServerWebRequest(
            URL,
            data,
            rspDelegate,
            rspErrDelegate,
            errmsgHandler,
            errmsgHandlerFatal,
            "DbgDbgUserAdditionShortcut",
            funcs
        );
        // These flags are set after the repeated fields are added. The order of the two steps does
        // not affect the form.
        req.sessionExist = true;
        req.ServerType = SERVER_TYPE.SIM;
        return req;
    }

    /// <summary>サーバー通信のリクエスト生成</summary>
    public ServerWebRequest RequestFactory(
        ServerResponseDelegate rspDelegate,
        ServerResponseDelegate rspErrDelegate,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
        ServerWebRequestFunctions funcs
    )
    {
        return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
    }

    /// <summary>レスポンス生成</summary>
    public static ServerWebResponse ResponseFactory()
    {
        // Creates an empty DbgDbgUserAdditionShortcutResponse, ready to parse.
        var res = new DbgDbgUserAdditionShortcutResponse();
        return res;
    }

}

/// <summary>DBG DbgUserAdditionShortcutResponse</summary>
public class DbgDbgUserAdditionShortcutResponse : ServerWebResponse
{

    /// <summary>constructor</summary>
    public DbgDbgUserAdditionShortcutResponse()
    {
        // The __type text matches the name passed to ServerWebRequest for this call.
        this.__type = "DbgDbgUserAdditionShortcut";
    }

    /// <summary>レスポンス解析</summary>
    public override IEnumerator ParseResponse(Dictionary<string, System.Object> dictionary)
    {
        // The helper for this response type is picked by its method name, so each response class
        // calls its own parser.
        IEnumerator ie = ServerResponseParseHelper.ParseClass_DbgDbgUserAdditionShortcutResponse(dictionary, this);
        while (true)
        {
            try
            {
                if (!ie.MoveNext())
                {
                    break;
                }
            }
            catch (Exception e)
            {
                // The exception is kept on the response, and iteration stops.
                this.SetException(e);
                break;
            }
            yield return ie;
        }
    }
}

/// <summary>DBG DbgUserCrew</summary>
public class DbgDbgUserCrewRequest : ServerWebRequestFunctions
{
    /// <summary>
    /// The twelve int fields from crew_id through skill3_id are each sent as decimal text under a
    /// form key of the same spelling. The string insert is the thirteenth parameter.
    /// </summary>
    public int	crew_id;
    public int	level;
    public int	hp;
    public int	atk;
    public int	cannon_skill;
    public int	cannon_interval;
    public int	rarity;
    public int	visual_id;
    public int	uid_name;
    public int	skill1_id;
    public int	skill2_id;
    public int	skill3_id;
    /// <summary>
    /// Unlike the int fields, insert is added to the form with no conversion, so its exact text is
    /// what the server receives.
    /// </summary>
    public string	insert;

    /// <summary>DbgDbgUserCrew</summary>
    DbgDbgUserCrewRequest(
        int	crew_id,
        int	level,
        int	hp,
        int	atk,
        int	cannon_skill,
        int	cannon_interval,
        int	rarity,
        int	visual_id,
        int	uid_name,
        int	skill1_id,
        int	skill2_id,
        int	skill3_id,
        string	insert
    )
    {
        ReqFactoryDelegate = RequestFactory;
        RespFactoryDelegate = ResponseFactory;
        // The argument order in Create and in this constructor matches the field order. Because
        // most parameters are int, swapping two of them still compiles and silently sends the
        // wrong values.
        this.crew_id = crew_id;
        this.level = level;
        this.hp = hp;
        this.atk = atk;
        this.cannon_skill = cannon_skill;
        this.cannon_interval = cannon_interval;
        this.rarity = rarity;
        this.visual_id = visual_id;
        this.uid_name = uid_name;
        this.skill1_id = skill1_id;
        this.skill2_id = skill2_id;
        this.skill3_id = skill3_id;
        this.insert = insert;
    }

    /// <summary>DbgDbgUserCrew</summary>
    public static DbgDbgUserCrewRequest Create(
        int	crew_id,
        int	level,
        int	hp,
        int	atk,
        int	cannon_skill,
        int	cannon_interval,
        int	rarity,
        int	visual_id,
        int	uid_name,
        int	skill1_id,
        int	skill2_id,
        int	skill3_id,
        string	insert
    )
    {
        // Arguments are forwarded in the same positional order as the constructor's parameters.
        return new DbgDbgUserCrewRequest(
            crew_id,
            level,
            hp,
            atk,
            cannon_skill,
            cannon_interval,
            rarity,
            visual_id,
            uid_name,
            skill1_id,
            skill2_id,
            skill3_id,
            insert
        );
    }

    /// <summary>サーバー通信のリクエスト生成</summary>
    public ServerWebRequest RequestFactory_Common(
        ServerResponseDelegate rspDelegate,
        ServerResponseDelegate rspErrDelegate,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
        ServerWebRequestFunctions funcs,
        string stBaseURL
    )
    {
        // URL
        string URL = stBaseURL + "dbg/DbgUserCrew.do";

        // The form keys below are literal strings. Renaming a C# field leaves the sent key
        // unchanged, but editing one of these strings changes what the server sees.
        WWWForm data = new WWWForm();

        // パラメータ設定
        data.AddField("crew_id", this.crew_id.ToString());
        // The ints are converted with ToString, so a level of 25 is sent as the text 25.
        data.AddField("level", this.level.ToString());
        data.AddField("hp", this.hp.ToString());
        data.AddField("atk", this.atk.ToString());
        data.AddField("cannon_skill", this.cannon_skill.ToString());
        data.AddField("cannon_interval", this.cannon_interval.ToString());
        data.AddField("rarity", this.rarity.ToString());
        data.AddField("visual_id", this.visual_id.ToString());
        data.AddField("uid_name", this.uid_name.ToString());
        data.AddField("skill1_id", this.skill1_id.ToString());
        data.AddField("skill2_id", this.skill2_id.ToString());
        data.AddField("skill3_id", this.skill3_id.ToString());
        // The string is passed straight through, with no ToString call and no formatting.
        data.AddField("insert", this.insert);

        // The name string DbgDbgUserCrew matches the response's __type.
        ServerWebRequest req = new ServerWebRequest(
            URL,
            data,
            rspDelegate,
            rspErrDelegate,
            errmsgHandler,
            errmsgHandlerFatal,
            "DbgDbgUserCrew",
            funcs
        );
        // The same flag pair as every other request in this file.
        req.sessionExist = true;
        req.ServerType = SERVER_TYPE.SIM;
        return req;
    }

    /// <summary>サーバー通信のリクエスト生成</summary>
    public ServerWebRequest RequestFactory(
        ServerResponseDelegate rspDelegate,
        ServerResponseDelegate rspErrDelegate,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
        ServerWebRequestFunctions funcs
    )
    {
        // The shared base URL is read at call time.
        return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
    }

    /// <summary>レスポンス生成</summary>
    public static ServerWebResponse ResponseFactory()
    {
        // Creates an empty DbgDbgUserCrewResponse.
        var res = new DbgDbgUserCrewResponse();
        return res;
    }

}

/// <summary>DBG DbgUserCrewResponse</summary>
public class DbgDbgUserCrewResponse : ServerWebResponse
{

    /// <summary>constructor</summary>
    public DbgDbgUserCrewResponse()
    {
        // No data fields are declared, so the outcome of the parse is seen only through the
        // exception state.
        this.__type = "DbgDbgUserCrew";
    }

    /// <summary>レスポンス解析</summary>
    public override IEnumerator ParseResponse(Dictionary<string, System.Object> dictionary)
    {
        // Parsing is delegated to the helper that is specific to this type.
        IEnumerator ie = ServerResponseParseHelper.ParseClass_DbgDbgUserCrewResponse(dictionary, this);
        while (true)
        {
            try
            {
                if (!ie.MoveNext())
                {
                    break;
                }
            }
            catch (Exception e)
            {
                // Stores the exception and ends, without rethrowing.
                this.SetException(e);
                break;
            }
            yield return ie;
        }
    }
}

/// <summary>DBG DbgUserItem</summary>
public class DbgDbgUserItemRequest : ServerWebRequestFunctions
{
    /// <summary>
    /// item_category, item_id and num are sent as three separate decimal form fields.
    /// </summary>
    public int	item_category;
    public int	item_id;
    public int	num;

    /// <summary>DbgDbgUserItem</summary>
    DbgDbgUserItemRequest(
        int	item_category,
        int	item_id,
        int	num
    )
    {
        ReqFactoryDelegate = RequestFactory;
        RespFactoryDelegate = ResponseFactory;
        this.item_category = item_category;
        this.item_id = item_id;
        // The values are stored as given. Nothing checks their ranges here.
        this.num = num;
    }

    /// <summary>DbgDbgUserItem</summary>
    public static DbgDbgUserItemRequest Create(
        int	item_category,
        int	item_id,
        int	num
    )
    {
        // Create forwards its arguments in declaration order.
        return new DbgDbgUserItemRequest(
            item_category,
            item_id,
            num
        );
    }

    /// <summary>サーバー通信のリクエスト生成</summary>
    public ServerWebRequest RequestFactory_Common(
        ServerResponseDelegate rspDelegate,
        ServerResponseDelegate rspErrDelegate,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
        ServerWebRequestFunctions funcs,
        string stBaseURL
    )
    {
        // URL
        string URL = stBaseURL + "dbg/DbgUserItem.do";

        // The form holds exactly three fields for this call.
        WWWForm data = new WWWForm();

        // パラメータ設定
        data.AddField("item_category", this.item_category.ToString());
        data.AddField("item_id", this.item_id.ToString());
        // num is sent as it is. A zero or negative count is not rejected on this side.
        data.AddField("num", this.num.ToString());

        // The name string DbgDbgUserItem matches the response's __type.
        ServerWebRequest req = new ServerWebRequest(
            URL,
            data,
            rspDelegate,
            rspErrDelegate,
            errmsgHandler,
            errmsgHandlerFatal,
            "DbgDbgUserItem",
            funcs
        );
        // The flags are assigned after construction, as in the other requests.
        req.sessionExist = true;
        req.ServerType = SERVER_TYPE.SIM;
        return req;
    }

    /// <summary>サーバー通信のリクエスト生成</summary>
    public ServerWebRequest RequestFactory(
        ServerResponseDelegate rspDelegate,
        ServerResponseDelegate rspErrDelegate,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
        ServerWebRequestFunctions funcs
    )
    {
        // This binds the shared base URL as read when this method runs.
        return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
    }

    /// <summary>レスポンス生成</summary>
    public static ServerWebResponse ResponseFactory()
    {
        // Creates an empty DbgDbgUserItemResponse.
        var res = new DbgDbgUserItemResponse();
        return res;
    }

}

/// <summary>DBG DbgUserItemResponse</summary>
public class DbgDbgUserItemResponse : ServerWebResponse
{

    /// <summary>constructor</summary>
    public DbgDbgUserItemResponse()
    {
        // Only __type is set because the class declares no data fields.
        this.__type = "DbgDbgUserItem";
    }

    /// <summary>レスポンス解析</summary>
    public override IEnumerator ParseResponse(Dictionary<string, System.Object> dictionary)
    {
        // Each outer step advances this helper by exactly one step.
        IEnumerator ie = ServerResponseParseHelper.ParseClass_DbgDbgUserItemResponse(dictionary, this);
        while (true)
        {
            try
            {
                if (!ie.MoveNext())
                {
                    break;
                }
            }
            catch (Exception e)
            {
                // The exception is recorded, and the loop exits without yielding again.
                this.SetException(e);
                break;
            }
            // The yielded object is the inner enumerator itself.
            yield return ie;
        }
    }
}

/// <summary>DBG DbgUserLandmark</summary>
public class DbgDbgUserLandmarkRequest : ServerWebRequestFunctions
{
    /// <summary>
    /// landmark_id and level are sent as decimal text.
    /// </summary>
    public int	landmark_id;
    public int	level;
    /// <summary>
    /// is_building is held as a string rather than a bool, so the caller chooses the exact text
    /// sent. Nothing here checks its value.
    /// </summary>
    public string	is_building;
    public string	insert;

    /// <summary>DbgDbgUserLandmark</summary>
    DbgDbgUserLandmarkRequest(
        int	landmark_id,
        int	level,
        string	is_building,
        string	insert
    )
    {
        ReqFactoryDelegate = RequestFactory;
        RespFactoryDelegate = ResponseFactory;
        this.landmark_id = landmark_id;
        this.level = level;
        this.is_building = is_building;
        // The two string fields are stored by reference, and the two ints by value.
        this.insert = insert;
    }

    /// <summary>DbgDbgUserLandmark</summary>
    public static DbgDbgUserLandmarkRequest Create(
        int	landmark_id,
        int	level,
        string	is_building,
        string	insert
    )
    {
        // Create forwards its arguments in the same order as the constructor.
        return new DbgDbgUserLandmarkRequest(
            landmark_id,
            level,
            is_building,
            insert
        );
    }

    /// <summary>サーバー通信のリクエスト生成</summary>
    public ServerWebRequest RequestFactory_Common(
        ServerResponseDelegate rspDelegate,
        ServerResponseDelegate rspErrDelegate,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
        ServerWebRequestFunctions funcs,
        string stBaseURL
    )
    {
        // URL
        string URL = stBaseURL + "dbg/DbgUserLandmark.do";

        // The form receives two converted ints and two strings that are passed through unchanged.
        WWWForm data = new WWWForm();

        // パラメータ設定
        data.AddField("landmark_id", this.landmark_id.ToString());
        data.AddField("level", this.level.ToString());
        // The string is added without conversion, so is_building carries whatever text the caller
        // supplied.
        data.AddField("is_building", this.is_building);
        data.AddField("insert", this.insert);

        // The name string DbgDbgUserLandmark matches the response's __type.
        ServerWebRequest req = new ServerWebRequest(
            URL,
            data,
            rspDelegate,
            rspErrDelegate,
            errmsgHandler,
            errmsgHandlerFatal,
            "DbgDbgUserLandmark",
            funcs
        );
        // The same flags as every other request in this file.
        req.sessionExist = true;
        req.ServerType = SERVER_TYPE.SIM;
        return req;
    }

    /// <summary>サーバー通信のリクエスト生成</summary>
    public ServerWebRequest RequestFactory(
        ServerResponseDelegate rspDelegate,
        ServerResponseDelegate rspErrDelegate,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
        ServerWebRequestFunctions funcs
    )
    {
        return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
    }

    /// <summary>レスポンス生成</summary>
    public static ServerWebResponse ResponseFactory()
    {
        // Creates an empty DbgDbgUserLandmarkResponse.
        var res = new DbgDbgUserLandmarkResponse();
        return res;
    }

}

/// <summary>DBG DbgUserLandmarkResponse</summary>
public class DbgDbgUserLandmarkResponse : ServerWebResponse
{

    /// <summary>constructor</summary>
    public DbgDbgUserLandmarkResponse()
    {
        this.__type = "DbgDbgUserLandmark";
    }

    /// <summary>レスポンス解析</summary>
    public override IEnumerator ParseResponse(Dictionary<string, System.Object> dictionary)
    {
        // The helper writes its results onto this response as it is stepped.
        IEnumerator ie = ServerResponseParseHelper.ParseClass_DbgDbgUserLandmarkResponse(dictionary, this);
        while (true)
        {
            try
            {
                if (!ie.MoveNext())
                {
                    break;
                }
            }
            catch (Exception e)
            {
                // The error is captured here, and parsing ends.
                this.SetException(e);
                break;
            }
            yield return ie;
        }
    }
}

/// <summary>DBG DbgUserPresent</summary>
public class DbgDbgUserPresentRequest : ServerWebRequestFunctions
{
    /// <summary>
    /// title and body are free text. WWWForm encodes field values, so characters such as &amp; or =
    /// need no escaping by the caller.
    /// </summary>
    public string	title;
    public string	body;
    public int	item_category;
    public int	item_id;
    public int	num;
    /// <summary>
    /// Like the other string parameters, insert is sent exactly as given.
    /// </summary>
    public string	insert;

    /// <summary>DbgDbgUserPresent</summary>
    DbgDbgUserPresentRequest(
        string	title,
        string	body,
        int	item_category,
        int	item_id,
        int	num,
        string	insert
    )
    {
        ReqFactoryDelegate = RequestFactory;
        RespFactoryDelegate = ResponseFactory;
        this.title = title;
        this.body = body;
        this.item_category = item_category;
        this.item_id = item_id;
        this.num = num;
        // All six values are stored as given. Strings are kept by reference, and ints by value.
        this.insert = insert;
    }

    /// <summary>DbgDbgUserPresent</summary>
    public static DbgDbgUserPresentRequest Create(
        string	title,
        string	body,
        int	item_category,
        int	item_id,
        int	num,
        string	insert
    )
    {
        // Create forwards its arguments in declaration order. Swapping title and body still
        // compiles.
        return new DbgDbgUserPresentRequest(
            title,
            body,
            item_category,
            item_id,
            num,
            insert
        );
    }

    /// <summary>サーバー通信のリクエスト生成</summary>
    public ServerWebRequest RequestFactory_Common(
        ServerResponseDelegate rspDelegate,
        ServerResponseDelegate rspErrDelegate,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
        ServerWebRequestFunctions funcs,
        string stBaseURL
    )
    {
        // URL
        string URL = stBaseURL + "dbg/DbgUserPresent.do";

        // The six fields are added in a fixed order: two texts, three ints, then insert.
        WWWForm data = new WWWForm();

        // パラメータ設定
        data.AddField("title", this.title);
        data.AddField("body", this.body);
        data.AddField("item_category", this.item_category.ToString());
        // item_id and num are converted to decimal text, the same way as in DbgDbgUserItemRequest.
        data.AddField("item_id", this.item_id.ToString());
        data.AddField("num", this.num.ToString());
        // insert is added last, without conversion.
        data.AddField("insert", this.insert);

        // The name string DbgDbgUserPresent matches the response's __type.
        ServerWebRequest req = new ServerWebRequest(
            URL,
            data,
            rspDelegate,
            rspErrDelegate,
            errmsgHandler,
            errmsgHandlerFatal,
            "DbgDbgUserPresent",
            funcs
        );
        // These flags are set after construction.
        req.sessionExist = true;
        req.ServerType = SERVER_TYPE.SIM;
        return req;
    }

    /// <summary>サーバー通信のリクエスト生成</summary>
    public ServerWebRequest RequestFactory(
        ServerResponseDelegate rspDelegate,
        ServerResponseDelegate rspErrDelegate,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
        ServerWebRequestFunctions funcs
    )
    {
        return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
    }

    /// <summary>レスポンス生成</summary>
    public static ServerWebResponse ResponseFactory()
    {
        // Creates an empty DbgDbgUserPresentResponse.
        var res = new DbgDbgUserPresentResponse();
        return res;
    }

}

/// <summary>DBG DbgUserPresentResponse</summary>
public class DbgDbgUserPresentResponse : ServerWebResponse
{

    /// <summary>constructor</summary>
    public DbgDbgUserPresentResponse()
    {
        this.__type = "DbgDbgUserPresent";
    }

    /// <summary>レスポンス解析</summary>
    public override IEnumerator ParseResponse(Dictionary<string, System.Object> dictionary)
    {
        // Parsing goes through the helper made for this response type.
        IEnumerator ie = ServerResponseParseHelper.ParseClass_DbgDbgUserPresentResponse(dictionary, this);
        while (true)
        {
            try
            {
                if (!ie.MoveNext())
                {
                    break;
                }
            }
            catch (Exception e)
            {
                // The exception is stored, and iteration stops.
                this.SetException(e);
                break;
            }
            yield return ie;
        }
    }
}

/// <summary>DBG DbgUserQuest</summary>
public class DbgDbgUserQuestRequest : ServerWebRequestFunctions
{
    /// <summary>
    /// The only parameter, sent as text with no conversion. Nothing here restricts which values are
    /// allowed.
    /// </summary>
    public string	clear_all;

    /// <summary>DbgDbgUserQuest</summary>
    DbgDbgUserQuestRequest(
        string	clear_all
    )
    {
        ReqFactoryDelegate = RequestFactory;
        RespFactoryDelegate = ResponseFactory;
        // The string is kept by reference until the form is built.
        this.clear_all = clear_all;
    }

    /// <summary>DbgDbgUserQuest</summary>
    public static DbgDbgUserQuestRequest Create(
        string	clear_all
    )
    {
        // Returns a new instance carrying clear_all.
        return new DbgDbgUserQuestRequest(
            clear_all
        );
    }

    /// <summary>サーバー通信のリクエスト生成</summary>
    public ServerWebRequest RequestFactory_Common(
        ServerResponseDelegate rspDelegate,
        ServerResponseDelegate rspErrDelegate,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
        ServerWebRequestFunctions funcs,
        string stBaseURL
    )
    {
        // URL
        string URL = stBaseURL + "dbg/DbgUserQuest.do";

        // The form holds a single field.
        WWWForm data = new WWWForm();

        // パラメータ設定
        data.AddField("clear_all", this.clear_all);

        // The name string DbgDbgUserQuest matches the response's __type.
        ServerWebRequest req = new ServerWebRequest(
            URL,
            data,
            rspDelegate,
            rspErrDelegate,
            errmsgHandler,
            errmsgHandlerFatal,
            "DbgDbgUserQuest",
            funcs
        );
        // The same session and server flags as the rest of this file.
        req.sessionExist = true;
        req.ServerType = SERVER_TYPE.SIM;
        return req;
    }

    /// <summary>サーバー通信のリクエスト生成</summary>
    public ServerWebRequest RequestFactory(
        ServerResponseDelegate rspDelegate,
        ServerResponseDelegate rspErrDelegate,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
        ServerWebRequestFunctions funcs
    )
    {
        // The shared base URL is read when this method is called.
        return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
    }

    /// <summary>レスポンス生成</summary>
    public static ServerWebResponse ResponseFactory()
    {
        // Creates an empty DbgDbgUserQuestResponse.
        var res = new DbgDbgUserQuestResponse();
        return res;
    }

}

/// <summary>DBG DbgUserQuestResponse</summary>
public class DbgDbgUserQuestResponse : ServerWebResponse
{

    /// <summary>constructor</summary>
    public DbgDbgUserQuestResponse()
    {
        this.__type = "DbgDbgUserQuest";
    }

    /// <summary>レスポンス解析</summary>
    public override IEnumerator ParseResponse(Dictionary<string, System.Object> dictionary)
    {
        // One outer step corresponds to one helper step.
        IEnumerator ie = ServerResponseParseHelper.ParseClass_DbgDbgUserQuestResponse(dictionary, this);
        while (true)
        {
            try
            {
                if (!ie.MoveNext())
                {
                    break;
                }
            }
            catch (Exception e)
            {
                // The exception is kept on the response and is not rethrown.
                this.SetException(e);
                break;
            }
            yield return ie;
        }
    }
}

/// <summary>DBG DbgUserRanking</summary>
public class DbgDbgUserRankingRequest : ServerWebRequestFunctions
{
    /// <summary>
    /// A long, so values beyond the int range are sent in full. For example, 5000000000 is sent as
    /// the text 5000000000.
    /// </summary>
    public long	user_id;
    public int	point;
    /// <summary>
    /// Sent exactly as given, like the other insert fields.
    /// </summary>
    public string	insert;

    /// <summary>DbgDbgUserRanking</summary>
    DbgDbgUserRankingRequest(
        long	user_id,
        int	point,
        string	insert
    )
    {
        ReqFactoryDelegate = RequestFactory;
        RespFactoryDelegate = ResponseFactory;
        this.user_id = user_id;
        this.point = point;
        // user_id is a long while point is an int, so passing them in swapped order only compiles
        // when the first value fits in an int.
        this.insert = insert;
    }

    /// <summary>DbgDbgUserRanking</summary>
    public static DbgDbgUserRankingRequest Create(
        long	user_id,
        int	point,
        string	insert
    )
    {
        // Create forwards its arguments in declaration order.
        return new DbgDbgUserRankingRequest(
            user_id,
            point,
            insert
        );
    }

    /// <summary>サーバー通信のリクエスト生成</summary>
    public ServerWebRequest RequestFactory_Common(
        ServerResponseDelegate rspDelegate,
        ServerResponseDelegate rspErrDelegate,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
        ServerWebRequestFunctions funcs,
        string stBaseURL
    )
    {
        // URL
        string URL = stBaseURL + "dbg/DbgUserRanking.do";

        // The form receives user_id, then point, then insert.
        WWWForm data = new WWWForm();

        // パラメータ設定
        data.AddField("user_id", this.user_id.ToString());
        // point is converted to decimal text. Negative values keep their sign.
        data.AddField("point", this.point.ToString());
        data.AddField("insert", this.insert);

        // The name string DbgDbgUserRanking matches the response's __type.
        ServerWebRequest req = new ServerWebRequest(
            URL,
            data,
            rspDelegate,
            rspErrDelegate,
            errmsgHandler,
            errmsgHandlerFatal,
            "DbgDbgUserRanking",
            funcs
        );
        // These flags are set after construction.
        req.sessionExist = true;
        req.ServerType = SERVER_TYPE.SIM;
        return req;
    }

    /// <summary>サーバー通信のリクエスト生成</summary>
    public ServerWebRequest RequestFactory(
        ServerResponseDelegate rspDelegate,
        ServerResponseDelegate rspErrDelegate,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
        ServerWebRequestFunctions funcs
    )
    {
        return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
    }

    /// <summary>レスポンス生成</summary>
    public static ServerWebResponse ResponseFactory()
    {
        // Creates an empty DbgDbgUserRankingResponse.
        var res = new DbgDbgUserRankingResponse();
        return res;
    }

}

/// <summary>DBG DbgUserRankingResponse</summary>
public class DbgDbgUserRankingResponse : ServerWebResponse
{

    /// <summary>constructor</summary>
    public DbgDbgUserRankingResponse()
    {
        this.__type = "DbgDbgUserRanking";
    }

    /// <summary>レスポンス解析</summary>
    public override IEnumerator ParseResponse(Dictionary<string, System.Object> dictionary)
    {
        // Parsing is delegated to the helper specific to this type.
        IEnumerator ie = ServerResponseParseHelper.ParseClass_DbgDbgUserRankingResponse(dictionary, this);
        while (true)
        {
            try
            {
                if (!ie.MoveNext())
                {
                    break;
                }
            }
            catch (Exception e)
            {
                // Stores the exception and ends the loop.
                this.SetException(e);
                break;
            }
            // Yields the inner enumerator, once per completed step.
            yield return ie;
        }
    }
}

/// <summary>Game データベースの時刻確認</summary>
public class GameGetDatetimeRequest : ServerWebRequestFunctions
{

    /// <summary>Game データベースの時刻確認</summary>
    GameGetDatetimeRequest(
    )
    {
        // Like the other requests without parameters, this only wires the two factory delegates.
        ReqFactoryDelegate = RequestFactory;
        RespFactoryDelegate = ResponseFactory;
    }

    /// <summary>Game データベースの時刻確認</summary>
    public static GameGetDatetimeRequest Create(
    )
    {
        // Returns a new instance with no state of its own.
        return new GameGetDatetimeRequest(
        );
    }

    /// <summary>サーバー通信のリクエスト生成</summary>
    public ServerWebRequest RequestFactory_Common(
        ServerResponseDelegate rspDelegate,
        ServerResponseDelegate rspErrDelegate,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
        ServerWebRequestFunctions funcs,
        string stBaseURL
    )
    {
        // URL
        string URL = stBaseURL + "game/GetDatetime.do";

        // The path is under game/ rather than dbg/, the only such request in this file. The form
        // is empty.
        WWWForm data = new WWWForm();

        // The name string GameGetDatetime is what identifies this call to ServerWebRequest.
        ServerWebRequest req = new ServerWebRequest(
            URL,
            data,
            rspDelegate,
            rspErrDelegate,
            errmsgHandler,
            errmsgHandlerFatal,
            "GameGetDatetime",
            funcs
        );
        // Same session and server flags as the dbg/ requests, even though the path differs.
        req.sessionExist = true;
        req.ServerType = SERVER_TYPE.SIM;
        return req;
    }

    /// <summary>サーバー通信のリクエスト生成</summary>
    public ServerWebRequest RequestFactory(
        ServerResponseDelegate rspDelegate,
        ServerResponseDelegate rspErrDelegate,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
        ServerWebRequestFunctions funcs
    )
    {
        // This uses the same shared base URL as every other request here.
        return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
    }

    /// <summary>レスポンス生成</summary>
    public static ServerWebResponse ResponseFactory()
    {
        // Returns a new GameGetDatetimeResponse for the parser to fill.
        var res = new GameGetDatetimeResponse();
        return res;
    }

}
