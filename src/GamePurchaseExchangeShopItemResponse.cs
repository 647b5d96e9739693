/*
 * Holds the purchase result as a single SvUserExchangeShopLineup, which starts as an empty object
 * rather than null. ParseResponse steps the parse helper's enumerator over this object and sends
 * any step's exception to SetException.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GamePurchaseExchangeShopItemResponse : ServerWebResponse
{
	public SvUserExchangeShopLineup result;
	public GamePurchaseExchangeShopItemResponse()
	{
		result = new SvUserExchangeShopLineup();

		__type = "GamePurchaseExchangeShopItem";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GamePurchaseExchangeShopItemResponse (dictionary, this);
		while(true)
		{
			try {
				if (!en.MoveNext ())
					break;
			} 
			catch(Exception e) {
				SetException(e);
				break;
			}
			yield return en;
		}
	}
}
