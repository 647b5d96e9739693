/*
 * This reply has no fields. ParseResponse steps the helper's coroutine and, when a step throws,
 * hands the exception to SetException and stops yielding.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameOpenDramaEncountResponse : ServerWebResponse
{
	public GameOpenDramaEncountResponse()
	{
		__type = "GameOpenDramaEncount";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameOpenDramaEncountResponse (dictionary, this);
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
