/*
 * Shows conquest battle logs in a two-tab scroll window, with defence logs on one tab and attack
 * logs on the other, and keeps at most one such window referenced through Instance. CreateAndOpen
 * builds the tabbed window prefab, attaches this component and calls Load, SetActive and Open in
 * that order; Load must come first because it fetches m_window, which the others use. Opening
 * fires OnOpen, which asks the server for logs only during the current conquest term's provision
 * period. CallbackLog stores the returned arrays, fills the list and then selects the tab chosen
 * at creation. Tab changes rebuild the cells from the stored arrays, and closing aborts any
 * pending request and destroys the window objects.
 */
using UnityEngine;
using System;

public class ConquestLogWindow : MonoBehaviour
{
	/// <summary>
	/// These values are the toggle indices passed to the window's tab methods: Defence is the first
	/// tab and Attack the second.
	/// </summary>
	public class TabType
	{
		public const int Defence = 0;
		public const int Attack = 1;
	}

    /// <summary>
    /// The depth of the hidden panel registered in Load; it stays 0 until Load has run.
    /// </summary>
    public int CellPanelDepth
    {
        get { return m_cell_panel_depth; }
    }

    private ScrollListWithTabWindow m_window;
    private SvConquestBattleAttackLog[] m_logs_attack;
    private SvConquestBattleDefenceLog[] m_logs_defence;
    private SvConquestBattleDefenceLogMyDeck[] m_logs_defence_deck;
    private GameObject m_log_cell_prefab;

    /// <summary>
    /// The badge count for the defence tab, written by CalcNewMarkNum and shown by SetNewMarkNum.
    /// </summary>
    private int m_defense_new_count;

    public Action eventClose;
    /// <summary>
    /// Set at the end of CreateAndOpen and cleared by Close.
    /// </summary>
    public static ConquestLogWindow Instance;
    /// <summary>
    /// The log request and friend requests share one connector, so OnClose can abort whichever
    /// request is still running.
    /// </summary>
    private ConnectBase m_Connector = new ConnectBase();

    /// <summary>
    /// Exists only to be registered with UIManager so that a panel depth can be read from it.
    /// </summary>
    private GameObject m_dymmyobj_for_calc_cell_depth;
    private int m_cell_panel_depth;

    private int m_tab_type;

    /// <summary>
    /// tab_type is applied only once logs arrive in CallbackLog. Outside the provision period no
    /// request is sent, so the window stays on the defence tab.
    /// </summary>
    public static ConquestLogWindow CreateAndOpen(int tab_type = TabType.Defence)
    {
        // Closing the earlier window first also clears Instance before the new script replaces it.
        if (Instance != null)
        {            
            Instance.Close();
        }
        ScrollListWithTabWindow window = FullWindowBase.CreateContentAndFullWindow("Assets/Resources/Prefabs/Interfaces/Common/common_tab_list.prefab", PANEL_TYPE.UI_DIALOG) as ScrollListWithTabWindow;
        window.SetDelegate();
        ConquestLogWindow script = window.gameObject.AddComponent<ConquestLogWindow>();
        script.m_tab_type = tab_type;
        script.Load();
        script.SetActive(true);
        script.Open();
        Instance = script;
        return script;
    }

    public void Load()
    {
        m_window = gameObject.GetComponent<ScrollListWithTabWindow>();
        m_window.OpenedDelegate += OnOpen;
        m_window.ClosedDelegate += OnClose;
        m_window.SetDisableDragIfFits(true);
        m_window.SetTabLayout(ScrollListWithTabWindow.TabLayout.Two);
		// The defence tab is selected here as a starting state. CallbackLog later switches to
		// m_tab_type.
		m_window.SelectToggle(TabType.Defence);
        m_window.SetToggleText(TabType.Defence, Localization.Get("LOG_TAB_DEFENCE"));				// 防衛ログ
        m_window.SetToggleText(TabType.Attack, Localization.Get("LOG_TAB_ATTACK"));				// 攻撃ログ
		m_window.SetToggleChangeEvent(TabType.Defence, OnClickDefenceLog);
		m_window.SetToggleChangeEvent(TabType.Attack, OnClickAttackLog);
        // Both badges start at zero until CallbackLog sets the defence count.
        m_window.SetToggleMarkNum(TabType.Defence, 0);
        m_window.SetToggleMarkNum(TabType.Attack, 0);
        m_window.HideCenterLabel();
        m_log_cell_prefab = ResourceLoader.Load(
            "Assets/Resources/Prefabs/Interfaces/ConquestBattles/conquest_log_cell.prefab") as GameObject;

        // The panel is parented under the window and kept inactive. It is registered with
        // UIManager before its depth is read at the end of Load and exposed through
        // CellPanelDepth.
        m_dymmyobj_for_calc_cell_depth = new GameObject("dymmyobj_for_calc_cell_depth");
        m_dymmyobj_for_calc_cell_depth.AddComponent<UIPanel>();
        m_dymmyobj_for_calc_cell_depth.transform.parent = m_window.transform;
        m_dymmyobj_for_calc_cell_depth.gameObject.SetActive(false);
        UIManager.Manage(m_dymmyobj_for_calc_cell_depth,true);

        m_cell_panel_depth = m_dymmyobj_for_calc_cell_depth.GetComponent<UIPanel>().depth;
    }

