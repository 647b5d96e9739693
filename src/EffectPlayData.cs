/*
 * Defines one record of effect playback settings and its text form. TextWrite writes the base
 * record and then each field in a fixed sequence, and TextRead reads them back in the same
 * sequence, so a field added to one method must go to the same place in the other. Enum fields,
 * force among them, are stored as their int values.
 */
using System;

// エフェクト再生の強制フラグ (EffectPlayData.force)
public enum EFFECT_PLAY_FLAG_FORCE
{
	NG,		// 0:再生キャンセルで消える
	OK,		// 1:再生キャンセルでも消えない
}

// エフェクト再生データクラス (effect_play_data.txt)
[Serializable]
public class EffectPlayData : IdRecord {
	public int				eff_id;					// エフェクトID(EffectData)
	public BTL_NODE			eff_node;				// 付けるノード
	public BTL_NODE_TYPE	eff_node_type;			// ノードへの付き方
	public float			off_x, off_y, off_z;	// 位置オフセット
	public float			rx, ry, rz;				// 回転オフセット
	public float			sx, sy, sz;				// 拡大率
	public int				eff_start_frame;		// 再生開始F
	public int				eff_end_frame;			// 再生終了F(0:エフェクト任せ)
	public float			speed;					// 再生速度
	public float			fade;					// 終了フェード
	public int				no_chara_scale;			// 1:キャラの大きさを無視
	public int				hit_range_scale;		// 1:当たり判定の拡大率を掛ける
	public int				start_play_anim;		// 1:再生時にアニメーションを再生
	public int				start_play_anim_reverse;	// 1:アニメーションを逆再生
	public EFFECT_PLAY_FLAG_FORCE	force;			// 再生キャンセルでも消えないか

	public EffectPlayData() : base(null) { }

	// テキスト書き込み (TextRead と同じ順番)
	public override void TextWrite(TextWriter tw) {
		// The base fields come first on both sides, so the base and derived parts stay aligned.
		base.TextWrite(tw);
		tw.WriteInt32(eff_id);
		// Enums are written as ints; on reading, any int is accepted by the cast, even one that
		// names no enum member.
		tw.WriteInt32((int)eff_node);
		tw.WriteInt32((int)eff_node_type);
		// Offsets, rotations and scales go as x, y, z triples; TextRead must read the nine floats
		// in this exact order.
		tw.WriteFloat(off_x); tw.WriteFloat(off_y); tw.WriteFloat(off_z);
		tw.WriteFloat(rx); tw.WriteFloat(ry); tw.WriteFloat(rz);
		tw.WriteFloat(sx); tw.WriteFloat(sy); tw.WriteFloat(sz);
		// Start and end frames are adjacent ints; an end of 0 is written as is and interpreted at
		// play time.
		tw.WriteInt32(eff_start_frame);
		tw.WriteInt32(eff_end_frame);
		tw.WriteFloat(speed);
		tw.WriteFloat(fade);
		tw.WriteInt32(no_chara_scale);
		tw.WriteInt32(hit_range_scale);
		tw.WriteInt32(start_play_anim);
		tw.WriteInt32(start_play_anim_reverse);
		// Written last, so it is read last; 0 reads back as NG and 1 as OK, by the enum's
		// declaration order.
		tw.WriteInt32((int)force);
	}

	// テキスト読み込み
	public override void TextRead(TextReader tr) {
		base.TextRead(tr);
		eff_id					= tr.ReadInt32();
		eff_node				= (BTL_NODE)tr.ReadInt32();
		eff_node_type			= (BTL_NODE_TYPE)tr.ReadInt32();
		off_x = tr.ReadFloat(); off_y = tr.ReadFloat(); off_z = tr.ReadFloat();
		rx = tr.ReadFloat(); ry = tr.ReadFloat(); rz = tr.ReadFloat();
		sx = tr.ReadFloat(); sy = tr.ReadFloat(); sz = tr.ReadFloat();
		eff_start_frame			= tr.ReadInt32();
		eff_end_frame			= tr.ReadInt32();
		speed					= tr.ReadFloat();
		fade					= tr.ReadFloat();
		no_chara_scale			= tr.ReadInt32();
		hit_range_scale			= tr.ReadInt32();
		start_play_anim			= tr.ReadInt32();
		start_play_anim_reverse	= tr.ReadInt32();
		force					= (EFFECT_PLAY_FLAG_FORCE)tr.ReadInt32();
	}
}
