/*
 * Drives the orthographic battle camera each frame. The table row for the current BTL_CAMERA mode
 * becomes the target data, per-mode logic and auto-move adjust that target, and Exec_GAME eases
 * the current data toward it before rebuilding rotation, size and position. Mode changes go
 * through SetCamera and _SetCamera, which reload the row, reset the frame and motion counters and
 * fire one-shot eventChangeCamera handlers; a row's time and next_id chain modes on their own. The
 * skill calls save and restore the pre-skill framing in m_skill_work, and drag and pinch input
 * from the GameCamera overrides is written back into the data.
 */
using UnityEngine;
using System.Collections;
using System;

public class BtlCamera : GameCamera {

	/// <summary>
	/// Smallest battle-start zoom target, used by GetBtlStartZoomSize when the battle has one line
	/// in total.
	/// </summary>
	private const float MIN_ZOOM_SIZE = 17f;

	/// <summary>
	/// Extra orthographic size added for each line beyond the first when the battle-start zoom
	/// target is computed.
	/// </summary>
	private const float ZOOM_SIZE_PER_LINE = 5f;

	public const float SKILL_CAMERA_ANG_X = 15f;

	/// <summary>
	/// Animation rig that Load instantiates; the camera is parented under one of its children, so
	/// its clips move the camera.
	/// </summary>
	public GameObject			m_camera_anim_obj;

	/// <summary>
	/// Current mode; it selects the table row, the per-mode branches and the skill checks.
	/// </summary>
	public BTL_CAMERA			m_mode;
	/// <summary>
	/// Frames since the last _SetCamera; it is compared with GetChangeFrame to chain to next_id,
	/// and it is held while a skill is ready.
	/// </summary>
	private	int					m_frame;
	/// <summary>
	/// Offsets accumulated on top of the table values, such as from SetCameraTargetPos and
	/// SetAddAngleX; Exec_GAME adds them to the target before interpolating.
	/// </summary>
	private float				m_add_ang_x;
	private float				m_add_ang_y;
	private float				m_add_height;
	private float				m_add_width;
	private float				m_add_size;
	/// <summary>
	/// Interpolated values currently applied to the camera.
	/// </summary>
	public BtlCameraData		m_data;
	/// <summary>
	/// Target values copied from the table row, adjusted by auto-move, skill restore and pinch.
	/// </summary>
	public BtlCameraData		m_tgt_data;
	public BtlCameraMoveRange	m_move_range;
	private Vector3				m_tgt_pos;

	/// <summary>
	/// Index into m_tgt_data.cam_mot_id of the camera animation now playing.
	/// </summary>
	private int	m_cam_mot_idx;

	/// <summary>
	/// Per-frame velocities that Exec_GAME folds into the add offsets and then multiplies by 0.1,
	/// so a single push fades out within a few frames.
	/// </summary>
	private	Vector3 m_cam_spd;
	private	float	m_cam_zoom_spd;
	private	Vector3 m_cam_ang_spd;

	/// <summary>
	/// Ramp state for ExecChangeRateSmoothly; a target rate of 0 means no ramp is running.
	/// </summary>
	private float				m_smoothly_tgt_rate;
	private float				m_smoothly_increment_rate;

	public	float				CAM_SPD_RATE;
	public	float				CAM_ZOOM_SPD_RATE;
	public	float				CAM_ANG_SPD_RATE;

	public	float				DEF_CAM_POS_OFFSET_HEIGHT;
	public	float				DEF_CAM_POS_OFFSET_WIDTH;
	
	/// <summary>
	/// Framing captured before a skill so it can be restored when the skill ends.
	/// </summary>
	private class SkillWorkData {
		public float height;
		public float width;
		public float size;
	}

	/// <summary>
	/// Front-line distance and orthographic size captured on entering a battle-start mode; they
	/// anchor the zoom-in ratio in ExecByBtlCameraMode.
	/// </summary>
	private float				m_initial_size;
	private float				m_initial_dist;
	/// <summary>
	/// Mode that SetInverseData switches to once the user moves the camera by hand.
	/// </summary>
	private BTL_CAMERA			m_inverse_next_mode;
	/// <summary>
	/// Size the battle-start zoom shrinks toward; m_zoom_move_enable gates the battle-start
	/// auto-centring.
	/// </summary>
	private float				m_zoom_size;
	private bool				m_zoom_move_enable;
	/// <summary>
	/// One-shot handlers: _SetCamera invokes them on the next mode change and then clears the list.
	/// </summary>
	public event Action			eventChangeCamera;

	// スキル用ワーク
	private SkillManager		m_skill_manager;
	/// <summary>
	/// Owner and target of the current skill, read by the skill modes and by CancelSkill.
	/// </summary>
	private	Transform			m_skill_tgt_trans;
	private	Transform			m_skill_owner_trans;
	/// <summary>
	/// Extra frames added to a mode's change frame; SetCameraForSkill sets it after SetCamera,
	/// because _SetCamera resets it to 0.
	/// </summary>
	private int					m_skill_start_wait;
	private SkillWorkData		m_skill_work;
	private bool				m_skill_after_update_line;

	// オプション設定が無効なら、ほぼ影響しなくなるカメラ
	private bool				m_option_enable;

	// カメラのプロパティ設定ワーク

	private bool				m_camera_test;
	/// <summary>
	/// Follow-target cycling state for SetCameraTarget; while m_camera_test is set, GetOffsetPos
	/// follows m_tgt_object instead of the data offsets.
	/// </summary>
	private	int					m_camera_target_idx;
	private	BtlObject			m_tgt_object;
	private Vector3 			m_tgt_object_pos;

	public	bool DragMovable {
		set; get;
	}

	public event Action			eventClick;
	public event Action<bool>	eventPress;
	public event Action			eventDragStart;
	public event Action<Vector2>	eventDrag;
	public event Action<Vector2, Vector2, float> eventPinchMove;


