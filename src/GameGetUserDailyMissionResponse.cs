/*
 * Receives the daily missions; missions stays null until the parse helper sets it. ParseResponse
 * steps that helper, yields its enumerator per step, and stores any exception with SetException.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameGetUserDailyMissionResponse : ServerWebResponse
{
	public SvDailyMission[] missions;

	public GameGetUserDailyMissionResponse()
	{
		this.missions = null;

		__type = "GameGetUserDailyMission";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameGetUserDailyMissionResponse(dictionary, this);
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
