/*
 * Defines a unit group made of one leader and any number of followers, each a BtlUnitOneData of
 * ints and floats. BtlUnitData writes its base record, then the leader inline, then the follower
 * count and each follower; TextRead rebuilds them in that order. user_hero_data exists only in
 * memory: it is never written, and reading clears it.
 */
using UnityEngine;
using System.Xml.Serialization;
using System;

////////////////////////////////////////////////////
//
// このファイルは自動生成されました
//
// 敵艦配置データ
//
////////////////////////////////////////////////////

[System.Serializable]
public class BtlUnitOneData : BinaryData {
	public int	id;
	public int	lv;
	public int	job_lv;
	public int	ai_type;
	public int	rarity;

	public int	hp;
	public int	atk;

	public float ship_atk_power;
	public float ship_atk_speed;

	/// <summary>
	/// Not part of the stream. TextWrite skips it and TextRead sets it to null, so any value here
	/// is lost after a write and read round trip.
	/// </summary>
	public SvUserHeroData user_hero_data;
	
	public BtlUnitOneData() { }
	/// <summary>
	/// The defaults apply when a caller leaves off trailing arguments. For example,
	/// BtlUnitOneData(5, 10, 2) gives ai_type 1, rarity 1, hp 0, atk 100, and 1 for both ship
	/// multipliers.
	/// </summary>
	public BtlUnitOneData( int _id, int _lv, int _job_lv, int _ai_type = 1, int _rarity = 1, int _hp = 0, int _atk = 100, float _ship_atk_power = 1, float _ship_atk_speed = 1,
		SvUserHeroData _user_hero_data = null) {
		id = _id;
		lv = _lv;
		job_lv = _job_lv;
		ai_type = _ai_type;
		rarity = _rarity;
		hp = _hp;
		atk = _atk;
		ship_atk_power = _ship_atk_power;
		ship_atk_speed = _ship_atk_speed;
		user_hero_data = _user_hero_data;
	}

	public override void TextWrite( TextWriter tw ) {
		tw.WriteInt32( id );
		tw.WriteInt32( lv );
		tw.WriteInt32( job_lv );
		tw.WriteInt32( ai_type );
		tw.WriteInt32( rarity );
		tw.WriteInt32( hp );
		tw.WriteInt32( atk );
		tw.WriteFloat( ship_atk_power );
		tw.WriteFloat( ship_atk_speed );
	}
	/// テキストファイル用の読み・書き
	public override void TextRead( TextReader tr ) {
		id = tr.ReadInt32();
		lv = tr.ReadInt32();
		job_lv = tr.ReadInt32();
		ai_type = tr.ReadInt32();
		rarity = tr.ReadInt32();
		hp = tr.ReadInt32();
		atk = tr.ReadInt32();
		ship_atk_power = tr.ReadFloat();
		ship_atk_speed = tr.ReadFloat();
		user_hero_data = null;
	}
}

[System.Serializable]
public class BtlUnitData : LevelRecord {
	public BtlUnitOneData							unit_leader;
	public BtlUnitOneData[]							unit_follower;

	public BtlUnitData() : base() { }
	public BtlUnitData( LevelKey _key, BtlUnitOneData _unit_leader, BtlUnitOneData[] _unit_follower )
		: base( _key ) {
		unit_leader = _unit_leader;
		unit_follower = _unit_follower;
	}

	public override void TextWrite( TextWriter tw ) {
		base.TextWrite( tw );
		// unit_leader is written inline with no count, so it must be non-null. An empty follower
		// array writes only the count 0.
		unit_leader.TextWrite( tw );
		tw.WriteInt32( unit_follower.Length );
		for ( int i = 0; i < unit_follower.Length; i++ ) {
			unit_follower[i].TextWrite( tw );
		}
	}
	/// テキストファイル用の読み・書き
	public override void TextRead( TextReader tr ) {
		base.TextRead( tr );
		unit_leader = new BtlUnitOneData();
		unit_leader.TextRead( tr );

		// The follower count is read before any follower, and each slot is constructed before it
		// is filled, since the new array starts with every element null.
		int unit_follower_loop_num = tr.ReadInt32();
		unit_follower = new BtlUnitOneData[unit_follower_loop_num];
		for ( int i = 0; i < unit_follower_loop_num; i++ ) {
			unit_follower[i] = new BtlUnitOneData();
			unit_follower[i].TextRead( tr );
		}
	}

}
