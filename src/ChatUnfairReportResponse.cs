/*
 * A response typed ChatUnfairReport with no data fields. ParseResponse still runs its helper
 * parse, catching any exception into SetException and ending the loop.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class ChatUnfairReportResponse : ServerWebResponse
{
	public ChatUnfairReportResponse()
	{
		__type = "ChatUnfairReport";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_ChatUnfairReportResponse (dictionary, this);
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
