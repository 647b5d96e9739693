/*
 * Receives the upgrade result. next_gold, next_material and now_site_level each start at zero
 * until ServerResponseParseHelper sets them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameUpgradeConquestBaseResponse : ServerWebResponse
{
	public int next_gold;
	public int next_material;
	public int now_site_level;

	public GameUpgradeConquestBaseResponse()
	{
		this.next_gold = 0;

		this.next_material = 0;

		this.now_site_level = 0;

		__type = "GameUpgradeConquestBase";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		// The helper writes into this instance as its enumerator advances.
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameUpgradeConquestBaseResponse(dictionary, this);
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
				// The error is kept on the response for the game to handle, and the break ends
				// parsing at the failing step.
				this.SetException(exception);
				break;
			}
			yield return enumerator;
		}
	}
}
