/*
 * Builds the request that starts a regulation PvP battle against a given opponent and parses its
 * reply. The request and response classes follow the same pattern as the raid requests: Create
 * stores the fields, RequestFactory posts them as a form to the common base URL, and ParseResponse
 * steps the parse helper while recording any exception.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;


public class GameStartRegulationPvPBattleRequest : ServerWebRequestFunctions
{
	public long opponent_user_id;
	/// <summary>
	/// Optional list; null or empty sends no campaign_id field, and each element is posted under
	/// the same repeated key.
	/// </summary>
	public int[] campaign_id;				//CP

	//	Create
	private GameStartRegulationPvPBattleRequest( long opponent_user_id, int[] campaign_id ) {

		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;

		this.opponent_user_id = opponent_user_id;
		this.campaign_id = campaign_id;
	}

	public static GameStartRegulationPvPBattleRequest	Create( long opponent_user_id, int[] campaign_id ){

		return new  GameStartRegulationPvPBattleRequest( opponent_user_id, campaign_id);
	}

	//	Common
	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate, 
													ServerResponseDelegate rspErrDelegate, 
													ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
													ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
													ServerWebRequestFunctions funcs,
													string stBaseURL) {

		string stURL =  stBaseURL + "game/StartRegulationPvPBattle.do";

		WWWForm form = new WWWForm();
		form.AddField( "opponent_user_id", opponent_user_id.ToString() ); 
		// For example, {5} adds one field, campaign_id=5, after opponent_user_id.
		if (campaign_id != null && campaign_id.Length > 0) {
			foreach (int d in campaign_id) {
				form.AddField ("campaign_id", d.ToString ());
			}
		}
		ServerWebRequest req = new ServerWebRequest( stURL, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, 
														"GameStartRegulationPvPBattle", funcs );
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

		return new GameStartRegulationPvPBattleResponse();
	}

}

public class GameStartRegulationPvPBattleResponse : ServerWebResponse
{
	/// <summary>
	/// Defaults to 0, and opponent_data to an empty object, until the parse helper sets them.
	/// </summary>
	public 	long pvp_battle_id;
	public 	SvPvPBattleData opponent_data;

	public	GameStartRegulationPvPBattleResponse(){
		pvp_battle_id = 0;
		opponent_data = new SvPvPBattleData();
		__type = "GameStartRegulationPvPBattle";
	}

	public override IEnumerator ParseResponse( Dictionary<string,object> dictionary ){

		IEnumerator 	en = ServerResponseParseHelper.ParseClass_GameStartRegulationPvPBattleResponse( dictionary, this );

		while( true ){
			try{
				if	(en.MoveNext() == false){
					break;
				}
			}catch( Exception e ){
				SetException( e );
				break;
			}
			yield return	en;
		}
	}
}
