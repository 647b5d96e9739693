/*
 * Pools range circles and keeps at most one shown per ship index in a static map. Show reuses the
 * ship's circle while it is still active, otherwise takes a new one from pool slot 0; Hide
 * deactivates it and drops the entry.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 船・兵器の攻撃範囲の円のプール (船ごとに1つ)
/// 円のプレハブは外側の範囲に拡大し、子(内側の円)を内側の範囲に合わせる
/// </summary>
public class AttackRangePool : ObjectPoolBase<AttackRangePool> {

	[SerializeField] GameObject	m_circle_prefab;
	[SerializeField] int		m_circle_max;

	// 表示中の円(船のインデックスごと)
	static Dictionary<int, GameObject> s_circle = new Dictionary<int, GameObject>();

	/*
	 * 生成・破棄設定.
	 */
	public override void LoadPoolObject()
	{
		PoolData pool_data = new PoolData();
		pool_data.prefab = m_circle_prefab;
		pool_data.max_count = m_circle_max;
		pool_data.prepare_count = 0;
		m_pool_data = new PoolData[] { pool_data };

		// The map is cleared on every reload so no entry points at a circle from an earlier pool.
		s_circle.Clear();
		base.LoadPoolObject();
	}

	/*
	 * ロード.
	 */
	static public void Load()
	{
		if( ObjectPoolBase<AttackRangePool>.Instance ){
			ObjectPoolBase<AttackRangePool>.Instance.LoadPoolObject();
		}
	}

	/*
	 * 攻撃範囲の円を表示.
	 */
	static public void ShowAttackRangeCircle( int ship_idx, Vector3 pos, float outer_range, float inner_range )
	{
		if ( ObjectPoolBase<AttackRangePool>.Instance == null ) { return; }

		GameObject circle;
		// A circle that was deactivated elsewhere counts as gone and is replaced.
		if ( !s_circle.TryGetValue( ship_idx, out circle ) || !circle.activeSelf ) {
			circle = ObjectPoolBase<AttackRangePool>.Instance.GetPooledObject(0);
			// A null from the pool leaves this ship without a circle.
			if ( circle == null ) { return; }
			s_circle[ship_idx] = circle;
		}

		circle.transform.position = pos;
		// The prefab is scaled by diameter: outer_range 3 gives a scale of 6.
		circle.transform.localScale = Vector3.one * ( outer_range * 2.0f );
		if ( circle.transform.childCount > 0 && outer_range > 0f ) {
			// The child's scale is relative to its parent, so inner 1.5 with outer 3 gives 0.5, a
			// world size of 3, the inner diameter; outer_range 0 skips this and avoids a division
			// by zero.
			circle.transform.GetChild(0).localScale = Vector3.one * ( inner_range / outer_range );
		}
	}

	/*
	 * 攻撃範囲の円を非表示.
	 */
	static public void HideAttackRangeCircle( int ship_idx )
	{
		GameObject circle;
		if ( s_circle.TryGetValue( ship_idx, out circle ) ) {
			if ( circle != null ) { circle.SetActive( false ); }
			s_circle.Remove( ship_idx );
		}
	}

	static public void HideAttackRangeCircleAll()
	{
		if ( ObjectPoolBase<AttackRangePool>.Instance != null ) {
			ObjectPoolBase<AttackRangePool>.Instance.RelaseAll();
		}
		// The map is cleared even when there is no pool instance.
		s_circle.Clear();
	}
}
