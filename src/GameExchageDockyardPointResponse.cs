/*
 * Receives the ExchageDockyardPoint reply, which declares no fields. ParseResponse advances the
 * helper's enumerator step by step and yields it each time. A thrown exception goes to
 * SetException and ends the loop instead of propagating.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameExchageDockyardPointResponse : ServerWebResponse
{
	public GameExchageDockyardPointResponse()
	{
		__type = "GameExchageDockyardPoint";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameExchageDockyardPointResponse(dictionary, this);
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
