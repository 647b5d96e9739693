/*
 * Holds a list of collision spheres, each a local offset and a radius placed relative to the
 * owning monster, and draws them as magenta wire spheres in the editor.
 */
using UnityEngine;

public class MonsterCollision : MonoBehaviour {
	[System.Serializable]
	public class MonsterColliData
	{
		public float radius;
		public Vector3 pos;
	}

	public MonsterColliData[] m_data;
	public Monster m_owner;

	void OnDrawGizmos()
	{
		Gizmos.color = Color.magenta;
		if( m_data == null ) {
			return;
		}
		for( int i = 0; i < m_data.Length; i++ )
		{
			Gizmos.DrawWireSphere( GetOffsetPosition( i ), m_data[i].radius );
		}
	}

	/// <summary>
	/// The offset is rotated by the waist joint's world rotation and moved to the ship position;
	/// for example, pos (0,0,2) with a 90° turn about y and the ship at (10,0,0) gives (12,0,0).
	/// </summary>
	public Vector3 GetOffsetPosition( int idx )
	{
		Vector3 ship_pos = m_owner.GetShipPosition();
		Vector3 colli_pos = m_data[idx].pos;
		Transform kosi = m_owner.GetNodeTransform( BTL_NODE.KOSI );

		Matrix4x4 mat_colli = Matrix4x4.TRS( colli_pos, Quaternion.identity, Vector3.one );
		Matrix4x4 mat_kosi = Matrix4x4.TRS( ship_pos, kosi.rotation, Vector3.one );

		Matrix4x4 mat = mat_kosi * mat_colli;
		return (Vector3)(mat.GetColumn(3));
	}
}
