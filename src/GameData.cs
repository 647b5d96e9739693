/*
 * Defines id-keyed records built from a constructor argument list or restored from a stream.
 * EffectData, AttackData and AttackHitData each override TextWrite and TextRead. Both methods call
 * the base first and then handle their own fields in one fixed order, so any change to one method
 * must be mirrored in the other at the same position and with the same width. Arrays are stored as
 * an Int32 count followed by their entries. Enums are stored as numbers cast to a fixed width. The
 * parameterless constructors give an empty record that TextRead can then fill.
 */
using System;

// ベースクラス
[Serializable]
public abstract class BtlBinaryData : BinaryData {

}

// エフェクトデータクラス
[Serializable]
public class EffectData : IdRecord {
	public string	ptc_id;			// エフェクトID

	/// <summary>
	/// The four counts are bytes, so each lies between 0 and 255, and each is written and read as
	/// one byte.
	/// </summary>
	public byte 	btl_count;		// 戦闘用生成数
	public byte 	sim_count;		// シミュレート用生成数
	public byte 	btl_count_cut;		// 戦闘用生成数
	public byte 	sim_count_cut;		// シミュレート用生成数

	/// <summary>
	/// Passes a null key to the base; the fields stay at their defaults until TextRead or an
	/// assignment fills them.
	/// </summary>
	public EffectData() : base(null) { }
	/// <summary>
	/// Wraps _id in an IdKey for the base, then copies the effect id and the four counts unchanged.
	/// </summary>
	public EffectData(
			int		_id,					// @1
			string	_ptc_id,
			byte	_btl_count,
			byte	_sim_count,
			byte	_btl_count_cut,
			byte	_sim_count_cut)
		: base(new IdKey(_id)) {
			ptc_id 			= _ptc_id;
			btl_count 		= _btl_count;
			sim_count 		= _sim_count;
			btl_count_cut 	= _btl_count_cut;
			sim_count_cut 	= _sim_count_cut;
	}
	// テキスト書き込み
	public override void TextWrite(TextWriter tw) {
		// Writes the base part first; TextRead also reads the base first, which keeps the two
		// streams aligned.
		base.TextWrite(tw);

		// @2 共有部のtextwriteを呼び出す

		tw.WriteString(ptc_id);
		tw.WriteByte(btl_count);
		tw.WriteByte(sim_count);
		tw.WriteByte(btl_count_cut);
		tw.WriteByte(sim_count_cut);
	}

	// テキスト読み込み
	public override void TextRead(TextReader tr) {
		base.TextRead(tr);

		// @3 共有部のtextreadを呼び出す

		ptc_id = 				tr.ReadString();
		btl_count = 			tr.ReadByte();
		sim_count = 			tr.ReadByte();
		btl_count_cut = 		tr.ReadByte();
		sim_count_cut = 		tr.ReadByte();
	}
}

// 攻撃データクラス
[Serializable]
public class AttackData : IdRecord {
	/// <summary>
	/// hit_count and hit_gap are signed bytes, so each ranges from -128 to 127.
	/// </summary>
	public sbyte	hit_count;  		// 多段ヒット回数
	public sbyte	hit_gap;			// 多段ヒット間隔
	public short	not_awake;  		// ダメージ後の覚醒不可間隔F
	public HIT_FLY_OBJ_TYPE  fly_hit;  	// 飛翔弾に当たった時の処理
	public BTL_MOTION damage_motion;	// ダメージ時モーション
	public BTL_MOTION dead_motion;		// 死亡モーション
	public float	dead_time;			// 死亡待ち時間
	public int		search_tgt;			// ターゲット検索数
	public ATK_TGT	atk_tgt;			// ATK時のターゲット優先度
	public int		tgt_effect;			// ターゲット時のエフェクト
	public int		single_hit_count;	// 単種族判定カウント数
	public int		multi_hit;			// 多種族か（攻撃ヒット内の判定を同種族とするか）
	
