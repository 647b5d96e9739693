/*
 * Holds the room list returned after a group room is created. ParseResponse runs the helper's
 * parser step by step, stores any exception with SetException and stops.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class ChatGroupRoomCreateResponse : ServerWebResponse
{
	public SSvChatGroupRoom[] group_room_array;

	public ChatGroupRoomCreateResponse()
	{
		__type = "ChatGroupRoomCreate";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_ChatGroupRoomCreateResponse (dictionary, this);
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
