/*
 * Empty reply for the ship object move. ParseResponse advances the helper coroutine step by step;
 * if a step throws, the exception goes to SetException and no further steps run.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameMoveUserShipObjResponse : ServerWebResponse
{
	public GameMoveUserShipObjResponse()
	{
		__type = "GameMoveUserShipObj";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameMoveUserShipObjResponse (dictionary, this);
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
