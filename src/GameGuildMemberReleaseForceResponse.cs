/*
 * Reply object for the forced guild member removal; it declares no data fields of its own and
 * hands parsing to the helper.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameGuildMemberReleaseForceResponse : ServerWebResponse {
	public GameGuildMemberReleaseForceResponse() {
		this.__type = "GameGuildMemberReleaseForce";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameGuildMemberReleaseForceResponse(dictionary, this);
		// C# forbids yield return inside a try that has a catch, so each MoveNext is guarded on
		// its own. A thrown exception is stored via SetException and ends parsing.
		while(true){ try{ if(!en.MoveNext()){ yield break; } } catch(Exception ex) { this.SetException(ex); yield break;} yield return en; }
	}
}
