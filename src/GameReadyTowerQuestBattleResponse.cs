/*
 * Holds the reply to the battle-ready call: enemy ships, an enemy position and direction, and a
 * helper list. It fills itself by stepping the enumerator from ServerResponseParseHelper.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameReadyTowerQuestBattleResponse : ServerWebResponse
{
	public SvShipAllData[] enemy_ships;

	public float enemy_pos_x;

	public float enemy_pos_y;

	public float enemy_dir;

	public SvFriendProfileData[] helper_list;

	public GameReadyTowerQuestBattleResponse()
	{
		// Both arrays start null and the three floats start at 0, so an unparsed reply reads as no
		// ships and no helpers at position (0, 0) with direction 0.
		this.enemy_ships = null;
		this.enemy_pos_x = 0f;
		this.enemy_pos_y = 0f;
		this.enemy_dir = 0f;
		this.helper_list = null;
		this.__type = "GameReadyTowerQuestBattle";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator parser = ServerResponseParseHelper.ParseClass_GameReadyTowerQuestBattleResponse(dictionary, this);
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
