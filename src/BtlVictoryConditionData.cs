/*
 * Stores one victory condition as a target kind and two indices, serialized as three ints in field
 * order.
 */
using UnityEngine;
using System.Xml.Serialization;
using System;

////////////////////////////////////////////////////
//
// このファイルは自動生成されました
//
// 勝利条件データ
//
////////////////////////////////////////////////////

[System.Serializable]
public class BtlVictoryConditionData : BinaryData {
	public VICTORY_CONDITION_TGT_TYPE tgt_type; // ユニットか、艦艇か
	public int ship_index; // 艦IDのインデックス
	public int index; // ユニットか各艦配置準拠

	public BtlVictoryConditionData() { }
	public BtlVictoryConditionData( VICTORY_CONDITION_TGT_TYPE _tgt_type, int _ship_index, int _index ) {
		tgt_type = _tgt_type;
		ship_index = _ship_index;
		index = _index;
	}

	public override void TextWrite( TextWriter tw ) {
		tw.WriteInt32( (int)tgt_type );
		tw.WriteInt32( ship_index );
		tw.WriteInt32( index );
	}
	/// テキストファイル用の読み・書き
	public override void TextRead( TextReader tr ) {
		// The int is cast straight to the enum with no range check, so an unknown number is kept
		// as an undefined enum value rather than rejected.
		tgt_type = (VICTORY_CONDITION_TGT_TYPE)tr.ReadInt32();
		ship_index = tr.ReadInt32();
		index = tr.ReadInt32();
	}
}