	/// <summary>
	/// Instantiates the camera animation prefab, attaches it and the camera, finds the
	/// SkillManager, loads the move range and reads the RTS camera option; Exec depends on the
	/// skill manager found here.
	/// </summary>
	public void Load() {
		string cam_anim_name = BtlDef.OTHER_MDL_PATH + "camera_animation.prefab";

		GameObject res_objs = ResourceLoader.Load( cam_anim_name ) as GameObject;
		m_camera_anim_obj = SceneManager.Instantiate( res_objs ) as GameObject;

		// The rig is parented under the battle main object only when one exists.
		if( ( bool ) BtlMain.GetBtlMain() ) {
			m_camera_anim_obj.transform
							 .parent = BtlMain.GetBtlMain().gameObject.transform;
		}

		// カメラを親へ
		foreach( Transform c in m_camera_anim_obj.transform ) {
			// Because this runs for every child, the camera ends up under the last child of the
			// rig.
			this.gameObject.transform.parent = c;
		}

		m_skill_manager = this.gameObject.GetComponentInChildren<SkillManager>();


		if( m_move_range ) {
			// Fort battles use the Fort move-range type; all other battles use Normal.
			BtlCameraMoveRange.Type type = BtlMain.GetBtlMain().IsFortBattle() ? BtlCameraMoveRange.Type.Fort : BtlCameraMoveRange.Type.Normal;
			m_move_range.Load( type );
		}
		
		// オプション設定：RTSカメラがあるかどうか
		m_option_enable = GameFunction.IsEnabledFunction( GameFunction.Type.RTS_CAMERA, GameFunction.Value.ON );
	}

	/// <summary>
	/// Resets all state to the NONE mode's table row and copies that row into both data objects, so
	/// the first Exec starts with nothing to interpolate.
	/// </summary>
	public void Init() {
		m_mode = BTL_CAMERA.NONE;

		m_frame = 0;
		m_camera.orthographic = true;
		m_add_ang_x = 0f;
		m_add_ang_y = 0f;
		
		m_tgt_pos = Vector3.zero;
		m_tgt_data = new BtlCameraData();
		m_data = new BtlCameraData();

		// The NONE row also sets the initial size limits and distance.
		BtlCameraData tgt_data = DataTableManager.GetData<BtlCameraData>((int)m_mode);
		m_max_camera_size = tgt_data.max_size;
		m_min_camera_size = tgt_data.min_size;
		m_camera_distanse = tgt_data.dist;

		m_tgt_data.Copy( tgt_data );
		m_data.Copy( m_tgt_data );
		m_cam_spd = Vector3.zero;
		m_cam_zoom_spd = 0f;
		m_cam_ang_spd = Vector3.zero;

		m_add_height = 0f;
		m_add_width = 0f;
		m_add_size = 0f;
		m_cam_mot_idx = 0;
		m_add_height = 0f;
		m_add_width = 0f;
		// Clears the NONE row's width and height, so the camera starts with no offset.
		m_data.height = m_add_height;
		m_data.width = m_add_width;
		m_initial_size = 0f;
		m_initial_dist = 0f;
		
		DragMovable = true;
		m_zoom_size = 0f;
		m_zoom_move_enable = true;
		m_inverse_next_mode = BTL_CAMERA.BATTLE_NORMAL;
		m_skill_work = null;
		m_skill_after_update_line = false;
		m_skill_start_wait = 0;
		// Drops any one-shot handlers left over from earlier use.
		eventChangeCamera = null;
		
		m_tgt_object = null;
		m_camera_test = false;
		m_camera_target_idx = 0;
		m_tgt_object_pos = Vector3.zero;
	}

	void OnDestroy() {
		this.StopAllCoroutines();
	}

	public void Exec() {
			Exec_GAME(false);
	}

	/// <summary>
	/// Returns the point the camera looks at. In follow mode that point eases toward the followed
	/// object; otherwise it is the data's width, height and depth. Either way the result is rotated
	/// by the camera's rotation: column 3 of rotation × translation is the rotated offset.
	/// </summary>
	private Vector3 GetOffsetPos() {
		Vector3 offset_pos = Vector3.zero;
		if( m_camera_test && m_tgt_object != null && m_tgt_object.IsLive() ) {

			// Each component moves by the current rate per call; e.g. with rate 0.25, x = 0 and a
			// target at 8, x becomes 2.
			float rate = GetRate();
			m_tgt_object_pos.x = Mathf.Lerp( m_tgt_object_pos.x, m_tgt_object.transform.position.x, rate );
			m_tgt_object_pos.y = Mathf.Lerp( m_tgt_object_pos.y, m_tgt_object.transform.position.y, rate );
			m_tgt_object_pos.z = Mathf.Lerp( m_tgt_object_pos.z, m_tgt_object.transform.position.z, rate );
			offset_pos = m_tgt_object_pos;

		} else {
			offset_pos.x = m_data.width;
			offset_pos.y = m_data.height;
			offset_pos.z = m_data.depth;
		}

		Matrix4x4 offset_matrix = Matrix4x4.TRS( offset_pos, Quaternion.identity, Vector3.one);
		Matrix4x4 applyc_matrix = Matrix4x4.TRS( Vector3.zero, m_camera.transform.rotation, Vector3.one );
		Matrix4x4 matrix = applyc_matrix * offset_matrix;
		return matrix.GetColumn(3);
	}
	
