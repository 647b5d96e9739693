/*
 * Holds the ship list's colour and sortie-line filter state and decides whether a ship passes it.
 * Each category is an array of Filter_t entries indexed by enum value, with loops starting at
 * index 1. Init sizes the arrays and calls set_enable(false) on entries 1 and up. The toggle, get
 * and SetAllFilter members change the value flags, and SaveConditionList and LoadConditionList
 * move those flags to and from PlayerPrefs. ScreeningShip requires a ship to pass both the colour
 * check and the line-type check.
 */
using UnityEngine;

public class SortieFilterShip {
    /// <summary>
    /// Values double as indices into m_filter_type; MAX (4) is both the array length and the loop
    /// bound.
    /// </summary>
    public enum FilterCategoryShipType
    {
        NONE, FRONT, MIDDLE, BACK,

        MAX,
    };
    [SerializeField]
    public Filter_t[] m_filter_color;
    [SerializeField]
    public Filter_t[] m_filter_type;

    public SortieFilterShip()
	{
    }

    public void Init()
    {
        // The colour loops run up to FilterCategoryColor.MAX - 1, so that enum's MAX must not
        // exceed 6. The type array of 4 matches FilterCategoryShipType.MAX.
        m_filter_color = new Filter_t[6];
        m_filter_type = new Filter_t[4];

        for(int i = 1; i < (int)FilterCategoryColor.MAX; ++i) {
            m_filter_color[i].set_enable(false);
        }

        for (int i = (int)FilterCategoryShipType.FRONT; i < (int)FilterCategoryShipType.MAX; ++i) {
            m_filter_type[i].set_enable(false);
        }
    }

