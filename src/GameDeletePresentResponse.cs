/*
 * Created by GameDeletePresentRequest.ResponseFactory and carries no fields; ParseResponse steps
 * the parse helper until it ends or throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameDeletePresentResponse : ServerWebResponse
{
	public GameDeletePresentResponse()
	{
		__type = "GameDeletePresent";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameDeletePresentResponse (dictionary, this);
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
