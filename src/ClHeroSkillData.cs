/*
 * Holds one hero skill definition: activation rules, targeting, AI hints, presentation settings,
 * passive attack settings and a list of passive conditions. TextWrite emits the base record and
 * then every field in declaration order, casting enums to ints and writing each array as a count
 * followed by its elements; TextRead mirrors that sequence exactly. The long constructor takes
 * four condition pairs as separate arguments and packs them into two parallel arrays. TextRead, by
 * contrast, sizes those arrays from whatever count is stored.
 */
using UnityEngine;
using System.Xml.Serialization;
using System;

////////////////////////////////////////////////////
//
// このファイルは自動生成されました
//
// ヒーロースキルデータ
//
////////////////////////////////////////////////////
[System.Serializable]
public class ClHeroSkillData : IdRecord
{
	public BTL_SKILL_TYPE				skill_type;					// スキルの種類
	public SKILL_NECESSARY_CONDITION	necessary_condition;		// 発動必要条件
	public int							necessary_val;				// 発動必要条件の値
	public BTL_MOTION					motion;						// 発動モーション
	public int							need_target;				// ターゲット指定が必要か(当面は、発動必要条件が"なし"のスキルは指定必要にできない)
	public int							stop_clear_frame;			// スキル攻撃停止時間(フレーム)
	public int							stop_clear_damage_frame;	// スキル被ダメージ停止時間(フレーム)
	public int							attack_id;					// 攻撃ID
	public int							ship_skill_attack_idx;		// idでは指定しないが、友軍艦が放つスキルの艦種強化にのみ使う攻撃idの添え字
	public SKILL_AI_TARGET_TYPE			ai_target_type;				// AIの判断基準
	public SKILL_AI_TRIGGER_TYPE[]		ai_trigger_types;			// ターゲット指定はしないスキルだが、AI向けのトリガー情報
	public SKILL_CURSOR_TYPE			cursor_type;				// カーソル選択タイプ
	public SKILL_ATTACK_RANGE_TYPE		skill_range_type;			// スキルを発動するために必要な射程タイプ
	public BTL_CAMERA					camera_type;				// スキル発動カメラ
	public int							cut_in_type;				// カットインタイプ

	public SkillPassiveOneData[]		passive_data;				// パッシブ情報

	public int							psv_atk_id;					// 攻撃時にパッシブで発動させる攻撃ID
	public BTL_MOTION					psv_atk_motion;				// 攻撃時にパッシブで発動させるモーション
	public int							psv_atk_prob;				// 攻撃時にパッシブで発動させる確率
	public int							psv_ship_weapon_idx;		// 攻撃時にパッシブで発動させる艦種強化スキルの添え字
	public int							psv_ship_weapon_prob;		// 攻撃時にパッシブで発動させる艦種強化スキルの確率
	public int							condition_attack;			// パッシブ発動条件で使う攻撃ID
	public SKILL_ATTACK_RANGE_TYPE		condition_skill_range_type;	// パッシブ発動条件で使う射程タイプ
	public SKILL_CONDITION[]			condition_types;			// パッシブ発動条件リスト
	public float[]						condition_vals;				// パッシブ発動条件リストの値

	public int							sub_skill_id;				// サブスキル
	public HERO_VOICE_ID				hero_voice_id;				// スキルボイス
	
