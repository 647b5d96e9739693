/*
 * Holds the reply to the date-time call, a single datetime string, and fills it by stepping the
 * enumerator from ServerResponseParseHelper.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameGetDatetimeResponse : ServerWebResponse
{
	public string datetime;

	public GameGetDatetimeResponse()
	{
		// Starts as string.Empty rather than null, so reading it before or without a parsed value
		// gives no null reference.
		this.datetime = string.Empty;
		this.__type = "GameGetDatetime";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator parser = ServerResponseParseHelper.ParseClass_GameGetDatetimeResponse(dictionary, this);
		for (;;)
		{
			try
			{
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
