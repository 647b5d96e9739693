/*
 * Sends a debug request for the formation of an RTS chain, chosen by rts_chain_id and round_id.
 * The reply is parsed into a leading SvGuildChainRoundData, an array of following ones, an
 * intercept position and direction, and the current and highest round ids. The request path
 * matches the other endpoints: Create, then RequestFactory with NetworkContext.commonURL, then
 * RequestFactory_Common. ResponseFactory gives the empty response that the generated helper fills
 * during ParseResponse.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// RTSチェインの編成を取得
/// </summary>
// HTTPリクエストクラス
public class DbgDbgGetRtsChainFormationRequest : ServerWebRequestFunctions
{
	// クエリパラメータ
		public int		rts_chain_id;		// RTS_CHAIN_ID
		public int		round_id;		// 巡回ID

	/// <summary>
	/// The private constructor makes Create the only entry point; both ids are kept as given and
	/// sent later, unchecked.
	/// </summary>
	private DbgDbgGetRtsChainFormationRequest( int rts_chain_id, int round_id)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;

			// クエリパラメータ格納
				this.rts_chain_id = rts_chain_id;
				this.round_id = round_id;


	}

	/// <summary>
	/// 生成
	/// </summary>
	public static DbgDbgGetRtsChainFormationRequest Create(int rts_chain_id, int round_id)
	{
		return new DbgDbgGetRtsChainFormationRequest(rts_chain_id, round_id);
	}
	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler,  ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL + "dbg/DbgGetRtsChainFormation.do" ;

		WWWForm form = new WWWForm();

			// クエリパラメータ設定
				form.AddField("rts_chain_id", rts_chain_id.ToString());
				// Both ids are written as decimal text; rts_chain_id 3 and round_id 7 give the
				// fields "3" and "7".
				form.AddField("round_id", round_id.ToString());


		ServerWebRequest req = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "DbgDbgGetRtsChainFormation", funcs);

		req.sessionExist = true;
		req.ServerType = SERVER_TYPE.SIM;

		return req;
	}

	public ServerWebRequest RequestFactory( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler,  ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)	
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL );
	}

	/// <summary>
	/// レスポンスインスタンス生成
	/// </summary>
	public static ServerWebResponse ResponseFactory()	
	{
		return new DbgDbgGetRtsChainFormationResponse();
	}

}


// HTTPレスポンスクラス
public class DbgDbgGetRtsChainFormationResponse : ServerWebResponse
{

	// レスポンスフィールド
		public SvGuildChainRoundData  		first_ships;		// 先頭艦
		public float		enemy_pos_x;		// 迎撃機動部隊の位置 (x座標)
		public float		enemy_pos_y;		// 迎撃機動部隊の位置 (y座標)
		public float		enemy_dir;		// 迎撃機動部隊の向き
		public int		round;		// 挑戦する巡回ID
		public int		end_round;		// 挑戦可能な巡回IDの最大値
		public SvGuildChainRoundData[] 		follow_ships;		// 後続艦


	/// <summary>
	/// Before parsing, first_ships is an object, the floats and ints are zero and follow_ships is
	/// null. A response read before ParseResponse has run shows these values.
	/// </summary>
	public DbgDbgGetRtsChainFormationResponse()
	{

		// レスポンスフィールド初期化
			this.first_ships = new SvGuildChainRoundData();	
			this.enemy_pos_x = 0.0f;	
			this.enemy_pos_y = 0.0f;	
			this.enemy_dir = 0.0f;	
			this.round = 0;	
			this.end_round = 0;	
			// Unlike first_ships, the follower array starts as null, so code that reads it must
			// handle null when parsing has not set it.
			this.follow_ships = null;
			

		__type = "DbgDbgGetRtsChainFormation";

	}

	/// <summary>
	/// レスポンスのパース
	/// </summary>
	public override IEnumerator ParseResponse( Dictionary<string , object> dictionary)
	{


		// A helper exception is caught around MoveNext alone, since a yield return inside a try
		// with a catch does not compile; SetException records it and parsing ends early.
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_DbgDbgGetRtsChainFormationResponse(dictionary, this);
		while(true)
		{
			try
			{
				if ( !enumerator.MoveNext() )
				{
					break;
				}
			}
			catch (System.Exception ex)
			{
				this.SetException(ex);
				break;
			}
			// The yielded value is the helper's enumerator object, not its Current.
			yield return enumerator;
		}

	}

}
