/*
 * Describes a ship's ram hit for an id: target type, fixed attack, hit effect id, box collider
 * size, and whether the ram counts for attack and for defence. Fields are read and written in one
 * shared sequence after the base key, with the target type enum carried as an int.
 */
using System;
using System.IO;

// 船体当たりデータ
[Serializable]
public class ShipObjectRamData : IdRecord {
	
	public BTL_TGT_TYPE tgt_type;
	public int attack;			// ラム固定攻撃力
	public int eff;				// ラムヒット時のエフェクト
	/// <summary>
	/// The three collider sizes are serialised as consecutive floats in x, y, z order.
	/// </summary>
	public float col_x;			// ラムのBOXコライダーサイズ
	public float col_y;			// ラムのBOXコライダーサイズ
	public float col_z;			// ラムのBOXコライダーサイズ
	public int atk_on;			// 攻撃に利用するか
	public int def_on;			// 防御に利用するか


	public ShipObjectRamData () : base(null) {

	}

	public ShipObjectRamData (int _id, 
		BTL_TGT_TYPE _tgt_type,
		int _attack,
		int _eff,
		float _col_x,
		float _col_y,
		float _col_z,
		int _atk_on,
		int _def_on)
		: base( new IdKey(_id)) {

			tgt_type = _tgt_type;
			attack   = _attack;
			eff		 = _eff;
			col_x	 = _col_x;
			col_y	 = _col_y;
			col_z	 = _col_z;
			atk_on	 = _atk_on;
			def_on	 = _def_on;
	}

	public override void TextRead(TextReader tr) {
		base.TextRead(tr);

		tgt_type	= (BTL_TGT_TYPE)tr.ReadInt32();
		attack		= tr.ReadInt32();
		eff			= tr.ReadInt32();
		col_x		= tr.ReadFloat();
		col_y		= tr.ReadFloat();
		col_z		= tr.ReadFloat();
		atk_on		= tr.ReadInt32();
		def_on		= tr.ReadInt32();
	}

	public override void TextWrite(TextWriter tw) {
		base.TextWrite(tw);

		tw.WriteInt32((int)tgt_type);
		tw.WriteInt32(attack);
		tw.WriteInt32(eff);
		tw.WriteFloat(col_x);
		tw.WriteFloat(col_y);
		tw.WriteFloat(col_z);
		tw.WriteInt32(atk_on);
		tw.WriteInt32(def_on);
	}
}
