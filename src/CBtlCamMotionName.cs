
// カメラモーション名 (BTL_CAM_MOT_ID の順、カメラアニメーションのクリップ名)
public static class CBtlCamMotionName
{
	public static readonly string[] s_btl_cam_motion_name_tbl = new string[(int)BTL_CAM_MOT_ID.MAX] {
		"camera_explode_shake",		// CAMERA_EXPLODE_SHAKE
		"camera_full_broken",		// CAMERA_FULL_BROKEN
		"camera_half_broken",		// CAMERA_HALF_BROKEN
		"camera_shake",				// CAMERA_SHAKE
	};
}
