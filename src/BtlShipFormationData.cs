/*
 * Holds a ship formation record and its per-ship entries, and moves them to and from a sequential
 * stream through TextWrite and TextRead. BtlShipFormationData writes its base record fields first,
 * then its own scalars. It then writes each array as a count followed by that many elements,
 * handing each element to BtlShipFormationOneData or BtlVictoryConditionData. TextRead consumes
 * the same values in the same order, so the two methods must always change together.
 */
using UnityEngine;
using System.Xml.Serialization;
using System;

////////////////////////////////////////////////////
//
// このファイルは自動生成されました
//
// 艦船配置データ
//
////////////////////////////////////////////////////
[System.Serializable]
public class BtlShipFormationOneData : BinaryData {
	public int		file_id;								// 艦船ファイルID
	public int		placement_id;							// オブジェの配置ID
	public float	x;										// X座標
	public float	y;										// Y座標
	
	/// <summary>
	/// The parameterless constructor leaves every field at zero so that TextRead can fill the
	/// object in place; BtlShipFormationData's reader depends on it.
	/// </summary>
	public BtlShipFormationOneData() : base() { }
	public BtlShipFormationOneData( int _file_id, int _placement_id, float _x, float _y ) {
		file_id = _file_id;
		placement_id = _placement_id;
		x = _x;
		y = _y;
	}

	public override void TextWrite( TextWriter tw ) {
		tw.WriteInt32( file_id );
		tw.WriteInt32( placement_id );
		tw.WriteFloat( x );
		tw.WriteFloat( y );
	}
	/// テキストファイル用の読み・書き
	public override void TextRead( TextReader tr ) {
		// Reads the four values in the order TextWrite emits them: int, int, float, float. Nothing
		// here writes a field name, so swapping any pair would silently shift values into the
		// wrong fields.
		file_id = tr.ReadInt32();
		placement_id = tr.ReadInt32();
		x = tr.ReadFloat();
		y = tr.ReadFloat();
	}
}


[System.Serializable]
public class BtlShipFormationData : IdRecord {
	public string									code_name;						// コードネーム
	public float									init_x;							// 艦AI初期位置X(相対位置) 100%
	public float									init_y;							// 艦AI初期位置Y(相対位置) 100%
	public float									init_dir;						// 艦AI初期向き

	public BtlShipFormationOneData[]				ship_formation_one;				// 艦隊データ

	public BtlVictoryConditionData[]				victory_conditions;				// 勝利条件

	public BtlShipFormationData() : base() { }
	public BtlShipFormationData( IdKey _key, string _code_name, float _init_x, float _init_y, float _init_dir, BtlShipFormationOneData[] _ship_formation_one, BtlVictoryConditionData[] _victory_conditions) : base( _key ) {
		code_name = _code_name;
		init_x = _init_x;
		init_y = _init_y;
		init_dir = _init_dir;
		ship_formation_one = _ship_formation_one;
		victory_conditions = _victory_conditions;
	}

	public override void TextWrite( TextWriter tw ) {
		base.TextWrite( tw );
		tw.WriteString( code_name );
		tw.WriteFloat( init_x );
		tw.WriteFloat( init_y );
		tw.WriteFloat( init_dir );
		// Each array is written as its length followed by its elements, so both arrays must be
		// non-null here, because reading Length on null throws. An empty array writes only the
		// count 0.
		tw.WriteInt32( ship_formation_one.Length );
		for ( int i = 0; i < ship_formation_one.Length; i++ ) {
			ship_formation_one[i].TextWrite( tw );
		}
		tw.WriteInt32( victory_conditions.Length );
		for ( int i = 0; i < victory_conditions.Length; i++ ) {
			victory_conditions[i].TextWrite( tw );
		}
	}
	/// テキストファイル用の読み・書き
	public override void TextRead( TextReader tr ) {
		base.TextRead( tr );
		code_name = tr.ReadString();
		init_x = tr.ReadFloat();
		init_y = tr.ReadFloat();
		init_dir = tr.ReadFloat();
		// loop_num is reused for both arrays. Each count read replaces the array outright, so a
		// stored count of 0 yields an empty array rather than null.
		var loop_num = 0;
		loop_num = tr.ReadInt32();
		ship_formation_one = new BtlShipFormationOneData[loop_num];
		for ( int i = 0; i < loop_num; i++ ) {
			// Every slot is constructed before its TextRead call, because allocating the array
			// leaves each element null.
			ship_formation_one[i] = new BtlShipFormationOneData();
			ship_formation_one[i].TextRead( tr );
		}
		loop_num = tr.ReadInt32();
		victory_conditions = new BtlVictoryConditionData[loop_num];
		for ( int i = 0; i < loop_num; i++ ) {
			victory_conditions[i] = new BtlVictoryConditionData();
			victory_conditions[i].TextRead( tr );
		}

	}
}

/// <summary>
/// Adds no fields or overrides, so it writes and reads exactly like BtlShipFormationData; its
/// constructors only forward to the base.
/// </summary>
[System.Serializable]
public class BtlShipFormationDebugData : BtlShipFormationData {

	public BtlShipFormationDebugData() : base() { }
	public BtlShipFormationDebugData( IdKey _key, string _code_name, float _init_x, float _init_y, float _init_dir, BtlShipFormationOneData[] _ship_formation_one, BtlVictoryConditionData[] _victory_conditions )
		: base( _key, _code_name, _init_x, _init_y, _init_dir, _ship_formation_one, _victory_conditions ) {
	}
}
