/*
 * Builds the request that upgrades a user ship through game/UpgradeUserShip.do, sending its id,
 * grid position, placement id and level, and supplies the response that receives ship data. Create
 * stores the five values, and the constructor wires RequestFactory and ResponseFactory into the
 * base delegates. Each value is converted to text in RequestFactory_Common. The response's
 * ParseResponse fills the ships array from the reply.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameUpgradeUserShipRequest : ServerWebRequestFunctions {
	public long user_ship_id;
	public int pos_x;
	public int pos_y;
	public int placement_id;
	public int ship_level;
	private GameUpgradeUserShipRequest(long user_ship_id, int pos_x, int pos_y, int placement_id, int ship_level)
	{
		ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate (this.RequestFactory);
		RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate (ResponseFactory);
		this.user_ship_id = user_ship_id;
		this.pos_x = pos_x;
		this.pos_y = pos_y;
		this.placement_id = placement_id;
		this.ship_level = ship_level;
	}

	public static GameUpgradeUserShipRequest Create(
		long user_ship_id,
		int pos_x,
		int pos_y,
		int placement_id,
		int ship_level
	)
	{
		return new GameUpgradeUserShipRequest(user_ship_id, pos_x, pos_y, placement_id, ship_level);
	}

	public ServerWebRequest RequestFactory_Common(
		ServerResponseDelegate rspDelegate,
		ServerResponseDelegate rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
		ServerWebRequestFunctions funcs,
		string stBaseURL
	)
	{
		string url = stBaseURL + "game/UpgradeUserShip.do";
		WWWForm form = new WWWForm();
		// All five values are always sent, including zeros; none are optional.
		form.AddField("user_ship_id", user_ship_id.ToString());
		form.AddField("pos_x", pos_x.ToString());
		form.AddField("pos_y", pos_y.ToString());
		form.AddField("placement_id", placement_id.ToString());
		form.AddField("ship_level", ship_level.ToString());
		// The request is named "GameUpgradeUserShip", matching the response's __type.
		ServerWebRequest req = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameUpgradeUserShip", funcs);
		req.sessionExist = true;
		req.ServerType = SERVER_TYPE.SIM;
		return req;
	}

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

	public static ServerWebResponse ResponseFactory()
	{
		return new GameUpgradeUserShipResponse();
	}

}



public class GameUpgradeUserShipResponse : ServerWebResponse {
	/// <summary>
	/// ships starts as null and stays null unless the parse helper assigns an array, so check it
	/// before use.
	/// </summary>
	public SvShipAllData[] ships;
	public GameUpgradeUserShipResponse()
		: base()
	{
		ships = null;
		__type = "GameUpgradeUserShip";
	}

	/// <summary>
	/// Helper steps run one per iteration under a try. Any exception is recorded with SetException
	/// and ends parsing. The yield stays outside the try because C# does not allow yield return
	/// inside a try with a catch.
	/// </summary>
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator it = ServerResponseParseHelper.ParseClass_GameUpgradeUserShipResponse(dictionary,
			this);
		while (true) {
			try {
				if (!it.MoveNext()) {
					break;
				}
			} catch (Exception ex) {
				SetException(ex);
				break;
			}
			yield return it;
		}

	}

}
