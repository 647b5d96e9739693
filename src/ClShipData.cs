/*
 * Stores the per-ship definition used in battle under an integer id: type enums, movement and
 * collision flags, effect and sound names, UI text ids and drawing settings. The parameterised
 * constructor copies each argument into its field. TextWrite and TextRead serialise those fields
 * one by one after the base key. The reader has no field tags and simply consumes values by
 * position, so both methods must list the fields in the same sequence and with the same width.
 * Inserting a field in only one of them shifts every later value.
 */
using System;
using System.IO;


// 船
[Serializable]
public class ClShipData : IdRecord {

	public string		code_name;						// 船のコード名
	public BTL_SHIP_TYPE  ship_type;						// 船の種類
	public BTL_SHIP_NAME  ship_name;						// 船の名前
	/// <summary>
	/// Cast to and from an int during serialisation, like every enum field in this class.
	/// </summary>
	public BTL_SORTIE_LINE_TYPE sortie_line_type;
	/// <summary>
	/// Kept as a raw int rather than an enum, so it is written and read without a cast.
	/// </summary>
	public int			motion_id;						// 初期モーションID？
	public SHIP_FIND_TYPE find_type;					// 目標探索に利用するオブジェクト種類
	/// <summary>
	/// A count of frames, stored as a plain int with no clamping here.
	/// </summary>
	public int			trans_no_find;					// HPが0になったとき戦場から画面外へ消えるまでのフレーム数

	/// <summary>
	/// Serialised immediately before move_to_line, which the following comment ties to one
	/// particular value of this field.
	/// </summary>
	public SHIP_MOVE_TYPE move_type;
	// 船が進む参照方向: ムーブタイプが1のときだけ利用
	public BTL_SORTIE_LINE_TYPE move_to_line;

	/// <summary>
	/// Nothing in this class restricts these flag ints to 0 or 1; whatever integer is given is
	/// stored and round-tripped unchanged.
	/// </summary>
	public int			push;							// 味方に押し出される or 押し出すか
	public int			push_block;						// 障害物に押し返されるか
	public int			knock_back_off;					// ノックバック無効にするか

	// 衝突判定を表すテキスト
	public string		monster_colli;

	public int			monster_ship;					// モンスター系の船か
	public int			stop_hit_my_ship;				// 味方横転中の船に衝突したか
	public int			stop_hit_find_ship;				// 喧嘩してる船同士が衝突したか
	public int			stop_hit_enemy_ship;			// 敵横転中の船に衝突したか
	public int			damaged_ram;					// 攻撃反転船か
	public int			not_jump;						// ジャンプさせない

	/// <summary>
	/// Effect ids are stored as ints and written back to back, half-broken before full-broken.
	/// </summary>
	public int			eff_half_broken;				// 半壊時の少し船から出るエフェクト			
	public int			eff_full_broken;                // 破壊時の少し船から出るエフェクト	

	public string		clash_se;						// 衝突音(使わなくなった？)
	public string		sink_se;						// 撃沈時に鳴らされる音

	public string		grid_parent_name;				// 船で利用されている位置情報
	public string		category_icon_name;				// カテゴリアイコンのスプライト名	

	/// <summary>
	/// One of several text id ints that this class stores but does not resolve itself.
	/// </summary>
	public int			ship_type_name_uid;

	/// <summary>
	/// Start and end values are written as two consecutive floats, start first.
	/// </summary>
	public float		sail_transparent_start;			// base_sailの透明度 開始
	public float		sail_transparent_end;			// base_sailの透明度 終了

	public int			ship_caption_uid;				// ジェネシスで船をタップした時表示されるUIDテキスト
													// 船の説明テキスト UID
	public int         ship_type_text_uid;		// ジェネシスで船をタップした時表示されるUIDテキスト
												// イラストの下にマップにおいて表示される説明テキスト UID
	public string      tap_se_name;				// ジェネシスで船をタップした時再生される名称文字列

	public int      design_drawing_uid;			// ゲームの設計図の船種別のUIDテキスト
											// この船の設計図の船種別表記UID


