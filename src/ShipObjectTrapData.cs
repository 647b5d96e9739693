/*
 * Holds one trap's settings keyed by id: an attack id, a detection range, a target type, a
 * default-visible flag and a boot interval. It copies them to and from a text stream in that
 * order.
 */
using System;
using System.IO;

[Serializable]
public class ShipObjectTrapData : IdRecord {

	public int		attack_id;
	public float	detect_range;
	public BTL_TGT_TYPE	tgt_type;
	public bool		visible_default;
	public float	boot_interval;

	//=========================================================================
	public ShipObjectTrapData() : base(null) {}

	public ShipObjectTrapData( 
		int		_id, 
		int		_attack_id, 
		float	_detect_range,
		BTL_TGT_TYPE  _tgt_type, 
		int		_visible_default,
		float	_boot_interval
	) : base( new IdKey(_id) )  {
		attack_id	= _attack_id;
		detect_range = _detect_range;
		tgt_type	= _tgt_type;
		// Any positive int gives true, and 0 or a negative value gives false.
		visible_default	= (0 < _visible_default)? true : false;
		boot_interval = _boot_interval;
	}
	//=========================================================================
	public override void TextWrite( TextWriter tw ){
		base.TextWrite( tw );

		tw.WriteInt32( 	attack_id );
		tw.WriteFloat( 	detect_range );
		tw.WriteInt32(	(int)tgt_type );
		// The flag is stored as 1 or 0, and TextRead treats any value above 0 as true, so the
		// round trip keeps it.
		tw.WriteInt32(	(visible_default)? 1 : 0 );
		tw.WriteFloat(	boot_interval );
	}

	//=========================================================================
	public override void TextRead( TextReader tr ){
		base.TextRead( tr );

		attack_id		= tr.ReadInt32();
		detect_range	= tr.ReadFloat();
		tgt_type		= ( BTL_TGT_TYPE)tr.ReadInt32();
		visible_default	= (0 < tr.ReadInt32())? true : false;
		boot_interval	= tr.ReadFloat();
	}

}
