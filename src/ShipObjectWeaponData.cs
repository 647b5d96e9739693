/*
 * Holds one ship object weapon's attack settings, keyed by id: an attack value, a condition type
 * with three condition attacks, motion and timing values, target and search options, and two
 * moving-attack ints. TextRead and TextWrite handle the same twenty-two fields in the same order.
 * TextRead appears first in the class, but the stream layout is set by the field sequence, not by
 * where the methods sit.
 */
using System;
using System.IO;

[Serializable]
public class ShipObjectWeaponData : IdRecord {

	public int		attack;
	public WEAPON_CONDITION_TYPE	condition_type;
	public int		condition_attack1;
	public int		condition_attack2;
	public int		condition_attack3;
	public string	atk_motion;
	public float	yure;
	public float	osi;
	public int		attack_frame;
	public bool		use_find_tgt;
	public BTL_TGT_TYPE	tgt_type;
	public bool		tgt_any;
	public OBJ_FIND_TYPE		find_type;
	public SEARCH_TYPE			search_type;
	public float	search_range_out;
	public float	search_range_in;
	public float	search_range_height;
	public float	search_range_low;
	public float	rand_range;
	public float	attack_kaku;
	public int		atk_during_moving;
	public int		atk_moving_ship;

	//=========================================================================
	public ShipObjectWeaponData() : base(null) {}

	/// <summary>
	/// The two int flags _use_find_tgt and _tgt_any become true only when they are above 0, while
	/// _atk_during_moving and _atk_moving_ship stay ints.
	/// </summary>
	public ShipObjectWeaponData( 
		int		_id, 
		int		_attack, 
		WEAPON_CONDITION_TYPE _condition_type, 
		int		_condition_attack1, 
		int		_condition_attack2, 
		int		_condition_attack3, 
		string	_atk_motion, 
		float	_yure, 
		float	_osi, 
		int		_attack_frame, 
		int		_use_find_tgt, 
		BTL_TGT_TYPE _tgt_type, 
		int		_tgt_any, 
		OBJ_FIND_TYPE _find_type, 
		SEARCH_TYPE _search_type, 
		float	_search_range_out, 
		float	_search_range_in, 
		float	_search_range_height, 
		float	_search_range_low, 
		float	_rand_range, 
		float	_attack_kaku, 
		int	_atk_during_moving, 
		int		_atk_moving_ship
	) : base( new IdKey(_id) ) {

		attack				= _attack;
		condition_type		= _condition_type;
		condition_attack1	= _condition_attack1;
		condition_attack2	= _condition_attack2;
		condition_attack3	= _condition_attack3;
		atk_motion			= _atk_motion;
		yure				= _yure;
		osi					= _osi;
		attack_frame		= _attack_frame;
		use_find_tgt		= (0 < _use_find_tgt);
		tgt_type			= _tgt_type;
		tgt_any				= (0 < _tgt_any);
		find_type			= _find_type;
		search_type			= _search_type;
		// The order of assignment here does not matter; only the read and write order fixes the
		// stream layout.
		search_range_in		= _search_range_in;
		search_range_out	= _search_range_out;
		search_range_height	= _search_range_height;
		search_range_low	= _search_range_low;
		rand_range			= _rand_range;
		attack_kaku			= _attack_kaku;
		atk_during_moving	= _atk_during_moving;
		atk_moving_ship		= _atk_moving_ship;
	}
	//=========================================================================
	public override void TextRead( TextReader tr ){
		// The base part is read first, then the fields in the same sequence TextWrite uses.
		// Swapping any two breaks every value after them.
		base.TextRead( tr );

		attack				= tr.ReadInt32();
		// The cast back to WEAPON_CONDITION_TYPE does not check that the int is a defined member.
		condition_type		= (WEAPON_CONDITION_TYPE)tr.ReadInt32();
		condition_attack1	= tr.ReadInt32();
		condition_attack2	= tr.ReadInt32();
		condition_attack3	= tr.ReadInt32();
		atk_motion			= tr.ReadString();
		yure				= tr.ReadFloat();
		osi					= tr.ReadFloat();
		attack_frame		= tr.ReadInt32();
		// Convert.ToBoolean turns any nonzero int into true.
		use_find_tgt		= Convert.ToBoolean( tr.ReadInt32() );
		tgt_type			= (BTL_TGT_TYPE)tr.ReadInt32();
		tgt_any				= Convert.ToBoolean( tr.ReadInt32() );
		find_type			= (OBJ_FIND_TYPE)tr.ReadInt32();
		search_type			= (SEARCH_TYPE)tr.ReadInt32();
		// The out range is read before the in range, then height and low, matching TextWrite.
		search_range_out	= tr.ReadFloat();
		search_range_in		= tr.ReadFloat();
		search_range_height	= tr.ReadFloat();
		search_range_low	= tr.ReadFloat();
		rand_range			= tr.ReadFloat();
		attack_kaku			= tr.ReadFloat();
		atk_during_moving	= tr.ReadInt32();
		atk_moving_ship		= tr.ReadInt32();
	}
	//=========================================================================
	public override void TextWrite( TextWriter tw ){
		base.TextWrite( tw );

		tw.WriteInt32( 	attack );
		tw.WriteInt32( 	(int)condition_type );
		tw.WriteInt32(	condition_attack1 );
		tw.WriteInt32(	condition_attack2 );
		tw.WriteInt32(	condition_attack3 );
		tw.WriteString(	atk_motion );
		tw.WriteFloat( 	yure );
		tw.WriteFloat( 	osi );
		tw.WriteInt32(	attack_frame );
		// Convert.ToInt32 writes true as 1 and false as 0.
		tw.WriteInt32(	Convert.ToInt32(use_find_tgt)  );
		tw.WriteInt32(	(int)tgt_type );
		tw.WriteInt32(	Convert.ToInt32(tgt_any)  );
		tw.WriteInt32( 	(int)find_type );
		tw.WriteInt32( 	(int)search_type );
		// Four search range floats, in the order out, in, height, low.
		tw.WriteFloat( 	search_range_out );
		tw.WriteFloat( 	search_range_in );
		tw.WriteFloat( 	search_range_height );
		tw.WriteFloat( 	search_range_low );
		tw.WriteFloat( 	rand_range );
		tw.WriteFloat( 	attack_kaku );
		// These two stay plain ints in both directions, unlike the flags above.
		tw.WriteInt32( 	atk_during_moving );
		tw.WriteInt32( 	atk_moving_ship );
	}
}
