/*
 * Created by GameCancelUserShipRequest.ResponseFactory and has no fields; ParseResponse drives the
 * parse helper over it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameCancelUserShipResponse : ServerWebResponse
{
	public GameCancelUserShipResponse()
	{
		__type = "GameCancelUserShip";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameCancelUserShipResponse (dictionary, this);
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
			// Each step yields the helper enumerator itself.
			yield return en;
		}
	}
}
