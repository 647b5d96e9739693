/*
 * Receives the DojoGetActiveLog reply; it declares no fields. ParseResponse drives the parse
 * helper one step per iteration, yields the helper's enumerator object after each step, and ends
 * on completion or on the first exception, which SetException records.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameDojoGetActiveLogResponse : ServerWebResponse
{
	public GameDojoGetActiveLogResponse()
	{
		__type = "GameDojoGetActiveLog";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameDojoGetActiveLogResponse(dictionary, this);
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
