/*
 * Holds the CroProJoinState reply. state and new_badge_flags start at zero until
 * ServerResponseParseHelper fills them during ParseResponse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CroproCroProJoinStateResponse : ServerWebResponse
{
	public int state;
	public int new_badge_flags;

	public CroproCroProJoinStateResponse()
	{
		this.state = 0;

		this.new_badge_flags = 0;

		__type = "CroproCroProJoinState";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_CroproCroProJoinStateResponse(dictionary, this);
		while (true)
		{
			// C# forbids yield return inside a try that has a catch, so only MoveNext is guarded
			// and the yield sits outside the try.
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
				// The failure is recorded on this response rather than thrown into the caller's
				// coroutine, and parsing stops at that step.
				this.SetException(exception);
				break;
			}
			yield return enumerator;
		}
	}
}
