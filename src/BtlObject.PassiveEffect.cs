/*
 * Folds one passive effect per SetPassiveEffect call into this object's m_passive_param record,
 * choosing the update by passive type. Rate fields are multiplied, resist-style fields are summed,
 * flags are set true, and a few fields are overwritten so the last call wins. The ally and enemy
 * HP passives first go through CalcPassiveConditionValue, which turns the raw value into a
 * 1-plus-bonus multiplier using helper methods of the class. ClearStatusChangeZero is separate and
 * resets a fixed list of slots in m_st_change_rate to zero.
 */
using UnityEngine;

public abstract partial class BtlObject : MonoBehaviour
{
	/// <summary>
	/// passive_value is passed by ref, but only the HP-condition branch writes it back, so the
	/// caller sees the final multiplier for those types only. passive_status_change is read only by
	/// STACK. Types handled by none of the nested switches reach the innermost default and trigger
	/// BtlFunc.DEBUG_BREAK.
	/// </summary>
	public void SetPassiveEffect(PASSIVE_TYPE passive_type, ref float passive_value, int passive_status_change = 0)
	{
		switch (passive_type)
		{
		case PASSIVE_TYPE.ATTACK_CHANGE:
			// Rate passives compound by multiplication, so applying 1.2 twice to a field at 1
			// gives 1.44, and a value of 1 leaves the field unchanged.
			this.m_passive_param.add_atk_rate *= passive_value;
			break;
		case PASSIVE_TYPE.ATK_SPD_CHANGE:
			this.m_passive_param.add_atk_spd_rate *= passive_value;
			break;
		case PASSIVE_TYPE.HOUGEKI_TEC_CHANGE:
			this.m_passive_param.add_ship_atk_rate *= passive_value;
			break;
		case PASSIVE_TYPE.SOUTEN_TEC_CHANGE:
			this.m_passive_param.add_ship_atk_spd_rate *= passive_value;
			break;
		case PASSIVE_TYPE.RANGE_CHANGE:
			this.m_passive_param.add_range_rate *= passive_value;
			break;
		case PASSIVE_TYPE.HIT_RANGE_CHANGE:
			this.m_passive_param.add_hit_range_rate *= passive_value;
			break;
		case PASSIVE_TYPE.SPEED_CHANGE:
			this.m_passive_param.add_speed_rate *= passive_value;
			break;
		case PASSIVE_TYPE.GUARD_CHANGE:
			this.m_passive_param.add_guard_rate *= passive_value;
			break;
		case PASSIVE_TYPE.HP_CHANGE:
			this.m_passive_param.add_hp_rate *= passive_value;
			break;
		case PASSIVE_TYPE.KNOCK_BACK_OFF:
			// Flag passives only ever set true here, so repeated calls are harmless and nothing in
			// this method clears them.
			this.m_passive_param.knock_back_off = true;
			break;
		case PASSIVE_TYPE.SKILL_RELOAD:
			this.m_passive_param.skill_reload_rate *= passive_value;
			break;
		// FLY is accepted without changing m_passive_param, so it does not reach the DEBUG_BREAK
		// default.
		case PASSIVE_TYPE.FLY:
			break;
		case PASSIVE_TYPE.TRAP_RELEASE:
			this.m_passive_param.trap_release = true;
			break;
		case PASSIVE_TYPE.TRAP_INVALID:
			this.m_passive_param.trap_invalid = true;
			break;
		case PASSIVE_TYPE.PIERCE_INVALID:
			this.m_passive_param.pierce_invalid = true;
			break;
		case PASSIVE_TYPE.PARALYSIS_RESIST:
			// Resist and chance passives add rather than multiply: 0.3 and then 0.2 raise the
			// field by 0.5 in total.
			this.m_passive_param.paralysis_resist += passive_value;
			break;
		case PASSIVE_TYPE.POISON_RESIST:
			this.m_passive_param.poison_resist += passive_value;
			break;
		case PASSIVE_TYPE.BURN_RESIST:
			this.m_passive_param.flame_resist += passive_value;
			break;
		case PASSIVE_TYPE.DEBUFF_RESIST:
			this.m_passive_param.debuff_resist += passive_value;
			break;
		case PASSIVE_TYPE.PROVOKE_RESIST:
			this.m_passive_param.provoke_resist += passive_value;
			break;
		case PASSIVE_TYPE.STAGE_PARALYSIS_RESIST:
			this.m_passive_param.stage_paralysis_resist += passive_value;
			break;
		case PASSIVE_TYPE.STAGE_POISON_RESIST:
			this.m_passive_param.stage_poison_resist += passive_value;
			break;
		case PASSIVE_TYPE.STAGE_FLAME_RESIST:
			this.m_passive_param.stage_flane_resist += passive_value;
			break;
		case PASSIVE_TYPE.FORCE_KNOCK_BACK:
			this.m_passive_param.force_knock_back = true;
			break;
		case PASSIVE_TYPE.CHAIN_KAIHUKU:
			this.m_passive_param.chain_kaihuku += passive_value;
			break;
		case PASSIVE_TYPE.CHAIN_CHARGE_SKILL:
			this.m_passive_param.chain_charge_skill += passive_value;
			break;
		case PASSIVE_TYPE.CRITICAL:
			this.m_passive_param.critical += passive_value;
			break;
		// These types are listed only so they count as known; this method stores nothing for them.
		case PASSIVE_TYPE.DEFEAT_STATUS_CHANGE_CHARA:
		case PASSIVE_TYPE.DEFEAT_STATUS_CHANGE_SHIP:
		case PASSIVE_TYPE.DEFEAT_STATUS_CHANGE_MONSTER:
			break;
		case PASSIVE_TYPE.NONE:
			break;
		// Everything not matched above falls into this nested switch, and anything it also misses
		// falls into a third one, so a new type must be added to one of the levels to avoid the
		// debug break.
		default:
			switch (passive_type)
			{
			case PASSIVE_TYPE.DAMAGE_SHIP:
			case PASSIVE_TYPE.DAMAGE_CHARA:
			case PASSIVE_TYPE.DAMAGE_MONSTER:
			case PASSIVE_TYPE.DAMAGE_MOTHER_CANNON:
			case PASSIVE_TYPE.DAMAGE_RAM:
			case PASSIVE_TYPE.DAMAGE_FLY_OBJECT:
			case PASSIVE_TYPE.DAMAGE_NOT_FLY_OBJECT:
			case PASSIVE_TYPE.DAMAGE_SHIP_MOTHER:
			case PASSIVE_TYPE.DAMAGE_SHIP_TRANS:
			case PASSIVE_TYPE.DAMAGE_SHIP_ARMOR:
			case PASSIVE_TYPE.DAMAGE_SHIP_FRIGATE:
			case PASSIVE_TYPE.DAMAGE_SWORD:
			case PASSIVE_TYPE.DAMAGE_GUNNER:
			case PASSIVE_TYPE.DAMAGE_GIANT:
			case PASSIVE_TYPE.DAMAGE_THIEF:
			case PASSIVE_TYPE.DAMAGE_FLY:
			case PASSIVE_TYPE.DAMAGE_CASTER:
			case PASSIVE_TYPE.DAMAGE_HEALER:
			case PASSIVE_TYPE.DAMAGE_KNIGHT:
			case PASSIVE_TYPE.DAMAGE_SHIELD:
			case PASSIVE_TYPE.DAMAGE_CANNONEER:
			case PASSIVE_TYPE.DAMAGE_SUPPORT:
			case PASSIVE_TYPE.DAMAGE_BOXER:
			case PASSIVE_TYPE.DAMAGE_SKILL_DAMAGE:
			case PASSIVE_TYPE.DAMAGE_NOT_SKILL_DAMAGE:
			{
				// The slot is the enum's integer value minus 27, so the declaration order of these
				// damage members in PASSIVE_TYPE fixes which damage_rate entry each one scales;
				// moving or inserting a member before them shifts every slot, and a value below 27
				// would give a negative index.
				int index = (int)passive_type - 27;
				this.m_passive_param.damage_rate[index] *= passive_value;
				break;
			}
			case PASSIVE_TYPE.DAMAGE_CUT_SHIP:
			case PASSIVE_TYPE.DAMAGE_CUT_CHARA:
			case PASSIVE_TYPE.DAMAGE_CUT_MONSTER:
			case PASSIVE_TYPE.DAMAGE_CUT_MOTHER_CANNON:
			case PASSIVE_TYPE.DAMAGE_CUT_RAM:
			case PASSIVE_TYPE.DAMAGE_CUT_FLY_OBJECT:
			case PASSIVE_TYPE.DAMAGE_CUT_NOT_FLY_OBJECT:
			case PASSIVE_TYPE.DAMAGE_CUT_SHIP_MOTHER:
			case PASSIVE_TYPE.DAMAGE_CUT_SHIP_TRANS:
			case PASSIVE_TYPE.DAMAGE_CUT_SHIP_ARMOR:
			case PASSIVE_TYPE.DAMAGE_CUT_SHIP_FRIGATE:
			case PASSIVE_TYPE.DAMAGE_CUT_SWORD:
			case PASSIVE_TYPE.DAMAGE_CUT_GUNNER:
			case PASSIVE_TYPE.DAMAGE_CUT_GIANT:
			case PASSIVE_TYPE.DAMAGE_CUT_THIEF:
			case PASSIVE_TYPE.DAMAGE_CUT_FLY:
			case PASSIVE_TYPE.DAMAGE_CUT_CASTER:
			case PASSIVE_TYPE.DAMAGE_CUT_HEALER:
			case PASSIVE_TYPE.DAMAGE_CUT_KNIGHT:
			case PASSIVE_TYPE.DAMAGE_CUT_SHIELD:
			case PASSIVE_TYPE.DAMAGE_CUT_CANNONEER:
			case PASSIVE_TYPE.DAMAGE_CUT_SUPPORT:
			case PASSIVE_TYPE.DAMAGE_CUT_BOXER:
			case PASSIVE_TYPE.DAMAGE_CUT_SKILL_DAMAGE:
			case PASSIVE_TYPE.DAMAGE_CUT_NOT_SKILL_DAMAGE:
			{
				// Same scheme as the damage block with an offset of 52: reordering these
				// PASSIVE_TYPE members changes which damage_cut_rate entry they scale.
				int index = (int)passive_type - 52;
				this.m_passive_param.damage_cut_rate[index] *= passive_value;
				break;
			}
			case PASSIVE_TYPE.DAMAGE_CUT_SWORD_NOT:
			case PASSIVE_TYPE.DAMAGE_CUT_GUNNER_NOT:
			case PASSIVE_TYPE.DAMAGE_CUT_GIANT_NOT:
			case PASSIVE_TYPE.DAMAGE_CUT_THIEF_NOT:
			case PASSIVE_TYPE.DAMAGE_CUT_FLY_NOT:
			case PASSIVE_TYPE.DAMAGE_CUT_CASTER_NOT:
			case PASSIVE_TYPE.DAMAGE_CUT_HEALER_NOT:
			case PASSIVE_TYPE.DAMAGE_CUT_KNIGHT_NOT:
			case PASSIVE_TYPE.DAMAGE_CUT_SHIELD_NOT:
			case PASSIVE_TYPE.DAMAGE_CUT_CANNONEER_NOT:
			case PASSIVE_TYPE.DAMAGE_CUT_SUPPORT_NOT:
			case PASSIVE_TYPE.DAMAGE_CUT_BOXER_NOT:
				// Each NOT type scales every class slot from 11 to 22 by passive_value except its
				// own, which is multiplied by 1. For DAMAGE_CUT_GUNNER_NOT with 0.8, slot 12 stays
				// as it was and the other eleven slots are each multiplied by 0.8.
				this.m_passive_param.damage_cut_rate[11] *= ((passive_type == PASSIVE_TYPE.DAMAGE_CUT_SWORD_NOT) ? 1f : passive_value);
				this.m_passive_param.damage_cut_rate[12] *= ((passive_type == PASSIVE_TYPE.DAMAGE_CUT_GUNNER_NOT) ? 1f : passive_value);
				this.m_passive_param.damage_cut_rate[13] *= ((passive_type == PASSIVE_TYPE.DAMAGE_CUT_GIANT_NOT) ? 1f : passive_value);
				this.m_passive_param.damage_cut_rate[14] *= ((passive_type == PASSIVE_TYPE.DAMAGE_CUT_THIEF_NOT) ? 1f : passive_value);
				this.m_passive_param.damage_cut_rate[15] *= ((passive_type == PASSIVE_TYPE.DAMAGE_CUT_FLY_NOT) ? 1f : passive_value);
				this.m_passive_param.damage_cut_rate[16] *= ((passive_type == PASSIVE_TYPE.DAMAGE_CUT_CASTER_NOT) ? 1f : passive_value);
				this.m_passive_param.damage_cut_rate[17] *= ((passive_type == PASSIVE_TYPE.DAMAGE_CUT_HEALER_NOT) ? 1f : passive_value);
				this.m_passive_param.damage_cut_rate[18] *= ((passive_type == PASSIVE_TYPE.DAMAGE_CUT_KNIGHT_NOT) ? 1f : passive_value);
				this.m_passive_param.damage_cut_rate[19] *= ((passive_type == PASSIVE_TYPE.DAMAGE_CUT_SHIELD_NOT) ? 1f : passive_value);
				this.m_passive_param.damage_cut_rate[20] *= ((passive_type == PASSIVE_TYPE.DAMAGE_CUT_CANNONEER_NOT) ? 1f : passive_value);
				// BOXER_NOT uses slot 22 and SUPPORT_NOT uses slot 21; the statements appear in
				// swapped order, but each names its slot explicitly, so their order does not
				// matter.
				this.m_passive_param.damage_cut_rate[22] *= ((passive_type == PASSIVE_TYPE.DAMAGE_CUT_BOXER_NOT) ? 1f : passive_value);
				this.m_passive_param.damage_cut_rate[21] *= ((passive_type == PASSIVE_TYPE.DAMAGE_CUT_SUPPORT_NOT) ? 1f : passive_value);
				break;
			// Accepted with no stored effect, like the defeat status-change types above.
			case PASSIVE_TYPE.ATTACK_HIT_STATUS_CHANGE_CHARA:
			case PASSIVE_TYPE.ATTACK_HIT_STATUS_CHANGE_SHIP:
			case PASSIVE_TYPE.ATTACK_HIT_STATUS_CHANGE_MONSTER:
				break;
			default:
				switch (passive_type)
				{
				case PASSIVE_TYPE.SHIP_PROTECT:
					this.m_passive_param.ship_protect_rate *= passive_value;
					break;
				case PASSIVE_TYPE.AVOID:
					this.m_passive_param.avoid_rate += passive_value;
					break;
				case PASSIVE_TYPE.SUREHIT:
					this.m_passive_param.surehit = true;
					break;
				case PASSIVE_TYPE.FORCE_FIND_TARGET:
					this.m_passive_param.force_find_target = true;
					break;
				case PASSIVE_TYPE.NO_CHANGE_TARGET:
					this.m_passive_param.no_change_target = true;
					break;
				case PASSIVE_TYPE.CHANGE_TGT_TYPE:
					// The float is truncated toward zero before the enum cast, so 2.9 selects the
					// member with value 2. This and the search-type line overwrite the field, so
					// the last such passive applied wins.
					this.m_passive_param.tgt_type = (BTL_TGT_TYPE)((int)passive_value);
					break;
				case PASSIVE_TYPE.CHANGE_SEARCH_TYPE:
					this.m_passive_param.search_type = (SEARCH_TYPE)((int)passive_value);
					break;
				case PASSIVE_TYPE.LIFE_DRAIN:
					// The three life-drain fields are replaced, not accumulated, so a later
					// smaller value lowers an earlier larger one.
					this.m_passive_param.life_drain = passive_value;
					break;
				case PASSIVE_TYPE.LIFE_DRAIN_HERO:
					this.m_passive_param.life_drain_hero = passive_value;
					break;
				case PASSIVE_TYPE.LIFE_DRAIN_SHIP:
					this.m_passive_param.life_drain_ship = passive_value;
					break;
				case PASSIVE_TYPE.MIKATA_CHARA_HP:
				case PASSIVE_TYPE.MIKATA_COLOR_RED_CHARA_HP:
				case PASSIVE_TYPE.MIKATA_COLOR_BLUE_CHARA_HP:
				case PASSIVE_TYPE.MIKATA_COLOR_GREEN_CHARA_HP:
				case PASSIVE_TYPE.MIKATA_COLOR_WHITE_CHARA_HP:
				case PASSIVE_TYPE.MIKATA_CANNONEER_HP:
				case PASSIVE_TYPE.MIKATA_NOT_CANNONEER_HP:
				case PASSIVE_TYPE.MIKATA_CLOSE_CHARA_HP:
				case PASSIVE_TYPE.MIKATA_LONG_CHARA_HP:
				case PASSIVE_TYPE.TEKI_CHARA_HP:
				case PASSIVE_TYPE.TEKI_COLOR_RED_CHARA_HP:
				case PASSIVE_TYPE.TEKI_COLOR_BLUE_CHARA_HP:
				case PASSIVE_TYPE.TEKI_COLOR_GREEN_CHARA_HP:
				case PASSIVE_TYPE.TEKI_COLOR_WHITE_CHARA_HP:
				case PASSIVE_TYPE.TEKI_CANNONEER_HP:
				case PASSIVE_TYPE.TEKI_NOT_CANNONEER_HP:
				case PASSIVE_TYPE.TEKI_CLOSE_CHARA_HP:
				case PASSIVE_TYPE.TEKI_LONG_CHARA_HP:
					// The raw value is replaced by the condition multiplier before use, and
					// because passive_value is ref, the caller's variable changes too. If the
					// helper returns 0.15, add_hp_rate is multiplied by 1.15 and the caller now
					// holds 1.15.
					passive_value = this.CalcPassiveConditionValue(passive_type, passive_value);
					this.m_passive_param.add_hp_rate *= passive_value;
					break;
				case PASSIVE_TYPE.STACK:
					// The stack maximum is the truncated value, so 3.7 stores 3. The paired
					// status-change id comes from the optional third argument and defaults to 0.
					this.m_passive_param.stack_count_max = (int)passive_value;
					this.m_passive_param.st_change_id_to_stack = passive_status_change;
					break;
				case PASSIVE_TYPE.CRITICAL_DAMAGE_CUT:
					// Unlike the other rates, this one is reduced by subtraction, and the result
					// is passed through BtlFunc.Maxf with 0f. Applying 0.3 to a rate of 1
					// therefore leaves 0.7.
					this.m_passive_param.critical_damage_cut_rate = BtlFunc.Maxf(0f, this.m_passive_param.critical_damage_cut_rate - passive_value);
					break;
				case PASSIVE_TYPE.HEALED_RATE_UP:
					this.m_passive_param.add_healed_rate *= passive_value;
					break;
				default:
					// An unrecognised passive type leaves m_passive_param untouched apart from
					// this debug hook.
					BtlFunc.DEBUG_BREAK();
					break;
				}
				break;
			}
			break;
		}
	}

