/*
 * Holds the GetLeagueResult reply as a single SvLeagueResult.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameGetLeagueResultResponse : ServerWebResponse
{
	public SvLeagueResult result;


	public GameGetLeagueResultResponse()
	{
		// Unlike the array fields of the other league replies, result starts as a new object, so
		// it is not null before parsing.
		this.result = new SvLeagueResult();
		this.__type = "GameGetLeagueResult";
	}
	
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameGetLeagueResultResponse(dictionary, this);
		while (true)
		{
			try
			{
				if (!en.MoveNext())
					break;
			}
			catch (System.Exception e)
			{
				SetException(e);
				break;
			}
			yield return en;
		}
	}
}
