/*
 * Field-less reply to GameMoveUserShipRequest. ParseResponse only runs the helper coroutine to
 * completion and converts any exception it raises into SetException.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameMoveUserShipResponse : ServerWebResponse
{
	public GameMoveUserShipResponse()
	{
		__type = "GameMoveUserShip";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameMoveUserShipResponse (dictionary, this);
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
