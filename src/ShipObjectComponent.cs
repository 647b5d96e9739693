/*
 * Abstract base for behaviours attached next to a ShipObject. Load copies that object's data,
 * player index and ship index, and Init replaces the ship index. Subclasses override Exec, Damage,
 * ObjectDestroy and the target queries, which by default do nothing or report no target.
 */
using UnityEngine;

[RequireComponent(typeof(ShipObject))]
public abstract class ShipObjectComponent : MonoBehaviour
{
    public ShipObject m_ship_obj; // 自身の船オブジェクト

    protected ClShipObjectData m_ship_obj_data; // 自身の船オブジェデータ
    protected int m_pl_idx; // プレイヤーインデックス
    protected int m_ship_idx; // 自身の船インデックス

    public virtual void Load()
    {
        m_ship_obj = GetComponent<ShipObject>();
        m_ship_obj_data = m_ship_obj.m_cl_ship_obj_data;
        m_pl_idx = m_ship_obj.m_pl_idx;
        m_ship_idx = m_ship_obj.m_ship_idx;
    }

    public virtual void Init(int ship_idx)
    {
        m_ship_idx = ship_idx;
    }

    public virtual void Exec() { }

    public virtual void Damage(BtlObject atk_object, ATK_TYPE atk_type, AttackData attack_data, AttackHitData hit_data, AttackParam attack_param, float huki_rot_y) { }

    public virtual void ObjectDestroy() { }

    // ターゲットを探す
    public virtual bool ExistTarget()
    {
        return false;
    }
    public virtual BtlObject FindTarget()
    {
        return null;
    }
    public virtual BtlObject GetTarget()
    {
        return null;
    }
}
