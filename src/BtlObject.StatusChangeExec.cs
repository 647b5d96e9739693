/*
 * Runs each battle object's per-frame status-change pass and answers queries built on its results.
 * ExecStatusChange first rebuilds two per-type arrays, m_st_change_time as an active flag and
 * m_st_change_rate as an accumulated value, from every occupied slot of m_status_change. It folds
 * in a condition bonus from CalcStConditionValue, whose helpers count heroes or ships on either
 * side or look for other active entries. While the battle timer runs it then advances each slot's
 * delay, remaining time and damage interval, applying periodic damage through CalcStatusChangeDot
 * or ending expired slots. Finally it picks forced target and search types by priority;
 * GetAttackBonus reads the rebuilt arrays, so it reflects the latest pass.
 */
using UnityEngine;

/// <summary>
/// 戦闘オブジェクトクラス
/// </summary>
public abstract partial class BtlObject : MonoBehaviour
{
    /// <summary>
    /// ステータス変化の実行処理
    /// フレーム単位処理
    /// </summary>
    public void ExecStatusChange()
    {
        // 毎フレームクリア
        for (int i = 0; i < (int)STATUS_CHANGE_TYPE.MAX; i++) {
            // Every frame both per-type arrays start from scratch. Time 0 means the type is
            // inactive, and rate 1.0 is the neutral start, so multiplicative entries begin from 1
            // and additive entries end as 1 plus their sum. Without this reset, values from
            // earlier frames would keep compounding.
            m_st_change_time[i] = 0f;
            m_st_change_rate[i] = 1.0f;
        }

        // ステータス発動制限クリア
        ClearStatusChangeZero();

        // ステータス効果値セット
        for (int i = 0; i < BtlDef.STATUS_COUNT_MAX; i++) {

            // なし
            if (m_status_change[i].id == 0) {
                continue;
            }

            // Definition row for the slot's id. Everything below reads the type, base value and
            // flags from this row, while the slot holds per-instance data such as coef, plus_count
            // and the timers.
            StatusChangeData st_data = DataTableManager.GetData<StatusChangeData>(m_status_change[i].id);

            // 水中
            if (st_data.under_water == 1) {
                // Entries whose under_water is 1 count in this pass only while IsOcean() is true.
                // Otherwise the slot is skipped here, but it still ticks in the timer loop below,
                // which has no such check.
                if (!IsOcean()) {
                    continue;
                }
            }

            float coef = m_status_change[i].coef;
            // coef scales only the first copy of the base value; later stacks use the raw
            // st_data.val.
            float val = st_data.val * coef;
            // The four time-change types stack by addition, and every other type stacks by
            // multiplication.
            bool val_m = !(
                          st_data.st_type == STATUS_CHANGE_TYPE.BUFF_TIME_CHANGE
                          || st_data.st_type == STATUS_CHANGE_TYPE.DEBUFF_TIME_CHANGE
                          || st_data.st_type == STATUS_CHANGE_TYPE.BUFF_TIME_CHANGE_FOR_DEFENSE
                          || st_data.st_type == STATUS_CHANGE_TYPE.DEBUFF_TIME_CHANGE_FOR_DEFENSE
                          ); // 乗算か
            // Each extra stack in plus_count applies the base value once more. Example: val 1.2,
            // coef 1 and plus_count 2 give 1.2 × 1.2 × 1.2 = 1.728, while a BUFF_TIME_CHANGE with
            // val 0.1 and plus_count 2 gives 0.1 + 0.1 + 0.1 = 0.3. A plus_count of 0 leaves val
            // at st_data.val × coef.
            for (int j = 0; j < m_status_change[i].plus_count; j++) {
                if (val_m) {
                    val *= st_data.val;
                } else {
                    val += st_data.val;
                }
            }

            // 条件依存
            val += CalcStConditionValue(st_data);

            // The condition bonus was added after stacking, so it is not multiplied by plus_count.
            // The switch then decides how the final val reaches the per-type arrays: flag only,
            // multiply, add, overwrite, or clamp then multiply.
            switch (st_data.st_type) {

                case STATUS_CHANGE_TYPE.NONE:
                    break;

                // t_rate
                case STATUS_CHANGE_TYPE.SLEEP: // 睡眠
                case STATUS_CHANGE_TYPE.MUTEKI: // 無敵
                case STATUS_CHANGE_TYPE.CHANGE_TGT_TYPE: // ターゲット種別変更
                case STATUS_CHANGE_TYPE.CHANGE_SEARCH_TYPE: // ターゲット検索種別変更
                case STATUS_CHANGE_TYPE.PARALYSIS: // 麻痺
                case STATUS_CHANGE_TYPE.PARALYSIS_NOT_GUARD: // 麻痺（ガード無効）
                case STATUS_CHANGE_TYPE.AI_STOP: // AI停止
                case STATUS_CHANGE_TYPE.PROVOKE: // 挑発
                case STATUS_CHANGE_TYPE.PARALYSIS_INVALID: // 麻痺無効
                case STATUS_CHANGE_TYPE.POISON_INVALID: // 毒無効
                case STATUS_CHANGE_TYPE.FLAME_INVALID: // 炎症無効
                case STATUS_CHANGE_TYPE.DEBUFF_INVALID: // デバフ無効
                case STATUS_CHANGE_TYPE.BARRIER: // 障壁
                case STATUS_CHANGE_TYPE.DEFEAT_SKILL_TIME_CHANGE: // 撃破時スキルタイム
                case STATUS_CHANGE_TYPE.KNOCK_BACK_OFF: // ノックバック無効
                case STATUS_CHANGE_TYPE.FORCE_KNOCK_BACK: // ノックバック強制
                case STATUS_CHANGE_TYPE.STEALTH: // 索敵無効
                case STATUS_CHANGE_TYPE.NOT_CASTER_CUT_EFFECT: // キャスター撃破演出無効
                case STATUS_CHANGE_TYPE.KNOCK_BACK_SKILL_TIME_CHANGE: // ノックバック時スキルタイム
                case STATUS_CHANGE_TYPE.DEFEAT_SKILL_TIME_CHANGE_RATE: // 撃破時スキルタイム
                case STATUS_CHANGE_TYPE.FULL_COUNTER: // 100%反撃
                case STATUS_CHANGE_TYPE.COUNTER_VANISH: // 反撃で消耗
                case STATUS_CHANGE_TYPE.TARGET_CHANGE_MY_TGT: // ターゲットは←から変わらない
                case STATUS_CHANGE_TYPE.NO_CHANGE_TARGET: // ターゲットを変えない
                case STATUS_CHANGE_TYPE.SUREHIT: // 必中
                case STATUS_CHANGE_TYPE.FORCE_FIND_TARGET: // 強制索敵
                case STATUS_CHANGE_TYPE.STAGE_AVOID_FLY_RESIST: // フィールド回避飛行無効
                case STATUS_CHANGE_TYPE.STAGE_AVOID_NOT_FLY_RESIST: // フィールド回避地上無効
                case STATUS_CHANGE_TYPE.STAGE_PARALYSIS: // フィールド麻痺
                case STATUS_CHANGE_TYPE.STAGE_POISON: // フィールド毒
                case STATUS_CHANGE_TYPE.SKILL_TIME_UP: // スキルタイム上昇
                case STATUS_CHANGE_TYPE.SKILL_TIME_DOWN: // スキルタイム減少
                case STATUS_CHANGE_TYPE.CHARM: // 魅了
                case STATUS_CHANGE_TYPE.FORCE_PROVOKE: // 強制挑発
                case STATUS_CHANGE_TYPE.LACERATION_INVALID: // 【Ｃ２Ｄ】裂傷無効
                case STATUS_CHANGE_TYPE.BLIND_INVALID: // 【Ｃ２Ｄ】暗闇無効
                case STATUS_CHANGE_TYPE.DEBUFF_TIME_UP: // デバフ効果時間増加
                case STATUS_CHANGE_TYPE.BUFF_TIME_UP: // バフ効果時間増加
                    // Flag-only types just mark their type active and ignore val, so several
                    // entries of one type behave like one.
                    m_st_change_time[(int)st_data.st_type] = 1.0f;
                    break;
                case STATUS_CHANGE_TYPE.STAGE_SHIP_DEAD_ACTION_W: // フィールド難破船ギミック(白)起動
                case STATUS_CHANGE_TYPE.STAGE_SHIP_DEAD_ACTION_R: // フィールド難破船ギミック(赤)起動
                case STATUS_CHANGE_TYPE.STAGE_SHIP_DEAD_ACTION_G: // フィールド難破船ギミック(緑)起動
                case STATUS_CHANGE_TYPE.STAGE_SHIP_DEAD_ACTION_B: // フィールド難破船ギミック(青)起動
                case STATUS_CHANGE_TYPE.TARGET_USE_ATTACK: // 自分のターゲットを攻撃
                case STATUS_CHANGE_TYPE.HP_BARRIER: // HP持ち障壁（全て防げる）
                case STATUS_CHANGE_TYPE.STAGE_KNOCK_BACK: // フィールドノックバック
                case STATUS_CHANGE_TYPE.STAGE_KNOCK_BACK_OFF: // ノックバック無効（ボス用）
                case STATUS_CHANGE_TYPE.CHANGE_FORCE_MOVE_RETURN_SHIP_TYPE: // 拘束時の戻船種類変更
                case STATUS_CHANGE_TYPE.OFF_NO_CHANGE_TARGET: // ターゲット保持を解除する
                case STATUS_CHANGE_TYPE.DEAD_ACTION: // 死亡時に効果を発揮する
                case STATUS_CHANGE_TYPE.STACK_COUNT: // スタック数を参照する
                case STATUS_CHANGE_TYPE.BLOCKING_HP_HIGH: // HPが高い相手のブロッキング発生率が変化する
                case STATUS_CHANGE_TYPE.BLOCKING_HP_LOW: // HPが低い相手のブロッキング発生率が変化する
                case STATUS_CHANGE_TYPE.ATTACK_ID_CHANGE: // 状態異常消費時に攻撃設定IDが変化する
                case STATUS_CHANGE_TYPE.ST_CHANGE_ATTACK: // スキルや特技に連動し条件クリアした時
                    // Same handling as the group above: only the active flag is set, and val is
                    // not used.
                    m_st_change_time[(int)st_data.st_type] = 1.0f;
                    break;
                // POISON sets neither flag nor rate in this pass. Damage from any entry, poison
                // included, comes from the damage_gap timer in the second loop.
                case STATUS_CHANGE_TYPE.POISON: // 毒
                    break;

                // ステータス効果値以外が対象
                case STATUS_CHANGE_TYPE.ATK_UP: // 攻撃力上昇
                case STATUS_CHANGE_TYPE.ATK_UP_STATIC: // 攻撃力上昇（掛け算）【Ｃ２Ｄ】
                case STATUS_CHANGE_TYPE.SPD_UP: // 攻撃速度上昇
                case STATUS_CHANGE_TYPE.SPD_UP_STATIC: // 攻撃速度上昇（掛け算）【Ｃ２Ｄ】
                case STATUS_CHANGE_TYPE.ATK_SPD_UP: // 攻撃力・速度上昇
                case STATUS_CHANGE_TYPE.ATK_SPD_UP_STATIC: // 攻撃力・速度上昇（掛け算）【Ｃ２Ｄ】
                case STATUS_CHANGE_TYPE.ATK_DOWN: // 攻撃力減少
                case STATUS_CHANGE_TYPE.SPD_DOWN: // 攻撃速度減少
                case STATUS_CHANGE_TYPE.ATK_SPD_DOWN: // 攻撃力・速度減少
                case STATUS_CHANGE_TYPE.RANGE_CHANGE: // 射程変更
                case STATUS_CHANGE_TYPE.HIT_RANGE_CHANGE: // 攻撃範囲変更
                case STATUS_CHANGE_TYPE.SKILL_RANGE_CHANGE: // スキル範囲変更
                case STATUS_CHANGE_TYPE.NOT_SKILL_RANGE_CHANGE: // 特技範囲変更
                case STATUS_CHANGE_TYPE.BURN: // 燃焼
                case STATUS_CHANGE_TYPE.SKILL_RELOAD_UP: // スキルリロード率
                case STATUS_CHANGE_TYPE.SKILL_RELOAD_UP_STATIC: // スキルリロード率（掛け算）【Ｃ２Ｄ】
                case STATUS_CHANGE_TYPE.SKILL_RELOAD_DOWN: // スキルリロード減少
                case STATUS_CHANGE_TYPE.DAMAGE_RATE_SHIP: // 船ダメージ倍率
                case STATUS_CHANGE_TYPE.DAMAGE_RATE_CHARA: // キャラダメージ倍率
                case STATUS_CHANGE_TYPE.DAMAGE_RATE_MONSTER: // モンスターダメージ倍率
                case STATUS_CHANGE_TYPE.DAMAGE_RATE_SHIP_MOTHER: // 母船ダメージ倍率
                case STATUS_CHANGE_TYPE.DAMAGE_RATE_SHIP_TRANS: // 輸送船ダメージ倍率
                case STATUS_CHANGE_TYPE.DAMAGE_RATE_SHIP_ARMOR: // 装甲船ダメージ倍率
                case STATUS_CHANGE_TYPE.DAMAGE_RATE_SHIP_FRIGATE: // 巡洋艦ダメージ倍率
                case STATUS_CHANGE_TYPE.DAMAGE_RATE_SWORD: // 戦士兵ダメージ倍率
                case STATUS_CHANGE_TYPE.DAMAGE_RATE_GUNNER: // 銃士兵ダメージ倍率
                case STATUS_CHANGE_TYPE.DAMAGE_RATE_GIANT: // 巨人兵ダメージ倍率
                case STATUS_CHANGE_TYPE.DAMAGE_RATE_THIEF: // 怪士兵ダメージ倍率
                case STATUS_CHANGE_TYPE.DAMAGE_RATE_FLY: // 飛行兵ダメージ倍率
                case STATUS_CHANGE_TYPE.DAMAGE_RATE_CASTER: // 魔導兵ダメージ倍率
                case STATUS_CHANGE_TYPE.DAMAGE_RATE_HEALER: // 修道兵ダメージ倍率
                case STATUS_CHANGE_TYPE.DAMAGE_RATE_KNIGHT: // 騎兵兵ダメージ倍率
                case STATUS_CHANGE_TYPE.DAMAGE_RATE_SHIELD: // 盾兵ダメージ倍率
                case STATUS_CHANGE_TYPE.DAMAGE_RATE_CANNONEER: // 砲兵兵ダメージ倍率
                case STATUS_CHANGE_TYPE.DAMAGE_RATE_BOXER: // 拳闘兵ダメージ倍率
                case STATUS_CHANGE_TYPE.DAMAGE_RATE_SKILL_DAMAGE: // スキルダメージ倍率
                case STATUS_CHANGE_TYPE.DAMAGE_RATE_NOT_SKILL_DAMAGE: // 特技ダメージ倍率
                case STATUS_CHANGE_TYPE.HOUGEKI_TEC_UP: // 砲撃技発動率上昇
                case STATUS_CHANGE_TYPE.HOUGEKI_TEC_UP_STATIC: // 砲撃技発動率上昇（掛け算）【Ｃ２Ｄ】
                case STATUS_CHANGE_TYPE.SOUTEN_TEC_UP: // 走塵技発動率上昇
                case STATUS_CHANGE_TYPE.SOUTEN_TEC_UP_STATIC: // 走塵技発動率上昇（掛け算）【Ｃ２Ｄ】
                case STATUS_CHANGE_TYPE.HOUGEKI_TEC_DOWN: // 砲撃技発動率減少
                case STATUS_CHANGE_TYPE.SOUTEN_TEC_DOWN: // 走塵技発動率減少
                case STATUS_CHANGE_TYPE.PASSIVE_PROB_CHANGE: // パッシブ確率変化
                case STATUS_CHANGE_TYPE.LIMIT_OVER_HEAL: // 限界突破回復
                case STATUS_CHANGE_TYPE.HEAL_TOWER_HEAL_UP: // 回復塔効果変化
                case STATUS_CHANGE_TYPE.HEAL_TOWER_HEAL_UP_ADD: // 回復塔効果変化（足し算）
                case STATUS_CHANGE_TYPE.BUFF_VALUE_CUT: // 効果値カット
                case STATUS_CHANGE_TYPE.PIERCE_DAMAGE_UP: // 貫通ダメージ上昇
                case STATUS_CHANGE_TYPE.PIERCE_DAMAGE_UP_SKILL: // 貫通ダメージ上昇（スキル限定）
                case STATUS_CHANGE_TYPE.FLY_HEIGHT_DOWN: // 飛行キャラの攻撃高さ
                case STATUS_CHANGE_TYPE.ATK_UP_BY_DAMAGED: // 被ダメージで攻撃力上昇
                case STATUS_CHANGE_TYPE.ATK_UP_BY_DAMAGED_STATIC: // 被ダメージで攻撃力上昇（掛け算）
                case STATUS_CHANGE_TYPE.HEALED_UP: // 回復量上昇
                case STATUS_CHANGE_TYPE.HEALED_UP_STATIC: // 回復量上昇（掛け算）
                case STATUS_CHANGE_TYPE.HEALED_DOWN: // 回復量減少
                case STATUS_CHANGE_TYPE.DAMAGE_INVALID: // ダメージ無効
                case STATUS_CHANGE_TYPE.CHANGE_MATERIAL: // オブジェクト表示マテリアル変更
                case STATUS_CHANGE_TYPE.STAGE_ATK_UP: // フィールド攻撃力アップ
                case STATUS_CHANGE_TYPE.STAGE_SPD_UP: // フィールド移動速度アップ
                case STATUS_CHANGE_TYPE.STAGE_GUARD_UP: // フィールド防御力アップ
                case STATUS_CHANGE_TYPE.DAMAGE_RESIST: // ダメージ抵抗
                    m_st_change_time[(int)st_data.st_type] = 1.0f;
                    // Multiplicative rates: each matching entry multiplies into the 1.0 start. Two
                    // ATK_UP entries with val 1.2 and 1.5 give a rate of 1.8, and a single entry
                    // with val 0.8 gives 0.8.
                    m_st_change_rate[(int)st_data.st_type] *= val;
                    break;

                // 抵抗等
                case STATUS_CHANGE_TYPE.BUFF_TIME_CHANGE: // バフ時間変更
                case STATUS_CHANGE_TYPE.DEBUFF_TIME_CHANGE: // デバフ時間変更
                case STATUS_CHANGE_TYPE.PARALYSIS_RESIST: // 麻痺抵抗
                case STATUS_CHANGE_TYPE.POISON_RESIST: // 毒抵抗
                case STATUS_CHANGE_TYPE.BURN_RESIST: // 燃焼抵抗
                case STATUS_CHANGE_TYPE.DEBUFF_RESIST: // デバフ抵抗
                case STATUS_CHANGE_TYPE.PROVOKE_RESIST: // 挑発抵抗
                case STATUS_CHANGE_TYPE.AVOID: // 回避
                case STATUS_CHANGE_TYPE.AVOID_FLY: // 飛行ヘイトアップ
                case STATUS_CHANGE_TYPE.AVOID_NOT_FLY: // 地上ヘイトアップ
                case STATUS_CHANGE_TYPE.STAGE_AVOID_FLY: // フィールド回避飛行
                case STATUS_CHANGE_TYPE.STAGE_AVOID_NOT_FLY: // フィールド回避地上
                case STATUS_CHANGE_TYPE.LIFE_DRAIN: // 吸命
                case STATUS_CHANGE_TYPE.LIFE_DRAIN_HERO: // 吸命（英雄限定）
                case STATUS_CHANGE_TYPE.LIFE_DRAIN_SHIP: // 吸命（船限定）
                case STATUS_CHANGE_TYPE.STAGE_PARALYSIS_RESIST: // フィールド麻痺抵抗
                case STATUS_CHANGE_TYPE.STAGE_POISON_RESIST: // フィールド毒抵抗
                case STATUS_CHANGE_TYPE.STAGE_FLAME_RESIST: // フィールド炎症抵抗
                case STATUS_CHANGE_TYPE.STAGE_FOG_RESIST: // フィールド霧抵抗
                case STATUS_CHANGE_TYPE.STAGE_PERCENT_DAMAGE: // フィールド割合ダメージ
                case STATUS_CHANGE_TYPE.STAGE_BUFF_UP: // フィールド効果時間アップ
                case STATUS_CHANGE_TYPE.CHARM_RESIST: // 魅了抵抗
                    m_st_change_time[(int)st_data.st_type] = 1.0f;
                    // Additive rates: each entry adds to the 1.0 start, so two POISON_RESIST
                    // entries with val 0.1 and 0.2 leave a rate of 1.3. Readers of these slots see
                    // 1 plus the summed bonus, not the bonus alone.
                    m_st_change_rate[(int)st_data.st_type] += val;
                    break;

                // 裂傷/暗闇抵抗等
                case STATUS_CHANGE_TYPE.LACERATION: // 【Ｃ２Ｄ】裂傷
                case STATUS_CHANGE_TYPE.LACERATION_RESIST: // 【Ｃ２Ｄ】裂傷抵抗
                case STATUS_CHANGE_TYPE.BLIND: // 【Ｃ２Ｄ】暗闇
                case STATUS_CHANGE_TYPE.BLIND_RESIST: // 【Ｃ２Ｄ】暗闇抵抗
                case STATUS_CHANGE_TYPE.PARRY_ALL: // 【Ｃ２Ｄ】全パリイ
                case STATUS_CHANGE_TYPE.PARRY_DAMAGE: // 【Ｃ２Ｄ】ダメージパリイ
                case STATUS_CHANGE_TYPE.PARRY_DEBUFF: // 【Ｃ２Ｄ】デバフパリイ
                case STATUS_CHANGE_TYPE.PARRY_PARALYSIS: // 【Ｃ２Ｄ】麻痺パリイ
                case STATUS_CHANGE_TYPE.PARRY_POISON: // 【Ｃ２Ｄ】毒パリイ
                case STATUS_CHANGE_TYPE.PARRY_BURN: // 【Ｃ２Ｄ】炎症パリイ
                case STATUS_CHANGE_TYPE.PARRY_LACERATION: // 【Ｃ２Ｄ】裂傷パリイ
                case STATUS_CHANGE_TYPE.PARRY_BLIND: // 【Ｃ２Ｄ】暗闇パリイ

                case STATUS_CHANGE_TYPE.GUTS: // 【Ｃ２Ｄ】根性
                case STATUS_CHANGE_TYPE.BUFF_TIME_CHANGE_FOR_DEFENSE: // 【Ｃ２Ｄ】バフ時間変更（防御型割合）
                case STATUS_CHANGE_TYPE.DEBUFF_TIME_CHANGE_FOR_DEFENSE: // 【Ｃ２Ｄ】デバフ時間変更（防御型割合）
                case STATUS_CHANGE_TYPE.STACK_ATK_UP: // 【Ｃ２Ｄ】スタック形式一時的攻撃力アップ
                case STATUS_CHANGE_TYPE.SUFFERACTION_DAMAGE: // 【Ｃ２Ｄ】逆境ダメージ
                    m_st_change_time[(int)st_data.st_type] = 1.0f;
                    // Same additive rule. STACK_ATK_UP is therefore summed here, even though
                    // GetAttackBonus passes it alongside the multiplicative attack rates.
                    m_st_change_rate[(int)st_data.st_type] += val;
                    break;

                // 通常攻撃変化スキル
                case STATUS_CHANGE_TYPE.ACTIVE_SKILL_CHANGE: // 通常攻撃変化
                    m_st_change_time[(int)st_data.st_type] = 1.0f;
                    // This case overwrites instead of accumulating. When several
                    // ACTIVE_SKILL_CHANGE entries are active, the one in the highest slot index is
                    // processed last and decides the rate.
                    m_st_change_rate[(int)st_data.st_type] = val;
                    break;

                // ガード率
                case STATUS_CHANGE_TYPE.GUARD_UP: // ガード上昇
                case STATUS_CHANGE_TYPE.GUARD_UP_STATIC: // ガード上昇（掛け算）【Ｃ２Ｄ】
                case STATUS_CHANGE_TYPE.GUARD_DOWN: // ガード減少
                case STATUS_CHANGE_TYPE.DAMAGE_CUT_RATE_SHIP: // 船ダメージカット
                case STATUS_CHANGE_TYPE.DAMAGE_CUT_RATE_CHARA: // キャラダメージカット
                case STATUS_CHANGE_TYPE.DAMAGE_CUT_RATE_MONSTER: // モンスターダメージカット
                case STATUS_CHANGE_TYPE.DAMAGE_CUT_RATE_SHIP_MOTHER: // 母船ダメージカット
                case STATUS_CHANGE_TYPE.DAMAGE_CUT_RATE_SHIP_TRANS: // 輸送船ダメージカット
                case STATUS_CHANGE_TYPE.DAMAGE_CUT_RATE_SHIP_ARMOR: // 装甲船ダメージカット
                case STATUS_CHANGE_TYPE.DAMAGE_CUT_RATE_SHIP_FRIGATE: // 巡洋艦ダメージカット
                case STATUS_CHANGE_TYPE.DAMAGE_CUT_RATE_SWORD: // 戦士兵ダメージカット
                case STATUS_CHANGE_TYPE.DAMAGE_CUT_RATE_GUNNER: // 銃士兵ダメージカット
                case STATUS_CHANGE_TYPE.DAMAGE_CUT_RATE_GIANT: // 巨人兵ダメージカット
                case STATUS_CHANGE_TYPE.DAMAGE_CUT_RATE_THIEF: // 怪士兵ダメージカット
                case STATUS_CHANGE_TYPE.DAMAGE_CUT_RATE_FLY: // 飛行兵ダメージカット
                case STATUS_CHANGE_TYPE.DAMAGE_CUT_RATE_CASTER: // 魔導兵ダメージカット
                case STATUS_CHANGE_TYPE.DAMAGE_CUT_RATE_HEALER: // 修道兵ダメージカット
                case STATUS_CHANGE_TYPE.DAMAGE_CUT_RATE_KNIGHT: // 騎兵兵ダメージカット
                case STATUS_CHANGE_TYPE.DAMAGE_CUT_RATE_SHIELD: // 盾兵ダメージカット
                case STATUS_CHANGE_TYPE.DAMAGE_CUT_RATE_CANNONEER: // 砲兵兵ダメージカット
                case STATUS_CHANGE_TYPE.DAMAGE_CUT_RATE_BOXER: // 拳闘兵ダメージカット
                case STATUS_CHANGE_TYPE.DAMAGE_CUT_RATE_SKILL_DAMAGE: // スキルダメージカット
                case STATUS_CHANGE_TYPE.DAMAGE_CUT_RATE_NOT_SKILL_DAMAGE: // 特技ダメージカット
                case STATUS_CHANGE_TYPE.PERCENT_DAMAGE_CUT: // パーセントダメージカット
                case STATUS_CHANGE_TYPE.CRITICAL_DAMAGE_CUT: // クリティカルダメージカット
                    // A negative value is clamped to zero before multiplying, so with the rate
                    // starting at 1.0 these guard and damage-cut rates never go below zero. A
                    // single entry with val 0 forces the whole product to 0.
                    if (val < 0.0f) {
                        val = 0.0f;
                    }
                    m_st_change_time[(int)st_data.st_type] = 1.0f;
                    m_st_change_rate[(int)st_data.st_type] *= val;
                    break;

                default:
                    // Types not listed above only hit the debug break, and the entry contributes
                    // no flag or rate.
                    BtlFunc.DEBUG_BREAK();
                    break;
            }
        }

        // タイマーストップしてたら時間計算しない
        if (BtlMain.GetBtlMain().IsTimerStarted()) {
            // Runs only while the battle timer is started, so delays, durations and damage ticks
            // freeze otherwise. The flags and rates above are still rebuilt every frame.
            for (int i = 0; i < BtlDef.STATUS_COUNT_MAX; i++) {

                // なし
                if (m_status_change[i].id == 0) {
                    continue;
                }

                StatusChangeData st_data = DataTableManager.GetData<StatusChangeData>(m_status_change[i].id);

                // A slot stays live if its definition has time 0, meaning no duration, or if it
                // still has time left. Otherwise it is ended in the else branch.
                if (st_data.time == 0 || m_status_change[i].time > 0f) {

                    if (m_status_change[i].wait_time > 0f) { // 遅延時間
                        // While wait_time is positive, the entry only counts down its delay. The
                        // frame that brings it to zero or below still does no duration or damage
                        // work.
                        m_status_change[i].wait_time -= GetFrameTime();
                    } else {
                        // Only timed definitions lose duration; with time 0 the slot's time is
                        // never touched.
                        if (st_data.time > 0) {
                            m_status_change[i].time -= GetFrameTime();
                        }

                        // 持ち時間減少と同時にダメージ計算を行う
                        m_status_change[i].gap_time += GetFrameTime();
                        // damage_gap is given in frames at BtlDef.EXCEL_FRAME_RATE and is
                        // converted to seconds before the comparison; a damage_gap of 0 never
                        // ticks. On a tick, gap_time is reset to 0, so any overshoot beyond the
                        // interval is dropped rather than carried over.
                        if (m_status_change[i].gap_time >= BtlFunc.ChangeFrame2Sec(st_data.damage_gap, BtlDef.EXCEL_FRAME_RATE) && st_data.damage_gap != 0) {
                            m_status_change[i].gap_time = 0f;

                            CalcStatusChangeDot(m_status_change[i], st_data);
                        }
                    }
                } else {
                    // Reached when a timed entry's time is at or below zero. The first loop does
                    // not read remaining time, so such an entry still contributed flags and rates
                    // in this frame's pass above.
                    EndStatusChange(i, false);
                }
            }
        }

        // ターゲット関連のステータス変化確認
        SetStatusChangeBtlTgtType();
        // Forced target and search types are both chosen after the timer pass, from whatever slots
        // still hold a nonzero id.
        SetStatusChangeSearchType();

    }