    public void SetActive(bool is_active)
    {
        // Toggles the outer full-window object, not the object this component sits on.
        m_window.m_full_window.gameObject.SetActive(is_active);
    }

    public void Open()
    {
        SetActive(true);
        m_window.Open();        
    }

    public void Close()
    {
        if (m_window)
        {
            m_window.Close();
        }
        // Instance is cleared even when m_window has already been destroyed.
        Instance = null;
    }

    public void UpdateNewLog()
    {
    }

    private void OnOpen()
    {
        GetLogRequest();
    }

    /// <summary>
    /// Runs from the window's ClosedDelegate. Any running request is aborted before the window
    /// objects are torn down. The dummy panel is unregistered before it is destroyed. eventClose
    /// fires last, after the window object has been handed to DestroyUIObject.
    /// </summary>
    private void OnClose()
    {
        UpdateNewLog();
        if (m_Connector.IsConnecting)
        {
            m_Connector.Abort();
        }

        UIManager.Unmanage(m_dymmyobj_for_calc_cell_depth);
        Destroy(m_dymmyobj_for_calc_cell_depth);
        UIManager.DestroyUIObject(m_window.m_full_window.gameObject);

        if (eventClose != null)
        {
            eventClose();
        }
    }

    private void GetLogRequest()
    {
        // With no conquest data, no matching term, or a server time outside provision_start_time
        // to last_sally_time, no request is sent. The lists then stay unfilled, and the center
        // label stays hidden as Load left it.
        bool is_term_provision = false;
        if (UserDataManager.Conquest != null)
        {
            SvConquestTermBase term = BaseDataManager.GetConquestTerm(UserDataManager.Conquest.term_id);
            if (term != null)
            {
                is_term_provision = TimeUtil.IsBetween(TimeManager.ServerTime, term.provision_start_time, term.last_sally_time);
            }
        }

        if (is_term_provision)
        {
            // The response is handled by CallbackLog through the shared connector.
            m_Connector.Request(GameGetConquestLogRequest.Create(),
                CallbackLog,
                true,
                true,
                null,
                null);
        }
    }

    /// <summary>
    /// Nothing changes on failure. Each array is replaced only when its section is present in the
    /// response, so a missing section keeps the previous arrays (null on the first load).
    /// </summary>
    private void CallbackLog(bool success, ServerWebResponse response)
    {
        if (success)
        {
            var res = response as GameGetConquestLogResponse;

            if (res.attack_logs != null)
            {
                m_logs_attack = res.attack_logs.attack_log;     // 攻撃側
            }
            if (res.defense_logs != null)
            {
                m_logs_defence = res.defense_logs.defense_log;   // 防御側
                m_logs_defence_deck = res.defense_logs.my_defense_deck; // 防御側
            }
            // The list is filled for the tab selected at this moment, the defence badge is
            // updated, and then the tab requested at creation is selected.
            SetList();

            CalcNewMarkNum();
            SetNewMarkNum();
            m_window.SelectToggle(m_tab_type);
        }
    }

    /// <summary>
    /// The toggle event also fires for deselection, which is ignored. Existing cells are removed
    /// before the defence cells are added, so switching tabs does not stack both lists, and both
    /// badges are cleared once a tab is viewed.
    /// </summary>
    private void OnClickDefenceLog(bool is_selected)
    {
        if (is_selected)
        {
            m_window.HideCenterLabel();
            m_window.RemoveChildAll();
            SetDefenceLog();
            m_window.SetToggleMarkNum(TabType.Defence, 0);
            m_window.SetToggleMarkNum(TabType.Attack, 0);
        }
    }

