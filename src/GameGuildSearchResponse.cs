/*
 * Holds guild search results in guild_data, which starts as null rather than an empty array.
 * Callers must check for null before indexing it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameGuildSearchResponse : ServerWebResponse {
	public SvGuildSearchResult[] guild_data;

	public GameGuildSearchResponse() {
		this.guild_data = null;
		this.__type = "GameGuildSearch";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameGuildSearchResponse(dictionary, this);
		// Each helper step is guarded separately, because yield return cannot sit in a try with a
		// catch. Exceptions go to SetException and stop the loop.
		while(true){ try{ if(!en.MoveNext()){ yield break; } } catch(Exception ex) { this.SetException(ex); yield break;} yield return en; }
	}
}
