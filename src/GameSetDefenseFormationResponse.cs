/*
 * Reply to GameSetDefenseFormation with no data fields. ParseResponse yields after each helper
 * step; an exception from a step is stored with SetException and ends the loop.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameSetDefenseFormationResponse : ServerWebResponse
{
	public GameSetDefenseFormationResponse()
	{
		__type = "GameSetDefenseFormation";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameSetDefenseFormationResponse (dictionary, this);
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
