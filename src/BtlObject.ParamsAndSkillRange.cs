/*
 * Turns the object's passive parameters and its per-type status-change arrays (`m_st_change_rate`,
 * `m_st_change_time`, `m_st_change_count`, `m_status_change`) into combat values: guard, reload,
 * attack speed, ranges, percent damage and knock-back flags. It also applies damage or healing to
 * HP, shield and barrier, picks the damage label, and chooses between frozen and unfrozen frame
 * time. The skill-range part is a pipeline. The search radius and heights come first, then the
 * cursor target and facing, then the range centre and hit radius. `SearchAttackRangeBtlObject`
 * collects the targets last. `CalcSkillAttackRange` runs that pipeline after clearing the previous
 * target marks and draws the results. `GetSkillTargetAll` runs the same steps without touching any
 * UI. `SearchAttackRangeBtlObjectCore` follows chained sub-skills recursively into one shared
 * result list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 戦闘オブジェクト.
/// </summary>
public abstract partial class BtlObject : MonoBehaviour {

	/// <summary>
	/// The base version only reports the game-end invincibility flag from the global game
	/// parameters; subclasses may override it to add their own conditions.
	/// </summary>
	public virtual bool IsMuteki() { return BtlMain.GetBtlMain().m_game_param.IsGameEndMuteki(); }

	public virtual BTL_TGT_TYPE GetBtlTgtType() {
		// Priority order: a forced target type wins, then the passive parameter, and `ANY` is the
		// fallback when both are `NONE`.
		if (m_force_tgt_type != BTL_TGT_TYPE.NONE) { return m_force_tgt_type; }
		if (m_passive_param.tgt_type != BTL_TGT_TYPE.NONE) { return m_passive_param.tgt_type; }
		return BTL_TGT_TYPE.ANY;
	}

	public virtual SEARCH_TYPE GetSearchType() {
		// Falls back to `NEAREST_LINE` only when the passive parameter leaves the search type as
		// `NONE`.
		if (m_passive_param.search_type != SEARCH_TYPE.NONE) { return m_passive_param.search_type; }
		return SEARCH_TYPE.NEAREST_LINE;
	}
    
	/// <summary>
	/// ステータス変化を初期化する.
	/// </summary>
	[Obsolete("UnitTestのみ使用中.")]
	public void StatusChangeAllClear() {

		//ステータス変化 終了
		for (int i = 0; i < BtlDef.STATUS_COUNT_MAX; i++) {
			// Every status slot is ended first with the `false` flag, before the per-type arrays
			// below are reset.
			this.EndStatusChange(i, false);
		}

		// Resets each per-type entry to neutral values: no remaining time, a rate of 1 so the
		// multiplications elsewhere leave values unchanged, and no remaining count.
		for (int i = 0; i < 191; i++) {
			this.m_st_change_time[i] = 0f;
			this.m_st_change_rate[i] = 1f;
			this.m_st_change_count[i] = 0;
		}
	}

	/// <summary>
	/// エフェクト再生状態をリセット.
	/// </summary>
	public void StopStatusChangeEffect(bool underwater = false) {

		//状態変化をループ
		for (int i = 0; i < BtlDef.STATUS_COUNT_MAX; i++) {

			// An id of 0 marks an empty slot; only occupied slots can have an effect to stop.
			if (this.m_status_change[i].id != 0) {	//ステータス変化が使用されているか

				StatusChangeData sc_data = DataTableManager.GetData<StatusChangeData>(this.m_status_change[i].id);//ステータスのデータを取得

				// Without the underwater flag, the effect of every occupied slot is stopped.
				bool stop_effect = true;
				//水中効果ONでは、全ステイタス変化で同一エフェクト確認
				if (underwater) {
					// In underwater mode, a status marked `under_water` keeps its effect when any
					// slot shares the same `eff_play` but is not marked `under_water`, since
					// stopping it would also cut that other status's visual.
					if (sc_data.under_water == 1) {
						for (int k = 0; k < BtlDef.STATUS_COUNT_MAX; k++) {
							StatusChangeData data = DataTableManager.GetData<StatusChangeData>(this.m_status_change[k].id);

							if (sc_data.eff_play == data.eff_play && data.under_water == 0) {
								//同じエフェクトが含まれる場合だめ
								stop_effect = false;
								break;
							}
						}
					}
					else {
						// In underwater mode, statuses not marked `under_water` always keep their
						// effect playing.
						stop_effect = false;
					}
				}


				if (stop_effect) {
					int eff_id = sc_data.eff_play;
					// An effect id of 0 means the status has no looping effect to end.
					if (eff_id != 0) {
						this.EndEffectPlay(eff_id);
					}
				}
			}
		}
		return;
	}



	//------- パラメータ取得 -------

	/// <summary>
	/// 防御率を取得する.
	/// </summary>
	/// <returns>防御率. 1=100%</returns>
	public float GetGuardRate() {

		//防禦率
		float guard_rate = this.m_passive_param.add_guard_rate;
		// The passive guard rate is scaled by one combined factor built from the guard,
		// all-status, invincibility-rate, duel and both ranking buff rates. The RANKING_BUFF1
		// remaining time is passed in as well.
		guard_rate *= BtlFunc.CalcStatusChangeBuffRateAddStageBuffRate(
			this.m_st_change_rate[(int)STATUS_CHANGE_TYPE.GUARD_UP],
			this.m_st_change_rate[(int)STATUS_CHANGE_TYPE.ALL_STATUS_UP],
			this.m_st_change_rate[(int)STATUS_CHANGE_TYPE.MUTEKI_RATE_UP],
			this.m_st_change_rate[(int)STATUS_CHANGE_TYPE.DUEL_BUFF],
			this.m_st_change_rate[(int)STATUS_CHANGE_TYPE.RANKING_BUFF1],
			this.m_st_change_rate[(int)STATUS_CHANGE_TYPE.RANKING_BUFF2],
			this.m_st_change_time[(int)STATUS_CHANGE_TYPE.RANKING_BUFF1]);
		return guard_rate;
	}

	/// <summary>
	/// パーセントダメージの減衰率を返します
	/// </summary>
	public float GetPercentDamageCut() {
		// The passive cut and the status rate combine multiplicatively on the part that gets
		// through. For example, a passive cut of 0.2 and a rate of 0.5 give 1 - 0.8 * 0.5 = 0.6.
		// With no passive cut and a rate of 1 the result is 0.
		float cut_percent = 0f;
		float add_percent = (1f - this.m_passive_param.percent_damage_cut);
		float rate = m_st_change_rate[(int)STATUS_CHANGE_TYPE.PERCENT_DAMAGE_CUT];
		cut_percent = 1f - (add_percent * rate);

		return cut_percent;
	}

	/// <summary>
	/// The damage scales with the defender's maximum HP, not with the attacker's attack power.
	/// </summary>
	public int GetPercentDamageAdd(BtlObject def_obj) {
		int damage = (int)def_obj.GetMaxHP();
		float add_percent = this.m_passive_param.percent_damage_add;
		// This is the fraction of damage that gets through the defender's cut. A cut of 0.6 lets
		// 0.4 through.
		float cut_percent =(1f - def_obj.GetPercentDamageCut());

		//バフ中はステータス変化分を加算する
		if (this.m_st_change_time[(int)STATUS_CHANGE_TYPE.PERCENT_ATK_UP] > 0f) {
			// The buff adds the PERCENT_ATK_UP rate and, while RANKING_BUFF2 is running, its rate
			// as flat additions to the percentage, not as multipliers.
			add_percent += this.m_st_change_rate[(int)STATUS_CHANGE_TYPE.PERCENT_ATK_UP];
			if (this.m_st_change_time[(int)STATUS_CHANGE_TYPE.RANKING_BUFF2] > 0f) {
				add_percent += this.m_st_change_rate[(int)STATUS_CHANGE_TYPE.RANKING_BUFF2];
			}
		}

		// For example, max HP 10000, add_percent 0.05 and a defender cut of 0.6 give 10000 * 0.05
		// * 0.4 = 200. The int cast truncates any fraction.
		return (int)(damage * add_percent * cut_percent);
	}


	/// <summary>
	///	自艦の搭乗勢力を取得する.
	/// </summary>
	/// <returns>自身を搭乗させている勢力.</returns>
	public Ship GetBoardingShip() {
		Ship ship = null;
		// A value of -1 in either index means the object is not aboard a ship, and the method
		// returns null.
		if (this.m_ship_pl_idx != -1 && this.m_ship_idx != -1) {
			ship = GetBtlPlayer(this.m_ship_pl_idx).m_ship[this.m_ship_idx];
		}
		return ship;
	}

	/// <summary>
	/// Labels are chosen in strict priority: invalid, then miss, guts, heal (negative damage),
	/// critical, then big hits of 5000 or more, then normal. `PLAYER` gets the ATTACK variants and
	/// every other player type gets the DEFENSE ones. For example, a critical of 6000 on a
	/// non-player gives `CRITICAL_BIG_DEFENSE`.
	/// </summary>
	public DAMAGE_LABEL_TYPE GetDamageLabelType(BtlObject atk_obj, BtlObject def_obj, PLAYER_TYPE pl_type, float damage, float guard_rate, float cut_rate,
		bool is_critical, bool miss, bool invalid, bool is_guts) {

		//一応、初期値
		DAMAGE_LABEL_TYPE type = DAMAGE_LABEL_TYPE.NORMAL_ATTACK;
		if (invalid) {               //効果なし
			type = DAMAGE_LABEL_TYPE.INVALID;
		} else if (miss) {           //ミス判定. 優先.
			type = DAMAGE_LABEL_TYPE.MISS;
		} else if (is_guts) {        //gutsの時のみ
			type = DAMAGE_LABEL_TYPE.GUTS;
		} else if (damage < 0) {     //回復
			type = DAMAGE_LABEL_TYPE.HEAL;
		} else if (is_critical == true) {
			if (damage >= 5000) {          //インパクトあり
				if (pl_type == PLAYER_TYPE.PLAYER) {
					type = DAMAGE_LABEL_TYPE.CRITICAL_BIG_ATTACK;
				} else {
					type = DAMAGE_LABEL_TYPE.CRITICAL_BIG_DEFENSE;
				}
			} else {                           //一般の攻撃クリティカル
				if (pl_type == PLAYER_TYPE.PLAYER) {
					type = DAMAGE_LABEL_TYPE.CRITICAL_ATTACK;
				} else {
					type = DAMAGE_LABEL_TYPE.CRITICAL_DEFENSE;
				}
			}
		} else if (damage >= 5000) {          //一般の攻撃 インパクトあり
			if (pl_type == PLAYER_TYPE.PLAYER) {
				type = DAMAGE_LABEL_TYPE.BIG_ATTACK;
			} else {
				type = DAMAGE_LABEL_TYPE.BIG_DEFENSE;
			}
		} else {                                //一般の攻撃
			if (pl_type == PLAYER_TYPE.PLAYER) {
				type = DAMAGE_LABEL_TYPE.NORMAL_ATTACK;
			} else {
				type = DAMAGE_LABEL_TYPE.NORMAL_DEFENSE;
			}
		}
		return type;
	}

	public bool IsNoTimeStop() {
		if (this.m_no_time_stop_type != NO_TIME_STOP_TYPE.NONE) {
			// Even an exempt object follows the time stop while `m_stop_wait_frame` is still
			// counting down.
			if (BtlMain.GetBtlMain().m_stop_wait_frame <= 0) {		//ストップ解除中なら「タイムストップ影響を受けない」を有効にしない.
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// 前回フレームから現在フレームの経過時間[sec]を取得.
	/// </summary>
	/// <returns>フレーム経過時間[sec]</returns>
	public float GetFrameTime() {
		// Only the `ALL` exemption makes the logic frame time ignore the time stop.
		if (this.m_no_time_stop_type == NO_TIME_STOP_TYPE.ALL) {
			return BtlFunc.GetFrameTime(true);
		}
		return BtlFunc.GetFrameTime(false);
	}

	public float GetFrameTimeMotion() {
		// Motion time ignores the time stop for any exemption other than `NONE`. A partial
		// exemption therefore keeps animating while its logic stays frozen.
		if (this.m_no_time_stop_type != NO_TIME_STOP_TYPE.NONE) {
			return BtlFunc.GetFrameTime(true);
		}
		return BtlFunc.GetFrameTime(false);
	}

	/// <summary>
	/// HP特殊状態取得.
	/// </summary>
	/// <param name="init_hp"></param>
	/// <returns></returns>
	public int GetHpSpecialStatus(int init_hp, int max_hp) {
		// The debug flags override HP by player index, where 0 is the player side and 1 is the
		// enemy side. Later checks win: with both `DEBUG_PL_MUTEKI` and `DEBUG_EN_DEAD_ATK` set,
		// index 0 ends at 0.
		int hp = init_hp;

		if (BtlDebugParam.DBGPRM.DEBUG_PL_MUTEKI) {
			if (this.m_pl_idx == 0) hp = max_hp;
		}
		if (BtlDebugParam.DBGPRM.DEBUG_EN_MUTEKI) {
			if (this.m_pl_idx == 1) hp = max_hp;
		}
		if (BtlDebugParam.DBGPRM.DEBUG_PL_DEAD_ATK) {
			if (this.m_pl_idx == 1) hp = 0;
		}
		if (BtlDebugParam.DBGPRM.DEBUG_EN_DEAD_ATK) {
			if (this.m_pl_idx == 0) hp = 0;
		}
		return hp;
	}

	/// <summary>
	/// HP操作.
	/// </summary>
	/// <param name="hp">HP</param>
	/// <param name="hp_shield">シールドHP</param>
	/// <param name="max_hp">HP最大値</param>
	/// <param name="damage">ダメージ量</param>
	/// <param name="limit_over">上限越え有効か?</param>
	/// <param name="hp_barrier_on">バリア有効か?</param>
	public void SetHPDamage(ref int hp, ref int hp_shield, ref int hp_barrier, int max_hp, int max_hp_barrier,
		int damage, bool limit_over, bool hp_barrier_on) {

		//ダメージ
		if (damage >= 0) {
			//バリア有効フラグONかつバリア残存中
			if (hp_barrier_on == true && hp_barrier > 0) {
				//バリア先に減らす
				hp_barrier = hp_barrier - damage;
			}
			else {
				//残HP(シールド含む) から引く
				hp_shield = hp_shield - damage;

				//シールドがゼロ未満になってしまった場合
				if (hp_shield <= 0) {
					//今度はHPから引いて
					hp = hp + hp_shield;	//(hp_shield は負の値なので、プラスでOK)
				}
			}
		}
		//ヒール
		else {
			// Negative damage is a heal, so subtracting it raises HP. For example, hp 900 with
			// damage -300 gives 1200 before clamping.
			hp = hp - damage;

			//上限越え《する》場合か？
			if (limit_over == true) {
				//ベースのHP上限をどれだけ超えて回復しているか？
				int over_heal = hp - max_hp;
				// The amount above max HP becomes shield. In the example above, max HP 1000 gives
				// over_heal 200. Without `limit_over`, that excess is simply removed by the clamp
				// below.
				if (over_heal > 0) {
					//ベースのHP上限を越えて回復していたら、超えた分はシールドとして置いておく
					hp_shield = hp_shield + over_heal;
				}
			}
		}
		// The clamps run for both branches. A hit on a live barrier goes entirely to the barrier:
		// barrier 100 and damage 500 give -400, clamped to 0, and HP is untouched. Otherwise the
		// shield absorbs first. Shield 300 and damage 500 give -200, so HP 1000 drops to 800 and
		// the shield clamps to 0.
		int max_hp_shield = GetMaxHPShield();
		hp_shield = BtlFunc.Clampi(hp_shield, 0, max_hp_shield);		//量に制限を追加
		hp = BtlFunc.Clampi(hp, 0, max_hp);
		// All three pools stay within [0, max]. The debug HP override is applied only after this
		// clamp.
		hp_barrier = BtlFunc.Clampi(hp_barrier, 0, max_hp_barrier);

		//特殊状態
		hp = GetHpSpecialStatus(hp, max_hp);
	}
	
	/// <summary>
	/// スキルの再利用時間にかかる倍率を取得する.
	/// </summary>
	/// <returns>スキルの再利用時間にかかる倍率.</returns>
	public float GetSkillReloadRate() {
		//デフォルトの速度
		float rate = this.m_passive_param.skill_reload_rate;

		// The DANGER_HP and RECAST_RATE_UP rates are multiplied together and passed as a single
		// factor, beside the interruption and duel rates.
		rate *= BtlFunc.CalcStatusChangeBuffRate(
			this.m_st_change_rate[(int)STATUS_CHANGE_TYPE.INTERUPTION_RECAST],
			this.m_st_change_rate[(int)STATUS_CHANGE_TYPE.INTERUPTION_RECAST_CANCEL],
			this.m_st_change_rate[(int)STATUS_CHANGE_TYPE.DANGER_HP] * this.m_st_change_rate[(int)STATUS_CHANGE_TYPE.RECAST_RATE_UP],
			this.m_st_change_rate[(int)STATUS_CHANGE_TYPE.DUEL_BUFF]);

		// While the active skill is switching, reloading stops completely, whatever the buffs say.
		if (this.IsChangeActiveSkill()) {
			rate = 0f;
		}

		return rate;
	}

	/// <summary>
	/// スキル時間の上昇値を取得する.
	/// </summary>
	/// <returns>スキル時間の上昇値.</returns>
	public float GetSkillTimeUpValue() {
		float time = 0f;

		// The slot at the SKILL_TIME_UP index gives the data id. When no data is found the bonus
		// stays 0; otherwise it is the table value times the slot's coef.
		StatusChangeData sc_data = DataTableManager.GetData<StatusChangeData>(this.m_status_change[(int)STATUS_CHANGE_TYPE.SKILL_TIME_UP].id);	//ステータスのデータを取得

		if (sc_data != null) {
			float coef = this.m_status_change[(int)STATUS_CHANGE_TYPE.SKILL_TIME_UP].coef;
			time = sc_data.val * coef;
		}

		return time;
	}

	/// <summary>
	/// スキル時間の減少値を取得する.
	/// </summary>
	/// <returns>スキル時間の減少値.</returns>
	public float GetSkillTimeDownValue() {
		float time = 0f;

		// This mirrors `GetSkillTimeUpValue` for the SKILL_TIME_DOWN slot. Missing data yields 0.
		StatusChangeData sc_data = DataTableManager.GetData<StatusChangeData>(this.m_status_change[(int)STATUS_CHANGE_TYPE.SKILL_TIME_DOWN].id);	//ステータスのデータを取得

		if (sc_data != null) {
			float coef = this.m_status_change[(int)STATUS_CHANGE_TYPE.SKILL_TIME_DOWN].coef;
			time = sc_data.val * coef;
		}

		return time;
	}


	//time分スキルをリロードさせる
	public virtual void AddSkillTimeChangeValue(float time) {
	}


	//time分スキルをリロードさせる
	public virtual void SubSkillTimeChangeValue(float time) {
	}


	/// <summary>
	/// 射撃速度を取得する.
	/// </summary>
	/// <returns>射撃速度.</returns>
	public float GetAttackSpeedRate() {
		//デフォルトの速度
		float rate = this.m_passive_param.add_atk_spd_rate;

		// The buff-adjusted passive speed is then multiplied by the attack parameter's
		// `attack_speed`, so both sources scale the result.
		rate *= BtlFunc.CalcStatusChangeBuffRate(
			this.m_st_change_rate[(int)STATUS_CHANGE_TYPE.SPD_UP],
			this.m_st_change_rate[(int)STATUS_CHANGE_TYPE.SPD_DOWN],
			this.m_st_change_rate[(int)STATUS_CHANGE_TYPE.ALL_STATUS_USE_UP],
			this.m_st_change_rate[(int)STATUS_CHANGE_TYPE.DUEL_BUFF]);

		//硬直時間
		rate *= this.m_attack_param.attack_speed;

		return rate;
	}

	/// <summary>
	/// スキルで使用する射撃範囲率を取得する.
	/// </summary>
	/// <returns>スキルで使用する射撃速度.</returns>
	public float GetAttackRangeRate() {
		//デフォルトの速度
		float rate = this.m_passive_param.add_range_rate;

		// Only the RANGE_CHANGE status rate scales the passive range rate; no other buff enters
		// here.
		rate *= this.m_st_change_rate[(int)STATUS_CHANGE_TYPE.RANGE_CHANGE];

		return rate;
	}


	/// <summary>
	/// ヒット時の当たり判定の範囲率を取得する.
	/// </summary>
	/// <returns>ヒット時の範囲速度.</returns>
	public virtual float GetHitRangeRate(AttackHitData hit_data) {
		// The hit, fly and attack-data overloads all ignore their argument in this base version
		// and delegate with `active_skill` false. They are virtual so derived objects can use the
		// data.
		return this.GetHitRangeRate(false);
	}
	public virtual float GetHitRangeRate(AttackFlyData fly_data) {
		return this.GetHitRangeRate(false);
	}
	public virtual float GetHitRangeRate(AttackData attack_data) {
		return this.GetHitRangeRate(false);
	}
	public virtual float GetHitRangeRate(bool active_skill) {
		//デフォルトの速度
		float rate = this.m_passive_param.add_hit_range_rate;

		// The passive hit range rate is scaled only by the HIT_RANGE_CHANGE rate.
		rate *= this.m_st_change_rate[(int)STATUS_CHANGE_TYPE.HIT_RANGE_CHANGE];

		return rate;
	}

	/// <summary>
	/// 連鎖回復の倍率を取得する.
	/// </summary>
	/// <returns>連鎖回復の倍率.</returns>
	public float GetChainKaihukuRate() {
		// The passive value is returned as is, with no status-change adjustment.
		float rate = this.m_passive_param.chain_kaihuku;
		return rate;
	}

	/// <summary>
	/// 被弾肩代わりの倍率を取得する.
	/// </summary>
	/// <returns>被弾肩代わりの倍率.</returns>
	public float GetShipProtectRate() {
		// The passive value is returned as is, with no status-change adjustment.
		float rate = this.m_passive_param.ship_protect_rate;
		return rate;
	}

	/// <summary>
	/// ステータス変化のカウントを設定する.
	/// </summary>
	/// <param name="type">処理されるステータス変化の種類.</param>
	public void SetStatusChangeCountDown(STATUS_CHANGE_TYPE type) {
		// This is a turn-style countdown. A count of 0 or less is left untouched. A count of 1
		// drops to 0 and ends the status with the `false` flag.
		int charge_count = this.m_st_change_count[(int)type];
		if (charge_count > 0) {
			//次のターンが有る & 時間が決められている
			charge_count--;
			this.m_st_change_count[(int)type] = charge_count;

			if (charge_count <= 0) {
				this.EndStatusChangeType(type, false);
			}
		}
	}

	/// <summary>
	/// ステータス変化扱いの状態異常を解除する.
	/// </summary>
	/// <param name="type">解除する状態異常.</param>
	public void SetStatusChangeRemove(STATUS_CHANGE_TYPE type) {
		// Only a status with a positive count is removed. The count is zeroed and the status is
		// ended with the `true` flag.
		int charge_count = this.m_st_change_count[(int)type];
		if (charge_count > 0) {
			this.m_st_change_count[(int)type] = 0;
			this.EndStatusChangeType(type, true);
		}
	}

	/// <summary>
	/// ステータス変化の、ヒット時エフェクトのIDを取得.
	/// </summary>
	/// <param name="type">ステータス変化の種類</param>
	/// <returns>ヒット時エフェクトのID</returns>
	public int SearchStatusChangeHitEffectID(STATUS_CHANGE_TYPE type) {
		// `SearchStatusChangeType` gives -1 when the type is not active. A missing slot, a missing
		// record or an `eff_play_2` of 0 all return 0.
		int idx = this.SearchStatusChangeType(type);

		if (idx != -1 && this.m_status_change[idx].id != 0) {
			StatusChangeData sc_data = DataTableManager.GetData<StatusChangeData>(this.m_status_change[idx].id);//ステータスのデータを取得

			if (sc_data != null && sc_data.eff_play_2 != 0) {		//ヒット時エフェクトIDが有る
				return sc_data.eff_play_2;
			}
		}
		return 0;
	}


	//通常アタック攻撃力アップ用 艦載機計算
	public float GetShipAttackRate() {
		//デフォルトの速度
		float rate = this.m_passive_param.add_ship_atk_rate;

		// The carrier-aircraft attack rate uses the ship-specific up, down and card-stack rates
		// plus the duel buff.
		rate *= BtlFunc.CalcStatusChangeBuffRate(
		 this.m_st_change_rate[(int)STATUS_CHANGE_TYPE.SHIP_ATK_UP],
		 this.m_st_change_rate[(int)STATUS_CHANGE_TYPE.SHIP_ATK_DOWN],
		 this.m_st_change_rate[(int)STATUS_CHANGE_TYPE.SHIP_ATK_CARD_STACK],
		 this.m_st_change_rate[(int)STATUS_CHANGE_TYPE.DUEL_BUFF]);

		return rate;
	}


	//通常アタック連射速度計算
	public float GetShipAttackSpeedRate() {
		//デフォルトの速度
		float rate = this.m_passive_param.add_ship_atk_spd_rate;

		// The carrier-aircraft fire-rate version uses the ship speed rates, with the same
		// four-factor combination.
		rate *= BtlFunc.CalcStatusChangeBuffRate(
		this.m_st_change_rate[(int)STATUS_CHANGE_TYPE.SHIP_ATK_SPD_UP],
		this.m_st_change_rate[(int)STATUS_CHANGE_TYPE.SHIP_ATK_SPD_DOWN],
		this.m_st_change_rate[(int)STATUS_CHANGE_TYPE.SHIP_ATK_SPD_CARD_STACK],
		this.m_st_change_rate[(int)STATUS_CHANGE_TYPE.DUEL_BUFF]);

		return rate;
	}

	//!< パッシブバフの発動確率
	public float GetPassiveSkillProbRate () {
		// The raw status rate is returned. With no change applied it stays at the neutral value
		// set on reset.
		return m_st_change_rate[(int)STATUS_CHANGE_TYPE.PASSIVE_PROB_CHANGE];
	}

	/// <summary>
	/// ノックバック効果がないか.
	/// </summary>
	/// <returns>無効 == true</returns>
	public virtual bool IsKnockBackOff() {
		// Here the time array works as a flag: only a value of exactly 1 counts, in addition to
		// the passive setting.
		return (this.m_passive_param.knock_back_off || this.m_st_change_time[(int)STATUS_CHANGE_TYPE.KNOCK_BACK_OFF] == 1);
	}

	/// <summary>
	/// 強制的にノックバック状態にする.
	/// </summary>
	/// <returns>強制 == true</returns>
	public bool IsForceKnockBack() {
		// As with knock-back immunity, either the passive flag or a time value of exactly 1 forces
		// knock-back.
		return (this.m_passive_param.force_knock_back || this.m_st_change_time[(int)STATUS_CHANGE_TYPE.FORCE_KNOCK_BACK] == 1);
	}


	//ステージギミックでノックバックをかけない
	public bool IsStageKnockBackOff() {
		// Only the status time flag is consulted; there is no passive counterpart for stage
		// gimmicks.
		return this.m_st_change_time[(int)STATUS_CHANGE_TYPE.STAGE_KNOCK_BACK_OFF] == 1;
	}


	//ステージギミックでノックバック強制
	public bool IsStageKnockBack() {
		return this.m_st_change_time[(int)STATUS_CHANGE_TYPE.STAGE_KNOCK_BACK] == 1;
	}


	/// <summary>
	/// バフ・デバフ時間を取得する (攻撃スキル用).
	/// </summary>
	/// <param name="buff_debuff"></param>
	public float GetBuffDebuffChangeTime (int buff_debuff) {
		// 0 selects the buff rate and 1 the debuff rate. Any other value yields 0.
		switch (buff_debuff) {
			case 0:
				return this.m_st_change_rate[(int)STATUS_CHANGE_TYPE.BUFF_TIME_CHANGE];
			case 1:
				return this.m_st_change_rate[(int)STATUS_CHANGE_TYPE.DEBUFF_TIME_CHANGE];
			default:
				return 0;
		}
	}

	/// <summary>
	/// バフ・デバフ時間を取得する (防御スキル用).
	/// </summary>
	/// <param name="buff_debuff"></param>
	public float GetBuffDebuffChangeTimeForDefense (int buff_debuff) {
		// Same mapping as the attack version, 0 for buff and 1 for debuff, but reading the
		// defense-side rates.
		switch (buff_debuff) {
			case 0:
				return this.m_st_change_rate[(int)STATUS_CHANGE_TYPE.BUFF_TIME_CHANGE_FOR_DEFENSE];
			case 1:
				return this.m_st_change_rate[(int)STATUS_CHANGE_TYPE.DEBUFF_TIME_CHANGE_FOR_DEFENSE];
			default:
				return 0;
		}
	}


	/// <summary>
	/// バッドステータスの誘発バフ、デバフ時間に追加.
	/// </summary>
	/// <param name="time"></param>
	public void AddBuffDebuffTime (float time, BUFF_DEBUFF buff_debuff) {
		//状態変化をループ
		for (int i = 0; i < BtlDef.STATUS_COUNT_MAX; i++) {
			// Only occupied slots are visited. The extra time goes to those whose table
			// `buff_debuff` matches the argument.
			if (this.m_status_change[i].id != 0) {  //ステータス変化が使用されているか

				StatusChangeData sc_data = DataTableManager.GetData<StatusChangeData>(this.m_status_change[i].id);
				//引数と等しい場合、バフ、デバフタイムを追加
				if (sc_data.buff_debuff == (int)buff_debuff) {
					// Records with a table time of 0 are skipped, so their slot time is never
					// extended.
					if (sc_data.time != 0) {
						this.m_status_change[i].time += time;
					}
				}
			}
		}

		return;
	}

	/// <summary>
	/// ターゲットカーソル対象を計算.
	///		基本のバトルUIの処理と共通にしたい.
	/// </summary>
	/// <param name="skill_data"></param>
	/// <param name="skill_range_type"></param>
	/// <returns>null == 範囲攻撃無し.</returns>
	public BtlObject CalcSkillAttackRange (
		ClHeroSkillData skill_data, int attack_id, SKILL_ATTACK_RANGE_TYPE skill_range_type,
		BtlObject base_tgt_object, TargetGetData tgt_get_data, bool recalc, bool condition_ok) {

		// Without skill data or an attack id there is nothing to show, and the previous markers
		// are left as they were.
		if (skill_data == null) { return null; }
		if (attack_id == 0) { return null; }

		//スキルターゲットのマーク、UIの削除
		BtlMain btl_main = BtlMain.GetBtlMain();
		// The old marks, icons, skill-manager targets and cached target list are cleared before
		// recomputing. Without this, targets from the previous cursor position would stay
		// highlighted.
		btl_main.m_sprite_manager.ResetSkillTargetMark();
		btl_main.m_sprite_manager.ResetSkillTargetIcon();

		//必要な情報のクリア
		btl_main.m_skill_manager.ClearSkillObject();
		btl_main.m_skill_manager.ClearSkillTgtObject();
		btl_main.m_skill_manager.m_icon_select_skill_tgt = null;
		this.m_icon_select_skill_tgt = null;
		this.m_last_skill_targets = null;
		BtlSkillTargetIconManager.ManagedData.Init();

		//攻撃対象マーカー画像出し分け
		SKILL_CURSOR_TYPE cursor_type = skill_data.cursor_type;
		// The cursor type decides later whether targets get a mark or a UI icon.
		BtlMain.GetBtlMain().m_skill_manager.SetSkillCursorType(cursor_type);


		AttackData attack_data = DataTableManager.GetData<AttackData>(attack_id);
		Vector3 my_pos = this.GetPosition();
		float my_rot_y = this.GetSkillRotY();

		//索敵距離
		float attack_range = tgt_get_data.search_range_out;
		float h_min = tgt_get_data.search_h_min;
		float h_max = tgt_get_data.search_h_max;

		//Y変更スキル判定
		bool no_rot_skill = !CharaSkillController.IsRotSkillOK(skill_data, attack_data);

		//攻撃範囲の半径、高さ
		float range_r = attack_range;
		// The radius and heights may be replaced according to the range type. They are then
		// written back into `tgt_get_data`, so the cursor search and target search below use the
		// adjusted values.
		this.CalcSkillAttackTargetRangeRadius(
			ref range_r, ref h_min, ref h_max, skill_range_type, attack_data);

		tgt_get_data.search_range_out = range_r;
		tgt_get_data.search_h_min = h_min;
		tgt_get_data.search_h_max = h_max;

		// Picks a single target to centre the cursor on; this may be null.
		BtlObject tgt_object = this.CalcAttackTargetCursorObject(
			attack_data, this, my_pos, tgt_get_data, base_tgt_object);

		if (tgt_object != null) {
			// A skill that cannot rotate, or a first calculation, faces the target. Otherwise it
			// keeps the skill rotation from `GetSkillRotY`.
			if (no_rot_skill == true || recalc == false) {
				my_rot_y = BtlFunc.CalcTargetAngleXZ(tgt_object.GetPosition(), my_pos);
			}
		}

		//攻撃範囲の中心位置
		Vector3 center_pos = GetSkillAttackRangeCenterPos(tgt_object, skill_range_type, attack_data, my_pos, my_rot_y);

		//攻撃判定半径
		float hit_range_r = this.CalcSkillAttackHitRangeRadius(skill_range_type, attack_data, range_r);

		//攻撃対象全検索 かつ 射程情報表示
		BtlObject[] tgt_objects = this.SearchAttackRangeBtlObject(
			ref tgt_object, skill_data, tgt_get_data, attack_data,
			center_pos, my_rot_y, hit_range_r, condition_ok);
		// The full target list is cached on the object so later code can reuse the last computed
		// targets.
		this.m_last_skill_targets = tgt_objects;

		// The range shape is drawn first, then each target's mark or icon.
		this.ShowSkillAttackRangeCursor(skill_range_type, tgt_object, attack_data, center_pos, my_rot_y, hit_range_r, recalc, no_rot_skill);

		this.ShowSkillAttackCursor(cursor_type, tgt_objects);

		return tgt_object;
	}

	/// <summary>
	///	全ターゲットを計算.
	/// </summary>
	public BtlObject[] GetSkillTargetAll (
		ClHeroSkillData skill_data, int attack_id, SKILL_ATTACK_RANGE_TYPE skill_range_type,
		BtlObject base_tgt_object, TargetGetData tgt_get_data, bool recalc, bool condition_ok) {

		// Same pipeline as `CalcSkillAttackRange`, but it neither clears nor draws UI and does not
		// touch `m_last_skill_targets`.
		if (skill_data == null) { return null; }
		if (attack_id == 0) { return null; }

		AttackData attack_data = DataTableManager.GetData<AttackData>(attack_id);
		Vector3 my_pos = this.GetPosition();
		float my_rot_y = this.GetSkillRotY();

		//索敵距離
		float attack_range = tgt_get_data.search_range_out;
		float h_min = tgt_get_data.search_h_min;
		float h_max = tgt_get_data.search_h_max;

		//Y変更スキル判定
		bool no_rot_skill = !CharaSkillController.IsRotSkillOK(skill_data, attack_data);

		//攻撃範囲の半径、高さ
		float range_r = attack_range;
		this.CalcSkillAttackTargetRangeRadius(
			ref range_r, ref h_min, ref h_max, skill_range_type, attack_data);

		tgt_get_data.search_range_out = range_r;
		tgt_get_data.search_h_min = h_min;
		tgt_get_data.search_h_max = h_max;

		BtlObject tgt_object = this.CalcAttackTargetCursorObject(
			attack_data, this, my_pos, tgt_get_data, base_tgt_object);

		if (tgt_object != null) {
			if (no_rot_skill == true || recalc == false) {
				my_rot_y = BtlFunc.CalcTargetAngleXZ(tgt_object.GetPosition(), my_pos);
			}
		}

		//攻撃範囲の中心位置
		Vector3 center_pos = GetSkillAttackRangeCenterPos(tgt_object, skill_range_type, attack_data, my_pos, my_rot_y);

		//攻撃判定半径
		float hit_range_r = this.CalcSkillAttackHitRangeRadius(skill_range_type, attack_data, range_r);

		//攻撃対象全検索
		BtlObject[] tgt_objects = this.SearchAttackRangeBtlObject(
			ref tgt_object, skill_data, tgt_get_data, attack_data,
			center_pos, my_rot_y, hit_range_r, condition_ok);

		return tgt_objects;
	}

	/// <summary>
	/// ターゲットカーソル表示オブジェクトを計算.
	/// </summary>
	/// <param name="attack_data"></param>
	/// <param name="my_obj"></param>
	/// <param name="pos"></param>
	/// <param name="tgt_get_data"></param>
	/// <param name="tgt_object"></param>
	/// <returns>null == 範囲攻撃無し.</returns>
	public BtlObject CalcAttackTargetCursorObject (
		AttackData attack_data, BtlObject my_obj, Vector3 pos, TargetGetData tgt_get_data, BtlObject tgt_object) {

		// The first fly slot whose search finds anything supplies the cursor target.
		bool fly_attack = false;
		for (int i = 0; i < BtlDef.ATTACK_FLY_ONE_MAX; i++) {
			//飛翔体が有る
			if (attack_data.fly[i] != 0) {
				// Once any fly slot exists, the direct-target check below is skipped, even when no
				// fly target was found; in that case the result is null.
				fly_attack = true;
				AttackFlyData fly_data = DataTableManager.GetData<AttackFlyData>(attack_data.fly[i]);
				BtlObject[] fly_tgts = BtlTargetSearch.GetFlyTargetObject(fly_data, my_obj, pos, tgt_get_data, tgt_object);
				if (fly_tgts.Length > 0) {
					return fly_tgts[0];
				}
			}
		}

		//ターゲット攻撃対象の場合
		if (fly_attack == false && tgt_object != null) {
			// Without fly data, the given target is kept only when it lies inside the search
			// cylinder, after allowing for its radius and the hit range rate.
			if (BtlFunc.CalcAttackColiCircle(
				tgt_get_data.search_range_out, 
				tgt_get_data.search_h_min, tgt_get_data.search_h_max, pos,
				tgt_object.GetPosition(), tgt_object.GetRadius(), 
				this.GetHitRangeRate(true))) {

				return tgt_object;
			}
		}

		return null;	
	}

	//!< ヒットデータと位置、回転からスキルの攻撃範囲の中心位置を算出する
	public static Vector3 GetSkillAttackRangeCenterPos(BtlObject tgt_object, SKILL_ATTACK_RANGE_TYPE type, AttackData attack_data, Vector3 my_pos, float rot_y) {
		Vector3 pos = my_pos;
		// Only the first hit and fly slots are considered. Without hit data the centre stays at
		// the object's own position.
		if (attack_data.hit[0] != 0) {		//ヒットデータが有るか
			AttackHitData hit_data = DataTableManager.GetData<AttackHitData>(attack_data.hit[0]);

			AttackFlyData flydata = null;
			if (attack_data.fly[0] != 0) {	//飛翔体が有るか　ヒットタイプ
				flydata = DataTableManager.GetData<AttackFlyData>(attack_data.fly[0]);
			}

			// Line ranges measured from the hero position ignore the fly data, so the centre is
			// computed as for a non-fly attack.
			if ((type == SKILL_ATTACK_RANGE_TYPE.LINE_RANGE_HERO_POS) || (type == SKILL_ATTACK_RANGE_TYPE.LINE_RANGE_GRAD_HERO_POS)) {
				//ヒーロー位置基準の直線射程では飛翔体情報は使わない
				flydata = null;
			}
			pos = BtlFunc.CalcSkillDrawPosition(tgt_object, type, hit_data, my_pos, rot_y, flydata);
		}
		return pos;
	}

	//!< ヒット時の攻撃判定を取得
	private float GetSkillAttackRangeHitRange(AttackData attack_data) {
		// The radius is the first hit record's radius times the hit range rate for that record; it
		// is 0 when there is no hit data.
		float range_r = 0f;
		if (attack_data.hit[0] != 0) {		//ヒットデータが有るか.
			AttackHitData hit_data = DataTableManager.GetData<AttackHitData>(attack_data.hit[0]);
			range_r = hit_data.radius * GetHitRangeRate(hit_data);
		}

		return range_r;
	}

	//!< スキル攻撃範囲の計算
	public void CalcSkillAttackTargetRangeRadius(
		ref float attack_range, ref float range_h_min, ref float range_h_max,
		SKILL_ATTACK_RANGE_TYPE type, AttackData attack_data) {

		// HIT-type ranges replace the search radius with the hit radius. RANGE-type ranges change
		// range and heights only for fly attacks, through `GetFlyRange`. Otherwise the values come
		// back unchanged.
		float range_r = GetSkillAttackRangeHitRange(attack_data);

		if (BtlFunc.IsSkillAttackRangeTypeHit(type)) {				//タイプHIT
			attack_range = range_r;
		} else if (BtlFunc.IsSkillAttackRangeTypeRange(type)) {		//タイプRANGE
			AttackFlyData fly_data;
			bool fly_attack = IsFlyAttack(out fly_data, attack_data);
			if (fly_attack) {
				GetFlyRange(ref attack_range, ref range_h_min, ref range_h_max, fly_data);	//通常射撃範囲に変更
			}
		} else {
			// Any other type triggers a debug break and leaves all three values as they were.
			BtlFunc.DEBUG_BREAK();
		}

		return;
	}

	//!< スキル攻撃の当たり判定取得（射程表示中に使う）
	public float CalcSkillAttackHitRangeRadius(SKILL_ATTACK_RANGE_TYPE type, AttackData attack_data, float target_range) {
		float range_r = target_range;

		// Only `CIRCLE_RANGE_TARGET` fly attacks that carry bomb attack data use the bomb's hit
		// radius. Every other case keeps the passed range.
		if (type == SKILL_ATTACK_RANGE_TYPE.CIRCLE_RANGE_TARGET) {
			AttackFlyData fly_data;
			bool fly_attack = IsFlyAttack(out fly_data, attack_data);
			if (fly_attack) {
				AttackData bom_data = GetFlyBomAttackData(fly_data);
				if (bom_data != null) {
					range_r = GetSkillAttackRangeHitRange(bom_data);
				}
			}
		}
		return range_r;
	}

	//!< 指定ターゲットもしくは指定した角度にに向かっていく飛翔体の最大射程位置
	public Vector3 CalcRangeLineEndPos (BtlObject tgt_object, AttackFlyData fly_data, Vector3 my_pos, float my_rot_y) {
		Vector3 end_pos = Vector3.zero;

		// With a target, the line ends at its position, raised by the cylinder height for ships
		// with cylinder collision, so the line aims at the top of that cylinder.
		if (tgt_object != null) {
			end_pos = tgt_object.GetPosition();

			//中心から当たり判定(円柱)の上端部までの距離を算出
			ShipObject ship = tgt_object as ShipObject;
			if (ship != null) {
				if (ship.m_cl_ship_obj_data.coli_type == BTL_OBJ_COLI_TYPE.CYLINDER) {
					//ｙ+=円柱の高さ
					end_pos.y += ship.m_cl_ship_obj_data.height;
				}
			}
		} else {
			// Without a target the line is projected along `my_rot_y`, using 50 when there is no
			// fly data. The offset's z is added to x and its x to z, and y stays 0.
			float fly_distance = 50f;	//飛翔体データなし用の距離
			if (fly_data != null) {
				fly_distance = FlyObject.GetFlyingDistance(fly_data);
			}
			Vector3 offset = BtlFunc.CalcOffsetXZ(my_rot_y, fly_distance);
			end_pos.x += my_pos.x + offset.z;
			end_pos.z += my_pos.z + offset.x;
		}
		return end_pos;
	}

	/// <summary>
	/// 攻撃範囲またはヒット範囲を表示する.
	/// </summary>
	/// <param name="tgt_object">ターゲットカーソルの対象.</param>
	public void ShowSkillAttackRangeCursor (SKILL_ATTACK_RANGE_TYPE type, BtlObject tgt_object, AttackData attack_data, Vector3 center_pos, float rot_y, float range, bool recalc, bool no_rot_skill) {
		// Types with no range shape draw nothing.
		if (type == SKILL_ATTACK_RANGE_TYPE.NONE_HIT || type == SKILL_ATTACK_RANGE_TYPE.NONE_RANGE) {
			return;
		}


		// The circle is centred on the computed centre. The rotate flag is the inverse of
		// `no_rot_skill`.
		if (type == SKILL_ATTACK_RANGE_TYPE.CIRCLE_HIT || type == SKILL_ATTACK_RANGE_TYPE.CIRCLE_RANGE) {
			//円形攻撃範囲

			SkillAttackRangePool.ShowSkillAttackRangeCircle(center_pos, rot_y, range, 0f, (no_rot_skill == false));
			return;
		} else if (type == SKILL_ATTACK_RANGE_TYPE.CIRCLE_HIT_TARGET || type == SKILL_ATTACK_RANGE_TYPE.CIRCLE_RANGE_TARGET) {
			//円形攻撃範囲（ターゲット中心）
			//ターゲットがいる場合だけ表示
			if (tgt_object != null) {
				// The target-centred circle is drawn only when a target exists.
				SkillAttackRangePool.ShowSkillAttackRangeCircle(tgt_object.GetPosition(), rot_y, range, 0f, (no_rot_skill == false));
			}
			return;
		} else if (type == SKILL_ATTACK_RANGE_TYPE.LINE_HIT || type == SKILL_ATTACK_RANGE_TYPE.LINE_RANGE_XZ || type == SKILL_ATTACK_RANGE_TYPE.LINE_RANGE || type == SKILL_ATTACK_RANGE_TYPE.LINE_RANGE_GRAD_XZ || type == SKILL_ATTACK_RANGE_TYPE.LINE_RANGE_GRAD || type == SKILL_ATTACK_RANGE_TYPE.LINE_RANGE_HERO_POS || type == SKILL_ATTACK_RANGE_TYPE.LINE_RANGE_GRAD_HERO_POS) {	//直線射程 + 直線攻撃範囲 +  矢印射撃
			AttackFlyData fly_data;
			// Only the out parameter is needed here; the returned flag is ignored.
			IsFlyAttack(out fly_data, attack_data);

			//距離を算出
			Vector3 my_pos = this.GetPosition();
			Vector3 end_pos = this.CalcRangeLineEndPos(tgt_object, fly_data, my_pos, rot_y);

			//軌道を算出
			float deg_theta = BtlFunc.CalcTargetAngleXZ(end_pos, my_pos);

			//長さを算出
			Vector3 vec_axisy = my_pos - end_pos;
			// The length is measured in the XZ plane only, so height differences do not lengthen
			// the line.
			vec_axisy.y = 0f;
			float distance = vec_axisy.magnitude;

			//上下軌道を算出
			float fly_rot_x = this.CalcLineFlyRotX(type, tgt_object, fly_data, my_pos, rot_y);

			//必要な場合、正面方向に修正する.
			if (recalc == true) {
				// When recalculating, the line points along the given rotation instead of toward
				// the end point.
				deg_theta = rot_y;
			}

			// Plain line types draw up to the computed end point. Gradient types draw the full
			// flying distance of the fly data.
			if (type == SKILL_ATTACK_RANGE_TYPE.LINE_RANGE_XZ || type == SKILL_ATTACK_RANGE_TYPE.LINE_RANGE || type == SKILL_ATTACK_RANGE_TYPE.LINE_HIT || type == SKILL_ATTACK_RANGE_TYPE.LINE_RANGE_HERO_POS) {
				//直線射程
				SkillAttackRangePool.ShowSkillAttackRangeStraight(my_pos, fly_rot_x, deg_theta, distance, (no_rot_skill == false));
			} else {
				//直線攻撃範囲
				float fly_distance = FlyObject.GetFlyingDistance(fly_data);
				SkillAttackRangePool.ShowSkillAttackRangeStraightGrad(my_pos, fly_rot_x, deg_theta, fly_distance, (no_rot_skill == false));
			}
			return;
		} else {
			//いずれにも該当しない
			BtlFunc.DEBUG_BREAK();
		}
	}

	//!<	直線状飛翔射出角度（Ｘ角度計算）
	private float CalcLineFlyRotX (SKILL_ATTACK_RANGE_TYPE type, BtlObject tgt_object, AttackFlyData fly_data, Vector3 center_pos, float rot_y) {

		// The end point is recomputed here from the same inputs as the caller uses.
		Vector3 end_pos = this.CalcRangeLineEndPos(tgt_object, fly_data, center_pos, rot_y);

		//距離を計算
		Vector3 vec_axisy = end_pos - center_pos;
		// The vertical offset and the full 3D distance are read before y is zeroed. After that,
		// `xz_len` is the horizontal distance only.
		float offset_y = vec_axisy.y;
		float distance = vec_axisy.magnitude;
		vec_axisy.y = 0f;
		float xz_len = vec_axisy.magnitude;

		//角度を計算
		float fly_rot_x = 0f;
		// The pitch is used only when `CheckFlyRotXRange` accepts the distance and offset, and
		// only for the listed types. XZ types stay flat at 0. For example, a target 10 above at an
		// XZ distance of 10 gives atan2(-10, 10) = -45 degrees.
		if (BtlFunc.CheckFlyRotXRange(distance, offset_y)) {
			if (type == SKILL_ATTACK_RANGE_TYPE.LINE_HIT || type == SKILL_ATTACK_RANGE_TYPE.LINE_RANGE || type == SKILL_ATTACK_RANGE_TYPE.LINE_RANGE_GRAD || type == SKILL_ATTACK_RANGE_TYPE.LINE_RANGE_HERO_POS || type == SKILL_ATTACK_RANGE_TYPE.LINE_RANGE_GRAD_HERO_POS) {
				fly_rot_x = BtlFunc.RADtoDEG(BtlFunc.BtlATan2(-offset_y, xz_len));
			} else {
				fly_rot_x = 0;
			}
		}
		return fly_rot_x;
	}


	//!< スキル攻撃対象を表示
	public void ShowSkillAttackCursor (SKILL_CURSOR_TYPE type, BtlObject[] tgt_obj_list) {
		// Null entries are skipped. Each remaining target goes to the skill manager both as a
		// camera object and as a target, and gets a condition marker.
		for (int i = 0; i < tgt_obj_list.Length; i++) {
			if (tgt_obj_list[i] != null) {
				if (type == SKILL_CURSOR_TYPE.ALLOW) {
					//ターゲットカーソル
					BtlMain.GetBtlMain().m_sprite_manager.SetSkillTargetMark(tgt_obj_list[i].gameObject);
				} else {
					//戦闘UIターゲットアイコン生成
					BtlMain.GetBtlMain().m_sprite_manager.AddSkillTargetIcon(tgt_obj_list[i]);
				}

				//スキルマネージャーにも対象を渡す
				BtlMain.GetBtlMain().m_skill_manager.AddSkillCameraObject(tgt_obj_list[i].gameObject);
				BtlMain.GetBtlMain().m_skill_manager.AddSkillTgtBtlObject(tgt_obj_list[i]);


				//イベントマーカー
				BtlMain.GetBtlMain().m_sprite_manager.SetConditionTargetMarkSkillCamera(tgt_obj_list[i].gameObject);
			}
		}

		// For icon-style cursors, the icons are built once after all targets have been added.
		if (type != SKILL_CURSOR_TYPE.ALLOW) {
			BtlMain.GetBtlMain().m_sprite_manager.CreatakillTargetIcon();
		}
	}

	private void AddBtlObjectList(List<BtlObject> obj_list, BtlObject obj) {
		// The `Contains` check keeps each object in the list at most once.
		if (obj_list.Contains(obj) == false) {
			obj_list.Add(obj);
		}
	}

	private void SearchAttackRangeBtlObjectCore(ref int sub_skill_count, ref List<BtlObject> btl_object_list,
		ref BtlObject tgt_object, ClHeroSkillData skill_data, TargetGetData tgt_get_data, AttackData attack_data, 
		Vector3 center_pos, float rot_y, float attack_range, bool condition_ok, bool is_allaround = false) {

		// Without skill data there is nothing to add; this also ends the sub-skill recursion.
		if (skill_data == null) { return; }

		//無作為飛翔体攻撃なら、ランダム攻撃判定
		AttackFlyData fly_data;
		// `fly_data` from this call is overwritten by `IsFlyAttack` below, so the later branches
		// use that result.
		bool random_fly = IsRandomAttackFly(out fly_data, attack_data);

		//飛翔体ありならば、ターゲット優先順位判定を飛翔体用に変更する.
		bool is_fly_attack = IsFlyAttack(out fly_data, attack_data);

		bool all_fly_attack = IsFlyAttackAll(fly_data);
		bool pierce = FlyObject.IsPierceFly(fly_data);
		bool houbutu_fly = FlyObject.IsHoubutuFly(fly_data);
		bool no_rot_skill = !CharaSkillController.IsRotSkillOK(skill_data, attack_data);
		// Because this stays true, the houbutu branch depends only on whether the fly data is
		// houbutu.
		bool use_rand_tgt = true;

		int exclude_chara_idx = this.GetExceptCharaIdx(attack_data.atk_tgt);

		//ヒットタイプ毎
		for (int i = 0; i < BtlDef.ATTACK_HIT_ONE_MAX; i++) {
			// Empty hit slots are skipped; each filled slot adds its own targets to the shared
			// list.
			if (attack_data.hit[i] == 0) {
				continue;
			}

			AttackHitData hit_data = DataTableManager.GetData<AttackHitData>(attack_data.hit[i]);

			//一旦すべて抽出 →　ターゲットリストにon.
			if (all_fly_attack) {
				// Branch priority: all-fly, then random fly, houbutu, pierce, non-rotating skill,
				// ordinary fly, and last the plain hit search.
				btl_object_list.AddRange(BtlTargetSearch.GetFlyTargetObject(
					fly_data, this, center_pos, tgt_get_data, tgt_object));
			} else if (random_fly) {
				this.SearchAttackRangeBtlObject_random(btl_object_list, attack_data, hit_data, center_pos, attack_range, tgt_get_data, exclude_chara_idx);
			} else if (houbutu_fly && use_rand_tgt) {
				this.SearchAttackRangeBtlObject_houbutu(ref tgt_object, skill_data, btl_object_list, attack_data, hit_data, fly_data, tgt_get_data, center_pos, rot_y, exclude_chara_idx);
			} else if (pierce) {
				this.SearchAttackRangeBtlObject_pierce(ref tgt_object, skill_data, btl_object_list, attack_data, hit_data,
					fly_data, attack_range, tgt_get_data, center_pos, rot_y, exclude_chara_idx);
			} else if (no_rot_skill) {
				//回転無しスキルはYアングル取らないので、ターゲット対象が取れない
				SearchAttackRangeBtlObject_sub(btl_object_list, skill_data, attack_data, hit_data, fly_data, tgt_object,
					center_pos, exclude_chara_idx, false);
			} else if (is_fly_attack) {
				this.SearchAttackRangeBtlObject_fly(ref tgt_object, skill_data, btl_object_list, attack_data, hit_data, fly_data, attack_range, tgt_get_data,
					center_pos, rot_y, exclude_chara_idx);		//飛翔体有り
			} else {
				SearchAttackRangeBtlObject_sub(btl_object_list, skill_data, attack_data, hit_data, fly_data, tgt_object,
					center_pos, exclude_chara_idx, is_allaround);
			}
		}		//end i

		//追加効果のデータがあるなら、それも取る
		if (skill_data.sub_skill_id != 0) {
			// At most five chained sub-skills are searched. Starting from 0, sub-skills one to
			// five recurse, and a sixth logs a warning and stops.
			if (sub_skill_count < 5) {
				ClHeroSkillData sub_skill_data = DataTableManager.GetData<ClHeroSkillData>(skill_data.sub_skill_id);
				int sub_attack_id = CharaSkillController.GetSkillAttackID(sub_skill_data, true, condition_ok);
				AttackData sub_attack_data = DataTableManager.GetData<AttackData>(sub_attack_id);
				sub_skill_count++;
				// The sub-skill reuses this skill's centre, rotation and range, and adds to the
				// same target list.
				SearchAttackRangeBtlObjectCore(ref sub_skill_count, ref btl_object_list, ref tgt_object, sub_skill_data,
					tgt_get_data, sub_attack_data, center_pos, rot_y, attack_range, condition_ok, is_allaround);	//再帰
			} else {
				BtlFunc.DEBUG_WARNING("サブスキルの数が最大を超えています。");
				return;
			}
		}
	}

	
}
