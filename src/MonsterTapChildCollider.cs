/*
 * Wraps a single sphere collider used for tap and hit checks, and records the owning ship's player
 * and ship indices.
 */
using UnityEngine;

public class MonsterTapChildCollider : TapCollider
{
	private SphereCollider m_collider;
	public override Collider BaseCollider
	{
		get{ return m_collider; }
	}

	public override void SetColliderEnabled( bool is_enabled )
	{
		m_collider.enabled = is_enabled;
	}

	public override void SetOwner( Ship owner )
	{
		Owner = owner;
		PlIndex = Owner.m_pl_idx;
		ShipIndex = Owner.m_index;
	}

	/// <summary>
	/// Each call adds another SphereCollider to the object, with a default radius of 0.
	/// </summary>
	public override void CreateCollider( Vector3 center, float radius = 0f )
	{
		m_collider = gameObject.AddComponent<SphereCollider>();
		m_collider.center = center;
		m_collider.radius = radius;
	}
}
