/*
 * Builds the request that evolves a base user hero using material heroes and items through
 * game/Evolve.do, and supplies the response carrying the resulting hero. The flow matches the
 * other request types: Create stores the values, and the constructor binds the factories to the
 * base delegates. RequestFactory builds the form against the common URL, and the response parses
 * the reply through ServerResponseParseHelper.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameEvolveRequest : ServerWebRequestFunctions {
	public long base_user_hero_id;
	public long[] material_user_hero_id;
	public int[] material_item_ids;
	/// <summary>
	/// The material arrays are stored by reference, not copied, so changing them before the factory
	/// runs changes what gets sent.
	/// </summary>
	private GameEvolveRequest(long base_user_hero_id, long[] material_user_hero_id, int[] material_item_ids)
	{
		ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate (this.RequestFactory);
		RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate (ResponseFactory);
		this.base_user_hero_id = base_user_hero_id;
		this.material_user_hero_id = material_user_hero_id;
		this.material_item_ids = material_item_ids;
	}

	public static GameEvolveRequest Create(
		long base_user_hero_id,
		long[] material_user_hero_id,
		int[] material_item_ids
	)
	{
		return new GameEvolveRequest(base_user_hero_id, material_user_hero_id, material_item_ids);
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
		string url = stBaseURL + "game/Evolve.do";
		WWWForm form = new WWWForm();
		form.AddField("base_user_hero_id", base_user_hero_id.ToString());
		// Repeated fields carry the array, one per element. For example, {5, 6, 7} posts three
		// material_user_hero_id fields. A null or empty array omits the field entirely.
		if (material_user_hero_id != null && material_user_hero_id.Length > 0) {
			foreach (var enm1 in material_user_hero_id) {
				form.AddField("material_user_hero_id", enm1.ToString());
			}
		}
		if (material_item_ids != null && material_item_ids.Length > 0) {
			foreach (var enm2 in material_item_ids) {
				form.AddField("material_item_ids", enm2.ToString());
			}
		}
		ServerWebRequest req = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameEvolve", funcs);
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
		return new GameEvolveResponse();
	}

}



public class GameEvolveResponse : ServerWebResponse {
	/// <summary>
	/// hero starts as a new SvUserHeroData, so it is non-null before parsing, unlike the
	/// array-typed hero in GameCombineResponse.
	/// </summary>
	public SvUserHeroData hero;
	public GameEvolveResponse()
		: base()
	{
		hero = new SvUserHeroData();
		__type = "GameEvolve";
	}

	/// <summary>
	/// SetException receives any exception from the helper and the loop stops. The yield is kept
	/// outside the try because C# forbids yield inside a try with a catch.
	/// </summary>
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator it = ServerResponseParseHelper.ParseClass_GameEvolveResponse(dictionary,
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
