using UnityEngine;

/// <summary>
/// 経路探索エージェントを船のパスファインダーにつなぐ.
/// </summary>
public class Interaction_PathFinder : MonoBehaviour
{
	// つないでいる船のパスファインダー
	private PathFinder m_path_finder;

	/// <summary>
	/// ロード. つなぎを外す.
	/// </summary>
	public void Load()
	{
		m_path_finder = null;
	}

	/// <summary>
	/// 船のパスファインダーにつなぐ.
	/// </summary>
	public void Init(int pl_idx, int ship_idx)
	{
		m_path_finder = BtlMain.GetBtlMain().m_path_find_manager.GetPathFinder(pl_idx, ship_idx);
	}
}
