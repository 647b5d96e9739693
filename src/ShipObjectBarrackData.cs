/*
 * Holds targeting and attack settings for a ship-mounted object: find and attack types, search
 * range bounds, a random position adjustment, an attack angle, a frame count and a soldier range
 * value. Unlike the other id records here, its constructor takes a ready IdKey. TextRead is
 * declared before TextWrite, but both handle the fields in the same sequence after the base key.
 */
using System;
using System.IO;


// 船に乗っているオブジェクトのリスト
[System.ObsoleteAttribute("使用していない")]
[Serializable]
public class ShipObjectBarrackData : IdRecord {

	public OBJ_FIND_TYPE find_type;
	public ATK_TYPE atk_type;

	public float search_range_out; //索敵範囲(外側)
	public float search_range_in;	//索敵範囲(内側)
	public float search_range_height;	//索敵範囲(高さ)	
	public float search_range_low;	//索敵範囲(低さ)
	public float rand_range;		// ランダムな攻撃位置に補正をかける

	public float attack_kaku;		//攻撃角度
	public int attack_frame;		//攻撃持続フレーム数

	public float soldier_range;		// 兵隊の武器用に調整した奴

	public ShipObjectBarrackData () : base(null) {
	}

	public ShipObjectBarrackData (IdKey _key, OBJ_FIND_TYPE _find_type, ATK_TYPE _atk_type,
				   		 float _search_range_out, float _search_range_in, float _search_range_height,
						 float _search_range_low, float _rand_range, 
						 float _attack_kaku, int _attack_frame, float _soldier_range
						 )
		: base(_key) {

		// Assignment order here differs from the parameter order, which has no effect; only
		// TextRead and TextWrite must agree with each other.
		atk_type = _atk_type;
		find_type = _find_type;
		search_range_in       = _search_range_in; 
		search_range_out      = _search_range_out;
		search_range_height   = _search_range_height;
		search_range_low      = _search_range_low;   
		rand_range		   = _rand_range;
		attack_kaku		   = _attack_kaku;
		attack_frame	   = _attack_frame;

		soldier_range		= _soldier_range;
	}
	public override void TextRead(TextReader tr) {
		base.TextRead(tr);

		find_type = (OBJ_FIND_TYPE)tr.ReadInt32();
		atk_type  = (ATK_TYPE)tr.ReadInt32();
 		// Out is read before in, matching the write side; swapping them in only one method would
 		// exchange the outer and inner search bounds.
 		search_range_out    = tr.ReadFloat();
		search_range_in     = tr.ReadFloat();
		search_range_height = tr.ReadFloat();
		search_range_low    = tr.ReadFloat();
		rand_range		 = tr.ReadFloat();
 		attack_kaku		 = tr.ReadFloat();
		attack_frame	 = tr.ReadInt32();
		soldier_range	 = tr.ReadFloat();
	}
	public override void TextWrite(TextWriter tw) {
		base.TextWrite(tw);
		tw.WriteInt32((int)find_type);
		tw.WriteInt32((int)atk_type);
		tw.WriteFloat(search_range_out);
		tw.WriteFloat(search_range_in);
		tw.WriteFloat(search_range_height);
		tw.WriteFloat(search_range_low);
		tw.WriteFloat(rand_range);
		tw.WriteFloat(attack_kaku);
		tw.WriteInt32(attack_frame);
		tw.WriteFloat(soldier_range);
	}
}
