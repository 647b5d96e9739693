/*
 * Holds the reply to the end-of-battle report: quest result, level-up data, an opened quest id, a
 * discovered enemy and an array of tower results. It fills itself by stepping the enumerator from
 * ServerResponseParseHelper and keeps any parse exception through SetException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameEndTowerQuestBattleResponse : ServerWebResponse
{
	public SvQuestResultData result;

	public SvLevelupData levelup;

	public int open_quest_id;

	public SvRaidBoss discovered_enemy;

	public SvTowerResult[] tower_result;

	public GameEndTowerQuestBattleResponse()
	{
		// result, levelup and discovered_enemy start as empty instances, so they can be read
		// without a null check. tower_result starts null and open_quest_id starts at 0, and both
		// keep those values if the parse never sets them.
		this.result = new SvQuestResultData();
		this.levelup = new SvLevelupData();
		this.open_quest_id = 0;
		this.discovered_enemy = new SvRaidBoss();
		this.tower_result = null;
		this.__type = "GameEndTowerQuestBattle";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator parser = ServerResponseParseHelper.ParseClass_GameEndTowerQuestBattleResponse(dictionary, this);
		for (;;)
		{
			try
			{
				// The step is kept apart from the yield because C# forbids yield return inside a
				// try with a catch. An exception stops parsing and is stored, not thrown.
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
