/*
 * Holds the battle profile of one unit type, keyed by id, and copies it to and from a text stream.
 * The constructor takes the yes/no options as ints and turns any value above 0 into true.
 * TextWrite stores them back as 1 or 0, and TextRead turns any nonzero int into true. Field order
 * in TextWrite and TextRead must agree, including the nested AttackPowerRate, which serializes
 * itself, the counted motion_list, and the three banner vectors written as x, y, z floats followed
 * by a frame number.
 */
using System;

using System.IO;

using UnityEngine;

[Serializable]
public class ClUnitTypeData : IdRecord {

	public UNIT_TYPE	unit_type;
	public float		offset_y;
	public string		motion_set;
	public BTL_TGT_TYPE	tgt;
	/// <summary>
	/// Flags such as this one arrive as ints in the constructor and are stored as bools.
	/// </summary>
	public bool			tgt_any;
	public BTL_MOVE_TYPE	move_type;
	public ATK_TYPE		atk_type;
	public OBJ_FIND_TYPE	find_type;
	public bool		ocean_atk;
	public bool		do_counter;
	public bool		cannoneer;	// SHIP_CANNON に設置できる
	public float	col_radius;
	public float	radius;
	public float	height;
	/// <summary>
	/// Written and read by its own TextWrite and TextRead in the middle of this record's stream.
	/// </summary>
	public AttackPowerRate	attack_power;
	public float	jump_r;
	public float	jump_v;
	public float	jump_ship_vy;
	public float	yure_pow;
	public int		attack_id;
	public int		attack_id2;
	public SEARCH_TYPE		search_type;
	public ATK_RANGE_TYPE	atk_range_type;
	public DEF_RANGE_TYPE	def_range_type;
	public RETURN_SHIP_TYPE	return_type_my_ship_ok;
	public RETURN_SHIP_TYPE	return_type_owner_ship_ok;
	public RETURN_SHIP_TYPE	return_type_both_ship_ng;
	public UNIT_AI_STOP		unit_ai_stop;
	public int		dead_eff;
	public string	player_dead_se;
	public string	dead_se;
	public string	hit_se;
	public float	hp_pos_y;
	public float	hp_disp_time;
	public float	tgt_cursor_pos_y;
	public float	dmg_y;
	public int		shadow_size;
	public string	icon_name;
	public string	ornament_name;
	/// <summary>
	/// Stored in the stream as a count followed by each motion as an int.
	/// </summary>
	public BTL_MOTION[]	motion_list;
	/// <summary>
	/// Stays zero until it is set by the full constructor or by TextRead.
	/// </summary>
	public Vector3	gacha_banner_pos = Vector3.zero;
	public Vector3	gacha_banner_rot = Vector3.zero;
	public Vector3	gacha_banner_scale = Vector3.zero;
	public int		gacha_banner_frame;


	//=========================================================================
	public ClUnitTypeData() : base(null) {}

