/*
 * Lays out a turn marker: the root sits 20 back on local Z, and left and right sit at -rot and
 * +rot on X, so a rot of 15 puts them 30 apart.
 */
using UnityEngine;

public class SkillAttackRangeTurn : MonoBehaviour
{
	public GameObject m_root;
	public GameObject m_left;
	public GameObject m_right;

	public void SetAngle(float rot){
		Vector3 pos = Vector3.zero;
		pos.z = -20.0f;
		m_root.transform.localPosition = pos;

		float roll_scale = 1;
		pos = Vector3.zero;
		pos.x = -rot * roll_scale;
		m_left.transform.localPosition = pos;

		pos = Vector3.zero;
		pos.x = rot * roll_scale;
		m_right.transform.localPosition = pos;
	}
}
