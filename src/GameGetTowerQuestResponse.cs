/*
 * Holds the reply to the tower quest lookup: area and hub ids plus arrays of quests, display
 * rewards and ranking info. It fills itself through the enumerator from ServerResponseParseHelper.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameGetTowerQuestResponse : ServerWebResponse
{
	public int area_id;

	public int hub_id;

	public SvQuestAllData[] quests;

	public SvDisplayReward[] display_reward;

	public SvRankingInfo[] ranking_info;

	public GameGetTowerQuestResponse()
	{
		// The ids start at 0 and all three arrays start null, so each array needs a null check if
		// the parse leaves it unset.
		this.area_id = 0;
		this.hub_id = 0;
		this.quests = null;
		this.display_reward = null;
		this.ranking_info = null;
		this.__type = "GameGetTowerQuest";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator parser = ServerResponseParseHelper.ParseClass_GameGetTowerQuestResponse(dictionary, this);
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