    // 条件値計算
    public float CalcStConditionValue(StatusChangeData st_data)
    {
        // Returns the bonus a definition gains from its condition. Helpers called with true count
        // the object's own player index m_pl_idx, and false counts BtlFunc.GetOppositePlIdx of it.
        // A con_type not handled below leaves the result at 0.
        float val = 0.0f;

        switch (st_data.con_type) {
            case ST_CONDITION_TYPE.MIKATA_CHARA:
                val = CalcConditionValue_COLOR_CHARA(st_data.con_val, true, ColorTypeDef.NONE);
                break;
            case ST_CONDITION_TYPE.MIKATA_COLOR_RED_CHARA:
                val = CalcConditionValue_COLOR_CHARA(st_data.con_val, true, ColorTypeDef.RED);
                break;
            case ST_CONDITION_TYPE.MIKATA_COLOR_BLUE_CHARA:
                val = CalcConditionValue_COLOR_CHARA(st_data.con_val, true, ColorTypeDef.BLUE);
                break;
            case ST_CONDITION_TYPE.MIKATA_COLOR_GREEN_CHARA:
                val = CalcConditionValue_COLOR_CHARA(st_data.con_val, true, ColorTypeDef.GREEN);
                break;
            case ST_CONDITION_TYPE.MIKATA_COLOR_WHITE_CHARA:
                val = CalcConditionValue_COLOR_CHARA(st_data.con_val, true, ColorTypeDef.WHITE);
                break;
            case ST_CONDITION_TYPE.MIKATA_CANNONEER:
                val = CalcConditionValue_CANNONEER(st_data.con_val, true, true);
                break;
            case ST_CONDITION_TYPE.MIKATA_NOT_CANNONEER:
                val = CalcConditionValue_CANNONEER(st_data.con_val, true, false);
                break;
            case ST_CONDITION_TYPE.MIKATA_CLOSE_CHARA:
                val = CalcConditionValue_CLOSE(st_data.con_val, true, true);
                break;
            case ST_CONDITION_TYPE.MIKATA_LONG_CHARA:
                val = CalcConditionValue_CLOSE(st_data.con_val, true, false);
                break;
            case ST_CONDITION_TYPE.TEKI_CHARA:
                val = CalcConditionValue_COLOR_CHARA(st_data.con_val, false, ColorTypeDef.NONE);
                break;
            case ST_CONDITION_TYPE.TEKI_COLOR_RED_CHARA:
                val = CalcConditionValue_COLOR_CHARA(st_data.con_val, false, ColorTypeDef.RED);
                break;
            case ST_CONDITION_TYPE.TEKI_COLOR_BLUE_CHARA:
                val = CalcConditionValue_COLOR_CHARA(st_data.con_val, false, ColorTypeDef.BLUE);
                break;
            case ST_CONDITION_TYPE.TEKI_COLOR_GREEN_CHARA:
                val = CalcConditionValue_COLOR_CHARA(st_data.con_val, false, ColorTypeDef.GREEN);
                break;
            case ST_CONDITION_TYPE.TEKI_COLOR_WHITE_CHARA:
                val = CalcConditionValue_COLOR_CHARA(st_data.con_val, false, ColorTypeDef.WHITE);
                break;
            case ST_CONDITION_TYPE.TEKI_CANNONEER:
                val = CalcConditionValue_CANNONEER(st_data.con_val, false, true);
                break;
            case ST_CONDITION_TYPE.TEKI_NOT_CANNONEER:
                val = CalcConditionValue_CANNONEER(st_data.con_val, false, false);
                break;
            case ST_CONDITION_TYPE.TEKI_CLOSE_CHARA:
                val = CalcConditionValue_CLOSE(st_data.con_val, false, true);
                break;
            case ST_CONDITION_TYPE.TEKI_LONG_CHARA:
                val = CalcConditionValue_CLOSE(st_data.con_val, false, false);
                break;
            case ST_CONDITION_TYPE.ST_ID:
                // ST_ID and ST_TYPE give a flat con_val when a matching entry is active. con_val2
                // carries the id or the type to look for.
                val = CalcConditionValue_StatusChangeID(st_data.con_val, st_data.con_val2);
                break;
            case ST_CONDITION_TYPE.ST_TYPE:
                val = CalcConditionValue_StatusChangeType(st_data.con_val, (STATUS_CHANGE_TYPE)st_data.con_val2);
                break;
            case ST_CONDITION_TYPE.MIKATA_SHIP:
                // Every ship condition here passes ColorTypeDef.NONE, so these cases never use the
                // color filter in CalcConditionValue_COLOR_SHIP. The last argument picks live
                // (true) or dead (false) ships.
                val = CalcConditionValue_COLOR_SHIP(st_data.con_val, true, ColorTypeDef.NONE, true);
                break;
            case ST_CONDITION_TYPE.MIKATA_DEAD_SHIP:
                val = CalcConditionValue_COLOR_SHIP(st_data.con_val, true, ColorTypeDef.NONE, false);
                break;
            case ST_CONDITION_TYPE.TEKI_SHIP:
                val = CalcConditionValue_COLOR_SHIP(st_data.con_val, false, ColorTypeDef.NONE, true);
                break;
            case ST_CONDITION_TYPE.TEKI_DEAD_SHIP:
                val = CalcConditionValue_COLOR_SHIP(st_data.con_val, false, ColorTypeDef.NONE, false);
                break;
        }

        return val;
    }

