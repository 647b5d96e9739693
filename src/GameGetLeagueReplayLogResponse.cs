/*
 * Holds the GetLeagueReplayLog reply as an array of SvLeagueReplayLog.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameGetLeagueReplayLogResponse : ServerWebResponse
{
	public SvLeagueReplayLog[] replay_logs;


	public GameGetLeagueReplayLogResponse()
	{
		// Starts null, so replay_logs must be null-checked when parsing has not assigned it.
		this.replay_logs = null;
		this.__type = "GameGetLeagueReplayLog";
	}
	
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameGetLeagueReplayLogResponse(dictionary, this);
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
