/*
 * Describes one league entry by type, ordering, two image names and two button flags. The flags
 * are bools in memory but travel as ints, 1 for true and 0 for false, both through the constructor
 * and through TextWrite and TextRead.
 */
using UnityEngine;
using System.Xml.Serialization;
using System;

////////////////////////////////////////////////////
//
// このファイルは自動生成されました
//
// リーグテーブル
//
////////////////////////////////////////////////////
[System.Serializable]
public class ClLeagueData : IdRecord
{
	public League.Type					type; //	フレンド			リーグの種類					
	public int							order; //							リーグ毎のステップ順					
	public string						icon_name; //							リーグ一覧で使用するアイコン名					
	public string						bg_name; //							リーグ一覧で使用する背景名					
	public bool							btn_ranking; //							ランキングボタンの有無					
	public bool							btn_log; //							戦闘ログボタンの有無					

	public ClLeagueData() : base() {	}
	public ClLeagueData( int _id, League.Type _type, int _order, string _icon_name, string _bg_name, int _btn_ranking, int _btn_log 
									) : base( new IdKey( _id ) ) {
									type				= _type;
									order				= _order;
									icon_name				= _icon_name;
									bg_name				= _bg_name;
									// Only exactly 1 turns a flag on; 0, 2 and -1 all give false.
									btn_ranking				= _btn_ranking == 1;
									btn_log				= _btn_log == 1;
	}

	/// テキストファイル用の読み・書き
	public override void TextWrite( TextWriter tw ) {
		base.TextWrite( tw );
		tw.WriteInt32( (int)type );
		tw.WriteInt32( order );
		tw.WriteString( icon_name );
		tw.WriteString( bg_name );
		tw.WriteInt32( btn_ranking ? 1 : 0 );
		tw.WriteInt32( btn_log ? 1 : 0 );
	}
	/// テキストファイル用の読み・書き
	public override void TextRead( TextReader tr ) {
		base.TextRead( tr );
		type = (League.Type)tr.ReadInt32();
		order = tr.ReadInt32();
		icon_name = tr.ReadString();
		bg_name = tr.ReadString();
		// Reading uses the same rule, so a stored 2 comes back false and is then written back out
		// as 0.
		btn_ranking = tr.ReadInt32() == 1;
		btn_log = tr.ReadInt32() == 1;
	}
}
