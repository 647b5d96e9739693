/*
 * Holds the guild ranking reply: a ranking id, four time values, four guild lists and two single
 * ranking entries. The constructor zeroes the numbers, leaves the arrays null and gives the single
 * entries fresh SvRankingGuild objects. ParseResponse then hands this object to
 * ServerResponseParseHelper.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameGetGuildRankingResponse : ServerWebResponse
{
	public int ranking_id;
	public long start_time;
	public long end_time;
	public long start_reward_time;
	public long end_reward_time;
	public SvRankingGuild[] top_guilds;
	public SvRankingGuild[] near_guilds;
	public SvRankingReward[] reward_guilds;
	public SvRankingGuild[] pre_top_guilds;
	public SvRankingGuild pre_my_rank;
	public SvRankingGuild my_rank;
	public GameGetGuildRankingResponse()
	{
		ranking_id = 0;
		start_time = 0L;
		end_time = 0L;
		start_reward_time = 0L;
		end_reward_time = 0L;
		top_guilds = null;
		near_guilds = null;
		reward_guilds = null;
		pre_top_guilds = null;
		// These two start as empty objects rather than null, so they can be read even if parsing
		// leaves them unset, unlike the arrays above.
		pre_my_rank = new SvRankingGuild();
		my_rank = new SvRankingGuild();

		__type = "GameGetGuildRanking";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameGetGuildRankingResponse (dictionary, this);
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
