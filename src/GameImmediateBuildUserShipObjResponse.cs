/*
 * This reply has no fields of its own. ParseResponse still runs the helper coroutine, so any
 * exception from it is captured through SetException rather than thrown to the caller.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameImmediateBuildUserShipObjResponse : ServerWebResponse
{
	public GameImmediateBuildUserShipObjResponse()
	{
		__type = "GameImmediateBuildUserShipObj";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameImmediateBuildUserShipObjResponse (dictionary, this);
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
