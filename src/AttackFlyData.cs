/*
 * Holds one record of projectile settings: how it flies, what it aims at, its model, its effects,
 * its camera motion and what it does on hit. TextWrite and TextRead turn the record into a flat
 * run of ints, floats and strings after the base IdRecord data and back, so both must list the
 * fields in exactly the same order and types. Enums travel as their int values and the bool as 0
 * or 1.
 */
using System;

// 飛翔体データクラス (attack_fly_data.txt)
[Serializable]
public class AttackFlyData : IdRecord {
	public FLY_TYPE			fly_type;			// 飛び方
	public FLY_TGT_TYPE		tgt_type;			// ターゲットの取り方
	public OBJ_PART_TYPE	tgt_part_type;		// 狙う部位
	public float			tgt_offset_tate;	// 着弾位置オフセット(縦)
	public float			tgt_offset_yoko;	// 着弾位置オフセット(横)
	public int				life;				// 寿命F
	public int				wait;				// 発射待ちF
	public int				wait_draw_off;		// 待ち中に非表示にするF
	public BTL_NODE			wait_node;			// 待ち中に付くノード
	public int				force_cancel;		// 1:待ち中でも強制キャンセル
	public float			tate;				// 速度(縦)
	public float			yoko;				// 速度(横)
	public float			takasa;				// 速度(高さ)
	public float			add_ang;			// 発射角度
	public float			ax, ay, az;			// 加速度
	public float			mx, my, mz;			// 発射位置オフセット
	public int				start_owner_rot_y;	// 1:発射者の向きで飛ぶ
	public float			ho_kaku;			// ホーミング角度
	public int				ho_wait;			// ホーミング開始F
	public int				ho_frame;			// ホーミングF
	public float			ho_gensui;			// ホーミング角度減衰
	public string			mdl;				// モデル("none":無し)
	public float			mdl_sx, mdl_sy, mdl_sz;	// モデル拡大率
	public string			fly_attach_node;	// 発射者のノード("none":無し)
	public int[]			eff_id;				// エフェクト(FlyObject.FLY_EFFECT_COUNT)
	public string			eff_node;			// エフェクトノード("none","vector",ノード名)
	public BTL_NODE_TYPE	eff_node_type;		// エフェクトの付き方
	public float			px, py, pz;			// エフェクト位置オフセット
	public float			prx, pry, prz;		// エフェクト位置オフセット(回転後)
	public float			rx, ry, rz;			// エフェクト回転オフセット
	public float			global_z;			// エフェクト位置オフセット(ワールドZ)
	public float			eff_sx, eff_sy, eff_sz;	// エフェクト拡大率
	public float			eff_speed;			// エフェクト再生速度
	public float			eff_fade;			// エフェクト終了フェード
	public BTL_CAM_MOT_ID	cam_mot_id;			// カメラモーション
	public int				cam_mot_wait;		// カメラモーション待ちF
	public int				hit_count;			// ヒット数(0:無制限)
	public BOM_TYPE			bom_type;			// 爆発タイプ
	public int				bom_at_id;			// 爆発攻撃ID
	public BOM_TYPE			bom_type_o;			// 爆発タイプ(敵以外に当たった時)
	public int				bom_at_id_o;		// 爆発攻撃ID(敵以外に当たった時)
	public float			range_radius;		// 射程半径(0未満:攻撃データのまま)
	public float			range_h_min;		// 射程高さ下限(-9999未満:攻撃データのまま)
	public float			range_h_max;		// 射程高さ上限(-9999未満:攻撃データのまま)
	public int				no_kabe_coli;		// 1:壁に当たらない 2:壁で止まる
	public bool				pierce_skill_flg;	// 貫通スキル扱い

	/// <summary>
	/// Passes null to IdRecord; eff_id stays null until TextRead or a caller sets it, and TextWrite
	/// reads eff_id.Length, so the array has to exist before writing.
	/// </summary>
	public AttackFlyData() : base(null) { }

