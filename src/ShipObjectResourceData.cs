/*
 * Holds a resource type with a list of integer capacity ratios and a list of capacity model names,
 * keyed by id. It copies them through a text stream: the type as an int, then each list as its
 * count followed by its items.
 */
using System;
using System.IO;

[Serializable]
public class ShipObjectResourceData : IdRecord {

	public RESOURCE_TYPE		res_type;
	public int[]	capacity_ratios;
	public string[]	capacity_models;
	//=========================================================================
	public ShipObjectResourceData() : base(null) {}

	public ShipObjectResourceData( 
		int		_id, 
		RESOURCE_TYPE _res_type, 
		int[]	_capacity_ratios, 
		string[]	_capacity_models
	) : base( new IdKey(_id) ) {
		res_type		= _res_type;
		capacity_ratios = _capacity_ratios;
		capacity_models = _capacity_models;
	}
	//=========================================================================
	public override void TextWrite( TextWriter tw ){
		base.TextWrite( tw );

		tw.WriteInt32(	(int)res_type );
		int count		= 0;

		// For ratios {30, 70} this writes 2, 30, 70. The model list follows with its own count,
		// and nothing in the code requires the two counts to match.
		count			= capacity_ratios.Length;
		tw.WriteInt32(	count );
		for( int i = 0; i < count; i++ ) {
		tw.WriteInt32(	capacity_ratios[i] );
		}

		count			= capacity_models.Length;
		tw.WriteInt32(	count );
		for( int i = 0; i < count; i++ ) {
		tw.WriteString(	capacity_models[i] );
		}

	}
	//=========================================================================
	public override void TextRead( TextReader tr ){
		base.TextRead( tr );

		res_type		= (RESOURCE_TYPE)tr.ReadInt32();
		int count		= 0;

		count			= tr.ReadInt32();
		capacity_ratios	= new int[count];
		for( int i = 0; i < count; i++ ) {
			capacity_ratios[i]	= tr.ReadInt32();
		}

		count			= tr.ReadInt32();
		capacity_models	= new string[count];
		for( int i = 0; i < count; i++ ) {
			capacity_models[i]	= tr.ReadString();
		}

	}

}
