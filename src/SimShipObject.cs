/*
 * Makes one in-ship object tappable in the simulation view. LoadSimShipObject records the owning
 * ship, the object, the user object id, the slot and the object state, moves the GameObject to the
 * tap layer, and then builds a BoxCollider. ADD_NULL placeholders get a fixed cube. Other states
 * get a box sized from the object's grid footprint, and no collider is made when the object has no
 * level data. A tap on this object is passed on to the owning ship.
 */
using UnityEngine;

public class SimShipObject : SimTapObject
{
    // 船
    public SimShip m_sim_ship;

    // 船内オブジェ
    public ShipObject m_ship_object;

    // ユーザ船オブジェID
    public int m_user_ship_obj_id;

    // インデックス
    public int m_slot_id;

    // 当たり判定
    public BoxCollider m_ship_tap_col;

    // ShipObjの状態
    public SIM_SHIP_OBJECT_TYPE m_sim_ship_obj_type;

	/// <summary>
    /// タップ時のｺｰﾙﾊﾞｯｸ
    /// </summary>
	public override void OnTapEvent()
    {
		// The object has no tap handling of its own; every tap is treated as a tap on the owning
		// ship.
		m_sim_ship.OnTapEvent();
	}

    /// <summary>
    /// キャンセル
    /// </summary>
    public override void Cancel()
    {
    }

    /// <summary>
    /// 編集可能なShipObjか？
    /// </summary>
    public bool IsCanEdit()
    {
        // Only objects in the ADD state can be edited.
        return m_sim_ship_obj_type == SIM_SHIP_OBJECT_TYPE.ADD;
    }

    /// <summary>
    /// SimShipObjectを作成しているか
    /// </summary>
    public override bool IsSetOK()
    {
        return true;
    }

    /// <summary>
    /// SimShipObjectをロードする
    /// </summary>
    public void LoadSimShipObject(SimShip ship, ShipObject ship_object, int user_ship_obj_id, int slot_id, SIM_SHIP_OBJECT_TYPE type)
    {
        // Every ship object is registered with type SHIP_OBJECT and index 0; the actual slot is
        // kept in m_slot_id.
        Load(TAP_OBJ_TYPE.SHIP_OBJECT, 0);
        m_sim_ship = ship;
        m_ship_object = ship_object;
        m_user_ship_obj_id = user_ship_obj_id;
        m_slot_id = slot_id;
        m_sim_ship_obj_type = type;

        // 当たり判定用レイヤー
        gameObject.layer = LayersDefine.TAP_OBJECT;

        // This must run after the fields above are set, because the collider size depends on
        // m_sim_ship_obj_type and m_ship_object.
        LoadCollider();
    }

    /// <summary>
    /// コライダーをロード
    /// </summary>
    private void LoadCollider()
    {
        // サイズ
        if( m_sim_ship_obj_type != SIM_SHIP_OBJECT_TYPE.ADD_NULL )
        {
            if( m_ship_object.m_cl_level_data != null )
            {
                // The footprint is the grid width and height multiplied by the cell size, with a
                // fixed height of 5.
                float x = m_ship_object.m_cl_level_data.grid_range_w * BtlDef.CELL_SIZE;
                float y = 5f;
                float z = m_ship_object.m_cl_level_data.grid_range_h * BtlDef.CELL_SIZE;
                Vector3 size = new Vector3( x, y, z );
                SetSizePos( size );
            }
        }
        else
        {
            // ただのパネルはどんなにレベルが変わっても変わらないはずなので大雑把に設定
            Vector3 size = Vector3.one * SimDef.SHIP_OBJECT_ADD_SIZE * BtlDef.CELL_SIZE;
            SetSizePos( size );
        }
        
    }

    /// <summary>
	/// サイズとポジションの設定
	/// </summary>
	/// <param name="size"></param>
	private void SetSizePos(Vector3 size)
	{
        // An existing collider is reused, so calling this again only resizes it instead of adding
        // a second one.
        if(m_ship_tap_col == null)
        {
		    m_ship_tap_col = gameObject.AddComponent<BoxCollider>();
        }

		m_ship_tap_col.size = size;

        Vector3 pos = Vector3.zero;
        // The center is raised by half the height so the box's bottom sits at the object's origin
        // instead of being split by it.
        pos.y = size.y / 2.0f;
        m_ship_tap_col.center = pos;
	}
}
