/*
 * Reply to GameRegistAccount, carrying the account_id that the parse helper fills in.
 * ParseResponse runs that helper one step per yield and records the exception that stops it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameRegistAccountResponse : ServerWebResponse
{
	public string account_id;

	public GameRegistAccountResponse()
	{
		__type = "GameRegistAccount";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameRegistAccountResponse (dictionary, this);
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
