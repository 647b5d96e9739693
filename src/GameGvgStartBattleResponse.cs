/*
 * Holds the battle setup the server returns: enemy ships, position, direction and name, round
 * counters, victory conditions, save data and a bonus. Arrays start null and numbers at zero,
 * while save_data starts as a new SvGvGChainSaveData, so the arrays stay null if the helper never
 * assigns them. ParseResponse steps the generated helper and stores any exception it throws with
 * SetException.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameGvgStartBattleResponse : ServerWebResponse
{
	public SvShipAllData[] enemy_ships;
	public float enemy_pos_x;
	public float enemy_pos_y;
	public float enemy_dir;
	public string enemy_name;
	public int is_boss;
	public int round;
	public int end_round;
	public int attack_id;
	public SvVictoryCondition[] victory_conditions;
	public SvGvGChainSaveData save_data;
	public int bonus_color;
	public float bonus_value;
	public GameGvgStartBattleResponse()
	{
		this.enemy_ships = null;
		this.enemy_pos_x = 0f;
		this.enemy_pos_y = 0f;
		this.enemy_dir = 0f;
		this.enemy_name = string.Empty;
		this.is_boss = 0;
		this.round = 0;
		this.end_round = 0;
		this.attack_id = 0;
		this.victory_conditions = null;
		this.save_data = new SvGvGChainSaveData();
		this.bonus_color = 0;
		this.bonus_value = 0f;
		this.__type = "GameGvgStartBattle";
	}
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameGvgStartBattleResponse(dictionary, this);
		while (true)
		{
			bool move;
			try
			{
				move = en.MoveNext();
			}
			catch (Exception ex)
			{
				Exception e = ex;
				base.SetException(e);
				break;
			}
			if (!move)
			{
				break;
			}
			yield return en;
		}
		yield break;
	}
}