	/// <summary>
	/// Array fields keep the reference they are given rather than a copy, so the caller's array and
	/// the record share entries.
	/// </summary>
	public int[]	hit;				// ダメージ用の当たり判定配列(添え字はHIT_NO)
	public int[]	fly;				// 飛翔体用の当たり判定配列(添え字はHIT_NO)
	public int[]	eff_play;			// エフェクト再生位置
	public string	hit_se;				// ヒット時のSEID

	public string[]	se_id;				// 途中SE
	public	short[] se_frame;			// 途中SE再生タイミング

	public AttackData() : base(null) { }
	/// <summary>
	/// Copies each argument straight into the field with the matching number; no value is checked.
	/// </summary>
	public AttackData(
			int				_id,					// @1.ID
			sbyte			_hit_count,				// @2.	多段ヒット回数
			sbyte			_hit_gap,				// @3.	多段ヒット間隔
			short			_not_awake,				// @4.	ダメージ後の覚醒不可間隔F
			HIT_FLY_OBJ_TYPE  _fly_hit,				// @5.	飛翔弾に当たった時の処理
			BTL_MOTION		_damage_motion,			// @6.	ダメージ時モーション
			BTL_MOTION		_dead_motion,			// @7.	死亡モーション
			float			_dead_time,				// @8.	死亡待ち時間
			int				_search_tgt,			// @9.	ターゲット検索数
			ATK_TGT			_atk_tgt,				// @10.	ATK時のターゲット優先度
			int				_tgt_effect,			// @11.	ターゲット時のエフェクト
			int				_single_hit_count,		// @12.	単種族判定カウント数
			int				_multi_hit,				// @13.	多種族か
			int[]			_hit,					// @14.	ダメージ用の当たり判定配列(添え字はHIT_NO)
			int[]			_fly,					// @15.	飛翔体用の当たり判定配列(添え字はHIT_NO)
			int[]			_eff_play,				// @16.	エフェクト再生位置
			string			_hit_se,				// @17.	ヒット時のSEID
			
			string[]		_se_id,					// @18.	経過 SE ID
			short[]			_se_frame)				// @19.	経過 SE 再生フレーム
		: base(new IdKey(_id)) {					// @1.

			hit_count		= _hit_count;			// @2.
			hit_gap			= _hit_gap;				// @3.
			not_awake		= _not_awake;			// @4.
			fly_hit			= _fly_hit;				// @5.
			damage_motion	= _damage_motion;		// @6.
			dead_motion		= _dead_motion;			// @7.
			dead_time		= _dead_time;			// @8.
			search_tgt		= _search_tgt;			// @9.
			atk_tgt			= _atk_tgt;				// @10.
			tgt_effect		= _tgt_effect;			// @11.
			single_hit_count = _single_hit_count;	// @12.
			multi_hit		= _multi_hit;			// @13.

			hit				= _hit;					// @14.
			fly				= _fly;					// @15.
			eff_play		= _eff_play;			// @16.
			hit_se			= _hit_se;				// @17.

			se_id			= _se_id;				// @18.
			se_frame 		= _se_frame;			// @19.
	}

	// テキスト書き込み
	public override void TextWrite(TextWriter tw)
	{
		base.TextWrite(tw);							// @1

		// @2. textwriteを追加をする
		tw.WriteSByte(hit_count);
		tw.WriteSByte(hit_gap);
		tw.WriteInt16(not_awake);
		// Enums go out as their Int32 value and are cast back on reading, so reordering an enum's
		// members changes what stored data means.
		tw.WriteInt32((int)fly_hit);
		tw.WriteInt32((int)damage_motion);
		tw.WriteInt32((int)dead_motion);
		tw.WriteFloat(dead_time);
		tw.WriteInt32(search_tgt);
		tw.WriteInt32((int)atk_tgt);
		tw.WriteInt32(tgt_effect);
		tw.WriteInt32(single_hit_count);
		tw.WriteInt32(multi_hit);
		
		// Each array is written as an Int32 count followed by its entries. Entries are cast to
		// Int16, so each must lie between -32768 and 32767; for example, 40000 would be stored as
		// -25536. A null array throws NullReferenceException here, so all five arrays must be set,
		// even if empty.
		tw.WriteInt32(hit.Length);
		for (int i = 0; i < hit.Length; ++i) {
			tw.WriteInt16((Int16)hit[i]);
		}

		tw.WriteInt32(fly.Length);
		for (int i = 0; i < fly.Length; ++i) {
			tw.WriteInt16((Int16)fly[i]);
		}

		tw.WriteInt32(eff_play.Length);
		for (int i = 0; i < eff_play.Length; ++i) {
			tw.WriteInt16((Int16)eff_play[i]);
		}
		tw.WriteString(hit_se);

		// An empty string array writes only its count of 0.
		tw.WriteInt32(se_id.Length);
		for (int i = 0; i < se_id.Length; ++i) {
			tw.WriteString(se_id[i]);
		}

		tw.WriteInt32(se_frame.Length);
		for (int i = 0; i < se_frame.Length; ++i) {
			tw.WriteInt16(se_frame[i]);
		}
	}

