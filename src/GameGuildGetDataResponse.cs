/*
 * Collects a guild snapshot: guild data, shop items, events, the chain reward, the GvG phase, and
 * the term and season results. Object fields start as empty instances and arrays start null, so
 * only the arrays need null checks before the parse helper fills them.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameGuildGetDataResponse : ServerWebResponse
{
	public SvGuildData				guild_data;
	public SvGuildShopItem[]		guild_shop_items;
	public SvCampaignData[]			guild_event;
	public SvRankingRewardInfo		guild_chain_reward;
	public int						guild_gvg_phase;
	public SvGvGTermResult			gvg_term_result;
	public SvGvGSeasonResult		gvg_season_result;

	public GameGuildGetDataResponse()
	{
		guild_data = new SvGuildData();
		guild_shop_items = null;
		guild_event = null;
		guild_chain_reward = new SvRankingRewardInfo();
		// Starts at 0 until parsing assigns a value.
		guild_gvg_phase = 0;
		gvg_term_result = new SvGvGTermResult();
		gvg_season_result = new SvGvGSeasonResult();
		__type = "GameGuildGetData";
	}

	// JSONフォーマットの解析デリゲートを呼ぶ
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator ie = ServerResponseParseHelper.ParseClass_GameGuildGetDataResponse(dictionary, this);
		while( true ) {
			try {
				if (!ie.MoveNext())
					break;
			} catch( Exception e ) {
				SetException(e);
				break;
			}

			yield return (ie);
		}
	}
}
