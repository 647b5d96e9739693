/*
 * Holds the PvP reward info reply: rank, a reward entry, next_start, next_end and next_end_margin.
 * The numbers start at zero and reward starts as an empty SvRankingReward, so it is never null
 * before parsing. ParseResponse passes this object to ServerResponseParseHelper and steps its
 * enumerator.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameGetPvPRewardInfoResponse : ServerWebResponse
{
	public int rank;
	public SvRankingReward reward;
	public long next_start;
	public long next_end;
	public int next_end_margin;
	public GameGetPvPRewardInfoResponse()
	{
		rank = 0;
		reward = new SvRankingReward();
		next_start = 0L;
		next_end = 0L;
		next_end_margin = 0;

		__type = "GameGetPvPRewardInfo";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameGetPvPRewardInfoResponse (dictionary, this);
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