    // 条件値計算(対象が生存中のキャラ数依存)
    private float CalcConditionValue_COLOR_CHARA(float con_val, bool mikata, ColorTypeDef color)
    {
        // Counts the heroes in the chosen player's m_hero list, optionally only those of one color
        // (NONE counts all), and scales con_val by that count. Example: con_val 0.05 with three
        // matching heroes gives 0.15, and no matching heroes give 0.
        float val = 0.0f;

        int tgt_pl_idx = m_pl_idx;
        if (!mikata) {
            tgt_pl_idx = BtlFunc.GetOppositePlIdx(tgt_pl_idx);
        }

        int cnt = 0;

        // マイキャラクター数取得(生存順、場のキャラ数順)
        foreach (CharaHero chara in BtlMain.GetBtlMain().m_player[tgt_pl_idx].m_hero) {
            if (color != ColorTypeDef.NONE && color != chara.GetColorType()) {
                continue;
            }
            cnt++;
        }

        // 生存数
        val = con_val * cnt;

        return val;
    }

    // 条件値計算(対象が大砲家系キャラ数依存)
    private float CalcConditionValue_CANNONEER(float con_val, bool mikata, bool cannoneer)
    {
        // Same count-and-scale scheme, keeping heroes whose IsCannoneer() equals the cannoneer
        // argument. True counts cannoneers, and false counts everyone else.
        float val = 0.0f;

        int tgt_pl_idx = m_pl_idx;
        if (!mikata) {
            tgt_pl_idx = BtlFunc.GetOppositePlIdx(tgt_pl_idx);
        }

        int cnt = 0;

        // マイキャラクター数取得(生存順、場のキャラ数順)
        foreach (CharaHero chara in BtlMain.GetBtlMain().m_player[tgt_pl_idx].m_hero) {
            if (cannoneer != chara.IsCannoneer()) {
                continue;
            }
            cnt++;
        }

        // 生存数
        val = con_val * cnt;

        return val;
    }

