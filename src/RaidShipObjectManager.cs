/*
 * Attaches ship-part components to named child transforms of a raid ship's model. Load stores the
 * ship, then LoadNode scans the model's transforms once and fills fixed-size node arrays by
 * matching names against the BtlFunc name tables. LoadShipObject then places the parts: base parts
 * go straight onto base nodes as components, and added parts are instantiated from a prefab and
 * reparented under ship or ram nodes. Added parts are recorded in m_add_ship_object_dic by server
 * slot index, and UpdateShipObject uses it later to replace a part in place, so Load must run
 * first.
 */
using System.Collections.Generic;
using UnityEngine;

public class RaidShipObjectManager : MonoBehaviour
{
    public RaidShip m_ship;

    public BtlEffect m_play_effect;

    /// <summary>
    /// Holds every Transform under the model, inactive ones and the model root included, as
    /// returned by GetComponentsInChildren with includeInactive set to true.
    /// </summary>
    public Transform[] m_all_trans;
    public Transform[] m_base_obj_node_trans;
    public Transform[] m_ship_obj_node_trans;
    public Transform[] m_cannon_node_trans;
    public Transform[] m_mast_node_trans;
    public Transform[] m_ram_node_trans;
    public Transform m_flag_node_trans;
    /// <summary>
    /// Keyed by SvShipObjectOne.index (the server slot number); a slot appears here only when both
    /// its part and its node exist, and base parts are never added.
    /// </summary>
    public Dictionary<int, ShipObject> m_add_ship_object_dic;
    public int m_eff_idx = -1;
    public int m_eff_uniq = -1;

    /// <summary>
    /// LoadNode must come first because every placement step reads the node arrays it fills.
    /// </summary>
    public void Load(RaidShip ship)
    {
        m_ship = ship;

        LoadNode();

        LoadShipObject();
    }

    private void LoadNode()
    {
        // The arrays are rebuilt on each call, so a slot whose name is not found stays null; their
        // lengths match the loop bounds below.
        m_base_obj_node_trans = new Transform[5];
        m_ship_obj_node_trans = new Transform[31];
        m_cannon_node_trans = new Transform[14];
        m_mast_node_trans = new Transform[3];
        m_ram_node_trans = new Transform[1];

        m_all_trans = m_ship.m_ship_model.m_mdl.GetComponentsInChildren<Transform>(true);
        // Within one table the break stops at the first matching name, but a single transform can
        // still fill slots in several tables. If two children share a name, the later one in
        // traversal order wins.
        foreach (Transform trans in m_all_trans)
        {
            for (int i = 0; i < 5; i++)
            {
                if (trans.name == BtlFunc.s_btl_base_obj_node_name[i])
                {
                    m_base_obj_node_trans[i] = trans;
                    break;
                }
            }
            for (int i = 0; i < 31; i++)
            {
                if (trans.name == BtlFunc.s_btl_ship_obj_node_name[i])
                {
                    m_ship_obj_node_trans[i] = trans;
                    break;
                }
            }
            for (int i = 0; i < 14; i++)
            {
                if (trans.name == BtlFunc.s_btl_cannon_node_name[i])
                {
                    m_cannon_node_trans[i] = trans;
                    break;
                }
            }
            for (int i = 0; i < 3; i++)
            {
                if (trans.name == BtlFunc.s_btl_mast_node_name[i])
                {
                    m_mast_node_trans[i] = trans;
                    break;
                }
            }
            for (int i = 0; i < 1; i++)
            {
                if (trans.name == BtlFunc.s_btl_ram_node_name[i])
                {
                    m_ram_node_trans[i] = trans;
                    break;
                }
            }

            // The flag node is matched by substring rather than equality, and the last matching
            // transform in traversal order is kept.
            if (trans.name.IndexOf(BtlFunc.s_btl_flag) > -1)
            {
                m_flag_node_trans = trans;
            }
        }
    }

    private void LoadShipObject()
    {
        SvShipAllData ship_all_data = m_ship.m_ship_all_data;

        LoadShipObjectBase(ship_all_data);

        //ここで追加
        LoadShipObjectAdd(ship_all_data);
    }

    /// <summary>
    /// Each base node found gets a ShipObjectBasic added directly to its GameObject; slot i of the
    /// level data's base_obj array goes with node i.
    /// </summary>
    private void LoadShipObjectBase(SvShipAllData sad)
    {
        for (int i = 0; i < 5; i++)
        {
            Transform node_trans = m_base_obj_node_trans[i];
            if (node_trans == null)
            {
                continue;
            }

            //基本ship_obj設定
            int level = Mathf.Clamp(sad.level, 1, ShipUtil.GetShipLevelMax(sad.ship_id));
            ClShipLevelData base_param = DataTableManager.GetLevelData<ClShipLevelData>(sad.ship_id, level);
            int base_id = base_param.base_obj[i];
            // A negative id leaves that base node without a part.
            if( 0 > base_id )
            {
                continue;
            }

            ShipObject ship_obj = node_trans.gameObject.AddComponent<ShipObjectBasic>();
            // Base parts take obj indices 0–4 from i, which is why added parts start numbering at
            // 5.
            ship_obj.Load(null, base_id, 0, i, -1, -1, level, 0, 0);
        }
    }

