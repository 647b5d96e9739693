/*
 * Declares plain data holders for ship slot, item and skill information, and request/response
 * pairs for two ship skill calls: setting a skill into a slot and unlocking a slot. Each request
 * comes from a static Create and stores its own request and response factories as delegates on the
 * base. When the request is built, it posts a form to a game endpoint under a base URL with a
 * session. The matching response starts with null arrays and steps a parse helper enumerator,
 * storing any exception instead of letting it escape.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/**
 * 艦船装備(スロット)開放情報
 */
public class SvShipSlotOpenData
{
	public int id;						//艦スロット開放情報ID
	public int slot1_item_id;			//スロット1に必要なアイテムID
	public int slot1_item_num;			//スロット1に必要なアイテムの数
	public int slot1_enable_level;		//スロット1が開放される艦LV
	public int slot2_item_id;			//スロット2に必要なアイテムID
	public int slot2_item_num;			//スロット2に必要なアイテムの数
	public int slot2_enable_level;		//スロット2が開放される艦LV
	public int slot3_item_id;			//スロット3に必要なアイテムID
	public int slot3_item_num;			//スロット3に必要なアイテムの数
	public int slot3_enable_level;		//スロット3が開放される艦LV
	public SvShipSlotOpenData(){}
}

/**
 * アイテムスキルスロット開放情報
 */
public class SvItemSkillSlotUnlockData
{
	public int item_category;
	public int item_id;
	public string name;
	public string explanation;
	public string icon_name;
	public SvItemSkillSlotUnlockData(){}
}

/**
 * 艦船装備個数情報
 */
public class SvShipEquipNumData
{
	public int id;
	public int num;
}

/**
 * 使用アイテム情報
 */
public class ExtravolResponse
{
	public int success; //0:失敗 1:成功
	public int itemType;
	public int itemId;
	public int useNum;
	public int extraVol; //増加するゲージ
}

/**
 * 艦スキルセットAPIリクエスト定義
 */
public class GameShipSkillSetRequest : ServerWebRequestFunctions {
	
	// 跨ぎなく送られるパラメータ
	public long user_ship_id;
	public int slot_no;
	public int skill_id;
	
	// コンストラクタ
	private GameShipSkillSetRequest(long user_ship_id, int slot_no, int skill_id)
	{
		// Both factories are stored as delegates at construction, so every instance made by Create
		// carries its own form builder and response constructor.
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		// send
		this.user_ship_id = user_ship_id;
		this.slot_no = slot_no;
		this.skill_id = skill_id;
		
	}
	
	/// <summary>
	/// The constructor is private, so Create is the only way to obtain an instance.
	/// </summary>
	public static GameShipSkillSetRequest Create(long user_ship_id, int slot_no, int skill_id )
	{
		return new GameShipSkillSetRequest(user_ship_id, slot_no, skill_id);
	}
	
	/**
	 * 艦スキルセットAPIリクエスト送信
	 */
	public ServerWebRequest RequestFactory_Common( 
		ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, 
		ServerWebRequestFunctions funcs, string stBaseURL ){
		
		// URLの作成
		string url = stBaseURL + "game/ShipSkillSet.do";
			
		// HTTPリクエストの作成
		WWWForm form = new WWWForm ();
		// Values are sent as decimal strings; for example, slot_no 2 becomes "2".
		form.AddField ("user_ship_id", user_ship_id.ToString());		//艦船メー ID
		form.AddField ("slot_no", slot_no.ToString());					//スロット番号
		form.AddField ("skill_id", skill_id.ToString());				//スキル番号
		
		// This name string equals the __type set in GameShipSkillSetResponse, which pairs the
		// request with that response.
		ServerWebRequest webRequest = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate,
				errmsgHandler, errmsgHandlerFatal, "GameShipSkillSet", funcs );

		//セッションを適用させる
		webRequest.sessionExist = true;
		webRequest.ServerType = SERVER_TYPE.SIM;
		
		return webRequest;
	}
	
	public ServerWebRequest RequestFactory(
		ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandler, 
		ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs) {
		// Supplies NetworkContext.commonURL as the base, so the endpoint becomes commonURL +
		// "game/ShipSkillSet.do".
		return RequestFactory_Common( rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}
	
	/**
	 * 艦スキルセットAPIレスポンス受信
	 */
	public static ServerWebResponse ResponseFactory()
	{
		return new GameShipSkillSetResponse();
	}
}

