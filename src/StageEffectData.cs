/*
 * Defines a stage effect with timing, power, a list of attack IDs, a link to a next effect and
 * three prefab or icon names. TextWrite emits the base record, the three ints, the attack ID count
 * and IDs, next_stage_effect, and then the three strings. TextRead reads the same sequence back.
 */
using UnityEngine;
using System.Xml.Serialization;
using System;

////////////////////////////////////////////////////
//
// このファイルは自動生成されました
//
// スタジアム・エフェクトテーブル
//
////////////////////////////////////////////////////
[System.Serializable]
public class StageEffectData : IdRecord
{
	public int						time; //							効果時間				
	public int						gap; //							効果適用間隔				
	public int						power; //							威力				
	public int[]						attack_id; //							攻撃ID				
	/// <summary>
	/// Holds another record's ID as a plain int, and nothing in this class checks that such a
	/// record exists.
	/// </summary>
	public int						next_stage_effect; //							起動時次に動く予定					
	public string						top_ocean_prefab; //							水面用エフェクト					
	public string						top_effect_prefab; //							艦船上に乗っける、守護時エフェクト 					
	public string						icon; //							ジェネレーター内のボタンとして表示される時のエフェクト					

	public StageEffectData() : base() {	}
	public StageEffectData( int _id, int _time, int _gap, int _power, int[] _attack_id, int _next_stage_effect, string _top_ocean_prefab, string _top_effect_prefab, string _icon 
									) : base( new IdKey( _id ) ) {
									time				= _time;
									gap				= _gap;
									power				= _power;
									attack_id				= _attack_id;
									next_stage_effect				= _next_stage_effect;
									top_ocean_prefab				= _top_ocean_prefab;
									top_effect_prefab				= _top_effect_prefab;
									icon				= _icon;
	}

	/// テキストファイル用の読み・書き
	public override void TextWrite( TextWriter tw ) {
		base.TextWrite( tw );
		tw.WriteInt32( time );
		tw.WriteInt32( gap );
		tw.WriteInt32( power );
		// attack_id must be non-null. An empty array writes just 0 and reads back as an empty
		// array.
		tw.WriteInt32( attack_id.Length );
		for ( int i = 0; i < attack_id.Length; i++ ) {
			tw.WriteInt32( attack_id[i] );
		}
		tw.WriteInt32( next_stage_effect );
		tw.WriteString( top_ocean_prefab );
		tw.WriteString( top_effect_prefab );
		tw.WriteString( icon );
	}
	/// テキストファイル用の読み・書き
	public override void TextRead( TextReader tr ) {
		base.TextRead( tr );
		time = tr.ReadInt32();
		gap = tr.ReadInt32();
		power = tr.ReadInt32();
		// The count read here sizes a new array that replaces any previous attack_id, and the
		// scalars and strings after it depend on that count being right.
		var loop_num = 0;
		loop_num = tr.ReadInt32();
		attack_id = new int[loop_num];
		for ( int i = 0; i < loop_num; i++ ) {
			attack_id[i] = tr.ReadInt32();
		}
		next_stage_effect = tr.ReadInt32();
		top_ocean_prefab = tr.ReadString();
		top_effect_prefab = tr.ReadString();
		icon = tr.ReadString();
	}
}
