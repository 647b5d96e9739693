/*
 * Holds a chat reply, an array of messages and an interval, filled by ServerResponseParseHelper.
 * ParseResponse steps that parser and stores any exception with SetException instead of throwing.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class ChatResponse : ServerWebResponse
{
	public SSvChatMessage[] chat;
	public int interval;

	public ChatResponse()
	{
		__type = "Chat";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_ChatResponse (dictionary, this);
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
