/*
 * Full-screen battle-log list. SetupBattleActionLog requests a page of logs from the server and,
 * on success, builds the sort dropdown once and fills a virtualized scroll list. The dropdown
 * lists total-log pages first, then one entry per friendly location and one per enemy location;
 * choosing an entry refetches through GetLogData. Cells come and go through the scroll callbacks
 * and are kept in m_cell_caches by index, which UpdateCellAnchor uses to chain each cell to the
 * one before it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/***************************************
 * GVG　戦闘ログリストウインドウ
 * *************************************/
public class GvGLogWindow : FullWindowBase
{
    [SerializeField]
    UIDynamicContent m_content;

    [SerializeField]
    UIPanel m_sort_panel;

    ConnectBase m_connector = new ConnectBase();

    /// <summary>
    /// Cells between scroll-in and scroll-out, keyed by log index.
    /// </summary>
    Dictionary<int, GvGBattleActionLogCell> m_cell_caches;

    public int OpenCellIndex { get; set; }
    int m_cell_panel_depth;
    public int CellPanelDepth { get { return m_cell_panel_depth; } }

    public enum LogType
    {
        Total,
        Friend,
        Enemy,
    }
    public class GvGLogSet
    {
        public int sort_index;
        public int page_index;
        public int location_id;
        public LogType log_type;
        public string title;
    }

    /// <summary>
    /// Maps a dropdown index to the query it stands for. It is built once by SetupSortList and
    /// never rebuilt.
    /// </summary>
    Dictionary<int, GvGLogSet> m_log_set_dic;

    SvGvgBattleLog[] m_log_data;
    int m_max_log_count;
    int m_select_sort_type;
    /// <summary>
    /// Set just before CreateSortList and cleared after the fetch callback finishes. While it is
    /// true, a sort change reuses the loaded logs instead of fetching again.
    /// </summary>
    bool m_update_sortlist;

    /// <summary>
    /// Null before the dropdown exists; throws if the current index has no entry.
    /// </summary>
    public GvGLogSet SelectedLog { get { if (m_log_set_dic != null) return m_log_set_dic[m_select_sort_type]; else return null; } }

    public static GvGLogWindow CreateAndOpenFullwindow()
    {
        var window = (GvGLogWindow)CreateContentAndTabWindow("Assets/Resources/Prefabs/Interfaces/GvG/gvg_log_list.prefab", PANEL_TYPE.UI_DIALOG);
        window.SetDelegate();
        window.Open();
        window.Init(0);
        return window;
    }

    public void Init(int sort_type)
    {
        m_select_sort_type = sort_type;
        // -1 means no cell is open, and CloseCell then does nothing.
        OpenCellIndex = -1;

        m_cell_caches = new Dictionary<int, GvGBattleActionLogCell>();

        // Cells are drawn one depth above the sort panel.
        m_cell_panel_depth = m_sort_panel.depth + 1;
    }

    protected override void OnOpen()
    {
        base.OnOpen();

        SetActiveFullWindow(true);
    }

    protected override void OnClosed()
    {
        base.OnClosed();

        DestroyFullWindow();
    }

    /// <summary>
    /// page_index -1 asks for one location's log; otherwise it asks for a page of the total log.
    /// The callback runs only on success, so a failed request leaves the list as it was.
    /// </summary>
    public void SetupBattleActionLog(int location_id, bool is_friend_base, int page_index = -1)
    {
        string prefab_path = "Assets/Resources/Prefabs/Interfaces/GvG/gvg_battle_log_cell.prefab";

        GameObject _prefab = ResourceLoader.Load(prefab_path) as GameObject;
        m_content.prefab = _prefab;

        System.Action log_callback = () =>
        {
            SetupSortList(location_id, is_friend_base, m_max_log_count, page_index);
            m_update_sortlist = false;

            // Cleared before Initialize so that cells scrolling in for the new data do not collide
            // with old keys in Dictionary.Add.
            m_cell_caches.Clear();

            m_content.Initialize(m_log_data.Length, ScrollInEvent, ScrollOutEvent);
        };

        GetLogData(location_id, is_friend_base, page_index, log_callback);
    }

