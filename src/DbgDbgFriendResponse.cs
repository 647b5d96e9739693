/*
 * Holds the DbgDbgFriend reply, which has no fields of its own. ParseResponse advances
 * ServerResponseParseHelper's enumerator one step per yield; if a step throws, it records the
 * exception with SetException and ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class DbgDbgFriendResponse : ServerWebResponse
{
	public DbgDbgFriendResponse()
	{
		__type = "DbgDbgFriend";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_DbgDbgFriendResponse (dictionary, this);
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