	// テキスト書き込み (TextRead と同じ順番)
	public override void TextWrite(TextWriter tw)
	{
		// The base fields come first, so reading has to start with base.TextRead as well.
		base.TextWrite(tw);
		// Each enum is written as its int, so renumbering an enum changes what stored data reads
		// back as.
		tw.WriteInt32((int)fly_type);
		tw.WriteInt32((int)tgt_type);
		tw.WriteInt32((int)tgt_part_type);
		tw.WriteFloat(tgt_offset_tate);
		tw.WriteFloat(tgt_offset_yoko);
		tw.WriteInt32(life);
		tw.WriteInt32(wait);
		tw.WriteInt32(wait_draw_off);
		tw.WriteInt32((int)wait_node);
		tw.WriteInt32(force_cancel);
		tw.WriteFloat(tate);
		tw.WriteFloat(yoko);
		tw.WriteFloat(takasa);
		tw.WriteFloat(add_ang);
		// Three floats per line, kept in x, y, z order on both sides.
		tw.WriteFloat(ax); tw.WriteFloat(ay); tw.WriteFloat(az);
		tw.WriteFloat(mx); tw.WriteFloat(my); tw.WriteFloat(mz);
		tw.WriteInt32(start_owner_rot_y);
		tw.WriteFloat(ho_kaku);
		tw.WriteInt32(ho_wait);
		tw.WriteInt32(ho_frame);
		tw.WriteFloat(ho_gensui);
		tw.WriteString(mdl);
		tw.WriteFloat(mdl_sx); tw.WriteFloat(mdl_sy); tw.WriteFloat(mdl_sz);
		tw.WriteString(fly_attach_node);
		// The array is length-prefixed: eff_id {3, 7} is written as 2, 3, 7, so stored data can
		// carry any count.
		tw.WriteInt32(eff_id.Length);
		for (int i = 0; i < eff_id.Length; ++i) {
			tw.WriteInt32(eff_id[i]);
		}
		tw.WriteString(eff_node);
		tw.WriteInt32((int)eff_node_type);
		tw.WriteFloat(px); tw.WriteFloat(py); tw.WriteFloat(pz);
		tw.WriteFloat(prx); tw.WriteFloat(pry); tw.WriteFloat(prz);
		tw.WriteFloat(rx); tw.WriteFloat(ry); tw.WriteFloat(rz);
		tw.WriteFloat(global_z);
		tw.WriteFloat(eff_sx); tw.WriteFloat(eff_sy); tw.WriteFloat(eff_sz);
		tw.WriteFloat(eff_speed);
		tw.WriteFloat(eff_fade);
		tw.WriteInt32((int)cam_mot_id);
		tw.WriteInt32(cam_mot_wait);
		tw.WriteInt32(hit_count);
		tw.WriteInt32((int)bom_type);
		tw.WriteInt32(bom_at_id);
		tw.WriteInt32((int)bom_type_o);
		tw.WriteInt32(bom_at_id_o);
		tw.WriteFloat(range_radius);
		tw.WriteFloat(range_h_min);
		tw.WriteFloat(range_h_max);
		tw.WriteInt32(no_kabe_coli);
		// Convert.ToInt32 gives 1 for true and 0 for false.
		tw.WriteInt32(Convert.ToInt32(pierce_skill_flg));
	}

	// テキスト読み込み
	public override void TextRead(TextReader tr)
	{
		// Must mirror TextWrite field for field; one mismatch shifts every later value.
		base.TextRead(tr);
		// The casts are not checked, so an int with no matching enum member is kept as it is.
		fly_type			= (FLY_TYPE)tr.ReadInt32();
		tgt_type			= (FLY_TGT_TYPE)tr.ReadInt32();
		tgt_part_type		= (OBJ_PART_TYPE)tr.ReadInt32();
		tgt_offset_tate		= tr.ReadFloat();
		tgt_offset_yoko		= tr.ReadFloat();
		life				= tr.ReadInt32();
		wait				= tr.ReadInt32();
		wait_draw_off		= tr.ReadInt32();
		wait_node			= (BTL_NODE)tr.ReadInt32();
		force_cancel		= tr.ReadInt32();
		tate				= tr.ReadFloat();
		yoko				= tr.ReadFloat();
		takasa				= tr.ReadFloat();
		add_ang				= tr.ReadFloat();
		ax = tr.ReadFloat(); ay = tr.ReadFloat(); az = tr.ReadFloat();
		mx = tr.ReadFloat(); my = tr.ReadFloat(); mz = tr.ReadFloat();
		start_owner_rot_y	= tr.ReadInt32();
		ho_kaku				= tr.ReadFloat();
		ho_wait				= tr.ReadInt32();
		ho_frame			= tr.ReadInt32();
		ho_gensui			= tr.ReadFloat();
		mdl					= tr.ReadString();
		mdl_sx = tr.ReadFloat(); mdl_sy = tr.ReadFloat(); mdl_sz = tr.ReadFloat();
		fly_attach_node		= tr.ReadString();
		// The count read first sizes the array: a count of 0 gives an empty array, and a negative
		// one makes the array creation throw OverflowException.
		eff_id				= new int[tr.ReadInt32()];
		for (int i = 0; i < eff_id.Length; ++i) {
			eff_id[i] = tr.ReadInt32();
		}
		eff_node			= tr.ReadString();
		eff_node_type		= (BTL_NODE_TYPE)tr.ReadInt32();
		px = tr.ReadFloat(); py = tr.ReadFloat(); pz = tr.ReadFloat();
		prx = tr.ReadFloat(); pry = tr.ReadFloat(); prz = tr.ReadFloat();
		rx = tr.ReadFloat(); ry = tr.ReadFloat(); rz = tr.ReadFloat();
		global_z			= tr.ReadFloat();
		eff_sx = tr.ReadFloat(); eff_sy = tr.ReadFloat(); eff_sz = tr.ReadFloat();
		eff_speed			= tr.ReadFloat();
		eff_fade			= tr.ReadFloat();
		cam_mot_id			= (BTL_CAM_MOT_ID)tr.ReadInt32();
		cam_mot_wait		= tr.ReadInt32();
		hit_count			= tr.ReadInt32();
		bom_type			= (BOM_TYPE)tr.ReadInt32();
		bom_at_id			= tr.ReadInt32();
		bom_type_o			= (BOM_TYPE)tr.ReadInt32();
		bom_at_id_o			= tr.ReadInt32();
		range_radius		= tr.ReadFloat();
		range_h_min			= tr.ReadFloat();
		range_h_max			= tr.ReadFloat();
		no_kabe_coli		= tr.ReadInt32();
		// Any nonzero value reads as true, not only 1.
		pierce_skill_flg	= tr.ReadInt32() != 0;
	}
}
