/*
 * Field-less reply to GameNotifyShipDisplayRequest. Only the MoveNext call sits in the try,
 * because C# disallows yield return in a try with a catch, and a throw ends parsing through
 * SetException.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameNotifyShipDisplayResponse : ServerWebResponse
{
	public GameNotifyShipDisplayResponse()
	{
		__type = "GameNotifyShipDisplay";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameNotifyShipDisplayResponse (dictionary, this);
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
