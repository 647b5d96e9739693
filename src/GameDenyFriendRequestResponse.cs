/*
 * Receives the GameDenyFriendRequest reply, which has no fields of its own. The yield return sits
 * outside the try because C# does not allow it inside a try that has a catch, so only MoveNext is
 * guarded.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameDenyFriendRequestResponse : ServerWebResponse
{
	public GameDenyFriendRequestResponse()
	{
		__type = "GameDenyFriendRequest";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameDenyFriendRequestResponse (dictionary, this);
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