	/// <summary>
	/// The five int flags become bools through 0 &lt; value: 1 or 2 give true, while 0 and -1 give
	/// false. The _gb_ arguments fill the gacha_banner fields.
	/// </summary>
	public ClUnitTypeData( 
		int		_id, 
		UNIT_TYPE _unit_type, 
		float	_offset_y, 
		string	_motion_set, 
		BTL_TGT_TYPE _tgt, 
		int		_tgt_any, 
		BTL_MOVE_TYPE _move_type, 
		ATK_TYPE _atk_type, 
		OBJ_FIND_TYPE _find_type, 
		int		_ocean_atk, 
		int		_do_counter, 
		int		_cannoneer,
		float	_col_radius, 
		float	_radius, 
		float	_height, 
		AttackPowerRate _attack_power, 
		float	_jump_r, 
		float	_jump_v, 
		float	_jump_ship_vy, 
		float	_yure_pow,
		int		_attack_id, 
		int		_attack_id2, 
		SEARCH_TYPE _search_type,
		ATK_RANGE_TYPE _atk_range_type, 
		DEF_RANGE_TYPE _def_range_type, 
		RETURN_SHIP_TYPE _return_type_my_ship_ok, 
		RETURN_SHIP_TYPE _return_type_owner_ship_ok, 
		RETURN_SHIP_TYPE _return_type_both_ship_ng,
		UNIT_AI_STOP _unit_ai_stop,
		int		_dead_eff,
		string	_player_dead_se,
		string	_dead_se,
		string	_hit_se,
		float	_hp_pos_y,
		float	_hp_disp_time,
		float	_tgt_cursor_pos_y,
		float	_dmg_y,
		int		_shadow_size,
		string	_icon_name,
		string	_ornament_name,
		BTL_MOTION[]	_motion_list,
		Vector3 _gb_pos,
		Vector3 _gb_rot,
		Vector3 _gb_scale,
		int		_gb_anim_frame
	) : base( new IdKey(_id) ) {
		unit_type		= _unit_type;
		offset_y		= _offset_y;
		motion_set		= _motion_set;
		tgt				= _tgt;
		tgt_any			= (0 < _tgt_any);
		move_type		= _move_type;
		atk_type		= _atk_type;
		find_type		= _find_type;
		ocean_atk		= (0 < _ocean_atk);
		do_counter		= (0 < _do_counter);
		cannoneer		= (0 < _cannoneer);
		col_radius		= _col_radius;
		radius			= _radius;
		height			= _height;
		// TextRead later assigns a new AttackPowerRate instead of reusing this value.
		attack_power	= _attack_power;
		jump_r			= _jump_r;
		jump_v			= _jump_v;
		jump_ship_vy	= _jump_ship_vy;
		yure_pow		= _yure_pow;
		attack_id		= _attack_id;
		attack_id2		= _attack_id2;
		search_type		= _search_type;
		atk_range_type	= _atk_range_type;
		def_range_type	= _def_range_type;
		return_type_my_ship_ok		= _return_type_my_ship_ok;
		return_type_owner_ship_ok	= _return_type_owner_ship_ok;
		return_type_both_ship_ng	= _return_type_both_ship_ng;
		unit_ai_stop	= _unit_ai_stop;
		dead_eff		= _dead_eff;
		player_dead_se	= _player_dead_se;
		dead_se			= _dead_se;
		hit_se			= _hit_se;
		hp_pos_y		= _hp_pos_y;
		hp_disp_time	= _hp_disp_time;
		tgt_cursor_pos_y= _tgt_cursor_pos_y;
		dmg_y			= _dmg_y;
		shadow_size		= _shadow_size;
		icon_name		= _icon_name;
		ornament_name	= _ornament_name;
		motion_list		= _motion_list;
		// Vector3 is a struct, so these fields hold copies of the arguments.
		gacha_banner_pos = _gb_pos;
		gacha_banner_rot = _gb_rot;
		gacha_banner_scale = _gb_scale;
		gacha_banner_frame = _gb_anim_frame;
	}
	//=========================================================================
	public override void TextWrite( TextWriter tw ){
		base.TextWrite( tw );

		tw.WriteInt32(	(int)unit_type );
		tw.WriteFloat( 	offset_y );
		tw.WriteString( motion_set );
		tw.WriteInt32(	(int)tgt );
		// Convert.ToInt32 turns true into 1 and false into 0, so the stream only ever holds those
		// two values for flags.
		tw.WriteInt32(	Convert.ToInt32(tgt_any)  );
		tw.WriteInt32(	(int)move_type );
		tw.WriteInt32(	(int)atk_type );
		tw.WriteInt32(	(int)find_type );
		tw.WriteInt32(	Convert.ToInt32(ocean_atk) );
		tw.WriteInt32(	Convert.ToInt32(do_counter) );
		tw.WriteInt32(	Convert.ToInt32(cannoneer) );
		tw.WriteFloat( 	col_radius);
		tw.WriteFloat( 	radius);
		tw.WriteFloat( 	height);

		// The nested record writes its own fields here. Its size in the stream is whatever
		// AttackPowerRate.TextWrite emits, and TextRead must call its counterpart at the same
		// point.
		attack_power.TextWrite( tw );

		tw.WriteFloat(	jump_r );
		tw.WriteFloat(	jump_v );
		tw.WriteFloat(	jump_ship_vy );
		tw.WriteFloat(	yure_pow );
		tw.WriteInt32(	attack_id );
		tw.WriteInt32(	attack_id2 );
		tw.WriteInt32(	(int)search_type );
		tw.WriteInt32(	(int)atk_range_type );
		tw.WriteInt32(	(int)def_range_type );
		tw.WriteInt32(	(int)return_type_my_ship_ok );
		tw.WriteInt32(	(int)return_type_owner_ship_ok );
		tw.WriteInt32(	(int)return_type_both_ship_ng );
		tw.WriteInt32(	(int)unit_ai_stop );
		tw.WriteInt32(	dead_eff );
		tw.WriteString(	player_dead_se );
		tw.WriteString(	dead_se );
		tw.WriteString(	hit_se );
		tw.WriteFloat(	hp_pos_y );
		tw.WriteFloat(	hp_disp_time );
		tw.WriteFloat(	tgt_cursor_pos_y );
		tw.WriteFloat(	dmg_y );
		tw.WriteInt32(	shadow_size );
		tw.WriteString(	icon_name );
		tw.WriteString(	ornament_name );

		// The count goes first so TextRead can size the array; a three-motion list writes 3
		// followed by three ints.
		int motion_count = motion_list.Length;
		tw.WriteInt32( motion_count );
		for( int i = 0; i < motion_count; i++ )
			tw.WriteInt32( (int)motion_list[i] );

		// Each vector goes out as three floats, x then y then z: position first, then rotation,
		// then scale.
		tw.WriteFloat ( gacha_banner_pos.x );
		tw.WriteFloat ( gacha_banner_pos.y );
		tw.WriteFloat ( gacha_banner_pos.z );

		tw.WriteFloat ( gacha_banner_rot.x );
		tw.WriteFloat ( gacha_banner_rot.y );
		tw.WriteFloat ( gacha_banner_rot.z );

		tw.WriteFloat ( gacha_banner_scale.x );
		tw.WriteFloat ( gacha_banner_scale.y );
		tw.WriteFloat ( gacha_banner_scale.z );

		// This is the last value of the record, and TextRead reads it last too.
		tw.WriteInt32 ( gacha_banner_frame );

	}

