/*
 * Receives an array of SvGuildSearchResult in guild_data, the same shape as the invited guild
 * response, and it starts null.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameGuildGetJoinRequestResponse : ServerWebResponse
{
	public SvGuildSearchResult[] 	guild_data;

	public GameGuildGetJoinRequestResponse()
	{
		guild_data = null;
		__type = "GameGuildGetJoinRequest";
	}

	// JSONフォーマットの解析デリゲートを呼ぶ
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator ie = ServerResponseParseHelper.ParseClass_GameGuildGetJoinRequestResponse(dictionary, this);
		while( true ) {
			try {
				if (!ie.MoveNext())
					break;
			} catch( Exception e ) {
				// Once the exception is recorded, the loop breaks, so the enumerator finishes
				// without rethrowing.
				SetException(e);
				break;
			}

			yield return (ie);
		}
	}
}
