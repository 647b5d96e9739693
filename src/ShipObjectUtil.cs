/*
 * Builds the localized name, caption and stat strings that describe a ship object and its ship's
 * main cannon, reading rows from the client tables in DataTableManager and the server tables in
 * BaseDataManager. GetParamDic walks the SHIP_OBJ_INFO_TYPE values, sends each one through
 * GetParameter to a per-stat formatter, and keeps only the non-empty results, keyed by the
 * localized title from GetParamTitle. Most formatters come in pairs: an id-and-level overload does
 * the table lookups and a data overload does the formatting, usually returning an empty string
 * when a row or value is missing. Plain numbers such as HP, attack, range, recovery and capacity
 * go through GetParamStr, which can swap the number for a tiered label, while passive bonuses
 * become a percentage through BtlFunc.ToPercentage. The class has no fields, so calls share no
 * state and may come in any order.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


/// <summary>
/// Derives from MonoBehaviour, yet every member is static, so callers go through the class name and
/// need no instance in a scene.
/// </summary>
public class ShipObjectUtil : MonoBehaviour {



	/// <summary>
	/// Reads the name from the server-side object table, not from the client table that GetFlavor
	/// uses; an unknown id gives an empty string.
	/// </summary>
	public static string GetObjName ( int obj_id )
	{
		SvShipObjectData cl_obj_data = BaseDataManager.GetSvShipObjectData( obj_id ) ;

		if ( cl_obj_data != null )
		{
			return cl_obj_data.obj_name ;
		}
		
		return string.Empty ;
	}



	public static string GetFlavor ( int obj_id )
	{
		ClShipObjectData cl_obj_data = DataTableManager.GetData<ClShipObjectData>( obj_id ) ;

		if ( cl_obj_data != null )
		{
			// The caption is stored as a text uid, so it is resolved through
			// DataTableManager.GetText rather than through Localization.
			return DataTableManager.GetText( cl_obj_data.obj_caption_uid ) ;
		}

		return string.Empty ;
	}

	/// <summary>
	/// ship_id and ship_level matter only for the RESOURCE row; with their default of -1 that row's
	/// ship-level lookup is made with -1 ids, and an empty result simply leaves the row out.
	/// </summary>
	public static Dictionary<string, string> GetParamDic (int obj_id, int obj_level, int ship_id = -1, int ship_level = -1)
	{
		Dictionary<string, string> return_dic = new Dictionary<string, string >();

		// パラメータタイプの数だけループ
		int param_type_count = Enum.GetValues( typeof( SHIP_OBJ_INFO_TYPE) ).Length ;

		// Indices 0 to count-1 are cast straight to the enum, so the loop covers the enum's
		// members only as far as their values run contiguously from 0.
		for ( int i = 0 ; i < param_type_count; ++i )
		{
			string value = GetParameter( (SHIP_OBJ_INFO_TYPE)i, obj_id, obj_level, ship_id, ship_level );
			// パラメータが無いものは表示しない
			if ( value != string.Empty )
			{
				// Dictionary.Add throws if two types produce the same title, so each type that can
				// return a value needs its own distinct title text.
				return_dic.Add( GetParamTitle( (SHIP_OBJ_INFO_TYPE)i ), value );
			}
		}
		
		return return_dic ;
	}

	/// <summary>
	/// RANGE and INTERVAL ignore the level, RESOURCE uses the ship id and level instead of the
	/// object level, and the other types use obj_id with obj_level.
	/// </summary>
	public static string GetParameter ( SHIP_OBJ_INFO_TYPE type, int obj_id, int obj_level, int ship_id = -1, int ship_level = -1 )
	{
		string return_param = string.Empty ;

		switch ( type )
		{
		case SHIP_OBJ_INFO_TYPE.HP :	
			return_param = GetHpStr( obj_id, obj_level ) ;		
			break ;
		case SHIP_OBJ_INFO_TYPE.ATTACK : 
			return_param = GetAtkStr( obj_id, obj_level ) 	 ;
			break ;
		case SHIP_OBJ_INFO_TYPE.RANGE : 
			return_param = GetRangeStr( obj_id )		 ;
			break ;
		case SHIP_OBJ_INFO_TYPE.INTERVAL :
			return_param = GetIntervalStr( obj_id )		 ;		
			break ;
		case SHIP_OBJ_INFO_TYPE.RECOVERY : 
			return_param = GetRecoveryStr( obj_id, obj_level )	 ;
			break ;
		case SHIP_OBJ_INFO_TYPE.RESOURCE : 
			return_param = GetResourceStr( obj_id, ship_id, ship_level ) ;
			break ;
		case SHIP_OBJ_INFO_TYPE.HERO_HP : 
			return_param = GetHeroHpStr( obj_id, obj_level )	 ;
			break ;
		case SHIP_OBJ_INFO_TYPE.HERO_ATK : 
			return_param = GetHeroAtkStr( obj_id, obj_level )	 ;
			break ;
		case SHIP_OBJ_INFO_TYPE.EXP :
			return_param = GetHeroExp( obj_id, obj_level ) 	 ;
			break ;
		case SHIP_OBJ_INFO_TYPE.SKILL_RELOAD :
			return_param = GetHeroSkillReload( obj_id, obj_level ) ;
			break ;
		case SHIP_OBJ_INFO_TYPE.HERO_SUPORT :
			return_param = GetHeroSuport( obj_id, obj_level )	 ;
			break ;
		case SHIP_OBJ_INFO_TYPE.PERCENT_ATTACK :
			return_param = GetPercentAtkStr( obj_id, obj_level ) 	 ;
			break ;
		case SHIP_OBJ_INFO_TYPE.DAMAGE_CUT :
			return_param = GetDamageCutStr( obj_id, obj_level ) 	 ;
			break ;
		case SHIP_OBJ_INFO_TYPE.HERO_ATK_SPD:
			return_param = GetHeroAtkSpdStr( obj_id, obj_level ) 	 ;
			break ;
		case SHIP_OBJ_INFO_TYPE.HERO_ATK_RANGE :
			return_param = GetHeroAtkRangeStr( obj_id, obj_level ) 	 ;
			break ;
		case SHIP_OBJ_INFO_TYPE.HERO_CANNON_INTERVAL :
			return_param = GetHeroCannonInterval( obj_id, obj_level ) 	 ;
			break ;
		case SHIP_OBJ_INFO_TYPE.HERO_CANNON_SKILL :
			return_param = GetHeroCannonSkill( obj_id, obj_level ) 	 ;
			break ;
		// A type with no case returns an empty string, which GetParamDic treats as "no parameter"
		// and skips.
		default :
			break ;
		}

		return return_param ;
	}


	// 項目描画用のタイトル取得
	public static string GetParamTitle ( SHIP_OBJ_INFO_TYPE type )
	{
		string title = string.Empty ;
		
		switch ( type )
		{
		case SHIP_OBJ_INFO_TYPE.HP :						title = Localization.Get( "SHIP_OBJ_HP" ) ;		break ;
		case SHIP_OBJ_INFO_TYPE.ATTACK : 				title = Localization.Get( "SHIP_OBJ_ATK" ) ;		break ;
		case SHIP_OBJ_INFO_TYPE.RANGE : 					title = Localization.Get( "SHIP_OBJ_RANGE" ) ;		break ;
		case SHIP_OBJ_INFO_TYPE.INTERVAL :					title = Localization.Get( "SHIP_OBJ_INTERVAL" ) ;	break ;
		case SHIP_OBJ_INFO_TYPE.RECOVERY : 				title = Localization.Get( "SHIP_OBJ_RECOVERY" ) ;	break ;
		case SHIP_OBJ_INFO_TYPE.RESOURCE : 				title = Localization.Get( "SHIP_OBJ_CAPACITY" ) ;	break ;
		case SHIP_OBJ_INFO_TYPE.HERO_HP : 				title = Localization.Get( "SHIP_OBJ_HERO_HP" ) ;	break ;
		case SHIP_OBJ_INFO_TYPE.HERO_ATK : 				title = Localization.Get( "SHIP_OBJ_HERO_ATTACK" ) ;	break ;
		case SHIP_OBJ_INFO_TYPE.EXP :						title = Localization.Get( "SHIP_OBJ_HERO_EXP" ) ;	break ;
		case SHIP_OBJ_INFO_TYPE.SKILL_RELOAD :			title = Localization.Get( "SHIP_OBJ_SKILL_RELOAD" ) ;break ;
		case SHIP_OBJ_INFO_TYPE.HERO_SUPORT :			title = Localization.Get( "SHIP_OBJ_HERO_SUPORT" ) ;	break ;
		case SHIP_OBJ_INFO_TYPE.PERCENT_ATTACK :			title = Localization.Get( "SHIP_OBJ_PERCENT_DAMAGE" ) ;break ;
		case SHIP_OBJ_INFO_TYPE.DAMAGE_CUT :				title = Localization.Get( "SHIP_OBJ_DAMAGE_CUT" ) ;break ;
		case SHIP_OBJ_INFO_TYPE.HERO_ATK_SPD :			title = Localization.Get( "SHIP_OBJ_HERO_ATK_SPD" ) ;break ;
		case SHIP_OBJ_INFO_TYPE.HERO_ATK_RANGE :			title = Localization.Get( "SHIP_OBJ_HERO_ATK_RANGE" ) ;break ;
		case SHIP_OBJ_INFO_TYPE.HERO_CANNON_INTERVAL :	title = Localization.Get( "SHIP_OBJ_HERO_CANNON_INTERVAL" ) ;break ;
		case SHIP_OBJ_INFO_TYPE.HERO_CANNON_SKILL :		title = Localization.Get( "SHIP_OBJ_HERO_CANNON_SKILL" ) ; break ;
		// A type with no case yields an empty title.
		default :
			break ;
		}
		
		return title ;
	}

	
	/// <summary>
	/// Finds the first non-zero hit id of the object's attack. The attack comes from the weapon,
	/// else the trap, else the ram, checked in that order. Weapon ids count only when &gt; 0, while
	/// trap and ram ids count when &gt; -1, so 0 is a valid trap or ram id. Returns false when no
	/// attack id is found, every hit id is 0 or cl_obj_data is null. The looked-up table rows are
	/// not null-checked.
	/// </summary>
	private static bool TryGetAttackHitData ( ClShipObjectData cl_obj_data, out AttackHitData hit_data )
	{
		// The out parameter is set before the first return because C# requires every return path
		// to assign it.
		hit_data = null;
		int attack_id = 0;
		// そのパラメータが取れないならnullで帰る
		
		if ( cl_obj_data == null )
		{
			return false;
		}
		
		if ( cl_obj_data.weapon_id > 0 )
		{
			ShipObjectWeaponData weapon_data = DataTableManager.GetData<ShipObjectWeaponData>( cl_obj_data.weapon_id ) ;
			attack_id = weapon_data.attack;
		}
		else if ( cl_obj_data.trap_id > SHIP_OBJ_TRAP_ID.NONE )
		{
			ShipObjectTrapData trap_data = DataTableManager.GetData<ShipObjectTrapData>( (int)cl_obj_data.trap_id ) ;
			attack_id = trap_data.attack_id;
		}
		else if ( cl_obj_data.ram_id > SHIP_OBJ_RAM_ID.NONE )
		{
			ShipObjectRamData ram_data = DataTableManager.GetData<ShipObjectRamData>( (int)cl_obj_data.ram_id ) ;
			attack_id = ram_data.attack;
		}
		
		// 攻撃IDが無いなら帰る
		if ( attack_id == 0 )
		{
			return false;
		}
		
		AttackData attack_data = DataTableManager.GetData<AttackData>( attack_id );
		
		// ヒットIDが無いなら帰る
		foreach( int attack_hit_id in attack_data.hit )
		{
			if ( attack_hit_id == 0 )
			{
				continue ;
			}
			
			hit_data = DataTableManager.GetData<AttackHitData>( attack_hit_id );
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Follows a chain of first entries: weapon row, its attack, that attack's first fly entry, the
	/// fly's bomb attack (bom_at_id), and that bomb attack's first hit. A link that is 0 or below
	/// ends the chain with null, and later fly or hit entries are never examined.
	/// </summary>
	private static AttackHitData GetBombHitData ( int weapon_id )
	{
		if ( weapon_id > 0 )
		{
			ShipObjectWeaponData weapon_data = DataTableManager.GetData<ShipObjectWeaponData>( weapon_id ) ;
			
			if ( weapon_data.attack > 0 )
			{
				AttackData attack_data = DataTableManager.GetData<AttackData>( weapon_data.attack ) ;
				
				if ( attack_data.fly[ 0 ] > 0 )
				{
					AttackFlyData fly_data = DataTableManager.GetData<AttackFlyData>( attack_data.fly[ 0 ] ) ;
					
					if ( fly_data.bom_at_id > 0 )
					{
						AttackData bom_attack_data = DataTableManager.GetData<AttackData>( fly_data.bom_at_id ) ;
						
						if ( bom_attack_data.hit[ 0 ] > 0 )
						{
							AttackHitData hit_data = DataTableManager.GetData<AttackHitData>( bom_attack_data.hit[ 0 ] ) ;
							return hit_data ;
						}
					}
				}
			}
		}
		
		return null ;
	}


	/// <summary>
	/// HP needs only the server level row, so no client object row is looked up.
	/// </summary>
	public static string GetHpStr ( int obj_id, int level )
	{
		SvShipObjectLevelData obj_level_data = BaseDataManager.GetSvShipObjectLevelData( obj_id, level );

		return GetHpStr( obj_level_data ) ;
	}
	public static string GetHpStr ( SvShipObjectLevelData obj_level_data )
	{
		string return_str = string.Empty ;

		// obj_dataは見る必要が無い
		// hpが取れないなら空で返す
		if ( obj_level_data != null )
		{
			// An hp of 0 comes back from GetParamStr as an empty string, so the HP row disappears
			// for objects without HP.
			return_str = GetParamStr( SHIP_OBJ_INFO_TYPE.HP, obj_level_data.hp ) ;
		}
		
		return return_str ;
		
	}



	public static string GetAtkStr ( int obj_id, int level )
	{
		ClShipObjectData cl_obj_data = DataTableManager.GetData<ClShipObjectData>( obj_id );
		SvShipObjectLevelData obj_level_data = BaseDataManager.GetSvShipObjectLevelData( obj_id, level );

		return GetAtkStr( cl_obj_data, obj_level_data) ;
	}

	/// <summary>
	/// The attack value shown is the level row's atk; the hit data only decides whether a row
	/// appears at all.
	/// </summary>
	public static string GetAtkStr ( ClShipObjectData obj_data, SvShipObjectLevelData obj_level_data )
	{
		string return_str = string.Empty;
		
		if ( obj_level_data != null )
		{
			AttackHitData hit_data = null ;
			
			// Plain attack value is shown only for PHYSICAL or DIRECT damage types. PERCENT and
			// KAIHUKU hits have their own rows.
			if ( TryGetAttackHitData( obj_data, out hit_data ) )
			{
				// hit_typeが何も設定されていなかったら通常攻撃
				if ( hit_data.damage_type == DAMAGE_TYPE.PHYSICAL || hit_data.damage_type == DAMAGE_TYPE.DIRECT )
				{
					// 雷族対応で、直接ダメージでもdamageが0だったら値表示は不要
					if ( hit_data.damage <= 0 )
					{	
						// A hit with no damage of its own still shows the attack when the weapon's
						// bomb hit deals damage. For example, a hit with damage 0 whose bomb hit
						// has damage 30 shows atk; if the bomb hit's damage is 0 or there is no
						// bomb, nothing is shown.
						AttackHitData load_hit = GetBombHitData( obj_data.weapon_id );
						
						if ( load_hit != null && load_hit.damage > 0 )
						{
							return_str = GetParamStr( SHIP_OBJ_INFO_TYPE.ATTACK, obj_level_data.atk );
						}
					}
					else
					{
						return_str = GetParamStr( SHIP_OBJ_INFO_TYPE.ATTACK, obj_level_data.atk );
					}
				}
			}				

		}

		return return_str;
	}


	public static string GetPercentAtkStr ( int obj_id, int level )
	{
		ClShipObjectData cl_obj_data = DataTableManager.GetData<ClShipObjectData>( obj_id );
		SvShipObjectLevelData obj_level_data = BaseDataManager.GetSvShipObjectLevelData( obj_id, level );
		
		return GetPercentAtkStr( cl_obj_data, obj_level_data) ;
	}
	public static string GetPercentAtkStr ( ClShipObjectData obj_data, SvShipObjectLevelData obj_level_data )
	{
		string return_str = string.Empty ;
		
		if ( obj_level_data != null )
		{
			AttackHitData hit_data = null ;
			
			if ( TryGetAttackHitData( obj_data, out hit_data ) )
			{
				if ( hit_data.damage_type == DAMAGE_TYPE.PERCENT )
				{
					// The percent damage is the hit's damage times the level's atk times the two
					// BtlDef rates; only PERCENT hits reach this line, so ATTACK and
					// PERCENT_ATTACK rows do not both come from one hit.
					float damage = ( float )hit_data.damage * ( float )obj_level_data.atk * BtlDef.SIM_PARAM_CHANGE_RATE * BtlDef.PERCENT_DAMAGE_RATE ;

					// The "#0.0" format keeps one decimal and at least one integer digit, so a
					// product of 12.34 shows as 12.3 and 0.04 shows as 0.0. This branch returns
					// directly and skips GetParamStr's tiered labels.
					return string.Format( Localization.Get( "SHIP_OBJ_PERCENT_ATK_VALUE" ), damage.ToString( "#0.0" ) ) ;
				}

			}				
		}
		
		return return_str ;
	}


	public static string GetRangeStr ( int obj_id)
	{
		ClShipObjectData cl_obj_data = DataTableManager.GetData<ClShipObjectData>( obj_id );
		return GetRangeStr( cl_obj_data );
	}

	/// <summary>
	/// Only weapons give a range; traps and rams have no range row even when they attack.
	/// </summary>
	public static string GetRangeStr ( ClShipObjectData obj_data )
	{
		string return_str = string.Empty ;
		
		if ( obj_data != null && obj_data.weapon_id > 0 )
		{
			ShipObjectWeaponData weapon_data = DataTableManager.GetData<ShipObjectWeaponData>( obj_data.weapon_id ) ;
			
			if ( weapon_data != null )
			{
				// The cast drops any fraction of search_range_out toward zero, so 7.9 is looked up
				// as 7.
				return_str = GetParamStr( SHIP_OBJ_INFO_TYPE.RANGE, ( int )weapon_data.search_range_out ) ;
			}
		}
		
		return return_str ;
	}


	public static string GetIntervalStr ( int obj_id )
	{
		ClShipObjectData cl_obj_data = DataTableManager.GetData<ClShipObjectData>( obj_id );
		return GetIntervalStr( cl_obj_data );
	}

	public static string GetIntervalStr ( ClShipObjectData obj_data )
	{
		string return_str = string.Empty ;
		
		// Any non-zero weapon id, negative ones included, goes on to the lookup here, unlike
		// GetRangeStr which needs an id above 0.
		if ( obj_data != null && obj_data.weapon_id != 0)
		{
			ShipObjectWeaponData weapon_data = DataTableManager.GetData<ShipObjectWeaponData>( obj_data.weapon_id ) ;
			
			if ( weapon_data != null )
			{
				// The weapon's attack_frame is turned into seconds at BtlDef.EXCEL_FRAME_RATE
				// before rounding for display.
				float sec = BtlFunc.ChangeFrame2Sec( weapon_data.attack_frame, BtlDef.EXCEL_FRAME_RATE ) ;

				// Above one second the fraction is truncated (2.7 becomes 2); at or below one
				// second the value is rounded to one decimal (0.46 gives 4.6, rounds to 5, then
				// 0.5).
				if ( sec > 1.0f )
				{
					int int_sec = ( int )sec ;
					sec = int_sec ;
				}
				else
				{
					float rate10 = 10.0f * sec ;
					int rate10_int = Mathf.RoundToInt( rate10 ) ;
					sec = rate10_int / 10.0f ;
				}

				return_str = string.Format( Localization.Get( "SHIP_OBJ_SPEED_VALUE" ), sec ) ;
			}
		}
		
		return return_str ;
	}


	public static string GetRecoveryStr ( int obj_id, int level )
	{
		ClShipObjectData cl_obj_data = DataTableManager.GetData<ClShipObjectData>( obj_id );
		SvShipObjectLevelData obj_level_data = BaseDataManager.GetSvShipObjectLevelData( obj_id, level );
		
		return GetRecoveryStr( cl_obj_data, obj_level_data) ;
	}

	/// <summary>
	/// Recovery reuses the level row's atk as the amount healed, so one level column feeds either
	/// the ATTACK or the RECOVERY row depending on the hit's damage type.
	/// </summary>
	public static string GetRecoveryStr ( ClShipObjectData obj_data, SvShipObjectLevelData obj_level_data )
	{
		string return_str = string.Empty;
		
		if ( obj_level_data != null )
		{
			AttackHitData hit_data = null ;
			
			if ( TryGetAttackHitData( obj_data, out hit_data ) )
			{	
				// damage_typeが2 (HP回復)ならば表示
				if ( hit_data.damage_type == DAMAGE_TYPE.KAIHUKU )
				{
					return_str = GetParamStr( SHIP_OBJ_INFO_TYPE.RECOVERY, obj_level_data.atk ) ;
				}					
			}				
			
		}
		
		return return_str;
	}



	/// <summary>
	/// The object level plays no part here; the capacity comes from the ship's level row, and only
	/// gold and food tanks produce a value.
	/// </summary>
	public static string GetResourceStr ( int obj_id, int ship_id,  int ship_level )
	{
		ClShipObjectData cl_obj_data = DataTableManager.GetData<ClShipObjectData>( obj_id );

		if ( cl_obj_data != null )
		{
			if ( cl_obj_data.ship_obj_facility == SHIP_OBJ_FACILITY.GOLD_TANK )
			{
				return GetGoldResourceStr( ship_id, ship_level ) ;
			}
			else if ( cl_obj_data.ship_obj_facility == SHIP_OBJ_FACILITY.FOOD_TANK )
			{
				return GetFoodResourceStr( ship_id, ship_level ) ;
			}
		}

		return string.Empty ;
	}

	public static string GetGoldResourceStr ( int ship_id, int ship_level )
	{
		SvShipLevelData cl_ship_data = BaseDataManager.GetSvShipLevelData( ship_id, ship_level ); 
		
		return GetGoldResourceStr( cl_ship_data ) ;
	}

	public static string GetGoldResourceStr ( SvShipLevelData ship_level_data )
	{
		string return_str = string.Empty ;
		
		if ( ship_level_data != null )
		{
			// gold_max is passed as the value, so a zero capacity gives an empty string and a tier
			// label can replace the number.
			return_str = GetParamStr( SHIP_OBJ_INFO_TYPE.RESOURCE, ship_level_data.gold_max ) ;
		}
		
		return return_str ;
	}

	public static string GetFoodResourceStr ( int ship_id, int ship_level )
	{
		SvShipLevelData cl_ship_data = BaseDataManager.GetSvShipLevelData( ship_id, ship_level ); 
		
		return GetFoodResourceStr( cl_ship_data ) ;
	}
	
	public static string GetFoodResourceStr ( SvShipLevelData ship_level_data )
	{
		string return_str = string.Empty ;
		
		if ( ship_level_data != null )
		{
			// Same path as the gold overload, reading food_max instead.
			return_str = GetParamStr( SHIP_OBJ_INFO_TYPE.RESOURCE, ship_level_data.food_max ) ;
		}
		
		return return_str ;
	}

	public static string GetHeroHpStr ( int obj_id, int level )
	{
		ClShipObjectData cl_obj_data = DataTableManager.GetData<ClShipObjectData>( obj_id );
		SvShipObjectLevelData obj_level_data = BaseDataManager.GetSvShipObjectLevelData( obj_id, level );
		
		return GetHeroHpStr( cl_obj_data, obj_level_data) ;
	}
	public static string GetHeroHpStr ( ClShipObjectData obj_data, SvShipObjectLevelData obj_level_data )
	{
		string return_str = string.Empty ;
		float value = 0.0f;

		if ( obj_data != null )
		{
			// Only passives aimed at the object itself, friendly targets or targets on the
			// player's own ship count; a passive with any other target is skipped even when its
			// type is HP_CHANGE.
			PASSIVE_TGT[] tgts = { PASSIVE_TGT.MYSELF,				
				PASSIVE_TGT.MIKATA,				
				PASSIVE_TGT.MIKATA_CHARA,				
				PASSIVE_TGT.MIKATA_SHIPOBJ,				
				PASSIVE_TGT.MIKATA_SHIPCANNON,				
				PASSIVE_TGT.MIKATA_GREEN,				
				PASSIVE_TGT.MIKATA_GREEN_CHARA,				
				PASSIVE_TGT.MIKATA_GREEN_SHIPOBJ,				
				PASSIVE_TGT.MIKATA_BLUE,				
				PASSIVE_TGT.MIKATA_BLUE_CHARA,				
				PASSIVE_TGT.MIKATA_BLUE_SHIPOBJ,				
				PASSIVE_TGT.MIKATA_RED,				
				PASSIVE_TGT.MIKATA_RED_CHARA,				
				PASSIVE_TGT.MIKATA_RED_SHIPOBJ,				
				PASSIVE_TGT.MYSHIP_SHIPOBJ,				
				PASSIVE_TGT.MYSHIP_CHARA,				
				PASSIVE_TGT.MYSHIP_GREEN,				
				PASSIVE_TGT.MYSHIP_GREEN_CHARA,				
				PASSIVE_TGT.MYSHIP_GREEN_SHIPOBJ,				
				PASSIVE_TGT.MYSHIP_BLUE,				
				PASSIVE_TGT.MYSHIP_BLUE_CHARA,				
				PASSIVE_TGT.MYSHIP_BLUE_SHIPOBJ,				
				PASSIVE_TGT.MYSHIP_RED,				
				PASSIVE_TGT.MYSHIP_RED_CHARA,				
				PASSIVE_TGT.MYSHIP_RED_SHIPOBJ } ;
			
			List<PASSIVE_TGT> list = new List<PASSIVE_TGT>( tgts ) ;
			
			// The first matching entry in passive_data wins, so the entry order in the table
			// decides which value is shown when several match.
			foreach ( SkillPassiveOneData passive_data in obj_data.passive_data )
			{
				if ( list.Contains( passive_data.passive_tgt ) && passive_data.passive_type == PASSIVE_TYPE.HP_CHANGE )
				{
					value = passive_data.passive_value ;
					break ;
				}
			}
		}

		// A value of 0 or below, including the case where nothing matched, shows no row.
		if ( value > 0.0f && obj_level_data != null )
		{
			// ToPercentage's result has 100 subtracted so only the increase is shown: a result of
			// 115 displays as 15.
			int percent = ( BtlFunc.ToPercentage( value, obj_level_data.pasivCoeff )) - 100 ;
			
			return_str = string.Format( Localization.Get( "SHIP_OBJ_HERO_UP_VALUE" ), percent ) ;

		}
		
		return return_str ;
	}



	public static string GetHeroAtkStr ( int obj_id, int level )
	{
		ClShipObjectData cl_obj_data = DataTableManager.GetData<ClShipObjectData>( obj_id );
		SvShipObjectLevelData obj_level_data = BaseDataManager.GetSvShipObjectLevelData( obj_id, level );
		
		return GetHeroAtkStr( cl_obj_data, obj_level_data) ;
	}
	/// <summary>
	/// Same target filter and steps as GetHeroHpStr, matching ATTACK_CHANGE passives instead of
	/// HP_CHANGE.
	/// </summary>
	public static string GetHeroAtkStr ( ClShipObjectData obj_data, SvShipObjectLevelData obj_level_data )
	{
		string return_str = string.Empty ;
		float value = 0.0f ;

		if ( obj_data != null )
		{
			PASSIVE_TGT[] tgts = { PASSIVE_TGT.MYSELF,				
				PASSIVE_TGT.MIKATA,				
				PASSIVE_TGT.MIKATA_CHARA,				
				PASSIVE_TGT.MIKATA_SHIPOBJ,				
				PASSIVE_TGT.MIKATA_SHIPCANNON,				
				PASSIVE_TGT.MIKATA_GREEN,				
				PASSIVE_TGT.MIKATA_GREEN_CHARA,				
				PASSIVE_TGT.MIKATA_GREEN_SHIPOBJ,				
				PASSIVE_TGT.MIKATA_BLUE,				
				PASSIVE_TGT.MIKATA_BLUE_CHARA,				
				PASSIVE_TGT.MIKATA_BLUE_SHIPOBJ,				
				PASSIVE_TGT.MIKATA_RED,				
				PASSIVE_TGT.MIKATA_RED_CHARA,				
				PASSIVE_TGT.MIKATA_RED_SHIPOBJ,				
				PASSIVE_TGT.MYSHIP_SHIPOBJ,				
				PASSIVE_TGT.MYSHIP_CHARA,				
				PASSIVE_TGT.MYSHIP_GREEN,				
				PASSIVE_TGT.MYSHIP_GREEN_CHARA,				
				PASSIVE_TGT.MYSHIP_GREEN_SHIPOBJ,				
				PASSIVE_TGT.MYSHIP_BLUE,				
				PASSIVE_TGT.MYSHIP_BLUE_CHARA,				
				PASSIVE_TGT.MYSHIP_BLUE_SHIPOBJ,				
				PASSIVE_TGT.MYSHIP_RED,				
				PASSIVE_TGT.MYSHIP_RED_CHARA,				
				PASSIVE_TGT.MYSHIP_RED_SHIPOBJ } ;
			
			List<PASSIVE_TGT> list = new List<PASSIVE_TGT>( tgts ) ;
			
			foreach ( SkillPassiveOneData passive_data in obj_data.passive_data )
			{
				if ( list.Contains( passive_data.passive_tgt ) && passive_data.passive_type == PASSIVE_TYPE.ATTACK_CHANGE )
				{
					value = passive_data.passive_value ;
					break ;
				}
			}
		}
		
		if ( obj_level_data != null && value > 0.0f )
		{
			int percent = ( BtlFunc.ToPercentage( value, obj_level_data.pasivCoeff )) - 100 ;
			
			return_str = string.Format( Localization.Get( "SHIP_OBJ_HERO_UP_VALUE" ), percent ) ;
		}
		
		return return_str ;
	}

	public static string GetHeroExp ( int obj_id, int level )
	{
		SvShipObjectData cl_obj_data = BaseDataManager.GetSvShipObjectData( obj_id );
		SvShipObjectLevelData obj_level_data = BaseDataManager.GetSvShipObjectLevelData( obj_id, level );

		return GetHeroExp( cl_obj_data, obj_level_data ) ;
	}
	/// <summary>
	/// Unlike its neighbours this overload takes the server object row, because the experience
	/// bonus is flagged by has_effect on that row rather than by a passive entry.
	/// </summary>
	public static string GetHeroExp ( SvShipObjectData obj_data, SvShipObjectLevelData obj_level_data )
	{
		string return_str = string.Empty ;
	
		// 経験値特性無かったら表示しない
		if ( obj_data != null && obj_data.has_effect == 1 )
		{
			// 経験値特性の場合,パッシブ値1の
			if ( obj_level_data != null )
			{
				// 普通のレベルアップ経験値が1％増えると仮定して 
				int percent = ( BtlFunc.ToPercentage( 1.0f, obj_level_data.pasivCoeff  )) - 100 ;

				// Only here is a non-positive percent hidden; a result of exactly 100 gives 0 and
				// shows no row.
				if ( percent > 0 )
				{
					return_str = string.Format( Localization.Get( "SHIP_OBJ_HERO_UP_VALUE" ), percent ) ;
				}
			}
		}
		
		return return_str ;
	}


	public static string GetHeroSkillReload ( int obj_id, int level )
	{
		ClShipObjectData cl_obj_data = DataTableManager.GetData<ClShipObjectData>( obj_id );
		SvShipObjectLevelData obj_level_data = BaseDataManager.GetSvShipObjectLevelData( obj_id, level );

		return GetHeroSkillReload( cl_obj_data, obj_level_data ) ;
	}

	/// <summary>
	/// Unlike the HP and attack bonuses, no target filter applies: the first SKILL_RELOAD passive
	/// is used whatever its target.
	/// </summary>
	public static string GetHeroSkillReload ( ClShipObjectData obj_data, SvShipObjectLevelData obj_level_data )
	{
		string return_str = string.Empty ;
		float value = 0.0f ;
		
		if ( obj_data != null )
		{
			foreach ( SkillPassiveOneData passive_data in obj_data.passive_data )
			{
				if ( passive_data.passive_type == PASSIVE_TYPE.SKILL_RELOAD )
				{
					value = passive_data.passive_value ;
					break ;
				}
			}
		}
		
		if ( value > 0.0f && obj_level_data != null )
		{
			int percent = ( BtlFunc.ToPercentage( value, obj_level_data.pasivCoeff )) - 100 ;

			return_str = string.Format( Localization.Get( "SHIP_OBJ_HERO_UP_VALUE" ), percent ) ;
		}
		
		return return_str ;
	}

	public static string GetHeroSuport ( int obj_id, int level )
	{
		ClShipObjectData cl_obj_data = DataTableManager.GetData<ClShipObjectData>( obj_id );
		SvShipObjectLevelData obj_level_data = BaseDataManager.GetSvShipObjectLevelData( obj_id, level );

		return GetHeroSuport( cl_obj_data, obj_level_data) ;
	}

	/// <summary>
	/// A null obj_data gives no value. The bomb's hit must target a friendly target
	/// and carry a status change. That value is scaled by spportCoeff, not pasivCoeff.
	/// </summary>
	public static string GetHeroSuport ( ClShipObjectData obj_data, SvShipObjectLevelData obj_level_data )
	{
		string return_str = string.Empty ;
		float value = 0.0f ;

		// サポート力は爆弾を見る
		AttackHitData hit_data = ( obj_data != null ) ? GetBombHitData( obj_data.weapon_id ) : null ;				
		
		if ( hit_data != null )
		{
			HIT_TGT[] tgts = { HIT_TGT.MIKATA,
				HIT_TGT.MIKATA_ATTACK,
				HIT_TGT.MIKATA_CHARA,
				HIT_TGT.MIKATA_CHARA_SWORD,
				HIT_TGT.MIKATA_CHARA_GUNNER,
				HIT_TGT.MIKATA_CHARA_GIANT,
				HIT_TGT.MIKATA_CHARA_THIEF,
				HIT_TGT.MIKATA_CHARA_FLY,
				HIT_TGT.MIKATA_CHARA_CASTER,
				HIT_TGT.MIKATA_CHARA_KNIGHT,
				HIT_TGT.MIKATA_CHARA_CANNONEER,
				HIT_TGT.MIKATA_CHARA_GREEN,
				HIT_TGT.MIKATA_CHARA_BLUE,
				HIT_TGT.MIKATA_CHARA_RED,
				HIT_TGT.MIKATA_SHIPOBJ,
				HIT_TGT.MIKATA_SHIPOBJ_ATTACK,
				HIT_TGT.MIKATA_SHIPOBJ_RESOURCE,
				HIT_TGT.MIKATA_SHIPOBJ_OBJECT,
				HIT_TGT.MIKATA_SHIPOBJ_GREEN,
				HIT_TGT.MIKATA_SHIPOBJ_BLUE,
				HIT_TGT.MIKATA_SHIPOBJ_RED,
				HIT_TGT.MIKATA_SHIPOBJ_BASE,
				HIT_TGT.MIKATA_SHIPOBJ_ADD } ;
			
			List<HIT_TGT> list = new List<HIT_TGT>( tgts ) ;
			
			// hit対象が味方かつstatus_changeが0でなければ
			if ( list.Contains( hit_data.hit_target ) && hit_data.status_change != 0 )
			{
				StatusChangeData status_change_data = DataTableManager.GetData<StatusChangeData>( hit_data.status_change ) ;
				
				if ( status_change_data != null )
				{
					value = status_change_data.val ;
				}
			}
		}
				
		if ( obj_level_data != null && value > 0.0f )
		{
			// As with the passive bonuses, 100 is subtracted: a result of 120 displays as 20.
			int percent = ( BtlFunc.ToPercentage( value, obj_level_data.spportCoeff )) - 100 ;

			return_str = string.Format( Localization.Get( "SHIP_OBJ_HERO_UP_VALUE" ), percent ) ;
		}
		
		return return_str ;
	}

	public static string GetDamageCutStr ( int obj_id, int level )
	{
		ClShipObjectData cl_obj_data = DataTableManager.GetData<ClShipObjectData>( obj_id );
		SvShipObjectLevelData obj_level_data = BaseDataManager.GetSvShipObjectLevelData( obj_id, level );

		return GetDamageCutStr( cl_obj_data, obj_level_data ) ;
	}

	/// <summary>
	/// The first GUARD_CHANGE passive is used with no target filter.
	/// </summary>
	public static string GetDamageCutStr ( ClShipObjectData obj_data, SvShipObjectLevelData obj_level_data )
	{
		string return_str = string.Empty ;
		float value = 0.0f ;
		
		if ( obj_data != null )
		{
			foreach ( SkillPassiveOneData passive_data in obj_data.passive_data )
			{
				if ( passive_data.passive_type == PASSIVE_TYPE.GUARD_CHANGE )
				{
					value = passive_data.passive_value ;
					break ;
				}
			}
		}
		
		if ( value > 0.0f && obj_level_data != null )
		{
			// The subtraction is reversed here because the passive lowers damage taken: a
			// ToPercentage result of 80 displays as a 20 percent cut.
			int percent = 100 - ( BtlFunc.ToPercentage( value, obj_level_data.pasivCoeff ) ) ;

			return_str = string.Format( Localization.Get( "SHIP_OBJ_HERO_UP_VALUE" ), percent ) ;
		}
		
		return return_str ;
	}

	
	/// <summary>
	/// This and the next three wrappers differ only in the PASSIVE_TYPE they hand to
	/// GetRisePercentage.
	/// </summary>
	public static string GetHeroAtkSpdStr ( int obj_id,  int level )
	{
		ClShipObjectData cl_obj_data = DataTableManager.GetData<ClShipObjectData>( obj_id );
		SvShipObjectLevelData obj_level_data = BaseDataManager.GetSvShipObjectLevelData( obj_id, level );
		
		return GetRisePercentage( cl_obj_data, obj_level_data, PASSIVE_TYPE.ATK_SPD_CHANGE ) ;
	}

	public static string GetHeroAtkRangeStr ( int obj_id, int level )
	{
		ClShipObjectData cl_obj_data = DataTableManager.GetData<ClShipObjectData>( obj_id );
		SvShipObjectLevelData obj_level_data = BaseDataManager.GetSvShipObjectLevelData( obj_id, level );
		
		return GetRisePercentage( cl_obj_data, obj_level_data, PASSIVE_TYPE.RANGE_CHANGE ) ;
	}

	public static string GetHeroCannonInterval ( int obj_id, int level )
	{
		ClShipObjectData cl_obj_data = DataTableManager.GetData<ClShipObjectData>( obj_id );
		SvShipObjectLevelData obj_level_data = BaseDataManager.GetSvShipObjectLevelData( obj_id, level );
		
		return GetRisePercentage( cl_obj_data, obj_level_data, PASSIVE_TYPE.SOUTEN_TEC_CHANGE ) ;
	}

	public static string GetHeroCannonSkill ( int obj_id, int level )
	{
		ClShipObjectData cl_obj_data = DataTableManager.GetData<ClShipObjectData>( obj_id );
		SvShipObjectLevelData obj_level_data = BaseDataManager.GetSvShipObjectLevelData( obj_id, level );
		
		return GetRisePercentage( cl_obj_data, obj_level_data, PASSIVE_TYPE.HOUGEKI_TEC_CHANGE ) ;
	}


	/// <summary>
	/// Shared by the four wrappers above: takes the first passive of the given type, with no target
	/// filter, and shows its scaled increase over 100 when the value is above 0 and a level row
	/// exists.
	/// </summary>
	private static string GetRisePercentage(ClShipObjectData obj_data,SvShipObjectLevelData obj_level_data,PASSIVE_TYPE skill_passive_type)
	{
		string return_str = string.Empty ;
		float value = 0.0f ;

		if ( obj_data != null )
		{
			foreach ( SkillPassiveOneData passive_data in obj_data.passive_data )
			{
				if ( passive_data.passive_type == skill_passive_type )
				{
					value = passive_data.passive_value ;
					break ;
				}
			}
		}

		if ( value > 0.0f && obj_level_data != null )
		{
			int percent = ( BtlFunc.ToPercentage( value, obj_level_data.pasivCoeff ) ) - 100 ;
			return_str = string.Format( Localization.Get( "SHIP_OBJ_HERO_UP_VALUE" ), percent ) ;
		}

		return return_str ;
	}

	/// <summary>
	/// Turns a raw number into display text. Rows keyed by (type, id) with id counting up from 1
	/// act as ascending thresholds, and the text of the last threshold that the value reaches is
	/// used; with no such row the number itself is formatted by SimFunc.GetResourcesStr.
	/// </summary>
	public static string GetParamStr ( SHIP_OBJ_INFO_TYPE type, int value )
	{
		// A zero value means the stat is absent, and the empty string makes GetParamDic drop the
		// row.
		if ( value == 0 )
		{
			return string.Empty ;
		}

		// 最大レベルは持たないのでIDが無くなるまで探索
		string return_str = string.Empty ;
		// The table records no top id, so the scan stops at the first missing key.
		int id = 1;

		int min = 0 ;

		while ( true )
		{
			if ( DataTableManager.GetDatas<ShipObjectInfoData>().ContainsKey( new LevelKey( ( int ) type, id ) ) == false )
			{
				break ;
			}

			ShipObjectInfoData data = DataTableManager.GetLevelData<ShipObjectInfoData>( ( int ) type, id ) ;

			// A threshold lower than the previous one ends the scan, so only the leading ascending
			// run of rows is used.
			if ( data.value < min )
			{
				break ;
			}

			// With thresholds 100, 500 and 1000, a value of 600 takes the texts of ids 1 and 2 and
			// stops at id 3, returning the text of id 2; a value of 50 stops at id 1 with no text.
			if ( value < data.value )
			{
				break ;
			}

			++id ;
			min = data.value ;
			return_str = Localization.Get( data.text_uid ) ;
		}

		// No reached threshold, or one whose localized text is empty, falls back to the plain
		// number.
		if ( return_str == string.Empty )
		{
			return SimFunc.GetResourcesStr( value ) ;
		}

		return return_str ;
	}

	/// <summary>
	/// Returns the name of the first cannon slot holding an id above -1 that has a server row; a
	/// slot whose server row is missing is passed over and the search goes on.
	/// </summary>
	public static string GetMainCannonName ( int ship_id, int level )
	{
		ClShipLevelData ship_level_data = DataTableManager.GetLevelData<ClShipLevelData>( ship_id, level ) ;

		if ( ship_level_data != null )
		{
			// !=-1のところを探して返すだけ
			for ( int i = 0 ; i < ship_level_data.cannon.Length ; ++i )
			{
				if ( ship_level_data.cannon[ i ] > -1 )
				{
					SvShipCannonData data = BaseDataManager.GetSvShipCannonData( ship_level_data.cannon[ i ] ) ;

					if ( data != null )
					{
						return data.cannon_name ;
					}
				}
			}
		}

		return string.Empty ;
	}


	/// <summary>
	/// The ship level is also used as the cannon level, and the first slot above -1 decides the
	/// path even if its level row holds nothing useful.
	/// </summary>
	public static string GetMainCannonTexturePath ( int ship_id, int level )
	{
		ClShipLevelData ship_level_data = DataTableManager.GetLevelData<ClShipLevelData>( ship_id, level ) ;

		for ( int i = 0 ; i < ship_level_data.cannon.Length ; ++i )
		{
			if ( ship_level_data.cannon[ i ] > -1 )
			{
				ClShipCannonLevelData data = DataTableManager.GetLevelData<ClShipCannonLevelData>( ship_level_data.cannon[ i ], level ) ;

				// The path is the BtlDef texture prefix, the cannon's texture_name and a ".png"
				// extension.
				return BtlDef.SHIP_OBJECT_TEX_PATH + data.texture_name + ".png" ;
			}
		}

		return string.Empty ;
	}


	/// <summary>
	/// Sums atk over every cannon slot at the ship's level; slots whose server level row is not
	/// found add nothing, so a ship without cannons gives 0.
	/// </summary>
	public static int GetMainCannonAtk ( int ship_id, int level )
	{
		ClShipLevelData ship_level_data = DataTableManager.GetLevelData<ClShipLevelData>( ship_id, level ) ;
		int return_atk = 0 ;

		foreach ( int cannon_id in ship_level_data.cannon )
		{
			SvShipCannonLevelData data =  BaseDataManager.GetSvShipCannonLevelData( cannon_id, level ) ;

			if ( data != null )
			{
				return_atk += data.atk ;
			}
		}

		return return_atk ;
	}

	// SvShipObjectDataにprefabが無くなってしまったので
	public static bool HasHp ( int ship_obj_id )
	{
		ClShipObjectData ship_obj =  DataTableManager.GetData<ClShipObjectData>( ship_obj_id ) ;
		
		if ( ship_obj != null )
		{
			// Any no_hp value other than 1 counts as having HP, while an id with no client row
			// counts as having none.
			return ( ship_obj.no_hp != 1 ) ;
		}
		
		return false;
	}

}