	// テキスト読み込み
	public override void TextRead(TextReader tr)
	{
		base.TextRead(tr);							// @1
		// k holds each array's count as it is read and sets the size of the new array.
		int k = 0;

		// @3. textreadを追加をする
		hit_count			= tr.ReadSByte();
		hit_gap				= tr.ReadSByte();
		not_awake			= tr.ReadInt16();
		fly_hit				= (HIT_FLY_OBJ_TYPE)tr.ReadInt32();
		damage_motion		= (BTL_MOTION)tr.ReadInt32();
		dead_motion			= (BTL_MOTION)tr.ReadInt32();
		dead_time			= tr.ReadFloat();
		search_tgt			= tr.ReadInt16();
		atk_tgt				= (ATK_TGT)tr.ReadInt32();
		tgt_effect			= tr.ReadInt32();
		
		single_hit_count	= tr.ReadInt32();
		multi_hit			= tr.ReadInt32();

		// Allocates a fresh array of the read count, replacing any earlier array instead of
		// reusing it. A count of 0 gives an empty array, and a negative count throws
		// OverflowException.
		k = tr.ReadInt32();
		hit = new int[k];
		for (int i = 0; i < k; ++i) {
			hit[i] = tr.ReadInt16();
		}

		k = tr.ReadInt32();
		fly = new int[k];
		for (int i = 0; i < k; ++i) {
			fly[i] = tr.ReadInt16();
		}

		k = tr.ReadInt32();
		eff_play = new int[k];
		for (int i = 0; i < k; ++i) {
			eff_play[i] = tr.ReadInt32();
		}
		hit_se 				= tr.ReadString();

		k = tr.ReadInt32();
		se_id = new string[k];
		for (int i = 0; i < k; ++i) {
			se_id[i] = tr.ReadString();
		}

		k = tr.ReadInt32();
		se_frame = new Int16[k];
		for (int i = 0; i < k; ++i) {
			se_frame[i] = tr.ReadInt16();
		}
	}
}

// 攻撃当たりデータクラス
[Serializable]
public class AttackHitData : IdRecord {
	public HIT_TGT  hit_target;  		// 当たる対象
	public int		hit_param_1;  		// 敵味方属性類整数値
	public int		hit_param_2;  		// 敵味方属性類整数値
	public int 		target_live_state;	// 当たった時の対象の生存状況
	public int		damage;  			// ダメージ0以下は回復
	public int		rand_percent;  		// ダメージ乱数範囲.%
	public float	damage_param_1;  	// ダメージ倍率1
	public float	damage_param_2;  	// ダメージ倍率2
	public float	unit_damage;  		// ユニットダメージ倍率
	public float	fly_damage;  		// 飛行機ダメージ倍率
	public float	obj_damage;  		// 施設ダメージ倍率
	public float	monster_damage;  	// 怪獣ダメージ倍率
	public DAMAGE_TYPE  damage_type;  	// ダメージ属性
	public DAMAGE_HIT   damage_hit;  	// ヒット属性
	public int		status_change;  	// 被ダメージ時の状態異常
	public HUKI_MUKI_TYPE huki_rot_type;// 吹っ飛び方向算出手法
	public float	tate;					// 穴当たり判定　縦
	public float	yoko;					// 穴当たり判定　横
	public float	takasa;					// 穴当たり判定　高さ
	public float	d_tate;					// 平面当たり判定　縦
	public float	d_yoko;					// 平面当たり判定　横
	public float	d_takasa;				// 平面当たり判定　高さ
	public string	damage_mot;				// ダメージモーション
	public int[]	damage_eff_chara;		// 命中時キャラエフェクト
	public int[]	damage_eff_obj;			// 命中時戦艦エフェクト
	public float	yure;					// ユレ幅
	public float	osi;					// 後ろ押され距離
	public BTL_NODE  node; 				// 出現ノード
	public short	start_f; 				// 発生フレーム
	public short	end_f;					// 消滅フレーム
	public ATTACK_COLI_TYPE  katati;  	// 形状
	public float	radius;					// 円の半径
	public float	width;					// 四角の幅
	public float	height;					// 四角の高さ
	public float	rot_x; 				// 四角ｘ軸回転
	public float	rot_y; 				// 四角ｙ軸回転
	public float	y_min;  				// Y軸の下面
	public float	y_max;  				// Y軸の上面
	public float	off_x;  				// ｘ軸補正値
	public float	off_y;  				// ｙ軸補正値
	public float	off_z;  				// ｚ軸補正値
	public int		change_hit_id;  	// 変換先の判定ID
	public ATTACK_CHANGE_TYPE change_type;// 変換できる条件
	public float	change_val;  		// 変換条件値(HEALTH_PERCENTなら、％)
	