	public float fighting;					// 船の戦闘力
	public int overwrite_flag_color;		// 上書きフラグカラーの使用 0：上書きしない 1:上書きする
	public int material_switch_type;         // マテリアルの切り替えタイプ

	public int priority;				// 船の描画の優先度

	public int   add_cannon_by_cannoner;     // レベルアップ生成枠
											// 1の場合は、LvUPで生成。ただし、存在しない場合は最初から生成。新船で特殊枠を作りたい場合はこのフラグを設定。
	// コンストラクタ
	public ClShipData ()
		: base(null)
	{      
	}

	// コンストラクタ(パラメータあり)
	public ClShipData(int _id, string _code_name, BTL_SHIP_TYPE _ship_type, BTL_SHIP_NAME _ship_name, BTL_SORTIE_LINE_TYPE _sortie_line_type,
		int _motion_id, SHIP_FIND_TYPE _find_type, int _trans_no_find, SHIP_MOVE_TYPE _move_type,
		BTL_SORTIE_LINE_TYPE _move_to_line, int _push, int _push_block,int _knock_back_off, string _monster_colli,
		int _monster_ship, int _stop_hit_my_ship, int _stop_hit_find_ship, int _stop_hit_enemy_ship, int _damaged_ram,
		int _not_jump,int _eff_half_broken,int _eff_full_broken, string _clash_se, string _sink_se, string _grid_parent_name,
		string _category_icon_name,int _ship_type_name_uid,float _sail_transparent_start,float _sail_transparent_end,
		int _ship_caption_uid,int _ship_type_text_uid,string _tap_se_name,int _design_drawing_uid,float _fighting, int _overwrite_flag_color, int _material_switch_type, int _priority, int _add_cannon_by_cannoner
		)
		: base( new IdKey(_id) ) {
			// Arguments map one to one onto fields of the same name without checks, so null
			// strings and out-of-range enum values are stored as given.
			code_name           = _code_name;
			ship_type           = _ship_type;
			ship_name			= _ship_name;
			sortie_line_type	= _sortie_line_type;
			motion_id           = _motion_id;
			find_type           = _find_type;             
			trans_no_find       = _trans_no_find;          
			move_type	        = _move_type;
			move_to_line		= _move_to_line;
			push			    = _push;					
			push_block	        = _push_block;
			knock_back_off		= _knock_back_off;
			monster_colli		= _monster_colli;
			monster_ship		= _monster_ship;
			stop_hit_my_ship	= _stop_hit_my_ship;
			stop_hit_find_ship	= _stop_hit_find_ship;
			stop_hit_enemy_ship = _stop_hit_enemy_ship;
			damaged_ram         = _damaged_ram;

			not_jump            = _not_jump;
			eff_half_broken     = _eff_half_broken;
			eff_full_broken     = _eff_full_broken;
			clash_se			= _clash_se;
			sink_se				= _sink_se;
			grid_parent_name    = _grid_parent_name;
			category_icon_name  = _category_icon_name;
			ship_type_name_uid	= _ship_type_name_uid;
			sail_transparent_start	= _sail_transparent_start;
			sail_transparent_end	= _sail_transparent_end;
			ship_caption_uid		= _ship_caption_uid;
			ship_type_text_uid		= _ship_type_text_uid;
			tap_se_name				= _tap_se_name;
			design_drawing_uid		= _design_drawing_uid;
			fighting                = _fighting;
		overwrite_flag_color = _overwrite_flag_color;
		material_switch_type = _material_switch_type;
		priority=_priority;
		add_cannon_by_cannoner=_add_cannon_by_cannoner;
	}

