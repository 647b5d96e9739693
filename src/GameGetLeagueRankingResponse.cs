/*
 * Holds the GetLeagueRanking reply as an array of SvLeagueRankingPlayer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameGetLeagueRankingResponse : ServerWebResponse
{
	public SvLeagueRankingPlayer[] ranking_players;


	public GameGetLeagueRankingResponse()
	{
		// Starts null, so code reading ranking_players must handle null if parsing never assigns
		// it.
		this.ranking_players = null;
		this.__type = "GameGetLeagueRanking";
	}
	
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameGetLeagueRankingResponse(dictionary, this);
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