	/// <summary>
	/// Returns 1 plus a bonus from one of three helpers. The first bool is true for the MIKATA
	/// types and false for the TEKI types. The colour helper receives ColorTypeDef.NONE for the
	/// colourless variants. The second bool of the CANNONEER and CLOSE helpers is false for the
	/// NOT_CANNONEER and LONG variants. Any type not listed returns exactly 1, so multiplying by it
	/// changes nothing.
	/// </summary>
	private float CalcPassiveConditionValue(PASSIVE_TYPE passive_type, float passive_value)
	{
		// Starting at 1 makes the result a multiplier; a helper result of 0 gives 1 and leaves
		// add_hp_rate unchanged.
		float passive_conditon_value = 1f;
		switch (passive_type)
		{
		case PASSIVE_TYPE.MIKATA_CHARA_HP:
			passive_conditon_value += this.CalcConditionValue_COLOR_CHARA(passive_value, true, ColorTypeDef.NONE);
			break;
		case PASSIVE_TYPE.MIKATA_COLOR_RED_CHARA_HP:
			passive_conditon_value += this.CalcConditionValue_COLOR_CHARA(passive_value, true, ColorTypeDef.RED);
			break;
		case PASSIVE_TYPE.MIKATA_COLOR_BLUE_CHARA_HP:
			passive_conditon_value += this.CalcConditionValue_COLOR_CHARA(passive_value, true, ColorTypeDef.BLUE);
			break;
		case PASSIVE_TYPE.MIKATA_COLOR_GREEN_CHARA_HP:
			passive_conditon_value += this.CalcConditionValue_COLOR_CHARA(passive_value, true, ColorTypeDef.GREEN);
			break;
		case PASSIVE_TYPE.MIKATA_COLOR_WHITE_CHARA_HP:
			passive_conditon_value += this.CalcConditionValue_COLOR_CHARA(passive_value, true, ColorTypeDef.WHITE);
			break;
		case PASSIVE_TYPE.MIKATA_CANNONEER_HP:
			passive_conditon_value += this.CalcConditionValue_CANNONEER(passive_value, true, true);
			break;
		case PASSIVE_TYPE.MIKATA_NOT_CANNONEER_HP:
			passive_conditon_value += this.CalcConditionValue_CANNONEER(passive_value, true, false);
			break;
		case PASSIVE_TYPE.MIKATA_CLOSE_CHARA_HP:
			passive_conditon_value += this.CalcConditionValue_CLOSE(passive_value, true, true);
			break;
		case PASSIVE_TYPE.MIKATA_LONG_CHARA_HP:
			passive_conditon_value += this.CalcConditionValue_CLOSE(passive_value, true, false);
			break;
		case PASSIVE_TYPE.TEKI_CHARA_HP:
			passive_conditon_value += this.CalcConditionValue_COLOR_CHARA(passive_value, false, ColorTypeDef.NONE);
			break;
		case PASSIVE_TYPE.TEKI_COLOR_RED_CHARA_HP:
			passive_conditon_value += this.CalcConditionValue_COLOR_CHARA(passive_value, false, ColorTypeDef.RED);
			break;
		case PASSIVE_TYPE.TEKI_COLOR_BLUE_CHARA_HP:
			passive_conditon_value += this.CalcConditionValue_COLOR_CHARA(passive_value, false, ColorTypeDef.BLUE);
			break;
		case PASSIVE_TYPE.TEKI_COLOR_GREEN_CHARA_HP:
			passive_conditon_value += this.CalcConditionValue_COLOR_CHARA(passive_value, false, ColorTypeDef.GREEN);
			break;
		case PASSIVE_TYPE.TEKI_COLOR_WHITE_CHARA_HP:
			passive_conditon_value += this.CalcConditionValue_COLOR_CHARA(passive_value, false, ColorTypeDef.WHITE);
			break;
		case PASSIVE_TYPE.TEKI_CANNONEER_HP:
			passive_conditon_value += this.CalcConditionValue_CANNONEER(passive_value, false, true);
			break;
		case PASSIVE_TYPE.TEKI_NOT_CANNONEER_HP:
			passive_conditon_value += this.CalcConditionValue_CANNONEER(passive_value, false, false);
			break;
		case PASSIVE_TYPE.TEKI_CLOSE_CHARA_HP:
			passive_conditon_value += this.CalcConditionValue_CLOSE(passive_value, false, true);
			break;
		case PASSIVE_TYPE.TEKI_LONG_CHARA_HP:
			passive_conditon_value += this.CalcConditionValue_CLOSE(passive_value, false, false);
			break;
		}
		return passive_conditon_value;
	}

