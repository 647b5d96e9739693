/*
 * Holds the ships array filled by the helper's parse coroutine. ParseResponse advances that
 * coroutine one step per yield, and an exception is recorded through SetException, which ends the
 * parse.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameGetUserShipResponse : ServerWebResponse
{
	public SvShipAllData[] ships;

	public GameGetUserShipResponse()
	{
		__type = "GameGetUserShip";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameGetUserShipResponse (dictionary, this);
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
