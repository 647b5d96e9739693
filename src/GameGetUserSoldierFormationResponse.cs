/*
 * Receives the soldiers array for the formation reply. MoveNext sits in its own try because C#
 * forbids yield return inside a try that has a catch; an exception goes to SetException and ends
 * iteration.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameGetUserSoldierFormationResponse : ServerWebResponse
{
	public SvSoldierTeamObj[] soldiers;

	public GameGetUserSoldierFormationResponse()
	{
		__type = "GameGetUserSoldierFormation";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameGetUserSoldierFormationResponse (dictionary, this);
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
