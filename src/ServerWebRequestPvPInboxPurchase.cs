/*
 * Builds the client side of a set of PvP, message-inbox and purchase server calls as request
 * classes paired with response classes. A caller gets a request only through its static Create
 * method. The private constructor stores the parameters and binds the instance's RequestFactory
 * and the static ResponseFactory to the inherited delegate fields. RequestFactory supplies
 * NetworkContext.commonURL to RequestFactory_Common, which appends a fixed "game/...do" path,
 * packs the stored fields into a WWWForm, and returns a ServerWebRequest flagged for a session and
 * aimed at SERVER_TYPE.SIM. Each response class tags itself with the command name its request
 * passes along, and its ParseResponse steps a ServerResponseParseHelper enumerator, recording any
 * exception with SetException instead of letting it escape.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// Carries one opponent id for the ConsumePvPCost call; instances come only from Create because the
/// constructor is private.
/// </summary>
public class GameConsumePvPCostRequest : ServerWebRequestFunctions
{
  /// <summary>
  /// Public and mutable, and the form is built from this field only when RequestFactory_Common
  /// runs, so a change made after Create but before the request is built is what gets posted.
  /// </summary>
  public long opponent_user_id = default(long);

  /// <summary>
  /// コンストラクタ
  /// </summary>
  private GameConsumePvPCostRequest(
    long opponent_user_id)
  {
    // サーバデータの要求
    this.ReqFactoryDelegate = RequestFactory;
    // サーバデータの受信
    this.RespFactoryDelegate = ResponseFactory;

    // The delegates bound just above only take effect when invoked later, so storing the id after
    // binding them is fine; RequestFactory_Common reads it at that later call.
    this.opponent_user_id = opponent_user_id;
  }

  /// <summary>
  /// The only way outside the class to obtain an instance, and the one it returns already has both
  /// factory delegates bound.
  /// </summary>
  public static GameConsumePvPCostRequest Create(
    long opponent_user_id)
  {
    return new GameConsumePvPCostRequest(
      opponent_user_id);
  }

  /// <summary>
  /// リクエスト生成ベース
  /// </summary>
  /// <param name="rspDelegate">Rsp delegate.</param>
  /// <param name="rspErrDelegate">Rsp error delegate.</param>
  /// <param name="errmsgHandler">Errmsg handler.</param>
  /// <param name="errmsgHandlerFatal">Errmsg handler fatal.</param>
  /// <param name="funcs">Funcs.</param>
  /// <param name="stBaseURL">STB ase U.</param>
  public ServerWebRequest RequestFactory_Common(
    ServerResponseDelegate rspDelegate,
    ServerResponseDelegate rspErrDelegate,
    ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
    ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
    ServerWebRequestFunctions funcs,
    // 差分
    string stBaseURL
  )
  {
    // The base URL is joined by plain concatenation with no separator inserted, so it must already
    // end with one; a base of "B/" gives "B/game/ConsumePvPCost.do".
    string stURL = stBaseURL + "game/ConsumePvPCost.do";

    WWWForm wf = new WWWForm();
    // long.ToString yields the decimal digits, for example 12345 becomes "12345"; every numeric
    // field in this file is encoded this way.
    wf.AddField("opponent_user_id", this.opponent_user_id.ToString());

    // The command name passed here is the same string GameConsumePvPCostResponse assigns to
    // __type; renaming one without the other leaves the pair with different names.
    ServerWebRequest request = new ServerWebRequest(
      stURL,
      wf,
      rspDelegate,
      rspErrDelegate,
      errmsgHandler,
      errmsgHandlerFatal,
      "GameConsumePvPCost",
      funcs
    );
    // Every request class in this file sets the session flag to true and the server type to SIM in
    // the same two lines, so an endpoint copied from here inherits both.
    request.sessionExist = true;
    request.ServerType = SERVER_TYPE.SIM;

    return request;
  }

  /// <summary>
  /// リクエスト生成（通常）
  /// </summary>
  /// <param name="rspDelegate">Rsp delegate.</param>
  /// <param name="rspErrDelegate">Rsp error delegate.</param>
  /// <param name="errmsgHandler">Errmsg handler.</param>
  /// <param name="errmsgHandlerFatal">Errmsg handler fatal.</param>
  /// <param name="funcs">Funcs.</param>
  public ServerWebRequest RequestFactory(
    ServerResponseDelegate rspDelegate,
    ServerResponseDelegate rspErrDelegate,
    ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
    ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
    ServerWebRequestFunctions funcs
  )
  {
    // Fixes the base to NetworkContext.commonURL; calling RequestFactory_Common directly is the
    // way to build the same request against a different base.
    return RequestFactory_Common(
      rspDelegate,
      rspErrDelegate,
      errmsgHandler,
      errmsgHandlerFatal,
      funcs,
      NetworkContext.commonURL
    );
  }

  /// <summary>
  /// レスポンスデータ処理生成
  /// </summary>
  public static ServerWebResponse ResponseFactory()
  {
    // Creates a fresh, unparsed response object on each call, so parsed data is never shared
    // between two requests.
    return new GameConsumePvPCostResponse();
  }
}

/// <summary>
/// Adds no data fields of its own; only the type tag set in its constructor sets it apart from the
/// base class.
/// </summary>
public class GameConsumePvPCostResponse : ServerWebResponse
{
  /// <summary>
  /// ctor
  /// </summary>
  public GameConsumePvPCostResponse()
  {
    // コマンドタイプセット
	__type = "GameConsumePvPCost";
  }

  /// <summary>
  /// サーバからのレスポンス受信
  /// </summary>
  public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
  {
    // The helper is handed this instance together with the raw dictionary; this method only drives
    // the enumerator the helper returns, one step per outer iteration.
    IEnumerator en = ServerResponseParseHelper.ParseClass_GameConsumePvPCostResponse(dictionary, this);
    while (true)
    {
      // C# does not allow yield return inside a try block that has a catch clause, so only
      // MoveNext is guarded and the yield comes after the try.
      try
      {
        if (!en.MoveNext())
        {
          break;
        }
      }
      catch (Exception e)
      {
        //SetExceptionを実行してbreakすると
        //呼び元のMoveNextは常にtrueを返すことになる
        Exception ex = e;
        // An exception thrown by any helper step is stored on this response rather than
        // propagating to whoever iterates ParseResponse.
        SetException(ex);
        // Parsing stops at the first exception; the helper's remaining steps never run.
        break;
      }
      // Yields the helper's enumerator object itself, not its Current value, once for each step
      // whose MoveNext returned true.
      yield return en;
    }
  }
}

/// <summary>
/// Same shape as the other requests, but it sends a list of message ids instead of a single value.
/// </summary>
public class GameDeleteMessageInboxRequest : ServerWebRequestFunctions
{
  /// <summary>
  /// May be null or empty; in either case RequestFactory_Common adds no user_msg_id entries and the
  /// form is posted without them.
  /// </summary>
  public long[] user_msg_id = default(long[]);

  /// <summary>
  /// コンストラクタ
  /// </summary>
  private GameDeleteMessageInboxRequest(
    long[] user_msg_id)
  {
    // サーバデータの要求
    this.ReqFactoryDelegate = RequestFactory;
    // サーバデータの受信
    this.RespFactoryDelegate = ResponseFactory;

    // Only the reference is stored, so changes the caller makes to the array's contents before the
    // request is built show up in the form.
    this.user_msg_id = user_msg_id;
  }

  public static GameDeleteMessageInboxRequest Create(
    long[] user_msg_id)
  {
    return new GameDeleteMessageInboxRequest(
      user_msg_id);
  }

  /// <summary>
  /// リクエスト生成ベース
  /// </summary>
  /// <param name="rspDelegate">Rsp delegate.</param>
  /// <param name="rspErrDelegate">Rsp error delegate.</param>
  /// <param name="errmsgHandler">Errmsg handler.</param>
  /// <param name="errmsgHandlerFatal">Errmsg handler fatal.</param>
  /// <param name="funcs">Funcs.</param>
  /// <param name="stBaseURL">STB ase U.</param>
  public ServerWebRequest RequestFactory_Common(
    ServerResponseDelegate rspDelegate,
    ServerResponseDelegate rspErrDelegate,
    ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
    ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
    ServerWebRequestFunctions funcs,
    // 差分
    string stBaseURL
  )
  {
    // Concatenated onto the base exactly as in the other requests, so the base must end with its
    // separator.
    string stURL = stBaseURL + "game/DeleteMessageInbox.do";

    WWWForm wf = new WWWForm();
    // Null and empty arrays both skip the loop, which leaves the form with no user_msg_id fields
    // at all.
    if (this.user_msg_id != null && this.user_msg_id.Length > 0)
    {
      foreach (long item in this.user_msg_id)
      {
        // The same key is added once per id, so {5, 9} produces two user_msg_id fields holding "5"
        // and "9" in array order; duplicate ids in the array are sent as duplicates.
        wf.AddField("user_msg_id", item.ToString());
      }
    }

    ServerWebRequest request = new ServerWebRequest(
      stURL,
      wf,
      rspDelegate,
      rspErrDelegate,
      errmsgHandler,
      errmsgHandlerFatal,
      "GameDeleteMessageInbox",
      funcs
    );
    // Session flag and SIM server type, set identically to every other request here.
    request.sessionExist = true;
    request.ServerType = SERVER_TYPE.SIM;

    return request;
  }

  /// <summary>
  /// リクエスト生成（通常）
  /// </summary>
  /// <param name="rspDelegate">Rsp delegate.</param>
  /// <param name="rspErrDelegate">Rsp error delegate.</param>
  /// <param name="errmsgHandler">Errmsg handler.</param>
  /// <param name="errmsgHandlerFatal">Errmsg handler fatal.</param>
  /// <param name="funcs">Funcs.</param>
  public ServerWebRequest RequestFactory(
    ServerResponseDelegate rspDelegate,
    ServerResponseDelegate rspErrDelegate,
    ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
    ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
    ServerWebRequestFunctions funcs
  )
  {
    return RequestFactory_Common(
      rspDelegate,
      rspErrDelegate,
      errmsgHandler,
      errmsgHandlerFatal,
      funcs,
      NetworkContext.commonURL
    );
  }

  /// <summary>
  /// レスポンスデータ処理生成
  /// </summary>
  public static ServerWebResponse ResponseFactory()
  {
    // Returns a new GameDeleteMessageInboxResponse whose only state is its type tag.
    return new GameDeleteMessageInboxResponse();
  }
}

/// <summary>
/// Declares no data fields; the constructor sets only the command tag.
/// </summary>
public class GameDeleteMessageInboxResponse : ServerWebResponse
{
  /// <summary>
  /// ctor
  /// </summary>
  public GameDeleteMessageInboxResponse()
  {
    // コマンドタイプセット
	__type = "GameDeleteMessageInbox";
  }

  /// <summary>
  /// サーバからのレスポンス受信
  /// </summary>
  public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
  {
    // Drives the delete-inbox parse helper with the same exception-capturing loop used by every
    // response in this file.
    IEnumerator en = ServerResponseParseHelper.ParseClass_GameDeleteMessageInboxResponse(dictionary, this);
    while (true)
    {
      try
      {
        if (!en.MoveNext())
        {
          break;
        }
      }
      catch (Exception e)
      {
        //SetExceptionを実行してbreakすると
        //呼び元のMoveNextは常にtrueを返すことになる
        Exception ex = e;
        // Failure is recorded on the response, and the loop exits on the next line.
        SetException(ex);
        break;
      }
      // Hands the inner enumerator object to the outer iterator after each successful step.
      yield return en;
    }
  }
}

/// <summary>
/// Reports the result of a finished PvP battle, carrying six numeric values and eight preformatted
/// strings.
/// </summary>
public class GameEndPvPBattleRequest : ServerWebRequestFunctions
{
  /// <summary>
  /// Sent as decimal text; the string fields below it are passed to AddField exactly as given,
  /// without any formatting by this class.
  /// </summary>
  public long pvp_battle_id = default(long);
  /// <summary>
  /// An int rather than a bool, so whatever integer the caller chooses, for example 1 or 0, is
  /// posted verbatim.
  /// </summary>
  public int is_success = default(int);
  public int point = default(int);
  public int gold = default(int);
  public int food = default(int);
  public int battle_time = default(int);
  public string replay_cmd = default(string);
  public string ship_id = default(string);
  public string ship_level = default(string);
  public string hero_id = default(string);
  public string hero_level = default(string);
  public string object_param = default(string);
  public string damage = default(string);
  public string fighting_power = default(string);

  /// <summary>
  /// コンストラクタ
  /// </summary>
  private GameEndPvPBattleRequest(
    long pvp_battle_id, 
    int is_success, 
    int point, 
    int gold, 
    int food, 
    int battle_time, 
    string replay_cmd, 
    string ship_id, 
    string ship_level, 
    string hero_id, 
    string hero_level, 
    string object_param, 
    string damage, 
    string fighting_power)
  {
    // サーバデータの要求
    this.ReqFactoryDelegate = RequestFactory;
    // サーバデータの受信
    this.RespFactoryDelegate = ResponseFactory;

    // All fourteen constructor parameters are copied one to one into fields. Create forwards them
    // in the same order, so adding a parameter means changing the constructor, Create and the
    // form-building code together.
    this.pvp_battle_id = pvp_battle_id;
    this.is_success = is_success;
    this.point = point;
    this.gold = gold;
    this.food = food;
    this.battle_time = battle_time;
    this.replay_cmd = replay_cmd;
    this.ship_id = ship_id;
    this.ship_level = ship_level;
    this.hero_id = hero_id;
    this.hero_level = hero_level;
    this.object_param = object_param;
    this.damage = damage;
    this.fighting_power = fighting_power;
  }

  public static GameEndPvPBattleRequest Create(
    long pvp_battle_id, 
    int is_success, 
    int point, 
    int gold, 
    int food, 
    int battle_time, 
    string replay_cmd, 
    string ship_id, 
    string ship_level, 
    string hero_id, 
    string hero_level, 
    string object_param, 
    string damage, 
    string fighting_power)
  {
    // Arguments are positional and neighbours share types (five ints, eight strings), so two
    // values swapped at a call site still compile and are sent under the wrong keys.
    return new GameEndPvPBattleRequest(
      pvp_battle_id, 
      is_success, 
      point, 
      gold, 
      food, 
      battle_time, 
      replay_cmd, 
      ship_id, 
      ship_level, 
      hero_id, 
      hero_level, 
      object_param, 
      damage, 
      fighting_power);
  }

  /// <summary>
  /// リクエスト生成ベース
  /// </summary>
  /// <param name="rspDelegate">Rsp delegate.</param>
  /// <param name="rspErrDelegate">Rsp error delegate.</param>
  /// <param name="errmsgHandler">Errmsg handler.</param>
  /// <param name="errmsgHandlerFatal">Errmsg handler fatal.</param>
  /// <param name="funcs">Funcs.</param>
  /// <param name="stBaseURL">STB ase U.</param>
  public ServerWebRequest RequestFactory_Common(
    ServerResponseDelegate rspDelegate,
    ServerResponseDelegate rspErrDelegate,
    ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
    ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
    ServerWebRequestFunctions funcs,
    // 差分
    string stBaseURL
  )
  {
    // Path for the end-of-battle call, appended to the caller-supplied base.
    string stURL = stBaseURL + "game/EndPvPBattle.do";

    WWWForm wf = new WWWForm();
    // pvp_battle_id is a long and goes out as its full decimal digits, for example 9000000001
    // becomes "9000000001".
    wf.AddField("pvp_battle_id", this.pvp_battle_id.ToString());
    // The six numeric fields are converted with ToString in declaration order; the form keys match
    // the field names one to one.
    wf.AddField("is_success", this.is_success.ToString());
    wf.AddField("point", this.point.ToString());
    wf.AddField("gold", this.gold.ToString());
    wf.AddField("food", this.food.ToString());
    wf.AddField("battle_time", this.battle_time.ToString());
    // From here on every value is already a string and is added without conversion, so each
    // string's content is exactly what the server receives.
    wf.AddField("replay_cmd", this.replay_cmd);
    wf.AddField("ship_id", this.ship_id);
    wf.AddField("ship_level", this.ship_level);
    wf.AddField("hero_id", this.hero_id);
    wf.AddField("hero_level", this.hero_level);
    wf.AddField("object_param", this.object_param);
    wf.AddField("damage", this.damage);
    wf.AddField("fighting_power", this.fighting_power);

    // Passes "GameEndPvPBattle", the same tag GameEndPvPBattleResponse sets.
    ServerWebRequest request = new ServerWebRequest(
      stURL,
      wf,
      rspDelegate,
      rspErrDelegate,
      errmsgHandler,
      errmsgHandlerFatal,
      "GameEndPvPBattle",
      funcs
    );
    // Needs a session and targets SIM like the rest of this file.
    request.sessionExist = true;
    request.ServerType = SERVER_TYPE.SIM;

    return request;
  }

  /// <summary>
  /// リクエスト生成（通常）
  /// </summary>
  /// <param name="rspDelegate">Rsp delegate.</param>
  /// <param name="rspErrDelegate">Rsp error delegate.</param>
  /// <param name="errmsgHandler">Errmsg handler.</param>
  /// <param name="errmsgHandlerFatal">Errmsg handler fatal.</param>
  /// <param name="funcs">Funcs.</param>
  public ServerWebRequest RequestFactory(
    ServerResponseDelegate rspDelegate,
    ServerResponseDelegate rspErrDelegate,
    ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
    ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
    ServerWebRequestFunctions funcs
  )
  {
    return RequestFactory_Common(
      rspDelegate,
      rspErrDelegate,
      errmsgHandler,
      errmsgHandlerFatal,
      funcs,
      NetworkContext.commonURL
    );
  }

  /// <summary>
  /// レスポンスデータ処理生成
  /// </summary>
  public static ServerWebResponse ResponseFactory()
  {
    // Each call yields a response with result and levelup pre-built and items null.
    return new GameEndPvPBattleResponse();
  }
}

/// <summary>
/// Holds what the server returns after a battle ends: an item array, a result record, a level-up
/// record and an int flag.
/// </summary>
public class GameEndPvPBattleResponse : ServerWebResponse
{
  /// <summary>
  /// Left null by the constructor, unlike result and levelup, so code reading the response must
  /// check it before use.
  /// </summary>
  public SvItemData[] items = default(SvItemData[]);
  public SvPvPResultData result = default(SvPvPResultData);
  public SvLevelupData levelup = default(SvLevelupData);
  public int is_tapjoy_btn_enable = default(int);

  /// <summary>
  /// ctor
  /// </summary>
  public GameEndPvPBattleResponse()
  {
    this.items = null;
    // result and levelup start as empty instances, so they are non-null even if parsing never
    // assigns them.
    this.result = new SvPvPResultData();
    this.levelup = new SvLevelupData();
    // Starts at zero; the value after parsing is whatever the helper writes.
    this.is_tapjoy_btn_enable = 0;

    // コマンドタイプセット
	__type = "GameEndPvPBattle";
  }

  /// <summary>
  /// サーバからのレスポンス受信
  /// </summary>
  public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
  {
    // The end-battle helper receives this instance, and its steps run through the guarded loop
    // below.
    IEnumerator en = ServerResponseParseHelper.ParseClass_GameEndPvPBattleResponse(dictionary, this);
    while (true)
    {
      try
      {
        if (!en.MoveNext())
        {
          break;
        }
      }
      catch (Exception e)
      {
        //SetExceptionを実行してbreakすると
        //呼び元のMoveNextは常にtrueを返すことになる
        Exception ex = e;
        // Stores the exception so the error is carried by the response object instead of escaping
        // the coroutine.
        SetException(ex);
        break;
      }
      // Yields the inner enumerator once per completed step.
      yield return en;
    }
  }
}

/// <summary>
/// Takes no input; the form it posts has no fields.
/// </summary>
public class GameGetPvPLogRequest : ServerWebRequestFunctions
{
  /// <summary>
  /// コンストラクタ
  /// </summary>
  private GameGetPvPLogRequest()
  {
    // サーバデータの要求
    this.ReqFactoryDelegate = RequestFactory;
    // サーバデータの受信
    this.RespFactoryDelegate = ResponseFactory;
  }

  /// <summary>
  /// Parameterless factory; every instance is identical apart from object identity.
  /// </summary>
  public static GameGetPvPLogRequest Create()
  {
    return new GameGetPvPLogRequest();
  }

  /// <summary>
  /// リクエスト生成ベース
  /// </summary>
  /// <param name="rspDelegate">Rsp delegate.</param>
  /// <param name="rspErrDelegate">Rsp error delegate.</param>
  /// <param name="errmsgHandler">Errmsg handler.</param>
  /// <param name="errmsgHandlerFatal">Errmsg handler fatal.</param>
  /// <param name="funcs">Funcs.</param>
  /// <param name="stBaseURL">STB ase U.</param>
  public ServerWebRequest RequestFactory_Common(
    ServerResponseDelegate rspDelegate,
    ServerResponseDelegate rspErrDelegate,
    ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
    ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
    ServerWebRequestFunctions funcs,
    // 差分
    string stBaseURL
  )
  {
    // Path for fetching PvP logs, appended to the base.
    string stURL = stBaseURL + "game/GetPvPLog.do";

    // An empty form is still built and handed to ServerWebRequest, since its constructor takes a
    // form argument.
    WWWForm wf = new WWWForm();

    ServerWebRequest request = new ServerWebRequest(
      stURL,
      wf,
      rspDelegate,
      rspErrDelegate,
      errmsgHandler,
      errmsgHandlerFatal,
      "GameGetPvPLog",
      funcs
    );
    // Session and SIM server type set as for every request in this file.
    request.sessionExist = true;
    request.ServerType = SERVER_TYPE.SIM;

    return request;
  }

  /// <summary>
  /// リクエスト生成（通常）
  /// </summary>
  /// <param name="rspDelegate">Rsp delegate.</param>
  /// <param name="rspErrDelegate">Rsp error delegate.</param>
  /// <param name="errmsgHandler">Errmsg handler.</param>
  /// <param name="errmsgHandlerFatal">Errmsg handler fatal.</param>
  /// <param name="funcs">Funcs.</param>
  public ServerWebRequest RequestFactory(
    ServerResponseDelegate rspDelegate,
    ServerResponseDelegate rspErrDelegate,
    ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
    ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
    ServerWebRequestFunctions funcs
  )
  {
    return RequestFactory_Common(
      rspDelegate,
      rspErrDelegate,
      errmsgHandler,
      errmsgHandlerFatal,
      funcs,
      NetworkContext.commonURL
    );
  }

  /// <summary>
  /// レスポンスデータ処理生成
  /// </summary>
  public static ServerWebResponse ResponseFactory()
  {
    // Returns a response whose two log arrays start null.
    return new GameGetPvPLogResponse();
  }
}

/// <summary>
/// Holds two arrays of battle logs, one of attack records and one of defence records.
/// </summary>
public class GameGetPvPLogResponse : ServerWebResponse
{
  public SvPvPBattleAttackLog[] logs_attack = default(SvPvPBattleAttackLog[]);
  public SvPvPBattleDefenceLog[] logs_defence = default(SvPvPBattleDefenceLog[]);

  /// <summary>
  /// ctor
  /// </summary>
  public GameGetPvPLogResponse()
  {
    // Both arrays start null, so a reader must handle null as well as empty.
    this.logs_attack = null;
    this.logs_defence = null;

    // コマンドタイプセット
	__type = "GameGetPvPLog";
  }

  /// <summary>
  /// サーバからのレスポンス受信
  /// </summary>
  public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
  {
    // The log helper is stepped with the same exception-capturing loop used throughout.
    IEnumerator en = ServerResponseParseHelper.ParseClass_GameGetPvPLogResponse(dictionary, this);
    while (true)
    {
      try
      {
        if (!en.MoveNext())
        {
          break;
        }
      }
      catch (Exception e)
      {
        //SetExceptionを実行してbreakすると
        //呼び元のMoveNextは常にtrueを返すことになる
        Exception ex = e;
        // Records the failure; any arrays the helper had not yet set keep their current values.
        SetException(ex);
        break;
      }
      // One yield per successful step of the helper.
      yield return en;
    }
  }
}

/// <summary>
/// Requests an opponent with no parameters; like GameGetPvPLogRequest, it posts an empty form.
/// </summary>
public class GameGetPvPOpponentRequest : ServerWebRequestFunctions
{

  /// <summary>
  /// コンストラクタ
  /// </summary>
  private GameGetPvPOpponentRequest()
  {
    // サーバデータの要求
    this.ReqFactoryDelegate = RequestFactory;
    // サーバデータの受信
    this.RespFactoryDelegate = ResponseFactory;
  }

  /// <summary>
  /// Returns a new request with both delegates bound.
  /// </summary>
  public static GameGetPvPOpponentRequest Create()
  {
    return new GameGetPvPOpponentRequest();
  }

  /// <summary>
  /// リクエスト生成ベース
  /// </summary>
  /// <param name="rspDelegate">Rsp delegate.</param>
  /// <param name="rspErrDelegate">Rsp error delegate.</param>
  /// <param name="errmsgHandler">Errmsg handler.</param>
  /// <param name="errmsgHandlerFatal">Errmsg handler fatal.</param>
  /// <param name="funcs">Funcs.</param>
  /// <param name="stBaseURL">STB ase U.</param>
  public ServerWebRequest RequestFactory_Common(
    ServerResponseDelegate rspDelegate,
    ServerResponseDelegate rspErrDelegate,
    ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
    ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
    ServerWebRequestFunctions funcs,
    // 差分
    string stBaseURL
  )
  {
    // Path for the opponent lookup, joined to the base by concatenation.
    string stURL = stBaseURL + "game/GetPvPOpponent.do";

    WWWForm wf = new WWWForm();

    ServerWebRequest request = new ServerWebRequest(
      stURL,
      wf,
      rspDelegate,
      rspErrDelegate,
      errmsgHandler,
      errmsgHandlerFatal,
      "GameGetPvPOpponent",
      funcs
    );
    // Session required, SIM server type.
    request.sessionExist = true;
    request.ServerType = SERVER_TYPE.SIM;

    return request;
  }

  /// <summary>
  /// リクエスト生成（通常）
  /// </summary>
  /// <param name="rspDelegate">Rsp delegate.</param>
  /// <param name="rspErrDelegate">Rsp error delegate.</param>
  /// <param name="errmsgHandler">Errmsg handler.</param>
  /// <param name="errmsgHandlerFatal">Errmsg handler fatal.</param>
  /// <param name="funcs">Funcs.</param>
  public ServerWebRequest RequestFactory(
    ServerResponseDelegate rspDelegate,
    ServerResponseDelegate rspErrDelegate,
    ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
    ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
    ServerWebRequestFunctions funcs
  )
  {
    return RequestFactory_Common(
      rspDelegate,
      rspErrDelegate,
      errmsgHandler,
      errmsgHandlerFatal,
      funcs,
      NetworkContext.commonURL
    );
  }

  /// <summary>
  /// レスポンスデータ処理生成
  /// </summary>
  public static ServerWebResponse ResponseFactory()
  {
    // Returns a response with opponent_data and points pre-built.
    return new GameGetPvPOpponentResponse();
  }
}

/// <summary>
/// Holds one opponent record and one points record.
/// </summary>
public class GameGetPvPOpponentResponse : ServerWebResponse
{
  public SvPvPBattleData opponent_data = default(SvPvPBattleData);
  public SvPvPPointData points = default(SvPvPPointData);

  /// <summary>
  /// ctor
  /// </summary>
  public GameGetPvPOpponentResponse()
  {
    // Both members start as empty instances, so neither is null before or after a parse that does
    // not set them.
    this.opponent_data = new SvPvPBattleData();
    this.points = new SvPvPPointData();

    // コマンドタイプセット
	__type = "GameGetPvPOpponent";
  }

  /// <summary>
  /// サーバからのレスポンス受信
  /// </summary>
  public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
  {
    // Drives the opponent helper with this instance as the target.
    IEnumerator en = ServerResponseParseHelper.ParseClass_GameGetPvPOpponentResponse(dictionary, this);
    while (true)
    {
      try
      {
        if (!en.MoveNext())
        {
          break;
        }
      }
      catch (Exception e)
      {
        //SetExceptionを実行してbreakすると
        //呼び元のMoveNextは常にtrueを返すことになる
        Exception ex = e;
        // Exceptions end parsing and are stored on the response.
        SetException(ex);
        break;
      }
      // Yields the helper's enumerator after each step.
      yield return en;
    }
  }
}

/// <summary>
/// Structurally the same as GameDeleteMessageInboxRequest, with the same repeated user_msg_id key,
/// aimed at a different path.
/// </summary>
public class GameOpenMessageInboxRequest : ServerWebRequestFunctions
{
  /// <summary>
  /// Null or empty means the form carries no ids at all.
  /// </summary>
  public long[] user_msg_id = default(long[]);

  /// <summary>
  /// コンストラクタ
  /// </summary>
  private GameOpenMessageInboxRequest(
    long[] user_msg_id)
  {
    // サーバデータの要求
    this.ReqFactoryDelegate = RequestFactory;
    // サーバデータの受信
    this.RespFactoryDelegate = ResponseFactory;

    // Only the array reference is kept, so later edits to its elements are reflected when the form
    // is built.
    this.user_msg_id = user_msg_id;
  }

  public static GameOpenMessageInboxRequest Create(
    long[] user_msg_id)
  {
    return new GameOpenMessageInboxRequest(
      user_msg_id);
  }

  /// <summary>
  /// リクエスト生成ベース
  /// </summary>
  /// <param name="rspDelegate">Rsp delegate.</param>
  /// <param name="rspErrDelegate">Rsp error delegate.</param>
  /// <param name="errmsgHandler">Errmsg handler.</param>
  /// <param name="errmsgHandlerFatal">Errmsg handler fatal.</param>
  /// <param name="funcs">Funcs.</param>
  /// <param name="stBaseURL">STB ase U.</param>
  public ServerWebRequest RequestFactory_Common(
    ServerResponseDelegate rspDelegate,
    ServerResponseDelegate rspErrDelegate,
    ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
    ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
    ServerWebRequestFunctions funcs,
    // 差分
    string stBaseURL
  )
  {
    // Path for opening inbox messages.
    string stURL = stBaseURL + "game/OpenMessageInbox.do";

    WWWForm wf = new WWWForm();
    // Skips the loop for null or empty input, so nothing is added to the form.
    if (this.user_msg_id != null && this.user_msg_id.Length > 0)
    {
      foreach (long item in this.user_msg_id)
      {
        // Adds one user_msg_id entry per element, in order; an array of three ids yields three
        // entries under the same key.
        wf.AddField("user_msg_id", item.ToString());
      }
    }

    ServerWebRequest request = new ServerWebRequest(
      stURL,
      wf,
      rspDelegate,
      rspErrDelegate,
      errmsgHandler,
      errmsgHandlerFatal,
      "GameOpenMessageInbox",
      funcs
    );
    // Session required, SIM server type, as for the other requests.
    request.sessionExist = true;
    request.ServerType = SERVER_TYPE.SIM;

    return request;
  }

  /// <summary>
  /// リクエスト生成（通常）
  /// </summary>
  /// <param name="rspDelegate">Rsp delegate.</param>
  /// <param name="rspErrDelegate">Rsp error delegate.</param>
  /// <param name="errmsgHandler">Errmsg handler.</param>
  /// <param name="errmsgHandlerFatal">Errmsg handler fatal.</param>
  /// <param name="funcs">Funcs.</param>
  public ServerWebRequest RequestFactory(
    ServerResponseDelegate rspDelegate,
    ServerResponseDelegate rspErrDelegate,
    ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
    ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
    ServerWebRequestFunctions funcs
  )
  {
    return RequestFactory_Common(
      rspDelegate,
      rspErrDelegate,
      errmsgHandler,
      errmsgHandlerFatal,
      funcs,
      NetworkContext.commonURL
    );
  }

  /// <summary>
  /// レスポンスデータ処理生成
  /// </summary>
  public static ServerWebResponse ResponseFactory()
  {
    // Returns a field-less response tagged "GameOpenMessageInbox".
    return new GameOpenMessageInboxResponse();
  }
}

/// <summary>
/// Declares no data fields; it only sets its tag.
/// </summary>
public class GameOpenMessageInboxResponse : ServerWebResponse
{
  /// <summary>
  /// ctor
  /// </summary>
  public GameOpenMessageInboxResponse()
  {
    // コマンドタイプセット
	__type = "GameOpenMessageInbox";
  }

  /// <summary>
  /// サーバからのレスポンス受信
  /// </summary>
  public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
  {
    // Steps the open-inbox helper, catching exceptions around each MoveNext.
    IEnumerator en = ServerResponseParseHelper.ParseClass_GameOpenMessageInboxResponse(dictionary, this);
    while (true)
    {
      try
      {
        if (!en.MoveNext())
        {
          break;
        }
      }
      catch (Exception e)
      {
        //SetExceptionを実行してbreakすると
        //呼び元のMoveNextは常にtrueを返すことになる
        Exception ex = e;
        // Stores the exception and leaves the loop on the next line.
        SetException(ex);
        break;
      }
      // Yields the inner enumerator per step.
      yield return en;
    }
  }
}

/// <summary>
/// Sends a list of defence log ids under a single repeated key.
/// </summary>
public class GameOpenPvPLogRequest : ServerWebRequestFunctions
{
  /// <summary>
  /// May be null or empty; either way no defence_log_ids field is posted.
  /// </summary>
  public long[] defence_log_ids = default(long[]);

  /// <summary>
  /// コンストラクタ
  /// </summary>
  private GameOpenPvPLogRequest(
   long[] defence_log_ids)
  {
    // サーバデータの要求
    this.ReqFactoryDelegate = RequestFactory;
    // サーバデータの受信
    this.RespFactoryDelegate = ResponseFactory;
    // Stores the array reference as given, with no copy.
    this.defence_log_ids = defence_log_ids;
  }

  public static GameOpenPvPLogRequest Create(
    long[] defence_log_ids)
  {
    return new GameOpenPvPLogRequest(
      defence_log_ids);
  }

  /// <summary>
  /// リクエスト生成ベース
  /// </summary>
  /// <param name="rspDelegate">Rsp delegate.</param>
  /// <param name="rspErrDelegate">Rsp error delegate.</param>
  /// <param name="errmsgHandler">Errmsg handler.</param>
  /// <param name="errmsgHandlerFatal">Errmsg handler fatal.</param>
  /// <param name="funcs">Funcs.</param>
  /// <param name="stBaseURL">STB ase U.</param>
  public ServerWebRequest RequestFactory_Common(
    ServerResponseDelegate rspDelegate,
    ServerResponseDelegate rspErrDelegate,
    ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
    ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
    ServerWebRequestFunctions funcs,
    // 差分
    string stBaseURL
  )
  {
    // Path for opening PvP logs.
    string stURL = stBaseURL + "game/OpenPvPLog.do";

    WWWForm wf = new WWWForm();
    // Null or empty input leaves the form without any defence_log_ids entries.
    if (this.defence_log_ids != null && this.defence_log_ids.Length > 0)
    {
      foreach (long item in this.defence_log_ids)
      {
        // Repeats the defence_log_ids key once per id, so {3, 4} becomes two entries, "3" then
        // "4".
        wf.AddField("defence_log_ids", item.ToString());
      }
    }
    ServerWebRequest request = new ServerWebRequest(
      stURL,
      wf,
      rspDelegate,
      rspErrDelegate,
      errmsgHandler,
      errmsgHandlerFatal,
      "GameOpenPvPLog",
      funcs
    );
    // Session flag and SIM server type as elsewhere.
    request.sessionExist = true;
    request.ServerType = SERVER_TYPE.SIM;

    return request;
  }

  /// <summary>
  /// リクエスト生成（通常）
  /// </summary>
  /// <param name="rspDelegate">Rsp delegate.</param>
  /// <param name="rspErrDelegate">Rsp error delegate.</param>
  /// <param name="errmsgHandler">Errmsg handler.</param>
  /// <param name="errmsgHandlerFatal">Errmsg handler fatal.</param>
  /// <param name="funcs">Funcs.</param>
  public ServerWebRequest RequestFactory(
    ServerResponseDelegate rspDelegate,
    ServerResponseDelegate rspErrDelegate,
    ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
    ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
    ServerWebRequestFunctions funcs
  )
  {
    return RequestFactory_Common(
      rspDelegate,
      rspErrDelegate,
      errmsgHandler,
      errmsgHandlerFatal,
      funcs,
      NetworkContext.commonURL
    );
  }

  /// <summary>
  /// レスポンスデータ処理生成
  /// </summary>
  public static ServerWebResponse ResponseFactory()
  {
    // Returns a field-less response tagged "GameOpenPvPLog".
    return new GameOpenPvPLogResponse();
  }
}

public class GameOpenPvPLogResponse : ServerWebResponse
{
  /// <summary>
  /// ctor
  /// </summary>
  public GameOpenPvPLogResponse()
  {
    // コマンドタイプセット
  __type = "GameOpenPvPLog";
  }

  /// <summary>
  /// サーバからのレスポンス受信
  /// </summary>
  public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
  {
    // Drives the open-log helper through the guarded loop.
    IEnumerator en = ServerResponseParseHelper.ParseClass_GameOpenPvPLogResponse(dictionary, this);
    while (true)
    {
      try
      {
        if (!en.MoveNext())
        {
          break;
        }
      }
      catch (Exception e)
      {
        //SetExceptionを実行してbreakすると
        //呼び元のMoveNextは常にtrueを返すことになる
        Exception ex = e;
        // Records the failure on this response instead of throwing.
        SetException(ex);
        break;
      }
      // Yields the helper's enumerator after each successful step.
      yield return en;
    }
  }
}

/// <summary>
/// Sends a product id and a campaign id for a purchase.
/// </summary>
public class GamePurchaseProductRequest : ServerWebRequestFunctions
{
  /// <summary>
  /// Both ids are ints and are always posted, including when zero.
  /// </summary>
  public int product_id = default(int);
  public int campaign_id = default(int);

  /// <summary>
  /// コンストラクタ
  /// </summary>
  private GamePurchaseProductRequest(
    int product_id, 
    int campaign_id)
  {
    // サーバデータの要求
    this.ReqFactoryDelegate = RequestFactory;
    // サーバデータの受信
    this.RespFactoryDelegate = ResponseFactory;
    // Stores product_id and then campaign_id; Create passes them in the same order, and since both
    // are ints a swapped call still compiles.
    this.product_id = product_id;
    this.campaign_id = campaign_id;
  }

  public static GamePurchaseProductRequest Create(
    int product_id, 
    int campaign_id)
  {
    return new GamePurchaseProductRequest(
      product_id, 
      campaign_id);
  }

  /// <summary>
  /// リクエスト生成ベース
  /// </summary>
  /// <param name="rspDelegate">Rsp delegate.</param>
  /// <param name="rspErrDelegate">Rsp error delegate.</param>
  /// <param name="errmsgHandler">Errmsg handler.</param>
  /// <param name="errmsgHandlerFatal">Errmsg handler fatal.</param>
  /// <param name="funcs">Funcs.</param>
  /// <param name="stBaseURL">STB ase U.</param>
  public ServerWebRequest RequestFactory_Common(
    ServerResponseDelegate rspDelegate,
    ServerResponseDelegate rspErrDelegate,
    ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
    ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
    ServerWebRequestFunctions funcs,
    // 差分
    string stBaseURL
  )
  {
    // Path for the product purchase call.
    string stURL = stBaseURL + "game/PurchaseProduct.do";

    WWWForm wf = new WWWForm();
    // Two fields are added in a fixed order, each as decimal text; for example product 7 with
    // campaign 0 posts "7" and "0".
    wf.AddField("product_id", this.product_id.ToString());
    wf.AddField("campaign_id", this.campaign_id.ToString());

    ServerWebRequest request = new ServerWebRequest(
      stURL,
      wf,
      rspDelegate,
      rspErrDelegate,
      errmsgHandler,
      errmsgHandlerFatal,
      "GamePurchaseProduct",
      funcs
    );
    // Session required, SIM server type.
    request.sessionExist = true;
    request.ServerType = SERVER_TYPE.SIM;

    return request;
  }

  /// <summary>
  /// リクエスト生成（通常）
  /// </summary>
  /// <param name="rspDelegate">Rsp delegate.</param>
  /// <param name="rspErrDelegate">Rsp error delegate.</param>
  /// <param name="errmsgHandler">Errmsg handler.</param>
  /// <param name="errmsgHandlerFatal">Errmsg handler fatal.</param>
  /// <param name="funcs">Funcs.</param>
  public ServerWebRequest RequestFactory(
    ServerResponseDelegate rspDelegate,
    ServerResponseDelegate rspErrDelegate,
    ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
    ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
    ServerWebRequestFunctions funcs
  )
  {
    return RequestFactory_Common(
      rspDelegate,
      rspErrDelegate,
      errmsgHandler,
      errmsgHandlerFatal,
      funcs,
      NetworkContext.commonURL
    );
  }

  /// <summary>
  /// レスポンスデータ処理生成
  /// </summary>
  public static ServerWebResponse ResponseFactory()
  {
    // Returns a field-less response tagged "GamePurchaseProduct".
    return new GamePurchaseProductResponse();
  }
}

public class GamePurchaseProductResponse : ServerWebResponse
{
  /// <summary>
  /// ctor
  /// </summary>
  public GamePurchaseProductResponse()
  {
    // コマンドタイプセット
	__type = "GamePurchaseProduct";
  }

  /// <summary>
  /// サーバからのレスポンス受信
  /// </summary>
  public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
  {
    // Drives the purchase helper with this instance as its target.
    IEnumerator en = ServerResponseParseHelper.ParseClass_GamePurchaseProductResponse(dictionary, this);
    while (true)
    {
      try
      {
        if (!en.MoveNext())
        {
          break;
        }
      }
      catch (Exception e)
      {
        //SetExceptionを実行してbreakすると
        //呼び元のMoveNextは常にtrueを返すことになる
        Exception ex = e;
        // A helper exception is kept on the response and parsing stops.
        SetException(ex);
        break;
      }
      // Yields the inner enumerator per step.
      yield return en;
    }
  }
}

/// <summary>
/// Sends a single user id to the ReadyImitationPvPBattle path.
/// </summary>
public class GameReadyImitationPvPBattleRequest : ServerWebRequestFunctions
{
  /// <summary>
  /// Declared as an int and sent as its decimal text.
  /// </summary>
  public int user_id = default(int);

  /// <summary>
  /// コンストラクタ
  /// </summary>
  private GameReadyImitationPvPBattleRequest(
  int user_id)
  {
    // サーバデータの要求
    this.ReqFactoryDelegate = RequestFactory;
    // サーバデータの受信
    this.RespFactoryDelegate = ResponseFactory;

    this.user_id = user_id;
  }

  public static GameReadyImitationPvPBattleRequest Create(
  int user_id)
  {
    return new GameReadyImitationPvPBattleRequest(
    user_id);
  }

  /// <summary>
  /// リクエスト生成ベース
  /// </summary>
  /// <param name="rspDelegate">Rsp delegate.</param>
  /// <param name="rspErrDelegate">Rsp error delegate.</param>
  /// <param name="errmsgHandler">Errmsg handler.</param>
  /// <param name="errmsgHandlerFatal">Errmsg handler fatal.</param>
  /// <param name="funcs">Funcs.</param>
  /// <param name="stBaseURL">STB ase U.</param>
  public ServerWebRequest RequestFactory_Common(
    ServerResponseDelegate rspDelegate,
    ServerResponseDelegate rspErrDelegate,
    ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
    ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
    ServerWebRequestFunctions funcs,
    // 差分
    string stBaseURL
  )
  {
    // Path for the imitation-battle setup call.
    string stURL = stBaseURL + "game/ReadyImitationPvPBattle.do";

    WWWForm wf = new WWWForm();
    // The only form field; its key is "user_id".
    wf.AddField("user_id", this.user_id.ToString());

    ServerWebRequest request = new ServerWebRequest(
      stURL,
      wf,
      rspDelegate,
      rspErrDelegate,
      errmsgHandler,
      errmsgHandlerFatal,
      "GameReadyImitationPvPBattle",
      funcs
    );
    // Session required, SIM server type.
    request.sessionExist = true;
    request.ServerType = SERVER_TYPE.SIM;

    return request;
  }

  /// <summary>
  /// リクエスト生成（通常）
  /// </summary>
  /// <param name="rspDelegate">Rsp delegate.</param>
  /// <param name="rspErrDelegate">Rsp error delegate.</param>
  /// <param name="errmsgHandler">Errmsg handler.</param>
  /// <param name="errmsgHandlerFatal">Errmsg handler fatal.</param>
  /// <param name="funcs">Funcs.</param>
  public ServerWebRequest RequestFactory(
    ServerResponseDelegate rspDelegate,
    ServerResponseDelegate rspErrDelegate,
    ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
    ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
    ServerWebRequestFunctions funcs
  )
  {
    return RequestFactory_Common(
      rspDelegate,
      rspErrDelegate,
      errmsgHandler,
      errmsgHandlerFatal,
      funcs,
      NetworkContext.commonURL
    );
  }

  /// <summary>
  /// レスポンスデータ処理生成
  /// </summary>
  public static ServerWebResponse ResponseFactory()
  {
    // Returns a response whose opponent_data is pre-built.
    return new GameReadyImitationPvPBattleResponse();
  }
}

public class GameReadyImitationPvPBattleResponse : ServerWebResponse
{
  /// <summary>
  /// Starts as an empty instance in the constructor, so it is non-null even before parsing.
  /// </summary>
  public SvPvPBattleData opponent_data = default(SvPvPBattleData);
  /// <summary>
  /// ctor
  /// </summary>
  public GameReadyImitationPvPBattleResponse()
  {
    this.opponent_data = new SvPvPBattleData();
    // コマンドタイプセット
	__type = "GameReadyImitationPvPBattle";
  }

  /// <summary>
  /// サーバからのレスポンス受信
  /// </summary>
  public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
  {
    // Drives the imitation-battle helper through the guarded loop.
    IEnumerator en = ServerResponseParseHelper.ParseClass_GameReadyImitationPvPBattleResponse(dictionary, this);
    while (true)
    {
      try
      {
        if (!en.MoveNext())
        {
          break;
        }
      }
      catch (Exception e)
      {
        //SetExceptionを実行してbreakすると
        //呼び元のMoveNextは常にtrueを返すことになる
        Exception ex = e;
        // Stores the exception on the response and ends parsing.
        SetException(ex);
        break;
      }
      // Yields the helper's enumerator after each step.
      yield return en;
    }
  }
}

/// <summary>
/// Carries three values for preparing a PvP battle; all three are always posted.
/// </summary>
public class GameReadyPvPBattleRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// Sent even when zero, because the form adds every field with no condition.
	/// </summary>
	public long revenge_log_id = default(long);
	public int ready_count = default(int);
	public int ready_set = default(int);	

  /// <summary>
  /// コンストラクタ
  /// </summary>
  private GameReadyPvPBattleRequest(
  	long revenge_log_id,
  	int ready_count,
  	int ready_set)
  {
    // サーバデータの要求
    this.ReqFactoryDelegate = RequestFactory;
    // サーバデータの受信
    this.RespFactoryDelegate = ResponseFactory;

    // Copies the three arguments in the same order Create passes them.
    this.revenge_log_id = revenge_log_id;
	this.ready_count 	= ready_count;
	this.ready_set 		= ready_set; 
  }

  public static GameReadyPvPBattleRequest Create(
  	long revenge_log_id, 
  	int ready_count, 
  	int ready_set)
  {
    // ready_count and ready_set are both ints, so swapping them at a call site compiles and sends
    // each value under the other's key.
    return new GameReadyPvPBattleRequest(
		revenge_log_id, 
		ready_count, 
		ready_set);
  }

  /// <summary>
  /// リクエスト生成ベース
  /// </summary>
  /// <param name="rspDelegate">Rsp delegate.</param>
  /// <param name="rspErrDelegate">Rsp error delegate.</param>
  /// <param name="errmsgHandler">Errmsg handler.</param>
  /// <param name="errmsgHandlerFatal">Errmsg handler fatal.</param>
  /// <param name="funcs">Funcs.</param>
  /// <param name="stBaseURL">STB ase U.</param>
  public ServerWebRequest RequestFactory_Common(
    ServerResponseDelegate rspDelegate,
    ServerResponseDelegate rspErrDelegate,
    ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
    ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
    ServerWebRequestFunctions funcs,
    // 差分
    string stBaseURL
  )
  {
    // Path for the battle-ready call.
    string stURL = stBaseURL + "game/ReadyPvPBattle.do";

    WWWForm wf = new WWWForm();
    // Three fields in fixed order; for example log 0, count 2, set 1 posts "0", "2" and "1".
    wf.AddField("revenge_log_id", this.revenge_log_id.ToString());
    wf.AddField("ready_count", this.ready_count.ToString());
    wf.AddField("ready_set", this.ready_set.ToString());

    ServerWebRequest request = new ServerWebRequest(
      stURL,
      wf,
      rspDelegate,
      rspErrDelegate,
      errmsgHandler,
      errmsgHandlerFatal,
      "GameReadyPvPBattle",
      funcs
    );
    // Session required, SIM server type.
    request.sessionExist = true;
    request.ServerType = SERVER_TYPE.SIM;

    return request;
  }

  /// <summary>
  /// リクエスト生成（通常）
  /// </summary>
  /// <param name="rspDelegate">Rsp delegate.</param>
  /// <param name="rspErrDelegate">Rsp error delegate.</param>
  /// <param name="errmsgHandler">Errmsg handler.</param>
  /// <param name="errmsgHandlerFatal">Errmsg handler fatal.</param>
  /// <param name="funcs">Funcs.</param>
  public ServerWebRequest RequestFactory(
    ServerResponseDelegate rspDelegate,
    ServerResponseDelegate rspErrDelegate,
    ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
    ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
    ServerWebRequestFunctions funcs
  )
  {
    return RequestFactory_Common(
      rspDelegate,
      rspErrDelegate,
      errmsgHandler,
      errmsgHandlerFatal,
      funcs,
      NetworkContext.commonURL
    );
  }

  /// <summary>
  /// レスポンスデータ処理生成
  /// </summary>
  public static ServerWebResponse ResponseFactory()
  {
    // Returns a response whose opponent array is null and whose gold value is zero.
    return new GameReadyPvPBattleResponse();
  }
}

public class GameReadyPvPBattleResponse : ServerWebResponse
{
  /// <summary>
  /// An array, unlike the single record in GameReadyImitationPvPBattleResponse, and null until
  /// something assigns it.
  /// </summary>
  public SvPvPBattleData[] opponent_data = default(SvPvPBattleData[]);
  /// <summary>
  /// Starts at zero; it holds another value only if the parse helper writes one.
  /// </summary>
  public int next_ready_req_gold = default(int);
  /// <summary>
  /// ctor
  /// </summary>
  public GameReadyPvPBattleResponse()
  {
    this.opponent_data = null;
    this.next_ready_req_gold = 0;
    // コマンドタイプセット
	__type = "GameReadyPvPBattle";
  }

  /// <summary>
  /// サーバからのレスポンス受信
  /// </summary>
  public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
  {
    // Drives the battle-ready helper with this instance as its target.
    IEnumerator en = ServerResponseParseHelper.ParseClass_GameReadyPvPBattleResponse(dictionary, this);
    while (true)
    {
      try
      {
        if (!en.MoveNext())
        {
          break;
        }
      }
      catch (Exception e)
      {
        //SetExceptionを実行してbreakすると
        //呼び元のMoveNextは常にtrueを返すことになる
        Exception ex = e;
        // Captures the failure on the response; the caller sees the loop end instead of an
        // exception.
        SetException(ex);
        break;
      }
      // One yield of the inner enumerator per successful step.
      yield return en;
    }
  }
}


/// <summary>
/// Sends a single opponent id to the ReadySimulationPvPBattle path.
/// </summary>
public class GameReadySimulationPvPBattleRequest : ServerWebRequestFunctions
{
  /// <summary>
  /// Declared as an int here, whereas GameConsumePvPCostRequest holds its opponent id as a long;
  /// ToString gives the same digits for any value that fits in both.
  /// </summary>
  public int opponent_user_id = default(int);

  /// <summary>
  /// コンストラクタ
  /// </summary>
  private GameReadySimulationPvPBattleRequest(
  int opponent_user_id)
  {
    // サーバデータの要求
    this.ReqFactoryDelegate = RequestFactory;
    // サーバデータの受信
    this.RespFactoryDelegate = ResponseFactory;

    // Stored for RequestFactory_Common, which reads it when the request is built.
    this.opponent_user_id = opponent_user_id;
  }

  public static GameReadySimulationPvPBattleRequest Create(
  int opponent_user_id)
  {
    return new GameReadySimulationPvPBattleRequest(
    opponent_user_id);
  }

  /// <summary>
  /// リクエスト生成ベース
  /// </summary>
  /// <param name="rspDelegate">Rsp delegate.</param>
  /// <param name="rspErrDelegate">Rsp error delegate.</param>
  /// <param name="errmsgHandler">Errmsg handler.</param>
  /// <param name="errmsgHandlerFatal">Errmsg handler fatal.</param>
  /// <param name="funcs">Funcs.</param>
  /// <param name="stBaseURL">STB ase U.</param>
  public ServerWebRequest RequestFactory_Common(
    ServerResponseDelegate rspDelegate,
    ServerResponseDelegate rspErrDelegate,
    ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
    ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
    ServerWebRequestFunctions funcs,
    // 差分
    string stBaseURL
  )
  {
    // Path for the simulation-battle setup call, appended to the base by concatenation.
    string stURL = stBaseURL + "game/ReadySimulationPvPBattle.do";

    WWWForm wf = new WWWForm();
    // The only form field, sent under the same "opponent_user_id" key that the ConsumePvPCost
    // request uses.
    wf.AddField("opponent_user_id", this.opponent_user_id.ToString());

    ServerWebRequest request = new ServerWebRequest(
      stURL,
      wf,
      rspDelegate,
      rspErrDelegate,
      errmsgHandler,
      errmsgHandlerFatal,
      "GameReadySimulationPvPBattle",
      funcs
    );
    // Session required and SIM server type, matching every other request here.
    request.sessionExist = true;
    request.ServerType = SERVER_TYPE.SIM;

    return request;
  }

  /// <summary>
  /// リクエスト生成（通常）
  /// </summary>
  /// <param name="rspDelegate">Rsp delegate.</param>
  /// <param name="rspErrDelegate">Rsp error delegate.</param>
  /// <param name="errmsgHandler">Errmsg handler.</param>
  /// <param name="errmsgHandlerFatal">Errmsg handler fatal.</param>
  /// <param name="funcs">Funcs.</param>
  public ServerWebRequest RequestFactory(
    ServerResponseDelegate rspDelegate,
    ServerResponseDelegate rspErrDelegate,
    ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
    ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
    ServerWebRequestFunctions funcs
  )
  {
    // Supplies NetworkContext.commonURL as the base, the same as every other RequestFactory in
    // this file.
    return RequestFactory_Common(
      rspDelegate,
      rspErrDelegate,
      errmsgHandler,
      errmsgHandlerFatal,
      funcs,
      NetworkContext.commonURL
    );
  }

  /// <summary>
  /// レスポンスデータ処理生成
  /// </summary>
  public static ServerWebResponse ResponseFactory()
  {
    // Returns a new GameReadySimulationPvPBattleResponse on every call.
    return new GameReadySimulationPvPBattleResponse();
  }
}
