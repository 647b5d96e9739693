/*
 * Holds the battle settings of one ship object, keyed by id, and moves them through a text stream.
 * TextWrite and TextRead walk the fields in one fixed sequence: scalars, enums as ints, strings,
 * and three arrays, each written as a count followed by its items. The last array hands each
 * element to SkillPassiveOneData's own TextWrite and TextRead. The two methods must list fields
 * identically, or every later value is read from the wrong position. A record made by the
 * parameterless constructor has null arrays until TextRead fills them.
 */
using System;
using System.IO;

[Serializable]
public class ClShipObjectData : IdRecord {

	public string	code_name;
	public BTL_OBJ_COLI_TYPE		coli_type;
	public float	height;
	public float	radius;
	public BTL_MOVE_TYPE	move_type;
	public ATK_TYPE	atk_type;
	public SHIP_OBJ_TYPE		ship_obj_type;
	public SHIP_OBJ_FACILITY	ship_obj_facility;
	public SHIP_OBJ_TURN_TYPE	ship_obj_turn_type;
	public int		no_tgt;
	public int		no_hp;
	public int		no_damage;
	public int		force_avoid;
	public int		sub_ship_obj_id;
	public int		weapon_id;
	public SHIP_OBJ_TRAP_ID		trap_id;
	public SHIP_OBJ_RES_ID		resource_id;
	public SHIP_OBJ_RAM_ID		ram_id;
	public int		fly_id;
	/// <summary>
	/// Variable length; stored in the stream as a count and then each id.
	/// </summary>
	public int[]	skill_weapon_id;
	public int[]	psv_skill_weapon_id;
	public int		damage_eff;
	public int		critical_eff;
	public int		half_broken_eff;
	public int		broken_eff;
	public string	dead_se;
	public string	hit_se;
	public int		status_change;
	public RECOVER_DATA recover_data;
	public int		broken_atk;//特殊攻撃
	public float	hp_pos_y;
	public float	hp_disp_time;
	public float	tgt_cursor_pos_y;
	public float	dmg_y;
	public int		obj_caption_uid;
	/// <summary>
	/// Each element serializes itself, and TextRead creates a fresh SkillPassiveOneData for each
	/// slot.
	/// </summary>
	public SkillPassiveOneData[]	passive_data;

	//=========================================================================
	public ClShipObjectData() : base(null) {}

	/// <summary>
	/// Copies each argument into its field. The arrays are stored by reference, not copied, so
	/// later changes made by the caller show up in this record.
	/// </summary>
	public ClShipObjectData( 
		int		_id, 
		string	_code_name, 
		BTL_OBJ_COLI_TYPE _coli_type, 
		float	_height, 
		float	_radius, 
		BTL_MOVE_TYPE _move_type, 
		ATK_TYPE _atk_type, 
		SHIP_OBJ_TYPE _ship_obj_type, 
		SHIP_OBJ_FACILITY _ship_obj_facility, 
		SHIP_OBJ_TURN_TYPE _ship_obj_turn_type, 
		int		_no_tgt, 
		int		_no_hp, 
		int		_no_damage, 
		int		_force_avoid, 
		int		_sub_ship_obj_id, 
		int		_weapon_id, 
		SHIP_OBJ_TRAP_ID _trap_id, 
		SHIP_OBJ_RES_ID _resource_id, 
		SHIP_OBJ_RAM_ID _ram_id,
		int		_fly_id,	
		int[]	_skill_weapon_id, 
		int[]	_psv_skill_weapon_id, 
		int		_damage_eff, 
		int		_critical_eff, 
		int		_half_broken_eff, 
		int		_broken_eff, 
		string	_dead_se, 
		string	_hit_se, 
		int		_status_change, 
		RECOVER_DATA _recover_data, 
		int		_broken_atk, 
		float	_hp_pos_y, 
		float	_hp_disp_time, 
		float	_tgt_cursor_pos_y, 
		float	_dmg_y, 
		int		_obj_caption_uid, 
		SkillPassiveOneData[]	_passive_data

	) : base( new IdKey(_id) ) {

		code_name			= _code_name;
		coli_type			= _coli_type;
		height				= _height;
		radius				= _radius;
		move_type			= _move_type;
		atk_type			= _atk_type;
		ship_obj_type		= _ship_obj_type;
		ship_obj_facility	= _ship_obj_facility;
		ship_obj_turn_type	= _ship_obj_turn_type;
		no_tgt				= _no_tgt;
		no_hp				= _no_hp;
		no_damage			= _no_damage;
		force_avoid			= _force_avoid;
		sub_ship_obj_id		= _sub_ship_obj_id;
		weapon_id			= _weapon_id;
		trap_id				= _trap_id;
		resource_id			= _resource_id;
		ram_id				= _ram_id;
		fly_id				= _fly_id;
		skill_weapon_id		= _skill_weapon_id;
		psv_skill_weapon_id	= _psv_skill_weapon_id;
		damage_eff			= _damage_eff;
		critical_eff		= _critical_eff;
		half_broken_eff		= _half_broken_eff;
		broken_eff			= _broken_eff;
		dead_se				= _dead_se;
		hit_se				= _hit_se;
		status_change		= _status_change;
		recover_data		= _recover_data;
		broken_atk			= _broken_atk;
		hp_pos_y			= _hp_pos_y;
		hp_disp_time		= _hp_disp_time;
		tgt_cursor_pos_y	= _tgt_cursor_pos_y;
		dmg_y				= _dmg_y;
		obj_caption_uid		= _obj_caption_uid;
		passive_data		= _passive_data;

	}
	//=========================================================================
	public override void TextWrite( TextWriter tw ){
		base.TextWrite( tw );

		tw.WriteString(	code_name );
		// Every enum is written as its underlying int value and cast back on read.
		tw.WriteInt32( 	(int)coli_type );
		tw.WriteFloat( 	height );
		tw.WriteFloat( 	radius );
		tw.WriteInt32( 	(int)move_type );
		tw.WriteInt32( 	(int)atk_type );
		tw.WriteInt32( 	(int)ship_obj_type );
		tw.WriteInt32( 	(int)ship_obj_facility );
		tw.WriteInt32( 	(int)ship_obj_turn_type );
		tw.WriteInt32(	no_tgt );
		tw.WriteInt32(	no_hp );
		tw.WriteInt32(	no_damage );
		tw.WriteInt32(	force_avoid );
		tw.WriteInt32(	sub_ship_obj_id );
		tw.WriteInt32(	weapon_id );
		tw.WriteInt32( 	(int)trap_id );
		tw.WriteInt32( 	(int)resource_id );
		tw.WriteInt32( 	(int)ram_id );
		tw.WriteInt32(	fly_id );

		// A count goes before the items so TextRead can size the array; for skill_weapon_id {5, 9}
		// the stream gets 2, 5, 9. The array must be non-null here, since its Length is read.
		int count = skill_weapon_id.Length;
		tw.WriteInt32( count );
		for( int i = 0; i < count; i++ )
			tw.WriteInt32( skill_weapon_id[i] );

		// Same count-then-items layout; an empty array writes just 0.
		count = psv_skill_weapon_id.Length;
		tw.WriteInt32( count );
		for( int i = 0; i < count; i++ )
			tw.WriteInt32( psv_skill_weapon_id[i] );

		tw.WriteInt32(	damage_eff );
		tw.WriteInt32(	critical_eff );
		tw.WriteInt32(	half_broken_eff );
		tw.WriteInt32(	broken_eff );
		tw.WriteString(	dead_se );
		tw.WriteString(	hit_se );
		tw.WriteInt32(	status_change );
		tw.WriteInt32( 	(int)recover_data );
		tw.WriteInt32(	broken_atk );
		tw.WriteFloat(	hp_pos_y );
		tw.WriteFloat(	hp_disp_time );
		tw.WriteFloat(	tgt_cursor_pos_y );
		tw.WriteFloat(	dmg_y );
		tw.WriteInt32(	obj_caption_uid );

		// The count goes first, then each element writes its own fields in turn, so the element
		// format is whatever SkillPassiveOneData.TextWrite emits.
		count = passive_data.Length;
		tw.WriteInt32( count );
		for( int i = 0; i < count; i++ )
			passive_data[i].TextWrite( tw );

	}

