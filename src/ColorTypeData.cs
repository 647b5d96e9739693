/*
 * Holds a color type record made of two float arrays of power values and four sprite or texture
 * names. TextWrite emits the base record, then each array as its count followed by its floats,
 * then the four strings. TextRead consumes the same order and allocates fresh arrays from the
 * counts it reads.
 */
using UnityEngine;
using System.Xml.Serialization;
using System;

////////////////////////////////////////////////////
//
// このファイルは自動生成されました
//
// カラータイプテーブル
//
////////////////////////////////////////////////////
[System.Serializable]
public class ColorTypeData : IdRecord
{
	public float[]						attack_power; //		100		攻撃力(難易度係数の逆数)					
	public float[]						recovery_power; //		100		回復力(難易度係数直接乗算)					
	public string						ship_icon_frame_name; //							艦船アイコンスプライトのフレーム名					
	public string						hero_icon_frame_name; //							英雄アイコンスプライトのフレーム名					
	public string						level_deco_tex_name; //							ボスカラータイプレベル表示テクスチャ					
	public string						sortie_ship_select_name; //							出撃確認時の艦船画像					

	public ColorTypeData() : base() {	}
	public ColorTypeData( int _id, float[] _attack_power, float[] _recovery_power, string _ship_icon_frame_name, string _hero_icon_frame_name, string _level_deco_tex_name, string _sortie_ship_select_name 
									) : base( new IdKey( _id ) ) {
									attack_power				= _attack_power;
									recovery_power				= _recovery_power;
									ship_icon_frame_name				= _ship_icon_frame_name;
									hero_icon_frame_name				= _hero_icon_frame_name;
									level_deco_tex_name				= _level_deco_tex_name;
									sortie_ship_select_name				= _sortie_ship_select_name;
	}

	/// テキストファイル用の読み・書き
	public override void TextWrite( TextWriter tw ) {
		base.TextWrite( tw );
		// The two arrays have independent counts, so their lengths may differ; neither may be null
		// when writing.
		tw.WriteInt32( attack_power.Length );
		for ( int i = 0; i < attack_power.Length; i++ ) {
			tw.WriteFloat( attack_power[i] );
		}
		tw.WriteInt32( recovery_power.Length );
		for ( int i = 0; i < recovery_power.Length; i++ ) {
			tw.WriteFloat( recovery_power[i] );
		}
		tw.WriteString( ship_icon_frame_name );
		tw.WriteString( hero_icon_frame_name );
		tw.WriteString( level_deco_tex_name );
		tw.WriteString( sortie_ship_select_name );
	}
	/// テキストファイル用の読み・書き
	public override void TextRead( TextReader tr ) {
		base.TextRead( tr );
		// loop_num is overwritten for the second array, so the first count is not kept. A count of
		// 0 yields an empty array.
		var loop_num = 0;
		loop_num = tr.ReadInt32();
		attack_power = new float[loop_num];
		for ( int i = 0; i < loop_num; i++ ) {
			attack_power[i] = tr.ReadFloat();
		}
		loop_num = tr.ReadInt32();
		recovery_power = new float[loop_num];
		for ( int i = 0; i < loop_num; i++ ) {
			recovery_power[i] = tr.ReadFloat();
		}
		// The four names follow both arrays, so reading them before both arrays are fully consumed
		// would misalign every later value.
		ship_icon_frame_name = tr.ReadString();
		hero_icon_frame_name = tr.ReadString();
		level_deco_tex_name = tr.ReadString();
		sortie_ship_select_name = tr.ReadString();
	}
}
