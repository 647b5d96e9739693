/*
 * Hands out spawn points for sim characters, taken from fixed points and from patrol courses
 * unlocked by the user's landmarks. Initialize rebuilds the valid lists from the defaults plus
 * every NodeSet whose landmark the user has, shuffles both lists and resets their enumerators.
 * Each SpawnCharaRandomPoint call then takes the next entry, alternating between fixed points and
 * courses, and uses the other kind once one runs out. Initialize must run after Awake and before
 * any spawn call.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;


/// <summary>
/// キャラクターのランダムポップ場所を管理する.
/// </summary>
public class SimUnitSpawnPointManager : MonoBehaviour {

	[Serializable]
	public class Cource
	{
		public Transform[] nodes;
		/// <summary>
		/// Index of the node last handed out; GetNextDest steps on from it.
		/// </summary>
		int crnt_index;

		public Transform GetRandDest()
		{
			if( nodes.Length == 0 ) {
				return null;
			}
			// With 3 nodes this picks 0, 1 or 2 and records it, so the patrol continues from that
			// node.
			int dest_index = UnityEngine.Random.Range(0, nodes.Length);
			crnt_index = dest_index;
			return nodes[dest_index];
		}
		public Transform GetNextDest()
		{
			crnt_index++;
			// With 3 nodes, index 2 advances to 3 and wraps back to 0.
			if( nodes.Length <= crnt_index ) {
				crnt_index = 0;
			}
			return nodes[crnt_index];
		}
	}

	[Serializable]
	public class NodeSet // こっちを直列で繋げてlandmark_idをキーにした
	{
		public int landmarkId;
		public Transform[] stableNodes;
		public Cource[] cources;
	}
	[SerializeField] Transform[] defaultStableNodes;
	[SerializeField] Cource[] defaultCources;
	[SerializeField] NodeSet[] releaseByLandmark;

	List<Transform> m_valid_stable_nodes;
	List<Cource>  m_valid_cources;
	
	IEnumerator<Transform> m_itr_stable_nodes;
	IEnumerator<Cource> m_itr_cources;

	bool m_select_from_stable_node;

	//-------------------------------------
	void Awake()
	{
		m_valid_stable_nodes = new List<Transform>();
		m_valid_cources = new List<Cource>();
	}

	public void Initialize()
	{
		//まだ有効なノードとして初期化
		m_valid_stable_nodes.Clear();
		m_valid_cources.Clear();

		m_valid_stable_nodes.AddRange( defaultStableNodes );
		m_valid_cources.AddRange( defaultCources );

		//有効なノードを開放状態から算出
		foreach( var landmark in UserDataManager.Landmarks )
		{
			foreach( var node in releaseByLandmark ) {
				if( node.landmarkId != landmark.Value.landmark_id ) {
					continue;
				}

				m_valid_stable_nodes.AddRange( node.stableNodes );
				foreach( var cource in node.cources ) {
					// ノードが２つだけの直線ラインは非推奨。端点の存在確率が高くなってしまう
					if( 1 < cource.nodes.Length ) {
						m_valid_cources.Add( cource );
					}
				}
			}
		}

		// 都度シャッフル
		// シャッフルのたびに毎回seed値を設定しないと、同じパターンになるっぽ
		UnityEngine.Random.seed = DateTime.Now.Second;
		// The comparer returns a random value, so the resulting order differs from one Initialize
		// call to the next.
		m_valid_cources.Sort((a, b) => UnityEngine.Random.Range(-100, 100));
		m_valid_stable_nodes.Sort((a, b) => UnityEngine.Random.Range(-100, 100));
		m_itr_stable_nodes = m_valid_stable_nodes.GetEnumerator();
		m_itr_cources = m_valid_cources.GetEnumerator();
		// 最初は stableの点のものから初期配置してく
		m_select_from_stable_node = true;
	}
	
	public int GetValidNodeCount()
	{
		// 都度シャッフルしてるから使いまわしできない。キャラの個数も配置点も毎回違う
		return m_valid_cources.Count + m_valid_stable_nodes.Count;
	}
	
	public Transform SpawnCharaRandomPoint(SimCharaManager.Party chara)
	{
		bool is_corce = true;
		Transform dest_node = null;
		if( m_select_from_stable_node ) {
			if( m_itr_stable_nodes.MoveNext() ) {
				dest_node = m_itr_stable_nodes.Current;
				is_corce = false;
			} else if( m_itr_cources.MoveNext() ) {
				dest_node = m_itr_cources.Current.GetRandDest();
				is_corce = true;
			} // ちょうどだったらどうすんねん問題発生しちゃいそうだからバラ置きやめた
		} else {
			if( m_itr_cources.MoveNext() ) {
				dest_node = m_itr_cources.Current.GetRandDest();
				is_corce = true;
			} else if( m_itr_stable_nodes.MoveNext() ) {
				dest_node = m_itr_stable_nodes.Current;
				is_corce = false;
			} // ちょうどだったらどうすんねん問題発生しちゃいそうだからバラ置きやめた
		}
		// バラで置くのとコース巡回を交互に置いていく
		m_select_from_stable_node = !m_select_from_stable_node;

		// Both enumerators are exhausted, so no point is left.
		if( dest_node == null ) {
			Debug.LogError( "キャラ生成最大数よりキャラ配置ノード数が少なくて置く場所が足りない" );
			return null;
		}

		if( is_corce ) {
			// 巡回コース情報を登録
			chara.SetCource( m_itr_cources.Current );
		}
		return dest_node;
	}
}
