/*
 * Ship object owned by a Monster. Load casts the owner to Monster, and node lookups, damage
 * motions and the weapon component go through that monster. Damage to the object is passed on as
 * HP loss of the owning ship. Death and liveness apply only when the facility is
 * MONSTER_OBJ_DESTROY; otherwise the object is always alive and Dead does nothing. LoadNode finds
 * "hide", "broken" and "roty" pieces by name under the owner's transform.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 船OBJ：モンスター型
/// </summary>
public class ShipObjectMonster : ShipObject
{
    private GameObject m_base_obj_normal;
    private GameObject[] m_base_obj_broken;

    private Monster m_monster;

    public override void Load(Ship owner, int ship_obj_id, int pl_idx, int idx, int mast_idx, int mast_yard_idx, int level, int hp, int atk)
    {
        base.Load(owner, ship_obj_id, pl_idx, idx, mast_idx, mast_yard_idx, level, hp, atk);

        // モンスターのインスタンスを保存する
        m_monster = (Monster)m_owner;
    }

    public override Transform GetNodeTransform(BTL_NODE node)
    {
        // NONE (this version's node for the speech bubble) comes from the ship object itself, not the monster.
        if (node == BTL_NODE.NONE) { return base.GetNodeTransform(node); }

        // モンスター移動可能PPの場合 monster.GetNodeを参照する
        return m_monster != null ? m_monster.GetNodeTransform(node) : base.GetNodeTransform(node);
    }

    protected override void LoadShipObjectComponentWeapon()
    {
        // A weapon_id of 0 or below means no weapon component is added.
        if (m_cl_ship_obj_data.weapon_id > 0)
        {
            // オブジェとして砲台はモンスターに特化したオブジェ武器クラスを使用する
            var wp = gameObject.AddComponent<ShipObjectWeaponMonster>();

            // 武器IDをセットする
            wp.SetWeaponID(m_cl_ship_obj_data.weapon_id);
        }
    }

    public override void Exec()
    {
        ExecBase();

        // In PRODUCT mode the base update still runs, but components such as the weapon are not
        // ticked.
        if (BtlMain.GetBtlMain().m_mode == BATTLE_MODE.PRODUCT) { return; }

        foreach (var component in m_components) component.Exec();
    }

    /// <summary>
    /// モンスター武器の攻撃オーバーライド
    /// </summary>
    /// <param name="weapon_id">Weapon I.</param>
    /// <param name="atk_wait_time">Atk wait time.</param>
    public void SetAttackMonsterWeapon(int weapon_id, int atk_wait_time)
    {
        foreach (var com in m_components)
        {
            var ship_weapon = com as ShipObjectWeaponMonster;
            // Components of other types give null from the as-cast and are skipped.
            if (ship_weapon)
            {
                ship_weapon.SetAttackMonsterWeapon(weapon_id, atk_wait_time);
            }
        }
    }

    public override void Damage(BtlObject atk_object, ATK_TYPE atk_type, AttackData attack_data, AttackHitData hit_data, FlyObject fly_object, AttackParam attack_param, PassiveParam passive_param, float huki_rot_y, bool is_dot = false)
    {
        // For objects without the destroy facility IsLive is always true, so those always take the
        // hit.
        if (!IsLive()) return;

        // 被ダメージ処理
        base.Damage(atk_object, atk_type, attack_data, hit_data, fly_object, attack_param, passive_param, huki_rot_y, is_dot);

        // ノックバック無効でなければ
        if (!m_passive_param.knock_back_off)
        {
            // 被ダメーションを再生する
            m_monster.SetDamageMotion(atk_object);
        }
    }

    public override void DamageOnShip(int old_hp, int new_hp, int damage)
    {
        if (m_cl_ship_obj_data.no_hp == 0 && m_owner.IsAtkTarget()) // NO_HP設定ではない & モンスターはオブジェを一つしか持たないので、m_ship_obj == m_owner.m_ship_obj
        {
            // The whole damage amount is subtracted from the ship; old_hp and new_hp are not used
            // here.
            int hp = damage;
            BtlMain.GetBtlMain().GetShip(m_pl_idx, m_ship_idx).ChangeHP(-hp);
        }
    }

    public override void Dead(BtlObject atk_object)
    {
        // モンスター船OBJの場合のみ、死亡対応を行う
        if (m_cl_ship_obj_data.ship_obj_facility == SHIP_OBJ_FACILITY.MONSTER_OBJ_DESTROY)
        {
            base.Dead(atk_object);
        }
    }

    public override bool IsLive()
    {
        // モンスター船OBJの場合のみ、死亡対応を行う
        if (m_cl_ship_obj_data.ship_obj_facility == SHIP_OBJ_FACILITY.MONSTER_OBJ_DESTROY)
        {
            return base.IsLive();
        }
        // Without the destroy facility the object never counts as dead.
        return true;
    }

    protected override void LoadNode()
    {
        if (m_owner == null) return;

        List<GameObject> objs = new List<GameObject>();

        string name = transform.name;

        // Searches the owner's transform hierarchy, including inactive nodes, rather than a
        // separate model node.
        foreach (Transform node in m_owner.transform.GetComponentsInChildren<Transform>(true))
        {
            if (node.name.IndexOf(name + "hide") > -1)
                m_base_obj_normal = node.gameObject;
            else if (node.name.IndexOf(name + "broken") > -1)
            {
                node.gameObject.SetActive(false);
                objs.Add(node.gameObject);
            }
            else if (node.name.IndexOf(name + "roty") > -1) m_model_base_head = node.gameObject;
        }

        m_base_obj_broken = objs.ToArray();
    }

    public override void SetNormalModelActive(bool is_active)
    {
        if (m_base_obj_normal)
            m_base_obj_normal.SetActive(is_active);
        else
            gameObject.SetActive(is_active);
    }

    public override void SetBrokenModelActive(bool is_active)
    {
        foreach (var broken_obj in m_base_obj_broken)
            broken_obj.SetActive(is_active);
    }

}
