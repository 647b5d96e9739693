/*
 * Holds the guild chain battle result returned when a battle ends, filled by
 * ServerResponseParseHelper while ParseResponse is stepped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// GC戦終了トリガー
public class GameGuildChainEndQuestBattleResponse : ServerWebResponse
{
	public SvGuildChainQuestResultData result;

	public GameGuildChainEndQuestBattleResponse()
	{
		// result starts as an empty object, so it is non-null even before parsing.
		result = new SvGuildChainQuestResultData();
		__type = "GameGuildChainEndQuestBattle";
	}
	
	public override IEnumerator ParseResponse( Dictionary<string,object> dictionary )
	{
		IEnumerator e = ServerResponseParseHelper.ParseClass_GameGuildChainEndQuestBattleResponse(dictionary,this);
		while( true )
		{
			try
			{
				// A parse exception is stored via SetException and ends the enumeration instead of
				// escaping.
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
