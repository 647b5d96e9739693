/*
 * Describes a placement set that refers to a formation through template_id. It carries one allied
 * ship entry, a list of ship object entries and a list of unit IDs. BtlShipPlacementData
 * serializes its base record, then three strings, then the single BtlShipPlacementOneData inline
 * with no count, then two counted arrays, and finally ex_id; TextRead walks the same sequence.
 * Each of the two one-entry classes holds an ID and a level and writes them as two ints.
 */
using UnityEngine;
using System.Xml.Serialization;
using System;

////////////////////////////////////////////////////
//
// このファイルは自動生成されました
//
// 艦・艦船オブジェクト配置データ
//
////////////////////////////////////////////////////

[System.Serializable]
public class BtlShipPlacementOneData : BinaryData {
	public int		ship_id;					// 1艦のIDです
	public int		lv;							// 1艦のレベルです
	
	public BtlShipPlacementOneData() { }
	public BtlShipPlacementOneData( int _ship_id, int _lv ) {
		ship_id = _ship_id;
		lv = _lv;
	}
	
	public override void TextWrite( TextWriter tw ) {
		tw.WriteInt32( ship_id );
		tw.WriteInt32( lv );
	}
	/// テキストファイル用の読み・書き
	public override void TextRead( TextReader tr ) {
		ship_id = tr.ReadInt32();
		lv = tr.ReadInt32();
	}
}
/// <summary>
/// Has the same two-int layout as BtlShipPlacementOneData, so the stream cannot tell the two apart;
/// the reader's position in the sequence decides which type gets filled.
/// </summary>
[System.Serializable]
public class BtlShipObjPlacementOneData : BinaryData {
	public int		ship_obj_id;				// 艦船オブジェのIDです
	public int		lv;							// 艦船オブジェのレベルです

	public BtlShipObjPlacementOneData() { }
	public BtlShipObjPlacementOneData( int _ship_obj_id, int _lv ) {
		ship_obj_id = _ship_obj_id;
		lv = _lv;
	}
	
	public override void TextWrite( TextWriter tw ) {
		tw.WriteInt32( ship_obj_id );
		tw.WriteInt32( lv );
	}
	/// テキストファイル用の読み・書き
	public override void TextRead( TextReader tr ) {
		ship_obj_id = tr.ReadInt32();
		lv = tr.ReadInt32();
	}
}

[System.Serializable]
public class BtlShipPlacementData : LevelRecord {
	public string						set_name;					// セットの名前です
	public string						template_id;				// 陣形IDです(BtlShipFormationDataのid)
	public string						code_name;					// 陣形コードネームです
	public BtlShipPlacementOneData		ship_place_one;				// 味方の情報です
	public BtlShipObjPlacementOneData[]	ship_obj_place_one;			// 艦船オブジェの情報です

	public int[]						unit_id;					// ユニットのIDです(BtlUnitDataのid)
	public int							ex_id;
	

	public BtlShipPlacementData() : base() { }
	public BtlShipPlacementData( LevelKey _key, string _set_name, string _template_id, string _code_name, BtlShipPlacementOneData _ship_place_one, BtlShipObjPlacementOneData[] _ship_obj_place_one, int[] _unit_id, int _ex_id)
		: base( _key ) {
		set_name = _set_name;
		template_id = _template_id;
		code_name = _code_name;
		ship_place_one = _ship_place_one;
		ship_obj_place_one = _ship_obj_place_one;
		unit_id = _unit_id;
		ex_id = _ex_id;
	}
	
	public override void TextWrite( TextWriter tw ) {
		base.TextWrite( tw );
		tw.WriteString( set_name );
		tw.WriteString( template_id );
		tw.WriteString( code_name );
		// ship_place_one is written inline with no count or presence marker, so it must be
		// non-null when writing.
		ship_place_one.TextWrite( tw );
		tw.WriteInt32( ship_obj_place_one.Length );
		for ( int i = 0; i < ship_obj_place_one.Length; i++ ) {
			ship_obj_place_one[i].TextWrite( tw );
		}
		tw.WriteInt32( unit_id.Length );
		for ( int i = 0; i < unit_id.Length; i++ ) {
			tw.WriteInt32( unit_id[i] );
		}
		// ex_id is written last. Any new field added after it must also be read after ex_id at the
		// end of TextRead.
		tw.WriteInt32( ex_id );
	}
	/// テキストファイル用の読み・書き
	public override void TextRead( TextReader tr ) {
		base.TextRead( tr );
		set_name = tr.ReadString();
		template_id = tr.ReadString();
		code_name = tr.ReadString();
		var loop_num = 0;
		// A fresh entry is allocated before reading because the stream holds no marker for a
		// missing one.
		ship_place_one = new BtlShipPlacementOneData();
		ship_place_one.TextRead( tr );
		loop_num = tr.ReadInt32();
		ship_obj_place_one = new BtlShipObjPlacementOneData[loop_num];
		for ( int i = 0; i < loop_num; i++ ) {
			ship_obj_place_one[i] = new BtlShipObjPlacementOneData();
			ship_obj_place_one[i].TextRead( tr );
		}
		// Each count allocates a new array, so whatever ship_obj_place_one or unit_id held before
		// is discarded, not merged.
		loop_num = tr.ReadInt32();
		unit_id = new int[loop_num];
		for ( int i = 0; i < loop_num; i++ ) {
			unit_id[i] = tr.ReadInt32();
		}
		ex_id = tr.ReadInt32();
	}
}
