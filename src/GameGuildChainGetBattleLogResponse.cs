/*
 * Receives the attack log list for a guild chain battle, assigned by ServerResponseParseHelper
 * while ParseResponse is advanced.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// GC戦バトルログ取得
public class GameGuildChainGetBattleLogResponse : ServerWebResponse
{
	public SvGuildChainBattleLog[] logs_attack;

	public GameGuildChainGetBattleLogResponse()
	{
		// Stays null unless the parser assigns it, so callers must null-check before iterating.
		logs_attack = null;
		__type = "GameGuildChainGetBattleLog";
	}
	
	public override IEnumerator ParseResponse( Dictionary<string,object> dictionary )
	{
		IEnumerator e = ServerResponseParseHelper.ParseClass_GameGuildChainGetBattleLogResponse(dictionary,this);
		while( true )
		{
			try
			{
				// Exceptions from a parse step go to SetException and stop parsing.
				if( e.MoveNext() == false ) break;
			}
			catch( System.Exception exception )
			{
				SetException( exception );
				yield break;
			}
			yield return e;
		}
	}
}
