/*
 * Fills one cell that describes a ship part, or the ship's main cannon, for the upgrade display: a
 * name label, an icon, an optional unlock-level label and a column of status rows. Each public
 * SetupInfo overload first clears the unlock label, then sets icon, status rows and name from
 * table data. The slot-based overload first reads the level tables to decide whether the slot's
 * part is already present, unlocks at the next level, unlocks later or never unlocks, and then
 * runs the matching private routine or hides the cell. SetStatus walks every info type and passes
 * the types that have values to ShipObjInfoCellStatus rows through SetParam. The ship given to the
 * slot-based overload is kept in a field and supplies the ship ID for later parameter lookups.
 */
using UnityEngine;

/// <summary>
/// 艦船 部位情報セル
/// </summary>
public class ShipObjInfoCell : MonoBehaviour
{
    [SerializeField,Tooltip("部位情報セルの種類")]
    private UILabel m_obj_name;

    [SerializeField,Tooltip("艦船部位の画像")]
    private SimShipObjectIcon m_ship_obj_icon;

    [SerializeField,Tooltip("開放レベル文字列")]
    private UILabel m_open_level_label;

    [SerializeField,Tooltip("部位のステータス欄")]
    private ShipObjInfoCellStatus[] m_status;

    /// <summary>
    /// Set only by the slot-based SetupInfo and never cleared, so a cell later reused through the
    /// ID-based overloads still looks up parameters with that stored ship; while it is null,
    /// SetStatus passes ship ID -1.
    /// </summary>
    SvShipAllData m_user_ship_data = null;

    // 未設定の文字列
    private string ValueNull { get { return Localization.Get("SHIP_OBJ_VALUE_NULL"); } }

    /// <summary>
    /// 情報セルの内容を設定
    /// </summary>
    /// <param name="obj_id">部位ID</param>
    /// <param name="level">現在のレベル</param>
    public void SetupInfo(int obj_id, int level)
    {
        // The icon uses the level after the current one, and the status rows compare the current
        // level against that next level; e.g. level 3 shows level-4 art with rows for 3 → 4. This
        // overload does not set the stored ship, so lookups keep the ship ID described on the
        // field.
        SetNoneLabel();
        SetTexture(obj_id, level + 1, true);
        SetStatus(obj_id, level, level + 1);
        SetName(obj_id);
    }

    /// <summary>
    /// 強化ダイアログ用の情報セルの内容を設定
    /// </summary>
    /// <param name="obj_id">部位ID</param>
    /// <param name="level">現在のレベル</param>
    /// <param name="addlv">レベルアップ値</param>
    public void SetupInfo(int obj_id, int level, int addlv)
    {
        // Same as the one-step overload but with any step size: level 3 with addlv 2 shows level-5
        // art and compares stats at level 3 against level 5.
        SetNoneLabel();
        SetTexture(obj_id, level + addlv, true);
        SetStatus(obj_id, level, level + addlv);
        SetName(obj_id);
    }

    /// <summary>
    /// 強化ウィンドウ最適化時の情報セルの内容設定
    /// </summary>
    /// <param name="ship_all_data">艦船の情報</param>
    /// <param name="slot">スロット番号</param>
    public void SetupInfo(SvShipAllData ship_all_data, int slot)
    {
        m_user_ship_data = ship_all_data;

        // Row for the ship's current level; a non-zero base_obj entry at the slot means a part
        // already sits in that slot at this level, and zero means the slot is empty now.
        ClShipLevelData level_data = DataTableManager.GetLevelData<ClShipLevelData>(ship_all_data.ship_id, ship_all_data.level);

        //  すでに解放済み
        if (level_data.base_obj[slot] != 0)
        {
            SetupOpened(level_data.base_obj[slot], ship_all_data.level);
        }
        else
        {
            int obj_id = 0;
            int open_level = 0;

            //  まだ未解放
            if (GetOpenLevel(ship_all_data, slot, out obj_id, out open_level))
            {
                // An unlock at exactly the next level gets the "unlockable now" display; e.g. at
                // level 3 a part first appearing at level 4 takes this branch, while one first
                // appearing at level 5 or later gets the locked display with its unlock level.
                if (open_level == ship_all_data.level + 1)
                {
                    SetupNextOpen(obj_id, ship_all_data.level);
                }
                else
                {
                    SetupNotOpen(obj_id, open_level);
                }
            }
            // 解放されない
            else
            {
                // No later level below the ship's maximum has a part in this slot, so the whole
                // cell is hidden.
                SetDisable();
            }
        }
    }

    /// <summary>
    /// 艦砲の情報を強化ウィンドウに表示
    /// </summary>
    /// <param name="ship_all_data">艦船の情報</param>
    public void SetupInfoCannon(SvShipAllData ship_all_data)
    {
        SetNoneLabel();

        // The name and texture come from the cannon of the next level, matching the other
        // overloads' use of level + 1; the status row compares attack at the current level against
        // the next.
        string name = ShipObjectUtil.GetMainCannonName(ship_all_data.ship_id, ship_all_data.level + 1);
        SetName(name);

        string texture_name = ShipObjectUtil.GetMainCannonTexturePath(ship_all_data.ship_id, ship_all_data.level + 1);
        m_ship_obj_icon.SetTexture(texture_name);

        SetStatusCannon(ship_all_data.ship_id, ship_all_data.level, ship_all_data.level + 1);
    }

