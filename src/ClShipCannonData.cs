/*
 * Holds one ship cannon record keyed by id and copies it to and from a text stream. TextWrite
 * emits the base record, two strings, then four integers, with the target type enum stored as its
 * int value. TextRead reads the same sequence back, so the two methods must change together.
 */
using System;
using System.IO;

[Serializable]
public class ClShipCannonData : IdRecord {

	public string	code_name;
	public string	ui_icon;
	public int		attack_id;
	public int		def_atk_on;
	public BTL_TGT_TYPE	def_tgt_type;
	public int		text_uid;

	//=========================================================================
	public ClShipCannonData() : base(null) {}

	public ClShipCannonData( 
		int		_id, 
		string	_code_name, 
		string	_ui_icon, 
		int		_attack_id, 
		int		_def_atk_on, 
		BTL_TGT_TYPE _def_tgt_type, 
		int		_text_uid
	) : base( new IdKey(_id) ) {

		code_name	= _code_name;
		ui_icon		= _ui_icon;
		attack_id	= _attack_id;
		def_atk_on	= _def_atk_on;
		def_tgt_type = _def_tgt_type;
		text_uid	= _text_uid;
	}
	//=========================================================================
	public override void TextWrite( TextWriter tw ){
		base.TextWrite( tw );

		tw.WriteString(	code_name );
		tw.WriteString(	ui_icon );
		tw.WriteInt32(	attack_id );
		tw.WriteInt32(	def_atk_on );
		// The enum goes out as its underlying int, and TextRead casts it back.
		tw.WriteInt32( 	(int)def_tgt_type );
		tw.WriteInt32(	text_uid );

	}

	//=========================================================================
	public override void TextRead( TextReader tr ){
		base.TextRead( tr );

		code_name		= tr.ReadString();
		ui_icon			= tr.ReadString();
		attack_id		= tr.ReadInt32();
		def_atk_on		= tr.ReadInt32();
		// The cast does not check that the number names a defined BTL_TGT_TYPE member.
		def_tgt_type	= (BTL_TGT_TYPE)tr.ReadInt32();
		text_uid		= tr.ReadInt32();
	}
}