	/// <summary>
	/// Per-frame update; force uses rate 1, so current values jump straight to the target.
	/// </summary>
	private void Exec_GAME( bool force ) {
		// While the camera is being moved by hand, the table-driven update is skipped and the
		// manual position is read back into the data instead.
		if( IsMoving() && CanMoveCamera() ) {
			SetInverseData();
			return;
		}
		
		bool skill_ready = IsSkillReady();
		// While a skill waits to play, interpolation runs at half speed and the frame counter is
		// frozen.
		float rate = skill_ready ? 0.5f : GetRate();
		if (force) {
			rate = 1.0f;
		}

		m_frame += skill_ready ? 0 : 1;

		// モード別の設定
		ExecByBtlCameraMode();

		int change_frame = GetChangeFrame();
		// A change frame of 0 means the mode never chains on its own.
		if( change_frame != 0 && m_frame >= change_frame ) {
			SetCamera( m_tgt_data.next_id );
		}

		// When the current clip stops, the next non-NONE motion id in the row plays; the index
		// stops advancing at a NONE entry or at CAM_MOT_COUNT_MAX - 1.
		if( ((m_cam_mot_idx < BtlDef.CAM_MOT_COUNT_MAX - 1) && (m_tgt_data.cam_mot_id[m_cam_mot_idx] != BTL_CAM_MOT_ID.NONE)) && !m_camera_anim_obj.GetComponent<Animation>().isPlaying) {
			m_cam_mot_idx++;
			if ( m_tgt_data.cam_mot_id[m_cam_mot_idx] != BTL_CAM_MOT_ID.NONE) {
				SetCameraAnimation( m_tgt_data.cam_mot_id[m_cam_mot_idx] );
			}								
		}
		
		// Wraps the yaw values by 360; e.g. 270 becomes -90, and below, with a non-negative added
		// yaw, -200 becomes 160.
		if (m_data.angle_y > 180f) {
			m_data.angle_y -= 360f;
		}
		if (m_add_ang_y > 180f) {
			m_add_ang_y -= 360f;
		}
		
		if( m_add_ang_y >= 0f) {
			if (m_data.angle_y < -180f) {
				m_data.angle_y = 360f + m_data.angle_y;
			}
		} else {
			if (m_data.angle_y > 180f) {
				m_data.angle_y = m_data.angle_y - 360f;
			}
		}

		float off_x = 20f;
		// Pan speed is scaled by the current size divided by 20, so a zoomed-out camera pans
		// faster; e.g. speed 1 at size 40 adds 2 units.
		m_add_height += (m_cam_spd.y * m_data.size) / off_x;
		m_add_width  += (m_cam_spd.x * m_data.size) / off_x;
		m_add_size += m_cam_zoom_spd;
			
		m_add_ang_x += m_cam_ang_spd.x;
		m_add_ang_y += m_cam_ang_spd.y;
			
		// Keeps target size plus added size within [min, max]; e.g. target 30, limits 20 to 50,
		// gives added size in [-10, 20].
		m_add_size = Mathf.Clamp(m_add_size, -m_tgt_data.size + m_min_camera_size, -m_tgt_data.size + m_max_camera_size);
		
		float add_height = m_add_height;
		float add_width = m_add_width;
		float add_size = m_add_size;
		float add_ang_x = m_add_ang_x;
		float add_ang_y = m_add_ang_y;
		
		// The row's off_type cancels the pan offsets, the zoom offset or both for this frame only;
		// the accumulated values are kept.
		switch (m_tgt_data.off_type) {
		default:
		case CAMERA_OFF_TYPE.NONE:
			break;
		case CAMERA_OFF_TYPE.XZ_OFF:
			add_height = 0f;
			add_width = 0f;
			break;
		case CAMERA_OFF_TYPE.SIZE_OFF:
			add_size = 0f;
			break;
		case CAMERA_OFF_TYPE.XZ_SIZE_OFF:
			add_height = 0f;
			add_width = 0f;
			add_size = 0f;
			break;
		}
		
		m_cam_spd *= 0.1f;
		m_cam_ang_spd *= 0.1f;
		m_cam_zoom_spd *= 0.1f;
		
		// Each value moves by the rate fraction of its remaining gap; e.g. rate 0.2 takes size 20
		// toward 30 to 22.
		m_data.dist = Mathf.Lerp(m_data.dist, m_tgt_data.dist, rate);
		m_data.size = Mathf.Lerp(m_data.size, m_tgt_data.size + add_size, rate);	// オルソサイズ
		m_data.height = Mathf.Lerp(m_data.height, m_tgt_data.height + add_height, rate);
		m_data.width = Mathf.Lerp(m_data.width, m_tgt_data.width + add_width, rate);
		m_data.depth = Mathf.Lerp(m_data.depth, m_tgt_data.depth, rate);
		
		m_data.angle_x = Mathf.Lerp(m_data.angle_x, m_tgt_data.angle_x + add_ang_x, rate);
		m_data.angle_y = Mathf.Lerp(m_data.angle_y, m_tgt_data.angle_y + add_ang_y, rate);
		m_data.angle_z = Mathf.Lerp(m_data.angle_z, m_tgt_data.angle_z, rate);
		
		m_camera.transform.rotation = Quaternion.Euler(m_data.angle_x, m_data.angle_y, m_data.angle_z);
		m_camera.orthographicSize = m_data.size;
			
		// ターゲットのポジションが中心になる
		Vector3 target_pos = GetOffsetPos();

		// offset_pos はカメラの 0,0,0 がオフェットされたワールド座標になる

		// これにフォーカスするように、半径分カメラを後ろに引く
		// カメラからターゲットへの距離 (dist)
		Vector3 pos = target_pos - m_camera.transform.forward * m_data.dist;
		// Backs the camera off by dist along its forward axis from the look point.
		m_tgt_pos = pos;

		m_camera.transform.position = m_tgt_pos;
	}
	