	public ClHeroSkillData() : base() {	}
	/// <summary>
	/// The key is built from _id alone. Each numbered condition argument lands at index n-1 in both
	/// parallel arrays; for example, _condition_type2 and _condition_val2 both go to index 1.
	/// </summary>
	public ClHeroSkillData( int _id, BTL_SKILL_TYPE _skill_type, SKILL_NECESSARY_CONDITION _necessary_condition, int _necessary_val, BTL_MOTION _motion, int _need_target, int _stop_clear_frame, int _stop_clear_damage_frame, int _attack_id, int _ship_skill_attack_idx, SKILL_AI_TARGET_TYPE _ai_target_type, SKILL_AI_TRIGGER_TYPE[] _ai_trigger_types, SKILL_CURSOR_TYPE _cursor_type, SKILL_ATTACK_RANGE_TYPE _skill_range_type, BTL_CAMERA _camera_type, int _cut_in_type, SkillPassiveOneData[] _passive_data, int _psv_atk_id, BTL_MOTION _psv_atk_motion, int _psv_atk_prob, int _psv_ship_weapon_idx, int _psv_ship_weapon_prob, int _condition_attack, SKILL_ATTACK_RANGE_TYPE _condition_skill_range_type, SKILL_CONDITION _condition_type1, float _condition_val1, SKILL_CONDITION _condition_type2, float _condition_val2, SKILL_CONDITION _condition_type3, float _condition_val3, SKILL_CONDITION _condition_type4, float _condition_val4, int _sub_skill_id, HERO_VOICE_ID _hero_voice_id ) : base( new IdKey( _id ) ) {
						skill_type					= _skill_type;
						necessary_condition			= _necessary_condition;
						necessary_val				= _necessary_val;
						motion						= _motion;
						need_target					= _need_target;
						stop_clear_frame			= _stop_clear_frame;
						stop_clear_damage_frame		= _stop_clear_damage_frame;
						attack_id					= _attack_id;
						ship_skill_attack_idx		= _ship_skill_attack_idx;
						ai_target_type				= _ai_target_type;
						ai_trigger_types			= _ai_trigger_types;
						cursor_type					= _cursor_type;
						skill_range_type			= _skill_range_type;
						camera_type					= _camera_type;
						cut_in_type					= _cut_in_type;
						passive_data				= _passive_data;
						psv_atk_id					= _psv_atk_id;
						psv_atk_motion				= _psv_atk_motion;
						psv_atk_prob				= _psv_atk_prob;
						psv_ship_weapon_idx			= _psv_ship_weapon_idx;
						psv_ship_weapon_prob		= _psv_ship_weapon_prob;
						condition_attack			= _condition_attack;
						condition_skill_range_type	= _condition_skill_range_type;
						// Both arrays are always length 4 here, however many conditions are
						// actually in use, so an object built this way always writes a condition
						// count of 4.
						condition_types				= new SKILL_CONDITION[4];
						condition_vals				= new float[4];
						condition_types[0]			= _condition_type1;
						condition_vals[0]			= _condition_val1;
						condition_types[1]			= _condition_type2;
						condition_vals[1]			= _condition_val2;
						condition_types[2]			= _condition_type3;
						condition_vals[2]			= _condition_val3;
						condition_types[3]			= _condition_type4;
						condition_vals[3]			= _condition_val4;
						sub_skill_id = _sub_skill_id;
						hero_voice_id = _hero_voice_id;
	}