	//=========================================================================
	public override void TextRead( TextReader tr ){
		// The base part is read first, mirroring TextWrite.
		base.TextRead( tr );

		code_name		= tr.ReadString();
		// The cast does not validate the int against the enum's defined members.
		coli_type		= (BTL_OBJ_COLI_TYPE)tr.ReadInt32();
		height			= tr.ReadFloat();
		radius			= tr.ReadFloat();
		move_type		= (BTL_MOVE_TYPE)tr.ReadInt32();
		atk_type		= (ATK_TYPE)tr.ReadInt32();
		ship_obj_type	= (SHIP_OBJ_TYPE)tr.ReadInt32();
		ship_obj_facility = (SHIP_OBJ_FACILITY)tr.ReadInt32();
		ship_obj_turn_type = (SHIP_OBJ_TURN_TYPE)tr.ReadInt32();
		no_tgt			= tr.ReadInt32();
		no_hp			= tr.ReadInt32();
		no_damage		= tr.ReadInt32();
		force_avoid		= tr.ReadInt32();
		sub_ship_obj_id = tr.ReadInt32();
		weapon_id		= tr.ReadInt32();
		trap_id			= (SHIP_OBJ_TRAP_ID)tr.ReadInt32();
		resource_id		= (SHIP_OBJ_RES_ID)tr.ReadInt32();
		ram_id			= (SHIP_OBJ_RAM_ID)tr.ReadInt32();
		fly_id			= tr.ReadInt32();

		// The count read here sizes the new array. A count of 0 gives an empty array rather than
		// null, and a negative count makes new int[count] throw OverflowException.
		int count		= tr.ReadInt32();
		skill_weapon_id	= new int[count];
		for( int i = 0; i < count; i++ )
			skill_weapon_id[i]	= tr.ReadInt32();

		// The second array follows directly after the first array's items.
		count			= tr.ReadInt32();
		psv_skill_weapon_id	= new int[count];
		for( int i = 0; i < count; i++ )
			psv_skill_weapon_id[i]	= tr.ReadInt32();

		// The fields after the two arrays resume the fixed layout, so their position in the stream
		// depends on both counts read above.
		damage_eff		= tr.ReadInt32();
		critical_eff	= tr.ReadInt32();
		half_broken_eff	= tr.ReadInt32();
		broken_eff		= tr.ReadInt32();
		dead_se			= tr.ReadString();
		hit_se			= tr.ReadString();
		status_change	= tr.ReadInt32();
		recover_data	= (RECOVER_DATA)tr.ReadInt32();
		broken_atk		= tr.ReadInt32();
		hp_pos_y		= tr.ReadFloat();
		hp_disp_time	= tr.ReadFloat();
		tgt_cursor_pos_y = tr.ReadFloat();
		dmg_y			= tr.ReadFloat();
		obj_caption_uid	= tr.ReadInt32();

		count			= tr.ReadInt32();
		// Each slot needs its own instance before TextRead can fill it, since a new array holds
		// only nulls.
		passive_data	= new SkillPassiveOneData[count];
		for( int i = 0; i < count; i++ ) {
			passive_data[i]	= new SkillPassiveOneData();
			passive_data[i].TextRead( tr );
		}
	}
}