	/// <summary>
	/// Sets the target width and height so that pos appears at the screen centre, plus the given
	/// offsets. A positive limit caps the step from the current target; e.g. limit 4, current width
	/// 10 and computed 17 give 14.
	/// </summary>
	public void ExecAutoMove(Vector3 pos, float offset_width = 0f, float offset_height = 0f, float limit_move_amount = 0f) {
		float w, h;
		CalcMoveAmount(out w, out h, pos);
		w += offset_width;
		h += offset_height;
		
		if (limit_move_amount > 0f) {
			float dif_w = w - m_tgt_data.width;
			float dif_h = h - m_tgt_data.height;

			w = m_tgt_data.width + Mathf.Clamp(dif_w, -limit_move_amount, limit_move_amount);
			h = m_tgt_data.height + Mathf.Clamp(dif_h, -limit_move_amount, limit_move_amount);
		}
		
		m_tgt_data.width = w;
		m_tgt_data.height = h;
		
		// Records the offsets last requested together with the manual pan offsets.
		DEF_CAM_POS_OFFSET_HEIGHT = offset_height + m_add_height;
		DEF_CAM_POS_OFFSET_WIDTH = offset_width + m_add_width;
	}
	
	/// <summary>
	/// Converts the screen-pixel gap between the camera's own projection and the projection of pos
	/// (shifted by the current look offset) into world units, using the orthographic size per
	/// pixel.
	/// </summary>
	private void CalcMoveAmount(out float width, out float height, Vector3 pos) {
		width = 0f;
		height = 0f;
		
		pos += this.GetOffsetPos();

		// ポジションが位置されている（ズレている）
		float orcosize = m_camera.orthographicSize;
		// World units per pixel: the view height is 2 × size, and the view width is that times the
		// aspect. E.g. size 20 on a 1080-pixel-high screen gives about 0.037 units per pixel.
		float x_base = orcosize * 2f / Screen.width * m_camera.aspect;
		float y_base = orcosize * 2f / Screen.height;
		
		Vector3 cam_screen_pos = m_camera.transform.position;
		Vector3 cam_pos = m_camera.WorldToScreenPoint(cam_screen_pos);
			
		Vector3 tgt_pos = m_camera.WorldToScreenPoint(pos);
		
		width = -((cam_pos.x - tgt_pos.x) * x_base);
		height = -((cam_pos.y - tgt_pos.y) * y_base);
	}
	
	/// <summary>
	/// Starts a rate ramp from start_rate toward tgt_rate; ExecChangeRateSmoothly advances it, but
	/// only the BATTLE_UPDATE_LINE branch calls that.
	/// </summary>
	public void SetChangeRateSmoothly(float start_rate, float tgt_rate, float increment_rate) {
		m_tgt_data.rate = start_rate;
		m_smoothly_tgt_rate = tgt_rate;
		m_smoothly_increment_rate = increment_rate;
	}

	/// <summary>
	/// Adds the increment each call and clamps at the target, then clears the ramp; e.g. from 0.01
	/// in steps of 0.01 toward 0.3, it finishes after about 30 calls.
	/// </summary>
	public void ExecChangeRateSmoothly() {
		if (m_smoothly_tgt_rate > 0f) {
			m_tgt_data.rate = m_tgt_data.rate + m_smoothly_increment_rate;
			if (m_tgt_data.rate > m_smoothly_tgt_rate) {
				m_tgt_data.rate = m_smoothly_tgt_rate;
				m_smoothly_tgt_rate = 0f;
				m_smoothly_increment_rate = 0f;
			}
		}
	}

	// カメラの強制上書き
	public void SetForceCamera(BTL_CAMERA id) {
		// Exec_GAME with force snaps to the new row, unless a manual move is in progress, in which
		// case Exec_GAME returns early.
		SetCamera (id);
		Exec_GAME( true );
	}

	/// <summary>
	/// Changes mode. When the option is off, modes rejected by IsIgnoreMode become BATTLE_NORMAL.
	/// The old target width, height or size is kept whenever the new row's off_type cancels it.
	/// </summary>
	public void SetCamera(BTL_CAMERA id) {
		// オプション無効化なら、キャンセル
		if ( IsIgnoreMode( id ) == true ) {
			id = BTL_CAMERA.BATTLE_NORMAL;
		}

		float width = m_tgt_data.width;
		float height = m_tgt_data.height;
		float size = m_tgt_data.size;
		
		this._SetCamera( id );

		switch (m_tgt_data.off_type) {
		default:
		case CAMERA_OFF_TYPE.NONE:
			break;
		case CAMERA_OFF_TYPE.XZ_OFF:
			m_tgt_data.width = width;
			m_tgt_data.height = height;
			break;
		case CAMERA_OFF_TYPE.SIZE_OFF:
			m_tgt_data.size = size;
			break;
		case CAMERA_OFF_TYPE.XZ_SIZE_OFF:
			m_tgt_data.width = width;
			m_tgt_data.height = height;
			m_tgt_data.size = size;
			break;
		}
	}

	/// <summary>
	/// Loads the row and resets the frame, motion and wait counters. The per-mode setup runs before
	/// the one-shot handlers fire, so a handler added there, such as RestoreSkillWork for
	/// SKILL_END, runs within this same call.
	/// </summary>
	private void _SetCamera(BTL_CAMERA id) {
		BtlCameraData data = DataTableManager.GetData<BtlCameraData>((int)id);
		// Size limits change only for rows whose update_min_max_size is 1.
		if (data.update_min_max_size == 1) {
			m_max_camera_size = data.max_size;
			m_min_camera_size = data.min_size;
		}
		m_camera_distanse = data.dist;
		m_tgt_data.Copy(data);
		
		m_mode = id;
		m_frame = 0;
		m_cam_mot_idx = 0;
		m_skill_start_wait = 0;
		
		PrepareByCameraMode();

		if (m_tgt_data.cam_mot_id[m_cam_mot_idx] != BTL_CAM_MOT_ID.NONE) {
			SetCameraAnimation(m_tgt_data.cam_mot_id[m_cam_mot_idx]);
		}

		if (eventChangeCamera != null) {
			eventChangeCamera ();
			eventChangeCamera = null;
		}
	}

