/*
 * Carries the DojoGetData reply. Unlike the array fields elsewhere, dojo_data starts as a new
 * SvDojoData, not null, so it is non-null before parsing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameDojoGetDataResponse : ServerWebResponse
{
	public SvDojoData dojo_data;

	public GameDojoGetDataResponse()
	{
		this.dojo_data = new SvDojoData();

		__type = "GameDojoGetData";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		// The helper writes into this same object, so fields become readable only as the
		// enumerator advances.
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameDojoGetDataResponse(dictionary, this);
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
