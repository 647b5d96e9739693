/*
 * A component that stores the player and ship indices it serves: Load clears both to -1, and Init
 * sets them.
 */
using UnityEngine;

/// <summary>
/// 経路探索エージェント(PathAgent)の探索役: 受け持つ船を覚える
/// </summary>
public class Interaction_PathFinder : MonoBehaviour
{
	public int			m_pl_idx;
	public int			m_ship_idx;

	public void Load()
	{
		m_pl_idx			= -1;
		m_ship_idx			= -1;
	}

	// 受け持つ船を決める
	public void Init(int pl_idx, int ship_idx)
	{
		m_pl_idx			= pl_idx;
		m_ship_idx			= ship_idx;
	}
}
