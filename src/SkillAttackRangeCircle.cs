/*
 * Shows a circular skill range marker with an optional turn indicator. The marker is moved and
 * scaled to the range, and the turn object is created on first use and then reused.
 */
using UnityEngine;

public class SkillAttackRangeCircle : MonoBehaviour {

	public GameObject m_obj;
	public GameObject m_obj_root;
	public GameObject m_turn_prefab;
	public SkillAttackRangeTurn m_turn_obj;
	private Vector3 m_rot;

	/*
	 * 表示.
	 */
	public void Show( Vector3 pos, float rot_y, float outer_range, bool turn )
	{
		if ( m_obj != null ) {
			Hide();

			m_rot.y = rot_y;
			m_obj.transform.position = pos;
			// The scale is the diameter, so an outer_range of 5 scales the root to 10, and the
			// same value goes to the line-scale material property.
			m_obj_root.transform.localScale = ( Vector3.one * ( outer_range * 2.0f ) );
			
			//エフェクトの線をスケールに合わせるようにする.
			GetComponent<Renderer>().material.SetFloat("_LineScale", m_obj_root.transform.localScale.x);
			m_obj.SetActive( true );

			//スキル攻撃範囲のターンを表示する
			if( m_turn_obj == null ){
				GameObject work = SceneManager.Instantiate(m_turn_prefab) as GameObject;
				m_turn_obj = work.GetComponent<SkillAttackRangeTurn>();
				// The turn object must be a child of m_obj so that its zero local position and
				// rot_y rotation follow the marker.
				work.transform.parent = m_obj.transform;	// 親子関係であることが絶対条件
			}
			
			if( m_turn_obj != null ){
				m_turn_obj.gameObject.SetActive( turn );
				m_turn_obj.gameObject.transform.localPosition = Vector3.zero;
				m_turn_obj.gameObject.transform.localRotation = Quaternion.Euler(m_rot);
				m_turn_obj.SetAngle( outer_range );

				BtlMain.GetBtlMain().m_skill_manager.AddSkillAnimation( m_turn_obj.gameObject.GetComponent<Animation>() );
			}
		}
	}

	/*
	 * 非表示.
	 */
	public void Hide()
	{
		if ( m_obj != null ) {
			m_obj.SetActive( false );
		}
	}
}
