/*
 * Gives a ship a capsule hit collider on a dedicated layer and turns contacts on that layer into
 * ship clashes. SetOwnerShip must run before CreateCollider or any collision, since both read the
 * owner's data. A contact with another ship's collider calls the owner's Clash when the sides
 * differ, and for a friendly ship only when the owner's data allows hits on stopped allies and
 * that ship is stopped.
 */
using UnityEngine;

//----------------------------------------------------------
/*!
	@brief 艦のヒット判定
*/
//----------------------------------------------------------

public class ShipHitCollider : MonoBehaviour
{
	// コライダーの滑り具合
	const string PHISIC_MATERIAL_PATH = "PhysicMaterial/ShipHitCollider";

	Ship m_owner;
	public Ship OwnerShip { get { return m_owner; } }

	// ベースのColider
	Collider m_collider;
	public Collider BaseCollider { get { return m_collider; } }

	//==========================================================
	/*!
	 * オーナー艦セット
	 */
	//==========================================================
	public void SetOwnerShip(Ship owner)
	{
		m_owner = owner;
	}

	//==========================================================
	/*!
	 * Collider情報セット
	 */
	//==========================================================
	public void SetCollider(Collider collider)
	{
		m_collider = collider;
	}

	//==========================================================
	/*!
	 * Collider情報生成
	 */
	//==========================================================
	public void CreateCollider(Vector3 collider_center)
	{
		//コライダーの起動
		CapsuleCollider collider = gameObject.AddComponent<CapsuleCollider>();

		var shipLevelData = m_owner.m_cl_level_data;
		var coll_size_x = shipLevelData.coll_size_x;
		var tmp = collider_center.y;	// サイズ差じゃなくてyの定位置.
		var coll_size_z = shipLevelData.coll_size_z;
		// The radius is half the larger of center.y and coll_size_z; e.g. center.y 3 and
		// coll_size_z 4 give a radius of 2.
		var coll_size_yz = tmp > coll_size_z ? tmp : coll_size_z;
		coll_size_yz *= 0.5f;	// 曲面参照.

		// Direction 0 lays the capsule along local X, with coll_size_x as its length.
		collider.direction	= 0;		// 横.
		collider.height		= coll_size_x;
		collider.radius		= coll_size_yz;

		// Offsets are added after the radius is taken, so hit_coll_offset_y moves the capsule
		// without changing its size.
		collider_center.x += shipLevelData.hit_coll_offset_x;
		collider_center.y += shipLevelData.hit_coll_offset_y;
		collider_center.z += shipLevelData.hit_coll_offset_z;

		collider.center		= collider_center;
		collider.material	= (PhysicMaterial)Resources.Load(PHISIC_MATERIAL_PATH);			// コライダーの滑りをとり設定
		// Bounciness comes from the ship's server data and is set on the material assigned on the
		// line above.
		collider.material.bounciness = m_owner.m_sv_ship_data.bounciness;	// 貫通度設定
		SetCollider(collider);

		// BTL_SHIP_HIT_COLLISION is the layer OnCollisionEnter checks to find another ship's hit collider.
		gameObject.layer = LayersDefine.BTL_SHIP_HIT_COLLISION;		// レイヤーを変更し、分かるようにしておく
	}

	//==========================================================
	/*!
	 * 敵艦かどうか判定する
	 */
	//==========================================================
	public bool IsEnemy(int pl_idx)
	{
		// Sides are compared by player index only; any other index counts as an enemy.
		return !(pl_idx == m_owner.m_pl_idx);
	}

	//==========================================================
	/*!
	 * 停止しているかどうか
	 */
	//==========================================================
	public bool IsStop(bool expect_find_ship)
	{	
		return m_owner.IsStop();	// 今は単純にストップかどうかだけでいい
	}

	//==========================================================
	/*!
	 * コライダーの有効化
	 */
	//==========================================================
	public void SetColliderEnabled(bool is_enabled)
	{
		// Does nothing until CreateCollider or SetCollider has stored a collider.
		if(m_collider) {
			m_collider.enabled = is_enabled;
		}
	}

	//==========================================================
	/*!
	 * 当たったときの処理
	 */
	//==========================================================
	void OnCollisionEnter(Collision col)
	{
		// 当たったobjectで以下の条件が成り立つ場合は戦艦衝突モードに入る
		//
		// 1. objectのレイヤーが艦のヒット判定レイヤー( 14 )ならば
		// 2. 自分の陣営と相手の陣営が違うならば
		//
		// 味方艦でも、停止している艦に当たった場合は衝突モードに入る
		if(col.gameObject.layer == LayersDefine.BTL_SHIP_HIT_COLLISION) {

				// Anything else on that layer without this component would give null here.
				ShipHitCollider colider = col.gameObject.GetComponent<ShipHitCollider>();

				// 敵味方は陣営で判断
				if(colider.IsEnemy(m_owner.m_pl_idx)) {
					// An enemy contact always clashes, whether or not the other ship is moving.
					Clash(colider.OwnerShip);
				}
				else {
					// A friendly ship clashes only when stop_hit_my_ship is 1 and IsStop reports
					// the other ship stopped.
					if(m_owner.m_cl_ship_data.stop_hit_my_ship == 1 &&
						colider.IsStop( m_owner.m_cl_ship_data.stop_hit_find_ship == 0 )) {
						Clash(colider.OwnerShip);
					}
				}
		}
	}

	//==========================================================
	/*!
	 * 衝突処理を呼ぶ
	 */
	//==========================================================
	void Clash(Ship opposit_ship)
	{
		// 衝突処理は艦の衝突処理に任せる
		m_owner.Clash(opposit_ship);
	}
}
