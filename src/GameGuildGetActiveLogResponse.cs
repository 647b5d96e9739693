/*
 * Receives the guild's log entries; logs remains null unless the parse helper assigns it, so
 * readers need a null check.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameGuildGetActiveLogResponse : ServerWebResponse
{
	public SvGuildActiveLog[] 	logs;

	public GameGuildGetActiveLogResponse()
	{
		logs = null;
		__type = "GameGuildGetActiveLog";
	}

	// JSONフォーマットの解析デリゲートを呼ぶ
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator ie = ServerResponseParseHelper.ParseClass_GameGuildGetActiveLogResponse(dictionary, this);
		while( true ) {
			try {
				if (!ie.MoveNext())
					break;
			} catch( Exception e ) {
				// After an exception the loop ends, so later parse steps are skipped.
				SetException(e);
				break;
			}

			yield return (ie);
		}
	}
}
