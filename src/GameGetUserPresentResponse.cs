/*
 * Parse target for the present-list reply. ParseResponse steps the helper coroutine that fills
 * presents, and passes any exception it throws to SetException instead of letting it escape.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameGetUserPresentResponse : ServerWebResponse
{
	public SvPresent[] presents;

	public GameGetUserPresentResponse()
	{
		__type = "GameGetUserPresent";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameGetUserPresentResponse (dictionary, this);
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