	public AttackHitData() : base(null) { }
	/// <summary>
	/// Takes 45 values, the id followed by one per field in declaration order, and stores each one
	/// unchanged.
	/// </summary>
	public AttackHitData(
			int		_id,					// @1.ID
			HIT_TGT _hit_target,			// @2.	当たる対象
			int		_hit_param_1,			// @3.	敵味方属性類整数値
			int		_hit_param_2,			// @4.	敵味方属性類整数値
			int		_target_live_state,		// @5.	当たった時の対象の生存状況
			int		_damage,				// @6.	ダメージ0以下は回復
			int		_rand_percent,			// @7.	ダメージ乱数範囲.%
			float	_damage_param_1,		// @8.	ダメージ倍率1
			float	_damage_param_2,		// @9.	ダメージ倍率2
			float	_unit_damage,			// @10.	ユニットダメージ倍率
			float	_fly_damage,			// @11.	飛行機ダメージ倍率
			float	_obj_damage,			// @12.	施設ダメージ倍率
			float	_monster_damage,		// @13.	怪獣ダメージ倍率
			DAMAGE_TYPE _damage_type,		// @14.	ダメージ属性
			DAMAGE_HIT  _damage_hit,		// @15.	ヒット属性
			int		_status_change,			// @16.	被ダメージ時の状態異常
			HUKI_MUKI_TYPE _huki_rot_type,	// @17.	吹っ飛び方向算出手法
			float    _tate,					// @18.	穴当たり判定　縦
			float    _yoko,					// @19.	穴当たり判定　横
			float    _takasa,				// @20.	穴当たり判定　高さ
			float    _d_tate,				// @21.	平面当たり判定　縦
			float    _d_yoko,				// @22.	平面当たり判定　横
			float    _d_takasa,				// @23.	平面当たり判定　高さ
			string	_damage_mot,			// @24.	ダメージモーション
			int[]	_damage_eff_chara,		// @25.	命中時キャラエフェクト
			int[]	_damage_eff_obj,		// @26.	命中時戦艦エフェクト
			float	_yure,					// @27.	ユレ幅
			float	_osi,					// @28.	後ろ押され距離
			BTL_NODE _node,					// @29.	出現ノード
			short	_start_f,				// @30.	発生フレーム
			short	_end_f,					// @31.	消滅フレーム
			ATTACK_COLI_TYPE _katati,		// @32.	形状
			float	_radius,				// @33.	円の半径
			float	_width,					// @34.	四角の幅
			float	_height,				// @35.	四角の高さ
			float	_rot_x,					// @36.	四角ｘ軸回転
			float	_rot_y,					// @37.	四角ｙ軸回転
			float	_y_min,					// @38.	Y軸の下面
			float	_y_max,					// @39.	Y軸の上面
			float	_off_x,					// @40.	ｘ軸補正値
			float	_off_y,					// @41.	ｙ軸補正値
			float	_off_z,					// @42.	ｚ軸補正値
			int		_change_hit_id,			// @43.	変換先の判定ID
			ATTACK_CHANGE_TYPE _change_type,// @44.	変換できる条件
			float	_change_val)			// @45.	変換条件値(HEALTH_PERCENTなら、％)
		: base(new IdKey(_id)) {				// @1.

			hit_target		= _hit_target;		// @2.
			hit_param_1		= _hit_param_1;		// @3.
			hit_param_2		= _hit_param_2;		// @4.
			target_live_state = _target_live_state; // @5.
			damage			= _damage;			// @6.
			rand_percent	= _rand_percent;	// @7.
			damage_param_1	= _damage_param_1;	// @8.
			damage_param_2	= _damage_param_2;	// @9.
			unit_damage		= _unit_damage;		// @10.
			fly_damage		= _fly_damage;		// @11.
			obj_damage		= _obj_damage;		// @12.
			monster_damage	= _monster_damage;	// @13.
			damage_type		= _damage_type;		// @14.
			damage_hit		= _damage_hit;		// @15.
			status_change	= _status_change;	// @16.
			huki_rot_type	= _huki_rot_type;	// @17.
			tate			= _tate;			// @18.
			yoko			= _yoko;			// @19.
			takasa			= _takasa;			// @20.
			d_tate			= _d_tate;			// @21.
			d_yoko			= _d_yoko;			// @22.
			d_takasa		= _d_takasa;		// @23.
			damage_mot		= _damage_mot;		// @24.
			damage_eff_chara = _damage_eff_chara; //@25.
			damage_eff_obj 	= _damage_eff_obj;  // @26.
			yure			= _yure;			// @27.
			osi				= _osi;				// @28.
			node			= _node;			// @29.
			start_f			= _start_f;			// @30.
			end_f			= _end_f;			// @31.
			katati			= _katati;			// @32.
			radius			= _radius;			// @33.
			width			= _width;			// @34.
			height			= _height;			// @35.
			rot_x			= _rot_x;			// @36.
			rot_y			= _rot_y;			// @37.
			y_min			= _y_min;			// @38.
			y_max			= _y_max;			// @39.
			off_x			= _off_x;			// @40.
			off_y			= _off_y;			// @41.
			off_z			= _off_z;			// @42.
			change_hit_id	= _change_hit_id;	// @43.
			change_type		= _change_type;	// @44.
			change_val		= _change_val;		// @45.
	}

