/*
 * Field-less reply to GameOpenPresentRequest. ParseResponse steps the helper coroutine, re-yields
 * its enumerator, and ends with SetException if any step throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameOpenPresentResponse : ServerWebResponse
{
	public GameOpenPresentResponse()
	{
		__type = "GameOpenPresent";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameOpenPresentResponse (dictionary, this);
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