	//=========================================================================
	public override void TextRead( TextReader tr ){
		base.TextRead( tr );

		// Reads the fields in exactly the order TextWrite wrote them. The enum casts do not check
		// that the int is a defined member.
		unit_type			= (UNIT_TYPE)tr.ReadInt32();
		offset_y			= tr.ReadFloat();
		motion_set			= tr.ReadString();
		tgt					= (BTL_TGT_TYPE)tr.ReadInt32();
		// Convert.ToBoolean gives true for any nonzero int, so a stored 1 comes back true and a
		// stored 0 comes back false.
		tgt_any				= Convert.ToBoolean( tr.ReadInt32() );
		move_type			= (BTL_MOVE_TYPE)tr.ReadInt32();
		atk_type			= (ATK_TYPE)tr.ReadInt32();
		find_type			= (OBJ_FIND_TYPE)tr.ReadInt32();
		ocean_atk			= Convert.ToBoolean( tr.ReadInt32() );
		do_counter			= Convert.ToBoolean( tr.ReadInt32() );
		cannoneer			= Convert.ToBoolean( tr.ReadInt32() );
		col_radius			= tr.ReadFloat();
		radius				= tr.ReadFloat();
		height				= tr.ReadFloat();

		// A fresh instance is created before its TextRead fills it from the stream.
		attack_power		= new AttackPowerRate();
		attack_power.TextRead( tr );

		jump_r				= tr.ReadFloat();
		jump_v				= tr.ReadFloat();
		jump_ship_vy		= tr.ReadFloat();
		yure_pow			= tr.ReadFloat();
		attack_id			= tr.ReadInt32();
		attack_id2			= tr.ReadInt32();
		search_type			= (SEARCH_TYPE)tr.ReadInt32();
		atk_range_type		= (ATK_RANGE_TYPE)tr.ReadInt32();
		def_range_type		= (DEF_RANGE_TYPE)tr.ReadInt32();
		return_type_my_ship_ok	= (RETURN_SHIP_TYPE)tr.ReadInt32();
		return_type_owner_ship_ok	= (RETURN_SHIP_TYPE)tr.ReadInt32();
		return_type_both_ship_ng	= (RETURN_SHIP_TYPE)tr.ReadInt32();
		unit_ai_stop		= (UNIT_AI_STOP)tr.ReadInt32();
		dead_eff			= tr.ReadInt32();
		player_dead_se		= tr.ReadString();
		dead_se				= tr.ReadString();
		hit_se				= tr.ReadString();
		hp_pos_y			= tr.ReadFloat();
		hp_disp_time		= tr.ReadFloat();
		tgt_cursor_pos_y	= tr.ReadFloat();
		dmg_y				= tr.ReadFloat();
		shadow_size			= tr.ReadInt32();
		icon_name			= tr.ReadString();
		ornament_name		= tr.ReadString();

		// A count of 0 gives an empty array, and a negative count makes the array creation throw
		// OverflowException.
		int motion_count	= tr.ReadInt32();
		motion_list			= new BTL_MOTION[motion_count];
		for( int i = 0; i < motion_count; i++ )
			motion_list[i]	= (BTL_MOTION)tr.ReadInt32();

			// The components are read into a local vector and then assigned whole. The reads must
			// stay in x, y, z order to match TextWrite.
			Vector3 gbpos1 = Vector3.zero;
		gbpos1.x = tr.ReadFloat();
		gbpos1.y = tr.ReadFloat();
		gbpos1.z = tr.ReadFloat();
		gacha_banner_pos	= gbpos1;

		// Rotation follows position and uses the same three-float layout.
		Vector3 gbpos2 = Vector3.zero;
		gbpos2.x = tr.ReadFloat();
		gbpos2.y = tr.ReadFloat();
		gbpos2.z = tr.ReadFloat();
		gacha_banner_rot	= gbpos2;

		// Scale comes third, followed by the frame number.
		Vector3 gbpos3 = Vector3.zero;
		gbpos3.x = tr.ReadFloat();
		gbpos3.y = tr.ReadFloat();
		gbpos3.z = tr.ReadFloat();
		gacha_banner_scale	= gbpos3;

		gacha_banner_frame	= tr.ReadInt32();
	}

}
