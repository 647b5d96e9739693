/*
 * Fetches three user lineups from the server, each with no arguments: the decoration point shop,
 * the Ga shop and the scout list. Each request class builds an empty form, points it at its own
 * path under NetworkContext.commonURL and names it after the matching response's __type. Each
 * response sets null arrays and zero numbers until its ServerResponseParseHelper routine fills
 * them, and ParseResponse records any parse failure through SetException instead of letting it
 * propagate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Has no fields; the constructor only binds the factory delegates.
/// </summary>
public class GameGetUserDecorationPointShopLineupRequest : ServerWebRequestFunctions
{

	private GameGetUserDecorationPointShopLineupRequest() {

		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;

	}

	public static GameGetUserDecorationPointShopLineupRequest	Create(){

		return new  GameGetUserDecorationPointShopLineupRequest();
	}

	//	Common
	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate, 
													ServerResponseDelegate rspErrDelegate, 
													ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
													ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
													ServerWebRequestFunctions funcs,
													string stBaseURL) {

		string stURL =  stBaseURL + "game/GetUserDecorationPointShopLineup.do";

		// The form is posted with no fields; the session flag is set as in the other requests.
		WWWForm form = new WWWForm();
		ServerWebRequest req = new ServerWebRequest( stURL, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, 
														"GameGetUserDecorationPointShopLineup", funcs );
		req.sessionExist = true;
		req.ServerType = SERVER_TYPE.SIM;
		
		return req;
	}

	//	N/W Request
	public ServerWebRequest RequestFactory( 	ServerResponseDelegate rspDelegate, 
												ServerResponseDelegate rspErrDelegate, 
												ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
												ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
												ServerWebRequestFunctions funcs ) {

		return	RequestFactory_Common( rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL );
	}

	//	Response Class
	public static ServerWebResponse	ResponseFactory(){

		return new GameGetUserDecorationPointShopLineupResponse();
	}

}

/// <summary>
/// Array fields stay null until parsed, so an empty lineup and a missing one can differ (null
/// against a zero-length array), depending on what the parse helper assigns.
/// </summary>
public class GameGetUserDecorationPointShopLineupResponse : ServerWebResponse
{
	public 	SvUserPubShopItem[] shop_items;
	public 	SvUserPremiumItemData[] premium_items;
	/// <summary>
	/// Declared long, the type needed to hold a Unix time in seconds or milliseconds; it is 0
	/// before parsing.
	/// </summary>
	public 	long refresh_unix_time;
	/// <summary>
	/// An int flag that starts at 0 and is set only from the parsed data.
	/// </summary>
	public 	int is_renewed;

	public	GameGetUserDecorationPointShopLineupResponse(){
		shop_items = null;
		premium_items = null;
		refresh_unix_time = 0;
		is_renewed = 0;
		__type = "GameGetUserDecorationPointShopLineup";
	}

	public override IEnumerator ParseResponse( Dictionary<string,object> dictionary ){

		IEnumerator 	en = ServerResponseParseHelper.ParseClass_GameGetUserDecorationPointShopLineupResponse( dictionary, this );

		while( true ){
			try{
				if	(en.MoveNext() == false){
					break;
				}
			}catch( System.Exception e ){
				SetException( e );
				break;
			}
			yield return	en;
		}
	}
}

/// <summary>
/// Same shape as the decoration point shop request, with only the path and the request name
/// changed.
/// </summary>
public class GameGetUserGaShopLineupRequest : ServerWebRequestFunctions
{

	private GameGetUserGaShopLineupRequest() {

		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;

	}

	public static GameGetUserGaShopLineupRequest	Create(){

		return new  GameGetUserGaShopLineupRequest();
	}

	//	Common
	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate, 
													ServerResponseDelegate rspErrDelegate, 
													ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
													ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
													ServerWebRequestFunctions funcs,
													string stBaseURL) {

		string stURL =  stBaseURL + "game/GetUserGaShopLineup.do";

		WWWForm form = new WWWForm();
		ServerWebRequest req = new ServerWebRequest( stURL, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, 
														"GameGetUserGaShopLineup", funcs );
		req.sessionExist = true;
		req.ServerType = SERVER_TYPE.SIM;
		
		return req;
	}

	//	N/W Request
	public ServerWebRequest RequestFactory( 	ServerResponseDelegate rspDelegate, 
												ServerResponseDelegate rspErrDelegate, 
												ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
												ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
												ServerWebRequestFunctions funcs ) {

		return	RequestFactory_Common( rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL );
	}

	//	Response Class
	public static ServerWebResponse	ResponseFactory(){

		return new GameGetUserGaShopLineupResponse();
	}

}

/// <summary>
/// Same fields and defaults as GameGetUserDecorationPointShopLineupResponse, but parsed by its own
/// helper routine, so the two can be filled differently.
/// </summary>
public class GameGetUserGaShopLineupResponse : ServerWebResponse
{
	public 	SvUserPubShopItem[] shop_items;
	public 	SvUserPremiumItemData[] premium_items;
	public 	long refresh_unix_time;
	public 	int is_renewed;

	public	GameGetUserGaShopLineupResponse(){
		shop_items = null;
		premium_items = null;
		refresh_unix_time = 0;
		is_renewed = 0;
		__type = "GameGetUserGaShopLineup";
	}

	public override IEnumerator ParseResponse( Dictionary<string,object> dictionary ){

		IEnumerator 	en = ServerResponseParseHelper.ParseClass_GameGetUserGaShopLineupResponse( dictionary, this );

		while( true ){
			try{
				if	(en.MoveNext() == false){
					break;
				}
			}catch( System.Exception e ){
				SetException( e );
				break;
			}
			yield return	en;
		}
	}
}

public class GameGetUserScoutLineupRequest : ServerWebRequestFunctions
{

	private GameGetUserScoutLineupRequest() {

		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;

	}

	public static GameGetUserScoutLineupRequest	Create(){

		return new  GameGetUserScoutLineupRequest();
	}

	//	Common
	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate, 
													ServerResponseDelegate rspErrDelegate, 
													ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
													ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
													ServerWebRequestFunctions funcs,
													string stBaseURL) {

		// The path and the name "GameGetUserScoutLineup" must stay in step with the __type set in
		// GameGetUserScoutLineupResponse.
		string stURL =  stBaseURL + "game/GetUserScoutLineup.do";

		WWWForm form = new WWWForm();
		ServerWebRequest req = new ServerWebRequest( stURL, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, 
														"GameGetUserScoutLineup", funcs );
		req.sessionExist = true;
		req.ServerType = SERVER_TYPE.SIM;
		
		return req;
	}

	//	N/W Request
	public ServerWebRequest RequestFactory( 	ServerResponseDelegate rspDelegate, 
												ServerResponseDelegate rspErrDelegate, 
												ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
												ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
												ServerWebRequestFunctions funcs ) {

		return	RequestFactory_Common( rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL );
	}

	//	Response Class
	public static ServerWebResponse	ResponseFactory(){

		return new GameGetUserScoutLineupResponse();
	}

}

/// <summary>
/// Adds scout items and crew data to the shop-style fields, together with a reset_cp number.
/// </summary>
public class GameGetUserScoutLineupResponse : ServerWebResponse
{
	public 	long refresh_unix_time;
	public 	SvUserScoutItemData[] scout_items;
	public 	SvUserCrewData[] scout_crew_datas;
	public 	SvUserPremiumItemData[] premium_items;
	public 	int is_renewed;
	/// <summary>
	/// Starts at 0, like every numeric field here, so 0 cannot be told apart from an unparsed
	/// value.
	/// </summary>
	public 	int reset_cp;

	public	GameGetUserScoutLineupResponse(){
		refresh_unix_time = 0;
		scout_items = null;
		scout_crew_datas = null;
		premium_items = null;
		is_renewed = 0;
		reset_cp = 0;
		__type = "GameGetUserScoutLineup";
	}

	/// <summary>
	/// Same wrapper as the other responses: each helper step is forwarded, and an exception ends
	/// the enumeration after SetException.
	/// </summary>
	public override IEnumerator ParseResponse( Dictionary<string,object> dictionary ){

		IEnumerator 	en = ServerResponseParseHelper.ParseClass_GameGetUserScoutLineupResponse( dictionary, this );

		while( true ){
			try{
				if	(en.MoveNext() == false){
					break;
				}
			}catch( System.Exception e ){
				SetException( e );
				break;
			}
			yield return	en;
		}
	}
}
