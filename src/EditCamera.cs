/*
 * Moves an editor camera by mouse: each Exec takes the cursor motion since the previous call,
 * turning the camera while the right button is held or sliding it in its view plane while the
 * middle button is held. Init stores the pose that a reset restores, so it must run first.
 */
using UnityEngine;

/// <summary>
/// 編集ツール(船グリッド編集・モデルビューア)のカメラ. 右ドラッグで向きを変え, 中ドラッグで動かす.
/// </summary>
public class EditCamera : MonoBehaviour
{
	public float m_rotate_speed = 0.2f;		// 1ピクセルあたりの角度
	public float m_move_speed = 0.05f;		// 1ピクセルあたりの移動量

	Vector3		m_init_position;
	Quaternion	m_init_rotation;
	Vector3		m_prev_mouse;

	/// <summary>
	/// 初期化. 今の位置を初期位置にする.
	/// </summary>
	public void Init()
	{
		m_init_position = transform.position;
		m_init_rotation = transform.rotation;
		m_prev_mouse = Input.mousePosition;
	}

	/// <summary>
	/// 更新. is_reset なら初期位置に戻す.
	/// </summary>
	public void Exec(bool is_reset)
	{
		Vector3 mouse = Input.mousePosition;
		Vector3 delta = mouse - m_prev_mouse;
		// Kept current even on reset or with no button held, so the next delta counts only from
		// this call.
		m_prev_mouse = mouse;

		if (is_reset)
		{
			transform.position = m_init_position;
			transform.rotation = m_init_rotation;
			return;
		}

		if (Input.GetMouseButton(1))
		{
			// E.g. a 10 pixel move to the right at 0.2 turns the camera 2 degrees about its local
			// y axis.
			transform.Rotate(-delta.y * m_rotate_speed, delta.x * m_rotate_speed, 0.0f);
		}
		else if (Input.GetMouseButton(2))
		{
			transform.Translate(-delta.x * m_move_speed, -delta.y * m_move_speed, 0.0f);
		}
	}
}