    // 条件値計算(対象が近/遠距離家系キャラ数依存)
    private float CalcConditionValue_CLOSE(float con_val, bool mikata, bool close)
    {
        // Counts heroes by unit type. The SWORD to BOXER group counts when close is true, and the
        // GUNNER to SUPPORT group counts when it is false. A null entry is skipped, and a unit
        // type in neither group is never counted.
        float val = 0.0f;

        int tgt_pl_idx = m_pl_idx;
        if (!mikata) {
            tgt_pl_idx = BtlFunc.GetOppositePlIdx(tgt_pl_idx);
        }

        int cnt = 0;

        foreach (CharaHero chara in BtlMain.GetBtlMain().m_player[tgt_pl_idx].m_hero) {
            if (chara == null) {
                continue;
            }
            UNIT_TYPE unit_type = chara.m_cl_unit_type_data.unit_type;
            switch (unit_type) {
                case UNIT_TYPE.SWORD:
                case UNIT_TYPE.GIANT:
                case UNIT_TYPE.THIEF:
                case UNIT_TYPE.KNIGHT:
                case UNIT_TYPE.SHIELD:
                case UNIT_TYPE.BOXER:
                    if (close) {
                        cnt++;
                    }
                    break;
                case UNIT_TYPE.GUNNER:
                case UNIT_TYPE.FLY:
                case UNIT_TYPE.CASTER:
                case UNIT_TYPE.HEALER:
                case UNIT_TYPE.CANNONEER:
                case UNIT_TYPE.SUPPORT:
                    if (!close) {
                        cnt++;
                    }
                    break;
            }
        }

        // 生存数
        val = con_val * cnt;

        return val;
    }

