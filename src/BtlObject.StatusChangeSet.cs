/*
 * Applies, screens and ends the timed status changes held in this object's fixed slot array
 * m_status_change, with per-type charge counters in m_st_change_count. SetStatusChange looks up
 * the table entry for an id and runs a fixed chain of checks: clear by id, then resist rolls, then
 * invalidation charges, then clear operations, then the condition and provoke rules. An entry that
 * passes gets a slot and its timing, coefficient, counters and end events, then plays its effect
 * and reports itself. SetStatusChangeCount fills the counters, CheckStatusChangeInvalid counts
 * them down, and the end methods zero them. EndStatusChange, EndStatusChangeType and
 * ClearStatusChangeBuffDebuff stop a slot's effect and reset the slot with Init; only the first
 * two can fire its eventEnd.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract partial class BtlObject : MonoBehaviour
{
    /// <summary>
    /// Returns true when the target shakes off the change. The checks run in a fixed order and the
    /// method returns at the first one that reports true, so the checks after it are never
    /// evaluated and their effects never play.
    /// </summary>
    private bool CheckStatusChangeResist(StatusChangeData st_data, BtlObject atk_object)
	{
		// Effect ids handed to the resist checks below; the debuff id is also played directly when
		// a debuff is resisted.
		int paralysis_eff_id = 330;
		int poison_eff_id = 331;
		int flane_eff_id = 582;
		int avoid_fray_eff_id = 583;
		int debuff_eff_id = 332;
		int provoke_eff_id = 554;
		int charm_eff_id = 332;
		int laceration_eff_id = 332;
		int blind_eff_id = 332;

		if (CheckStatusChangeResistOne(st_data, atk_object, STATUS_CHANGE_TYPE.PARALYSIS, m_passive_param.paralysis_resist, m_st_change_rate[(int)STATUS_CHANGE_TYPE.PARALYSIS_RESIST], paralysis_eff_id)) {
			return true;
		}
		if (CheckStatusChangeResistOne(st_data, atk_object, STATUS_CHANGE_TYPE.POISON, m_passive_param.poison_resist, m_st_change_rate[(int)STATUS_CHANGE_TYPE.POISON_RESIST], poison_eff_id)) {
			return true;
		}
		if (CheckStatusChangeResistOne(st_data, atk_object, STATUS_CHANGE_TYPE.BURN, m_passive_param.flame_resist, m_st_change_rate[(int)STATUS_CHANGE_TYPE.BURN_RESIST], flane_eff_id)) {
			return true;
		}
		// PROVOKE and FORCE_PROVOKE are both checked against the same provoke resistance values,
		// so one resistance covers both kinds.
		if (CheckStatusChangeResistOne(st_data, atk_object, STATUS_CHANGE_TYPE.PROVOKE, m_passive_param.provoke_resist, m_st_change_rate[(int)STATUS_CHANGE_TYPE.PROVOKE_RESIST], provoke_eff_id)) {
			return true;
		}
		if (CheckStatusChangeResistOne(st_data, atk_object, STATUS_CHANGE_TYPE.CHARM, m_passive_param.charm_resist, m_st_change_rate[(int)STATUS_CHANGE_TYPE.CHARM_RESIST], charm_eff_id)) {
			return true;
		}
		if (CheckStatusChangeResistOne(st_data, atk_object, STATUS_CHANGE_TYPE.FORCE_PROVOKE, m_passive_param.provoke_resist, m_st_change_rate[(int)STATUS_CHANGE_TYPE.PROVOKE_RESIST], provoke_eff_id)) {
			return true;
		}
		if (CheckStatusChangeResistOne(st_data, atk_object, STATUS_CHANGE_TYPE.LACERATION, m_passive_param.laceration_resist, m_st_change_rate[(int)STATUS_CHANGE_TYPE.LACERATION_RESIST], laceration_eff_id)) {
			return true;
		}
		if (CheckStatusChangeResistOne(st_data, atk_object, STATUS_CHANGE_TYPE.BLIND, m_passive_param.blind_resist, m_st_change_rate[(int)STATUS_CHANGE_TYPE.BLIND_RESIST], blind_eff_id)) {
			return true;
		}
		// A debuff gets two independent rolls, one from the passive value and one from the
		// status-change rate. Either success resists it, and a value of 0 skips its roll entirely;
		// for example, a passive 0.3 with a rate of 0 makes exactly one roll.
		bool resist = false;
		if (st_data.buff_debuff == 1) {
			if (m_passive_param.debuff_resist > 0.0f) {
				if (CheckStatusChangeResistProbability(m_passive_param.debuff_resist)) {
					resist = true;
				}
			}
			if (m_st_change_rate[(int)STATUS_CHANGE_TYPE.DEBUFF_RESIST] > 0.0f) {
				if (CheckStatusChangeResistProbability(m_st_change_rate[(int)STATUS_CHANGE_TYPE.DEBUFF_RESIST])) {
					resist = true;
				}
			}
			if (resist) {
				// Played once, even when both rolls succeed.
				SetEffectPlay(debuff_eff_id);
				return true;
			}
		}
		// The stage-only resistances apply only when the attacker is the stage; an effect with no
		// attacker skips them.
		if (atk_object != null && atk_object.m_obj_type == BTL_OBJ_TYPE.STAGE) {
			if (CheckStatusChangeResistOne(st_data, atk_object, STATUS_CHANGE_TYPE.STAGE_PARALYSIS, m_passive_param.stage_paralysis_resist, m_st_change_rate[(int)STATUS_CHANGE_TYPE.STAGE_PARALYSIS_RESIST], paralysis_eff_id)) {
				return true;
			}
			if (CheckStatusChangeResistOne(st_data, atk_object, STATUS_CHANGE_TYPE.STAGE_POISON, m_passive_param.stage_poison_resist, m_st_change_rate[(int)STATUS_CHANGE_TYPE.STAGE_POISON_RESIST], poison_eff_id)) {
				return true;
			}
			if (CheckStatusChangeResistOne(st_data, atk_object, STATUS_CHANGE_TYPE.STAGE_AVOID_FLY, m_passive_param.stage_fog_resist, m_st_change_rate[(int)STATUS_CHANGE_TYPE.STAGE_AVOID_FLY_RESIST], avoid_fray_eff_id)) {
				return true;
			}
			// A burn caused by the stage gets a second resist chance here, using the stage flame
			// values, after the general flame check above has failed.
			if (CheckStatusChangeResistOne(st_data, atk_object, STATUS_CHANGE_TYPE.BURN, m_passive_param.stage_flane_resist, m_st_change_rate[(int)STATUS_CHANGE_TYPE.STAGE_FLAME_RESIST], flane_eff_id)) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Consumes one charge of the first matching invalidation counter and blocks the change.
	/// Because this is an else-if chain, only one counter is ever spent per call. The debuff branch
	/// comes last, so a debuff paralysis with charges in both PARALYSIS_INVALID and DEBUFF_INVALID
	/// spends only the paralysis charge. For example, a PARALYSIS_INVALID count of 2 is counted
	/// down once by a paralysis and blocks it.
	/// </summary>
	private bool CheckStatusChangeInvalid(StatusChangeData st_data, BtlObject atk_object )
	{
		if (m_st_change_count[(int)STATUS_CHANGE_TYPE.PARALYSIS_INVALID] > 0 && 
		    st_data.st_type == STATUS_CHANGE_TYPE.PARALYSIS) {
			SetStatusChangeCountDown(STATUS_CHANGE_TYPE.PARALYSIS_INVALID);
			int eff_id = SearchStatusChangeHitEffectID(STATUS_CHANGE_TYPE.PARALYSIS_INVALID);
			// An id of 0 means no hit effect is configured, so the change is blocked without
			// playing anything.
			if (eff_id != 0) {
				SetEffectPlay(eff_id);
			}
			return true;
		} else if (m_st_change_count[(int)STATUS_CHANGE_TYPE.POISON_INVALID] > 0 &&
		st_data.st_type == STATUS_CHANGE_TYPE.POISON) {
			SetStatusChangeCountDown(STATUS_CHANGE_TYPE.POISON_INVALID);
			int eff_id = SearchStatusChangeHitEffectID(STATUS_CHANGE_TYPE.POISON_INVALID);
			if (eff_id != 0) {
				SetEffectPlay(eff_id);
			}
			return true;
		} else if (m_st_change_count[(int)STATUS_CHANGE_TYPE.FLAME_INVALID] > 0 &&
		st_data.st_type == STATUS_CHANGE_TYPE.BURN) {
			SetStatusChangeCountDown(STATUS_CHANGE_TYPE.FLAME_INVALID);
			int eff_id = SearchStatusChangeHitEffectID(STATUS_CHANGE_TYPE.FLAME_INVALID);
			if (eff_id != 0) {
				SetEffectPlay(eff_id);
			}
			return true;
		} else if (m_st_change_count[(int)STATUS_CHANGE_TYPE.LACERATION_INVALID] > 0 &&
		st_data.st_type == STATUS_CHANGE_TYPE.LACERATION) {
			SetStatusChangeCountDown(STATUS_CHANGE_TYPE.LACERATION_INVALID);
			int eff_id = SearchStatusChangeHitEffectID(STATUS_CHANGE_TYPE.LACERATION_INVALID);
			if (eff_id != 0) {
				SetEffectPlay(eff_id);
			}
			return true;
		} else if (m_st_change_count[(int)STATUS_CHANGE_TYPE.BLIND_INVALID] > 0 &&
		st_data.st_type == STATUS_CHANGE_TYPE.BLIND) {
			SetStatusChangeCountDown(STATUS_CHANGE_TYPE.BLIND_INVALID);
			int eff_id = SearchStatusChangeHitEffectID(STATUS_CHANGE_TYPE.BLIND_INVALID);
			if (eff_id != 0) {
				SetEffectPlay(eff_id);
			}
			return true;
		} else if (m_st_change_count[(int)STATUS_CHANGE_TYPE.DEBUFF_INVALID] > 0 &&
		st_data.buff_debuff == 1) {
			SetStatusChangeCountDown(STATUS_CHANGE_TYPE.DEBUFF_INVALID);
			int eff_id = SearchStatusChangeHitEffectID(STATUS_CHANGE_TYPE.DEBUFF_INVALID );
			if (eff_id != 0) {
				SetEffectPlay(eff_id);
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Loads the charge counter for counter-based types when the change is stored. The invalidation
	/// types, BARRIER and COUNTER_VANISH take their charges from val truncated to int, so 2.9 gives
	/// 2. The parry, guts, blocking and suffer-action types take them from val2. Any other type
	/// leaves its counter untouched.
	/// </summary>
	private void SetStatusChangeCount(StatusChangeData st_data)
	{
        switch (st_data.st_type)
        {
            case STATUS_CHANGE_TYPE.LACERATION_INVALID:
            case STATUS_CHANGE_TYPE.BLIND_INVALID:
            case STATUS_CHANGE_TYPE.PARALYSIS_INVALID:
            case STATUS_CHANGE_TYPE.POISON_INVALID:
            case STATUS_CHANGE_TYPE.FLAME_INVALID:
            case STATUS_CHANGE_TYPE.DEBUFF_INVALID:
            case STATUS_CHANGE_TYPE.BARRIER:
			case STATUS_CHANGE_TYPE.COUNTER_VANISH:
                m_st_change_count[(int)st_data.st_type] = (int)st_data.val;
                break;
            case STATUS_CHANGE_TYPE.PARRY_ALL:
            case STATUS_CHANGE_TYPE.PARRY_DAMAGE:
            case STATUS_CHANGE_TYPE.PARRY_DEBUFF:
            case STATUS_CHANGE_TYPE.PARRY_PARALYSIS:
            case STATUS_CHANGE_TYPE.PARRY_POISON:
            case STATUS_CHANGE_TYPE.PARRY_BURN:
            case STATUS_CHANGE_TYPE.PARRY_LACERATION:
            case STATUS_CHANGE_TYPE.PARRY_BLIND:
            case STATUS_CHANGE_TYPE.GUTS:
            case STATUS_CHANGE_TYPE.BLOCKING_HP_HIGH:
            case STATUS_CHANGE_TYPE.BLOCKING_HP_LOW:
			case STATUS_CHANGE_TYPE.SUFFERACTION_DAMAGE:
                m_st_change_count[(int)st_data.st_type] = st_data.val2;
                break;
        }
	}

	/// <summary>
	/// Removes counter-based changes. The first group is removed unconditionally. The second group
	/// is removed only when force is set, when the active entry's data is missing, or when that
	/// entry is not immutable. LACERATION_INVALID and BLIND_INVALID sit in the second group here,
	/// unlike in SetStatusChangeCount.
	/// </summary>
	private void ClearStatusChangeBuffCount(StatusChangeData st_data, bool force = false)
	{
        switch (st_data.st_type)
        {
            case STATUS_CHANGE_TYPE.PARALYSIS_INVALID:
            case STATUS_CHANGE_TYPE.POISON_INVALID:
            case STATUS_CHANGE_TYPE.FLAME_INVALID:
            case STATUS_CHANGE_TYPE.DEBUFF_INVALID:
            case STATUS_CHANGE_TYPE.BARRIER:
			case STATUS_CHANGE_TYPE.COUNTER_VANISH:
                SetStatusChangeRemove(st_data.st_type);
                break;
            case STATUS_CHANGE_TYPE.LACERATION_INVALID:
            case STATUS_CHANGE_TYPE.BLIND_INVALID:
            case STATUS_CHANGE_TYPE.PARRY_ALL:
            case STATUS_CHANGE_TYPE.PARRY_DAMAGE:
            case STATUS_CHANGE_TYPE.PARRY_DEBUFF:
            case STATUS_CHANGE_TYPE.PARRY_PARALYSIS:
            case STATUS_CHANGE_TYPE.PARRY_POISON:
            case STATUS_CHANGE_TYPE.PARRY_BURN:
            case STATUS_CHANGE_TYPE.PARRY_LACERATION:
            case STATUS_CHANGE_TYPE.PARRY_BLIND:
            case STATUS_CHANGE_TYPE.GUTS:
            case STATUS_CHANGE_TYPE.BLOCKING_HP_HIGH:
            case STATUS_CHANGE_TYPE.BLOCKING_HP_LOW:
			case STATUS_CHANGE_TYPE.SUFFERACTION_DAMAGE:
                int st_idx = SearchStatusChangeType(st_data.st_type);
                if (st_idx != -1) {
					// Immutability is read from the entry actually held in the slot, not from the
					// passed st_data, because the two can be different ids of the same type.
					StatusChangeData m_st_data = DataTableManager.GetData<StatusChangeData>(m_status_change[st_idx].id);
					if (force || m_st_data == null || m_st_data.immutable == 0) {
						SetStatusChangeRemove(st_data.st_type);
					}
                } else {
                   	SetStatusChangeRemove(st_data.st_type);
                }
				break;
		}
	}

	/// <summary>
	/// Only a CharaHero stores the counter attack, looked up by val2. Any other object type ignores
	/// it.
	/// </summary>
	private void SetCounterAttackData(StatusChangeData st_data)
	{
		CharaHero chara = this as CharaHero;
		if (chara != null) {
			chara.m_counter_attack_data = DataTableManager.GetData<AttackData>(st_data.val2);
		}
	}

	// 最後に攻撃したユニットのターゲットの場合、ターゲットを変更
	public virtual void SetAttackTarget(BtlObject tgt_object) {}
	/// <summary>
	/// Points this object at the attacker's current target. Nothing happens when the attacker is
	/// not a CharaHero, has no target, or when this object is a cannoneer. The base SetAttackTarget
	/// is empty, so the retarget only has an effect in subclasses that override it.
	/// </summary>
	public void SetTargetChangeMyTgt(BtlObject atk_object)
	{
	 	CharaHero atk_chara = atk_object as CharaHero;
	 	if (atk_chara != null && atk_chara.m_tgt_object != null) {
			bool isChange = true;

			CharaHero chara = this as CharaHero;
			if (chara != null && chara.IsCannoneer()) { // 砲撃手は対象に限りこの切り替えフラグを無視する
				isChange = false;
			}

			if (isChange) {
				SetAttackTarget(atk_chara.m_tgt_object);
			}
		}
	}

	// ステータス変化が有効な条件か判定する
	// falseなら有効ではない
	private bool CheckStConditionTypeValue(StatusChangeData st_data)
	{
		// A missing entry counts as not valid, so the caller stores nothing.
		if (st_data == null) {
			return false;
		}

		// For example, val 0.8 with a condition adjustment of 0.2 gives (0.8 + 0.2) × 100 = 100,
		// so the change is rejected. A sum of 0.995 gives 99.5, which truncates to 99 and passes.
		if (st_data.con_type != ST_CONDITION_TYPE.NONE) {
			// val = TH、TD HP残量r%
			// r = st_con値調整
			int check_value = (int)((st_data.val + CalcStConditionValue(st_data)) * 100.0f);
			if (check_value == 100) { // 100％でステータス変化をかけても変わらないので何もしません
				return false;
			}
		}
		return true;
	}

	// ステータス変化をつける
	public int SetStatusChange(int st_id, BtlObject atk_object, string skill_name = null)
    {
        // The return value is the slot index used. NO_STEP means nothing was stored, because the
        // change was blocked, was a clear operation, or found no free slot. reused_slot and
        // now_eff_idx record whether an existing slot was found and its effect handle, so that the
        // effect is not played a second time.
        int data_no = StatusPlayData.NO_STEP;
		int reused_slot = 0;
		int now_eff_idx = StatusPlayData.NO_STEP;

		StatusChangeData st_data = DataTableManager.GetData<StatusChangeData>(st_id);

		// ステータス変化を終了するもの

		if (st_data.st_type == STATUS_CHANGE_TYPE.CLEAR_ST_ID) {
			// ステータス変化を終了する（ステータス変化idを指定）
			if (st_data.val2 != 0) {
				// Every slot holding that id is ended without force, so their eventEnd handlers
				// run. This step comes before the resist checks, so a clear by id can never be
				// resisted.
				EndStatusChangeStatusPlayDataID(st_data.val2, false);
			}
			return StatusPlayData.NO_STEP;
		}

		// Resistance is rolled before invalidation, so an invalidation charge is spent only when
		// the resist rolls did not already stop the change.
		if (CheckStatusChangeResist(st_data, atk_object)) {
            return StatusPlayData.NO_STEP;
		}

		if (CheckStatusChangeInvalid(st_data, atk_object)) {
			return StatusPlayData.NO_STEP;
		}

		if (st_data.st_type == STATUS_CHANGE_TYPE.CLEAR_DEBUFF) {
			// デバフを解除する
			ClearStatusChangeBuffDebuff(BUFF_DEBUFF.DEBUFF);
			return StatusPlayData.NO_STEP;
		}

		if (st_data.st_type == STATUS_CHANGE_TYPE.CLEAR_BUFF) {
			// バフを解除する
			ClearStatusChangeBuffDebuff(BUFF_DEBUFF.BUFF);
			return StatusPlayData.NO_STEP;
		}

		if (st_data.st_type == STATUS_CHANGE_TYPE.REMOVE_BARRIER) {
			// バリアを解除する
			SetStatusChangeRemove(STATUS_CHANGE_TYPE.BARRIER);
			return StatusPlayData.NO_STEP;
		}

		if (st_data.st_type == STATUS_CHANGE_TYPE.CLEAR_PROVOKE) {
			// ヘイトを解除する
			if (IsStatusChangeType(STATUS_CHANGE_TYPE.PROVOKE)) {
				// Both provoke kinds end with force, so their end events do not run.
				// EndStatusChangeType also drops the force-provoke target.
				EndStatusChangeType(STATUS_CHANGE_TYPE.PROVOKE, true);
			}
			if (IsStatusChangeType(STATUS_CHANGE_TYPE.FORCE_PROVOKE)) {
				EndStatusChangeType(STATUS_CHANGE_TYPE.FORCE_PROVOKE, true);
			}
			return StatusPlayData.NO_STEP;
		}

		// Runs after the clear operations, so clear-type entries never reach the condition check.
		if (!CheckStConditionTypeValue(st_data)) {
			return StatusPlayData.NO_STEP;
		}

		// 挑発はかからない条件
		if (IsStatusChangeType(STATUS_CHANGE_TYPE.FORCE_PROVOKE) && st_data.st_type == STATUS_CHANGE_TYPE.PROVOKE) {
			// 強制挑発中
			return StatusPlayData.NO_STEP;
		}

		// 強制挑発の場合、挑発を切る
		if (st_data.st_type == STATUS_CHANGE_TYPE.FORCE_PROVOKE) {
			// Ordinary provoke is ended before force provoke is stored. Together with the check
			// above, this method never leaves both kinds active at once.
			EndStatusChangeType(STATUS_CHANGE_TYPE.PROVOKE, true);
		}

		// 使用相手がいないステータス変化には条件がある
		if (st_data.st_type == STATUS_CHANGE_TYPE.PROVOKE ||
		    st_data.st_type == STATUS_CHANGE_TYPE.TARGET_CHANGE_MY_TGT ||
		    st_data.st_type == STATUS_CHANGE_TYPE.AI_STOP || 
		    st_data.st_type == STATUS_CHANGE_TYPE.PARALYSIS || 
		    st_data.st_type == STATUS_CHANGE_TYPE.STAGE_PARALYSIS ||
	        st_data.st_type == STATUS_CHANGE_TYPE.PARALYSIS_NOT_GUARD || 
		    st_data.st_type == STATUS_CHANGE_TYPE.CHARM || 
		    st_data.st_type == STATUS_CHANGE_TYPE.FORCE_PROVOKE) {

			// 状態異常のみ、被攻撃時は許可する
			if (st_data.at_id == 0 && !IsAttackObject(this)) {
				// These types are refused when the entry has no attack id and IsAttackObject(this)
				// is false. An entry with a nonzero at_id skips this check.
				return StatusPlayData.NO_STEP;
			}
		}

		// The time extension does not return here. The entry still goes on to occupy a slot of its
		// own.
		if (st_data.st_type == STATUS_CHANGE_TYPE.BUFF_TIME_UP) {
			// 最後にかけたバフを延長する
			AddBuffDebuffTime(st_data.val, BUFF_DEBUFF.BUFF);
		}
		if (st_data.st_type == STATUS_CHANGE_TYPE.DEBUFF_TIME_UP) {
			// 最後にかけたデバフを延長する
			AddBuffDebuffTime(st_data.val, BUFF_DEBUFF.DEBUFF);
		}

        // Only UPDATE and PLUS reuse a slot that already holds the same id. Any other multiple value
        // always takes a fresh empty slot, so one id can sit in several slots at once.
        if ((int)st_data.multiple == (int)STATUS_CHANGE_SAME_TYPE.UPDATE || st_data.multiple == STATUS_CHANGE_SAME_TYPE.PLUS) {
            for ( int ii = 0; ii < BtlDef.STATUS_COUNT_MAX; ii++ ){
                // The first slot holding the same id wins. Its remaining fields are overwritten
                // below, but plus_count carries over, so a PLUS entry keeps stacking.
                if (m_status_change[ii].id == st_id) {
                    data_no = ii;
                    reused_slot = 1; // 既に同じステータス変化が入っていた
                    now_eff_idx = m_status_change[data_no].eff_play_stock_idx;
					if (st_data.multiple == STATUS_CHANGE_SAME_TYPE.PLUS) { // 重複してかけると更新の場合は、スタック数を加算
						m_status_change[data_no].plus_count++;
	                }
                    break;
                }
            }
        }

		// When no slot is reused, the first empty slot (id 0) is taken. If every slot is full,
		// data_no stays NO_STEP and the failure branch at the end logs it.
		if (data_no == StatusPlayData.NO_STEP) {
            for ( int ii = 0; ii < BtlDef.STATUS_COUNT_MAX; ii++ ){
                if (m_status_change[ii].id == 0) {
                    data_no = ii;
                    break;
                }
            }
		}

        if (data_no != StatusPlayData.NO_STEP) {
			// Caps the stack on the passive's stacked id. plus_count was already incremented
			// above, so with a max of 5 a count that rises from 4 to 5 is set back to 4.
			if (IsStackActive() && m_passive_param.st_change_id_to_stack == st_id && 
			    m_passive_param.stack_count_max > 0 && m_status_change[data_no].plus_count >= m_passive_param.stack_count_max) {
				m_status_change[data_no].plus_count = m_passive_param.stack_count_max - 1;
			}
            m_status_change[data_no].id = st_id;
			// Table times are in frames at the table's frame rate and are stored here in seconds.
			m_status_change[data_no].time = BtlFunc.ChangeFrame2Sec(st_data.time, BtlDef.EXCEL_FRAME_RATE);
           	m_status_change[data_no].gap_time = 0.0f;
	        // Cleared here. It is then restored from now_eff_idx for a reused slot, or replaced by
	        // a newly played effect further down.
	        m_status_change[data_no].eff_play_stock_idx = StatusPlayData.NO_STEP;
			m_status_change[data_no].wait_time = st_data.wait_time;
			m_status_change[data_no].start_frame = BtlMain.GetBtlMain().m_game_param.GetFrame();
			m_status_change[data_no].atk_object = atk_object;

			// Duration adjustments apply only to a positive base time, so entries with a time of 0
			// or less keep it. The attacker's own buff/debuff time change is added first, then
			// this object's defensive change.
			if (m_status_change[data_no].time > 0.0f) {
				if (atk_object != null) {
					m_status_change[data_no].time += atk_object.GetBuffDebuffChangeTime(st_data.buff_debuff);
				}

				// ターゲットのデバフ増減を加味する
				m_status_change[data_no].time += GetBuffDebuffChangeTimeForDefense(st_data.buff_debuff);
			}

			// Skill time is only shifted when there is an attacker; with no attacker these types
			// are stored without changing it.
			if ( atk_object != null ) {
				if ( st_data.st_type == STATUS_CHANGE_TYPE.SKILL_TIME_UP ) {
					AddSkillTimeChangeValue(st_data.val);
				}
				if ( st_data.st_type == STATUS_CHANGE_TYPE.SKILL_TIME_DOWN ) {
					SubSkillTimeChangeValue(st_data.val);
				}
			}
			// Counters are loaded only after the slot is filled, so a blocked change never sets a
			// charge.
			SetStatusChangeCount(st_data);

			float eff = 1.0f;
			// The attacker's coefficient is used only when use_coef is 1 and an attacker exists;
			// otherwise it is 1.0. The same value feeds the event builders and the reports below.
			if (st_data.use_coef == 1 && atk_object != null) {
				eff = atk_object.GetStatusChangeCoef();
			}
			m_status_change[data_no].coef = eff;

			m_status_change[data_no].eventDefated = GetDefeatEventByStatusChangeData(st_data, eff);
			m_status_change[data_no].eventDead = GetDeadEventByStatusChangeData(st_data, eff);
			m_status_change[data_no].eventKnockBack = GetKnockBackEventByStatusChangeData(st_data, eff);

			switch( st_data.st_type ) {
				case STATUS_CHANGE_TYPE.STAGE_SHIP_DEAD_ACTION_W :
				case STATUS_CHANGE_TYPE.STAGE_SHIP_DEAD_ACTION_R :
				case STATUS_CHANGE_TYPE.STAGE_SHIP_DEAD_ACTION_G :
				case STATUS_CHANGE_TYPE.STAGE_SHIP_DEAD_ACTION_B :
					// 弾防エフェクト
					ShipObject ship = this as ShipObject;
					if (ship != null) {
						// The ship buff type comes from offsetting the status type's enum value.
						// EndStatusChange uses the same offset to remove the material.
						BTL_SHIP_BUFF_EFFECT_TYPE buff = (BTL_SHIP_BUFF_EFFECT_TYPE)((int)st_data.st_type - 143);
						ship.m_owner.SetBuffEffectMaterial(buff);
					}
					break;
			}

			if ( st_data.st_type == STATUS_CHANGE_TYPE.FULL_COUNTER ) {
				SetCounterAttackData(st_data);
			}

			if ( st_data.st_type == STATUS_CHANGE_TYPE.ATTACK_ID_CHANGE ) {
				SetChangeAttackDataForStatusChange(st_data);
			}

			if ( st_data.st_type == STATUS_CHANGE_TYPE.ATK_UP_BY_DAMAGED || st_data.st_type == STATUS_CHANGE_TYPE.ATK_UP_BY_DAMAGED_STATIC ) {
				ReadyAtkUpByDamaged(st_data, skill_name);
			}

			if ( st_data.st_type == STATUS_CHANGE_TYPE.CHANGE_FORCE_MOVE_RETURN_SHIP_TYPE ) {
				// The return point is not changed while either provoke is active, but the slot is
				// still stored.
				if(!IsStatusChangeType(STATUS_CHANGE_TYPE.PROVOKE) && !IsStatusChangeType(STATUS_CHANGE_TYPE.FORCE_PROVOKE) ) {
					// 帰還先を変更
					CharaBase chara = this as CharaBase;
					if (chara != null) {
						chara.m_move_controller.SetForceMovePoint((RETURN_SHIP_TYPE)st_data.val2);
					}
				}
			}

			if ( st_data.st_type == STATUS_CHANGE_TYPE.HP_BARRIER ) {
				CharaBase chara = this as CharaBase;
				if (chara != null) {
					// Barrier HP is val times the passive barrier rate, truncated. For example,
					// 999 × 0.55 = 549.45 gives 549.
					chara.m_param.SetBarrierHP((int)(st_data.val * m_passive_param.hp_barrier_rate));
				}
			}

            // 水中演出用ステータス変化
            if (st_data.under_water != 1 ) {
				// Entries flagged under_water skip this whole block, including the effect, the
				// reports and the end event hookups; PlayUnderWaterEffect plays them later. The
				// effect also plays only when the table gives one and IsPlayStatusChangeEffect
				// allows it.
				if (st_data.eff_play != 0 && IsPlayStatusChangeEffect(st_data)) {
	                if (reused_slot == 0) {
	                    int eff_id = st_data.eff_play;
	                    float time = BtlFunc.ChangeFrame2Sec(st_data.time, BtlDef.EXCEL_FRAME_RATE);
	                    m_status_change[data_no].eff_play_stock_idx = SetEffectPlay(eff_id, 0f, 0f, false, true, time);
	                } else {
	                    // A reused slot gets its earlier effect handle back because the handle was
	                    // cleared above, so the same effect is not started twice.
	                    m_status_change[data_no].eff_play_stock_idx = now_eff_idx;
	                    if (now_eff_idx != StatusPlayData.NO_STEP) { // 消えるまでの時間を0に。
	                        m_eff_play_controller.m_eff_stock[now_eff_idx].frame = 0.0f;
	                    }
	                }
				}

				// ステータス変化の情報を送る（エンドロール用）
				float effect_value = st_data.val + CalcStConditionValue(st_data);
				// The reported value is val plus the condition adjustment, the same sum that is
				// checked in CheckStConditionTypeValue.
				BtlMain.GetBtlMain().m_sprite_manager.m_status_change_mgr.Set(this, st_id, effect_value, eff);

				if( !TestDefine.TEST_MODE ) {
					BtlUI.Instance.defeatInfo.RequestStatusChangeText(this, st_id, effect_value, eff);
				}

				// Unity does not start coroutines on an inactive GameObject, so the stage buff
				// info is skipped while this object is inactive.
				if( base.gameObject.activeSelf ) {
					StartCoroutine(CoSetStageBuffInfo(st_data.st_type));
				}

				// 終了処理があるステータス変化は追加する
				if (st_data.end_at_id != 0) {
					// The handler captures st_data and fires the end attack when the slot ends
					// without force. It plays each configured effect that is not already playing,
					// so an effect shared by several ended slots does not double up.
					m_status_change[data_no].eventEnd += () =>
					{
						AttackData attack_data = DataTableManager.GetData<AttackData>(st_data.end_at_id);
						if (attack_data == null) { // nullはないが、一応エラー処理にしておく
							return;
						}
						int at_motion_uniq_id = BtlFunc.GetIncreaseAttackMotionUniq();
						CalcAttackHit(null, attack_data, at_motion_uniq_id);
						for (int ii = 0; ii < BtlDef.ATTACK_EFF_ONE_MAX; ii++) {
							int effect_play_id = attack_data.eff_play[ii];
							if (effect_play_id == 0) {
								continue;
							}
							if (IsEffectPlay(effect_play_id)) { // 二重再生を防ぐ
								continue;
							}
							SetEffectPlay(effect_play_id, 0f, 0f, IsNoTimeStop());
						}
					};
				}

				// The material is changed now and restored only through eventEnd. Only non-forced
				// ends in EndStatusChange and EndStatusChangeType invoke it;
				// ClearStatusChangeBuffDebuff does not.
				if (st_data.st_type == STATUS_CHANGE_TYPE.CHANGE_MATERIAL) {
					ChangeMaterial(false);
					m_status_change[data_no].eventEnd += () =>
					{
						ChangeMaterial(true);
					};
				}
			}

        }else{
            // Reached only when every slot is occupied, and data_no is still NO_STEP when it is
            // returned.
            BtlFunc.DEBUG_LOG("ステータス変化をつけられませんでした。 : " +  st_id);
            BtlFunc.DEBUG_BREAK();
        }

		return data_no;
    }


	/// <summary>
	/// Stage resistance entries show their effect only while the matching stage effect is active.
	/// STAGE_BUFF_UP shows it when any one of four stage effects is active, checked in turn until
	/// one matches. Every other type always shows its effect.
	/// </summary>
	private bool IsPlayStatusChangeEffect(StatusChangeData st_data)
	{
		bool is_play = true;

		switch (st_data.st_type) {
			case STATUS_CHANGE_TYPE.STAGE_PARALYSIS_RESIST:
				is_play = BtlMain.GetBtlMain().m_stage_effect_manager.IsStatusChangeTypeInStageEffect(STATUS_CHANGE_TYPE.STAGE_PARALYSIS);
				break;
			case STATUS_CHANGE_TYPE.STAGE_POISON_RESIST:
				is_play = BtlMain.GetBtlMain().m_stage_effect_manager.IsStatusChangeTypeInStageEffect(STATUS_CHANGE_TYPE.STAGE_POISON);
				break;
			case STATUS_CHANGE_TYPE.STAGE_FLAME_RESIST:
				is_play = BtlMain.GetBtlMain().m_stage_effect_manager.IsStatusChangeTypeInStageEffect(STATUS_CHANGE_TYPE.BURN);
				break;
			case STATUS_CHANGE_TYPE.STAGE_AVOID_FLY_RESIST:
				is_play = BtlMain.GetBtlMain().m_stage_effect_manager.IsStatusChangeTypeInStageEffect(STATUS_CHANGE_TYPE.STAGE_AVOID_FLY);
				break;
			case STATUS_CHANGE_TYPE.STAGE_BUFF_UP:
				is_play = BtlMain.GetBtlMain().m_stage_effect_manager.IsStatusChangeTypeInStageEffect(STATUS_CHANGE_TYPE.STAGE_ATK_UP);
				if (!is_play) {
					is_play = BtlMain.GetBtlMain().m_stage_effect_manager.IsStatusChangeTypeInStageEffect(STATUS_CHANGE_TYPE.STAGE_SPD_UP);
				}
				if (!is_play) {
					is_play = BtlMain.GetBtlMain().m_stage_effect_manager.IsStatusChangeTypeInStageEffect(STATUS_CHANGE_TYPE.STAGE_GUARD_UP);
				}
				if (!is_play) {
					is_play = BtlMain.GetBtlMain().m_stage_effect_manager.IsStatusChangeTypeInStageEffect(STATUS_CHANGE_TYPE.STAGE_PERCENT_DAMAGE);
				}
				break;
		}

		return is_play;
	}


	// ステータス変化の不変状態に数値を入れる
	public StatusChangeData SetStaticStatusChange(StatusChangeData st_data)
	{
		StatusChangeData new_data = st_data;

		// Only entries with immutable set to 1 and one of the listed types are switched to the
		// matching _STATIC type. All other entries are returned with their type unchanged.
		if (new_data.immutable == 1) { // 特定のステータス変化は、不変状態ステータス変化に変更して、val値で固定する
			switch (new_data.st_type) {
				case STATUS_CHANGE_TYPE.ATK_UP:
					new_data.st_type = STATUS_CHANGE_TYPE.ATK_UP_STATIC;
					break;
				case STATUS_CHANGE_TYPE.ATK_SPD_UP:
					new_data.st_type = STATUS_CHANGE_TYPE.ATK_SPD_UP_STATIC;
					break;
				case STATUS_CHANGE_TYPE.GUARD_UP:
					new_data.st_type = STATUS_CHANGE_TYPE.GUARD_UP_STATIC;
					break;
				case STATUS_CHANGE_TYPE.HEALED_UP:
					new_data.st_type = STATUS_CHANGE_TYPE.HEALED_UP_STATIC;
					break;
				case STATUS_CHANGE_TYPE.HOUGEKI_TEC_UP:
					new_data.st_type = STATUS_CHANGE_TYPE.HOUGEKI_TEC_UP_STATIC;
					break;
				case STATUS_CHANGE_TYPE.SKILL_RELOAD_UP:
					new_data.st_type = STATUS_CHANGE_TYPE.SKILL_RELOAD_UP_STATIC;
					break;
				case STATUS_CHANGE_TYPE.SOUTEN_TEC_UP:
					new_data.st_type = STATUS_CHANGE_TYPE.SOUTEN_TEC_UP_STATIC;
					break;
				case STATUS_CHANGE_TYPE.SPD_UP:
					new_data.st_type = STATUS_CHANGE_TYPE.SPD_UP_STATIC;
					break;
				case STATUS_CHANGE_TYPE.ATK_UP_BY_DAMAGED:
					new_data.st_type = STATUS_CHANGE_TYPE.ATK_UP_BY_DAMAGED_STATIC;
					break;
			}
		}

		return new_data;
	}

	// 水中演出用ステータス変化再生
	public void PlayUnderWaterEffect(bool is_output_log)
	{
		// Replays the effect of every occupied slot whose entry is flagged under_water, the ones
		// that SetStatusChange skipped. The reports are sent only when is_output_log is set.
		for (int ii = 0; ii < BtlDef.STATUS_COUNT_MAX; ii++) {
			int id = m_status_change[ii].id;
			if (id == 0) { // 効果なし
				continue;
			}

			StatusChangeData st_data = DataTableManager.GetData<StatusChangeData>(id);
			StatusPlayData st_play_data = m_status_change[ii];
			// 水中演出用なら再生する
			if (st_data.under_water == 1) {
				int eff_id = st_data.eff_play;
				float time = BtlFunc.ChangeFrame2Sec(st_data.time, BtlDef.EXCEL_FRAME_RATE);
				st_play_data.eff_play_stock_idx = SetEffectPlay(eff_id, 0f, 0f, false, true, time);
				float effect_value = st_data.val + CalcStConditionValue(st_data);

				if (is_output_log) {
					// ステータス変化の情報を送る
					BtlMain.GetBtlMain().m_sprite_manager.m_status_change_mgr.Set(this, id, effect_value, st_play_data.coef);

					if( !TestDefine.TEST_MODE ) {
						BtlUI.Instance.defeatInfo.RequestStatusChangeText(this, id, effect_value, st_play_data.coef);
					}
				}
			}
		}
	}

	// バフ、デバフを解除する
	public void ClearStatusChangeBuffDebuff(BUFF_DEBUFF type)
	{
		// Resets every non-immutable slot of the given side. Its effect is stopped and the
		// force-provoke target cleared, but eventEnd is not run.
		for (int ii = 0; ii < BtlDef.STATUS_COUNT_MAX; ii++) {
			if (m_status_change[ii].id == 0) { // 何もなし
				continue;
			}
			
			StatusChangeData st_data = DataTableManager.GetData<StatusChangeData>(m_status_change[ii].id);
			if (st_data.immutable == 0 && st_data.buff_debuff == (int)type) { // 不変設定のバフは解除されない
				int eff_idx = m_status_change[ii].eff_play_stock_idx;
				if (eff_idx != StatusPlayData.NO_STEP) {
					EndEffectPlayIdx(eff_idx);
				}

				if ( st_data.st_type == STATUS_CHANGE_TYPE.FORCE_PROVOKE ) {
					// 挑発対象の消去
					CharaBase chara = this as CharaBase;
					if (chara != null) {
						chara.m_tgt_object = null;
					}
				}

				m_status_change[ii].Init();
			}

			// The damage counter is reset for the matching side even when the entry is immutable
			// and its slot was kept.
			if ( st_data.st_type == STATUS_CHANGE_TYPE.ATK_UP_BY_DAMAGED || st_data.st_type == STATUS_CHANGE_TYPE.ATK_UP_BY_DAMAGED_STATIC ) {
				if(st_data.buff_debuff == (int)type) {
					if(m_damage_counter != null) {
						m_damage_counter.Reset();
					}
				}
			}

			// When buffs are cleared, entries with buff_debuff 0 are also passed to
			// ClearStatusChangeBuffCount, whatever their immutability, and that method applies its
			// own rule to the counter-based types.
			if (type == BUFF_DEBUFF.BUFF && st_data.buff_debuff == 0) {
				ClearStatusChangeBuffCount(st_data);
			}
		}
	}

	// 指定したステータス変化idを終了する(強制終了の場合は、終了時のエフェクトなどは再生しない)
	public void EndStatusChangeStatusPlayDataID(int st_id, bool is_force_end = false)
	{
		// Ends every slot holding the id, since entries that neither update nor stack can occupy
		// several slots at once.
		for (int ii = 0; ii < BtlDef.STATUS_COUNT_MAX; ii++) {
			if (m_status_change[ii].id == st_id) {
				EndStatusChange(ii, is_force_end);
			}
		}
	}

	// 指定したステータス変化のタイプを終了する(強制終了の場合は、終了時のエフェクトなどは再生しない)
	public void EndStatusChangeType(STATUS_CHANGE_TYPE st_type, bool is_force_end = false)
	{
		// Ends every occupied slot whose entry has this type, playing end events unless the end is
		// forced.
		for (int ii = 0; ii < BtlDef.STATUS_COUNT_MAX; ii++) {
			if (m_status_change[ii].id == 0) { // 条件指定に関係なく終了
				continue;
			}

			StatusChangeData st_data = DataTableManager.GetData<StatusChangeData>(m_status_change[ii].id);
			if (st_data.st_type == st_type) {
				int eff_idx = m_status_change[ii].eff_play_stock_idx;
				if (eff_idx != StatusPlayData.NO_STEP) {
					EndEffectPlayIdx(eff_idx);
				}
				if (!is_force_end && m_status_change[ii].eventEnd != null) {
					m_status_change[ii].eventEnd();
				}

				if ( st_data.st_type == STATUS_CHANGE_TYPE.FORCE_PROVOKE ) {
					// 挑発対象の消去
					CharaBase chara = this as CharaBase;
					if (chara != null) {
						chara.m_tgt_object = null;
					}
				}
				m_status_change[ii].Init();
			}
		}
		// The type's counter is reset even when no slot held it; NONE is left alone.
		if (st_type != STATUS_CHANGE_TYPE.NONE) {
			m_st_change_count[(int)st_type] = 0;
		}
	}

	// ステータス変化を終了する
	public void EndStatusChange(int idx, bool is_force_end = false)
	{
		// An empty slot is ignored. The counter is per type, so ending one slot zeroes the charges
		// shared by every slot of that type. eventEnd runs before Init, and a forced end skips it.
		if (m_status_change[idx].id != 0) {
			StatusChangeData st_data = DataTableManager.GetData<StatusChangeData>(m_status_change[idx].id);
			m_st_change_count[(int)st_data.st_type] = 0;
			int eff_id = m_status_change[idx].eff_play_stock_idx;
			if (eff_id != StatusPlayData.NO_STEP) {
				EndEffectPlayIdx(eff_id);
			}

			switch( st_data.st_type ) {
				case STATUS_CHANGE_TYPE.STAGE_SHIP_DEAD_ACTION_W :
				case STATUS_CHANGE_TYPE.STAGE_SHIP_DEAD_ACTION_R :
				case STATUS_CHANGE_TYPE.STAGE_SHIP_DEAD_ACTION_G :
				case STATUS_CHANGE_TYPE.STAGE_SHIP_DEAD_ACTION_B :
					// 弾防エフェクト
					ShipObject ship = this as ShipObject;
					if (ship != null) {
						BTL_SHIP_BUFF_EFFECT_TYPE buff = (BTL_SHIP_BUFF_EFFECT_TYPE)((int)st_data.st_type - 143);
						ship.m_owner.RemoveBuffEffectMaterial(buff );
					}
					break;
			}

			if (!is_force_end && m_status_change[idx].eventEnd != null) {
				m_status_change[idx].eventEnd();
			}

			if ( st_data.st_type == STATUS_CHANGE_TYPE.FORCE_PROVOKE ) {
				// 挑発対象の消去
				CharaBase chara = this as CharaBase;
				if (chara != null) {
					chara.m_tgt_object = null;
				}
			}
			m_status_change[idx].Init();
		}
	}
}
