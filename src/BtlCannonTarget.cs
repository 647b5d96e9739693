/*
 * Shows one animated target circle on the UI layer over a point in the 3D battle scene.
 * ShowCannonTarget stores either a fixed world point or an offset from a player's ship, then
 * starts the animation. Each Exec call re-projects the point while the animation plays and hides
 * the object once it has ended. Init clears the stored ship link, and the manager calls it before
 * every reuse.
 */
using UnityEngine;

public class BtlCannonTarget : MonoBehaviour {


	// ターゲットサークルを出す砲弾のプレイヤー番号と船番号
	private int m_pl_idx;
	private int m_ship_idx;

	private Vector3 m_tgt_pos;

	private float m_tmp_rot_y;

	private Camera m_ui_camera;
	
	private bool m_on_ship;

	void Awake () {
		this.m_ui_camera = UICamera.mainCamera;
	}


	public bool IsActive {
		get { return gameObject.activeSelf; }
	}


	/// <summary>
	/// 初期化
	/// </summary>
	public void Init()
	{
		this.m_pl_idx = -1;
		this.m_ship_idx = -1;
		this.m_tmp_rot_y = 0.0f;
		this.m_tgt_pos = Vector3.zero;
		this.m_on_ship = false;
	}


	/// <summary>
	/// エフェクトを実行
	/// </summary>
	public void Exec()
	{
		// アニメーションで再生しているエフェクトが残っていたら
		if ( this.GetComponent<Animation>().isPlaying ) {
			this.UpdatePostion();
		} else {
			// When the animation has ended, Stop hides the circle. Exec runs for every pooled
			// circle each frame, so an already hidden circle just passes through here again.
			this.Stop();
		}
	}


	/// <summary>
	/// ターゲットサークルを表示
	/// </summary>
	public void ShowCannonTarget( Vector3 tgt_pos, int pl_idx, int ship_idx )
	{
		this.m_pl_idx = pl_idx;
		this.m_ship_idx = ship_idx;

		// プレイヤーの船のローカル位置を元に　ターゲットサークルを表示
		if ( 0 <= this.m_pl_idx ) {
			// プレイヤーの船としての落下地点を探す
			this.m_on_ship = true;
			Ship ship = BtlMain.GetBtlMain().GetBtlPlayer(this.m_pl_idx).m_ship[this.m_ship_idx];
			this.m_tmp_rot_y = ship.GetShipRotY();
			// Only x and z of this difference are used later. Its y is replaced with the target's
			// own height, so the circle's height never follows the ship.
			this.m_tgt_pos = ship.GetShipPosition() - tgt_pos;
			this.m_tgt_pos.y = tgt_pos.y;
		}
		// そのまま表示
		else {
			this.m_tgt_pos = tgt_pos;
		}

		this.UpdatePostion();

		// 表示
		this.SetActice( true );
		this.GetComponent<Animation>().Play();
	}


	/// <summary>
	/// ターゲットサークルを非表示
	/// </summary>
	public void Stop()
	{
		this.SetActice(false);
		this.GetComponent<Animation>().Stop();
	}


	public void SetActice( bool is_active )
	{
		this.gameObject.SetActive(is_active);
	}


	/// <summary>
	/// 毎フレームの座標更新
	/// </summary>
	private void UpdatePostion()
	{
		Vector3 position;

		// プレイヤーの船を元にターゲットサークルを表示
		if ( this.m_on_ship ) {
			// プレイヤーの船としての落下地点を探す
			BtlPlayer player = BtlMain.GetBtlMain().m_player[this.m_pl_idx];
			Ship ship = player.m_ship[this.m_ship_idx];

			// プレイヤーの船が動いているかもしれないので、現在のプレイヤーの船の
			// 角度に合わせてエフェクトを出したい場所に出現させる
			float now_yangle = ship.GetShipRotY();

			position = ship.GetShipPosition();

			// ローカルの船の向きに合わせてtgt_pos をアフィン変換
			float rad = BtlFunc.DEGtoRAD( this.m_tmp_rot_y - now_yangle );
			// The angle is the yaw recorded at show time minus the current yaw. It is zero on the
			// first update and changes only as the ship turns.
			float x = 0.0f;
			float z = 0.0f;
			BtlFunc.AffineTransformation( ref x, ref z, this.m_tgt_pos.x, this.m_tgt_pos.z, rad );
			position.x -= x;
			position.z -= z;
			position.y = this.m_tgt_pos.y;

		}
		// そのまま表示
		else {
			position = this.m_tgt_pos;
		}

		// 位置を３Ｄ空間から２Ｄ空間に変換
		Camera btlCam = BtlMain.GetBtlMain().m_btl_camera.m_camera;
		// The point goes from world to screen through the battle camera, then from screen back to
		// world through the UI camera, so the circle lands over the 3D point on the UI layer.
		Vector3 btlCamVec = btlCam.WorldToScreenPoint( position );
		btlCamVec = m_ui_camera.ScreenToWorldPoint( btlCamVec );

		// 景色を実行するカメラから見て、奥行きが足りないと表示上一部が切れてしまうので
		// Zを常に0にする
		btlCamVec.z = 0.0f;

		this.transform.position = btlCamVec;



		Vector3 eulerAngles = Vector3.zero;
		// Only the battle camera's x rotation is copied, so the circle tilts with the camera's
		// pitch while its y and z rotation stay at zero.
		eulerAngles.x = btlCam.transform.rotation.eulerAngles.x;
		this.transform.eulerAngles = eulerAngles;
	}
}
