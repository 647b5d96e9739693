/*
 * Created by GameGetHeroLoungeRequest.ResponseFactory; soldiers is its only field, and
 * ParseResponse steps the parse helper until it ends or throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameGetHeroLoungeResponse : ServerWebResponse
{
	public SvSoldierTeamObj[] soldiers;

	public GameGetHeroLoungeResponse()
	{
		__type = "GameGetHeroLounge";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameGetHeroLoungeResponse (dictionary, this);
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
