/*
 * Abstract tap collider component bound to an owning Ship. Subclasses create and toggle the
 * collider and fill in the owner, indices and bounds, whose setters are protected.
 */
using UnityEngine;

public abstract class TapCollider : MonoBehaviour
{
	public int PlIndex { get; protected set; }
	public int ShipIndex { get; protected set; }
	public Ship Owner { get; protected set; }
	public Bounds Bounds { get; protected set; }
	public abstract Collider BaseCollider { get; }

	public abstract void SetColliderEnabled(bool is_enabled);
	public abstract void SetOwner(Ship owner);
	public abstract void CreateCollider(Vector3 center, float radius = 0);
}
