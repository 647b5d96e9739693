/*
 * Builds one tap collider per ship object of the owner, each on a new child object of that ship
 * object with a sphere sized by the object's radius, and forwards enabling to all of them.
 * SetOwner must run before CreateCollider, because CreateCollider reads the ship objects from
 * Owner.
 */
using UnityEngine;

public class MonsterTapParentCollider : TapCollider
{
	private MonsterTapChildCollider[] m_colliders;

	public override Collider BaseCollider
	{
		// Returns the first child's collider, so Monster.GetPartOffset measures from the first
		// ship object's sphere, and at least one ship object must exist.
		get { return m_colliders[0].BaseCollider; }
	}

	public override void SetColliderEnabled( bool is_enabled )
	{
		// Before CreateCollider runs, the array is null and enabling does nothing.
		if (m_colliders != null) {
			foreach (var col in m_colliders) {
				col.SetColliderEnabled( is_enabled );
			}
		}
	}
		
	public override void SetOwner( Ship owner )
	{
		Owner = owner;
		PlIndex = Owner.m_pl_idx;
		ShipIndex = Owner.m_index;

	}

	public override void CreateCollider( Vector3 center, float radius = 0f )
	{
		// center and radius are ignored here; positions come from each ship object's transform.
		m_colliders = new MonsterTapChildCollider[ Owner.GetShipObjectCount() ];

		for( int i = 0; i < m_colliders.Length; i++ )
		{
			var object_ = Owner.GetShipObject()[i];
			var col_obj = new GameObject( "tap_col" );
			col_obj.transform.parent = object_.transform;
			col_obj.transform.localPosition = Vector3.zero;
			col_obj.transform.localRotation = Quaternion.identity;
			// Every child collider object is put on the BTL_SHIP layer.
			col_obj.layer = LayersDefine.BTL_SHIP;

			var child_collider = col_obj.AddComponent<MonsterTapChildCollider>();
			child_collider.SetOwner( Owner );
			child_collider.CreateCollider( Vector3.zero, object_.m_cl_ship_obj_data.radius );
			m_colliders[i] = child_collider;
		}
	}
}