public class GameShipSkillSetResponse : ServerWebResponse {
	
	public SvShipAllData[] ships;
	public SvShipEquipNumData[] ship_skills;
	
	/// <summary>
	/// Both arrays stay null unless parsing assigns them.
	/// </summary>
	public GameShipSkillSetResponse()
	{
		ships = null;
		ship_skills = null;
		
		__type = "GameShipSkillSet";
	}
	
	public override System.Collections.IEnumerator ParseResponse (System.Collections.Generic.Dictionary<string, object> dictionary)
	{
		// The helper enumerator is stepped by hand so that an exception thrown inside MoveNext can
		// be caught. C# does not allow yield return inside a try block that has a catch clause,
		// which is why the yield sits after the try.
		var ie = ServerResponseParseHelper.ParseClass_GameShipSkillSetResponse ( dictionary, this );
		while( true )
		{
			try{
				if (!ie.MoveNext ()) {
					break;
				}
			} catch( Exception ex ) {
				// The exception is recorded through SetException and the loop ends, so the
				// enumeration finishes normally instead of rethrowing.
				SetException( ex );
				break;
			}
			yield return ie;
		}
		yield break;
	}
}

/**
 * 艦スキル解放APIリクエスト定義
 */
public class GameShipSkillUnlockRequest : ServerWebRequestFunctions {
	
	// 跨ぎなく送られるパラメータ
	public long user_ship_id;
	public int slot_no;
	
	// コンストラクタ
	private GameShipSkillUnlockRequest(long user_ship_id, int slot_no)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		// send
		this.user_ship_id = user_ship_id;
		this.slot_no = slot_no;
		
	}
	
	public static GameShipSkillUnlockRequest Create(long user_ship_id, int slot_no )
	{
		return new GameShipSkillUnlockRequest(user_ship_id, slot_no);
	}
	
	/**
	 * 艦スキル解放APIリクエスト送信
	 */
	public ServerWebRequest RequestFactory_Common( 
		ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, 
		ServerWebRequestFunctions funcs, string stBaseURL ){
		
		// URLの作成
		string url = stBaseURL + "game/ShipSkillUnlock.do";
			
		// HTTPリクエストの作成
		WWWForm form = new WWWForm ();
		form.AddField ("user_ship_id", user_ship_id.ToString());		//艦船メー ID
		form.AddField ("slot_no", slot_no.ToString());					//スロット番号
		
		// This name string equals the __type of GameShipSkillUnlockResponse.
		ServerWebRequest webRequest = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate,
				errmsgHandler, errmsgHandlerFatal, "GameShipSkillUnlock", funcs );

		//セッションを適用させる
		webRequest.sessionExist = true;
		webRequest.ServerType = SERVER_TYPE.SIM;
		
		return webRequest;
	}
	
	public ServerWebRequest RequestFactory(
		ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandler, 
		ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs) {
		// The endpoint resolves to commonURL + "game/ShipSkillUnlock.do".
		return RequestFactory_Common( rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}
	
	/**
	 * 艦スキル解放APIレスポンス受信
	 */
	public static ServerWebResponse ResponseFactory()
	{
		return new GameShipSkillUnlockResponse();
	}
}

/// <summary>
/// Unlike the skill-set response, this one carries only ships and has no ship_skills array.
/// </summary>
public class GameShipSkillUnlockResponse : ServerWebResponse {
	
	public SvShipAllData[] ships;
	
	public GameShipSkillUnlockResponse()
	{
		ships = null;
		
		__type = "GameShipSkillUnlock";
	}
	
	public override System.Collections.IEnumerator ParseResponse (System.Collections.Generic.Dictionary<string, object> dictionary)
	{
		// Uses the same guarded stepping as GameShipSkillSetResponse.ParseResponse.
		var ie = ServerResponseParseHelper.ParseClass_GameShipSkillUnlockResponse ( dictionary, this );
		while( true )
		{
			try{
				if (!ie.MoveNext ()) {
					break;
				}
			} catch( Exception ex ) {
				SetException( ex );
				break;
			}
			yield return ie;
		}
		yield break;
	}
}
