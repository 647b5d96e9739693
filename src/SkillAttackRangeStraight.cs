/*
 * Shows and aims a straight skill-range arrow together with a companion object that is created
 * from a prefab on the first Show. Both objects share one stored Euler rotation. Show sets the
 * position, the X and Y rotation and a Z length. SetDrag later turns both objects around Y toward
 * a touch point and keeps the X tilt from the last Show.
 */
using UnityEngine;

public class SkillAttackRangeStraight : MonoBehaviour
{
	public const float CRAD_SCALE_Z = 100.0f;
	public const float MIN_SCALE_Z = 20.0f;

	public GameObject m_arrow_obj;
	public GameObject m_turn_prefab;
	private GameObject m_turn_obj;
	private Vector3 m_rot;

	/*
	 * @param pos 座標
	 * @param rot_x 回転角度 X軸
	 * @param rot_y 回転角度 Y軸
	 * @param scale_z スケールZ
	 */
	public void Show(Vector3 pos, float rot_x, float rot_y, float scale_z, bool turn)
	{
		//スケールを調整する
		scale_z = BtlFunc.Maxf(scale_z, MIN_SCALE_Z);
		
		//回転設定
		m_rot.x = rot_x;
		// m_rot keeps these angles so that SetDrag can change only Y later and reuse X. m_rot.z is
		// never written here, so it stays zero.
		m_rot.y = rot_y;

		//必要なオブジェクトを表示する
		m_arrow_obj.SetActive(true);

		//必要な情報を更新する
		m_arrow_obj.transform.position = pos;
		m_arrow_obj.transform.localRotation = Quaternion.Euler(m_rot);
		m_arrow_obj.transform.localScale = new Vector3(30.0f, 30.0f, scale_z);
		// Width and height stay at 30, and the material on this component's Renderer gets the
		// length relative to that width. A scale_z of 60 sends 2.0, and an input below 20 is first
		// raised to 20, which sends about 0.67.
		GetComponent<Renderer>().material.SetFloat("_LineScaleZ", scale_z / 30.0f);

		if (m_turn_obj == null){
			// It is created only once and reused afterwards. It is parented to the arrow's parent,
			// so the localPosition set below is relative to that parent, while the arrow's
			// position is set in world space.
			m_turn_obj = SceneManager.Instantiate(m_turn_prefab) as GameObject;
			m_turn_obj.transform.parent = m_arrow_obj.transform.parent.transform;
		}

		if (m_turn_obj != null){
			m_turn_obj.SetActive(turn);
			m_turn_obj.transform.localPosition = pos;
			m_turn_obj.transform.localRotation = Quaternion.Euler(m_rot);
			// AddSkillAnimation ignores an animation it already holds, so calling Show again does
			// not register this one twice.
			BtlMain.GetBtlMain().m_skill_manager.AddSkillAnimation(m_turn_obj.GetComponent<Animation>());
		}


	}

	//隠す
	public void Hide(){
		m_arrow_obj.SetActive(false);
	}

	public void SetDrag(Vector3 touch_pos)
	{
		float dir = BtlFunc.CalcTargetDeg(m_arrow_obj.transform.position, touch_pos);
		m_rot.y = dir;
		m_arrow_obj.transform.localRotation = Quaternion.Euler(m_rot);
		m_turn_obj.transform.localRotation = Quaternion.Euler(m_rot);
	}
}
