/*
 * Carries no payload fields of its own; only the __type tag is set before the helper enumerator
 * parses the reply.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameGuildExecutiveAppointResponse : ServerWebResponse
{

	public GameGuildExecutiveAppointResponse()
	{
		__type = "GameGuildExecutiveAppoint";
	}

	// JSONフォーマットの解析デリゲートを呼ぶ
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator ie = ServerResponseParseHelper.ParseClass_GameGuildExecutiveAppointResponse(dictionary, this);
		while( true ) {
			try {
				if (!ie.MoveNext())
					break;
			} catch( Exception e ) {
				// Stores the exception on the response and stops parsing instead of rethrowing.
				SetException(e);
				break;
			}

			yield return (ie);
		}
	}
}
