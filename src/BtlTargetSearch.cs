/*
 * Finds battle targets for attacks, passive skills and flying objects. CreateBtlObjectAllList
 * fills shared static work arrays with every soldier and ship object, both as one flat list and
 * per player, and each search then scans those arrays. The SearchParam path turns a target string
 * into filters by substring tests (CalcSearchParam, IsTarget) and adds BtlFunc hit-shape tests.
 * The TargetGetData path (GetObjectCore, GetObjectsCore) filters by ship side, target type, color
 * and range, and folds candidates pairwise through GetSearchTypeBtlObject. Results go into static
 * buffers that the public searches clear and return directly, so a later search overwrites what an
 * earlier caller holds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BtlTargetSearch
{
	// 検索マクロ ここから

	// ライン1つ分のDistance加算値
	private const float ADD_LINE_DISTANCE = 1000.0f;

	/// <summary>
	/// Weight applied to the height difference in DistanceSquareAddY before squaring, so height
	/// counts ten times as much as horizontal offset: a y gap of 2 adds (2*10)^2 = 400 where an x
	/// gap of 2 adds 4.
	/// </summary>
	private const float ADD_Y_DIST_RATE = 10.0f;

	/////

	// サーチワーク
	public static BtlObject[] s_work_btl_object_list;
	/// <summary>
	/// Flat list of every soldier and ship object of every player, built once by
	/// CreateBtlObjectAllList; the count is the number of filled slots. Most searches walk the
	/// whole array and skip null slots instead of stopping at the count.
	/// </summary>
	public static int s_work_btl_object_list_cnt = 0;

	/// <summary>
	/// Result buffer that most public searches clear, fill and return as is. Callers receive this
	/// same array, so its contents are only valid until the next search that uses it; the count
	/// says how many slots were written.
	/// </summary>
	public static BtlObject[] s_work_tgt_object_list;
	public static int s_work_tgt_object_list_cnt = 0;

	/// <summary>
	/// Scratch list for candidates that a search narrows further before writing the result buffer:
	/// the single given target in CalcAttackHitBtlObject, the hit set for area and random picks,
	/// and the pre-filtered list in GetFlyTargetObject.
	/// </summary>
	public static BtlObject[] s_work_tmp_object_list;
	public static int s_work_tmp_object_list_cnt = 0;

	/// <summary>
	/// Per-player lists indexed by player index, each holding only that player's soldiers and ship
	/// objects in the same order as the flat list. No count is kept; readers skip the null tail.
	/// </summary>
	public static BtlObject[][] s_work_btl_pl_obj_list;
	/// <summary>
	/// Output buffer of GetObjectsCore, kept apart from the scratch and result buffers because
	/// GetFlyTargetObject reads candidates from the scratch list and copies this one into the
	/// result list.
	/// </summary>
	public static BtlObject[] s_work_cor_object_list;
	public static int s_work_cor_object_list_cnt = 0;

	// 距離測定のワーク
	public static float[] s_work_value_object_list;

	/// <summary>
	/// Filter set for the IsTarget checks. CalcSearchParam overwrites every field from a target
	/// string, and the shared s_work_search_param instance is rebuilt by each search, so its values
	/// reflect only the latest call.
	/// </summary>
	public class SearchParam
	{
		// プレイヤー
		public SEARCH_PLAYER_TYPE player_type;

		// ObjType
		public BTL_OBJ_TYPE obj_type;
		/// <summary>
		/// NONE means no unit restriction; any other value limits matches to heroes of that unit
		/// type, even when obj_type is not CHARA, because IsTargetUnitType runs for every object
		/// kind.
		/// </summary>
		public UNIT_TYPE unit_type;
		/// <summary>
		/// Only consulted when obj_type is SHIP_OBJ; ALL accepts both basic facilities and add-on
		/// parts.
		/// </summary>
		public SEARCH_SHIPOBJ_TYPE shipobj_type;

		// カラー
		public ColorTypeDef color_type;

		// 攻撃対象か
		public bool is_attack;

		// 飛行船攻撃フラグ
		public HIT_FLY_OBJ_TYPE fly_hit;
		/// <summary>
		/// Only read when fly_hit is HIT and the target is flying: such a target is then hit if
		/// this is set, if the attacker itself flies, or if the target carries the high-target
		/// status.
		/// </summary>
		public bool is_fly_attack;

		// 飛行船フラグのみ
		public bool is_fly_flag_only;

		// 生存状態のみ対象にするか
		public bool is_live_only;

		// ヒーローIDリストで絞り込み
		public int[] search_hero_id_list;

		// Rarityで絞り込み
		public int[] search_rarity_list;
	};

	// サーチパラメータワーク
	public static SearchParam s_work_search_param = new SearchParam();

	/////
	/////

	public static void ClearWork( BtlObject[] work , ref int count )
	{
		// Every slot is nulled, not just the first count, because the area pickers, GetObjectsCore
		// and CalcSortTargetObjectDist walk the full array and treat null as empty; a stale entry
		// past the count would otherwise be picked up.
		for ( int i=0; i<work.Length; ++i ) {
			work[ i ] = null;
		}

		count = 0;
	}

	/// <summary>
	/// Must run before any search: it allocates every work array at max_btl_obj slots and fills the
	/// flat and per-player lists from BtlMain's players. max_btl_obj must cover the soldier and
	/// ship-object count of all players combined, since the flat list is written without a bounds
	/// check.
	/// </summary>
	public static void CreateBtlObjectAllList( int max_btl_obj )
	{
		s_work_btl_object_list = new BtlObject[ max_btl_obj ];

		s_work_tgt_object_list = new BtlObject[ max_btl_obj ];

		s_work_tmp_object_list = new BtlObject[ max_btl_obj ];

		// プレイヤー分作る
		s_work_btl_pl_obj_list = new BtlObject[ BtlDef.PLAYER_MAX ][];

		s_work_cor_object_list = new BtlObject[ max_btl_obj ];

		s_work_value_object_list = new float[ max_btl_obj ];

		for ( int i=0; i<BtlDef.PLAYER_MAX; ++i ) {
			s_work_btl_pl_obj_list[ i ] = new BtlObject[ max_btl_obj ];
		}

		// 全員分作成

		ClearWork( s_work_btl_object_list , ref s_work_btl_object_list_cnt );

		// Fill order is player by player, soldiers first and then each ship's objects ship by
		// ship, so each per-player list keeps the same relative order as that player's entries in
		// the flat list.
		for ( int pl_idx=0; pl_idx<BtlDef.PLAYER_MAX; ++pl_idx ) {
			BtlPlayer btl_pl = BtlMain.GetBtlMain().GetBtlPlayer( pl_idx );

			// Restarts at zero for each player while the flat count keeps growing: with 5 soldiers
			// and 3 ship objects per player, player 1's first soldier sits at flat index 8 and
			// per-player index 0.
			int idx = 0;

			// 兵士
			for ( int i=0; i<btl_pl.m_soldier.Length; ++i ) {
				s_work_btl_object_list[ s_work_btl_object_list_cnt++ ] = btl_pl.m_soldier[ i ];

				s_work_btl_pl_obj_list[ pl_idx ][ idx ] = btl_pl.m_soldier[ i ];
				idx++;
			}

			// 船体オブジェクト
			for ( int i=0; i<btl_pl.m_ship.Length; ++i ) {
				ShipObject[] shipObject = btl_pl.m_ship[ i ].GetShipObject();
				// Only the first GetShipObjectCount entries of the ship's array are copied; later
				// slots of that array are ignored.
				int count = btl_pl.m_ship[ i ].GetShipObjectCount();
				for ( int j=0; j<count; ++j ) {
					s_work_btl_object_list[ s_work_btl_object_list_cnt++ ] = shipObject[ j ];

					s_work_btl_pl_obj_list[ pl_idx ][ idx ] = shipObject[ j ];
					idx++;
				}
			}
		}
	}

	/////
	/////

	// ターゲット決定パラメータを算出
	public static void CalcSearchParam( ref SearchParam search_param ,  string target_type , HIT_FLY_OBJ_TYPE fly_hit , bool is_fly_attack , int hit_param_1 , int hit_param_2 , bool is_live_only=true )
	{
		// Every field is overwritten from the string and the arguments, so nothing from an earlier
		// search carries over. Each field comes from substring tests on target_type in a fixed
		// order where the first match wins: a string containing TEKI, CHARA and GUNNER yields
		// player TEKI, object CHARA, unit GUNNER, ship part ALL and color ALL.
		search_param.player_type = GetSearchParamPlayerType( target_type );

		GetSearchParamObjType( out search_param.obj_type , out search_param.unit_type , out search_param.shipobj_type , target_type );
		search_param.color_type = GetSearchParamColorType( target_type );
		search_param.is_attack = GetSearchParamAttackType( target_type );
		search_param.fly_hit = fly_hit;
		search_param.is_fly_attack = is_fly_attack;
		search_param.is_fly_flag_only = IsFlyObjectOnly( target_type );
		// is_live_only defaults to true, so callers that omit it search living objects only; the
		// search loops compare IsLive() for equality with it, so false selects dead objects only.
		search_param.is_live_only = is_live_only;
		// Both lists come back empty unless their marker substring is present, and an empty list
		// disables that filter in IsTarget.
		search_param.search_hero_id_list = GetSearchParamHeroIDList( target_type , hit_param_1 , hit_param_2 );
		search_param.search_rarity_list = GetSearchParamRarityList( target_type , hit_param_1 , hit_param_2 );
	}

	// 飛行船が対象か
	private static bool IsFlyObjectOnly( string tgt_type )
	{
		// String.Contains is an ordinal, case-sensitive test, so only the upper-case token
		// matches.
		return tgt_type.Contains( "FONLY" );
	}

	// プレイヤーの種別を取得
	private static SEARCH_PLAYER_TYPE GetSearchParamPlayerType( string target_type )
	{
		// MYSELF and MYSHIP are tested before the wider groups, so a string naming both MYSELF and
		// TEKI resolves to MYSELF.
		if ( target_type.Contains( "MYSELF" ) ) {
			return SEARCH_PLAYER_TYPE.MYSELF;
		}
		else if ( target_type.Contains( "MYSHIP" ) ) {
			return SEARCH_PLAYER_TYPE.MYSHIP;
		}
		else if ( target_type.Contains( "MIKATA" ) ) {
			return SEARCH_PLAYER_TYPE.MIKATA;
		}
		else if ( target_type.Contains( "TEKI" ) ) {
			return SEARCH_PLAYER_TYPE.TEKI;
		}
		else if ( target_type.Contains( "ALL" ) ) {
			return SEARCH_PLAYER_TYPE.ALL;
		}
		else if ( target_type.Contains( "RANDOM" ) ) {
			// RANDOM only sets the player filter here, to the same value as ALL.
			return SEARCH_PLAYER_TYPE.ALL;
		}
		// A string with none of the player tokens falls back to enemies.
		return SEARCH_PLAYER_TYPE.TEKI;
	}

	private static void GetSearchParamObjType( out BTL_OBJ_TYPE obj_type , out UNIT_TYPE unit_type , out SEARCH_SHIPOBJ_TYPE shipobj_type , string target_type )
	{
		// The defaults mean no restriction: NONE object and unit types accept anything, and ALL
		// ship part type accepts both kinds.
		obj_type = BTL_OBJ_TYPE.NONE;
		unit_type = UNIT_TYPE.NONE;
		shipobj_type = SEARCH_SHIPOBJ_TYPE.ALL;

		// The three chains below are independent, so one string can set object type, unit type and
		// ship part type together; within a chain the first listed token found wins.
		if ( target_type.Contains( "CHARA" ) ) {
			obj_type = BTL_OBJ_TYPE.CHARA;
		}
		else if ( target_type.Contains( "SHIPOBJ" ) ) {
			obj_type = BTL_OBJ_TYPE.SHIP_OBJ;
		}
		else if ( target_type.Contains( "SHIPCANNON" ) ) {
			obj_type = BTL_OBJ_TYPE.MOTHER_CANNON;
		}

		if ( target_type.Contains( "SWORD" ) ) {
			unit_type = UNIT_TYPE.SWORD;
		}
		else if ( target_type.Contains( "GUNNER" ) ) {
			unit_type = UNIT_TYPE.GUNNER;
		}
		else if ( target_type.Contains( "GIANT" ) ) {
			unit_type = UNIT_TYPE.GIANT;
		}
		else if ( target_type.Contains( "THIEF" ) ) {
			unit_type = UNIT_TYPE.THIEF;
		}
		else if ( target_type.Contains( "FLY" ) ) {
			unit_type = UNIT_TYPE.FLY;
		}
		else if ( target_type.Contains( "CASTER" ) ) {
			unit_type = UNIT_TYPE.CASTER;
		}
		else if ( target_type.Contains( "HEALER" ) ) {
			unit_type = UNIT_TYPE.HEALER;
		}
		else if ( target_type.Contains( "KNIGHT" ) ) {
			unit_type = UNIT_TYPE.KNIGHT;
		}
		else if ( target_type.Contains( "SHIELD" ) ) {
			unit_type = UNIT_TYPE.SHIELD;
		}
		else if ( target_type.Contains( "CANNONEER" ) ) {
			unit_type = UNIT_TYPE.CANNONEER;
		}
		else if ( target_type.Contains( "SUPPORT" ) ) {
			unit_type = UNIT_TYPE.SUPPORT;
		}
		else if ( target_type.Contains( "BOXER" ) ) {
			unit_type = UNIT_TYPE.BOXER;
		}

		// BASE keeps only basic facilities and ADD only non-basic ones, and both take effect only
		// together with SHIPOBJ.
		if ( target_type.Contains( "BASE" ) ) {
			shipobj_type = SEARCH_SHIPOBJ_TYPE.BASE;
		}
		else if ( target_type.Contains( "ADD" ) ) {
			shipobj_type = SEARCH_SHIPOBJ_TYPE.ADD;
		}
	}

	// カラーの種別を取得
	private static ColorTypeDef GetSearchParamColorType( string target_type )
	{
		// ALL here and NONE both disable the color filter in IsTargetColorType.
		ColorTypeDef ret = ColorTypeDef.ALL;

		if ( target_type.Contains( "GREEN" ) ) {
			ret = ColorTypeDef.GREEN;
		}
		else if ( target_type.Contains( "BLUE" ) ) {
			ret = ColorTypeDef.BLUE;
		}
		else if ( target_type.Contains( "RED" ) ) {
			ret = ColorTypeDef.RED;
		}
		else if ( target_type.Contains( "WHITE" ) ) {
			ret = ColorTypeDef.WHITE;
		}

		return ret;
	}

	// ATTACK文字列が含まれてるか
	private static bool GetSearchParamAttackType( string target_type )
	{
		// When set, IsTarget additionally requires BtlObject.IsAttackObject to accept the target.
		return target_type.Contains( "ATTACK" );
	}

	// ターゲットチェックするヒーローIDをHitDataから取り出す
	private static int[] GetSearchParamHeroIDList( string target_type , int hit_param_1 , int hit_param_2 )
	{
		// Without the HERO_TGT marker the list is empty and no hero-id filtering happens. Zero
		// parameters are dropped, so hit params 12 and 0 give a list of just 12, and 0 and 0 give
		// an empty list that lets every object through.
		List<int> ret = new List<int>();

		if ( target_type.Contains( "HERO_TGT" ) ) {
			if ( hit_param_1 != 0 ) ret.Add( hit_param_1 );
			if ( hit_param_2 != 0 ) ret.Add( hit_param_2 );
		}

		return ret.ToArray();
	}

	// Rarityの指定を取得
	private static int[] GetSearchParamRarityList( string target_type , int hit_param_1 , int hit_param_2 )
	{
		List<int> ret = new List<int>();

		if ( target_type.Contains( "RARITY_TGT" ) ) {
			// Only values 1 to 6 or exactly 101 are kept; anything else is dropped. Parameters 3
			// and 101 give [3, 101], while 7 and 0 give an empty list, which turns rarity
			// filtering off rather than matching nothing.
			if ( hit_param_1 == 101 || ( 0 < hit_param_1 && hit_param_1 < 7 ) ) ret.Add( hit_param_1 );
			if ( hit_param_2 == 101 || ( 0 < hit_param_2 && hit_param_2 < 7 ) ) ret.Add( hit_param_2 );
		}

		return ret.ToArray();
	}

	// 飛行船でターゲット指定するSearchRangeObjectの検索対象から検索タイプを取得
	private static SEARCH_TYPE GetTargetTypeSearchType( string fly_tgt_type_str )
	{
		// NEAREST is the default and also the result for MIN_DISTANCE. RANDOM is tested first, so
		// a string holding RANDOM and MAX_HP resolves to RANDOM; a string with none of the tokens
		// hits DEBUG_BREAK and still returns NEAREST.
		SEARCH_TYPE search_type = SEARCH_TYPE.NEAREST;

		if ( fly_tgt_type_str.Contains( "RANDOM" ) ) {
			search_type = SEARCH_TYPE.RANDOM;
		}
		else if ( fly_tgt_type_str.Contains( "MAX_HP" ) ) {
			search_type = SEARCH_TYPE.MAX_HP;
		}
		else if ( fly_tgt_type_str.Contains( "MIN_HP" ) ) {
			search_type = SEARCH_TYPE.MIN_HP;
		}
		else if ( fly_tgt_type_str.Contains( "MAX_ATK" ) ) {
			search_type = SEARCH_TYPE.MAX_ATK;
		}
		else if ( fly_tgt_type_str.Contains( "MIN_ATK" ) ) {
			search_type = SEARCH_TYPE.MIN_ATK;
		}
		else if ( fly_tgt_type_str.Contains( "MAX_DISTANCE" ) ) {
			search_type = SEARCH_TYPE.FARTHEST;
		}
		else if ( fly_tgt_type_str.Contains( "MIN_DISTANCE" ) ) {
			search_type = SEARCH_TYPE.NEAREST;
		}
		else {
			BtlFunc.DEBUG_BREAK();
		}

		return search_type;
	}

	// 飛行船でターゲット指定するSearchRangeObjectの検索対象からタイプを取得
	private static BTL_TGT_TYPE GetTargetTypeTgtType( string fly_tgt_type_str )
	{
		// Maps the CHARA and SHIPOBJ tokens onto BTL_TGT_TYPE for the GetObjectCore path; any
		// other string leaves ANY.
		BTL_TGT_TYPE tgt_type = BTL_TGT_TYPE.ANY;

		if ( fly_tgt_type_str.Contains( "CHARA" ) ) {
			tgt_type = BTL_TGT_TYPE.HERO;
		}
		else if ( fly_tgt_type_str.Contains( "SHIPOBJ" ) ) {
			tgt_type = BTL_TGT_TYPE.SHIP_OBJECT;
		}

		return tgt_type;
	}

	/////
	/////

	// ターゲットプレイヤー種別か
	public static bool IsTargetPlayer( SearchParam search_param , BtlObject my_object , BtlObject btl_object )
	{
		// 軍番号が一致するか
		bool is_same_pl = my_object.m_pl_idx == btl_object.m_pl_idx;

		// 同じ船か
		bool is_same_my_ship = my_object.m_my_ship_idx == btl_object.m_my_ship_idx;

		// プレイヤー種別
		if ( search_param.player_type == SEARCH_PLAYER_TYPE.MYSELF ) {
			// MYSELF compares references, so only the searching object itself passes.
			if ( my_object != btl_object ) {
				return false;
			}
		}
		else if ( search_param.player_type == SEARCH_PLAYER_TYPE.MYSHIP ) {
			// MYSHIP requires the same player and the same m_my_ship_idx, the ship the object
			// belongs to rather than the one it stands on.
			if ( ! is_same_pl || ! is_same_my_ship ) {
				return false;
			}
		}
		else if ( search_param.player_type == SEARCH_PLAYER_TYPE.MIKATA ) {
			// MIKATA accepts every object of the same player, including the searcher.
			if ( ! is_same_pl ) {
				return false;
			}
		}
		else if ( search_param.player_type == SEARCH_PLAYER_TYPE.TEKI ) {
			// TEKI rejects only the same player; objects of every other player index pass.
			if ( is_same_pl ) {
				return false;
			}
		}
		else if ( search_param.player_type == SEARCH_PLAYER_TYPE.ALL ) {
			// 全部OK
			return true;
		}

		// Any player_type without a branch, as well as the passing cases above, accepts the
		// object.
		return true;
	}

	// ターゲットオブジェクト種別か ( オブジェクト種別 + ユニットタイプ + 飛行対象かどうか )
	private static bool IsTargetObjectType( SearchParam search_param , BtlObject my_object , BtlObject btl_object )
	{
		// btl_object種別
		bool is_chara_type = ( btl_object is CharaHero );
		bool is_shipobj_type = ( btl_object is ShipObject );
		bool is_cannon_type = ( btl_object is ShipCannon );

		// ターゲットのobj種別
		if ( search_param.obj_type == BTL_OBJ_TYPE.CHARA ) {
			// A CHARA filter accepts only CharaHero instances and, when a unit type is set, only
			// heroes of that unit type.
			if ( ! is_chara_type ) {
				return false;
			}
			else {
				CharaHero heroObject = (CharaHero)btl_object;
				UNIT_TYPE unit_type = heroObject.m_cl_unit_type_data.unit_type;

				// ユニットタイプ
				if ( search_param.unit_type != UNIT_TYPE.NONE && search_param.unit_type != unit_type ) {
					return false;
				}
			}
		}
		else if ( search_param.obj_type == BTL_OBJ_TYPE.SHIP_OBJ ) {
			if ( ! is_shipobj_type ) {
				return false;
			}
			else {
				ShipObject shipObject = (ShipObject)btl_object;

				// 土台か付属部品か
				if ( search_param.shipobj_type == SEARCH_SHIPOBJ_TYPE.BASE ) {
					// IsBasicFacility separates base parts from add-on parts; with ALL neither
					// branch runs and every ship object passes.
					if ( shipObject.IsBasicFacility == false ) {
						// 基礎じゃないのでNG
						return false;
					}
				}
				else if ( search_param.shipobj_type == SEARCH_SHIPOBJ_TYPE.ADD ) {
					if ( shipObject.IsBasicFacility == true ) {
						// 基礎だったのでNG
						return false;
					}
				}
			}
		}
		else if ( search_param.obj_type == BTL_OBJ_TYPE.MOTHER_CANNON ) {
			// MOTHER_CANNON requires a ShipCannon instance; with obj_type NONE no object-kind test
			// is made at all.
			if ( is_cannon_type == false ) {
				return false;
			}
		}

		// 飛行物限定
		if ( search_param.is_fly_flag_only ) {
			// The FONLY marker restricts matches to flying objects before the fly-hit rules below
			// are applied.
			if ( ! btl_object.IsFlyBtlObject() ) {
				return false;
			}
		}

		// 飛行船対象か
		if ( search_param.fly_hit == HIT_FLY_OBJ_TYPE.NO_HIT ) {
			// With NO_HIT a flying target passes only if it carries the high-target damage status
			// checked by IsTargetObjectHitBoxerHeightDown; ground targets fall through to the
			// final true.
			if ( btl_object.IsFlyBtlObject() ) {
				return IsTargetObjectHitBoxerHeightDown( btl_object );
			}
		}
		else if ( search_param.fly_hit == HIT_FLY_OBJ_TYPE.HIT ) {
			// With HIT a flying target passes if it carries that status, if the attacker is itself
			// flying, or if the attack counts as a flying attack; otherwise it is rejected. Ground
			// targets are unaffected.
			if ( btl_object.IsFlyBtlObject() ) {
				if ( IsTargetObjectHitBoxerHeightDown( btl_object ) ) {
					// BOXER高所落とし対象は常にあたる
					return true;
				}

				if ( my_object.IsFlyBtlObject() ) {
					// 自分も飛行船なら当たる
					return true;
				}
				else if ( search_param.is_fly_attack ) {
					// 飛ぶ攻撃なら当たる
					return true;
				}
				else {
					return false;
				}
			}
		}

		// Reached by ground targets and by any fly_hit value without a branch, so those add no
		// restriction.
		return true;
	}

	// btl_objectにDAMAGEUP系のデバフタイマーがかかっているか
	private static bool IsTargetObjectHitBoxerHeightDown( BtlObject def_object )
	{
		// Only heroes qualify, and the DAMAGEUP_HIGH_TARGET slot must hold exactly 1.0f; a value
		// such as 0.5f or 2.0f does not count.
		CharaHero hero = def_object as CharaHero;

		if ( hero != null && def_object.m_st_change_time[ ( int )STATUS_CHANGE_TYPE.DAMAGEUP_HIGH_TARGET ] == 1.0f ) {
			return true;
		}

		return false;
	}

	// ターゲットのカラー種別か
	private static bool IsTargetColorType( SearchParam search_param , BtlObject my_object , BtlObject btl_object )
	{
		// NONE and ALL in the filter accept every color; otherwise the target color must equal the
		// filter exactly. Unlike CheckColorType, a target whose own color is ALL does not pass a
		// GREEN filter here.
		ColorTypeDef target_color = btl_object.GetColorType();

		// カラー
		if ( search_param.color_type != ColorTypeDef.NONE && search_param.color_type != ColorTypeDef.ALL && target_color != search_param.color_type ) {
			return false;
		}

		return true;
	}

	// ターゲット攻撃種別かどうか
	private static bool IsTargetAttackType( SearchParam search_param , BtlObject my_object , BtlObject btl_object )
	{
		// is_attack adds the IsAttackObject test; without it any object passes this step.
		if ( search_param.is_attack ) {
			return BtlObject.IsAttackObject( btl_object );
		}

		return true;
	}

	private static bool IsTargetUnitType( SearchParam search_param , BtlObject my_object , BtlObject btl_object )
	{
		// This check runs for every object kind, so any unit token in the target string limits
		// matches to heroes, even when obj_type is SHIP_OBJ or NONE.
		if ( search_param.unit_type == UNIT_TYPE.NONE ) {
			return true;
		}

		if ( btl_object is CharaHero ) {
			CharaHero hero = (CharaHero)btl_object;
			if ( search_param.unit_type == hero.m_cl_unit_type_data.unit_type ) {
				return true;
			}
		}

		return false;
	}

	private static bool IsTargetHeroID( SearchParam search_param , BtlObject my_object , BtlObject btl_object )
	{
		// An empty list means no hero-id filter. A non-empty list rejects every non-hero and keeps
		// heroes whose m_hero_id is in the list.
		if ( search_param.search_hero_id_list.Length == 0 ) {
			return true;
		}

		if ( btl_object is CharaHero ) {
			CharaHero hero = (CharaHero)btl_object;
			foreach ( int hero_id in search_param.search_hero_id_list ) {
				if ( hero.m_hero_id == hero_id ) {
					return true;
				}
			}
		}

		return false;
	}

	// ターゲットのRarity種別
	private static bool IsTargetRarity( SearchParam search_param , BtlObject my_object , BtlObject btl_object )
	{
		// Same rule as the hero-id filter: empty disables it, non-empty keeps only heroes whose
		// GetRarity value is listed.
		if ( search_param.search_rarity_list.Length == 0 ) {
			return true;
		}

		if ( btl_object is CharaHero ) {
			CharaHero hero = (CharaHero)btl_object;
			foreach ( int rarity in search_param.search_rarity_list ) {
				if ( hero.GetRarity() == rarity ) {
					return true;
				}
			}
		}

		return false;
	}

	// ターゲットになる条件を満たしているか
	public static bool IsTarget( SearchParam search_param , BtlObject my_object , BtlObject btl_object )
	{
		// プレイヤー種別
		if ( ! IsTargetPlayer( search_param , my_object , btl_object ) ) {
			return false;
		}

		// オブジェクト種別
		if ( ! IsTargetObjectType( search_param , my_object , btl_object ) ) {
			return false;
		}

		// カラー種別
		if ( ! IsTargetColorType( search_param , my_object , btl_object ) ) {
			return false;
		}

		// 攻撃対象かどうか
		if ( ! IsTargetAttackType( search_param , my_object , btl_object ) ) {
			return false;
		}

		// ユニットタイプ
		if ( ! IsTargetUnitType( search_param , my_object , btl_object ) ) {
			return false;
		}

		// ターゲットなしフラグ
		if ( btl_object.GetNoTgtFlag() ) {
			// The no-target flag is checked after the type tests; objects that carry it never
			// become targets of any SearchParam search.
			return false;
		}

		// ヒーローIDによるターゲット判定
		if ( ! IsTargetHeroID( search_param , my_object , btl_object ) ) {
			return false;
		}

		// Rarityによるターゲット判定
		if ( ! IsTargetRarity( search_param , my_object , btl_object ) ) {
			return false;
		}

		// True only when all eight checks pass; IsTarget stops at the first check that fails.
		return true;
	}

	/////
	/////

	// 攻撃タイミング用探索
	public static BtlObject[] SearchHitBtlObject( BtlObject my_obj , AttackData attack_data , AttackHitData hit_data , Vector3 atk_pos , float hit_rate , int except_chara_idx = -1 , int expect_shipobj_idx = -1 , bool is_allaround = false )
	{
		// The results go into the shared result buffer, which is cleared first and returned as is;
		// s_work_tgt_object_list_cnt tells how many slots were filled.
		ClearWork( s_work_tgt_object_list , ref s_work_tgt_object_list_cnt );

		SearchHitBtlObject( ref s_work_tgt_object_list , ref s_work_tgt_object_list_cnt , s_work_btl_object_list , my_obj , attack_data , hit_data , atk_pos , hit_rate , except_chara_idx , expect_shipobj_idx , is_allaround );

		return s_work_tgt_object_list;
	}

	// 攻撃タイミング用探索
	private static void SearchHitBtlObject( ref BtlObject[] tgt_obj_list , ref int tgt_obj_count , BtlObject[] input_btl_obj_list , BtlObject my_obj , AttackData attack_data , AttackHitData hit_data , Vector3 atk_pos , float hit_rate , int except_chara_idx , int expect_shipobj_idx , bool is_allaround = false )
	{
		// 索敵パラメータを作成
		CalcSearchParam( ref s_work_search_param , BtlFunc.GetHitTgtString( hit_data.hit_target ) , attack_data.fly_hit , BtlObject.IsFlyAttack( attack_data ) , hit_data.hit_param_1 , hit_data.hit_param_2 , BtlFunc.IsTargetLiveState( hit_data ) );

		// The shared search parameters were just rebuilt from hit_data, overwriting whatever an
		// earlier search left. Matches are appended at tgt_obj_count, so the caller must clear or
		// position the output first, and the output array needs room for every match.
		foreach ( BtlObject btl_object in input_btl_obj_list ) {
			// 空き要素は省いておく
			if ( btl_object == null ) {
				continue;
			}

			// 生存チェック
			if ( btl_object.IsLive() != s_work_search_param.is_live_only ) {
				// Equality, not a one-way test: with is_live_only true dead objects are skipped,
				// and with false living ones are skipped, so a dead-target search never returns
				// living objects.
				continue;
			}
			// Dead objects waiting to resurrect are excluded even when the search asks for dead
			// objects.
			if ( ! btl_object.IsLive() && btl_object.IsResurrectionWait() ) {
				continue;
			}

			// 除外キャラを省く
			if ( btl_object.m_obj_type == BTL_OBJ_TYPE.CHARA ) {
				// Only CHARA objects are compared against except_chara_idx; with the default of -1
				// nothing is excluded unless an object's m_index is -1.
				if ( btl_object.m_index == except_chara_idx ) {
					continue;
				}
			}

			// 条件にあっているか
			if ( IsTarget( s_work_search_param , my_obj , btl_object ) ) {
				// 自分がnullの状態で判定するとbtl_objectを候補にねじ込んでしまい死ぬほどダメージが入る問題があった
				// 調査したら空ユニットとターゲットでの戦闘で死ぬほどダメージが入っていた。原因はmyでのDistanceチェックの結果trueとなってしまっていたため
				// その結果target側を船と判定した結果fly攻撃も飛んでいた
				if ( my_obj == null ) {
					continue;
				}

				// 対象になっているので正面に存在しているか判定
				bool is_att_col = BtlFunc.CalcAttackColi
				(
					hit_data ,
					btl_object.m_coli_type ,

					// 解析対象へのベクトル
					atk_pos ,
					btl_object.GetPosition() ,

					// 当たり判定半径
					btl_object.m_radius ,
					btl_object.m_height ,

					hit_rate ,

					my_obj.GetRotY() ,
					0.0f ,
					is_allaround
				);

				// The hit shape is evaluated from atk_pos and turned by the attacker's Y rotation;
				// objects inside it are appended in the input list's order.
				if ( is_att_col ) {
					tgt_obj_list[ tgt_obj_count ] = btl_object;
					tgt_obj_count++;
				}
			}
		}
	}

	// 範囲探索用
	public static BtlObject[] SearchHitBtlObjectRange( BtlObject my_obj , AttackData attack_data , AttackHitData hit_data , float range_out , float range_in , float y_min , float y_max , Vector3 atk_pos , int except_chara_idx , int expect_shipobj_idx = -1 )
	{
		// Same buffer contract as the facing search: cleared, filled and returned, with the count
		// in s_work_tgt_object_list_cnt.
		ClearWork( s_work_tgt_object_list , ref s_work_tgt_object_list_cnt );

		SearchHitBtlObjectRange( ref s_work_tgt_object_list , ref s_work_tgt_object_list_cnt , s_work_btl_object_list , my_obj , attack_data , hit_data , range_out , range_in , y_min , y_max , atk_pos , except_chara_idx , expect_shipobj_idx );

		return s_work_tgt_object_list;
	}

	// 指定した円の範囲にあるオブジェクトを探索
	private static void SearchHitBtlObjectRange( ref BtlObject[] tgt_obj_list , ref int tgt_obj_count , BtlObject[] input_btl_obj_list , BtlObject my_obj , AttackData attack_data , AttackHitData hit_data , float range_out , float range_in , float y_min , float y_max , Vector3 atk_pos , int except_chara_idx , int expect_shipobj_idx )
	{
		// 索敵パラメータを作成
		CalcSearchParam( ref s_work_search_param , BtlFunc.GetHitTgtString( hit_data.hit_target ) , attack_data.fly_hit , BtlObject.IsFlyAttack( attack_data ) , hit_data.hit_param_1 , hit_data.hit_param_2 , BtlFunc.IsTargetLiveState( hit_data ) );

		// Filters match the facing search, but the geometric test is CalcAttackColiCircle with
		// range_out, range_in and the y bounds around atk_pos and a fixed last argument of 1.0, so
		// the attacker's rotation and hit rate play no part.
		foreach ( BtlObject btl_object in input_btl_obj_list ) {
			// 空き要素は省いておく
			if ( btl_object == null ) {
				continue;
			}

			// 生存チェック
			if ( btl_object.IsLive() != s_work_search_param.is_live_only ) {
				continue;
			}
			if ( ! btl_object.IsLive() && btl_object.IsResurrectionWait() ) {
				continue;
			}

			// 除外キャラを省く
			if ( btl_object.m_obj_type == BTL_OBJ_TYPE.CHARA ) {
				if ( btl_object.m_index == except_chara_idx ) {
					continue;
				}
			}

			// 条件にあっているか
			if ( IsTarget( s_work_search_param , my_obj , btl_object ) ) {
				// 対象になっているので範囲に存在しているか判定
				bool is_att_col = BtlFunc.CalcAttackColiCircle
				(
							range_out , 
							range_in , 
							y_min ,
							y_max ,

							atk_pos , 
							btl_object.GetPosition() , 
							btl_object.m_radius , 
							1.0f
				);

				// Matches are appended in input order after any entries already counted.
				if ( is_att_col ) {
					tgt_obj_list[ tgt_obj_count ] = btl_object;
					tgt_obj_count++;
				}
			}
		}
	}

	// 攻撃タイミング用探索(貫通(XZ軸判定)
	public static BtlObject[] SearchHitBtlObjectPierceXZ( BtlObject my_obj , AttackData attack_data , AttackHitData hit_data , Vector3 base_pos , float capsule_len , Vector3 capsule_pos , float capsule_radius , float rot_x , float capsule_rot_y , float y_min , float y_max , int except_chara_idx , int expect_shipobj_idx = -1 )
	{
		// Both pierce entry points share one core; xz_axis only picks CalcAttackColiCapsuleXZ over
		// CalcAttackColiCapsule for the shape test.
		bool xz_axis = true;
		return SearchHitBtlObjectPierceCore( xz_axis , my_obj , attack_data , hit_data , base_pos , capsule_len , capsule_pos , capsule_radius , rot_x , capsule_rot_y , y_min , y_max , except_chara_idx , expect_shipobj_idx );
	}

	// 攻撃タイミング用探索(貫通
	public static BtlObject[] SearchHitBtlObjectPierce( BtlObject my_obj , AttackData attack_data , AttackHitData hit_data , Vector3 base_pos , float capsule_len , Vector3 capsule_pos , float capsule_radius , float rot_x , float capsule_rot_y , float y_min , float y_max , int except_chara_idx , int expect_shipobj_idx = -1 )
	{
		bool xz_axis = false;
		return SearchHitBtlObjectPierceCore( xz_axis , my_obj , attack_data , hit_data , base_pos , capsule_len , capsule_pos , capsule_radius , rot_x , capsule_rot_y , y_min , y_max , except_chara_idx , expect_shipobj_idx );
	}

	private static BtlObject[] SearchHitBtlObjectPierceCore( bool xz_axis , BtlObject my_obj , AttackData attack_data , AttackHitData hit_data , Vector3 base_pos , float capsule_len , Vector3 capsule_pos , float capsule_radius , float rot_x , float capsule_rot_y , float y_min , float y_max , int except_chara_idx , int expect_shipobj_idx )
	{
		// Unlike the other hit searches, this core clears and writes the shared result buffer
		// directly and always scans the full flat list.
		ClearWork( s_work_tgt_object_list , ref s_work_tgt_object_list_cnt );

		// 索敵パラメータを作成
		CalcSearchParam( ref s_work_search_param , BtlFunc.GetHitTgtString( hit_data.hit_target ) , attack_data.fly_hit , BtlObject.IsFlyAttack( attack_data ) , hit_data.hit_param_1 , hit_data.hit_param_2 , BtlFunc.IsTargetLiveState( hit_data ) );

		foreach ( BtlObject btl_object in s_work_btl_object_list ) {
			// 空き要素は省いておく
			if ( btl_object == null ) {
				continue;
			}

			// 生存チェック
			if ( btl_object.IsLive() != s_work_search_param.is_live_only ) {
				continue;
			}
			if ( ! btl_object.IsLive() && btl_object.IsResurrectionWait() ) {
				continue;
			}

			// 除外キャラを省く
			if ( btl_object.m_obj_type == BTL_OBJ_TYPE.CHARA ) {
				if ( btl_object.m_index == except_chara_idx ) {
					continue;
				}
			}

			// 条件にあっているか
			if ( IsTarget( s_work_search_param , my_obj , btl_object ) ) {
				// 対象になっているので貫通範囲に存在しているか判定
				Vector3 target_pos = btl_object.GetPosition();
				float target_radius = btl_object.m_radius;

				// 当たり判定
				bool is_att_col = false;
				// The scaling rate comes from my_obj.GetHitRangeRate(hit_data) rather than a
				// passed-in hit rate, so my_obj is read by either capsule test.
				if ( xz_axis ) {
					is_att_col = BtlFunc.CalcAttackColiCapsuleXZ
					(
						base_pos ,
						capsule_len ,
						capsule_radius ,

						// 解析対象へのベクトル
						capsule_pos ,
						rot_x ,
						capsule_rot_y ,
						target_pos ,

						// 当たり判定半径
						target_radius ,
						y_min ,
						y_max ,

						my_obj.GetHitRangeRate( hit_data )
					);
				}
				else {
					is_att_col = BtlFunc.CalcAttackColiCapsule
					(
						base_pos ,
						capsule_len ,
						capsule_radius ,

						// 解析対象へのベクトル
						capsule_pos ,
						rot_x ,
						capsule_rot_y ,
						target_pos ,

						// 当たり判定半径
						target_radius ,
						y_min ,
						y_max ,

						my_obj.GetHitRangeRate( hit_data )
					);
				}

				if ( is_att_col ) {
					s_work_tgt_object_list[ s_work_tgt_object_list_cnt ] = btl_object;
					s_work_tgt_object_list_cnt++;
				}
			}
		}

		return s_work_tgt_object_list;
	}

	// ターゲットを決め無いといけない時
	public static void CalcAttackHitBtlObject( out BtlObject[] tgt_obj_list , out BtlObject main_tgt_obj , HitBtlObjectGetData hit_get_data )
	{
		// The profiler section opened here is closed at the end; no branch returns early, so START
		// and END stay paired.
		BtlFunc.PROFILE_START( "CALC_ATTACK_HIT" , BtlFunc.PROFILE_LV_CATEGORY );

		// 攻撃ヒットの設定 mainは個別に設定
		ClearWork( s_work_tgt_object_list , ref s_work_tgt_object_list_cnt );
		// main_tgt_obj starts as the given target and only changes for MYSELF. Area modes never
		// replace it with their own pick.
		main_tgt_obj = hit_get_data.tgt_object;

		// 自分自身が対象の場合はそのまま処理
		if ( hit_get_data.hit_data.hit_target == HIT_TGT.MYSELF ) {
			// The main target becomes the attacker itself for a MYSELF hit.
			main_tgt_obj = hit_get_data.my_object;

			// A MYSELF hit skips all filters and range checks; the attacker is the only entry.
			s_work_tgt_object_list[ s_work_tgt_object_list_cnt++ ] = hit_get_data.my_object;
		}
		else {
			// With a given target only that one object is tested: it is placed alone in the
			// scratch list and run through the same filters and hit shape as an area search, so a
			// target that fails either leaves the list empty while main_tgt_obj still points at
			// it.
			if ( hit_get_data.attack_data.atk_tgt == ATK_TGT.TARGET ) {
				// With no given target, a TARGET attack hits nothing and the list stays empty.
				if ( hit_get_data.tgt_object != null ) {
					// tgt_objectのみをチェックする
					ClearWork( s_work_tmp_object_list , ref s_work_tmp_object_list_cnt );
					s_work_tmp_object_list[ s_work_tmp_object_list_cnt++ ] = hit_get_data.tgt_object;

					SearchHitBtlObject( ref s_work_tgt_object_list , ref s_work_tgt_object_list_cnt , s_work_tmp_object_list , hit_get_data.my_object , hit_get_data.attack_data , hit_get_data.hit_data , hit_get_data.atk_pos , hit_get_data.hit_rate , hit_get_data.except_chara_idx , hit_get_data.except_shipobj_idx );
				}
			}
			else if ( hit_get_data.attack_data.atk_tgt == ATK_TGT.AREA ||
					  hit_get_data.attack_data.atk_tgt == ATK_TGT.AREA_TARGET ||
					  hit_get_data.attack_data.atk_tgt == ATK_TGT.AREA_TARGET_EXCEPT_MYSELF ) {
				// These area modes return every filtered object inside the hit shape, in flat-list
				// order.
				SearchHitBtlObject( ref s_work_tgt_object_list , ref s_work_tgt_object_list_cnt , s_work_btl_object_list , hit_get_data.my_object , hit_get_data.attack_data , hit_get_data.hit_data , hit_get_data.atk_pos , hit_get_data.hit_rate , hit_get_data.except_chara_idx , hit_get_data.except_shipobj_idx );
			}
			else if ( hit_get_data.attack_data.atk_tgt == ATK_TGT.AREA_MIN_HP ||
					  hit_get_data.attack_data.atk_tgt == ATK_TGT.AREA_MAX_HP ||
					  hit_get_data.attack_data.atk_tgt == ATK_TGT.AREA_MAX_ATK ||
					  hit_get_data.attack_data.atk_tgt == ATK_TGT.AREA_MIN_ATK ||
					  hit_get_data.attack_data.atk_tgt == ATK_TGT.AREA_MIN_DISTANCE ||
					  hit_get_data.attack_data.atk_tgt == ATK_TGT.AREA_MAX_DISTANCE ||
					  hit_get_data.attack_data.atk_tgt == ATK_TGT.AREA_MIN_HOUGEKI ||
					  hit_get_data.attack_data.atk_tgt == ATK_TGT.AREA_MAX_HOUGEKI ||
					  hit_get_data.attack_data.atk_tgt == ATK_TGT.AREA_MIN_SOUTEN ||
					  hit_get_data.attack_data.atk_tgt == ATK_TGT.AREA_MAX_SOUTEN ||
					  hit_get_data.attack_data.atk_tgt == ATK_TGT.AREA_HERO_MIN_DISTANCE ||
					  hit_get_data.attack_data.atk_tgt == ATK_TGT.AREA_HERO_MAX_DISTANCE ||
					  hit_get_data.attack_data.atk_tgt == ATK_TGT.AREA_HERO_MIN_ATK ||
					  hit_get_data.attack_data.atk_tgt == ATK_TGT.AREA_HERO_MAX_ATK ||
					  hit_get_data.attack_data.atk_tgt == ATK_TGT.AREA_MAX_HEIGHT ||
					  hit_get_data.attack_data.atk_tgt == ATK_TGT.AREA_MIN_HEIGHT ) {
				// 単体ヒット扱いなら SearchHitBtlObject を使う
				if ( BtlFunc.IsSingleHitATK_TGT( hit_get_data.attack_data ) ) {
					// When IsSingleHitATK_TGT accepts the attack data, these ranked modes return
					// the full set inside the hit shape, with no ranking done here.
					SearchHitBtlObject( ref s_work_tgt_object_list , ref s_work_tgt_object_list_cnt , s_work_btl_object_list , hit_get_data.my_object , hit_get_data.attack_data , hit_get_data.hit_data , hit_get_data.atk_pos , hit_get_data.hit_rate , hit_get_data.except_chara_idx , hit_get_data.except_shipobj_idx );
				}
				else {
					BtlObject tgt_obj = SearchHitBtlObjectAreaTarget( hit_get_data.my_object , hit_get_data.attack_data , hit_get_data.hit_data , hit_get_data.atk_pos , hit_get_data.hit_rate , hit_get_data.except_chara_idx , hit_get_data.except_shipobj_idx );

					// The chosen object is stored even when it is null, so when nothing qualifies
					// the count becomes 1 with a null entry in slot 0; readers that trust the
					// count will meet that null.
					s_work_tgt_object_list[ s_work_tgt_object_list_cnt ] = tgt_obj;
					s_work_tgt_object_list_cnt++;
				}
			}
			else if ( hit_get_data.attack_data.atk_tgt == ATK_TGT.RANDOM ) {
				// Same shape as the ranked modes: one randomly chosen object, or a null entry
				// counted as 1 when nothing is in range.
				BtlObject tgt_obj = SearchHitBtlObjectRandomTarget( hit_get_data.my_object , hit_get_data.attack_data , hit_get_data.hit_data , hit_get_data.atk_pos , hit_get_data.hit_rate , hit_get_data.except_chara_idx , hit_get_data.except_shipobj_idx );
				s_work_tgt_object_list[ s_work_tgt_object_list_cnt ] = tgt_obj;
				s_work_tgt_object_list_cnt++;
			}
			else if ( hit_get_data.attack_data.atk_tgt == ATK_TGT.SHIP ) {
				// SHIP mode runs the facing search restricted to ShipObject instances.
				SearchHitShipObject( ref s_work_tgt_object_list , ref s_work_tgt_object_list_cnt , s_work_btl_object_list , hit_get_data.my_object , hit_get_data.attack_data , hit_get_data.hit_data , hit_get_data.atk_pos , hit_get_data.hit_rate , hit_get_data.except_chara_idx , hit_get_data.except_shipobj_idx );
			}
			else {
				// An attack target mode without a branch reaches DEBUG_BREAK and leaves the list
				// empty.
				BtlFunc.DEBUG_BREAK();
			}
		}

		// The out list is the shared result buffer itself, so a later search overwrites what the
		// caller received.
		tgt_obj_list = s_work_tgt_object_list;

		BtlFunc.PROFILE_END( BtlFunc.PROFILE_LV_CATEGORY );
	}

	// 特定の条件でobjectが存在しているかどうか調査
	public static bool SearchBtlObject( string tgt_str , BtlObject my_object , HIT_FLY_OBJ_TYPE fly_hit , bool is_fly_attack , int hit_param_1 , int hit_param_2 )
	{
		// 索敵パラメータを作成
		CalcSearchParam( ref s_work_search_param , tgt_str , fly_hit , is_fly_attack , hit_param_1 , hit_param_2 );

		// An existence test over the flat list: it uses only the SearchParam filters, with no
		// range, shape, resurrection or exclusion checks, and returns true at the first match.
		// is_live_only keeps its default of true.
		foreach ( BtlObject btl_object in s_work_btl_object_list ) {
			// 空き要素は省いておく
			if ( btl_object == null ) {
				continue;
			}

			// 生存チェック
			if ( btl_object.IsLive() != s_work_search_param.is_live_only ) {
				continue;
			}

			// ターゲットになる条件を満たしているか
			if ( IsTarget( s_work_search_param , my_object , btl_object ) ) {
				return true;
			}
		}

		return false;
	}

	// パッシブスキル保持状態用の探索
	public static BtlObject[] SearchPassiveSkillBtlObject( PASSIVE_TGT passive_tgt , BtlObject skill_owner )
	{
		// Lists every object on the field that matches the passive target string, with no range
		// test. The fixed arguments give fly hit HIT, no flying attack and zero hit params, so the
		// hero-id and rarity lists come out empty and filter nothing.
		ClearWork( s_work_tgt_object_list , ref s_work_tgt_object_list_cnt );

		// 索敵パラメータを作成
		CalcSearchParam( ref s_work_search_param , BtlFunc.GetPassiveTgtString( passive_tgt ) , HIT_FLY_OBJ_TYPE.HIT , false , 0 , 0 );

		foreach ( BtlObject btl_object in s_work_btl_object_list ) {
			// 空き要素は省いておく
			if ( btl_object == null ) {
				continue;
			}

			// 生存チェック
			if ( btl_object.IsLive() != s_work_search_param.is_live_only ) {
				continue;
			}

			// 条件にあっているか
			if ( IsTarget( s_work_search_param , skill_owner , btl_object ) ) {
				s_work_tgt_object_list[ s_work_tgt_object_list_cnt++ ] = btl_object;
			}
		}

		return s_work_tgt_object_list;
	}

	// 範囲指定かつ単体ターゲットの場合のオブジェクト取得
	public static BtlObject SearchHitBtlObjectAreaTarget( BtlObject my_obj , AttackData attack_data , AttackHitData hit_data , Vector3 atk_pos , float hit_rate , int except_chara_idx , int expect_shipobj_idx , bool is_allaround = false )
	{
		// Runs the facing search into the scratch list and then keeps one object by the atk_tgt
		// rule; a mode missing from the switch returns null.
		BtlFunc.PROFILE_START( "SEARCH HIT BTL OBJECT AREA TARGET" , BtlFunc.PROFILE_LV_DETAIL );

		ClearWork( s_work_tmp_object_list , ref s_work_tmp_object_list_cnt );

		BtlObject btl_obj = null;

		// atk_tgtは指定されているので、当たるobjectを索敵する
		SearchHitBtlObject( ref s_work_tmp_object_list , ref s_work_tmp_object_list_cnt , s_work_btl_object_list , my_obj , attack_data , hit_data , atk_pos , hit_rate , except_chara_idx , expect_shipobj_idx , is_allaround );

		// 見つかったbtl_objectの中から、AreaTargetの条件にあてはまるものを選ぶ
		switch ( attack_data.atk_tgt ) {
		case ATK_TGT.AREA_MIN_HP:		btl_obj = SearchHitBtlObjectAreaTargetMinHP( s_work_tmp_object_list );		break;
		case ATK_TGT.AREA_MAX_HP:		btl_obj = SearchHitBtlObjectAreaTargetMaxHP( s_work_tmp_object_list );		break;
		case ATK_TGT.AREA_MIN_ATK:		btl_obj = SearchHitBtlObjectAreaTargetMinAtk( s_work_tmp_object_list );		break;
		case ATK_TGT.AREA_MAX_ATK:		btl_obj = SearchHitBtlObjectAreaTargetMaxAtk( s_work_tmp_object_list );		break;
		// Distance and height rankings measure from the attacker's position, not from atk_pos
		// where the hit shape was placed. range_in stays at its default of 0, so MIN_DISTANCE only
		// considers objects at a distance above 0 and MIN_HEIGHT only objects above y = 0.
		case ATK_TGT.AREA_MIN_DISTANCE:	btl_obj = SearchHitBtlObjectAreaTargetMinDistance( my_obj.GetPosition() , s_work_tmp_object_list ); break;
		case ATK_TGT.AREA_MAX_DISTANCE:	btl_obj = SearchHitBtlObjectAreaTargetMaxDistance( my_obj.GetPosition() , s_work_tmp_object_list ); break;
		case ATK_TGT.AREA_MIN_HEIGHT:	btl_obj = SearchHitBtlObjectAreaTargetMinHeight( my_obj.GetPosition() , s_work_tmp_object_list ); break;
		case ATK_TGT.AREA_MAX_HEIGHT:	btl_obj = SearchHitBtlObjectAreaTargetMaxHeight( my_obj.GetPosition() , s_work_tmp_object_list ); break;
		case ATK_TGT.AREA_MIN_HOUGEKI:	btl_obj = SearchHitBtlObjectAreaTargetMinHougeki( s_work_tmp_object_list );		break;
		case ATK_TGT.AREA_MAX_HOUGEKI:	btl_obj = SearchHitBtlObjectAreaTargetMaxHougeki( s_work_tmp_object_list );		break;
		case ATK_TGT.AREA_MIN_SOUTEN:	btl_obj = SearchHitBtlObjectAreaTargetMinSouten( s_work_tmp_object_list );		break;
		case ATK_TGT.AREA_MAX_SOUTEN:	btl_obj = SearchHitBtlObjectAreaTargetMaxSouten( s_work_tmp_object_list );		break;
		case ATK_TGT.AREA_HERO_MIN_DISTANCE:	btl_obj = SearchHitBtlObjectAreaTargetHeroMinDistance( my_obj.GetPosition() , s_work_tmp_object_list ); break;
		case ATK_TGT.AREA_HERO_MAX_DISTANCE:	btl_obj = SearchHitBtlObjectAreaTargetHeroMaxDistance( my_obj.GetPosition() , s_work_tmp_object_list ); break;
		case ATK_TGT.AREA_HERO_MIN_ATK:	btl_obj = SearchHitBtlObjectAreaTargetHeroMinAtk( s_work_tmp_object_list );		break;
		case ATK_TGT.AREA_HERO_MAX_ATK:	btl_obj = SearchHitBtlObjectAreaTargetHeroMaxAtk( s_work_tmp_object_list );		break;
		}

		BtlFunc.PROFILE_END( BtlFunc.PROFILE_LV_DETAIL );

		return btl_obj;
	}

	// AreaTargetの HP最小
	private static BtlObject SearchHitBtlObjectAreaTargetMinHP( BtlObject[] tgt_obj_list )
	{
		// A plain scan of the full array skipping nulls; the strict comparison keeps the first of
		// equal values, so HP values 50, 30, 30 pick the object at index 1. The initial hp is
		// never compared, since the first non-null entry is taken unconditionally.
		int tgt_idx = -1;
		float hp = 0.0f;

		// 射程内で最小のHPを探して最初1つだけ
		for ( int i=0; i<tgt_obj_list.Length; ++i ) {
			BtlObject target_obj = tgt_obj_list[ i ];
			if ( target_obj == null ) continue;

			if ( tgt_idx == -1 || hp > target_obj.GetHP() ) {
				tgt_idx = i;
				hp = target_obj.GetHP();
			}
		}

		if ( tgt_idx != -1 ) {
			return tgt_obj_list[ tgt_idx ];
		}

		return null;
	}

	// AreaTargetの HP最大
	private static BtlObject SearchHitBtlObjectAreaTargetMaxHP( BtlObject[] tgt_obj_list )
	{
		// Same scan as the minimum with the comparison reversed; ties again keep the earlier
		// entry.
		int tgt_idx = -1;
		float hp = 0.0f;

		// 射程内で最大のHPを探して最初1つだけ
		for ( int i=0; i<tgt_obj_list.Length; ++i ) {
			BtlObject target_obj = tgt_obj_list[ i ];
			if ( target_obj == null ) continue;

			if ( tgt_idx == -1 || hp < target_obj.GetHP() ) {
				tgt_idx = i;
				hp = target_obj.GetHP();
			}
		}

		if ( tgt_idx != -1 ) {
			return tgt_obj_list[ tgt_idx ];
		}

		return null;
	}

	// AreaTargetの 攻撃力最小
	private static BtlObject SearchHitBtlObjectAreaTargetMinAtk( BtlObject[] tgt_obj_list )
	{
		// Attack-power version of the minimum scan, using GetAtk and keeping the first of equal
		// values.
		int tgt_idx = -1;
		float atk = 0.0f;

		// 射程内で最小の攻撃力を探して最初1つだけ
		for ( int i=0; i<tgt_obj_list.Length; ++i ) {
			BtlObject target_obj = tgt_obj_list[ i ];
			if ( target_obj == null ) continue;

			if ( tgt_idx == -1 || atk > target_obj.GetAtk() ) {
				tgt_idx = i;
				atk = target_obj.GetAtk();
			}
		}

		if ( tgt_idx != -1 ) {
			return tgt_obj_list[ tgt_idx ];
		}

		return null;
	}

	// AreaTargetの 攻撃力最大
	private static BtlObject SearchHitBtlObjectAreaTargetMaxAtk( BtlObject[] tgt_obj_list )
	{
		// Attack-power version of the maximum scan; ties keep the earlier entry.
		int tgt_idx = -1;
		float atk = 0.0f;

		// 射程内で最大の攻撃力を探して最初1つだけ
		for ( int i=0; i<tgt_obj_list.Length; ++i ) {
			BtlObject target_obj = tgt_obj_list[ i ];
			if ( target_obj == null ) continue;

			if ( tgt_idx == -1 || atk < target_obj.GetAtk() ) {
				tgt_idx = i;
				atk = target_obj.GetAtk();
			}
		}

		if ( tgt_idx != -1 ) {
			return tgt_obj_list[ tgt_idx ];
		}

		return null;
	}

	// AreaTargetの 距離最小 (range_inより内側は対象外)
	public static BtlObject SearchHitBtlObjectAreaTargetMinDistance( Vector3 pos , BtlObject[] tgt_obj_list , float range_in = 0.0f )
	{
		// The range_in test only runs when an entry would become the new best, and entries at or
		// inside range_in are skipped. With range_in 2 and distances 1, 5, 3, the 1 is rejected, 5
		// is taken first, then 3 replaces it, so the result is the object at distance 3.
		int tgt_idx = -1;
		float dist = 0.0f;

		// 射程内で最小の距離を探して最初1つだけ
		for ( int i=0; i<tgt_obj_list.Length; ++i ) {
			BtlObject target_obj = tgt_obj_list[ i ];
			if ( target_obj == null ) continue;

			// Vector3.Distance is full 3D, so height differences count toward the ranking.
			float obj_dist = Vector3.Distance( pos , target_obj.GetPosition() );

			if ( tgt_idx == -1 || dist > obj_dist ) {
				// range_inより外側のものだけ対象にする
				if ( range_in < obj_dist ) {
					tgt_idx = i;
					dist = obj_dist;
				}
			}
		}

		if ( tgt_idx != -1 ) {
			return tgt_obj_list[ tgt_idx ];
		}

		return null;
	}

	// AreaTargetの 距離最大
	public static BtlObject SearchHitBtlObjectAreaTargetMaxDistance( Vector3 pos , BtlObject[] tgt_obj_list )
	{
		// Farthest by full 3D distance from pos; ties keep the earlier entry and there is no inner
		// or outer limit.
		int tgt_idx = -1;
		float dist = 0.0f;

		// 射程内で最大の距離を探して最初1つだけ
		for ( int i=0; i<tgt_obj_list.Length; ++i ) {
			BtlObject target_obj = tgt_obj_list[ i ];
			if ( target_obj == null ) continue;

			float obj_dist = Vector3.Distance( pos , target_obj.GetPosition() );

			if ( tgt_idx == -1 || dist < obj_dist ) {
				tgt_idx = i;
				dist = obj_dist;
			}
		}

		if ( tgt_idx != -1 ) {
			return tgt_obj_list[ tgt_idx ];
		}

		return null;
	}

	// AreaTargetの 高さ最小 (range_in以下の高さは対象外)
	public static BtlObject SearchHitBtlObjectAreaTargetMinHeight( Vector3 pos , BtlObject[] tgt_obj_list , float range_in = 0.0f )
	{
		// Ranks by each object's world y position. With range_in 0 and heights -1, 3, 2, the -1 is
		// rejected, 3 is taken first and then 2 replaces it.
		int tgt_idx = -1;
		float height = 0.0f;

		// 射程内で最小の高さを探して最初1つだけ
		for ( int i=0; i<tgt_obj_list.Length; ++i ) {
			BtlObject target_obj = tgt_obj_list[ i ];
			if ( target_obj == null ) continue;

			float obj_height = target_obj.GetPosition().y;

			if ( tgt_idx == -1 || height > obj_height ) {
				// range_inより上のものだけ対象にする
				if ( range_in < obj_height ) {
					tgt_idx = i;
					height = obj_height;
				}
			}
		}

		if ( tgt_idx != -1 ) {
			return tgt_obj_list[ tgt_idx ];
		}

		return null;
	}

	// AreaTargetの 高さ最大
	public static BtlObject SearchHitBtlObjectAreaTargetMaxHeight( Vector3 pos , BtlObject[] tgt_obj_list )
	{
		// Highest world y wins, ties keep the earlier entry, and no lower limit applies.
		int tgt_idx = -1;
		float height = 0.0f;

		// 射程内で最大の高さを探して最初1つだけ
		for ( int i=0; i<tgt_obj_list.Length; ++i ) {
			BtlObject target_obj = tgt_obj_list[ i ];
			if ( target_obj == null ) continue;

			float obj_height = target_obj.GetPosition().y;

			if ( tgt_idx == -1 || height < obj_height ) {
				tgt_idx = i;
				height = obj_height;
			}
		}

		if ( tgt_idx != -1 ) {
			return tgt_obj_list[ tgt_idx ];
		}

		return null;
	}

	// AreaTargetの ランダム
	public static BtlObject SearchHitBtlObjectRandomTarget( BtlObject my_obj , AttackData attack_data , AttackHitData hit_data , Vector3 atk_pos , float hit_rate , int except_chara_idx , int expect_shipobj_idx )
	{
		// Runs the facing search into the scratch list, then gives each non-null candidate a fresh
		// roll of BTL_RAND_I modulo 10000 and keeps the highest roll. The first candidate is taken
		// unconditionally and ties keep the earlier one, so rolls 4000, 7500, 7500 pick the second
		// candidate.
		ClearWork( s_work_tmp_object_list , ref s_work_tmp_object_list_cnt );

		// atk_tgtは指定されているので、当たるobjectを索敵する
		SearchHitBtlObject( ref s_work_tmp_object_list , ref s_work_tmp_object_list_cnt , s_work_btl_object_list , my_obj , attack_data , hit_data , atk_pos , hit_rate , except_chara_idx , expect_shipobj_idx );

		int tgt_idx = -1;
		int rand = 0;

		// 射程内でランダムなObjを選択する
		for ( int i=0; i<s_work_tmp_object_list.Length; ++i ) {
			if ( s_work_tmp_object_list[ i ] != null ) {
				int t_rand = BtlFunc.BTL_RAND_I( -1 , -1 ) % 10000;

				if ( rand < t_rand || tgt_idx == -1 ) {
					rand = t_rand;
					tgt_idx = i;
				}
			}
		}

		if ( tgt_idx != -1 ) {
			return s_work_tmp_object_list[ tgt_idx ];
		}

		return null;
	}

	// AreaTargetの 砲撃力最小
	private static BtlObject SearchHitBtlObjectAreaTargetMinHougeki( BtlObject[] tgt_obj_list )
	{
		// Only CharaHero entries are ranked; other objects are skipped. The value is
		// ship_atk_power times GetShipAttackRate, so power 100 with rate 1.2 ranks as 120. The
		// first of equal values is kept.
		int tgt_idx = -1;
		float hougeki = 0.0f;
		float ref_val = 0.0f;

		// 射程内で最小の砲撃力を探して最初1つだけ
		for ( int i=0; i<tgt_obj_list.Length; ++i ) {
			CharaHero obj = tgt_obj_list[ i ] as CharaHero; if ( obj == null ) continue;
			ref_val = obj.m_param.ship_atk_power * obj.GetShipAttackRate();

			if ( tgt_idx == -1 || hougeki > ref_val ) {
				tgt_idx = i;
				hougeki = ref_val;
			}
		}

		if ( tgt_idx != -1 ) {
			return tgt_obj_list[ tgt_idx ];
		}

		return null;
	}

	// AreaTargetの 砲撃力最大
	private static BtlObject SearchHitBtlObjectAreaTargetMaxHougeki( BtlObject[] tgt_obj_list )
	{
		// Same hero-only value as the minimum, keeping the largest.
		int tgt_idx = -1;
		float hougeki = 0.0f;
		float ref_val = 0.0f;

		// 射程内で最大の砲撃力を探して最初1つだけ
		for ( int i=0; i<tgt_obj_list.Length; ++i ) {
			CharaHero obj = tgt_obj_list[ i ] as CharaHero; if ( obj == null ) continue;
			ref_val = obj.m_param.ship_atk_power * obj.GetShipAttackRate();

			if ( tgt_idx == -1 || hougeki < ref_val ) {
				tgt_idx = i;
				hougeki = ref_val;
			}
		}

		if ( tgt_idx != -1 ) {
			return tgt_obj_list[ tgt_idx ];
		}

		return null;
	}

	// AreaTargetの 装填速度最小
	private static BtlObject SearchHitBtlObjectAreaTargetMinSouten( BtlObject[] tgt_obj_list )
	{
		// Ranks heroes by ship_atk_speed times GetShipAttackSpeedRate; the local named hougeki
		// holds that speed value here. Non-heroes are skipped and ties keep the earlier entry.
		int tgt_idx = -1;
		float hougeki = 0.0f;
		float ref_val = 0.0f;

		// 射程内で最小の装填速度を探して最初1つだけ
		for ( int i=0; i<tgt_obj_list.Length; ++i ) {
			CharaHero obj = tgt_obj_list[ i ] as CharaHero; if ( obj == null ) continue;
			ref_val = obj.m_param.ship_atk_speed * obj.GetShipAttackSpeedRate();

			if ( tgt_idx == -1 || hougeki > ref_val ) {
				tgt_idx = i;
				hougeki = ref_val;
			}
		}

		if ( tgt_idx != -1 ) {
			return tgt_obj_list[ tgt_idx ];
		}

		return null;
	}

	// AreaTargetの 装填速度最大
	private static BtlObject SearchHitBtlObjectAreaTargetMaxSouten( BtlObject[] tgt_obj_list )
	{
		// Maximum of the same speed value, heroes only.
		int tgt_idx = -1;
		float hougeki = 0.0f;
		float ref_val = 0.0f;

		// 射程内で最大の装填速度を探して最初1つだけ
		for ( int i=0; i<tgt_obj_list.Length; ++i ) {
			CharaHero obj = tgt_obj_list[ i ] as CharaHero; if ( obj == null ) continue;
			ref_val = obj.m_param.ship_atk_speed * obj.GetShipAttackSpeedRate();

			if ( tgt_idx == -1 || hougeki < ref_val ) {
				tgt_idx = i;
				hougeki = ref_val;
			}
		}

		if ( tgt_idx != -1 ) {
			return tgt_obj_list[ tgt_idx ];
		}

		return null;
	}

	// AreaTargetの 距離最小 (ヒーロー限定、レジェンド優先) (range_inより内側は対象外)
	public static BtlObject SearchHitBtlObjectAreaTargetHeroMinDistance( Vector3 pos , BtlObject[] tgt_obj_list , float range_in = 0.0f )
	{
		// Heroes only, with legends ahead of everyone else: once a legend is held, non-legends are
		// skipped, and a legend replaces a held non-legend whatever the distances, subject to
		// range_in. Non-legends at 3, a legend at 8 and a non-legend at 1 give the legend at 8.
		CharaHero tgt_hero = null;
		float dist = 0.0f;

		// 射程内で最小の距離を探して最初1つだけ
		for ( int i=0; i<tgt_obj_list.Length; ++i ) {
			CharaHero t_chara_hero = tgt_obj_list[ i ] as CharaHero; if ( t_chara_hero == null ) continue;
			float t_dist = Vector3.Distance( pos , t_chara_hero.GetPosition() );

			if ( tgt_hero != null )
			{
				if ( HeroUtil.IsLegend( tgt_hero.m_sv_hero_data.init_rarity ) && ! HeroUtil.IsLegend( t_chara_hero.m_sv_hero_data.init_rarity ) )
				{
					continue;
				}
			}

			// dist carries over from the held hero, so after a legend takes over, later legends
			// are compared against its distance.
			if ( tgt_hero == null || dist > t_dist || 
				( tgt_hero != null && ! HeroUtil.IsLegend( tgt_hero.m_sv_hero_data.init_rarity ) && HeroUtil.IsLegend( t_chara_hero.m_sv_hero_data.init_rarity ) )
				) {
				// range_inより外側のものだけ対象にする
				if ( range_in < t_dist ) {
					dist = t_dist;
					tgt_hero = t_chara_hero;
				}
			}
		}

		return tgt_hero;
	}

	// AreaTargetの 距離最大 (ヒーロー限定、レジェンド優先)
	public static BtlObject SearchHitBtlObjectAreaTargetHeroMaxDistance( Vector3 pos , BtlObject[] tgt_obj_list )
	{
		// Same legend rule as the nearest-hero search, keeping the farthest, without a range_in
		// limit.
		CharaHero tgt_hero = null;
		float dist = 0.0f;

		// 射程内で最大の距離を探して最初1つだけ
		for ( int i=0; i<tgt_obj_list.Length; ++i ) {
			CharaHero t_chara_hero = tgt_obj_list[ i ] as CharaHero; if ( t_chara_hero == null ) continue;
			float t_dist = Vector3.Distance( pos , t_chara_hero.GetPosition() );

			if ( tgt_hero != null )
			{
				if ( HeroUtil.IsLegend( tgt_hero.m_sv_hero_data.init_rarity ) && ! HeroUtil.IsLegend( t_chara_hero.m_sv_hero_data.init_rarity ) )
				{
					continue;
				}
			}

			if ( tgt_hero == null || dist < t_dist ||
				( tgt_hero != null && ! HeroUtil.IsLegend( tgt_hero.m_sv_hero_data.init_rarity ) && HeroUtil.IsLegend( t_chara_hero.m_sv_hero_data.init_rarity ) )
				) {
				dist = t_dist;
				tgt_hero = t_chara_hero;
			}
		}

		return tgt_hero;
	}

	// AreaTargetの 攻撃力最小 (ヒーロー限定、レジェンド優先)
	private static BtlObject SearchHitBtlObjectAreaTargetHeroMinAtk( BtlObject[] tgt_obj_list )
	{
		// Legend rule as in the distance searches, ranking by GetAtk and keeping the lowest.
		CharaHero tgt_hero = null;
		float atk = 0.0f;

		// 射程内で最小の攻撃力を探して最初1つだけ
		for ( int i=0; i<tgt_obj_list.Length; ++i ) {
			CharaHero t_chara_hero = tgt_obj_list[ i ] as CharaHero; if ( t_chara_hero == null ) continue;

			if ( tgt_hero != null )
			{
				if ( HeroUtil.IsLegend( tgt_hero.m_sv_hero_data.init_rarity ) && ! HeroUtil.IsLegend( t_chara_hero.m_sv_hero_data.init_rarity ) )
				{
					continue;
				}
			}

			if ( tgt_hero == null || atk > t_chara_hero.GetAtk() ||
				( tgt_hero != null && ! HeroUtil.IsLegend( tgt_hero.m_sv_hero_data.init_rarity ) && HeroUtil.IsLegend( t_chara_hero.m_sv_hero_data.init_rarity ) )
				) {
				atk = t_chara_hero.GetAtk();
				tgt_hero = t_chara_hero;
			}
		}

		return tgt_hero;
	}

	// AreaTargetの 攻撃力最大 (ヒーロー限定)
	private static BtlObject SearchHitBtlObjectAreaTargetHeroMaxAtk( BtlObject[] tgt_obj_list )
	{
		// A held legend still blocks later non-legends, but no clause lets a legend replace a held
		// non-legend, so attack alone decides that case: a non-legend with 500 followed by a
		// legend with 300 keeps the non-legend.
		CharaHero tgt_hero = null;
		float atk = 0.0f;

		// 射程内で最大の攻撃力を探して最初1つだけ
		for ( int i=0; i<tgt_obj_list.Length; ++i ) {
			CharaHero t_chara_hero = tgt_obj_list[ i ] as CharaHero; if ( t_chara_hero == null ) continue;

			if ( tgt_hero != null )
			{
				if ( HeroUtil.IsLegend( tgt_hero.m_sv_hero_data.init_rarity ) && ! HeroUtil.IsLegend( t_chara_hero.m_sv_hero_data.init_rarity ) )
				{
					continue;
				}
			}

			if ( tgt_hero == null || atk < t_chara_hero.GetAtk() )
			{
				atk = t_chara_hero.GetAtk();
				tgt_hero = t_chara_hero;
			}
		}

		return tgt_hero;
	}

	// 攻撃タイミング用探索
	private static void SearchHitShipObject( ref BtlObject[] tgt_obj_list , ref int tgt_obj_count , BtlObject[] input_btl_obj_list , BtlObject my_obj , AttackData attack_data , AttackHitData hit_data , Vector3 atk_pos , float hit_rate , int except_chara_idx , int expect_shipobj_idx )
	{
		// 船が対象
		// 索敵パラメータを作成
		CalcSearchParam( ref s_work_search_param , BtlFunc.GetHitTgtString( hit_data.hit_target ) , attack_data.fly_hit , BtlObject.IsFlyAttack( attack_data ) , hit_data.hit_param_1 , hit_data.hit_param_2 , BtlFunc.IsTargetLiveState( hit_data ) );

		// Same flow as the facing search, except that non-ShipObject entries are skipped before
		// the live test and the hit shape is never all-around.
		foreach ( BtlObject btl_object in input_btl_obj_list ) {
			// 空き要素は省いておく
			if ( btl_object == null ) {
				continue;
			}

			// 船じゃない場合はスキップ
			bool is_ship = ( btl_object is ShipObject );
			if ( is_ship == false ) {
				continue;
			}

			// 生存チェック
			if ( btl_object.IsLive() != s_work_search_param.is_live_only ) {
				continue;
			}
			if ( ! btl_object.IsLive() && btl_object.IsResurrectionWait() ) {
				continue;
			}

			// 除外キャラを省く
			if ( btl_object.m_obj_type == BTL_OBJ_TYPE.CHARA ) {
				if ( btl_object.m_index == except_chara_idx ) {
					continue;
				}
			}

			// 条件にあっているか
			if ( IsTarget( s_work_search_param , my_obj , btl_object ) ) {
				// 自分がnullの状態で判定するとbtl_objectを候補にねじ込んでしまい死ぬほどダメージが入る問題があった
				// 調査したら空ユニットとターゲットでの戦闘で死ぬほどダメージが入っていた。原因はmyでのDistanceチェックの結果trueとなってしまっていたため
				// その結果target側を船と判定した結果fly攻撃も飛んでいた
				if ( my_obj == null ) {
					continue;
				}

				// 対象になっているので正面に存在しているか判定
				bool is_att_col = BtlFunc.CalcAttackColi
				(
					hit_data ,
					btl_object.m_coli_type ,

					// 解析対象へのベクトル
					atk_pos ,
					btl_object.GetPosition() ,

					// 当たり判定半径
					btl_object.m_radius ,
					btl_object.m_height ,

					hit_rate ,
					my_obj.GetRotY() ,
					0.0f ,
					false
				);

				if ( is_att_col ) {
					tgt_obj_list[ tgt_obj_count ] = btl_object;
					tgt_obj_count++;
				}
			}
		}
	}

	/////
	/////

	// 飛行物用索敵
	public static BtlObject[] GetFlyTargetObject( AttackFlyData fly_data , BtlObject my_obj , Vector3 pos , TargetGetData tgt_get_data , BtlObject tgt_object )
	{
		// 結果をワークに入れる
		ClearWork( s_work_tgt_object_list , ref s_work_tgt_object_list_cnt );

		// ターゲット名称取得
		string tgt_str = BtlFunc.GetFlyTgtTypeString( fly_data.tgt_type );

		// ターゲット特別処理
		if ( fly_data.tgt_type == FLY_TGT_TYPE.TARGET ) {
			// 特別処理
			if ( tgt_object != null ) {
				// range探索用にoutを入れておく
				tgt_get_data.search_range_out = FlyObject.GetFlyingDistance( fly_data );

				// 位置
				Vector3 my_pos = my_obj.GetPosition();
				// FLY TARGET mode tests only the given object. The flying distance is written into
				// search_range_out before the circle test uses it.
				Vector3 tgt_pos = tgt_object.GetPosition();
				// Both heights are set to 0 so the vertical offset between attacker and target
				// does not affect the circle test.
				my_pos.y = 0.0f;
				tgt_pos.y = 0.0f;

				// コリジョン判定
				if ( BtlFunc.CalcAttackColiCircle( tgt_get_data.search_range_out , tgt_get_data.search_h_min , tgt_get_data.search_h_max , my_pos , tgt_pos , tgt_object.GetRadius() , my_obj.GetHitRangeRate( fly_data ) ) ) {
					s_work_tgt_object_list[ s_work_tgt_object_list_cnt ] = tgt_object;
					s_work_tgt_object_list_cnt++;
				}
			}
		}
		else {
			// A target string containing ALL returns every match in range; any other string
			// returns at most one object chosen by search type.
			if ( tgt_str.Contains( "ALL" ) ) {
				// ALLの場合は複数取得する
				ClearWork( s_work_tmp_object_list , ref s_work_tmp_object_list_cnt );
				// Candidates pass the SearchParam filters first, living objects only;
				// GetObjectsCore then applies ship side, target type, color and range from
				// tgt_get_data.
				GetTargetBtlObjectList( ref s_work_tmp_object_list , ref s_work_tmp_object_list_cnt , tgt_str , my_obj );

				// ターゲットのタイプとカラーを設定
				tgt_get_data.tgt_type = GetTargetTypeTgtType( tgt_str );
				tgt_get_data.find_color_type = GetSearchParamColorType( tgt_str );

				// 複数取得する
				BtlObject[] tgt_object_list = GetObjectsCore( s_work_tmp_object_list , my_obj , pos , tgt_get_data );

				// GetObjectsCore returns its whole buffer, null tail included, and every slot is
				// copied, so the count ends equal to the buffer length rather than the number of
				// matches.
				for ( int i=0; i<tgt_object_list.Length; ++i ) {
					s_work_tgt_object_list[ s_work_tgt_object_list_cnt ] = tgt_object_list[ i ];
					s_work_tgt_object_list_cnt++;
				}
			}
			else {
				// 候補の一時リストを生成
				ClearWork( s_work_tmp_object_list , ref s_work_tmp_object_list_cnt );
				GetTargetBtlObjectList( ref s_work_tmp_object_list , ref s_work_tmp_object_list_cnt , tgt_str , my_obj );

				// 検索タイプ、ターゲットのタイプとカラーを設定
				tgt_get_data.search_type = GetTargetTypeSearchType( tgt_str );
				// The search type comes from the string (NEAREST unless a ranking token is
				// present) and drives the pairwise choice inside GetObjectCore.
				tgt_get_data.tgt_type = GetTargetTypeTgtType( tgt_str );
				tgt_get_data.find_color_type = GetSearchParamColorType( tgt_str );

				// ターゲットをひとつ取得する
				tgt_object = GetObjectCore( s_work_tmp_object_list , my_obj , pos , tgt_get_data );

				// Nothing is added when no candidate passes, leaving the result empty.
				if ( tgt_object != null ) {
					s_work_tgt_object_list[ s_work_tgt_object_list_cnt ] = tgt_object;
					s_work_tgt_object_list_cnt++;
				}
			}
		}

		return s_work_tgt_object_list;
	}

	// 条件に合うオブジェクトを取得
	private static void GetTargetBtlObjectList( ref BtlObject[] tgt_list , ref int tgt_count , string tgt_type , BtlObject my_object )
	{
		// ターゲットパラメータ作成
		CalcSearchParam( ref s_work_search_param , tgt_type , HIT_FLY_OBJ_TYPE.HIT , false , 0 , 0 );

		// Fixed arguments: fly hit HIT without a flying attack, so a flying object passes only
		// when the searcher flies or the target has the high-target status; zero hit params turn
		// hero-id and rarity filters off, and is_live_only is true. Matches are appended at
		// tgt_count without a bounds check.
		foreach ( BtlObject btl_object in s_work_btl_object_list ) {
			// 空き要素は省いておく
			if ( btl_object == null ) {
				continue;
			}

			// 生存チェック
			if ( btl_object.IsLive() != s_work_search_param.is_live_only ) {
				continue;
			}

			// 条件にあっているか
			if ( IsTarget( s_work_search_param , my_object , btl_object ) ) {
				tgt_list[ tgt_count ] = btl_object;
				tgt_count++;
			}
		}
	}

	// 条件に合致するオブジェクトを取得
	public static BtlObject[] GetObjectsCore( BtlObject[] objects , BtlObject my_obj , Vector3 pos , TargetGetData tgt_get_data , bool any_search = true )
	{
		// Collects every candidate that passes the checks below into the shared core buffer and
		// returns that buffer.
		ClearWork( s_work_cor_object_list , ref s_work_cor_object_list_cnt );

		// 自分の乗っている船と所属の船
		int own_pl_idx = my_obj.m_ship_pl_idx;
		int own_ship_idx = my_obj.m_ship_idx;
		// own_* is the ship the searcher stands on and owner_* the ship it belongs to;
		// CheckFindType takes them as its board and assign values.
		int owner_pl_idx = my_obj.m_pl_idx;
		int owner_ship_idx = my_obj.m_my_ship_idx;

		// 候補をすべて調べる
		foreach ( BtlObject btl_object in objects ) {
			// 当たり先として妥当かどうかを算出
			if ( ! CheckTargetBtlObject( btl_object , any_search ) ) {
				// CheckTargetBtlObject rejects null, inactive, dead and no-target objects and
				// objects whose assigned ship has not spawned, so the input array may contain
				// nulls. With any_search true, stealthed objects are still allowed here.
				continue;
			}

			// ターゲットにするプレイヤー側かどうか
			bool hit = CheckFindType( tgt_get_data.find_type , btl_object.m_ship_pl_idx , btl_object.m_ship_idx , owner_pl_idx , owner_ship_idx , own_pl_idx , own_ship_idx );

			// ターゲットを判定
			hit &= btl_object.CheckTgtType( my_obj , tgt_get_data.tgt_type , tgt_get_data.atk_move_type , tgt_get_data.atk_type );

			// ターゲットにするカラー種別かどうか
			hit &= CheckColorType( tgt_get_data.find_color_type , btl_object );

			// 該当しなければ候補にいれない
			if ( ! hit ) {
				// The &= chain evaluates every check even after one fails, so CheckTgtType and
				// CheckColorType run for every candidate that passed CheckTargetBtlObject.
				continue;
			}

			// ターゲットの範囲条件に該当しているかどうか
			if ( BtlFunc.IsInsideOfRange( pos , btl_object.GetPosition() , tgt_get_data.search_range_out , tgt_get_data.search_range_in , tgt_get_data.search_h_max , tgt_get_data.search_h_min , tgt_get_data.deg , tgt_get_data.my_rot_y ) ) {
				// IsInsideOfRange receives search_h_max before search_h_min; the argument order is
				// max then min.
				s_work_cor_object_list[ s_work_cor_object_list_cnt ] = btl_object;
				s_work_cor_object_list_cnt++;
			}
		}

		// 該当したBtlObjectを返却
		return s_work_cor_object_list;
	}

	// 条件に合致するオブジェクトをひとつだけ取得
	public static BtlObject GetObjectCore( BtlObject[] objects , BtlObject my_obj , Vector3 pos , TargetGetData tgt_get_data , bool any_search = true )
	{
		// 自分の乗っている船と所属の船
		int own_pl_idx = my_obj.m_ship_pl_idx;
		int own_ship_idx = my_obj.m_ship_idx;
		int owner_pl_idx = my_obj.m_pl_idx;
		int owner_ship_idx = my_obj.m_my_ship_idx;

		// Starts empty and folds each in-range candidate with GetSearchTypeBtlObject(current pick,
		// candidate), so the choice is a pairwise contest in array order.
		BtlObject tgt_obj = null;

		// 候補をすべて調べる
		foreach ( BtlObject btl_object in objects ) {
			// 当たり先として妥当かどうかを算出
			if ( ! CheckTargetBtlObject( btl_object , any_search ) ) {
				continue;
			}

			// ターゲットにするプレイヤー側かどうか
			bool hit = CheckFindType( tgt_get_data.find_type , btl_object.m_ship_pl_idx , btl_object.m_ship_idx , owner_pl_idx , owner_ship_idx , own_pl_idx , own_ship_idx );

			// ターゲットを判定
			hit &= btl_object.CheckTgtType( my_obj , tgt_get_data.tgt_type , tgt_get_data.atk_move_type , tgt_get_data.atk_type );

			// ターゲットにするカラー種別かどうか
			hit &= CheckColorType( tgt_get_data.find_color_type , btl_object );

			// 該当しなければ候補にいれない
			if ( ! hit ) {
				continue;
			}

			// ターゲットの範囲条件に該当しているかどうか
			if ( BtlFunc.IsInsideOfRange( pos , btl_object.GetPosition() , tgt_get_data.search_range_out , tgt_get_data.search_range_in , tgt_get_data.search_h_max , tgt_get_data.search_h_min , tgt_get_data.deg , tgt_get_data.my_rot_y ) ) {
				// 優先順位が上の物を残す
				tgt_obj = GetSearchTypeBtlObject( my_obj , pos , tgt_get_data , tgt_obj , btl_object );
			}
		}

		// 該当したBtlObjectを返却
		return tgt_obj;
	}

	// ターゲット候補として有効なオブジェクトか
	public static bool CheckTargetBtlObject( BtlObject obj , bool any_search = true )
	{
		if ( obj == null ) {
			return false;
		}

		// 非アクティブ
		if ( ! obj.gameObject.activeInHierarchy ) {
			// activeInHierarchy is false when the GameObject or any parent is disabled.
			return false;
		}

		// 生存チェック
		if ( ! obj.IsLive() ) {
			return false;
		}

		// 所属船が出現していない
		if ( obj.m_pl_idx != -1 && obj.m_my_ship_idx != -1 && ! BtlMain.GetBtlMain().GetShip( obj.m_pl_idx , obj.m_my_ship_idx ).IsSpawned() ) {
			// Only objects with both an assigned player and ship index (neither -1) are checked;
			// their assigned ship must have spawned.
			return false;
		}

		// ターゲットなしフラグ
		if ( obj.GetNoTgtFlag() ) {
			return false;
		}

		// 条件付き探索では透明状態を除く
		if ( ! any_search && obj.m_st_change_time[ ( int )STATUS_CHANGE_TYPE.STEALTH ] > 0.0f ) {
			// Stealth counts when the STEALTH timer is above zero, and only excludes objects when
			// any_search is false, as in the first pass of GetDistAngleBtlObject.
			return false;
		}

		return true;
	}

	// ターゲットにするプレイヤー側かどうか
	public static bool CheckFindType( OBJ_FIND_TYPE find_type , int tgt_ship_pl_idx , int tgt_ship_idx , int assign_pl_idx , int assign_ship_idx , int board_ship_pl_idx , int board_ship_idx )
	{
		// A find type without a case returns false.
		bool ret = false;

		switch ( find_type ) {
		case OBJ_FIND_TYPE.ALL:
			ret = true;
			break;

		case OBJ_FIND_TYPE.SAME_SHIP:
			// 乗っている船と同じ船
			if ( tgt_ship_pl_idx == board_ship_pl_idx && tgt_ship_idx == board_ship_idx && board_ship_pl_idx != -1 && board_ship_idx != -1 ) {
				ret = true;
			}
			break;

		case OBJ_FIND_TYPE.OPPOSITE_SHIP:
			// 相手の船
			if ( tgt_ship_pl_idx != assign_pl_idx && tgt_ship_idx != -1 ) {
				ret = true;
			}
			break;

		case OBJ_FIND_TYPE.SHIP:
			// いずれかの船
			if ( tgt_ship_pl_idx != -1 && tgt_ship_idx != -1 ) {
				ret = true;
			}
			break;

		case OBJ_FIND_TYPE.MY_SHIP:
			// 所属している船に乗っている場合のその船
			if ( tgt_ship_pl_idx != -1 && tgt_ship_idx != -1 && tgt_ship_pl_idx == assign_pl_idx && tgt_ship_idx == assign_ship_idx && assign_pl_idx == board_ship_pl_idx && assign_ship_idx == board_ship_idx ) {
				ret = true;
			}
			break;
		}

		return ret;
	}

	// ターゲットにするカラー種別かどうか
	public static bool CheckColorType( ColorTypeDef find_color_type , BtlObject obj )
	{
		// Looser than IsTargetColorType: ALL on either side matches, so a GREEN search accepts an
		// object whose color is ALL.
		ColorTypeDef color = obj.GetColorType();

		if ( color == find_color_type ) {
			return true;
		}

		if ( find_color_type == ColorTypeDef.ALL || color == ColorTypeDef.ALL ) {
			return true;
		}

		return false;
	}

	// 優先順位が上の物を選択
	public static BtlObject GetSearchTypeBtlObject( BtlObject my_obj , Vector3 pos , TargetGetData tgt_get_data , BtlObject obj_1 , BtlObject obj_2 )
	{
		BtlObject ret = null;

		// obj_1 is the pick so far and may be null; obj_2 is the new candidate.
		if ( tgt_get_data.search_type == SEARCH_TYPE.NEAREST ) {
			// 距離
			ret = GetSearchTypeBtlObjectNearest( my_obj , pos , tgt_get_data , obj_1 , obj_2 );
		}
		else if ( tgt_get_data.search_type == SEARCH_TYPE.FARTHEST ) {
			// 遠い方
			ret = GetSearchTypeBtlObjectFarthest( my_obj , pos , tgt_get_data , obj_1 , obj_2 );
		}
		else if ( tgt_get_data.search_type == SEARCH_TYPE.RANDOM ) {
			// 乱数取得
			ret = GetSearchTypeBtlObjectRandom( my_obj , tgt_get_data , obj_1 , obj_2 );
		}
		else if ( tgt_get_data.search_type == SEARCH_TYPE.MAX_HP ) {
			ret = GetSearchTypeBtlObjectMaxHP( my_obj , tgt_get_data , obj_1 , obj_2 );
		}
		else if ( tgt_get_data.search_type == SEARCH_TYPE.MIN_HP ) {
			ret = GetSearchTypeBtlObjectMinHP( my_obj , tgt_get_data , obj_1 , obj_2 );
		}
		else if ( tgt_get_data.search_type == SEARCH_TYPE.MAX_HP_CHARA ) {
			ret = GetSearchTypeBtlObjectMaxHPChara( my_obj , tgt_get_data , obj_1 , obj_2 );
		}
		else if ( tgt_get_data.search_type == SEARCH_TYPE.MIN_HP_CHARA ) {
			ret = GetSearchTypeBtlObjectMinHPChara( my_obj , tgt_get_data , obj_1 , obj_2 );
		}
		else if ( tgt_get_data.search_type == SEARCH_TYPE.MAX_HP_SHIPOBJ ) {
			ret = GetSearchTypeBtlObjectMaxHPShipObj( my_obj , tgt_get_data , obj_1 , obj_2 );
		}
		else if ( tgt_get_data.search_type == SEARCH_TYPE.MIN_HP_SHIPOBJ ) {
			ret = GetSearchTypeBtlObjectMinHPShipObj( my_obj , tgt_get_data , obj_1 , obj_2 );
		}
		else if ( tgt_get_data.search_type == SEARCH_TYPE.MAX_ATK ) {
			ret = GetSearchTypeBtlObjectMaxAtk( my_obj , tgt_get_data , obj_1 , obj_2 );
		}
		else if ( tgt_get_data.search_type == SEARCH_TYPE.MIN_ATK ) {
			ret = GetSearchTypeBtlObjectMinAtk( my_obj , tgt_get_data , obj_1 , obj_2 );
		}
		else if ( tgt_get_data.search_type == SEARCH_TYPE.NEAREST_LINE ) {
			ret = GetSearchTypeBtlObjectNearestLine( my_obj , pos , tgt_get_data , obj_1 , obj_2 );
		}
		else if ( tgt_get_data.search_type == SEARCH_TYPE.ADVANTAGE_COLOR ) {
			ret = GetSearchTypeBtlObjectAdvantageColor( my_obj , pos , tgt_get_data , obj_1 , obj_2 );
		}
		else if ( tgt_get_data.search_type == SEARCH_TYPE.ADVANTAGE_COLOR_CHARA ) {
			ret = GetSearchTypeBtlObjectAdvantageColorChara( my_obj , pos , tgt_get_data , obj_1 , obj_2 );
		}
		else if ( tgt_get_data.search_type == SEARCH_TYPE.STATE_PARALYSIS_CHARA ) {
			ret = GetSearchTypeBtlObjectStatusChara( my_obj , pos , tgt_get_data , obj_1 , obj_2 , STATUS_CHANGE_TYPE.PARALYSIS );
		}
		else if ( tgt_get_data.search_type == SEARCH_TYPE.STATE_POISON_CHARA ) {
			ret = GetSearchTypeBtlObjectStatusChara( my_obj , pos , tgt_get_data , obj_1 , obj_2 , STATUS_CHANGE_TYPE.POISON );
		}
		else if ( tgt_get_data.search_type == SEARCH_TYPE.STATE_BURN_CHARA ) {
			ret = GetSearchTypeBtlObjectStatusChara( my_obj , pos , tgt_get_data , obj_1 , obj_2 , STATUS_CHANGE_TYPE.BURN );
		}
		else if ( tgt_get_data.search_type == SEARCH_TYPE.STATE_LACERATION_CHARA ) {
			ret = GetSearchTypeBtlObjectStatusChara( my_obj , pos , tgt_get_data , obj_1 , obj_2 , STATUS_CHANGE_TYPE.LACERATION );
		}
		else if ( tgt_get_data.search_type == SEARCH_TYPE.STATE_BLIND_CHARA ) {
			ret = GetSearchTypeBtlObjectStatusChara( my_obj , pos , tgt_get_data , obj_1 , obj_2 , STATUS_CHANGE_TYPE.BLIND );
		}

		// Applied after every search type: when exactly one of the two is stealthed the visible
		// one wins, overriding the ranking. If the nearest object has a STEALTH timer of 3.0 and a
		// farther one 0, the farther one is returned.
		if ( obj_1 != null && obj_2 != null ) {
			// Invisible means the STEALTH status timer is above zero. A timer of exactly 0
			// counts as visible.
			if ( obj_1.m_st_change_time[ ( int )STATUS_CHANGE_TYPE.STEALTH ] > 0.0f && obj_2.m_st_change_time[ ( int )STATUS_CHANGE_TYPE.STEALTH ] <= 0.0f ) {
				// 透明状態でない方を対象とする
				ret = obj_2;
			}
			else if ( obj_2.m_st_change_time[ ( int )STATUS_CHANGE_TYPE.STEALTH ] > 0.0f && obj_1.m_st_change_time[ ( int )STATUS_CHANGE_TYPE.STEALTH ] <= 0.0f ) {
				ret = obj_1;
			}
		}

		return ret;
	}

	// 距離が近い方
	public static BtlObject GetSearchTypeBtlObjectNearest( BtlObject my_obj , Vector3 pos , TargetGetData tgt_get_data , BtlObject obj_1 , BtlObject obj_2 )
	{
		// Squared 3D distance from pos, read from transform.position; equal distances return
		// obj_2, so among ties the later candidate wins.
		if ( obj_1 == null ) return obj_2;

		float dist1 = DistanceSquareXYZ( pos , obj_1.transform.position );
		float dist2 = DistanceSquareXYZ( pos , obj_2.transform.position );

		if ( dist1 < dist2 ) {
			return obj_1;
		}
		else {
			return obj_2;
		}
	}

	/// <summary>
	/// Adds the squared line penalty to each squared distance before comparing. Squared distances
	/// 25 and 9, with obj_1 on the same line as the searcher's ship and obj_2 one line away, become
	/// 25 and 1,000,009, so obj_1 wins.
	/// </summary>
	public static BtlObject GetSearchTypeBtlObjectNearestLine( BtlObject my_obj , Vector3 pos , TargetGetData tgt_get_data , BtlObject obj_1 , BtlObject obj_2 )
	{
		if ( obj_1 == null ) return obj_2;

		float dist1 = DistanceSquareXYZ( pos , obj_1.transform.position );
		float dist2 = DistanceSquareXYZ( pos , obj_2.transform.position );

		// 自分の乗っている船
		int own_pl_idx = my_obj.m_ship_pl_idx;
		// The searcher's boarded ship, not its assigned one, sets its line.
		int own_ship_idx = my_obj.m_ship_idx;

		// ライン差分を加算
		dist1 += AddLineDistance( own_pl_idx , own_ship_idx , obj_1.m_ship_pl_idx , obj_1.m_ship_idx );
		dist2 += AddLineDistance( own_pl_idx , own_ship_idx , obj_2.m_ship_pl_idx , obj_2.m_ship_idx );

		if ( dist1 < dist2 ) {
			return obj_1;
		}
		else {
			return obj_2;
		}
	}

	// 距離が遠い方
	public static BtlObject GetSearchTypeBtlObjectFarthest( BtlObject my_obj , Vector3 pos , TargetGetData tgt_get_data , BtlObject obj_1 , BtlObject obj_2 )
	{
		// Larger squared 3D distance wins; ties return obj_2.
		if ( obj_1 == null ) return obj_2;

		float dist1 = DistanceSquareXYZ( pos , obj_1.transform.position );
		float dist2 = DistanceSquareXYZ( pos , obj_2.transform.position );

		if ( dist1 > dist2 ) {
			return obj_1;
		}
		else {
			return obj_2;
		}
	}

	// ランダムの対象を返す
	public static BtlObject GetSearchTypeBtlObjectRandom( BtlObject my_obj , TargetGetData tgt_get_data , BtlObject obj_1 , BtlObject obj_2 )
	{
		// A fresh roll is drawn on every call and stored in obj_2.m_rand_value only when obj_2
		// wins; the held obj_1 keeps the roll it won with. The strict comparison hands ties to
		// obj_2.
		int rand = BtlFunc.BTL_RAND_I( -1 , -1 ) % 10000;

		if ( obj_1 == null ) {
			obj_2.m_rand_value = rand;
			return obj_2;
		}
		else {
			// 乱数値が大きい方を残す
			int rand1_value = obj_1.m_rand_value;

			if ( rand1_value > rand ) {
				return obj_1;
			}
			else {
				obj_2.m_rand_value = rand;
				return obj_2;
			}
		}
	}

	// 現状HPが高い方
	public static BtlObject GetSearchTypeBtlObjectMaxHP( BtlObject my_obj , TargetGetData tgt_get_data , BtlObject obj_1 , BtlObject obj_2 )
	{
		// Higher GetHP wins; ties return obj_2.
		if ( obj_1 == null ) return obj_2;

		// HP取得
		float hp1 = obj_1.GetHP();
		float hp2 = obj_2.GetHP();

		if ( hp1 > hp2 ) {
			return obj_1;
		}
		else {
			return obj_2;
		}
	}

	// 現状HPが低い方
	public static BtlObject GetSearchTypeBtlObjectMinHP( BtlObject my_obj , TargetGetData tgt_get_data , BtlObject obj_1 , BtlObject obj_2 )
	{
		// Lower GetHP wins; ties return obj_2.
		if ( obj_1 == null ) return obj_2;

		// HP取得
		float hp1 = obj_1.GetHP();
		float hp2 = obj_2.GetHP();

		if ( hp1 < hp2 ) {
			return obj_1;
		}
		else {
			return obj_2;
		}
	}

	// 現状HPが高い方 Character限定
	public static BtlObject GetSearchTypeBtlObjectMaxHPChara( BtlObject my_obj , TargetGetData tgt_get_data , BtlObject obj_1 , BtlObject obj_2 )
	{
		// A non-hero candidate never replaces the current pick, so with only ship objects in range
		// the result stays null; hero candidates use the plain HP comparison.
		CharaHero chara = obj_2 as CharaHero;
		if ( chara == null ) {
			return obj_1;
		}

		return GetSearchTypeBtlObjectMaxHP( my_obj , tgt_get_data , obj_1 , obj_2 );
	}

	// 現状HPが低い方 Character限定
	public static BtlObject GetSearchTypeBtlObjectMinHPChara( BtlObject my_obj , TargetGetData tgt_get_data , BtlObject obj_1 , BtlObject obj_2 )
	{
		// Minimum-HP counterpart: non-hero candidates keep the current pick.
		CharaHero chara = obj_2 as CharaHero;
		if ( chara == null ) {
			return obj_1;
		}

		return GetSearchTypeBtlObjectMinHP( my_obj , tgt_get_data , obj_1 , obj_2 );
	}

	// 現状HPが高い方 ShipParts限定
	public static BtlObject GetSearchTypeBtlObjectMaxHPShipObj( BtlObject my_obj , TargetGetData tgt_get_data , BtlObject obj_1 , BtlObject obj_2 )
	{
		// Ship-object counterpart: a candidate that is not a ShipObject keeps the current pick.
		ShipObject chara = obj_2 as ShipObject;
		if ( chara == null ) {
			return obj_1;
		}

		return GetSearchTypeBtlObjectMaxHP( my_obj , tgt_get_data , obj_1 , obj_2 );
	}

	// 現状HPが低い方 ShipParts限定
	public static BtlObject GetSearchTypeBtlObjectMinHPShipObj( BtlObject my_obj , TargetGetData tgt_get_data , BtlObject obj_1 , BtlObject obj_2 )
	{
		ShipObject chara = obj_2 as ShipObject;
		if ( chara == null ) {
			return obj_1;
		}

		return GetSearchTypeBtlObjectMinHP( my_obj , tgt_get_data , obj_1 , obj_2 );
	}

	// 現状攻撃力が高い方
	public static BtlObject GetSearchTypeBtlObjectMaxAtk( BtlObject my_obj , TargetGetData tgt_get_data , BtlObject obj_1 , BtlObject obj_2 )
	{
		// Higher GetAtk wins; ties return obj_2.
		if ( obj_1 == null ) return obj_2;

		// 攻撃力取得
		float atk1 = obj_1.GetAtk();
		float atk2 = obj_2.GetAtk();

		if ( atk1 > atk2 ) {
			return obj_1;
		}
		else {
			return obj_2;
		}
	}

	// 現状攻撃力が低い方
	public static BtlObject GetSearchTypeBtlObjectMinAtk( BtlObject my_obj , TargetGetData tgt_get_data , BtlObject obj_1 , BtlObject obj_2 )
	{
		// Lower GetAtk wins; ties return obj_2.
		if ( obj_1 == null ) return obj_2;

		// 攻撃力取得
		float atk1 = obj_1.GetAtk();
		float atk2 = obj_2.GetAtk();

		if ( atk1 < atk2 ) {
			return obj_1;
		}
		else {
			return obj_2;
		}
	}

	// 有利カラーを優先
	public static BtlObject GetSearchTypeBtlObjectAdvantageColor( BtlObject my_obj , Vector3 pos , TargetGetData tgt_get_data , BtlObject obj_1 , BtlObject obj_2 )
	{
		// The candidate whose color gives the larger GetColorAttackPower against the searcher's
		// color wins. With values 1.5 and 1.0 obj_1 is kept; with 1.0 and 1.5 obj_2 wins. Same
		// colors or equal values fall back to the nearest.
		if ( obj_1 == null ) return obj_2;

		// 自身のカラーと各々のカラー加算値を調べる
		ColorTypeDef my_col = my_obj.GetColorType();
		ColorTypeDef col1 = obj_1.GetColorType();
		ColorTypeDef col2 = obj_2.GetColorType();

		// 加算値が高い方
		float calc1 = BtlFunc.GetColorAttackPower( my_col , col1 );
		float calc2 = BtlFunc.GetColorAttackPower( my_col , col2 );

		if ( calc1 > calc2 ) {
			return obj_1;
		}
		else {
			// 同じカラー or 加算値が同じ場合は距離優先。それ以外は引数2のカラー
			if ( col1 == col2 || calc1 == calc2 ) {
				return GetSearchTypeBtlObjectNearest( my_obj , pos , tgt_get_data , obj_1 , obj_2 );
			}
			else {
				return obj_2;
			}
		}
	}

	// 有利カラーを優先(Character限定)
	public static BtlObject GetSearchTypeBtlObjectAdvantageColorChara( BtlObject my_obj , Vector3 pos , TargetGetData tgt_get_data , BtlObject obj_1 , BtlObject obj_2 )
	{
		// A hero always beats a non-hero; two heroes, or two non-heroes, go through the normal
		// color comparison.
		if ( obj_1 == null ) return obj_2;

		CharaHero chara1 = obj_1 as CharaHero;
		CharaHero chara2 = obj_2 as CharaHero;

		// 両方nullなら通常のカラー判定
		if ( chara1 == null && chara2 == null ) {
			return GetSearchTypeBtlObjectAdvantageColor( my_obj , pos , tgt_get_data , obj_1 , obj_2 );
		}

		if ( chara1 == null ) {
			return obj_2;
		}

		if ( chara2 == null ) {
			return obj_1;
		}

		return GetSearchTypeBtlObjectAdvantageColor( my_obj , pos , tgt_get_data , obj_1 , obj_2 );
	}

	// 特殊ステータス(STATE)が有効な対象を優先
	public static BtlObject GetSearchTypeBtlObjectStatus( BtlObject my_obj , Vector3 pos , TargetGetData tgt_get_data , BtlObject obj_1 , BtlObject obj_2 , STATUS_CHANGE_TYPE status_type )
	{
		// The object with status_type active wins; when both or neither have it, the nearest one
		// is taken.
		if ( obj_1 == null ) return obj_2;

		// 特殊ステータスが有効な場合優先
		bool buff1 = obj_1.IsStatusChangeType( status_type );
		bool buf2 = obj_2.IsStatusChangeType( status_type );

		if ( buff1 && !buf2 ) {
			return obj_1;
		}
		else if ( !buff1 && buf2 ) {
			return obj_2;
		}

		// 上記どちらでもない場合は、距離比較
		return GetSearchTypeBtlObjectNearest( my_obj , pos , tgt_get_data , obj_1 , obj_2 );
	}

	// 特殊ステータス(STATE)が有効な対象を優先 Character限定
	public static BtlObject GetSearchTypeBtlObjectStatusChara( BtlObject my_obj , Vector3 pos , TargetGetData tgt_get_data , BtlObject obj_1 , BtlObject obj_2 , STATUS_CHANGE_TYPE status_type )
	{
		// Hero beats non-hero as in the color variant; otherwise the status comparison decides.
		if ( obj_1 == null ) return obj_2;

		CharaHero chara1 = obj_1 as CharaHero;
		CharaHero chara2 = obj_2 as CharaHero;

		// 両方nullなら通常のステータス判定
		if ( chara1 == null && chara2 == null ) {
			return GetSearchTypeBtlObjectStatus( my_obj , pos , tgt_get_data , obj_1 , obj_2 , status_type );
		}

		if ( chara1 == null ) {
			return obj_2;
		}

		if ( chara2 == null ) {
			return obj_1;
		}

		return GetSearchTypeBtlObjectStatus( my_obj , pos , tgt_get_data , obj_1 , obj_2 , status_type );
	}

	/////
	/////

	// 距離の二乗を算出(XZ軸のみ)
	public static float DistanceSquare( Vector3 a , Vector3 b )
	{
		// Horizontal only: for (0,5,0) and (3,0,4) the result is 9 + 16 = 25.
		float dx = a.x - b.x;
		float dz = a.z - b.z;

		return ( dx*dx + dz*dz );
	}

	// 距離の二乗を算出(XYZ軸
	public static float DistanceSquareXYZ( Vector3 a , Vector3 b )
	{
		// The same points give 9 + 25 + 16 = 50.
		float dx = a.x - b.x;
		float dy = a.y - b.y;
		float dz = a.z - b.z;

		return ( dx*dx + dy*dy + dz*dz );
	}

	// 距離の2乗を算出(Y軸補正あり)
	public static float DistanceSquareAddY( Vector3 a , Vector3 b )
	{
		float dx = a.x - b.x;
		float dz = a.z - b.z;
		// Height is scaled before squaring: the same points give 9 + 16 + (5*10)^2 = 2525.
		float dy = (a.y - b.y)*ADD_Y_DIST_RATE;

		return ( dx*dx + dz*dz + dy*dy );
	}

	// ライン差分による加算距離算出用
	public static float AddLineDistance( int my_ship_pl_idx , int my_ship_idx , int tgt_ship_pl_idx , int tgt_ship_idx )
	{
		// Returns a squared penalty so it can be added to the squared distances in NearestLine;
		// the local named sqrt holds that square.
		float sqrt = 0.0f;

		int my_line = 0;
		int tgt_line = 0;

		// DEF_LINE is assigned to a side that is on no ship, and AIR_LINE to a target ship that
		// fails CheckPathOKShip; otherwise the ship's m_current_line is used.
		int DEF_LINE = 10;
		int AIR_LINE = 20;

		// 対象の位置取得
		if ( tgt_ship_pl_idx == -1 || tgt_ship_idx == -1 ) {
			// 船に乗っていない
			tgt_line = DEF_LINE;
		}
		else {
			// 経路計算されていない場合は、空中扱い
			Ship tgt_ship = BtlMain.GetBtlMain().GetShip( tgt_ship_pl_idx , tgt_ship_idx );
			// Only the target's ship gets this path test; the searcher's ship always uses its
			// current line.
			if ( ! tgt_ship.CheckPathOKShip( null ) ) {
				tgt_line = AIR_LINE;
			}
			else {
				tgt_line = ( int )tgt_ship.m_current_line;
			}
		}

		// 自分
		if ( my_ship_pl_idx == -1 || my_ship_idx == -1 ) {
			// 船に乗っていない
			my_line = DEF_LINE;
		}
		else {
			Ship my_ship = BtlMain.GetBtlMain().GetShip( my_ship_pl_idx , my_ship_idx );
			my_line = ( int )my_ship.m_current_line;
		}

		// ライン数の差を算出
		int diff_line = 0;
		// When both sides are on no ship the searcher's value is negated, so the gap becomes |10 -
		// (-10)| = 20 lines.
		if ( tgt_line == DEF_LINE && my_line == DEF_LINE ) {
			my_line *= -1;
			diff_line = BtlFunc.BtlAbsI( tgt_line - my_line );
		}
		else if ( tgt_line == DEF_LINE || my_line == DEF_LINE ) {
			diff_line = BtlFunc.BtlAbsI( tgt_line + my_line );
		}
		else if ( tgt_ship_pl_idx != my_ship_pl_idx ) {
			my_line *= -1;
			diff_line = BtlFunc.BtlAbsI( tgt_line - my_line );
		}
		else {
			diff_line = BtlFunc.BtlAbsI( tgt_line - my_line );
		}

		// 1ラインごとにADD_LINE_DISTANCEを加算し、距離の二乗に合わせる
		sqrt = diff_line * ADD_LINE_DISTANCE;
		// Squared after scaling, so the penalty grows with the square of the line gap.
		sqrt = sqrt * sqrt;

		return sqrt;
	}

	// 指定プレイヤー軍勢からターゲットを検索
	public static BtlObject GetDistAngleBtlObject( int pl_idx , BtlObject my_obj , Vector3 pos , TargetGetData tgt_get_data )
	{
		// The first pass searches only the given player's list with any_search false, so stealthed
		// objects are excluded.
		BtlObject tgt_object = null;

		// まずは検索パラメータに即して検索を行う(見つかればここで取得更新される)
		tgt_object = GetObjectCore( s_work_btl_pl_obj_list[ pl_idx ] , my_obj , pos , tgt_get_data , false );

		// 見つからなかった場合は、条件なしで探索を行う ただし回復ターゲットの場合は含めない
		if ( tgt_get_data.tgt_any && tgt_object == null && ! BtlFunc.IsHealTarget( tgt_get_data.tgt_type ) ) {
			// Fallback when tgt_any is set, nothing was found and the target type is not a heal
			// type: it widens to any target type, ranks by nearest and admits stealthed objects.
			// These fields are changed on tgt_get_data itself.
			tgt_get_data.tgt_type = BTL_TGT_TYPE.ANY;
			tgt_get_data.search_type = SEARCH_TYPE.NEAREST;
			tgt_object = GetObjectCore( s_work_btl_pl_obj_list[ pl_idx ] , my_obj , pos , tgt_get_data );
		}

		// 現状の探索結果を返却
		return tgt_object;
	}

	// 指定プレイヤー軍勢で指定した船に乗っている候補をすべて取得する
	public static BtlObject[] GetBtlObjectAllInShip( int pl_idx , BtlObject my_obj , BTL_TGT_TYPE tgt_type , BTL_MOVE_TYPE atk_move_type , ATK_TYPE atk_type , OBJ_FIND_TYPE find_type , ColorTypeDef find_color_type , int assign_pl_idx , int assign_ship_idx , int board_ship_pl_idx , int board_ship_idx )
	{
		// Returns every object of player pl_idx that passes CheckTargetBtlObject, stands on ship
		// index board_ship_idx, and passes the find type, target type and color checks; there is
		// no range test.
		ClearWork( s_work_tgt_object_list , ref s_work_tgt_object_list_cnt );

		// 指定プレイヤー軍勢のBtlObject全てを取得
		foreach ( BtlObject btl_object in s_work_btl_pl_obj_list[ pl_idx ] ) {
			// 空き要素は省いておく
			if ( btl_object == null ) {
				continue;
			}

			// 生存チェック
			if ( ! CheckTargetBtlObject( btl_object , true ) ) {
				continue;
			}

			// 所属艦が指定艦と一致しているか。一致していない場合は対象として扱わない
			if ( btl_object.m_ship_idx != board_ship_idx ) {
				// Only the ship index is compared here; the player index of that ship is checked
				// only through find_type.
				continue;
			}

			// ターゲットにするプレイヤー側かどうか
			bool hit = CheckFindType( find_type , btl_object.m_ship_pl_idx , btl_object.m_ship_idx , assign_pl_idx , assign_ship_idx , board_ship_pl_idx , board_ship_idx );

			// ターゲットを判定
			hit &= btl_object.CheckTgtType( my_obj , tgt_type , atk_move_type , atk_type );

			// ターゲットにするカラー種別かどうか
			hit &= CheckColorType( find_color_type , btl_object );

			// 該当しなければ候補にいれない
			if ( ! hit ) {
				continue;
			}

			s_work_tgt_object_list[ s_work_tgt_object_list_cnt ] = btl_object;
			s_work_tgt_object_list_cnt++;
		}

		// 結果を返却
		return s_work_tgt_object_list;
	}

	// 自分のいる場所からターゲットしている対象までの距離を算出して近い順で並び変え
	public static void CalcSortTargetObjectDist( ref BtlObject[] tgt_object_list , Vector3 base_pos )
	{
		// Loops over the full capacity of the value buffer, so tgt_object_list must be at least
		// max_btl_obj long, as the shared buffers are. Keys are squared 3D distances from
		// base_pos, and null slots get float.MaxValue so they sort to the end.
		for ( int i=0; i<s_work_value_object_list.Length; ++i ) {
			// 有効な場合
			if ( tgt_object_list[ i ] != null ) {
				// The keys are then passed to Array.Sort(keys, items), which reorders the objects
				// in place in step with their keys; it is not a stable sort, so objects at equal
				// distance may swap. Keys 9, MaxValue, 4 reorder the objects as the one at 4, the
				// one at 9, then the empty slot, leaving any count unchanged.
				Vector3 tgt_obj_pos = tgt_object_list[ i ].GetPosition();
				float dist = ( tgt_obj_pos - base_pos ).sqrMagnitude;
				s_work_value_object_list[ i ] = dist;
			}
			else {
				// 空き要素は最後尾へ移動させる
				s_work_value_object_list[ i ] = float.MaxValue;
			}
		}

		// 並び変え
		System.Array.Sort( s_work_value_object_list , tgt_object_list );
	}
}
