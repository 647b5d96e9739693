/*
 * Receives the opening state of a started guild chain battle: enemy ships with start position and
 * facing, the round range and attack number, the friend hero, victory conditions and saved
 * progress, filled by ServerResponseParseHelper while ParseResponse runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// GC戦開始処理
public class GameGuildChainStartQuestBattleResponse : ServerWebResponse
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

	// 何ラウンド目が終了時点か
	public int end_round;

	// 何撃目か
	public int attack_id;

	public SvSoldierTeamObj friend_hero;

	public SvVictoryCondition[] victory_conditions;

	public SvGuildChainSaveData save_data;

	public GameGuildChainStartQuestBattleResponse()
	{
		// The two arrays start null, while friend_hero and save_data start as empty objects, so
		// only the arrays need null checks.
		enemy_ships = null;
		enemy_pos_x = 0f;
		enemy_pos_y = 0f;
		enemy_dir = 0f;
		round = 0;
		end_round = 0;
		attack_id = 0;
		friend_hero = new SvSoldierTeamObj();
		victory_conditions = null;
		save_data = new SvGuildChainSaveData();
		__type = "GameGuildChainStartQuestBattle";
	}
	
	public override IEnumerator ParseResponse( Dictionary<string,object> dictionary )
	{
		IEnumerator e = ServerResponseParseHelper.ParseClass_GameGuildChainStartQuestBattleResponse(dictionary,this);
		while( true )
		{
			try
			{
				// A parse exception is recorded with SetException and ends parsing; the try wraps
				// only MoveNext because yield return is not allowed in a try with a catch.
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