    /// <summary>
    /// 解放済みを設定
    /// </summary>
    /// <param name="obj_id">部位ID</param>
    /// <param name="now_level">艦船のレベル</param>
    private void SetupOpened(int obj_id, int now_level)
    {
        SetNoneLabel();
        SetName(obj_id);
        SetTexture(obj_id, now_level + 1, true);
        SetStatus(obj_id, now_level, now_level + 1);
    }

    /// <summary>
    /// 開放が先だが必要なレベルを満たしていない
    /// </summary>
    /// <param name="obj_id">開放する部位ID</param>
    /// <param name="open_level">解放可能になる艦船のレベル</param>
    private void SetupNotOpen(int obj_id, int open_level)
    {
        // Passing the unlock level makes SetNoneLabel show the unlock text; the icon uses the thin
        // texture at the unlock level, and -1 is passed as both status levels.
        SetNoneLabel(open_level);
        SetName(obj_id);
        SetTexture(obj_id, open_level, false);
        SetStatus(obj_id, -1, -1);
    }

    /// <summary>
    /// 開放可能を設定
    /// </summary>
    /// <param name="obj_id">部位ID</param>
    /// <param name="now_level">現在の艦船のレベル</param>
    private void SetupNextOpen(int obj_id, int now_level)
    {
        SetNoneLabel();
        SetName(obj_id);
        SetTexture(obj_id, now_level + 1, true);
        // -1 is passed as the before level while the after side uses the next level; any type
        // whose lookup returns an empty string shows the placeholder text on that side.
        SetStatus(obj_id, -1, now_level + 1);
    }

    /// <summary>
    /// 無効を設定
    /// </summary>
    private void SetDisable()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// スロット番号を元に開放されるレベルと部位IDを取得
    /// </summary>
    /// <param name="ship_all_data">個艦情報</param>
    /// <param name="slot">スロット番号</param>
    /// <param name="obj_id">部位ID</param>
    /// <param name="open_level">開放レベル</param>
    /// <returns>開放レベルがない場合はfalse</returns>
    private bool GetOpenLevel(SvShipAllData ship_all_data, int slot, out int obj_id, out int open_level)
    {
        open_level = 0;
        obj_id = 0;

        // Scans from the next level up to, but not including, the value GetShipLevelMax returns,
        // stopping at the first level whose slot holds a non-zero part ID; e.g. level 3, max 10,
        // slot first filled at level 6 gives open_level 6 and that part's ID.
        int max = ShipUtil.GetShipLevelMax(ship_all_data.ship_id);

        // 同じスロット番号でレベルが高い部位が開放されているかを見る
        for (int i = ship_all_data.level +1;  i < max; i++)
        {
            ClShipLevelData find_level_data = DataTableManager.GetLevelData<ClShipLevelData>(ship_all_data.ship_id, i);

            if (find_level_data.base_obj[slot] != 0)
            {
                open_level = i;
                obj_id = find_level_data.base_obj[slot];
                break;
            }
        }

        // Both out values stay 0 when nothing is found, and false is what sends the caller to the
        // hidden-cell branch.
        return (open_level != 0 && obj_id != 0);
    }

    /// <summary>
    /// 開放レベル文字列を設定
    /// </summary>
    /// <param name="open_level">開放レベル</param>
    private void SetNoneLabel(int open_level = 0)
    {
        if (m_open_level_label != null)
        {
            // The label is visible only for a non-zero unlock level, so the default argument hides
            // it; the setup paths call this first, which clears any unlock text left from an
            // earlier setup of the same cell.
            m_open_level_label.gameObject.SetActive(open_level != 0);

            if (open_level != 0)
            {
                string str = Localization.Get("SHIP_UPGRADE_OPEN_LEVEL");
                // The localized text is a format string that receives the unlock level as its
                // first argument.
                m_open_level_label.text = string.Format(str, open_level);
            }
        }
    }

    /// <summary>
    /// 艦船パーツの名前を設定
    /// </summary>
    /// <param name="obj_id"></param>
    private void SetName(int obj_id)
    {
        // Resolves the part ID to its display name in the base data, then goes through the string
        // overload, which skips a missing label.
        SvShipObjectData data = BaseDataManager.GetSvShipObjectData(obj_id);
        SetName(data.obj_name);
    }

    /// <summary>
    /// 艦船パーツの名前を設定
    /// </summary>
    /// <param name="name">設定する名前</param>
    private void SetName(string name)
    {
        if (m_obj_name != null)
        {
            m_obj_name.text = name;
        }
    }

