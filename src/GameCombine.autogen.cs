/*
 * Builds the request that combines a base user hero with material heroes and items through
 * game/Combine.do, and supplies the response that receives the success flag and resulting hero
 * data. Create stores the base id, the three material arrays and two integer flags.
 * RequestFactory_Common writes each array element as its own repeated form field. The response's
 * ParseResponse steps a helper iterator that fills the response from the reply.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameCombineRequest : ServerWebRequestFunctions {
	public long base_user_hero_id;
	/// <summary>
	/// The material arrays may be null or empty; in either case the form simply leaves that field
	/// name out.
	/// </summary>
	public long[] material_user_hero_id;
	public int[] material_item_ids;
	public int[] material_crew_item_ids;
	public int is_tutorial;
	public int campaign_id;
	private GameCombineRequest(long base_user_hero_id, long[] material_user_hero_id, int[] material_item_ids, int[] material_crew_item_ids, int is_tutorial, int campaign_id)
	{
		ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate (this.RequestFactory);
		RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate (ResponseFactory);
		this.base_user_hero_id = base_user_hero_id;
		this.material_user_hero_id = material_user_hero_id;
		this.material_item_ids = material_item_ids;
		this.material_crew_item_ids = material_crew_item_ids;
		this.is_tutorial = is_tutorial;
		this.campaign_id = campaign_id;
	}

	public static GameCombineRequest Create(
		long base_user_hero_id,
		long[] material_user_hero_id,
		int[] material_item_ids,
		int[] material_crew_item_ids,
		int is_tutorial,
		int campaign_id
	)
	{
		return new GameCombineRequest(base_user_hero_id, material_user_hero_id, material_item_ids, material_crew_item_ids, is_tutorial, campaign_id);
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
		string url = stBaseURL + "game/Combine.do";
		WWWForm form = new WWWForm();
		form.AddField("base_user_hero_id", base_user_hero_id.ToString());
		// Each element becomes a separate field with the same name. For example, {11, 12} adds
		// material_user_hero_id=11 and material_user_hero_id=12 in that order. A null or
		// zero-length array adds nothing.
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
		if (material_crew_item_ids != null && material_crew_item_ids.Length > 0) {
			foreach (var enm3 in material_crew_item_ids) {
				form.AddField("material_crew_item_ids", enm3.ToString());
			}
		}
		// Unlike the arrays, these two values are always sent, even when they are zero.
		form.AddField("is_tutorial", is_tutorial.ToString());
		form.AddField("campaign_id", campaign_id.ToString());
		// The name "GameCombine" here matches the response's __type.
		ServerWebRequest req = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameCombine", funcs);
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
		return new GameCombineResponse();
	}

}



public class GameCombineResponse : ServerWebResponse {
	/// <summary>
	/// is_great_success defaults to 0, and hero stays null unless the parse helper assigns an
	/// array, so readers must check hero for null.
	/// </summary>
	public int is_great_success;
	public SvUserHeroData[] hero;
	public GameCombineResponse()
		: base()
	{
		is_great_success = 0;
		hero = null;
		__type = "GameCombine";
	}

	/// <summary>
	/// The helper iterator is stepped one MoveNext at a time inside a try. A thrown exception is
	/// stored with SetException and ends parsing, and the helper's enumerator is yielded after each
	/// successful step.
	/// </summary>
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator it = ServerResponseParseHelper.ParseClass_GameCombineResponse(dictionary,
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
