/*
 * Receives the enemy ships for the next stage of a guild chain battle with their starting position
 * and facing, the round and attack number at that point, and the victory conditions, all filled in
 * by ServerResponseParseHelper as ParseResponse runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// GC戦次始まる船情報取得
public class GameGuildChainNextQuestBattleResponse : ServerWebResponse
{
	public SvShipAllData[] enemy_ships;

	// enemy_shipの初期位置
	public float enemy_pos_x;

	// enemy_shipの初期位置
	public float enemy_pos_y;

	// enemy_shipの初期位置
	public float enemy_dir;

	// 何ラウンド開始時点か
	public int round;

	// 何撃目か
	public int attack_id;

	public SvVictoryCondition[] victory_conditions;

	public GameGuildChainNextQuestBattleResponse()
	{
		// Both arrays start null and all numbers start at zero, so a reply that the parser does
		// not fill leaves the enemy at the origin with facing 0.
		enemy_ships = null;
		enemy_pos_x = 0f;
		enemy_pos_y = 0f;
		enemy_dir = 0f;
		round = 0;
		attack_id = 0;
		victory_conditions = null;
		__type = "GameGuildChainNextQuestBattle";
	}
	
	public override IEnumerator ParseResponse( Dictionary<string,object> dictionary )
	{
		IEnumerator e = ServerResponseParseHelper.ParseClass_GameGuildChainNextQuestBattleResponse(dictionary,this);
		while( true )
		{
			try
			{
				// A failing parse step is saved with SetException and parsing ends there.
				if( e.MoveNext() == false ) break;
			}
			catch( System.Exception exception )
			{
				SetException( exception );
				yield break;
			}
			yield return e;
		}
	}
}