    void GetLogData(int location_id, bool is_friend_base, int page_index, System.Action callback)
    {
        // A positive location_id looks up its guild_id on the chosen side, and guild_id stays 0 if
        // nothing matches. Zero or negative sends 0 and 0, the total-log query.
        int guild_id = 0;
        if (location_id > 0)
        {
            SvGvGLocation[] locations = null;
            if (is_friend_base)
            {
                locations = GvGMain.GvgData.MySide.locations;
            }
            else
            {
                locations = GvGMain.GvgData.EnemySide.locations;
            }
            foreach (SvGvGLocation location in locations)
            {
                if (location.location_id == location_id)
                {
                    guild_id = location.guild_id;
                    break;
                }
            }
        }
        else
        {
            guild_id = 0;
            location_id = 0;
        }

        m_connector.Request(
        GameGvgGetBattleLogRequest.Create(guild_id, location_id, page_index),
        (bool success, ServerWebResponse response) =>
        {
            if (success)
            {
                GameGvgGetBattleLogResponse res = (GameGvgGetBattleLogResponse)response;

                m_log_data = res.logs;
                m_max_log_count = res.max_count;

                if (callback != null)
                    callback();
            }
        },
        false, true);
    }

    private void SetupSortList(int location_id, bool is_friend_base, int log_count, int page_index)
    {
        if (m_log_set_dic == null)
        {
            //ソート
            string sort_title = Localization.Get("GVG_LOG_SELECT_LOG_BUTTON");

            //ソートウインドウ初期化
            m_log_set_dic = new Dictionary<int, GvGLogSet>();

            List<string> items = new List<string>();

            GvGDataWork workdata = GvGMain.GvgData;

            // Page count is log_count divided by the per-page define, rounded up and at least 1.
            // For example, 45 logs at 20 per page give 2 + 1 = 3 pages, and 0 logs give 1.
            int page_max = log_count / (int)BaseDataManager.GetDefineData(DefineDataType.GUILD_GVG_BATTLE_LOG_MAX);
            if ((log_count % (int)BaseDataManager.GetDefineData(DefineDataType.GUILD_GVG_BATTLE_LOG_MAX)) > 0)
            {
                page_max++;
            }
            if (page_max == 0)
            {
                page_max = 1;
            }
            int sort_id = 0;
            // Total pages take dropdown indexes 0 to page_max - 1, so a page index is also its
            // dropdown index, as sortType = page_index relies on.
            for (int i = 0; i < page_max; i++)
            {
                string title = string.Format(Localization.Get("GVG_LOG_TOTAL_LOG_PAGE"), (i + 1));

                GvGLogSet set = new GvGLogSet()
                {
                    sort_index = sort_id,
                    page_index = i,
                    location_id = -1,
                    log_type = LogType.Total,
                    title = title,
                };

                items.Add(title);
                m_log_set_dic.Add(sort_id, set);
                sort_id++;
            }

            if (workdata != null)
            {
                if (workdata.MySide != null && workdata.MySide.locations != null)
                {

                    // Location entries carry page_index -1, so choosing one requests that
                    // location's log.
                    foreach (SvGvGLocation location in workdata.MySide.locations)
                    {
                        string title = Localization.Get("GVG_LOG_FRIEND_SIDE") + location.name;

                        GvGLogSet set = new GvGLogSet()
                        {
                            sort_index = sort_id,
                            page_index = -1,
                            location_id = location.location_id,
                            log_type = LogType.Friend,
                            title = title,
                        };

                        items.Add(title);
                        m_log_set_dic.Add(sort_id, set);
                        sort_id++;
                    }
                }

                if (workdata.EnemySide != null && workdata.EnemySide.locations != null)
                {

                    foreach (SvGvGLocation location in workdata.EnemySide.locations)
                    {
                        string title = Localization.Get("GVG_LOG_ENEMY_SIDE") + location.name;

                        GvGLogSet set = new GvGLogSet()
                        {
                            sort_index = sort_id,
                            page_index = -1,
                            location_id = location.location_id,
                            log_type = LogType.Enemy,
                            title = title,
                        };

                        items.Add(title);
                        m_log_set_dic.Add(sort_id, set);
                        sort_id++;
                    }
                }

            }

            // Every entry is selectable.
            System.Func<int, bool> is_selectable = (sort_count) => { return true; };

            // For a location query, picks the entry for the same side and location; it stays -1 if
            // none matches.
            int sortType = -1;
            if (page_index < 0)
            {
                foreach (GvGLogSet log in m_log_set_dic.Values)
                {
                    if ((is_friend_base && log.log_type == LogType.Friend) ||
                        (!is_friend_base && log.log_type == LogType.Enemy))
                    {
                        if (log.location_id == location_id)
                        {
                            sortType = log.sort_index;
                            break;
                        }
                    }
                }
            }
            else
            {
                sortType = page_index;
            }

            m_update_sortlist = true;
            CreateSortList(sort_title, is_selectable, null, OnSortChange, items.ToArray(), sortType);
        }
    }

