/*
 * Holds the per-level settings of a ship object, keyed by id and level: a model name, two grid
 * ranges, a texture name, and six tap_col floats (a size and an offset on x, y and z). TextWrite
 * emits the base record and then these ten fields in declaration order, and TextRead reads them
 * back in the same order.
 */
using System;
using System.IO;

[Serializable]
public class ClShipObjectLevelData : LevelRecord {

	public string	mdl;
	public int		grid_range_h;
	public int		grid_range_w;
	public string	texture_name;
	public float	tap_col_size_x;
	public float	tap_col_size_y;
	public float	tap_col_size_z;
	public float	tap_col_offset_x;
	public float	tap_col_offset_y;
	public float	tap_col_offset_z;

	//=========================================================================
	public ClShipObjectLevelData() : base(null) {}

	/// <summary>
	/// The key combines _id and _level, and the remaining ten arguments map one to one onto fields.
	/// </summary>
	public ClShipObjectLevelData( 
		int		_id, 
		int		_level, 
		string	_mdl, 
		int		_grid_range_h, 
		int		_grid_range_w, 
		string	_texture_name, 
		float	_tap_col_size_x, 
		float	_tap_col_size_y, 
		float	_tap_col_size_z, 
		float	_tap_col_offset_x, 
		float	_tap_col_offset_y, 
		float	_tap_col_offset_z
	) : base( new LevelKey(_id, _level) ) {

		mdl				= _mdl;
		grid_range_h	= _grid_range_h;
		grid_range_w	= _grid_range_w;
		texture_name	= _texture_name;
		tap_col_size_x	= _tap_col_size_x;
		tap_col_size_y	= _tap_col_size_y;
		tap_col_size_z	= _tap_col_size_z;
		tap_col_offset_x= _tap_col_offset_x;
		tap_col_offset_y= _tap_col_offset_y;
		tap_col_offset_z= _tap_col_offset_z;

	}
	//=========================================================================
	public override void TextWrite( TextWriter tw ){
		base.TextWrite( tw );

		tw.WriteString(	mdl );
		tw.WriteInt32(	grid_range_h );
		tw.WriteInt32(	grid_range_w );
		tw.WriteString(	texture_name );
		// The sizes for x, y and z come before the three offsets, and TextRead keeps that
		// grouping.
		tw.WriteFloat( 	tap_col_size_x );
		tw.WriteFloat( 	tap_col_size_y );
		tw.WriteFloat( 	tap_col_size_z );
		tw.WriteFloat( 	tap_col_offset_x );
		tw.WriteFloat( 	tap_col_offset_y );
		tw.WriteFloat( 	tap_col_offset_z );

	}

	//=========================================================================
	public override void TextRead( TextReader tr ){
		base.TextRead( tr );

		// The read order matches TextWrite: strings and ints first, then the six floats.
		mdl				= tr.ReadString();
		grid_range_h	= tr.ReadInt32();
		grid_range_w	= tr.ReadInt32();
		texture_name	= tr.ReadString();
		tap_col_size_x	= tr.ReadFloat();
		tap_col_size_y	= tr.ReadFloat();
		tap_col_size_z	= tr.ReadFloat();
		tap_col_offset_x	= tr.ReadFloat();
		tap_col_offset_y	= tr.ReadFloat();
		tap_col_offset_z	= tr.ReadFloat();

	}

}
