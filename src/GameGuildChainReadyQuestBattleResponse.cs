/*
 * Receives the state needed to begin a guild chain battle: the first ship group and the groups
 * that follow, the enemy start position and facing, the round range and attack number, heroes
 * already used, helper candidates and saved progress. ServerResponseParseHelper fills it while
 * ParseResponse is stepped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// GC戦始め
public class GameGuildChainReadyQuestBattleResponse : ServerWebResponse
{
	public SvGuildChainRoundData first_ships;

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

	public long[] used_hero_id_list;

	// 支援艦リスト
	public SvFriendProfileData[] helper_list;

	public SvGuildChainSaveData save_data;

	public SvGuildChainRoundData[] follow_ships;

	public GameGuildChainReadyQuestBattleResponse()
	{
		// first_ships and save_data start as empty objects, while used_hero_id_list, helper_list
		// and follow_ships stay null unless the parser assigns them.
		first_ships = new SvGuildChainRoundData();
		enemy_pos_x = 0f;
		enemy_pos_y = 0f;
		enemy_dir = 0f;
		round = 0;
		end_round = 0;
		attack_id = 0;
		used_hero_id_list = null;
		helper_list = null;
		save_data = new SvGuildChainSaveData();
		follow_ships = null;
		__type = "GameGuildChainReadyQuestBattle";
	}
	
	public override IEnumerator ParseResponse( Dictionary<string,object> dictionary )
	{
		IEnumerator e = ServerResponseParseHelper.ParseClass_GameGuildChainReadyQuestBattleResponse(dictionary,this);
		while( true )
		{
			try
			{
				// An exception while advancing the helper is stored with SetException and stops
				// the enumeration.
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
