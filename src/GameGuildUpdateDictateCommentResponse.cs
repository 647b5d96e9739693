/*
 * Reply type for the dictate comment update, with no fields of its own.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameGuildUpdateDictateCommentResponse : ServerWebResponse {
	public GameGuildUpdateDictateCommentResponse() {
		this.__type = "GameGuildUpdateDictateComment";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameGuildUpdateDictateCommentResponse(dictionary, this);
		// yield return cannot appear in a try with a catch, so only MoveNext is guarded. Failures
		// are stored via SetException.
		while(true){ try{ if(!en.MoveNext()){ yield break; } } catch(Exception ex) { this.SetException(ex); yield break;} yield return en; }
	}
}