	// 陣形を更新した時のカメラのセットはある特定の条件を加える必要があるので、
	// 外側から陣形を更新する時はこのメソッドを使うように
	public void SetCameraForUpdateBtlLine() {
		// While a skill is playing, the line-update camera is deferred; EndSkill applies it later.
		if (IsSkillPlayMode()) {
			m_skill_after_update_line = true;
		} else {
			SetCamera( BTL_CAMERA.BATTLE_UPDATE_LINE);
		}
	}
	
	// スキル発動時
	public void SetCameraForSkill(BTL_CAMERA id, int start_wait, Transform skill_owner_trans, Transform skill_tgt_trans = null) {
		// オプション無効化なら、ほぼ影響しなくなるカメラ
		if ( m_option_enable == false ) {
			// With the option off, skills leave the camera as it is and only drop any saved
			// framing.
			ClearSkillWork();
			return;
		}

		m_skill_owner_trans = skill_owner_trans;
		m_skill_tgt_trans = skill_tgt_trans;
	
		// 前回、スキル準備開放を超えずにキャンセルされた場合、リストアを切る
		eventChangeCamera -= RestoreSkillWork;

		// カメラのモードを変更する
		if (id == BTL_CAMERA.NONE) {
			id = BTL_CAMERA.SKILL_NORMAL;
		}

		// ずらしてた分（2画面戦など）を戻す
		if( id == BTL_CAMERA.SKILL_NORMAL || id == BTL_CAMERA.SKILL_RANGE ) {
			// For SKILL_NORMAL and SKILL_RANGE, the camera recentres on the owner once it stops
			// moving.
			this.Focus( skill_owner_trans.position );
		}

		// 陣形作成中のカメラ挙動はスキルの影響を受けるので、カメラシーケンスを切る
		if( m_mode == BTL_CAMERA.BATTLE_UPDATE_LINE ) {
			m_skill_after_update_line = true;
		}
		
		this.SetCamera( id );
		// This must come after SetCamera, which resets the wait to 0.
		m_skill_start_wait = start_wait;
	}

	// スキル準備時（この瞬間では、演出の準備は出来ない）
	public void ReadySkill(Vector3 hero_pos) {
		if (m_option_enable) {
			SetSkillWork ();
			Focus (hero_pos);
		}

		SetAddAngleX (SKILL_CAMERA_ANG_X);
	}

	// スキル終了時
	public void EndSkill() {
		if( m_skill_after_update_line ) {
			SetCamera( BTL_CAMERA.BATTLE_UPDATE_LINE );

			// ワーク復元
			if (m_skill_work != null) {
				m_tgt_data.size = m_skill_work.size;
			}

			// カメラ挙動を滑らかに遷移させる
			float rate = m_tgt_data.rate / BtlDef.EXCEL_FRAME_RATE;
			SetChangeRateSmoothly( 0.01f, m_tgt_data.rate, rate);

			ClearSkillWork();
			m_skill_after_update_line = false;
		} else {

			if( this.IsSkillReady() || this.IsSkillPlayMode() ) {
				// 終了命令を受けて、現在演出の準備に入っているとき、終了命令を飛ばす
				return;
			}
			
			if( m_skill_work != null ) {
				SetCamera( BTL_CAMERA.SKILL_END );
			}
		}
	}
	
	/// <summary>
	/// During a line update it only drops the saved framing. While a skill is playing it refocuses
	/// on the target, or else the owner. Otherwise it switches to SKILL_CANCEL when framing is
	/// saved.
	/// </summary>
	public void CancelSkill() {
		if( m_mode == BTL_CAMERA.BATTLE_UPDATE_LINE ) {
			m_skill_work = null;
		} else if( IsSkillPlayMode() ) {
			// スキル発動中
			if( m_skill_tgt_trans != null ) {
				Focus( m_skill_tgt_trans.position );
			} else if(  m_skill_owner_trans != null ) {
				Focus( m_skill_owner_trans.position );
			}
			
		} else if( m_skill_work != null ) {
			SetCamera (BTL_CAMERA.SKILL_CANCEL);
		}
	}
	
	/// <summary>
	/// True for any mode whose name contains "SKILL_", except SKILL_CANCEL and SKILL_END.
	/// </summary>
	public bool IsSkillPlayMode() {
		if( m_mode == BTL_CAMERA.SKILL_CANCEL ) {
			return false;
		} else if( m_mode == BTL_CAMERA.SKILL_END ) {
			return false;
		}
		
		string mode = m_mode.ToString();
		return mode.Contains("SKILL_");
	}

	/// <summary>
	/// Replaces the manual pan offsets; passing zeros clears them.
	/// </summary>
	public void SetCameraTargetPos(float width, float height, float off_width, float off_height) {
		m_add_height = height + off_height;
		m_add_width = width + off_width;
	}

	/// <summary>
	/// Inverts the Exec_GAME position formula: the camera-local coordinates of the point dist ahead
	/// of the camera become width, height and depth. Both the data and the target get these values,
	/// so nothing pulls the camera back.
	/// </summary>
	public void SetInverseData() {
		m_tgt_pos = m_camera.transform.position;

		// width,height,depthの算出（ターゲット原点からのズレ）
		Vector3 forecast_pos = m_tgt_pos;
		Vector3 pos = -forecast_pos - m_camera.transform.forward * m_data.dist;
		Vector3 default_pos = Quaternion.Inverse (m_camera.transform.rotation) * pos;
		
		m_data.width  = -default_pos.x;
		m_data.height = -default_pos.y;
		m_data.depth  = -default_pos.z;
			
		m_tgt_data.width  = -default_pos.x;
		m_tgt_data.height = -default_pos.y;
		m_tgt_data.depth  = -default_pos.z;

		// After a manual move the mode changes, and for modes outside this list the battle-start
		// auto-centring is turned off.
		m_mode = m_inverse_next_mode;
						
		// 初期化カメラ系から動かしてないカメラ系に変わった時にズームの移動を無しにする
		switch(m_mode) {
		case BTL_CAMERA.BATTLE_NORMAL:
		case BTL_CAMERA.BATTLE_INIT_QUEST:
		case BTL_CAMERA.BATTLE_INIT_FORT:
		case BTL_CAMERA.BATTLE_INIT_PVP:
		case BTL_CAMERA.BATTLE_WAIT_QUEST:
		case BTL_CAMERA.BATTLE_WAIT_FORT:
		case BTL_CAMERA.BATTLE_READY_QUEST:
		case BTL_CAMERA.BATTLE_READY_FORT:
		case BTL_CAMERA.BATTLE_READY_PVP:
			break;
		default:
			m_zoom_move_enable = false;
			break;
		}
	}