    /// <summary>
    /// True when any entry from index 1 on has both its enable and value flags set; entries with a
    /// clear enable flag never count.
    /// </summary>
    public bool IsActiveFilter()
    {
        for (int i = 1; i < (int)FilterCategoryColor.MAX; ++i) {
            if (m_filter_color[i].enable && m_filter_color[i].value) {
                return true;
            }
        }

        for (int i = (int)FilterCategoryShipType.FRONT; i < (int)FilterCategoryShipType.MAX; ++i) {
            if (m_filter_type[i].enable && m_filter_type[i].value) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Both checks must pass, so a ship is kept only when neither its colour nor its sortie line is
    /// excluded.
    /// </summary>
    public bool ScreeningShip(SvShipAllData ship)
    {
        // 色でスクリーニング
        if (!ScreeningShipColor(ship))
        {
            return false;
        }
        // タイプでスクリーニング
        if (!ScreeningShipType(ship))
        {
            return false;
        }

        return true;
    }
    /// <summary>
    /// フィルター（色）を適応させるか
    /// </summary>
    private bool ScreeningShipColor(SvShipAllData ship)
    {
        // When Filter_t.IsAllFalse reports the colour array as all false, every ship passes the
        // colour check.
        if (Filter_t.IsAllFalse(m_filter_color))
        {
            return true;
        }

        // Only an entry that is enabled with value false excludes anything: ships of that entry's
        // colour are rejected. Example: GREEN enabled and false rejects a ship whose base-data
        // colour is ColorTypeDef.GREEN, while a BLUE ship moves on to the remaining entries.
        for (int i = 1; i < (int)FilterCategoryColor.MAX; ++i) {
            if (m_filter_color[i].enable == true && m_filter_color[i].value == false) {
                // The FilterCategoryColor values are mapped one by one to ColorTypeDef values, so
                // the two enums do not need to share numbers.
                switch ((FilterCategoryColor)i) {
                    case FilterCategoryColor.MSHIP:
                        if (BaseDataManager.GetBaseData().shipList[ship.ship_id].color == (int)ColorTypeDef.ALL) {
                            return false;
                        }
                        break;
                    case FilterCategoryColor.GREEN:
                        if (BaseDataManager.GetBaseData().shipList[ship.ship_id].color == (int)ColorTypeDef.GREEN) {
                            return false;
                        }
                        break;
                    case FilterCategoryColor.BLUE:
                        if (BaseDataManager.GetBaseData().shipList[ship.ship_id].color == (int)ColorTypeDef.BLUE) {
                            return false;
                        }
                        break;
                    case FilterCategoryColor.RED:
                        if (BaseDataManager.GetBaseData().shipList[ship.ship_id].color == (int)ColorTypeDef.RED) {
                            return false;
                        }
                        break;
                    case FilterCategoryColor.WHIHT:
                        if (BaseDataManager.GetBaseData().shipList[ship.ship_id].color == (int)ColorTypeDef.WHITE) {
                            return false;
                        }
                        break;
                }
            }
        }

        return true;
    }
    /// <summary>
    /// タイプでフィルターを適応させるか
    /// </summary>
    private bool ScreeningShipType(SvShipAllData ship)
    {
        if (Filter_t.IsAllFalse(m_filter_type))
        {
            return true;
        }

        // Looked up once before the loop, because every type entry compares against the same
        // sortie_line_type.
        ClShipData Cldata = DataTableManager.GetData<ClShipData>(ship.ship_id);

        // Same rule as the colour check. For example, BACK enabled with value false drops every
        // ship whose line type is BACK.
        for (int i = (int)FilterCategoryShipType.FRONT; i < (int)FilterCategoryShipType.MAX; ++i) {
            if (m_filter_type[i].enable == true && m_filter_type[i].value == false) {
                switch ((FilterCategoryShipType)i) {
                    case FilterCategoryShipType.FRONT:
                        if (Cldata.sortie_line_type == BTL_SORTIE_LINE_TYPE.FRONT) {
                            return false;
                        }
                        break;
                    case FilterCategoryShipType.MIDDLE:
                        if (Cldata.sortie_line_type == BTL_SORTIE_LINE_TYPE.MIDDLE) {
                            return false;
                        }
                        break;
                    case FilterCategoryShipType.BACK:
                        if (Cldata.sortie_line_type == BTL_SORTIE_LINE_TYPE.BACK) {
                            return false;
                        }
                        break;
                }
            }
        }
        return true;
    }
    
    public bool GetFilterColor( FilterCategoryColor num )
    {
        return m_filter_color[(int)num].value;
    }

    public void ToggleFilterColor( FilterCategoryColor num )
    {
        m_filter_color[(int)num].value = !m_filter_color[(int)num].value;
    }
    
    public bool GetFilterType( FilterCategoryShipType num )
    {
        return m_filter_type[(int)num].value;
    }

    public void ToggleFilterType( FilterCategoryShipType num )
    {
        m_filter_type[(int)num].value = !m_filter_type[(int)num].value;
    }
    
    /// <summary>
    /// Sets only the value flags of entries 1 and up in both categories; enable flags and index 0
    /// are untouched.
    /// </summary>
    public void SetAllFilter( bool value )
    {
        for (int i = 1; i < (int)FilterCategoryColor.MAX; ++i) {
            m_filter_color[i].value = value;
        }

        for (int i = (int)FilterCategoryShipType.FRONT; i < (int)FilterCategoryShipType.MAX; ++i) {
            m_filter_type[i].value = value;
        }
    }

    /// <summary>
    /// フィルターの条件を保存
    /// </summary>
    public void SaveConditionList( string key )
    {
        // Each value flag is stored as 1 or 0 under key + token + index; for example, key "A" and
        // colour index 2 give "A_SHIP_FILTER_COLOR2". Enable flags are not saved.
        string color_token = "_SHIP_FILTER_COLOR";
        string type_token  = "_SHIP_FILTER_TYPE";

        for (int i = 1; i < (int)FilterCategoryColor.MAX; ++i) {
            PlayerPrefs.SetInt(key + color_token + i, m_filter_color[i].value ? 1 : 0);
        }

        for (int i = (int)SortieFilterShip.FilterCategoryShipType.FRONT; i < (int)SortieFilterShip.FilterCategoryShipType.MAX; ++i) {
            PlayerPrefs.SetInt(key + type_token + i, m_filter_type[i].value ? 1 : 0);
        }
        PlayerPrefs.Save();
    }
    /// <summary>
    /// 保存されたフィルターの条件を元に戻す
    /// </summary>
    public void LoadConditionList( string key )
    {
        string color_token = "_SHIP_FILTER_COLOR";
        string type_token  = "_SHIP_FILTER_TYPE";

        // The colour key for index 1 acts as the marker for the whole saved set. If it exists,
        // every colour and type flag is read back, and any missing key reads as 0 and so as false.
        // Otherwise nothing changes and a warning is logged.
        if (PlayerPrefs.HasKey(key + color_token + "1"))
        {
            for (int i = 1; i < (int)FilterCategoryColor.MAX; ++i) {
                m_filter_color[i].value = (PlayerPrefs.GetInt(key + color_token + i) == 1 ? true : false);
            }

            for (int i = (int)SortieFilterShip.FilterCategoryShipType.FRONT; i < (int)SortieFilterShip.FilterCategoryShipType.MAX; ++i) {
                m_filter_type[i].value  = (PlayerPrefs.GetInt(key + type_token  + i) == 1 ? true : false);
            }
        }
        else
        {
            Debug.LogWarning(key + "は見つかりませんでした");
        }
    }
}
