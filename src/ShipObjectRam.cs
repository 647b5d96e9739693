/*
 * Gives a ship object a ramming hit. In a battle, if ram data enables the owner's attack or
 * defence side, it hooks the owner's move, stop, clash and death events and adds a box collider,
 * which Init switches on. A clash with a valid enemy ship plays the ram effects and sound, then
 * applies each hit of the attack to the characters and ship objects found on that ship. The ship
 * is then recorded so it is rammed only once. Move start plays the ram effect when a valid target
 * exists; stop and death end it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 船オブジェ：当たり判定型
/// </summary>
public class ShipObjectRam : ShipObjectComponent
{
    // キャッシュデータ
    private Ship m_owner;
    /// <summary>
    /// Stays null outside a battle or without an owner. The collider stays null when the owner's
    /// side is disabled.
    /// </summary>
    private ShipObjectRamData m_data;
    private BoxCollider m_hit_coll;

    // 過去にぶつかった敵のID
    private List<int> m_clashed_ship_idx;

    // 各種ID
    private int Eff_ID { get { return m_data.eff; } }

    public override void Load()
    {
        base.Load();

        //バトル外では生成しない
        if (!BtlMain.GetBtlMain())
        {
            return;
        }

        m_owner = m_ship_obj.m_owner;
        if (m_owner == null) { return; }

        m_data = DataTableManager.GetData<ShipObjectRamData>((int)(m_ship_obj_data.ram_id));

        // アクターのタイプ別に動作を有効無効化
        bool enabled = m_owner.m_ad_type == AD_TYPE.ATTACK ? m_data.atk_on == 1 : m_data.def_on == 1;
        if (enabled)
        {
            m_clashed_ship_idx = new List<int>();
            m_owner.eventMoveStart += this.OnMoveStart; // ムーブスタート
            m_owner.eventStoped += this.OnStoped; // 停止時
            m_owner.eventClashed += this.OnClash; // クラッシュ
            m_owner.eventDead += this.OnStoped; // 死亡時
            // Death ends the effect through OnStoped and also turns the collider off, so a dead
            // ship no longer rams.
            m_owner.eventDead += () => SetColliderEnabled(false); // 死亡時はラムの当たり判定を取らないようにする
            this.AddHitCollider(); // コライダー設置
            // BTL_SHIP_HIT_COLLISION puts the ram collider in a layer apart from the tap colliders on BTL_SHIP.
            gameObject.layer = LayersDefine.BTL_SHIP_HIT_COLLISION;
        }
    }

    public override void Init(int ship_idx)
    {
        base.Init(ship_idx);

        // バトル開始時に当たり判定を有効化
        this.SetColliderEnabled(true);
    }

    /// <summary>
    /// 当たり判定用のコライダーを設置する
    /// </summary>
    private void AddHitCollider()
    {
        m_hit_coll = gameObject.AddComponent<BoxCollider>();
        m_hit_coll.size = new Vector3(m_data.col_x, m_data.col_y, m_data.col_z);

        // 初期値では当たり判定を取らないようにする
        this.SetColliderEnabled(false);
    }

    private void SetColliderEnabled(bool is_enable)
    {
        if (m_hit_coll) { m_hit_coll.GetComponent<Collider>().enabled = is_enable; }
    }

    /// <summary>
    /// ぶつかった時に、相手の船にダメージを伝える
    /// </summary>
    /// <param name="ship"></param>
    private void OnClash(Ship ship)
    {
        // Rejects null, ships that cannot be attacked by a ram, ships of the same player, and
        // ships already hit.
        if (!IsClashTarget(ship)) return;

        Ship target_ship = ship;
        float rot_y = m_owner.GetShipRotY();

        // 標的となる船の船OBJ・キャラを探索する
        ShipObject[] ship_objs = target_ship.m_my_player.GetShipObjectAllInShip(m_ship_obj, m_data.tgt_type, BTL_MOVE_TYPE.SHIP_OBJ, ATK_TYPE.CLOSE, OBJ_FIND_TYPE.SAME_SHIP, ColorTypeDef.ALL, target_ship.m_pl_idx, target_ship.m_index, target_ship.m_pl_idx, target_ship.m_index);
        CharaBase[] chara_objs = target_ship.m_my_player.GetCharaObjectAllInShip(m_ship_obj, m_data.tgt_type, BTL_MOVE_TYPE.SHIP_OBJ, ATK_TYPE.CLOSE, OBJ_FIND_TYPE.SAME_SHIP, ColorTypeDef.ALL, target_ship.m_pl_idx, target_ship.m_index, target_ship.m_pl_idx, target_ship.m_index);

        // 攻撃データ取得
        AttackData attack_data = DataTableManager.GetData<AttackData>(m_data.attack);

        // エフェクト再生→ダメージ判定
        if (m_ship_obj.IsEffectPlay(Eff_ID)) m_ship_obj.EndEffectPlayImmediate(Eff_ID, 0.01f);
        // Any ram effect still playing is cut short first. Each nonzero eff_play entry then plays
        // facing the owner's yaw.
        for (int eff_ct = 0; eff_ct < BtlDef.ATTACK_EFF_ONE_MAX; eff_ct++)
        {
            // 設定されていなければ無視
            if (attack_data.eff_play[eff_ct] == 0) continue;
            // エフェクト再生（攻撃の向きを渡す）
            m_ship_obj.SetEffectPlay(attack_data.eff_play[eff_ct], rot_y);
        }
        // SE再生
        if (attack_data.hit_se != "NONE") SeManager.PlaySE(attack_data.hit_se);
        // Every nonzero hit entry is applied in turn, so an attack with two hits damages each
        // target twice and shakes or pushes the ship once per hit.
        for (int hit_ct = 0; hit_ct < BtlDef.ATTACK_HIT_ONE_MAX; hit_ct++)
        {
            // 設定されていなければ無視
            if (attack_data.hit[hit_ct] == 0) continue;

            // ヒットデータ取得
            var hit_data = DataTableManager.GetData<AttackHitData>(attack_data.hit[hit_ct]);

            // 標的となるキャラにダメージ伝達
            foreach (CharaBase target_chara in chara_objs)
            {
                float huki_rot_y = rot_y;
                float huki_rot_percent = 0;

                // Knockback direction starts at the ship's yaw and is recalculated per character
                // from the attack position, radii and positions.
                Vector3 row = BtlFunc.CalcAttackPosition(target_chara, attack_data.atk_tgt, hit_data, m_ship_obj.GetPosition(), huki_rot_y);
                BtlFunc.CalcHukitobiInfo(out huki_rot_y, out huki_rot_percent, hit_data.huki_rot_type, rot_y, row,
                    hit_data.radius, target_chara.GetPosition(), target_chara.m_radius);

                // ダメージ伝達
                target_chara.Damage(m_ship_obj, ATK_TYPE.NONE, attack_data, hit_data, null, m_ship_obj.m_attack_param, m_ship_obj.m_passive_param, huki_rot_y);
            }
            // 標的となる船OBJにダメージ伝達
            foreach (ShipObject target_ship_obj in ship_objs)
            {
                // Ship objects get the plain ship yaw, without the per-target knockback
                // calculation.
                target_ship_obj.Damage(m_ship_obj, ATK_TYPE.NONE, attack_data, hit_data, null, m_ship_obj.m_attack_param, m_ship_obj.m_passive_param, rot_y);
            }
            // When IsIgnoreOsiYure is true, neither SetVeloShakePosPow nor SetOsiPow is called,
            // though damage is still dealt.
            bool shakable = !m_ship_obj.IsIgnoreOsiYure();
            // ゆれ設定
            if (hit_data.yure > 0.0f && shakable) target_ship.SetVeloShakePosPow(m_ship_obj.GetPosition(), hit_data.yure);
            // おし設定
            if (hit_data.osi > 0.0f && shakable) target_ship.SetOsiPow(rot_y, hit_data.osi);
        }

        // Recorded after all hits, so later clash events with the same ship are ignored.
        m_clashed_ship_idx.Add(ship.m_index);
    }

    /// <summary>
    /// 移動開始時に対象船がいるならエフェクト再生
    /// </summary>
    private void OnMoveStart(Vector3 tgt_pos)
    {
        Ship target_ship = m_owner.GetClashTargetShip();
        if (IsClashTarget(target_ship))
        {
            m_ship_obj.SetEffectPlay(this.Eff_ID, 1.0f, 0f, false, false);
        }
    }

    /// <summary>
    /// 停止時はエフェクトを終了させる
    /// </summary>
    private void OnStoped()
    {
        if (m_ship_obj.IsEffectPlay(this.Eff_ID)) m_ship_obj.EndEffectPlay(this.Eff_ID);
    }

    /// <summary>
    /// クラッシュ相手が有効か判定する
    /// </summary>
    private bool IsClashTarget(Ship ship)
    {
        if (ship == null) return false;
        if (!ship.CanAttackedByRam()) return false;
        if (ship.m_pl_idx == m_owner.m_pl_idx) return false;

        if (m_clashed_ship_idx.Contains(ship.m_index)) return false;

        return true;
    }
}