	public bool CanMoveCamera() {
		// A row's lock_flag of 1 blocks manual movement in the same way as DragMovable set to
		// false.
		if (m_tgt_data.lock_flag == 1 || !DragMovable) {
			return false;
		}

		return true;
	}

	public void SetInitCamera() {
		BTL_CAMERA cam;
		// PvP and GA battles share the PvP intro; the others choose fort or quest.
		if ( BtlMain.GetBtlMain().IsPvPBattle() || BtlMain.GetBtlMain().IsGABattle() ) {
			cam = BTL_CAMERA.BATTLE_INIT_PVP;
		} else {
			cam = BtlMain.GetBtlMain().IsFortBattle() ? BTL_CAMERA.BATTLE_INIT_FORT : BTL_CAMERA.BATTLE_INIT_QUEST;
		}
		
		this.SetForceCamera (cam);
		this.Exec_GAME( true );
	}
	
	public void SetCameraAnimation(BTL_CAM_MOT_ID cam_mot_id) {
		string cam_anim_name = CBtlCamMotionName.s_btl_cam_motion_name_tbl[ (int)cam_mot_id ];
		// The motion id indexes the clip-name table directly.
		m_camera_anim_obj.GetComponent<Animation>().Play( cam_anim_name );
	}

	// X軸角度を加算
	public void SetAddAngleX(float add_ang_x) {
		m_add_ang_x = add_ang_x;
	}

    /// <summary>
    /// One-time setup run by _SetCamera when a mode is entered.
    /// </summary>
    private void PrepareByCameraMode() {
		switch (m_mode) {
		case BTL_CAMERA.BATTLE_NORMAL:
			break;
		case BTL_CAMERA.BATTLE_INIT_PVP:
			// Centres on the world origin, plus the row's offsets.
			ExecAutoMove (Vector3.zero, m_tgt_data.offset_width, m_tgt_data.offset_height);
			break;
		case BTL_CAMERA.BATTLE_WAIT_QUEST:
			if( BtlMain.GetBtlMain().IsShipBattle() ) {
				// In a ship battle whose enemy has a single line, the wait mode is replaced at
				// once by the ready mode. This nested forced change replaces the mode and target
				// data before the outer _SetCamera finishes.
				bool is_one_line = !BtlMain.GetBtlMain().GetBtlPlayer(PLAYER_TYPE.ENEMY).m_line_manager.HasMultiLine();
				if( is_one_line ) {
					this.SetForceCamera( BTL_CAMERA.BATTLE_READY_QUEST );
				}
			}
			break;
		case BTL_CAMERA.BATTLE_START:
		case BTL_CAMERA.BATTLE_START_FORT:
			// Each entry into a battle-start mode adds these handlers: a pinch drops to
			// BATTLE_NORMAL, and a drag start stops the auto-centring.
			eventPinchMove += delegate(Vector2 arg1, Vector2 arg2, float arg3) {
				m_mode = BTL_CAMERA.BATTLE_NORMAL;
				m_inverse_next_mode = BTL_CAMERA.BATTLE_NORMAL;
			};

			eventDragStart += delegate {
				m_zoom_move_enable = false;
			};

			m_zoom_size = this.GetBtlStartZoomSize();
			
			BtlPlayer player = BtlMain.GetBtlMain().GetBtlPlayerAD(AD_TYPE.ATTACK);
			Vector3 my_end_pos = player.m_ship_manager.CalcMyFrontLine();
			Vector3 enemy_end_pos = player.m_ship_manager.CalcEnemyFrontLine();

			// The starting front-line distance and size are the reference that the zoom in
			// ExecByBtlCameraMode scales from.
			m_initial_dist = Vector3.Distance(my_end_pos, enemy_end_pos);
			m_initial_size = m_data.size;
			m_inverse_next_mode = m_mode;
			// Battle-start modes always chain to BATTLE_NORMAL, whatever the row says.
			m_tgt_data.next_id =  BTL_CAMERA.BATTLE_NORMAL;
			break;
		case BTL_CAMERA.SKILL_END:
			eventChangeCamera += RestoreSkillWork;
			break;
		}
	}

