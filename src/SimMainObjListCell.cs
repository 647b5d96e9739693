/*
 * Fills one list cell describing a ship object at a given ship level: name, icon, HP, an effect
 * value, weapon range, attack interval and caption. SetupInfo looks up server data, level data,
 * client data and, when the object has a weapon, weapon data, then hands each to a setter. The
 * range, interval and caption rows are hidden when their data is missing, and the effect row is
 * shown only for attack, trap and resource objects. Tank capacities come from the ship's level
 * data, not the object's.
 */
using UnityEngine;

public class SimMainObjListCell : MonoBehaviour
{
    [SerializeField]
    private UILabel m_obj_name;

    [SerializeField]
    private SimShipObjectIcon m_ship_obj_icon;

    [SerializeField]
    private UILabel m_open_level_label;

    [SerializeField]
    private UILabel m_obj_caption;

    [SerializeField]
    private UILabel m_hp_title;

    [SerializeField]
    private UILabel m_hp_txt;

    [SerializeField]
    private UILabel m_eff_title;

    [SerializeField]
    private UILabel m_eff_txt;

    [SerializeField]
    private UILabel m_range_title;

    [SerializeField]
    private UILabel m_range_txt;

    [SerializeField]
    private UILabel m_interval_title;

    [SerializeField]
    private UILabel m_interval_txt;

    public void SetupInfo(int obj_id, int ship_level, int ship_id)
    {
        SvShipObjectData svd = null;
        SvShipObjectLevelData svLvdata = null;

        ClShipObjectData cld = null;
        ShipObjectWeaponData weap_data = null;

        // When obj_id is 0 or less, every lookup is skipped and all four data references stay
        // null.
        if(obj_id > 0)
        {
            svd = BaseDataManager.GetSvShipObjectData(obj_id);
            svLvdata = BaseDataManager.GetSvShipObjectLevelData(obj_id, ship_level);
            cld = DataTableManager.GetData<ClShipObjectData>(obj_id);

            // Weapon data is looked up only when the object has a positive weapon_id; otherwise
            // the range and interval rows are hidden.
            if(cld.weapon_id > 0)
            {
                weap_data = DataTableManager.GetData<ShipObjectWeaponData>(cld.weapon_id);
            }
        }

        // The icon is keyed by obj_id and ship_level, so the object's displayed level follows the
        // ship's level.
        SetName(svd);
        SetIcon(obj_id, ship_level);
        SetHP(svLvdata);
        SetEffValue(cld, svLvdata, ship_level, ship_id);
        SetRange(weap_data);
        SetInterval(weap_data);
        SetCaption(cld);
    }

    private void SetName(SvShipObjectData obj_data)
    {
        if (m_obj_name != null)
        {
            m_obj_name.text = obj_data.obj_name;
        }
    }

    private void SetIcon(int obj_id, int obj_level)
    {
        if (m_ship_obj_icon != null)
        {
            m_ship_obj_icon.SetTexture(obj_id, obj_level);
        }
    }

    private void SetHP(SvShipObjectLevelData obj_level_data)
    {
        m_hp_title.text = Localization.Get("SHIP_OBJ_HP");
        m_hp_txt.text = obj_level_data.hp.ToString();
    }

    private void SetEffValue(ClShipObjectData cl_obj_data, SvShipObjectLevelData obj_level_data, int ship_level, int ship_id)
    {
        bool isOn = false;

        // Only attack (defense cannon), trap and resource objects show an effect row.
        if (cl_obj_data.ship_obj_type == SHIP_OBJ_TYPE.ATTACK || cl_obj_data.ship_obj_type == SHIP_OBJ_TYPE.TRAP || cl_obj_data.ship_obj_type == SHIP_OBJ_TYPE.RESOURCE)
        {
            isOn = true;
        }

        // Title and value are toggled together so a hidden row leaves no stray label.
        m_eff_title.gameObject.SetActive(isOn);
        m_eff_txt.gameObject.SetActive(isOn);

        if (isOn)
        {
            m_eff_title.text = GetEffTitle(cl_obj_data);
            // The value passes through GetEffValue, which picks a tank capacity or the attack
            // value.
            m_eff_txt.text = GetEffValue(cl_obj_data, obj_level_data, ship_level, ship_id).ToString();
        }
    }

    private string GetEffTitle(ClShipObjectData cl_obj_data)
    {
        string eff_title = string.Empty;

        if (cl_obj_data != null)
        {
            // Attack and trap share the attack title, and resource objects show a capacity title.
            if (cl_obj_data.ship_obj_type == SHIP_OBJ_TYPE.ATTACK || cl_obj_data.ship_obj_type == SHIP_OBJ_TYPE.TRAP)
            {
                eff_title = Localization.Get("SHIP_OBJ_ATK");
            }
            else if (cl_obj_data.ship_obj_type == SHIP_OBJ_TYPE.RESOURCE)
            {
                eff_title = Localization.Get("SHIP_OBJ_CAPACITY");
            }
            else
            {
                eff_title = Localization.Get("SHIP_OBJ_EFF");
            }
        }

        return eff_title;
    }

    private int GetEffValue(ClShipObjectData cl_obj_data, SvShipObjectLevelData obj_level_data, int ship_level, int ship_id)
    {
        // Ship level data is needed only for the two tank kinds; if it is missing, those tanks
        // fall through to 0.
        SvShipLevelData ship_level_data = BaseDataManager.GetSvShipLevelData(ship_id, ship_level);

        // 資源タンク.
        if (cl_obj_data.ship_obj_facility == SHIP_OBJ_FACILITY.GOLD_TANK)
        {
            if (ship_level_data != null)
            {
                return ship_level_data.gold_max;
            }
        }
        // 食糧タンク.
        else if (cl_obj_data.ship_obj_facility == SHIP_OBJ_FACILITY.FOOD_TANK)
        {
            if (ship_level_data != null)
            {
                return ship_level_data.food_max;
            }
        }
        // 防衛砲台, 罠.
        else
        {
            return obj_level_data.atk;
        }

        // Reached only when a tank's ship level data is missing.
        return 0;
    }

    private void SetRange(ShipObjectWeaponData weapon_data)
    {
        // A null weapon hides both the title and the value.
        m_range_title.gameObject.SetActive(weapon_data != null);
        m_range_txt.gameObject.SetActive(weapon_data != null);

        if (weapon_data != null)
        {
            // データで単位がない.
            int search_range_out = (int)weapon_data.search_range_out;

            m_range_title.text = Localization.Get("SHIP_OBJ_RANGE");
            m_range_txt.text = search_range_out.ToString();
        }
    }

    private void SetInterval(ShipObjectWeaponData weapon_data)
    {
        m_interval_title.gameObject.SetActive(weapon_data != null);
        m_interval_txt.gameObject.SetActive(weapon_data != null);

        if (weapon_data != null)
        {
            // Frames are converted to seconds at the table frame rate and truncated, so an
            // interval of 2.9 seconds shows as 2.
            int attack_frame = (int)BtlFunc.ChangeFrame2Sec(weapon_data.attack_frame, BtlDef.EXCEL_FRAME_RATE);

            m_interval_title.text = Localization.Get("SHIP_OBJ_INTERVAL");
            m_interval_txt.text = attack_frame.ToString();
        }
    }

    private void SetCaption(ClShipObjectData obj_data)
    {
        // Hidden when there is no client data, for example when obj_id was 0 or less.
        m_obj_caption.gameObject.SetActive(obj_data != null);

        if (obj_data != null)
        {
            m_obj_caption.text = DataTableManager.GetText(obj_data.obj_caption_uid);
        }
    }
}
