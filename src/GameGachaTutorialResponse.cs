/*
 * Holds the reply to the gacha tutorial call, an array of hero records, and fills it by stepping
 * the enumerator from ServerResponseParseHelper.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameGachaTutorialResponse : ServerWebResponse
{
	public SvUserHeroData[] heroes;

	public GameGachaTutorialResponse()
	{
		// heroes starts null rather than empty, so readers must check it when the parse leaves it
		// unset.
		this.heroes = null;
		this.__type = "GameGachaTutorial";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator parser = ServerResponseParseHelper.ParseClass_GameGachaTutorialResponse(dictionary, this);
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
