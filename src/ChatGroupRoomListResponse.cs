/*
 * Holds the list of group rooms. ParseResponse runs the helper's parser step by step, stores any
 * exception with SetException and stops.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class ChatGroupRoomListResponse : ServerWebResponse
{
	public SSvChatGroupRoom[] group_room_array;

	public ChatGroupRoomListResponse()
	{
		__type = "ChatGroupRoomList";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_ChatGroupRoomListResponse (dictionary, this);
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