    // 条件値計算(対象がステータス変化依存)
    private float CalcConditionValue_StatusChangeID(float con_val, int st_id)
    {
        // Returns con_val once if any active slot holds exactly st_id, so the amount does not grow
        // with the number of matching slots. An st_id of 0 always returns 0.
        if (st_id == 0) {
            return 0.0f;
        }

        for (int i = 0; i < BtlDef.STATUS_COUNT_MAX; i++) {

            // なし
            if (m_status_change[i].id == 0) {
                continue;
            }

            StatusChangeData st_data = DataTableManager.GetData<StatusChangeData>(m_status_change[i].id);

            // 水中
            if (st_data.under_water == 1) {
                if (!IsOcean()) {
                    continue;
                }
            }

            // Uses the same liveness test as the timer loop in ExecStatusChange, plus the
            // under-water skip above. The scan covers every slot of this object, including the
            // entry whose condition is being evaluated.
            if (st_data.time == 0 || m_status_change[i].time > 0f) {

                // ID指定
                if (m_status_change[i].id == st_id) {
                    return con_val;
                }
            }
        }

        return 0.0f;
    }

    // 条件値計算(対象がステータス変化依存)
    private float CalcConditionValue_StatusChangeType(float con_val, STATUS_CHANGE_TYPE st_type)
    {
        // Works like the id variant but matches on the definition's st_type. NONE always returns
        // 0, and the first matching active slot returns con_val.
        if (st_type == STATUS_CHANGE_TYPE.NONE) {
            return 0.0f;
        }

        for (int i = 0; i < BtlDef.STATUS_COUNT_MAX; i++) {

            // なし
            if (m_status_change[i].id == 0) {
                continue;
            }

            StatusChangeData st_data = DataTableManager.GetData<StatusChangeData>(m_status_change[i].id);

            // 水中
            if (st_data.under_water == 1) {
                if (!IsOcean()) {
                    continue;
                }
            }

            if (st_data.time == 0 || m_status_change[i].time > 0f) {

                // タイプ指定
                if (st_data.st_type == st_type) {
                    return con_val;
                }
            }
        }

        return 0.0f;
    }

