/*
 * Reply to GamePutUserHeroes. ParseResponse wraps only MoveNext in the try, because C# forbids a
 * yield return inside a try that has a catch, and it ends parsing at the first exception.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GamePutUserHeroesResponse : ServerWebResponse
{
	public GamePutUserHeroesResponse()
	{
		__type = "GamePutUserHeroes";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GamePutUserHeroesResponse (dictionary, this);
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
