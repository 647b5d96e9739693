/*
 * Receives two arrays, the shop lineup and the active commands, and both stay null until the parse
 * helper assigns them.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameGuildGetCommandShopLineupResponse : ServerWebResponse
{
	public SvGuildShopCommand[] 	lineup;
	public SvGuildCampagin[] 	active_commands;

	public GameGuildGetCommandShopLineupResponse()
	{
		lineup = null;
		active_commands = null;
		__type = "GameGuildGetCommandShopLineup";
	}

	// JSONフォーマットの解析デリゲートを呼ぶ
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator ie = ServerResponseParseHelper.ParseClass_GameGuildGetCommandShopLineupResponse(dictionary, this);
		while( true ) {
			try {
				// Only MoveNext is inside the try, so only errors raised while running a parse
				// step reach SetException.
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
