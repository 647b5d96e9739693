/*
 * Holds the reply to GameCancelUserShipObj, which has no fields of its own; the parse helper still
 * runs over it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameCancelUserShipObjResponse : ServerWebResponse
{
	public GameCancelUserShipObjResponse()
	{
		__type = "GameCancelUserShipObj";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameCancelUserShipObjResponse (dictionary, this);
		while(true)
		{
			try {
				if (!en.MoveNext ())
					break;
			} 
			catch(Exception e) {
				// A helper exception is stored here, not rethrown, and parsing stops.
				SetException(e);
				break;
			}
			yield return en;
		}
	}
}
