/*
 * Reports the end of a GA battle to the server and reads back its result. Create stores twelve
 * values and binds this instance's RequestFactory and the static ResponseFactory to the inherited
 * delegate fields. When RequestFactory is invoked, it posts those values as form fields to
 * game/EndGABattle.do under NetworkContext.commonURL. The reply is built by ResponseFactory as a
 * GameEndGABattleResponse, whose ParseResponse passes the decoded dictionary to a shared parse
 * helper and steps through it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameEndGABattleRequest : ServerWebRequestFunctions
{
    public long				ga_battle_id;
    public int				is_success1;
    public int				is_success2;
    public int				is_success3;
    public int				gold;
    public int				food;
    public int				battle_time;
    /// <summary>
    /// The five string fields are posted exactly as given, with no conversion, so callers must
    /// format them as the server expects. The seven numeric fields are sent as their decimal
    /// ToString text.
    /// </summary>
    public string			replay_start_frame;
    public string			replay_end_frame;
    public string			object_param;
    public string			damage;
    public string			fighting_power;

    /// <summary>
    /// The constructor is private, so instances come only from Create. Parameter order matters: the
    /// three is_success values and several other ints share a type, so swapped arguments still
    /// compile.
    /// </summary>
    private GameEndGABattleRequest (long ga_battle_id, int is_success1, int is_success2, int is_success3, int gold, int food, int battle_time, string replay_start_frame, string replay_end_frame, string object_param, string damage, string fighting_power )
    {
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.ga_battle_id = ga_battle_id;
		this.is_success1 = is_success1;
		this.is_success2 = is_success2;
		this.is_success3 = is_success3;
		this.gold = gold;
		this.food = food;
		this.battle_time = battle_time;
		this.replay_start_frame = replay_start_frame;
		this.replay_end_frame = replay_end_frame;
		this.object_param = object_param;
		this.damage = damage;
		this.fighting_power = fighting_power;
	}

	public static GameEndGABattleRequest Create( long ga_battle_id, int is_success1, int is_success2, int is_success3, int gold, int food, int battle_time, string replay_start_frame, string replay_end_frame, string object_param, string damage, string fighting_power )
	{
		return new GameEndGABattleRequest( ga_battle_id, is_success1, is_success2, is_success3, gold, food, battle_time, replay_start_frame, replay_end_frame, object_param, damage, fighting_power );
	}

	/// <summary>
	/// Builds the request without sending it. The path is joined to stBaseURL by plain
	/// concatenation, so the base must already end with a separator: a base ending in "api/" gives
	/// "api/game/EndGABattle.do".
	/// </summary>
	public ServerWebRequest RequestFactory_Common (ServerResponseDelegate	rspDelegate,
												  ServerResponseDelegate	rspErrDelegate,
												  ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
												  ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
												  ServerWebRequestFunctions	funcs,
                                                  string stBaseURL)
	{
		string url = stBaseURL + "game/EndGABattle.do";
		UnityEngine.WWWForm wwwform = new UnityEngine.WWWForm();
		
		wwwform.AddField( "ga_battle_id", ga_battle_id.ToString() );
		wwwform.AddField( "is_success1", is_success1.ToString() );
		wwwform.AddField( "is_success2", is_success2.ToString() );
		wwwform.AddField( "is_success3", is_success3.ToString() );
		wwwform.AddField( "gold", gold.ToString() );
		wwwform.AddField( "food", food.ToString() );
		wwwform.AddField( "battle_time", battle_time.ToString() );
		wwwform.AddField( "replay_start_frame", replay_start_frame );
		wwwform.AddField( "replay_end_frame", replay_end_frame );
		wwwform.AddField( "object_param", object_param );
		wwwform.AddField( "damage", damage );
		wwwform.AddField( "fighting_power", fighting_power );
		
		// The tag "GameEndGABattle" is the same string the response sets as __type. sessionExist
		// true and ServerType SIM are the settings every request in these files uses.
		var req=new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameEndGABattle",funcs);
		req.sessionExist = true;
		req.ServerType = SERVER_TYPE.SIM;
		return req;
	}
    
	public ServerWebRequest RequestFactory (ServerResponseDelegate	rspDelegate,
		ServerResponseDelegate	rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
		ServerWebRequestFunctions	funcs )
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameEndGABattleResponse();
	}
}

public class GameEndGABattleResponse : ServerWebResponse
{
	public SvGAResultData result;
	public int is_tapjoy_btn_enable;

	public GameEndGABattleResponse()
	{
        result = new SvGAResultData();
        is_tapjoy_btn_enable = 0;
        __type = "GameEndGABattle";
	}
	
	/// <summary>
	/// Only MoveNext sits inside the try, because C# forbids yield return inside a try block that
	/// has a catch. An exception from the helper is stored through SetException and ends the loop
	/// instead of reaching the caller. Each step yields the inner enumerator itself, not its
	/// Current value.
	/// </summary>
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{

        IEnumerator en = ServerResponseParseHelper.ParseClass_GameEndGABattleResponse(dictionary, this);
        while (true)
        {
            try
            {
                if (!en.MoveNext()) break;
            }
            catch (Exception e)
            {
                SetException(e);
                break;
            }
            yield return en;
        }
	}
}
