/*
 * Holds the chat entry reply, its key and room list. ParseResponse runs the helper's parser one
 * yield at a time, and any exception is stored with SetException and ends parsing.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class ChatChatEntryResponse : ServerWebResponse
{
	public string key;
	public string[] room_list;

	public ChatChatEntryResponse()
	{
		__type = "ChatChatEntry";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_ChatChatEntryResponse (dictionary, this);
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
