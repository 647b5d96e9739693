/*
 * Receives an array of SvGuildSearchResult in guild_data, which stays null until the parse helper
 * assigns it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameGuildGetInvitedGuildResponse : ServerWebResponse
{
	public SvGuildSearchResult[] 	guild_data;

	public GameGuildGetInvitedGuildResponse()
	{
		guild_data = null;
		__type = "GameGuildGetInvitedGuild";
	}

	// JSONフォーマットの解析デリゲートを呼ぶ
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator ie = ServerResponseParseHelper.ParseClass_GameGuildGetInvitedGuildResponse(dictionary, this);
		// Loops until the helper enumerator ends or throws, yielding after each successful step.
		while( true ) {
			try {
				if (!ie.MoveNext())
					break;
			} catch( Exception e ) {
				SetException(e);
				break;
			}

			yield return (ie);
		}
	}
}
