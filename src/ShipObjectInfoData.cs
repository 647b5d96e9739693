/*
 * Keeps a level-keyed record of one int value and a text ID. The constructor builds the LevelKey
 * from an ID and a level, and TextWrite and TextRead move the base record, value and text_uid in
 * that order.
 */
using UnityEngine;
using System.Xml.Serialization;
using System;

////////////////////////////////////////////////////
//
// このファイルは自動生成されました
//
// 艦船概要情報テーブル
//
////////////////////////////////////////////////////
[System.Serializable]
public class ShipObjectInfoData : LevelRecord
{
	public int						value; //		0～1000		欠損率
	public string						text_uid;

	public ShipObjectInfoData() : base() {	}
	public ShipObjectInfoData( int _id, int _level, int _value, string _text_uid 
									) : base( new LevelKey( _id, _level ) ) {
									value				= _value;
									text_uid				= _text_uid;
	}

	/// テキストファイル用の読み・書き
	public override void TextWrite( TextWriter tw ) {
		base.TextWrite( tw );
		tw.WriteInt32( value );
		tw.WriteString( text_uid );
	}
	/// テキストファイル用の読み・書き
	public override void TextRead( TextReader tr ) {
		base.TextRead( tr );
		value = tr.ReadInt32();
		text_uid = tr.ReadString();
	}
}