	/// テキストファイル用の読み・書き
	public override void TextWrite( TextWriter tw ) {
		base.TextWrite( tw );
		tw.WriteInt32( (int)skill_type );
		tw.WriteInt32( (int)necessary_condition );
		tw.WriteInt32( necessary_val );
		tw.WriteInt32( (int)motion );
		tw.WriteInt32( need_target );
		tw.WriteInt32( stop_clear_frame );
		tw.WriteInt32( stop_clear_damage_frame );
		tw.WriteInt32( attack_id );
		tw.WriteInt32( ship_skill_attack_idx );
		tw.WriteInt32( (int)ai_target_type );
		// The count is written first so that TextRead knows how many enum values follow; an empty
		// array yields a lone 0.
		int ai_trigger_types_loop_num = 0;
		ai_trigger_types_loop_num = ai_trigger_types.Length;
		tw.WriteInt32( ai_trigger_types_loop_num );
		for ( int i=0; i<ai_trigger_types_loop_num; i++ ) {
			tw.WriteInt32( (int)ai_trigger_types[i] );
		}
		tw.WriteInt32( (int)cursor_type );
		tw.WriteInt32( (int)skill_range_type );
		tw.WriteInt32( (int)camera_type );
		tw.WriteInt32( cut_in_type );
		int passive_data_loop_num = 0;
		passive_data_loop_num = passive_data.Length;
		tw.WriteInt32( passive_data_loop_num );
		// Each SkillPassiveOneData writes its own fields, and their layout is defined by that type
		// rather than here.
		for ( int i=0; i<passive_data_loop_num; i++ ) {
			passive_data[i].TextWrite( tw );
		}
		tw.WriteInt32( psv_atk_id );
		tw.WriteInt32( (int)psv_atk_motion );
		tw.WriteInt32( psv_atk_prob );
		tw.WriteInt32( psv_ship_weapon_idx );
		tw.WriteInt32( psv_ship_weapon_prob );
		tw.WriteInt32( condition_attack );
		tw.WriteInt32( (int)condition_skill_range_type );
		// Only condition_types.Length is written, and each step writes a type followed by its
		// value. condition_vals must therefore be at least as long as condition_types, or the
		// indexing throws. With the constructor's arrays, this writes 4 followed by four
		// type/value pairs.
		tw.WriteInt32( condition_types.Length );
		for ( int i=0; i<condition_types.Length; i++ ) {
			tw.WriteInt32( (int)condition_types[i] );
			tw.WriteFloat( condition_vals[i] );
		}
		tw.WriteInt32( sub_skill_id );
		tw.WriteInt32( (int)hero_voice_id );
	}
	/// テキストファイル用の読み・書き
	public override void TextRead( TextReader tr ) {
		base.TextRead( tr );
		// Every enum field is read as a raw int and cast back without checking that it names a
		// defined member.
		skill_type = (BTL_SKILL_TYPE)tr.ReadInt32();
		necessary_condition = (SKILL_NECESSARY_CONDITION)tr.ReadInt32();
		necessary_val = tr.ReadInt32();
		motion = (BTL_MOTION)tr.ReadInt32();
		need_target = tr.ReadInt32();
		stop_clear_frame = tr.ReadInt32();
		stop_clear_damage_frame = tr.ReadInt32();
		attack_id = tr.ReadInt32();
		ship_skill_attack_idx = tr.ReadInt32();
		ai_target_type = (SKILL_AI_TARGET_TYPE)tr.ReadInt32();
		int ai_trigger_types_loop_num = 0;
		ai_trigger_types_loop_num = tr.ReadInt32();
		ai_trigger_types = new SKILL_AI_TRIGGER_TYPE[ai_trigger_types_loop_num];
		for ( int i=0; i<ai_trigger_types_loop_num; i++ ) {
			ai_trigger_types[i] = (SKILL_AI_TRIGGER_TYPE)tr.ReadInt32();
		}
		cursor_type = (SKILL_CURSOR_TYPE)tr.ReadInt32();
		skill_range_type = (SKILL_ATTACK_RANGE_TYPE)tr.ReadInt32();
		camera_type = (BTL_CAMERA)tr.ReadInt32();
		cut_in_type = tr.ReadInt32();
		int passive_data_loop_num = 0;
		passive_data_loop_num = tr.ReadInt32();
		// Each element is constructed before its TextRead call, because allocating the array
		// leaves every slot null.
		passive_data = new SkillPassiveOneData[passive_data_loop_num];
		for ( int i=0; i<passive_data_loop_num; i++ ) {
			passive_data[i] = new SkillPassiveOneData();
			passive_data[i].TextRead( tr );
		}
		psv_atk_id = tr.ReadInt32();
		psv_atk_motion = (BTL_MOTION)tr.ReadInt32();
		psv_atk_prob = tr.ReadInt32();
		psv_ship_weapon_idx = tr.ReadInt32();
		psv_ship_weapon_prob = tr.ReadInt32();
		condition_attack = tr.ReadInt32();
		condition_skill_range_type = (SKILL_ATTACK_RANGE_TYPE)tr.ReadInt32();
		// passive_data_loop_num is reused here to hold the condition count, not the passive count.
		// Both condition arrays are sized from this one number, which keeps them parallel.
		passive_data_loop_num = tr.ReadInt32();
		condition_types = new SKILL_CONDITION[passive_data_loop_num];
		condition_vals = new float[passive_data_loop_num];
		for ( int i=0; i<passive_data_loop_num; i++ ) {
			// Type and value are read interleaved, matching how the write loop pairs them.
			condition_types[i] = (SKILL_CONDITION)tr.ReadInt32();
			condition_vals[i] = tr.ReadFloat();
		}
		sub_skill_id = tr.ReadInt32();
		hero_voice_id = (HERO_VOICE_ID)tr.ReadInt32();
	}
}
