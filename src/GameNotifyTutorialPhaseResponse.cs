/*
 * Parses the reply to the tutorial-phase notice, which has no fields of its own, through the
 * enumerator from ServerResponseParseHelper.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameNotifyTutorialPhaseResponse : ServerWebResponse
{
	public GameNotifyTutorialPhaseResponse()
	{
		this.__type = "GameNotifyTutorialPhase";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator parser = ServerResponseParseHelper.ParseClass_GameNotifyTutorialPhaseResponse(dictionary, this);
		for (;;)
		{
			try
			{
				// An exception is kept through SetException and ends the loop, because the yield
				// cannot share a try that has a catch.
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
