/*
 * Builds the debug request that posts one user hero's full set of values to the dbg/DbgUserHero.do
 * endpoint, and supplies the response object that reads the reply. Create stores the values on a
 * new request. The constructor hands RequestFactory and ResponseFactory to the
 * ServerWebRequestFunctions base through its two delegate fields. RequestFactory turns every
 * stored value into a form field and wraps the form in a ServerWebRequest. ResponseFactory returns
 * an empty DbgDbgUserHeroResponse, and its ParseResponse fills that object from the decoded reply
 * dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DbgDbgUserHeroRequest : ServerWebRequestFunctions {
	public long id;
	public int hero_id;
	public long user_ship_id;
	public long defense_user_ship_id;
	public int level;
	public int rarity;
	public int evolve_count;
	public int exp;
	public int slot_num;
	public int is_locked;
	public string update;
	/// <summary>
	/// The constructor is private, so Create is the only way to get an instance; it binds both
	/// delegates first and then copies every argument into a field.
	/// </summary>
	private DbgDbgUserHeroRequest(long id, int hero_id, long user_ship_id, long defense_user_ship_id, int level, int rarity, int evolve_count, int exp, int slot_num, int is_locked, string update)
	{
		// This is bound to this instance, so the form is built from the field values at the time
		// the factory runs, not at construction.
		ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate (this.RequestFactory);
		RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate (ResponseFactory);
		this.id = id;
		this.hero_id = hero_id;
		this.user_ship_id = user_ship_id;
		this.defense_user_ship_id = defense_user_ship_id;
		this.level = level;
		this.rarity = rarity;
		this.evolve_count = evolve_count;
		this.exp = exp;
		this.slot_num = slot_num;
		this.is_locked = is_locked;
		this.update = update;
	}

	public static DbgDbgUserHeroRequest Create(
		long id,
		int hero_id,
		long user_ship_id,
		long defense_user_ship_id,
		int level,
		int rarity,
		int evolve_count,
		int exp,
		int slot_num,
		int is_locked,
		string update
	)
	{
		return new DbgDbgUserHeroRequest(id, hero_id, user_ship_id, defense_user_ship_id, level, rarity, evolve_count, exp, slot_num, is_locked, update);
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
		// The path is appended with no separator added, so stBaseURL must already end with the
		// path separator.
		string url = stBaseURL + "dbg/DbgUserHero.do";
		WWWForm form = new WWWForm();
		form.AddField("id", id.ToString());
		form.AddField("hero_id", hero_id.ToString());
		form.AddField("user_ship_id", user_ship_id.ToString());
		form.AddField("defense_user_ship_id", defense_user_ship_id.ToString());
		form.AddField("level", level.ToString());
		form.AddField("rarity", rarity.ToString());
		form.AddField("evolve_count", evolve_count.ToString());
		form.AddField("exp", exp.ToString());
		form.AddField("slot_num", slot_num.ToString());
		form.AddField("is_locked", is_locked.ToString());
		// update is sent exactly as given, while every other field is converted with ToString.
		form.AddField("update", update);
		// The request name passed here is the same string the response stores in __type.
		ServerWebRequest req = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "DbgDbgUserHero", funcs);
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
		// The default path always uses NetworkContext.commonURL; call RequestFactory_Common
		// directly to target another base URL.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new DbgDbgUserHeroResponse();
	}

}



public class DbgDbgUserHeroResponse : ServerWebResponse {
	public DbgDbgUserHeroResponse()
		: base()
	{
		__type = "DbgDbgUserHero";
	}

	/// <summary>
	/// MoveNext runs inside the try and the yield sits outside it, because C# does not allow yield
	/// return inside a try that has a catch. An exception from the helper is recorded with
	/// SetException and ends the parse instead of propagating. Each step yields the helper's
	/// enumerator itself, not its Current value.
	/// </summary>
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator it = ServerResponseParseHelper.ParseClass_DbgDbgUserHeroResponse(dictionary,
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
