/*
 * Holds the exchange shop lineup reply, with exchange_items null unless parsing sets it.
 * ParseResponse advances ServerResponseParseHelper's enumerator over this object; when a step
 * throws, it stores the exception with SetException and stops.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameGetUserExchangeShopLineupResponse : ServerWebResponse
{
	public SvUserExchangeShopLineup[] exchange_items;
	public GameGetUserExchangeShopLineupResponse()
	{
		exchange_items = null;
		__type = "GameGetUserExchangeShopLineup";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameGetUserExchangeShopLineupResponse (dictionary, this);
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