	// テキスト書き込み
	public override void TextWrite(TextWriter tw)
	{
		// Writes the base first, then the fields in declaration order, with widths that TextRead
		// must match one for one.
		base.TextWrite(tw);							// @1

		// @2. textwriteを追加をする
		tw.WriteSByte((sbyte)hit_target);
		tw.WriteInt32(hit_param_1);
		tw.WriteInt32(hit_param_2);
		tw.WriteInt32(target_live_state);
		tw.WriteInt32(damage);
		tw.WriteInt32(rand_percent);
		tw.WriteFloat(damage_param_1);
		tw.WriteFloat(damage_param_2);
		tw.WriteFloat(unit_damage);
		tw.WriteFloat(fly_damage);
		tw.WriteFloat(obj_damage);
		tw.WriteFloat(monster_damage);
		// These enums are narrowed to one signed byte, so only values from -128 to 127 survive,
		// while status_change is narrowed to a short.
		tw.WriteSByte((sbyte)damage_type);
		tw.WriteSByte((sbyte)damage_hit);
		tw.WriteInt16((short)status_change);
		tw.WriteSByte((sbyte)huki_rot_type);
		tw.WriteFloat(tate				);
		tw.WriteFloat(yoko				);
		tw.WriteFloat(takasa			);
		tw.WriteFloat(d_tate			);
		tw.WriteFloat(d_yoko			);
		tw.WriteFloat(d_takasa			);
		tw.WriteString(damage_mot);
		// Each entry is narrowed to a short before it is written as a 32-bit value, so only values
		// from -32768 to 32767 come through unchanged. A null array throws here.
		tw.WriteInt32(damage_eff_chara.Length);
		for (int i = 0; i < damage_eff_chara.Length; ++i) {
			tw.WriteInt32((Int16)damage_eff_chara[i]);
		}

		tw.WriteInt32(damage_eff_obj.Length);
		for (int i = 0; i < damage_eff_obj.Length; ++i) {
			tw.WriteInt32((Int16)damage_eff_obj[i]);
		}

		tw.WriteFloat(yure						);
		tw.WriteFloat(osi						);
		// node and katati are also written as single signed bytes.
		tw.WriteSByte((sbyte)node);
		tw.WriteInt16(start_f);
		tw.WriteInt16(end_f);
		tw.WriteSByte((sbyte)katati);
		tw.WriteFloat(radius);
		tw.WriteFloat(width);
		tw.WriteFloat(height);
		tw.WriteFloat(rot_x);
		tw.WriteFloat(rot_y);
		tw.WriteFloat(y_min);
		tw.WriteFloat(y_max);
		tw.WriteFloat(off_x);
		tw.WriteFloat(off_y);
		tw.WriteFloat(off_z);
		tw.WriteInt32(change_hit_id);
		tw.WriteInt32((int)change_type);
		tw.WriteFloat(change_val				);
	}

