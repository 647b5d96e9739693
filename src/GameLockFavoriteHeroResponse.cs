/*
 * Field-less reply to the hero lock request, created by
 * GameLockFavoriteHeroRequest.ResponseFactory. Parsing only steps the helper coroutine and routes
 * a thrown exception to SetException.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameLockFavoriteHeroResponse : ServerWebResponse
{
	public GameLockFavoriteHeroResponse()
	{
		__type = "GameLockFavoriteHero";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameLockFavoriteHeroResponse (dictionary, this);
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
