/*
 * Holds a pool of resource on a ship object and pays it out as the object loses HP. Load fetches
 * the resource data and finds a child whose name contains "amount"; its starting local height
 * marks a full gauge. SetBeginingAmount fills the pool. Each hit that is not KAIHUKU recomputes
 * the remaining amount from the HP ratio, credits the drop to player m_pl_idx, and lowers the
 * gauge.
 */
using UnityEngine;

// 船オブジェ：資源型
public class ShipObjectResource : ShipObjectComponent
{
    private ShipObjectResourceData res_data;
    private int amountBegining; // 取得できる資源の初期値
    private int amountCrnt; // 現在残っている資源量
    private Transform m_amount_node;
    private float m_amount_max;

    public override void Load()
    {
        base.Load();

        res_data = DataTableManager.GetData<ShipObjectResourceData>((int)(m_ship_obj_data.resource_id));

        if (res_data == null)
        {
            string error = string.Format("Resource data is null.\nSHIP_OBJECT_ID:{0}, SHIP_OBJ_RES_ID:{1}", m_ship_obj.m_ship_obj_id, m_ship_obj_data.resource_id);
            Debug.LogError(error);
        }

        foreach (Transform node in GetComponentsInChildren<Transform>(true))
        {
            if (node.name.IndexOf("amount") > -1)
            {
                m_amount_node = node;
                // This starting height is the full-gauge value that ChangeAmountNode scales by the
                // HP ratio.
                m_amount_max = m_amount_node.transform.localPosition.y;
                break;
            }
        }
    }

    public RESOURCE_TYPE GetResourceType()
    {
        return res_data.res_type;
    }

    public void SetBeginingAmount(int value)
    {
        amountBegining = value;
        amountCrnt = amountBegining;
    }

    public override void Init(int ship_idx)
    {
        base.Init(ship_idx);
    }


    public override void Damage(BtlObject atk_object, ATK_TYPE atk_type, AttackData attack_data, AttackHitData hit_data, AttackParam attack_param, float huki_rot_y)
    {
        // Hits with damage type KAIHUKU are ignored entirely.
        if (hit_data.damage_type == DAMAGE_TYPE.KAIHUKU) { return; }

        base.Damage(atk_object, atk_type, attack_data, hit_data, attack_param, huki_rot_y);

		float percent = m_ship_obj.GetHP() / m_ship_obj.GetMaxHP();
		// Rounded up. For example, with 100 starting and a ratio of 0.125, 12.5 becomes 13
		// remaining, and 87 is credited if 100 remained.
		int new_amount = (int)Mathf.Ceil(percent * amountBegining);
		int add_amount = amountCrnt - new_amount;

		BtlMain.GetBtlMain().m_game_param.ChangeGotResourceAmount(m_pl_idx, res_data.res_type, add_amount);
		amountCrnt = new_amount;

		ChangeAmountNode(percent);
	}

    public void GetBeginingAmount(out RESOURCE_TYPE type, out int value)
    {
        type = res_data.res_type;
        value = amountBegining;
    }

    public void GetCurrentAmount(out RESOURCE_TYPE type, out int value)
    {
        type = res_data.res_type;
        value = amountCrnt;
    }

    private void ChangeAmountNode(float ratio)
    {
        if (m_amount_node)
        {
            ratio = Round(ratio);
            Vector3 pos = m_amount_node.transform.localPosition;
            pos.y = m_amount_max * ratio;
            m_amount_node.transform.localPosition = pos;
        }
    }

    private static float Round(float value, int digit = -1)
    {
        // With the default digit of -1 this rounds to one decimal: 0.46 becomes 4.6, rounds to 5,
        // and times 0.1 gives 0.5.
        float ten_float = value * Mathf.Pow(10, -digit);
        float rounded = Mathf.Round(ten_float);
        return Mathf.Pow(10, digit) * rounded;
    }
}