	// テキスト読み込み
	public override void TextRead(TextReader tr)
	{
		// Reads the base first, then each field in the same order TextWrite wrote it.
		base.TextRead(tr);							// @1

		// @3. textreadを追加をする
		hit_target				= (HIT_TGT)tr.ReadSByte();
		hit_param_1				= tr.ReadInt32();
		hit_param_2				= tr.ReadInt32();
		target_live_state		= tr.ReadInt32();
		damage					= tr.ReadInt32();
		rand_percent			= tr.ReadInt32();
		damage_param_1			= tr.ReadFloat();
		damage_param_2			= tr.ReadFloat();
		unit_damage				= tr.ReadFloat();
		fly_damage				= tr.ReadFloat();
		obj_damage				= tr.ReadFloat();
		monster_damage			= tr.ReadFloat();
		damage_type				= (DAMAGE_TYPE)tr.ReadSByte();
		damage_hit				= (DAMAGE_HIT)tr.ReadSByte();
		status_change			= tr.ReadInt16();
		huki_rot_type			= (HUKI_MUKI_TYPE)tr.ReadSByte();
		tate					= tr.ReadFloat();
		yoko					= tr.ReadFloat();
		takasa					= tr.ReadFloat();
		d_tate					= tr.ReadFloat();
		d_yoko					= tr.ReadFloat();
		d_takasa				= tr.ReadFloat();
		damage_mot				= tr.ReadString();
		
		// One count variable serves both effect arrays, and each array is replaced by a newly
		// sized one.
		int	 k					= 0;

		k = tr.ReadInt32();
		damage_eff_chara = new int[k];
		for (int i = 0; i < k; ++i) {
			damage_eff_chara[i] = tr.ReadInt32();
		}

		k = tr.ReadInt32();
		damage_eff_obj = new int[k];
		for (int i = 0; i < k; ++i) {
			damage_eff_obj[i] = tr.ReadInt32();
		}

		yure					= tr.ReadFloat();
		osi						= tr.ReadFloat();
		node					= (BTL_NODE)tr.ReadSByte();
		start_f					= tr.ReadInt16();
		end_f					= tr.ReadInt16();
		katati					= (ATTACK_COLI_TYPE)tr.ReadSByte();
		radius					= tr.ReadFloat();
		width					= tr.ReadFloat();
		height					= tr.ReadFloat();
		rot_x					= tr.ReadFloat();
		rot_y					= tr.ReadFloat();
		y_min					= tr.ReadFloat();
		y_max					= tr.ReadFloat();
		off_x					= tr.ReadFloat();
		off_y					= tr.ReadFloat();
		off_z					= tr.ReadFloat();
		change_hit_id			= tr.ReadInt32();
		change_type				= (ATTACK_CHANGE_TYPE)tr.ReadInt32();
		change_val				= tr.ReadFloat();
	}
}