    // 条件値計算(対象が船種類依存)
    private float CalcConditionValue_COLOR_SHIP(float con_val, bool mikata, ColorTypeDef color, bool islive)
    {
        // Counts ships in the chosen player's m_ship list by color and life state, then scales
        // con_val by the count.
        float val = 0.0f;

        int tgt_pl_idx = m_pl_idx;
        if (!mikata) {
            tgt_pl_idx = BtlFunc.GetOppositePlIdx(tgt_pl_idx);
        }

        int cnt = 0;

        // マイ船払出数取得(生存順、場の船数順)
        foreach (Ship ship in BtlMain.GetBtlMain().m_player[tgt_pl_idx].m_ship) {
            if (color != ColorTypeDef.NONE && (int)color != ship.GetColorType()) {
                continue;
            }
            // The live or dead filter applies only after the battle timer has started. Before that
            // every ship passes, so MIKATA_SHIP and MIKATA_DEAD_SHIP both count the whole fleet.
            if (ship.IsLive() != islive && BtlMain.GetBtlMain().IsTimerStarted()) {
                continue;
            }
            cnt++;
        }

        // 生存数
        val = con_val * cnt;

        return val;
    }

    /// <summary>
    /// ステータス変化ダメージ計算(DOT)
    /// </summary>
    protected void CalcStatusChangeDot(StatusPlayData status_change, StatusChangeData st_data)
    {
        // 原因者オブジェクトなし
        if (status_change.atk_object == null) {
            // Applies one periodic damage tick on behalf of the object that caused the status
            // change; with no recorded causer, nothing happens.
            return;
        }

        // The definition's at_id selects the attack row. Each nonzero entry of its hit array, up
        // to ATTACK_HIT_ONE_MAX, becomes one Damage call, so a single tick can land several hits.
        AttackData attack_data = DataTableManager.GetData<AttackData>(st_data.at_id);

        for (int i = 0; i < BtlDef.ATTACK_HIT_ONE_MAX; i++) {
            if (attack_data.hit[i] == 0) {
                continue;
            }
            AttackHitData attack_hit_data = DataTableManager.GetData<AttackHitData>(attack_data.hit[i]);
            // The attack type and both parameter sets are read from the causing object at the
            // moment of each tick.
            Damage(status_change.atk_object, status_change.atk_object.GetAttackType(), attack_data, attack_hit_data, null, status_change.atk_object.m_attack_param, status_change.atk_object.m_passive_param, 0, true);
        }

    }