	// データ書き込み
	public override void TextWrite(TextWriter tw) {
		// The base record's data is written first, so that TextRead, which calls base.TextRead
		// first, sees the same leading values.
		base.TextWrite(tw);
		// Strings and ints are interleaved in field declaration order, and the reader mirrors this
		// list exactly.
		tw.WriteString(code_name);
		tw.WriteInt32((int)ship_type);
		tw.WriteInt32((int)ship_name);
		tw.WriteInt32((int)sortie_line_type);
		tw.WriteInt32(motion_id);
		tw.WriteInt32((int)find_type);
		tw.WriteInt32(trans_no_find);			
		tw.WriteInt32((int)move_type);
		tw.WriteInt32((int)move_to_line);
		tw.WriteInt32(push);
		tw.WriteInt32(push_block);
		tw.WriteInt32(knock_back_off);
		tw.WriteString(monster_colli);
		tw.WriteInt32(monster_ship);
		tw.WriteInt32(stop_hit_my_ship);
		tw.WriteInt32(stop_hit_find_ship);
		tw.WriteInt32(stop_hit_enemy_ship);
		tw.WriteInt32(damaged_ram);
		tw.WriteInt32(not_jump);
		tw.WriteInt32(eff_half_broken);
		tw.WriteInt32(eff_full_broken);
		tw.WriteString(clash_se);
		tw.WriteString(sink_se);
		tw.WriteString(grid_parent_name);
		tw.WriteString(category_icon_name);
		tw.WriteInt32(ship_type_name_uid);
		// Written with WriteFloat, so the matching ReadFloat must be used at the same position
		// when reading.
		tw.WriteFloat(sail_transparent_start);
		tw.WriteFloat(sail_transparent_end);
		tw.WriteInt32(ship_caption_uid);
		tw.WriteInt32(ship_type_text_uid);
		tw.WriteString(tap_se_name);
		tw.WriteInt32(design_drawing_uid);
		tw.WriteFloat(fighting);
		tw.WriteInt32(overwrite_flag_color);
		tw.WriteInt32(material_switch_type);
		tw.WriteInt32(priority);
		// New fields are best added after this line and after the matching read at the end of
		// TextRead, keeping both sequences aligned.
		tw.WriteInt32(add_cannon_by_cannoner);
	}

	// データ読み込み
	public override void TextRead(TextReader tr) {
		// Reads in exactly the write sequence; each enum is restored by casting the int back, and
		// a value with no matching member is kept as that raw number.
		base.TextRead(tr);
		code_name           = tr.ReadString();
		ship_type           = (BTL_SHIP_TYPE)tr.ReadInt32();
		ship_name			= (BTL_SHIP_NAME)tr.ReadInt32();
		sortie_line_type	= (BTL_SORTIE_LINE_TYPE)tr.ReadInt32();
		motion_id           = tr.ReadInt32();
		find_type           = (SHIP_FIND_TYPE)tr.ReadInt32();
		trans_no_find       = tr.ReadInt32();
		move_type			= (SHIP_MOVE_TYPE)tr.ReadInt32();			
		move_to_line		= (BTL_SORTIE_LINE_TYPE)tr.ReadInt32();
		push			    = tr.ReadInt32();
		push_block			= tr.ReadInt32();
		knock_back_off		= tr.ReadInt32();							
		monster_colli		= tr.ReadString();
		monster_ship		= tr.ReadInt32();
		stop_hit_my_ship	= tr.ReadInt32();
		stop_hit_find_ship	= tr.ReadInt32();
		stop_hit_enemy_ship = tr.ReadInt32();
		damaged_ram         = tr.ReadInt32();
		not_jump            = tr.ReadInt32();
		eff_half_broken     = tr.ReadInt32();
		eff_full_broken     = tr.ReadInt32();
		clash_se			= tr.ReadString();
		sink_se				= tr.ReadString();
		grid_parent_name    = tr.ReadString();
		category_icon_name  = tr.ReadString();
		ship_type_name_uid	= tr.ReadInt32();
		sail_transparent_start	= tr.ReadFloat();
		sail_transparent_end	= tr.ReadFloat();
		ship_caption_uid		= tr.ReadInt32();
		ship_type_text_uid		= tr.ReadInt32();
		tap_se_name				= tr.ReadString();
		design_drawing_uid		= tr.ReadInt32();
		fighting                = tr.ReadFloat();
		overwrite_flag_color = tr.ReadInt32();
		material_switch_type = tr.ReadInt32();
		priority=tr.ReadInt32();
		add_cannon_by_cannoner=tr.ReadInt32();
	}
}
