/*
 * Receives the ReceiveUserDailyMissionItem reply, which declares no fields. ParseResponse advances
 * the helper's enumerator, yields that enumerator object each step, and on an exception calls
 * SetException and stops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameReceiveUserDailyMissionItemResponse : ServerWebResponse
{
	public GameReceiveUserDailyMissionItemResponse()
	{
		__type = "GameReceiveUserDailyMissionItem";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameReceiveUserDailyMissionItemResponse(dictionary, this);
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
