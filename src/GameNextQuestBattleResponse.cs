/*
 * Holds the next battle's setup: battle id, enemy ships, victory conditions, enemy position and
 * direction, and sp_ship_num. The arrays start as null and the numbers at 0, and filling them is
 * left to the parse helper.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameNextQuestBattleResponse : ServerWebResponse {
	public Int64 quest_battle_id;
	public SvShipAllData[] enemy_ships;
	public SvVictoryCondition[] victory_conditions;
	public float enemy_pos_x;
	public float enemy_pos_y;
	public float enemy_dir;
	public int sp_ship_num;

	public GameNextQuestBattleResponse() {
		this.quest_battle_id = 0L;
		this.enemy_ships = null;
		this.victory_conditions = null;
		this.enemy_pos_x = 0;
		this.enemy_pos_y = 0;
		this.enemy_dir = 0;
		this.sp_ship_num = 0;
		this.__type = "GameNextQuestBattle";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameNextQuestBattleResponse(dictionary, this);
		// Guarded stepping with SetException on failure.
		while(true){ try{ if(!en.MoveNext()){ yield break; } } catch(Exception ex) { this.SetException(ex); yield break;} yield return en; }
	}
}