    private void LoadShipObjectAdd(SvShipAllData sad)
    {
        // Starts after the base indices and rises only when a part is actually attached, so
        // indices stay consecutive even when slots are skipped.
        int new_index = 5;

        m_add_ship_object_dic = new Dictionary<int, ShipObject>();

        // Counts rams placed so far. It is both the next ram node index and the offset subtracted
        // from the slot number for ship nodes. For example, slot 0 holding a ram uses ram node 0
        // and ram_calc becomes 1; slot 1 holding a cannon then gets node_index 1 − 1 = 0.
        int ram_calc = 0;
        // Slots are looked up by slot number, so placement follows slot order, not the order of
        // entries in objdata.
        for (int i = 0; i < SimDef.SHIP_OBJ_MAX; i++)
        {
            SvShipObjectOne svsod = GetShipObjectFromSlotIndex(i);
            if (svsod == null)
            {
                continue;
            }

            int obj_id = svsod.obj_id;
            if (obj_id <= 0)
            {
                continue;
            }
            int node_index = i - ram_calc;

            Transform node_trans = null;
            if (ShipObject.IsRam(obj_id))
            {
                if (m_ram_node_trans.Length > ram_calc)
                {
                    node_trans = m_ram_node_trans[ram_calc];
                    ram_calc++;
                }
                else
                {
                    // With no ram node left, this logs a warning and pauses the editor in play
                    // mode through Debug.Break. It then falls back to the ship node at node_index
                    // without incrementing ram_calc.
                    Debug.LogWarning(string.Format("衝角があるのに,衝角用ノードが存在しません. ship_id:{0}", m_ship.m_ship_id));
                    Debug.Break();
                    node_trans = m_ship_obj_node_trans[node_index];
                }
            }
            else
            {
                node_trans = m_ship_obj_node_trans[node_index];
            }

            ShipObject ship_obj = AddShipObject(obj_id, new_index, -1, -1, svsod.level, svsod.hp, svsod.atk);
            // The part is parented, shown and recorded only when both the instance and the node
            // exist.
            if (ship_obj && node_trans)
            {
                m_add_ship_object_dic.Add(i, ship_obj);

                SetDefault(ship_obj, node_trans);

                SetActiveShipObjModel(ship_obj);

                new_index++;
            }
        }
    }

    /// <summary>
    /// Precondition: obj_data.index must be a key in the dictionary, or the indexer throws
    /// KeyNotFoundException. The replacement keeps the old part's m_index and parent node but takes
    /// the new id, level, hp and atk. If creation fails, the slot is left out of the dictionary.
    /// </summary>
    public void UpdateShipObject(SvShipObjectOne obj_data)
    {
        ShipObject ship_obj = m_add_ship_object_dic[obj_data.index];
        int obj_idx = ship_obj.m_index;
        Transform node_trans = ship_obj.transform.parent;

        GameObject.Destroy(ship_obj.gameObject);

        m_add_ship_object_dic.Remove(obj_data.index);

        ship_obj = AddShipObject(obj_data.obj_id, obj_idx, -1, -1, obj_data.level, obj_data.hp, obj_data.atk);
        if (ship_obj && node_trans)
        {
            m_add_ship_object_dic.Add(obj_data.index, ship_obj);

            SetDefault(ship_obj, node_trans);

            SetActiveShipObjModel(ship_obj);
        }
    }

    // パーツの位置を各ノードに合わせる
    private void SetDefault(ShipObject ship_obj, Transform node)
    {
        // Assigning parent keeps the world transform, so the position is then snapped to the node
        // and the local rotation reset to the node's orientation. Scale is not reset.
        ship_obj.transform.parent = node;
        ship_obj.transform.position = node.position;
        ship_obj.transform.localRotation = Quaternion.identity;
    }

    // パーツを表示する
    private void SetActiveShipObjModel(ShipObject ship_obj)
    {
        ship_obj.SwitchModelActive(true);
    }

    /// <summary>
    /// Linear search returning the first entry whose index matches; returns null when the ship has
    /// no data or no entry matches.
    /// </summary>
    public SvShipObjectOne GetShipObjectFromSlotIndex(int slot_index)
    {
        SvShipAllData sad = m_ship.m_ship_all_data;
        if (sad != null)
        {
            foreach (SvShipObjectOne sod in sad.objdata)
            {
                if (sod != null && sod.index == slot_index)
                {
                    return sod;
                }
            }
        }
        return null;
    }

    private ShipObject AddShipObject(int obj_id, int obj_idx, int mast_idx, int mast_yard_idx, int level, int hp, int atk)
    {
        // Loads the prefab from Resources on every call and returns null if the instantiated
        // object is not a GameObject.
        GameObject res = Resources.Load("Prefabs/ShipObject") as GameObject;
        GameObject go = SceneManager.Instantiate(res) as GameObject;
        if (null != go)
        {
            ShipObject ship_obj = go.GetComponent<ShipObject>();
            ship_obj.Load(null, obj_id, 0, obj_idx, mast_idx, mast_yard_idx, level, hp, atk);

            return ship_obj;
        }

        return null;
    }
}
