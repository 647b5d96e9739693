/*
 * Spawns one team's soldiers at this object's position for a ship and later sends the surviving
 * ones along with it; until Load sets a team, SpawnSoldierAll does nothing.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 船の兵舎: 船のチーム1つ分の兵士をこの位置から出して船に乗せる
/// </summary>
public class Barrack : MonoBehaviour
{
	private int					m_index;		// チームのインデックス
	private Ship				m_ship;
	private Team				m_team;
	private List<CharaBase>		m_soldier = new List<CharaBase>();

	public void Load( int index, Ship ship, Team team )
	{
		m_index	= index;
		m_ship	= ship;
		m_team	= team;
		m_soldier.Clear();
	}

	/**
	 * チームの残りの兵士を全員出す
	 */
	public void SpawnSoldierAll()
	{
		if( m_team == null ) { return; }

		// Loops until the team reports it has spawned everyone, taking the next soldier data on
		// each pass.
		while( !m_team.IsSpawnEnd )
		{
			BtlUnitOneData unit_data = m_team.NextSoldier();
			CharaBase chara = m_ship.m_my_player.AddCharaJob( unit_data, m_ship.m_pl_idx, m_ship.m_index, -1, -1, -1,
															  transform.position, null, 5.0f, m_team, m_index, 1.0f, m_team.IsItemDrop );
			// A null from AddCharaJob is not kept, so GoShip never sees it.
			if( chara != null )
			{
				m_soldier.Add( chara );
			}
		}
	}

	/**
	 * 兵士を船と一緒に行動させる (force_move:AIの停止を解除する)
	 */
	public void GoShip( bool force_move )
	{
		foreach( CharaBase chara in m_soldier )
		{
			// Soldiers that no longer exist stay in the list but are passed over.
			if( chara.IsExist() )
			{
				chara.GoShip( force_move );
			}
		}
	}
}
