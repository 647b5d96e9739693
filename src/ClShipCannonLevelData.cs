/*
 * Holds one texture name per cannon id and level, keyed by a LevelKey built from both numbers, and
 * copies it to and from a text stream after the base record's own part.
 */
using System;
using System.IO;

using UnityEngine;

//*************************************************************************
//*************************************************************************
[Serializable]
public class ClShipCannonLevelData : LevelRecord {

	public string	texture_name;

	//=========================================================================
	public ClShipCannonLevelData() : base(null) {}

	public ClShipCannonLevelData( 
		int		_id, 
		int		_level, 
		string	_texture_name
	) : base( new LevelKey(_id, _level) ) {

		texture_name	= _texture_name;
	}

	//=========================================================================
	public override void TextWrite( TextWriter tw ){
		base.TextWrite( tw );

		tw.WriteString(	texture_name );

	}

	//=========================================================================
	public override void TextRead( TextReader tr ){
		base.TextRead( tr );

		// Read at the same position where TextWrite writes it, right after the base record.
		texture_name	= tr.ReadString();

	}

}