	/// <summary>
	/// Per-frame mode logic run by Exec_GAME before the change-frame check; it mostly adjusts the
	/// target data.
	/// </summary>
	private void ExecByBtlCameraMode() {
		switch (m_mode) {
		case BTL_CAMERA.BATTLE_NORMAL:
			break;
		case BTL_CAMERA.BATTLE_START:
		case BTL_CAMERA.BATTLE_START_FORT:
			// Runs only during battle mode, outside a skill stop and with live ships on both
			// sides.
			if (BtlMain.GetBtlMain().m_mode != BATTLE_MODE.BATTLE) {
				break;
			}

			{
				if( BtlMain.GetBtlMain().m_skill_manager.m_skill_stop ) {
					break;
				}

				BtlPlayer player = BtlMain.GetBtlMain().GetBtlPlayerAD(AD_TYPE.ATTACK);
				if (player.m_ship_manager.LiveCount < 1) {
					break;
				}

				BtlPlayer enemy = BtlMain.GetBtlMain().GetBtlPlayerAD(AD_TYPE.DEFENSE);
				if (enemy.m_ship_manager.LiveCount < 1) {
					break;
				}
					
				Vector3 my_end_pos = player.m_ship_manager.CalcMyFrontLine();
				Vector3 enemy_end_pos = enemy.m_ship_manager.CalcMyFrontLine();

				if (m_data.size > m_zoom_size) {
					float dist  = Vector3.Distance(my_end_pos, enemy_end_pos);
					// The zoom tightens as the fronts close; e.g. initial size 40, zoom size 22,
					// initial distance 60 and current distance 30 give a ratio of 0.5 and a size
					// of 31. Mathf.Lerp clamps the ratio, so a distance above the initial one
					// keeps the initial size.
					float ratio = 1.0f - (dist / m_initial_dist);

					float dif = Mathf.Lerp(m_initial_size, m_zoom_size, ratio);

					// The target size only ever shrinks here.
					if (m_data.size > dif) {
						m_tgt_data.size = dif;
					}
				}
				
				if (m_zoom_move_enable) {
					Vector3 end_pos = Vector3.Lerp(my_end_pos, enemy_end_pos, 0.5f);
					// Keeps the midpoint of the two fronts centred, moving at most 4 units per
					// call.
					ExecAutoMove(end_pos, 0f, 0f, 4f);
				}
			}
			break;
		case BTL_CAMERA.BATTLE_UPDATE_LINE:
			if (BtlMain.GetBtlMain().m_mode != BATTLE_MODE.BATTLE) {
				break;
			}

			{
				if( BtlMain.GetBtlMain().m_skill_manager.m_skill_stop ) {
					break;
				}

				BtlPlayer my = BtlMain.GetBtlMain().GetBtlPlayerAD(AD_TYPE.ATTACK);
				if (my.m_ship_manager.LiveCount < 1) {
					break;
				}

				BtlPlayer enemy = BtlMain.GetBtlMain().GetBtlPlayerAD(AD_TYPE.DEFENSE);
				if (enemy.m_ship_manager.LiveCount < 1) {
					break;
				}
				
				Vector3 my_end_pos = my.m_ship_manager.CalcMyFrontLine();
				Vector3 enemy_end_pos = enemy.m_ship_manager.CalcMyFrontLine();
				Vector3 center_pos = Vector3.Lerp(my_end_pos, enemy_end_pos, 0.5f);

				ExecAutoMove(center_pos, 0f, 0f, 4f);
				ExecChangeRateSmoothly();
			}
			break;
		case BTL_CAMERA.SKILL_SHOOT_ACTION:
		case BTL_CAMERA.SKILL_SELECT_ICON_ACTION:
			// Follows the row's target only while skills are not stopped and a skill target
			// transform exists.
			if (!m_skill_manager.m_skill_stop && m_skill_tgt_trans) {
				ExecAutoMove(GetTargetPosition(m_tgt_data.target_type), m_tgt_data.offset_width, m_tgt_data.offset_height);
			}
			break;
		default:
			// Any other mode follows its row's target type when one is set.
			if (m_tgt_data.target_type != CAMERA_TARGET_TYPE.NONE) {
				ExecAutoMove(GetTargetPosition(m_tgt_data.target_type), m_tgt_data.offset_width, m_tgt_data.offset_height);
			}
			break;
		}
	}

	/// <summary>
	/// Saves only when nothing is saved, so repeated ReadySkill calls keep the first framing.
	/// </summary>
	private void SetSkillWork() {
		if (m_skill_work == null) {
			m_skill_work = new SkillWorkData();
			m_skill_work.height = m_data.height;
			m_skill_work.width = m_data.width;
			m_skill_work.size = m_data.size;
		}
	}

	/// <summary>
	/// Restores the saved framing and clears it; with nothing saved, it holds the current framing
	/// by copying it to the target.
	/// </summary>
	private void RestoreSkillWork() {
		if (m_skill_work != null) {
			m_tgt_data.width = m_skill_work.width;
			m_tgt_data.height = m_skill_work.height;
			m_tgt_data.size = m_skill_work.size;
			ClearSkillWork();
		} else {
			m_tgt_data.width = m_data.width;
			m_tgt_data.height = m_data.height;
			m_tgt_data.size = m_data.size;
		}
	}

	private void ClearSkillWork() {
		m_skill_work = null;
	}

	/// <summary>
	/// True while skills are stopped but none has started playing yet.
	/// </summary>
	private bool IsSkillReady() {
		return  m_skill_manager.m_skill_stop && !m_skill_manager.IsSkillPlaying();
	}
	
	private void Focus(Vector3 focus_pos) {
		this.StopCoroutine(_Focus(Vector3.zero));
		this.StartCoroutine(_Focus(focus_pos));
	}

	/// <summary>
	/// Waits until the camera is no longer moving, then clears the manual pan and centres on the
	/// given point.
	/// </summary>
	private IEnumerator _Focus(Vector3 focus_pos) {
		// カメラの挙動が飽和するまで待つ
		while( this.IsMoving() ) {
			yield return null;
		}

		this.SetCameraTargetPos( 0f, 0f, 0f, 0f );
		this.ExecAutoMove( focus_pos );
	}
	
	private Vector3 GetTargetPosition(CAMERA_TARGET_TYPE type) {
		switch (type) {
		default:
		case CAMERA_TARGET_TYPE.NONE:
			return Vector3.zero;
		case CAMERA_TARGET_TYPE.ATTACK_INIT_POS:
			return BtlMain.GetBtlMain().GetBtlPlayer(PLAYER_TYPE.PLAYER).InitPos();
		case CAMERA_TARGET_TYPE.DEFENSE_INIT_POS:
			return BtlMain.GetBtlMain().GetBtlPlayer(PLAYER_TYPE.ENEMY).InitPos();
		case CAMERA_TARGET_TYPE.DEFENSE_END_LINE:
			return BtlMain.GetBtlMain().GetBtlPlayer(PLAYER_TYPE.ENEMY)
				.m_ship_manager.CalcMyEndLine();
		case CAMERA_TARGET_TYPE.SKILL_TARGET:
			// These two cases read the stored skill transforms directly.
			return m_skill_tgt_trans.position;
		case CAMERA_TARGET_TYPE.SKILL_OWNER:
			return m_skill_owner_trans.position;
		}
		
	}
		
