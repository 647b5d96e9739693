/*
 * Holds the reply to GameGetUserOptions in its single option field; ParseResponse steps the parse
 * helper and stops at its end or at its first exception.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameGetUserOptionsResponse : ServerWebResponse
{
	public SvOptionData option;

	public GameGetUserOptionsResponse()
	{
		__type = "GameGetUserOptions";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameGetUserOptionsResponse (dictionary, this);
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
