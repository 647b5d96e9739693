/*
 * Reply to GamePutUserHero with no fields of its own. ParseResponse advances the helper's parse
 * coroutine step by step; if a step throws, it stores the exception and stops.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GamePutUserHeroResponse : ServerWebResponse
{
	public GamePutUserHeroResponse()
	{
		__type = "GamePutUserHero";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GamePutUserHeroResponse (dictionary, this);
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
