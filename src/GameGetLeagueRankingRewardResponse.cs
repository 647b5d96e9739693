/*
 * Holds the GetLeagueRankingReward reply as an array of SvLeagueRankingReward.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameGetLeagueRankingRewardResponse : ServerWebResponse
{
	public SvLeagueRankingReward[] reward_list;


	public GameGetLeagueRankingRewardResponse()
	{
		// Starts null, so readers of reward_list must handle null when parsing has not assigned an
		// array.
		this.reward_list = null;
		this.__type = "GameGetLeagueRankingReward";
	}
	
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameGetLeagueRankingRewardResponse(dictionary, this);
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
