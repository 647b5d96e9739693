/*
 * Holds the updated guild profile in guild_profile. Unlike the array in the search reply, it
 * starts as a fresh SvGuildProfile rather than null.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameGuildUpdateProfileResponse : ServerWebResponse {
	public SvGuildProfile guild_profile;

	public GameGuildUpdateProfileResponse() {
		this.guild_profile = new SvGuildProfile();
		this.__type = "GameGuildUpdateProfile";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameGuildUpdateProfileResponse(dictionary, this);
		// MoveNext alone is guarded because of the yield/catch rule; errors go to SetException.
		while(true){ try{ if(!en.MoveNext()){ yield break; } } catch(Exception ex) { this.SetException(ex); yield break;} yield return en; }
	}
}
