/*
 * Stores an enemy fleet attack pattern: weapon IDs and wait frames, a special weapon with its
 * timing values, intro sound IDs and their times, an intro effect and a stop time. TextWrite emits
 * the base record and then the fields in declaration order, with each array preceded by its own
 * count; TextRead mirrors that order. Each array's length is written and read separately, so
 * nothing here keeps weapon_id and wait_time, or intro_se_id and intro_se_time, the same length.
 */
using UnityEngine;
using System.Xml.Serialization;
using System;

////////////////////////////////////////////////////
//
// このファイルは自動生成されました
//
// 敵艦隊攻撃パターンテーブル
//
////////////////////////////////////////////////////
[System.Serializable]
public class MonsterAttackPatternData : IdRecord
{
	public int[]						weapon_id; // weapon_id
	public int[]						wait_time; // 敵次発射待機フレーム
	public int							sp_weapon_id; // sp武器ID
	public int							sp_wait_time; // 仕様不明
	public int							sp_init_time; // 仕様不明
	public int							sp_time; // 仕様不明
	public string[]						intro_se_id; // 砲門前兆SEID
	public int[]						intro_se_time; // 砲門前兆SE出す時間を砲門前兆開始からの相対時刻
	public int							intro_eff_id; // 砲門前兆エフェクトID
	public int							attack_stop_time; // 攻撃停止時間

	public MonsterAttackPatternData() : base() {	}
	public MonsterAttackPatternData( int _id, int[] _weapon_id, int[] _wait_time, int _sp_weapon_id, int _sp_wait_time, int _sp_init_time, int _sp_time, string[] _intro_se_id, int[] _intro_se_time, int _intro_eff_id, int _attack_stop_time 
									) : base( new IdKey( _id ) ) {
									weapon_id				= _weapon_id;
									wait_time				= _wait_time;
									sp_weapon_id				= _sp_weapon_id;
									sp_wait_time				= _sp_wait_time;
									sp_init_time				= _sp_init_time;
									sp_time				= _sp_time;
									intro_se_id				= _intro_se_id;
									intro_se_time				= _intro_se_time;
									intro_eff_id				= _intro_eff_id;
									attack_stop_time				= _attack_stop_time;
	}

	/// テキストファイル用の読み・書き
	public override void TextWrite( TextWriter tw ) {
		base.TextWrite( tw );
		// All four arrays must be non-null here. Each one contributes a count int followed by its
		// elements.
		tw.WriteInt32( weapon_id.Length );
		for ( int i = 0; i < weapon_id.Length; i++ ) {
			tw.WriteInt32( weapon_id[i] );
		}
		tw.WriteInt32( wait_time.Length );
		for ( int i = 0; i < wait_time.Length; i++ ) {
			tw.WriteInt32( wait_time[i] );
		}
		tw.WriteInt32( sp_weapon_id );
		tw.WriteInt32( sp_wait_time );
		tw.WriteInt32( sp_init_time );
		tw.WriteInt32( sp_time );
		tw.WriteInt32( intro_se_id.Length );
		// intro_se_id is the only string array and is written one element at a time with
		// WriteString.
		for ( int i = 0; i < intro_se_id.Length; i++ ) {
			tw.WriteString( intro_se_id[i] );
		}
		tw.WriteInt32( intro_se_time.Length );
		for ( int i = 0; i < intro_se_time.Length; i++ ) {
			tw.WriteInt32( intro_se_time[i] );
		}
		tw.WriteInt32( intro_eff_id );
		tw.WriteInt32( attack_stop_time );
	}
	/// テキストファイル用の読み・書き
	public override void TextRead( TextReader tr ) {
		base.TextRead( tr );
		// One loop_num serves all four arrays in turn, with each count consumed just before its
		// own elements.
		var loop_num = 0;
		loop_num = tr.ReadInt32();
		weapon_id = new int[loop_num];
		for ( int i = 0; i < loop_num; i++ ) {
			weapon_id[i] = tr.ReadInt32();
		}
		loop_num = tr.ReadInt32();
		wait_time = new int[loop_num];
		for ( int i = 0; i < loop_num; i++ ) {
			wait_time[i] = tr.ReadInt32();
		}
		sp_weapon_id = tr.ReadInt32();
		sp_wait_time = tr.ReadInt32();
		sp_init_time = tr.ReadInt32();
		sp_time = tr.ReadInt32();
		loop_num = tr.ReadInt32();
		intro_se_id = new string[loop_num];
		for ( int i = 0; i < loop_num; i++ ) {
			intro_se_id[i] = tr.ReadString();
		}
		loop_num = tr.ReadInt32();
		intro_se_time = new int[loop_num];
		for ( int i = 0; i < loop_num; i++ ) {
			intro_se_time[i] = tr.ReadInt32();
		}
		// These two scalars come after the last array, so their position depends on every earlier
		// count having been read correctly.
		intro_eff_id = tr.ReadInt32();
		attack_stop_time = tr.ReadInt32();
	}
}
