/*
 * Holds a level-keyed sortie placement record tied to a quest, with a list of ship object entries
 * and a list of unit IDs. TextWrite emits the base record, then quest_id and code_name, then each
 * array as a count plus its elements. TextRead reads them back in exactly that order. It reuses
 * BtlShipObjPlacementOneData, so its entry format matches the one BtlShipPlacementData uses.
 */
using UnityEngine;
using System.Xml.Serialization;
using System;

////////////////////////////////////////////////////
//
// このファイルは自動生成されました
//
// 出撃艦配置データ
//
////////////////////////////////////////////////////
[System.Serializable]
public class BtlShipPlacementExData : LevelRecord {
	public int		quest_id;
	public string						code_name;					// 陣形コードネームです
	public BtlShipObjPlacementOneData[]	ship_obj_place_one;			// 艦船オブジェの情報です

	public int[]						unit_id;					// ユニットのIDです(BtlUnitDataのid)
	
	public BtlShipPlacementExData() : base() { }
	public BtlShipPlacementExData( LevelKey _key, int _quest_id, string _code_name, BtlShipObjPlacementOneData[] _ship_obj_place_one, int[] _unit_id) : base( _key ) {
		key = _key;
		quest_id = _quest_id;
		code_name = _code_name;
		ship_obj_place_one = _ship_obj_place_one;
		unit_id = _unit_id;
	}
	
	public override void TextWrite( TextWriter tw ) {
		base.TextWrite( tw );
		tw.WriteInt32( quest_id );
		tw.WriteString( code_name );
		// Both arrays must be non-null before writing; an empty one produces only a count of 0.
		tw.WriteInt32( ship_obj_place_one.Length );
		for ( int i = 0; i < ship_obj_place_one.Length; i++ ) {
			ship_obj_place_one[i].TextWrite( tw );
		}
		tw.WriteInt32( unit_id.Length );
		for ( int i = 0; i < unit_id.Length; i++ ) {
			tw.WriteInt32( unit_id[i] );
		}
	}
	/// テキストファイル用の読み・書き
	public override void TextRead( TextReader tr ) {
		base.TextRead( tr );
		quest_id = tr.ReadInt32();
		code_name = tr.ReadString();
		// Each count read allocates a new array, so earlier contents of ship_obj_place_one and
		// unit_id are replaced, not merged.
		var loop_num = 0;
		loop_num = tr.ReadInt32();
		ship_obj_place_one = new BtlShipObjPlacementOneData[loop_num];
		for ( int i = 0; i < loop_num; i++ ) {
			ship_obj_place_one[i] = new BtlShipObjPlacementOneData();
			ship_obj_place_one[i].TextRead( tr );
		}
		loop_num = tr.ReadInt32();
		unit_id = new int[loop_num];
		for ( int i = 0; i < loop_num; i++ ) {
			unit_id[i] = tr.ReadInt32();
		}
	}
}
