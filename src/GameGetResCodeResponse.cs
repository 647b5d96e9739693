/*
 * Parses the reply to the res-code call, which has no fields of its own, through the enumerator
 * from ServerResponseParseHelper.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameGetResCodeResponse : ServerWebResponse
{
	public GameGetResCodeResponse()
	{
		this.__type = "GameGetResCode";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator parser = ServerResponseParseHelper.ParseClass_GameGetResCodeResponse(dictionary, this);
		for (;;)
		{
			try
			{
				// An exception from a step is stored with SetException and ends the loop, because
				// yield return cannot sit inside a try with a catch.
				if (!parser.MoveNext())
				{
					break;
				}
			}
			catch (Exception ex)
			{
				this.SetException(ex);
				break;
			}
			yield return parser;
		}
	}
}
