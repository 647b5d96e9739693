/*
 * Asset holding a team layout: the hero job, the crew jobs and the ship object index to use.
 */
using UnityEngine;

public class TeamData : ScriptableObject
{
	public SOLDIER_JOB				m_hero;				//!< ヒーロー
	public SOLDIER_JOB[]			m_members;			//!< クルーメンバー
	public int						m_ship_obj_idx;		//!< 使用船のインデックス
}
