/*
 * Receives the hero's team as one SvSoldierTeamObj. The helper coroutine is advanced with a try
 * around MoveNext only, and a thrown exception goes to SetException and ends parsing.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GamePutUserCrewsResponse : ServerWebResponse
{
	public SvSoldierTeamObj team;

	public GamePutUserCrewsResponse()
	{
		__type = "GamePutUserCrews";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GamePutUserCrewsResponse (dictionary, this);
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
