/*
 * Created by GameGetLoginBonusSpecialRequest.ResponseFactory; bonus holds the special bonus list,
 * and ParseResponse drives the parse helper, storing any exception it throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameGetLoginBonusSpecialResponse : ServerWebResponse
{
	public SvLoginBonusSpecial[] bonus;

	public GameGetLoginBonusSpecialResponse()
	{
		__type = "GameGetLoginBonusSpecial";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameGetLoginBonusSpecialResponse (dictionary, this);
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