    private void OnClickAttackLog(bool is_selected)
    {
        if (is_selected)
        {
            m_window.HideCenterLabel();
            m_window.RemoveChildAll();
            SetAttackLog();
            m_window.SetToggleMarkNum(TabType.Defence, 0);
            m_window.SetToggleMarkNum(TabType.Attack, 0);
        }
    }

    /// <summary>
    /// Any toggle index other than TabType.Attack falls back to the defence list.
    /// </summary>
    private void SetList()
    {
        int index = m_window.GetSelectedToggleIndex();
        switch (index)
        {
            case TabType.Defence:
            default:
                SetDefenceLog();
                break;

            case TabType.Attack:
                SetAttackLog();
                break;
        }
    }

    /// <summary>
    /// Adds one cell per defence log, and each cell also receives the whole defence deck array. For
    /// example, three logs give three cells, a grid reposition, a scroll reset once repositioning
    /// finishes, and an empty center label. A null array and an empty array both show the
    /// no-defence-log message.
    /// </summary>
    private void SetDefenceLog()
    {
        if (m_logs_defence != null)
        {
            if (m_logs_defence.Length > 0)
            {
                int index;
                for (index = 0; index < m_logs_defence.Length; ++index)
                {
                    GameObject cell = SceneManager.Instantiate(m_log_cell_prefab) as GameObject;
                    m_window.AddChild(cell.transform);
                    var log_cell = cell.GetComponent<ConquestLogCell>();
                    log_cell.SetDefenceLogData(m_logs_defence[index], m_logs_defence_deck);
                }
                m_window.SetRepositionNow();
                m_window.m_ui_grid.onReposition = delegate
                {
                    m_window.ResetPostion();
                };
                m_window.SetCenterLabelText(string.Empty);
            }
            else
            {
                m_window.SetCenterLabelText(Localization.Get("CONQUEST_LOG_NO_DEF_LOG_MSG"));
            }
        }
        else
        {
            m_window.SetCenterLabelText(Localization.Get("CONQUEST_LOG_NO_DEF_LOG_MSG"));
        }
    }

    /// <summary>
    /// Mirrors SetDefenceLog for attack logs, which need no deck data. A null or empty array shows
    /// the no-attack-log message instead of cells.
    /// </summary>
    private void SetAttackLog()
    {
        if (m_logs_attack != null)
        {
            if (m_logs_attack.Length > 0)
            {
                int index;
                for (index = 0; index < m_logs_attack.Length; ++index)
                {
                    GameObject cell = SceneManager.Instantiate(m_log_cell_prefab) as GameObject;
                    m_window.AddChild(cell.transform);
                    var log_cell = cell.GetComponent<ConquestLogCell>();
                    log_cell.SetAttackLogData(m_logs_attack[index]);
                }
                m_window.SetRepositionNow();
                m_window.m_ui_grid.onReposition = delegate
                {
                    m_window.ResetPostion();
                };
                m_window.SetCenterLabelText(string.Empty);
            }
            else
            {
                m_window.SetCenterLabelText(Localization.Get("CONQUEST_LOG_NO_ATK_LOG_MSG"));
            }
        }
        else
        {
            m_window.SetCenterLabelText(Localization.Get("CONQUEST_LOG_NO_ATK_LOG_MSG"));
        }
    }

    private static void ReadLogRequest(Int64[] read_ids)
    {
    }

    /// <summary>
    /// Uses the shared connector, so closing the window aborts a friend request still in flight. On
    /// success, a completion dialog is opened with the given name; a failure shows nothing here.
    /// </summary>
    public void SendFriendRequest(int user_id, string name, int gameDefFriendReq)
    {
        FriendUtil.CreateRequestFriend(m_Connector,
        delegate(bool success, ServerWebResponse response)
        {
            if (success)
            {
                FriendUtil.OpenRequestedCompleteDialog(name, null, null);
            }
        }).SendRequest(user_id, gameDefFriendReq);
    }

    private void CalcNewMarkNum()
    {
        // The count is set to zero here, so SetNewMarkNum shows 0 on the defence badge after each
        // load.
        m_defense_new_count = 0;
    }

    private void SetNewMarkNum()
    {
        m_window.SetToggleMarkNum(TabType.Defence, m_defense_new_count);
    }
}
