/*
 * Parses the reply to the in-game tutorial notice, which has no fields of its own, by stepping the
 * enumerator from ServerResponseParseHelper.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameNotifyIngameTutorialResponse : ServerWebResponse
{
	public GameNotifyIngameTutorialResponse()
	{
		this.__type = "GameNotifyIngameTutorial";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator parser = ServerResponseParseHelper.ParseClass_GameNotifyIngameTutorialResponse(dictionary, this);
		for (;;)
		{
			try
			{
				// Any exception from a step is stored with SetException and stops parsing, since
				// C# forbids yield return inside a try with a catch.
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
