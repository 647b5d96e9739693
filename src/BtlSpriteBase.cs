/*
 * Base for battle sprites in 3D space whose virtual hooks a manager calls; Init and Stop hide the
 * object, and LateExec, run after the camera moves, turns it to face the screen.
 */
using UnityEngine;

/// <summary>
/// バトルの3D空間に置くスプライト(HPバー、ダメージ数字、マーク等)の基本
/// カメラの方を向く(ビルボード)
/// </summary>
public class BtlSpriteBase : MonoBehaviour
{
	// 初期化
	public virtual void Init()
	{
		SetActive(false);
	}

	// 表示開始
	public virtual void Start()
	{
	}

	// 毎フレーム
	public virtual void Exec()
	{
	}

	// カメラが動いた後
	public virtual void LateExec()
	{
		CalcBillboard();
	}

	// 表示終了
	public virtual void Stop()
	{
		SetActive(false);
	}

	public void SetActive(bool flag)
	{
		gameObject.SetActive(flag);
	}

	// バトルカメラと同じ向きにする
	public void CalcBillboard()
	{
		BtlMain btl_main = BtlMain.GetBtlMain();
		if (btl_main == null || btl_main.m_btl_camera == null) { return; }

		// Copying the camera's rotation, rather than aiming at the camera, keeps every sprite
		// parallel to the screen.
		transform.rotation = btl_main.m_btl_camera.m_camera.transform.rotation;
	}
}
