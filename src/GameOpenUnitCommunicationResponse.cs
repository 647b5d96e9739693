/*
 * Receives the hero returned by the call in hero. ParseResponse runs the helper's parse coroutine
 * one step per yield, catches a throw from MoveNext and passes it to SetException before stopping.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameOpenUnitCommunicationResponse : ServerWebResponse
{
	public SvUserHeroData hero;

	public GameOpenUnitCommunicationResponse()
	{
		__type = "GameOpenUnitCommunication";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameOpenUnitCommunicationResponse (dictionary, this);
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