	/// <summary>
	/// Fort and monster battles keep the row's size; others use 17 + 5 × (total lines − 1), e.g. 3
	/// lines give 27.
	/// </summary>
	private float GetBtlStartZoomSize() {
		if ( BtlMain.GetBtlMain().IsFortBattle() || BtlMain.GetBtlMain().IsMonsterBattle() ) {
			return m_tgt_data.size;
		}
		
		int line_count = 0;
		foreach (BtlPlayer player in BtlMain.GetBtlMain().m_player) {
			line_count += player.m_ship_manager.BtlLineCount;
		}
		
		return MIN_ZOOM_SIZE + ZOOM_SIZE_PER_LINE * (line_count - 1);
	}

	/// <summary>
	/// In SKILL_END the rate is multiplied by TIME_SPEED, so the return keeps pace with the game
	/// speed.
	/// </summary>
	private float GetRate() {
		if (m_mode == BTL_CAMERA.SKILL_END) {
			return m_tgt_data.rate * BtlDef.TIME_SPEED;
		} else {
			return m_tgt_data.rate;
		}
	}
	
	/// <summary>
	/// Skill modes and SKILL_END shorten their duration at higher game speeds; e.g. time 60 gives
	/// 30 at speed 2 and 20 at speed 3. The skill start wait is added afterwards and is not scaled.
	/// </summary>
	private int GetChangeFrame() {
		int frame = m_tgt_data.time;
		if ( IsSkillPlayMode() || m_mode == BTL_CAMERA.SKILL_END ) {
			switch (BtlDef.TIME_SPEED) {
			default:
			case 1:
				break;
			case 2:
				frame = Mathf.RoundToInt( frame * 0.5f );
				break;
			case 3:
				frame = Mathf.RoundToInt( frame * 0.33f );
				break;
			}
		}
		
		return frame + m_skill_start_wait;
	}

	// オプション無効時に無視するべきカメラであるかどうか
	private bool IsIgnoreMode(BTL_CAMERA mode) {

		// ON なら無視しない
		if( m_option_enable == true ) {
			return false;
		}

		// 必ず遷移させるカメラシーケンス
		// NONE は、最初SetCamera でセットされているので、
		// 一回は開通させる
		if( mode == BTL_CAMERA.NONE ) {
			// With the option off, NONE, BATTLE_UPDATE_LINE and every name containing "SKILL_"
			// (including SKILL_END and SKILL_CANCEL) are rejected, so SetCamera turns them into
			// BATTLE_NORMAL.
			return true;
		}

		// 陣形チェンジ
		if( mode == BTL_CAMERA.BATTLE_UPDATE_LINE ) {
			return true;
		}

		// 陣形チェンジ
		if( mode == BTL_CAMERA.BATTLE_UPDATE_LINE ) {
			return true;
		}
		
		// スキル発動中のカメラ演出特有のものは必ずバインドが走るようにする
		string mode_str = mode.ToString();
		if( mode_str.Contains("SKILL_") ) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// Each call moves the focus to the next live soldier across all players; e.g. an index of 2
	/// picks the third live one. Past the last one, the index returns to 0 and the camera is left
	/// unchanged.
	/// </summary>
	public void SetCameraTarget() {
		int index = m_camera_target_idx;
		foreach (var player in BtlMain.GetBtlMain().m_player ) {
			for( int i = 0 ; i < player.m_soldier_count ; i++ ) {
				if( player.m_soldier[i].IsLive() ) {
					--index;
					if( index < 0 ) {
						this.SetCamera(BTL_CAMERA.FOCUS_NORMAL);
						m_camera_test = true;
						m_tgt_object  = player.m_soldier[i];
						
						++m_camera_target_idx;
						return ;
					}
				}
			}
		}
		m_camera_target_idx = 0;
		return ;
	}

	// UIで呼ばれるメソッドはオーバーライドして使う
	public override void OnDrag(Vector2 delta)
	{
		// The drag event is raised even when manual movement is blocked.
		if ( eventDrag != null ) {
			eventDrag(delta);
		}
		
		if( CanMoveCamera () ) {
			base.OnDrag( delta );

			Vector3 constraintOffest = CalculateConstrainOffset();
			// Moves the transform back inside the allowed area by the constraint offset and stops
			// the momentum; offsets with a squared length of 0.00001 or less are ignored.
			if( constraintOffest.sqrMagnitude > 0.00001f ) {
				this.m_transform.position -= constraintOffest;
				this.m_momentum = Vector2.zero;
			}
		}
	}

	public override void OnPress(bool sw) {
		if (eventPress != null) {
			eventPress(sw);
		}

		// The press event is raised even when manual movement is blocked.
		if( CanMoveCamera () ) {
			base.OnPress( sw );
		}
	}

	public override void OnPinchMove(Vector2 fingerPos1, Vector2 fingerPos2, float delta) {
		if ( eventPinchMove != null ) {
			eventPinchMove(fingerPos1, fingerPos2, delta);
		}

		base.OnPinchMove(fingerPos1, fingerPos2, delta);
		// Copies the new pinch size into both data objects so the next Exec_GAME does not ease it
		// back.
		m_tgt_data.size = m_camera.orthographicSize;
		m_data.size = m_camera.orthographicSize;
	}
	
	/// <summary>
	/// Passes clicks and drag starts on to subscribers of eventClick and eventDragStart.
	/// </summary>
	private void OnClick() {
		if (eventClick != null) {
			eventClick();
		}
	}

	private void OnDragStart() {
		if (eventDragStart != null) {
			eventDragStart();
		}
	}
}
