/*
 * Receives the GameDojoSendPresent reply, which carries no fields here. ParseResponse yields the
 * helper's enumerator after each successful step; an exception from a step goes to SetException
 * and ends parsing.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameDojoSendPresentResponse : ServerWebResponse
{
	public GameDojoSendPresentResponse()
	{
		__type = "GameDojoSendPresent";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameDojoSendPresentResponse (dictionary, this);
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
