/*
 * Pools three skill range markers at pool indices 0, 1 and 2: a circle, a straight box and a
 * gradient straight box. Each Show helper takes one object from the pool the first time, caches
 * its component in a static field, and reuses it until the matching Hide releases that index and
 * clears the cache. HideSkillAttackRangeCircleAll releases everything and clears all three caches.
 * Every static helper does nothing when no pool instance exists, and each Show registers the
 * marker's animation with the skill manager.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillAttackRangePool : ObjectPoolBase<SkillAttackRangePool> {

	[SerializeField] GameObject	m_skill_circle_prefab;
	/// <summary>
	/// Maximum pooled count for the circle marker; the straight fields below pair the same way.
	/// </summary>
	[SerializeField] int		m_skill_circle_max;
	[SerializeField] GameObject	m_skill_straight_prefab;
	[SerializeField] int		m_skill_straight_max;
	[SerializeField] GameObject	m_skill_straight_grad_prefab;
	[SerializeField] int		m_skill_straight_grad_max;

	/// <summary>
	/// Static caches of the marker currently taken from the pool; null means the next Show fetches
	/// a new one.
	/// </summary>
	static SkillAttackRangeCircle		s_skill_circle = null;
	static SkillAttackRangeStraight		s_skill_straight = null;
	static SkillAttackRangeStraight		s_skill_straight_grad = null;

	/*
	 * 生成・破棄設定.
	 */
	public override void LoadPoolObject()
	{
		List<PoolData> pool_list = new List<PoolData>();

		PoolData skill_pool_data_1 = new PoolData();
		skill_pool_data_1.prefab = m_skill_circle_prefab;
		skill_pool_data_1.max_count = m_skill_circle_max;
		skill_pool_data_1.prepare_count = 0;

		PoolData skill_pool_data_2 = new PoolData();
		skill_pool_data_2.prefab = m_skill_straight_prefab;
		skill_pool_data_2.max_count = m_skill_straight_max;
		skill_pool_data_2.prepare_count = 0;

		PoolData skill_pool_data_3 = new PoolData();
		skill_pool_data_3.prefab = m_skill_straight_grad_prefab;
		skill_pool_data_3.max_count = m_skill_straight_grad_max;
		skill_pool_data_3.prepare_count = 0;

		// The order of these Add calls fixes the indices 0, 1 and 2 that the static helpers pass
		// to GetPooledObject and Relase.
		pool_list.Add(skill_pool_data_1);
		pool_list.Add(skill_pool_data_2);
		pool_list.Add(skill_pool_data_3);

		m_pool_data = pool_list.ToArray();
		
		base.LoadPoolObject();
	}

	/*
	 * ロード.
	 */
	static public void Load()
	{
		if( ObjectPoolBase<SkillAttackRangePool>.Instance ){
			ObjectPoolBase<SkillAttackRangePool>.Instance.LoadPoolObject();
		}
	}

	/*
	 * スキル攻撃範囲の円を表示.
	 */
	static public void ShowSkillAttackRangeCircle( Vector3 pos, float rot_y, float outer_range, float inner_range, bool turn )
	{
		if ( ObjectPoolBase<SkillAttackRangePool>.Instance != null ) 
		{
			if ( s_skill_circle == null) {
				GameObject circle = ObjectPoolBase<SkillAttackRangePool>.Instance.GetPooledObject(0);
				// If the pool yields nothing, the cache stays null, nothing is shown, and the next
				// call tries again.
				if ( circle ) {
					s_skill_circle = circle.GetComponentInChildren<SkillAttackRangeCircle>();
				}
			}
			
			if ( s_skill_circle != null ) {
				s_skill_circle.Show( pos, rot_y, outer_range, turn );

				var animations = s_skill_circle.gameObject.GetComponentInChildren<Animation>();
				BtlMain.GetBtlMain().m_skill_manager.AddSkillAnimation(animations);
			}
		}
	}

	/*
	 * スキル攻撃範囲の円を非表示.
	 */
	static public void HideSkillAttackRangeCircle()
	{
		if ( ObjectPoolBase<SkillAttackRangePool>.Instance != null ) 
		{
			// Releasing and clearing the cache together keeps the next Show from reusing a
			// released object.
			ObjectPoolBase<SkillAttackRangePool>.Instance.Relase(0);
			s_skill_circle = null;
		}
	}
	
	/*
	 * スキル攻撃範囲の円を非表示.
	 */
	static public void HideSkillAttackRangeCircleAll()
	{
		if ( ObjectPoolBase<SkillAttackRangePool>.Instance != null )
		{
			// All three caches are cleared together with the release of every index.
			ObjectPoolBase<SkillAttackRangePool>.Instance.RelaseAll();
			s_skill_circle = null;
			s_skill_straight = null;
			s_skill_straight_grad = null;
		}
	}

	/*
	 * スキル攻撃範囲の矩形表示.
	 */
	static public void ShowSkillAttackRangeStraight( Vector3 pos, float rot_x, float rot_y, float scale_z, bool turn )
	{
		if ( ObjectPoolBase<SkillAttackRangePool>.Instance != null )
		{
			if ( s_skill_straight == null) {
				// The local is named circle, but this takes the straight marker at index 1.
				GameObject circle = ObjectPoolBase<SkillAttackRangePool>.Instance.GetPooledObject(1);
				if ( circle ) {
					s_skill_straight = circle.GetComponentInChildren<SkillAttackRangeStraight>();
				}
			}
			
			if ( s_skill_straight != null ) {
				s_skill_straight.Show( pos, rot_x, rot_y, scale_z, turn );

				var animations = s_skill_straight.gameObject.GetComponentInChildren<Animation>();
				BtlMain.GetBtlMain().m_skill_manager.AddSkillAnimation(animations);
			}
		}
	}
	
	/*
	 * スキル攻撃範囲の矩形非表示.
	 */
	static public void HideSkillAttackRangeStraight()
	{
		if ( ObjectPoolBase<SkillAttackRangePool>.Instance != null ) 
		{
			ObjectPoolBase<SkillAttackRangePool>.Instance.Relase(1);
			s_skill_straight = null;
		}
	}

	/*
	 * スキル攻撃範囲の矩形表示（グラデーションタイプ）.
	 */
	static public void ShowSkillAttackRangeStraightGrad( Vector3 pos, float rot_x, float rot_y, float scale_z, bool turn )
	{
		if ( ObjectPoolBase<SkillAttackRangePool>.Instance != null )
		{
			if ( s_skill_straight_grad == null) {
				GameObject circle = ObjectPoolBase<SkillAttackRangePool>.Instance.GetPooledObject(2);
				if ( circle ) {
					// The gradient marker uses the same SkillAttackRangeStraight component as the
					// plain one and differs only by its pool entry.
					s_skill_straight_grad = circle.GetComponentInChildren<SkillAttackRangeStraight>();
				}
			}

			if ( s_skill_straight_grad != null ) {
				s_skill_straight_grad.Show( pos, rot_x, rot_y, scale_z, turn );

				var animations = s_skill_straight_grad.gameObject.GetComponentInChildren<Animation>();
				BtlMain.GetBtlMain().m_skill_manager.AddSkillAnimation(animations);
			}
		}
	}
	
	/*
	 * スキル攻撃範囲の矩形非表示（グラデーションタイプ）.
	 */
	static public void HideSkillAttackRangeStraightGrad()
	{
		if ( ObjectPoolBase<SkillAttackRangePool>.Instance != null ) 
		{
			ObjectPoolBase<SkillAttackRangePool>.Instance.Relase(2);
			s_skill_straight_grad = null;
		}
	}
}
