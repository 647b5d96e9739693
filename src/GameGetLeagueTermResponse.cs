/*
 * Holds the GetLeagueTerm reply: an array of terms, an array of ranking players and a rank_info
 * string.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameGetLeagueTermResponse : ServerWebResponse
{
	public SvLeagueTerm[] terms;
	public SvLeagueRankingPlayer[] ranking_players;
	public string rank_info;


	public GameGetLeagueTermResponse()
	{
		// Both arrays start null and rank_info starts as "", so readers must null-check the arrays
		// but can use rank_info directly.
		this.terms = null;
		this.ranking_players = null;
		this.rank_info = string.Empty;
		this.__type = "GameGetLeagueTerm";
	}
	
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameGetLeagueTermResponse(dictionary, this);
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
