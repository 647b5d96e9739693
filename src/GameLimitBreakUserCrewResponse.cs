/*
 * Receives the crew after the limit break. Exceptions from the helper coroutine are caught around
 * MoveNext alone, since a yield cannot sit in a try with a catch, and go to SetException.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameLimitBreakUserCrewResponse : ServerWebResponse
{
	public SvUserCrewData crew;

	public GameLimitBreakUserCrewResponse()
	{
		__type = "GameLimitBreakUserCrew";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameLimitBreakUserCrewResponse (dictionary, this);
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
