/*
 * Holds the lineup returned after a reset: dockyard_items starts null and reset_cp starts at zero
 * until the parse helper fills them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameResetUserDockyardLineupResponse : ServerWebResponse
{
	public SvUserDockyardItemData[] dockyard_items;
	public int reset_cp;

	public GameResetUserDockyardLineupResponse()
	{
		this.dockyard_items = null;

		this.reset_cp = 0;

		__type = "GameResetUserDockyardLineup";
	}

	/// <summary>
	/// The helper runs one step per pass; an exception from any step is kept with SetException, and
	/// no later step runs.
	/// </summary>
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameResetUserDockyardLineupResponse(dictionary, this);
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
