/*
 * Receives the GameAcceptFriendRequest reply, which adds no fields. ParseResponse steps the parse
 * helper's enumerator and yields that enumerator after each step. It stops once the enumerator
 * ends, or once a step throws and the exception goes to SetException.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameAcceptFriendRequestResponse : ServerWebResponse
{
	public GameAcceptFriendRequestResponse()
	{
		__type = "GameAcceptFriendRequest";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameAcceptFriendRequestResponse (dictionary, this);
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