	/// <summary>
	/// Sets 49 specific entries of m_st_change_rate to 0 and leaves every other entry as it is.
	/// Each assignment is independent, so their order, including the out-of-sequence pairs, has no
	/// effect.
	/// </summary>
	private void ClearStatusChangeZero()
	{
		this.m_st_change_rate[89] = 0f;
		this.m_st_change_rate[90] = 0f;
		this.m_st_change_rate[106] = 0f;
		this.m_st_change_rate[107] = 0f;
		this.m_st_change_rate[108] = 0f;
		this.m_st_change_rate[109] = 0f;
		this.m_st_change_rate[110] = 0f;
		this.m_st_change_rate[112] = 0f;
		this.m_st_change_rate[113] = 0f;
		this.m_st_change_rate[114] = 0f;
		this.m_st_change_rate[115] = 0f;
		this.m_st_change_rate[116] = 0f;
		this.m_st_change_rate[119] = 0f;
		this.m_st_change_rate[120] = 0f;
		this.m_st_change_rate[121] = 0f;
		this.m_st_change_rate[124] = 0f;
		// 124 is cleared before 122 and 123 here; this has no effect on the result, since every
		// listed slot ends at 0 regardless.
		this.m_st_change_rate[122] = 0f;
		this.m_st_change_rate[123] = 0f;
		this.m_st_change_rate[125] = 0f;
		this.m_st_change_rate[140] = 0f;
		this.m_st_change_rate[141] = 0f;
		this.m_st_change_rate[142] = 0f;
		this.m_st_change_rate[143] = 0f;
		this.m_st_change_rate[144] = 0f;
		this.m_st_change_rate[145] = 0f;
		this.m_st_change_rate[146] = 0f;
		this.m_st_change_rate[150] = 0f;
		this.m_st_change_rate[151] = 0f;
		this.m_st_change_rate[153] = 0f;
		this.m_st_change_rate[160] = 0f;
		this.m_st_change_rate[161] = 0f;
		this.m_st_change_rate[163] = 0f;
		this.m_st_change_rate[164] = 0f;
		this.m_st_change_rate[166] = 0f;
		this.m_st_change_rate[167] = 0f;
		this.m_st_change_rate[168] = 0f;
		this.m_st_change_rate[169] = 0f;
		this.m_st_change_rate[170] = 0f;
		this.m_st_change_rate[171] = 0f;
		this.m_st_change_rate[172] = 0f;
		this.m_st_change_rate[173] = 0f;
		this.m_st_change_rate[174] = 0f;
		this.m_st_change_rate[177] = 0f;
		this.m_st_change_rate[178] = 0f;
		this.m_st_change_rate[181] = 0f;
		// 181 before 180 is likewise only a listing order; both slots end at 0.
		this.m_st_change_rate[180] = 0f;
		this.m_st_change_rate[183] = 0f;
		this.m_st_change_rate[184] = 0f;
		// This is the highest slot cleared, so the array must have at least 191 entries or this
		// line throws IndexOutOfRangeException.
		this.m_st_change_rate[190] = 0f;
	}
}
