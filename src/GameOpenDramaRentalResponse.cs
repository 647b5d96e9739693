/*
 * Empty reply to GameOpenDramaRentalRequest. The helper coroutine is advanced inside try/catch one
 * step at a time, and any exception is stored with SetException rather than thrown.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameOpenDramaRentalResponse : ServerWebResponse
{
	public GameOpenDramaRentalResponse()
	{
		__type = "GameOpenDramaRental";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameOpenDramaRentalResponse (dictionary, this);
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
