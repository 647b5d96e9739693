/*
 * Holds the reply to a member profile update. hero_power and ship_power start at 0 and keep that
 * value unless the parse helper assigns them.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameGuildUpdateMemberProfileResponse : ServerWebResponse {
	public int hero_power;
	public int ship_power;

	public GameGuildUpdateMemberProfileResponse() {
		this.hero_power = 0;
		this.ship_power = 0;
		this.__type = "GameGuildUpdateMemberProfile";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameGuildUpdateMemberProfileResponse(dictionary, this);
		// Guarded stepping; an exception is kept through SetException and ends the loop.
		while(true){ try{ if(!en.MoveNext()){ yield break; } } catch(Exception ex) { this.SetException(ex); yield break;} yield return en; }
	}
}
