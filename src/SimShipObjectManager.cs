/*
 * Places ship objects on a simulated ship's model. Load first runs LoadNode, which walks every
 * child Transform of the model and files each one into fixed-size node arrays by exact name, plus
 * a flag node found by substring. LoadShipObject then needs those arrays. It fills the five base
 * nodes with ShipObjectBasic components taken from the ship's level data. It then creates prefab
 * instances for each user-added slot, parents each one under a node, and records it in
 * m_add_ship_object_dic by slot index. UpdateShipObject later replaces one entry in that
 * dictionary, reusing its node and module index.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * SimShipManager
 */
public class SimShipObjectManager : MonoBehaviour
{
    // 自身のShip
    public SimShip m_ship;

    // 複製エフェクト
    public BtlEffect m_play_effect;

    // シミュレーション上の船に対しての各ノード
    public Transform[] m_all_trans;
    /// <summary>
    /// These arrays are sized in LoadNode to match the lengths of the BtlFunc name tables; entries
    /// stay null when the model has no node with that name.
    /// </summary>
    public Transform[] m_base_obj_node_trans;
    public Transform[] m_ship_obj_node_trans;
    public Transform[] m_cannon_node_trans;
    public Transform[] m_mast_node_trans;
    public Transform[] m_ram_node_trans;
    public Transform m_flag_node_trans;

    // 一つ目の外見追加されたオブジェSlot
    public Dictionary<int, ShipObject> m_add_ship_object_dic;

    /// <summary>
    /// 複製エフェクトのID
    /// </summary>
    public int m_eff_idx = -1;
    public int m_eff_uniq = -1;

    /// <summary>
    /// ロード
    /// </summary>
    public void Load(SimShip ship)
    {
        m_ship = ship;

        // 各Nodeをアタッチ
        LoadNode();

        // シップオブジェの読み込み
        LoadShipObject();
    }

