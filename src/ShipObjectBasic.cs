/*
 * Fixed-facility ship object that loads no model of its own and instead uses pieces found by name
 * inside the owner ship's model. Nodes whose names contain this object's transform name plus
 * "hide" become the normal model, and nodes with "broken" are collected and hidden. A node with
 * "roty" becomes m_model_base_head. After Load, objects without ram data get a tap box collider
 * sized from level data, and Dead disables that collider.
 */
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// 船オブジェ：施設型
/// 船の設備オブジェクト。固定で配置する。
/// </summary>
public class ShipObjectBasic : ShipObject
{
    private GameObject m_base_obj_normal;
    private GameObject[] m_base_obj_broken;

    private BoxCollider m_box; // タップできるようにするためのコライダー

    /// <summary>
    /// Always reports true, marking this subclass as a basic facility.
    /// </summary>
    public override bool IsBasicFacility
    {
        get
        {
            return true;
        }
    }

	/// <summary>
	/// Left empty, so no separate model is loaded; the visuals come from the nodes LoadNode finds.
	/// </summary>
	protected override void LoadModel()
	{
	}

    protected override void LoadNode()
    {
        if (m_owner == null) return;

        List<GameObject> objs = new List<GameObject>();

        string name = transform.name;

        // The true argument includes inactive nodes, so pieces that are already hidden are still
        // found. Matching is by substring, so for an object named "gun1" a node "gun1hide_a"
        // matches. "hide" is tested before "broken". When several nodes match "hide" or "roty",
        // the last one visited wins.
        foreach (Transform node in m_owner.GetMdlNode().GetComponentsInChildren<Transform>(true))
        {
            if (node.name.IndexOf(name + "hide") > -1)
                m_base_obj_normal = node.gameObject;
            else if (node.name.IndexOf(name + "broken") > -1)
            {
                // Broken pieces start hidden until SetBrokenModelActive turns them on.
                node.gameObject.SetActive(false);
                objs.Add(node.gameObject);
            }
            else if (node.name.IndexOf(name + "roty") > -1) m_model_base_head = node.gameObject;
        }

        m_base_obj_broken = objs.ToArray();
    }

    public override void SetNormalModelActive(bool is_active)
    {
        // Falls back to toggling this whole object when no "hide" node was found.
        if (m_base_obj_normal)
            m_base_obj_normal.SetActive(is_active);
        else
            gameObject.SetActive(is_active);
    }

    public override void SetBrokenModelActive(bool is_active)
    {
        // With no broken nodes found this does nothing.
        foreach (GameObject broken_obj in m_base_obj_broken)
            broken_obj.SetActive(is_active);
    }

    public override void Load(Ship owner, int ship_obj_id, int pl_idx, int idx, int mast_idx, int mast_yard_idx, int level, int hp, int atk)
    {
        base.Load(owner, ship_obj_id, pl_idx, idx, mast_idx, mast_yard_idx, level, hp, atk);

        // 当たり判定型じゃない場合はタップコライダーをつける
        if (m_cl_ship_obj_data.ram_id == SHIP_OBJ_RAM_ID.NONE)
            CreateTapCollider();
    }

    public override void Dead(BtlObject atk_object)
    {
        base.Dead(atk_object);

        if (m_box != null)
        {
            m_box.enabled = false;
        }
    }

    public override void PlayAnimation(string animation_name)
    {
        // モーションが設定されていなければ終了する
        if (animation_name == "none") { return; }

        // アニメーションを再生する
        if (gameObject.GetComponent<Animation>() != null && gameObject.GetComponent<Animation>().GetClip(animation_name) != null) 
        {
            gameObject.GetComponent<Animation>()[animation_name].time = 0.0f;
            gameObject.GetComponent<Animation>().Play(animation_name);
        }
    }

    /// <summary>
    /// タップできるようにコライダーをつける
    /// </summary>
    private void CreateTapCollider()
    {
        Vector3 size = GetTapColliderSize();
        // A zero size from level data means no tap collider is made, so m_box stays null and Dead
        // skips it.
        if (size == Vector3.zero) { return; }

        m_box = gameObject.AddComponent<BoxCollider>();
        m_box.size = size;
        m_box.center = GetTapColliderOffset();

        m_box.gameObject.layer = 9;
    }

    /// <summary>
    /// タップ判定用コライダーのサイズを取得する
    /// </summary>
    /// <returns>The tap collider size.</returns>
    private Vector3 GetTapColliderSize()
    {
        return new Vector3(m_cl_level_data.tap_col_size_x, m_cl_level_data.tap_col_size_y, m_cl_level_data.tap_col_size_z);
    }

    /// <summary>
    /// タップ判定用コライダーのオフセットを取得する
    /// </summary>
    /// <returns>The tap collider offset.</returns>
    private Vector3 GetTapColliderOffset()
    {
        return new Vector3(
            m_cl_level_data.tap_col_offset_x,
            m_cl_level_data.tap_col_offset_y,
            m_cl_level_data.tap_col_offset_z
        );
    }
}
