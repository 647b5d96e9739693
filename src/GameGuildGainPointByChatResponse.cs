/*
 * Holds the count returned by the chat point gain call, which starts at 0, and parses it through a
 * helper enumerator.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameGuildGainPointByChatResponse : ServerWebResponse
{
	public int 	todays_chat_gain_num;

	public GameGuildGainPointByChatResponse()
	{
		todays_chat_gain_num = 0;
		__type = "GameGuildGainPointByChat";
	}

	// JSONフォーマットの解析デリゲートを呼ぶ
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator ie = ServerResponseParseHelper.ParseClass_GameGuildGainPointByChatResponse(dictionary, this);
		while( true ) {
			try {
				if (!ie.MoveNext())
					break;
			} catch( Exception e ) {
				SetException(e);
				break;
			}

			// Yields the inner enumerator object itself, not its Current value, once per
			// successful step.
			yield return (ie);
		}
	}
}
