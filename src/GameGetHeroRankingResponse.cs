/*
 * Holds the hero ranking reply: the ranking array, start_tm and end_tm, and the term, ranking and
 * league ids. Every field starts at zero or null. ParseResponse steps ServerResponseParseHelper's
 * enumerator over this object and sends any step's exception to SetException.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameGetHeroRankingResponse : ServerWebResponse
{
	public CharacterRankingData[] ranking;
	public long start_tm;
	public long end_tm;
	public int term_id;
	public int ranking_id;
	public int league_id;
	public GameGetHeroRankingResponse()
	{
		ranking = null;
		start_tm = 0L;
		end_tm = 0L;
		term_id = 0;
		ranking_id = 0;
		league_id = 0;

		__type = "GameGetHeroRanking";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameGetHeroRankingResponse (dictionary, this);
		while(true)
		{
			try {
				if (!en.MoveNext ())
					break;
			} 
			catch(Exception e) {
				SetException(e);
				break;
			}
			yield return en;
		}
	}
}