    /// <summary>
    /// テクスチャの設定
    /// </summary>
    /// <param name="obj_id">部位ID</param>
    /// <param name="level">部位レベル</param>
    private void SetTexture(int obj_id, int level, bool is_open)
    {
        if (m_ship_obj_icon != null)
        {
            if(is_open)
            {
                // A part that is already present or unlocks next gets the normal texture; a part
                // that unlocks later gets SetTextureThin.
                m_ship_obj_icon.SetTexture(obj_id, level);
            }
            else
            {
                m_ship_obj_icon.SetTextureThin(obj_id, level);
            }
        }
    }

    /// <summary>
    /// ステータスの設定
    /// </summary>
    /// <param name="obj_id">設定する部位ID</param>
    /// <param name="now_level">設定する現在レベル</param>
    /// <param name="next_level">設定する強化後レベル</param>
    private void SetStatus(int obj_id, int now_level, int next_level)
    {
        // Every row is hidden first, so rows left over from an earlier setup do not stay visible
        // when fewer types have values this time.
        foreach(var status in m_status)
        {
            status.gameObject.SetActive(false);
        }

        int ship_id = m_user_ship_data != null ? m_user_ship_data.ship_id : -1;
        int set_index = 0;

        // 部位情報のタイプ分ループ
        int kind_max = System.Enum.GetValues(typeof(SHIP_OBJ_INFO_TYPE)).Length;
        // Each info type is reached by casting the loop index, so the enum values 0 through
        // count-1 are visited in order, and each type that has a value takes the next free row.
        for(int i = 0; i < kind_max; i++)
        {
            // ディスプレイの数分ループ
            if(set_index >= m_status.Length)
            {
                // Once every row is filled, the remaining types are not shown.
                break;
            }

            SHIP_OBJ_INFO_TYPE type = (SHIP_OBJ_INFO_TYPE)i;

            string title = ShipObjectUtil.GetParamTitle(type);
            string before = GetParamStr(type, obj_id, now_level, ship_id, now_level);
            string after = GetParamStr(type, obj_id, next_level, ship_id, next_level);

            // いずれも値が設定されていない場合は表示しない
            if (before == ValueNull && after == ValueNull)
            {
                // A type is skipped only when both sides are the placeholder; if either side has a
                // value, the row is kept.
                continue;
            }

            // 射程と発射間隔は値が変化していない場合でも表示を行うので空文字列にする
            if (type == SHIP_OBJ_INFO_TYPE.RANGE || type == SHIP_OBJ_INFO_TYPE.INTERVAL)
            {
                // An empty after makes SetParam use the single-value row, so range and interval
                // show only the before value, without an arrow.
                after = string.Empty;
            }

            SetParam(set_index, title, before, after);

            set_index++;
        }
    }

    /// <summary>
    /// ステータスの設定（艦砲）
    /// </summary>
    /// <param name="ship_id">設定する艦船ID</param>
    /// <param name="now_level">設定する現在レベル</param>
    /// <param name="next_level">設定する強化後レベル</param>
    private void SetStatusCannon(int ship_id, int now_level, int next_level)
    {
        foreach (var status in m_status)
        {
            status.gameObject.SetActive(false);
        }

        string title = ShipObjectUtil.GetParamTitle(SHIP_OBJ_INFO_TYPE.ATTACK);
        string before = ShipObjectUtil.GetParamStr(SHIP_OBJ_INFO_TYPE.ATTACK, ShipObjectUtil.GetMainCannonAtk(ship_id, now_level));
        string after = ShipObjectUtil.GetParamStr(SHIP_OBJ_INFO_TYPE.ATTACK, ShipObjectUtil.GetMainCannonAtk(ship_id, next_level));

        // The cannon display uses only the first row, with attack as its single type.
        SetParam(0, title, before, after);
    }

    /// <summary>
    /// 該当するステータスタイプから数値を取得
    /// </summary>
    /// <param name="type">ステータスタイプ</param>
    /// <param name="obj_id">部位ID</param>
    /// <param name="obj_level">部位レベル</param>
    /// <param name="ship_id">艦船ID</param>
    /// <param name="ship_level">艦船のレベル</param>
    /// <returns>数値に応じた文字列</returns>
    private string GetParamStr(SHIP_OBJ_INFO_TYPE type, int obj_id, int obj_level, int ship_id, int ship_level)
    {
        // An empty lookup result is replaced by the localized placeholder, and SetStatus compares
        // against that placeholder to decide which rows to skip.
        string before = ShipObjectUtil.GetParameter(type, obj_id, obj_level, ship_id, ship_level);
        if (before == string.Empty)
        {
            return ValueNull;
        }

        return before;
    }

    /// <summary>
    /// 値のセットに渡す
    /// </summary>
    /// <param name="index"></param>
    /// <param name="title"></param>
    /// <param name="before"></param>
    /// <param name="after"></param>
    private void SetParam(int index, string title, string before, string after = "")
    {
        // An index past the end of the row array is ignored.
        if(index < m_status.Length)
        {
            m_status[index].gameObject.SetActive(true);

            // 強化後が設定されているかどうか
            if(after != string.Empty)
            {
                // A non-empty after gives a before → after row, and an empty after gives a
                // single-value row.
                m_status[index].Setup(title, before, after);
            }
            else
            {
                m_status[index].Setup(title, before);
            }
        }
    }
}
