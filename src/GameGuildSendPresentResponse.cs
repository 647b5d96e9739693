/*
 * Reply type for sending a guild present; it carries no fields of its own.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameGuildSendPresentResponse : ServerWebResponse {
	public GameGuildSendPresentResponse() {
		this.__type = "GameGuildSendPresent";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameGuildSendPresentResponse(dictionary, this);
		// Guarded stepping: helper exceptions go to SetException instead of escaping the iterator.
		while(true){ try{ if(!en.MoveNext()){ yield break; } } catch(Exception ex) { this.SetException(ex); yield break;} yield return en; }
	}
}
