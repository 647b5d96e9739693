/*
 * Holds one crew record, an integer id key plus three strings, and moves it to and from a text
 * stream. TextWrite emits the base record's part first and then the strings, and TextRead must
 * read them back in that same order.
 */
using System;

using System.IO;

using UnityEngine;

[Serializable]
public class ClCrewData : IdRecord {

	public string	at_mdl_id;
	public string	df_mdl_id;
	public string	acce_atlas_name;

	//=========================================================================
	public ClCrewData() : base(null) {}
	public ClCrewData( 
		int		_id, 
		string	_at_mdl_id, 
		string	_df_mdl_id,
		string	_acce_atlas_name
	) : base( new IdKey(_id) ) {
		at_mdl_id		= _at_mdl_id;
		df_mdl_id		= _df_mdl_id;
		acce_atlas_name	= _acce_atlas_name;
	}
	//=========================================================================
	public override void TextWrite( TextWriter tw ){
		base.TextWrite( tw );

		tw.WriteString( at_mdl_id );
		tw.WriteString( df_mdl_id );
		tw.WriteString( acce_atlas_name );
	}

	//=========================================================================
	public override void TextRead( TextReader tr ){
		base.TextRead( tr );

		// The read order must match TextWrite exactly.
		at_mdl_id		= tr.ReadString();
		df_mdl_id		= tr.ReadString();
		acce_atlas_name	= tr.ReadString();

	}

}
