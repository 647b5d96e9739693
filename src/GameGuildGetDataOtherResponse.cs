/*
 * Receives a single guild's data into guild_data, which starts as an empty SvGuildData instead of
 * null.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameGuildGetDataOtherResponse : ServerWebResponse
{
	public SvGuildData	guild_data;

	public GameGuildGetDataOtherResponse()
	{
		guild_data = new SvGuildData();
		__type = "GameGuildGetDataOther";
	}

	// JSONフォーマットの解析デリゲートを呼ぶ
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator ie = ServerResponseParseHelper.ParseClass_GameGuildGetDataOtherResponse(dictionary, this);
		while( true ) {
			try {
				if (!ie.MoveNext())
					break;
			} catch( Exception e ) {
				SetException(e);
				break;
			}

			// The caller driving this enumerator advances it once per yielded step of the helper.
			yield return (ie);
		}
	}
}
