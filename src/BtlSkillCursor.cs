/*
 * Places a skill cursor sprite above one hero each frame. Set attaches the hero and calls
 * CalcBillboard; Exec then reads the hero's position on every call, so Set must come before any
 * Exec, while Init and Reset detach the hero. SetScale and SetUse change the cursor's size and
 * whether it can be touched.
 */
using UnityEngine;

/*-----------------------------------------------
   属性  : スキル用カーソル
-----------------------------------------------*/
	public class BtlSkillCursor : BtlSpriteBase {
// ローカル変数
private	Vector3				m_pos;
private	float				m_counter;

public Vector3				m_base_scale;
public UISprite 			m_sprite;
public CharaHero			m_owner;
public BoxCollider			m_collider;
public float				m_offset_y;
public float				m_offset_x;

//#############################################################################
//	カーソル情報初期化
//#############################################################################
public	override	void	Init		() {
	base.Init();
	m_owner = null;
}

//#############################################################################
//	カーソル情報実行
//#############################################################################
public	override	void	Exec		() {
	m_counter += BtlFunc.GetFrameTime(false);
	m_pos = m_owner.transform.position;
	// Height is the hero's y plus m_offset_y plus the unit type's hp_pos_y. A hero at y 10, with
	// an offset of 2 and an hp_pos_y of 5, puts the cursor at y 17.
	m_pos.y += m_offset_y + m_owner.m_cl_unit_type_data.hp_pos_y;
	m_pos.x += m_offset_x;
	transform.position = m_pos;
}

//#############################################################################

public	void	Set			(CharaHero chara) {
	m_owner = chara;
	CalcBillboard();
}

//#############################################################################

public	void	Reset		() {
	m_owner = null;
}

//#############################################################################

public	void	SetScale		(float rate) {
	// Scale is relative to m_base_scale, which the manager stores at load, so a rate of 1 restores
	// the prefab size.
	transform.localScale = m_base_scale * rate;
}

//#############################################################################

public	void	SetUse		(bool flag) {
	m_collider.enabled = flag;
}

//#############################################################################
}
