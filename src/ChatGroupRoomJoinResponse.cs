/*
 * Join reply with no data fields. ParseResponse runs the helper's parser step by step, stores any
 * exception with SetException and stops.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class ChatGroupRoomJoinResponse : ServerWebResponse
{
	public ChatGroupRoomJoinResponse()
	{
		__type = "ChatGroupRoomJoin";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_ChatGroupRoomJoinResponse (dictionary, this);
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
