/*
 * Holds the chat start reply, the room array and black_list ids, filled by
 * ServerResponseParseHelper. ParseResponse advances the parser step by step and records a thrown
 * exception through SetException.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class ChatStartResponse : ServerWebResponse
{
	public SSvChatRoom[] room;
	public int[] black_list;

	public ChatStartResponse()
	{
		__type = "ChatStart";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_ChatStartResponse (dictionary, this);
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
