/*
 * Same parse wrapper for the plain soldier reply. Each step of the helper coroutine is re-yielded
 * as the enumerator itself, and a throw goes to SetException and stops the loop.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameGetUserSoldierResponse : ServerWebResponse
{
	public SvSoldierTeamObj[] soldiers;

	public GameGetUserSoldierResponse()
	{
		__type = "GameGetUserSoldier";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameGetUserSoldierResponse (dictionary, this);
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