    // 攻撃力補正を返す
    public float GetAttackBonus()
    {
        // Returns the attack multiplier built from this frame's rates, so it is current only after
        // ExecStatusChange has rebuilt the arrays. Inactive types sit at their neutral 1.0, and
        // the STAGE_ATK_UP active flag is passed alongside the rates.
        float bonus = 1.0f;

        bonus *= BtlFunc.CalcStatusChangeBuffRateAddStageBuffRate(
                               m_st_change_rate[(int)STATUS_CHANGE_TYPE.ATK_UP]
                              , m_st_change_rate[(int)STATUS_CHANGE_TYPE.ATK_SPD_UP]
                              , m_st_change_rate[(int)STATUS_CHANGE_TYPE.ATK_DOWN]
                              , m_st_change_rate[(int)STATUS_CHANGE_TYPE.ATK_UP_BY_DAMAGED]
                              , m_st_change_rate[(int)STATUS_CHANGE_TYPE.STAGE_ATK_UP]
                              , m_st_change_rate[(int)STATUS_CHANGE_TYPE.STACK_ATK_UP]
                              , m_st_change_time[(int)STATUS_CHANGE_TYPE.STAGE_ATK_UP]
                            );

        return bonus;
    }

    /// <summary>
    /// ステータス変化ターゲット種別設定
    /// </summary>
    public void SetStatusChangeBtlTgtType()
    {
        // The override is recomputed from scratch on each call; with no CHANGE_TGT_TYPE entry it
        // stays NONE.
        m_force_tgt_type = BTL_TGT_TYPE.NONE;

        int start_frame = 0;
        // prio starts at -1, so the first matching entry with priority 0 or more is taken. Later
        // entries replace it only with a higher prio or, at equal prio, an earlier start_frame.
        // Example: prio 2 at frame 50 followed by prio 2 at frame 30 picks frame 30, and a prio 3
        // entry would win over both.
        int prio = -1;
        for (int i = 0; i < BtlDef.STATUS_COUNT_MAX; i++) {
            if (m_status_change[i].id == 0) {
                continue;
            }

            StatusChangeData st_data = DataTableManager.GetData<StatusChangeData>(m_status_change[i].id);

            STATUS_CHANGE_TYPE st_type = st_data.st_type;
            // Unlike the status pass, this scan ignores the under-water flag, so any slot with a
            // nonzero id can compete.
            if (st_type != STATUS_CHANGE_TYPE.CHANGE_TGT_TYPE) {
                continue;
            }

            // 優先度が上なら
            if (prio < st_data.prio) {
                start_frame = m_status_change[i].start_frame;
                prio = st_data.prio;
                // val2 holds the forced target type as a number, cast here to BTL_TGT_TYPE.
                m_force_tgt_type = (BTL_TGT_TYPE)st_data.val2;
                continue;
            }

            // 同じ優先度の場合、先に投げられた方優先
            if (prio == st_data.prio && m_status_change[i].start_frame < start_frame) {
                start_frame = m_status_change[i].start_frame;
                m_force_tgt_type = (BTL_TGT_TYPE)st_data.val2;
            }
        }
    }

