/*
 * Holds the reply to the battle-start call: the battle id, enemy ships and placement, a friend
 * hero, victory conditions, a ship count and drama data. It fills itself through the enumerator
 * from ServerResponseParseHelper and keeps any parse exception with SetException.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameStartTowerQuestBattleResponse : ServerWebResponse
{
	public long quest_battle_id;

	public SvShipAllData[] enemy_ships;

	public float enemy_pos_x;

	public float enemy_pos_y;

	public float enemy_dir;

	public SvSoldierTeamObj friend_hero;

	public SvVictoryCondition[] victory_conditions;

	public int sp_ship_num;

	public SvBattleEventDramaData[] drama;

	public GameStartTowerQuestBattleResponse()
	{
		// quest_battle_id starts at 0 and friend_hero starts as an empty instance. enemy_ships,
		// victory_conditions and drama start null, so those three need a null check if the parse
		// leaves them unset.
		this.quest_battle_id = 0L;
		this.enemy_ships = null;
		this.enemy_pos_x = 0f;
		this.enemy_pos_y = 0f;
		this.enemy_dir = 0f;
		this.friend_hero = new SvSoldierTeamObj();
		this.victory_conditions = null;
		this.sp_ship_num = 0;
		this.drama = null;
		this.__type = "GameStartTowerQuestBattle";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator parser = ServerResponseParseHelper.ParseClass_GameStartTowerQuestBattleResponse(dictionary, this);
		for (;;)
		{
			try
			{
				// The step is kept outside the yield because C# forbids yield return inside a try
				// with a catch; an exception stops parsing and is stored, not thrown.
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
