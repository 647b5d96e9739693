/*
 * Holds the hero data returned after opening an area. hero_data starts as a new SvUserHeroData
 * rather than null.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameOpenAreaResponse : ServerWebResponse {
	public SvUserHeroData hero_data;

	public GameOpenAreaResponse() {
		this.hero_data = new SvUserHeroData();
		this.__type = "GameOpenArea";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameOpenAreaResponse(dictionary, this);
		// Guarded stepping; a helper exception goes to SetException and ends parsing.
		while(true){ try{ if(!en.MoveNext()){ yield break; } } catch(Exception ex) { this.SetException(ex); yield break;} yield return en; }
	}
}
