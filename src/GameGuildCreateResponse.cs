/*
 * Receives the created guild's data, starting from an empty SvGuildData, through a helper
 * enumerator.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameGuildCreateResponse : ServerWebResponse
{
	public SvGuildData	guild_data;

	public GameGuildCreateResponse()
	{
		guild_data = new SvGuildData();
		__type = "GameGuildCreate";
	}

	// JSONフォーマットの解析デリゲートを呼ぶ
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator ie = ServerResponseParseHelper.ParseClass_GameGuildCreateResponse(dictionary, this);
		// C# forbids yield return inside a try block that has a catch, so only MoveNext is guarded
		// and the yield sits outside.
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