    /// <summary>
    /// Reselecting the current entry does nothing. A total-page entry stores location_id -1, which
    /// GetLogData turns into the total query.
    /// </summary>
    private void OnSortChange(int sort_count)
    {
        if (m_select_sort_type != sort_count)
        {
            int prev_log_count = m_max_log_count;
            GvGLogSet log_set = m_log_set_dic[sort_count];
            m_select_sort_type = sort_count;

            m_cell_caches.Clear();

            if (m_update_sortlist)
            {
                m_content.Initialize(m_log_data.Length, ScrollInEvent, ScrollOutEvent);
            }
            else
            {
                //LogData取得
                System.Action log_callback = () =>
                {
                    // SetupSortList returns at once when the dropdown already exists, so the page
                    // count keeps its first value.
                    SetupSortList(log_set.location_id, log_set.log_type == LogType.Friend, m_max_log_count, log_set.page_index);
                    m_update_sortlist = false;

                    m_content.Initialize(m_log_data.Length, ScrollInEvent, ScrollOutEvent);
                };

                GetLogData(log_set.location_id, log_set.log_type == LogType.Friend, log_set.page_index, log_callback);
            }
        }
    }

    /// <summary>
    /// A cell scrolling in for an index already cached would throw in Add.
    /// </summary>
    void ScrollInEvent(int index, Transform parent)
    {
        GvGBattleActionLogCell cell = parent.GetComponent<GvGBattleActionLogCell>();
        cell.Setup(this, index, m_log_data[index]);

        m_cell_caches.Add(index, cell);

        UpdateCellAnchor();
    }

    void ScrollOutEvent(int index, Transform parent)
    {
        GvGBattleActionLogCell cell = parent.GetComponent<GvGBattleActionLogCell>();
        cell.Dispose();

        m_cell_caches.Remove(index);

        UpdateCellAnchor();
    }

    /// <summary>
    /// Walks the cells in ascending index so each one anchors to the previous cell's m_next_anchor.
    /// For cells 4, 5 and 6, cell 4 gets null, 5 gets 4's next anchor and 6 gets 5's.
    /// </summary>
    void UpdateCellAnchor()
    {
        Transform anchor = null;
        foreach (KeyValuePair<int, GvGBattleActionLogCell> cell in m_cell_caches.OrderBy((x) => x.Key))
        {
            cell.Value.SetAnchor(anchor);
            anchor = cell.Value.m_next_anchor;
        }
    }

    /// <summary>
    /// Closes every cached cell whenever any cell is marked open; OpenCellIndex itself is left
    /// unchanged.
    /// </summary>
    public void CloseCell()
    {
        if (OpenCellIndex >= 0)
        {
            foreach (GvGBattleActionLogCell cell in m_cell_caches.Values)
            {
                cell.Close();
            }
        }
    }
}