    /// <summary>
    /// ステータス変化ターゲット検索種別設定
    /// </summary>
    public void SetStatusChangeSearchType()
    {
        // Applies the same priority and start-frame selection as SetStatusChangeBtlTgtType, but to
        // CHANGE_SEARCH_TYPE entries, writing the result to m_force_search_type.
        m_force_search_type = SEARCH_TYPE.NONE;

        int start_frame = 0;
        int prio = -1;
        for (int i = 0; i < BtlDef.STATUS_COUNT_MAX; i++) {
            if (m_status_change[i].id == 0) {
                continue;
            }

            StatusChangeData st_data = DataTableManager.GetData<StatusChangeData>(m_status_change[i].id);

            STATUS_CHANGE_TYPE st_type = st_data.st_type;
            if (st_type != STATUS_CHANGE_TYPE.CHANGE_SEARCH_TYPE) {
                continue;
            }

            // 優先度が上なら
            if (prio < st_data.prio) {
                start_frame = m_status_change[i].start_frame;
                prio = st_data.prio;
                m_force_search_type = (SEARCH_TYPE)st_data.val2;
                continue;
            }

            // 同じ優先度の場合、先に投げられた方優先
            if (prio == st_data.prio && m_status_change[i].start_frame < start_frame) {
                start_frame = m_status_change[i].start_frame;
                m_force_search_type = (SEARCH_TYPE)st_data.val2;
            }
        }
    }

    /// <summary>
    /// 攻撃する撃破オブジェクトかどうかを判定
    /// </summary>
    public static bool IsAttackObject(BtlObject btl_object)
    {
        // Any object that is not a ShipObject counts as an attack object; a ShipObject counts only
        // when its ship_obj_type is OBJECT.
        if (btl_object is ShipObject) {
            ShipObject ship_object = (ShipObject)btl_object;
            if (ship_object.m_cl_ship_obj_data.ship_obj_type != SHIP_OBJ_TYPE.OBJECT) {
                return false;
            }
        }
        return true;
    }

    // 挑発を除くデバフ抵抗判定
    private bool CheckStatusChangeResistProbability(float resist_prob)
    {
        // Rolls once and compares the roll with resist_prob converted to a whole percent,
        // truncated. A resist_prob of 0.25 gives prob 25 and succeeds when effect_rand is below
        // 25, while 0.005 truncates to 0.
        int effect_rand = BtlFunc.BTL_RAND_I(-1, -1) % 100;

        // 効果付与
        int prob = (int)(resist_prob * 100f);
        if (effect_rand < prob) {
            return true;
        }
        return false;
    }

    // ステータス変化一つずつの抵抗判定
    private bool CheckStatusChangeResistOne(StatusChangeData st_data, BtlObject atk_object, STATUS_CHANGE_TYPE check_st_type, float passive_rate, float st_rate, int eff)
    {
        // Resists only when the definition's type is check_st_type. The passive rate and the
        // status rate each get an independent roll when positive, and either success resists; a
        // rate of 0 or less skips its roll.
        bool resisted = false;

        if (st_data.st_type == check_st_type) {
            if (passive_rate > 0f) {
                if (CheckStatusChangeResistProbability(passive_rate)) {
                    resisted = true;
                }
            }
            if (st_rate > 0f) {
                if (CheckStatusChangeResistProbability(st_rate)) {
                    resisted = true;
                }
            }
            if (resisted) {
                // On a successful resist, the effect eff is played before returning true. A type
                // mismatch or two failed rolls return false without any effect.
                SetEffectPlay(eff, 0.0f, 0.0f, false, false, -1f, false);
                return true;
            }
        }
        return false;
    }
}
