using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to GameSetUserOptions with no data fields. ParseResponse drives the helper coroutine and
/// keeps the catch around MoveNext alone, because C# disallows yield return inside a try with a
/// catch.
/// </summary>
public class GameSetUserOptionsResponse : ServerWebResponse
{
	public GameSetUserOptionsResponse()
	{
		__type = "GameSetUserOptions";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameSetUserOptionsResponse (dictionary, this);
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
