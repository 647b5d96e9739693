/*
 * One-shot trap on a ship object. During battle, Exec looks for the nearest opposing character of
 * the trap's target type within detect_range, and the first find starts Boot. Boot shows the trap
 * and waits boot_interval, checking whether a character with trap_release is in the hit area.
 * Unless released, it then damages every hit target lacking trap_invalid and plays effects and
 * sounds. Either way it ends by showing the broken model, zeroing HP and dying.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 船オブジェ：罠型
/// </summary>
public class ShipObjectTrap : ShipObjectComponent
{
    ShipObjectTrapData m_trap_data;

    bool booted;
    bool relased;
    TargetGetData m_last_tgt_get_data;

    public override void Load()
    {
        base.Load();
        // Allocated once; GetTargetGetData refills and returns this same instance on each call.
        m_last_tgt_get_data = new TargetGetData();

        m_trap_data = DataTableManager.GetData<ShipObjectTrapData>((int)(m_ship_obj_data.trap_id));

        if (m_trap_data == null)
        {
            string error = string.Format("Trap data is null.\nShipObjID:{0}, TrapID:{1}", m_ship_obj.m_ship_obj_id, m_ship_obj_data.trap_id);
            Debug.LogError(error);
        }
    }

    public override void Init(int ship_idx)
    {
        base.Init(ship_idx);
        // Shows the intact model or hides both, depending on visible_default.
        this.SetVisible(m_trap_data.visible_default, false);
    }

    /// <summary>
    /// 現在の設定で標的検索用の情報を取得する
    /// </summary>
    TargetGetData GetTargetGetData()
    {
        m_last_tgt_get_data.atk_type = ATK_TYPE.CLOSE;
        m_last_tgt_get_data.atk_move_type = BTL_MOVE_TYPE.SHIP_OBJ; // 固定船OBJなので動きは固定としておく

        m_last_tgt_get_data.search_type = SEARCH_TYPE.NEAREST;
        m_last_tgt_get_data.tgt_type = m_trap_data.tgt_type;
        m_last_tgt_get_data.tgt_any = true;
        m_last_tgt_get_data.find_type = OBJ_FIND_TYPE.SAME_SHIP;
        m_last_tgt_get_data.find_color_type = ColorTypeDef.ALL;
        // Detection uses detect_range as the outer radius, with an inner radius of 0.
        m_last_tgt_get_data.search_range_out = m_trap_data.detect_range;
        m_last_tgt_get_data.search_range_in = 0.0f;
        m_last_tgt_get_data.search_h_max = 1000.0f;
        m_last_tgt_get_data.search_h_min = -1.0f;
        m_last_tgt_get_data.deg = -1.0f;
        m_last_tgt_get_data.my_rot_y = 0.0f;

        return m_last_tgt_get_data;
    }

    public override void Exec()
    {
        // バトル以外では実行しない
        BATTLE_MODE now = BtlMain.GetBtlMain().m_mode;
        if (now != BATTLE_MODE.BATTLE) { return; }

        // 待機状態で標的が範囲内に入った時に発動→攻撃処理を行って使用済みに
        if (!booted)
        {
            BtlPlayer op_pl = BtlMain.GetBtlMain().GetOppositeBtlPlayer(m_pl_idx);
            TargetGetData tgt_get_data = GetTargetGetData();
            var target = op_pl.GetCharaObjectCore(m_ship_obj, m_ship_obj.GetPosition(), tgt_get_data);

            if (target != null)
            {
                // A started coroutine runs up to its first yield inside StartCoroutine, so booted
                // is already true when this returns and later frames do not start Boot again.
                StartCoroutine(this.Boot());
            }
        }
    }

    // コルーチン参考：BtlMoveXBeam.cs
    IEnumerator Boot()
    {
        // 多重起爆防止のためのフラグ設定
        booted = true;

        // 見た目を有効化
        SetVisible(true, false);

        // 起爆時に解除されるか判定するための処理
        BtlObject[] targets = null;

        var attack_data = DataTableManager.GetData<AttackData>(m_trap_data.attack_id);

        // 発動できる時間の処理を待機する
        float interval = m_trap_data.boot_interval;
        // Counts down by frame time. Once released, the checks stop, but the wait still runs out
        // before the trap destroys itself.
        while (interval > 0.0f)
        {
            if (!relased)
            {
                for (int hit_ct = 0; hit_ct < BtlDef.ATTACK_HIT_ONE_MAX; hit_ct++)
                {
                    // 設定されていなければ無視
                    if (attack_data.hit[hit_ct] == 0) continue;
                    // ヒットリストチェック用
                    var hit_data = DataTableManager.GetData<AttackHitData>(attack_data.hit[hit_ct]);
                    // 判定に含まれているか調べる
                    targets = BtlTargetSearch.SearchHitBtlObject(m_ship_obj, attack_data, hit_data, m_ship_obj.GetPosition(), m_ship_obj.GetHitRangeRate(false));

                    foreach (BtlObject target in targets)
                    {
                        if (target == null) { continue; }
                        if (target is CharaBase)
                        {
                            CharaBase chara = (CharaBase)target;
                            // 起爆解除するキャラが反応しているなら起爆を解除する
                            if (chara.m_passive_param.trap_release)
                            {
                                relased = true;
                                // Only leaves the target loop; remaining hit entries are still
                                // searched this frame, and the relased flag skips checks in later
                                // frames.
                                break;
                            }
                        }
                    }
                }
            }

            interval -= BtlFunc.GetFrameTime();
            yield return null;
        }

        // A released trap deals no damage and plays no effects or sound, yet still destroys itself
        // below.
        if (!relased)
        {
            // 爆発時の攻撃を実行する
            for (int hit_ct = 0; hit_ct < BtlDef.ATTACK_HIT_ONE_MAX; hit_ct++)
            {
                // 設定されていなければ無視
                if (attack_data.hit[hit_ct] == 0) continue;
                // ヒットリストを応じて攻撃判定
                var hit_data = DataTableManager.GetData<AttackHitData>(attack_data.hit[hit_ct]);
                targets = BtlTargetSearch.SearchHitBtlObject(m_ship_obj, attack_data, hit_data, m_ship_obj.GetPosition(), m_ship_obj.GetHitRangeRate(false));

                foreach (BtlObject target in targets)
                {
                    if (target == null) { continue; }
                    if (target is CharaBase)
                    {
                        CharaBase chara = (CharaBase)target;
                        // 罠無効のキャラにはダメージを与えない
                        if (chara.m_passive_param.trap_invalid) { continue; }
                    }
                    // Ship objects and other non-character targets are damaged without the
                    // trap_invalid check.
                    target.Damage(m_ship_obj, ATK_TYPE.NONE, attack_data, hit_data, null, m_ship_obj.m_attack_param, m_ship_obj.m_passive_param, m_ship_obj.GetRotY());
                }
            }

            // エフェクトを再生
            for (int ct = 0; ct < attack_data.eff_play.Length; ct++)
            {
                // Unlike the hit loop, effects and sound ids are walked over their full array
                // lengths.
                if (attack_data.eff_play[ct] != 0)
                {
                    m_ship_obj.SetEffectPlay(attack_data.eff_play[ct], m_ship_obj.GetRotY());
                }
            }

            // SE再生
            for (int ct = 0; ct < attack_data.se_id.Length; ct++)
            {
                if (attack_data.se_id[ct] != "NONE")
                    SeManager.PlaySE(attack_data.se_id[ct]);
            }
        }

        // 必ず自滅する
        // 見た目変化させて消す
        SetVisible(true, true);
        // 撃破にかかわらず死亡扱いになる
        int old_hp = m_ship_obj.m_param.hp;
        // HP is set to zero directly. DamageOnShip then receives the old HP, a new HP of 0 and a
        // damage of 0, and Dead is called with no attacker.
        m_ship_obj.m_param.hp = 0;
        m_ship_obj.DamageOnShip(old_hp, 0, 0);
        m_ship_obj.Dead(null);
    }

    // モデルの表示オン・オフ処理
    void SetVisible(bool visible, bool isUsed)
    {
        // The intact model shows only when visible and unused, and the broken one only when
        // visible and used; invisible hides both. Boot calls (true,false) and later (true,true).
        m_ship_obj.SetNormalModelActive(visible && !isUsed);
        m_ship_obj.SetBrokenModelActive(visible && isUsed);
    }
}
