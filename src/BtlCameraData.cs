/*
 * One camera setting: zoom range, gaze point, angles, blend rate, an optional timed switch to
 * another camera, camera motions and a follow target. Copy takes every field from another record,
 * and TextWrite and TextRead store them after the IdRecord data in one fixed order, so all three
 * must change together when a field is added.
 */
using System;

// カメラデータクラス (camera_data.txt, キーは BTL_CAMERA)
[Serializable]
public class BtlCameraData : IdRecord {
	public float				size;					// オルソサイズ
	public float				min_size;				// ズーム最小サイズ
	public float				max_size;				// ズーム最大サイズ
	public int					update_min_max_size;	// 1:ズームの最小/最大を更新する
	public float				dist;					// 注視点からの距離
	public float				width;					// 注視点(横)
	public float				height;					// 注視点(縦)
	public float				depth;					// 注視点(奥)
	public float				angle_x;				// 角度
	public float				angle_y;
	public float				angle_z;
	public float				rate;					// 補間率(1フレームで詰める割合)
	public int					time;					// 次のカメラに切り替えるF(0:切り替えない)
	public BTL_CAMERA			next_id;				// 次のカメラ
	public BTL_CAM_MOT_ID[]		cam_mot_id;				// カメラモーション(BtlDef.CAM_MOT_COUNT_MAX)
	public CAMERA_OFF_TYPE		off_type;				// ユーザー操作分を無視する種類
	public int					lock_flag;				// 1:ドラッグ移動不可
	public CAMERA_TARGET_TYPE	target_type;			// 追いかける対象
	public float				offset_width;			// 対象からのオフセット(横)
	public float				offset_height;			// 対象からのオフセット(縦)

	/// <summary>
	/// Fills every camera motion slot with NONE, so a record not read from text has no motions.
	/// </summary>
	public BtlCameraData() : base(null) {
		cam_mot_id = new BTL_CAM_MOT_ID[BtlDef.CAM_MOT_COUNT_MAX];
		for (int i = 0; i < cam_mot_id.Length; ++i) {
			cam_mot_id[i] = BTL_CAM_MOT_ID.NONE;
		}
	}

	// 値のコピー
	public void Copy(BtlCameraData src) {
		// Of the base data only key is copied; cam_mot_id gets its own array, so changing the
		// copy's motions leaves src alone.
		key						= src.key;
		size					= src.size;
		min_size				= src.min_size;
		max_size				= src.max_size;
		update_min_max_size		= src.update_min_max_size;
		dist					= src.dist;
		width					= src.width;
		height					= src.height;
		depth					= src.depth;
		angle_x					= src.angle_x;
		angle_y					= src.angle_y;
		angle_z					= src.angle_z;
		rate					= src.rate;
		time					= src.time;
		next_id					= src.next_id;
		cam_mot_id				= (BTL_CAM_MOT_ID[])src.cam_mot_id.Clone();
		off_type				= src.off_type;
		lock_flag				= src.lock_flag;
		target_type				= src.target_type;
		offset_width			= src.offset_width;
		offset_height			= src.offset_height;
	}

	// テキスト書き込み (TextRead と同じ順番)
	public override void TextWrite(TextWriter tw) {
		base.TextWrite(tw);
		tw.WriteFloat(size);
		tw.WriteFloat(min_size);
		tw.WriteFloat(max_size);
		tw.WriteInt32(update_min_max_size);
		tw.WriteFloat(dist);
		tw.WriteFloat(width);
		tw.WriteFloat(height);
		tw.WriteFloat(depth);
		tw.WriteFloat(angle_x);
		tw.WriteFloat(angle_y);
		tw.WriteFloat(angle_z);
		tw.WriteFloat(rate);
		tw.WriteInt32(time);
		tw.WriteInt32((int)next_id);
		// Length-prefixed, so the array read back keeps whatever size was written, even if it
		// differs from BtlDef.CAM_MOT_COUNT_MAX.
		tw.WriteInt32(cam_mot_id.Length);
		for (int i = 0; i < cam_mot_id.Length; ++i) {
			tw.WriteInt32((int)cam_mot_id[i]);
		}
		tw.WriteInt32((int)off_type);
		tw.WriteInt32(lock_flag);
		tw.WriteInt32((int)target_type);
		tw.WriteFloat(offset_width);
		tw.WriteFloat(offset_height);
	}

	// テキスト読み込み
	public override void TextRead(TextReader tr) {
		// Must read in the same order and types as TextWrite; one field out of place shifts all
		// that follow.
		base.TextRead(tr);
		size					= tr.ReadFloat();
		min_size				= tr.ReadFloat();
		max_size				= tr.ReadFloat();
		update_min_max_size		= tr.ReadInt32();
		dist					= tr.ReadFloat();
		width					= tr.ReadFloat();
		height					= tr.ReadFloat();
		depth					= tr.ReadFloat();
		angle_x					= tr.ReadFloat();
		angle_y					= tr.ReadFloat();
		angle_z					= tr.ReadFloat();
		rate					= tr.ReadFloat();
		time					= tr.ReadInt32();
		next_id					= (BTL_CAMERA)tr.ReadInt32();
		// Replaces the constructor's array, so slots the data leaves out are not filled with NONE
		// but absent: a stored count of 2 gives a 2-long array.
		cam_mot_id				= new BTL_CAM_MOT_ID[tr.ReadInt32()];
		for (int i = 0; i < cam_mot_id.Length; ++i) {
			cam_mot_id[i] = (BTL_CAM_MOT_ID)tr.ReadInt32();
		}
		off_type				= (CAMERA_OFF_TYPE)tr.ReadInt32();
		lock_flag				= tr.ReadInt32();
		target_type				= (CAMERA_TARGET_TYPE)tr.ReadInt32();
		offset_width			= tr.ReadFloat();
		offset_height			= tr.ReadFloat();
	}
}
