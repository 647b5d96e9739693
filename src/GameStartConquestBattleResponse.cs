/*
 * Holds the opponent data returned by StartConquestBattle. opponent_data starts as a new
 * SvConquestBattleData, so it is non-null before parsing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameStartConquestBattleResponse : ServerWebResponse
{
	public SvConquestBattleData opponent_data;

	public GameStartConquestBattleResponse()
	{
		this.opponent_data = new SvConquestBattleData();

		__type = "GameStartConquestBattle";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		// Fills this object in place through the helper, one step per iteration.
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameStartConquestBattleResponse(dictionary, this);
		while (true)
		{
			try
			{
				if (!enumerator.MoveNext())
				{
					break;
				}
			}
			catch (System.Exception ex)
			{
				// 例外をゲームで処理
				System.Exception exception = ex;
				this.SetException(exception);
				break;
			}
			yield return enumerator;
		}
	}
}
