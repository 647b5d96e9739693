/*
 * Receives the PurchaseDockyardItem reply, which declares no fields of its own. ParseResponse
 * steps the helper, yields its enumerator after each step, and stops on completion or after
 * recording an exception.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GamePurchaseDockyardItemResponse : ServerWebResponse
{
	public GamePurchaseDockyardItemResponse()
	{
		__type = "GamePurchaseDockyardItem";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GamePurchaseDockyardItemResponse(dictionary, this);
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