    //　Nodeをロード
    private void LoadNode()
    {
        // The sizes 5, 31, 14, 3 and 1 must match the loop bounds below and the BtlFunc name
        // tables.
        m_base_obj_node_trans = new Transform[5];
        m_ship_obj_node_trans = new Transform[31];
        m_cannon_node_trans = new Transform[14];
        m_mast_node_trans = new Transform[3];
        m_ram_node_trans = new Transform[1];

        // 存在するTransformから該当データを探す
        m_all_trans = m_ship.m_ship_model.m_mdl.GetComponentsInChildren<Transform>(true);
        // If two transforms share a node name, the one found later in the hierarchy order replaces
        // the earlier one.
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

            // 目印
            if (trans.name.IndexOf(BtlFunc.s_btl_flag) > -1)
            {
                // This is a substring match, and each later match overwrites the earlier one, so
                // the last matching transform wins.
                m_flag_node_trans = trans;
            }
        }
    }

    /// <summary>
    /// シップオブジェの読み込み
    /// </summary>
    void LoadShipObject()
    {
        SvShipAllData svShipAllData = SimFunc.GetShipAllData(m_ship.m_user_ship_id);

        // 固定パネルの読み込み
        LoadShipObjectBase(svShipAllData);

        //　追加パネルの読み込み
        LoadShipObjectAdd(svShipAllData);
    }

    /// <summary>
    /// 固定パネルのオブジェ
    /// </summary>
    void LoadShipObjectBase(SvShipAllData sad)
    {
        // ５つの固定Nodeについて
        for (int i = 0; i < 5; i++)
        {
            // 固定パネルのNodeがあるか
            Transform node_trans = m_base_obj_node_trans[i];
            // Skips a base slot when the model has no node for it.
            if (node_trans == null)
            {
                continue;
            }

            // Keeps the level within 1 to the ship's maximum so the level table lookup stays in
            // range.
            int level = Mathf.Clamp(sad.level, 1, ShipUtil.GetShipLevelMax(sad.ship_id));

            ClShipLevelData clship = DataTableManager.GetLevelData<ClShipLevelData>(sad.ship_id, level);

            int obj_id = clship.base_obj[i];
            // A negative id means no object is placed on this base slot.
            if (obj_id < 0)
            {
                continue;
            }
            
            // sitipobjに足す
            ShipObject ship_obj = node_trans.gameObject.AddComponent<ShipObjectBasic>();
            // The component is added directly to the node; the base slot number i is passed as its
            // index.
            ship_obj.Load(null, obj_id, 0, i, -1, -1, level, 0, 0);
        }
    }
    
    /// <summary>
    /// 追加パネルのオブジェ
    /// </summary>
    void LoadShipObjectAdd(SvShipAllData sad)
    {
        // Module indices 0–4 belong to the base slots, so added objects are numbered from 5.
        int module_idx = 5;

        m_add_ship_object_dic = new Dictionary<int, ShipObject>();

        // スロットｲﾝﾃﾞｯｸｽとﾅｲﾝ取り用ﾉｰﾄﾞｲﾝﾃﾞｯｸｽは別物。
        // ｽﾛｯﾄｲﾝﾃﾞｯｸｽからﾅｲﾝ取り用ﾉｰﾄﾞを決定するのには、衝角のﾉｰﾄﾞの扱いがややこしいので順に呼び出していく
        int ram_node_idx = 0;

        // 追加Nodeについて
        for (int index = 0; index < SimDef.SHIP_OBJ_MAX; index++)
        {
            // 船オブジェ情報の取得
			SvShipObjectOne slot_obj_data = GetShipObjectFromSlotIndex(index);

			if ( slot_obj_data != null ) {

                // 使われていないスロットは検索しない
                int slot_obj_id = slot_obj_data.obj_id;
                // An id of 0 or less means the slot is empty.
                if (slot_obj_id <= 0)
                {
                    continue;
                }

                // ひとつ外見追加を表示すれば、コスト、HP、ﾚｰﾀﾞｰの増減処理は行える

                // スロットｲﾝﾃﾞｯｸｽからﾅｲﾝ取り用ﾉｰﾄﾞを決定する
                int node_idx = index - ram_node_idx;

                // ﾅｲﾝ取り用ﾉｰﾄﾞの取得
                // 衝角であればﾉｰﾄﾞは衝角用のﾉｰﾄﾞを使用しなければならないので
				Transform node_trans = null;
                if (ShipObject.IsRam(slot_obj_id))
                {
                    if (m_ram_node_trans.Length > ram_node_idx)
                    {
                        node_trans = m_ram_node_trans[ram_node_idx];
                        ram_node_idx++;
                    }
                    else
                    {
                        Debug.LogWarning(string.Format("衝角があるのに,衝角用ノードが存在しません. ship_id:{0}", m_ship.m_ship_id));
                        // Debug.Break pauses the player in the editor so the missing ram node is
                        // noticed.
                        Debug.Break();

                        // やむを得ず本来の位置に配置
                        node_trans = m_ship_obj_node_trans[node_idx];
                    }
                }
                else
                {
                    node_trans = m_ship_obj_node_trans[node_idx];
                }


                // ShipObjectを作成
                ShipObject ship_object = AddShipObject(slot_obj_id, module_idx, -1, -1, slot_obj_data.level, slot_obj_data.hp, slot_obj_data.atk);
                // If the object or its node is missing, the object is neither recorded nor
                // counted, and module_idx stays the same.
                if (ship_object && node_trans)
                {
                    // 作成したオブジェを配置
					m_add_ship_object_dic.Add(index, ship_object);
                    SetDefault(ship_object, node_trans);

                    // 作成したオブジェのモデルを適用
                    SetActiveShipObjModel(ship_object);

                    module_idx++;
                }
            }
        }
    }

	/// <summary>
	/// 指定スロットの外見追加を更新する（オブジェの作り直し割り当てし直し）
	/// </summary>
	public void UpdateShipObject( SvShipObjectOne obj_data ) {

		// すでにあるオブジェを破棄してｵﾌﾞｼﾞｪ情報を所得
		ShipObject work = m_add_ship_object_dic[obj_data.index];

		// The old object's module index and parent node are saved before it is destroyed, so the
		// replacement goes in the same place.
		int module_idx = work.m_index;
		Transform node_trans = work.transform.parent;

        GameObject.Destroy(work.gameObject);

        // The dictionary indexer above throws if this slot was never recorded.
        m_add_ship_object_dic.Remove( obj_data.index );

        // ShipObjectを作成
        ShipObject ship_object = AddShipObject(
            obj_data.obj_id, module_idx,
            -1, -1,
            obj_data.level, obj_data.hp, obj_data.atk);

        if (ship_object && node_trans)
        {
            // 作成したオブジェを配置
            m_add_ship_object_dic.Add( obj_data.index, ship_object );
            SetDefault(ship_object, node_trans);

            // 作成したオブジェのモデルを適用
            SetActiveShipObjModel(ship_object);
        }
	}


    /// <summary>
    /// シミュレーション上の船の、対応するNodeの位置と角度にシップオブジェを配置する
    /// </summary>
    void SetDefault(ShipObject ship_obj, Transform node)
    {
        // The object is parented first and then moved to the node's world position, and its local
        // rotation is reset so it takes the node's orientation.
        ship_obj.transform.parent = node;
        ship_obj.transform.position = node.position;
        ship_obj.transform.localRotation = Quaternion.identity;
    }

    /// <summary>
    /// モデルを表示
    /// </summary>
    void SetActiveShipObjModel(ShipObject ship_obj)
    {
        ship_obj.SwitchModelActive(true);
    }


	/// <summary>
	/// ｽﾛｯﾄインデックスから、船オブジェ情報の取得
	/// </summary>
	public SvShipObjectOne GetShipObjectFromSlotIndex(int slot_index) {

		SvShipObjectOne so = null;
		
		// Reads the live user data for this ship, so results reflect any updates since Load.
		SvShipAllData sd = UserDataManager.Ships[m_ship.m_user_ship_id];

		if( sd != null ) {	// 指定船は処置運行船
			
			// 指定スロットインデックスの船オブジェ情報を見つける
			foreach( SvShipObjectOne data in sd.objdata ) { 

				// null設定のデータがあった場合は飛ばす(ありえないはず)
				if( data == null ) { continue; }
				
				// Returns the first entry whose index matches, or null when none does.
				if (data.index == slot_index) {
					so = data;
					break;
				}
			}

		}

		return so;
	}
    
    /// <summary>
    /// ShipObject追加
    /// </summary>
    ShipObject AddShipObject(int obj_id, int obj_idx, int mast_idx, int mast_yard_idx, int level, int hp, int atk)
    {
        // 船オブジェインスタンス化
        GameObject perfab = Resources.Load("Prefabs/ShipObject") as GameObject;
        // The prefab is loaded from Resources on every call.
        GameObject shipobj_obj = SceneManager.Instantiate(perfab) as GameObject;
        if (shipobj_obj != null)
        {
            ShipObject shipobj = shipobj_obj.GetComponent<ShipObject>();
            shipobj.Load(null, obj_id, 0, obj_idx, mast_idx, mast_yard_idx, level, hp, atk);
            return shipobj;
        }
        else
        {
            // A failed instantiate gives null, which the callers check before placing anything.
            return null;
        }

    }
}
