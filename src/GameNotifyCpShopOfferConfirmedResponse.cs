/*
 * Carries no payload fields of its own, only the __type tag. ParseResponse still steps the
 * generated helper, so any exception it raises is recorded through SetException.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameNotifyCpShopOfferConfirmedResponse : ServerWebResponse
{
	public GameNotifyCpShopOfferConfirmedResponse()
	{
		this.__type = "GameNotifyCpShopOfferConfirmed";
	}
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameNotifyCpShopOfferConfirmedResponse(dictionary, this);
		while (true)
		{
			bool move;
			try
			{
				move = en.MoveNext();
			}
			catch (Exception ex)
			{
				Exception e = ex;
				base.SetException(e);
				break;
			}
			if (!move)
			{
				break;
			}
			yield return en;
		}
		yield break;
	}
}
