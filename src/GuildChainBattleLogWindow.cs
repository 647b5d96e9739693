/*
 * Lists the guild chain battle log in a dynamic scroll list, fetching one response per sort type
 * and caching it, so going back to an earlier sort needs no new request. CreateAndOpen builds the
 * window, and Load resets the caches and builds the sort popup, whose selection goes to
 * OnSortChange. OnSortChange either redraws from the cache or sends a request. The dynamic list
 * calls ScrollInEvent and ScrollOutEvent as rows enter and leave view; these keep m_cell_caches
 * keyed by row index and re-chain the cells' anchors. OpenCellIndex is written by the cells to
 * track which one is expanded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GuildChainBattleLogWindow : FullWindowBase
{
    [SerializeField] private PopupList m_sort_button = null;
    [SerializeField] private UIDynamicContent m_dynamic_content = null;
    [SerializeField] private UICustomLabel m_label_no_log_msg = null;
    [SerializeField] private UIPanel m_sort_button_panel = null;

    private ConnectBase m_Connector = new ConnectBase();
    /// <summary>
    /// Keyed by sort type; a response is stored once and never refreshed while the window exists.
    /// </summary>
    private Dictionary<int, GameGuildChainGetBattleLogResponse> m_resp_caches;
    private Dictionary<int, GuildChainBattleLogCell> m_cell_caches;
    private int m_select_sort_type;
    private int m_cell_panel_depth;

    public int OpenCellIndex { get; set; }

    public int CellPanelDepth { get { return m_cell_panel_depth; } }

    /// <summary>現在のソートタイプの戦歴リスト</summary>
    private SvGuildChainBattleLog[] BattleLogs { get { return m_resp_caches[m_select_sort_type].logs_attack; } }

    public static GuildChainBattleLogWindow CreateAndOpen(int sort_type = 0)
    {
        GuildChainBattleLogWindow window = CreateContentAndFullWindow("Assets/Resources/Prefabs/Interfaces/Guild/guild_chain_battle_log_window.prefab", PANEL_TYPE.UI_DIALOG) as GuildChainBattleLogWindow;
        window.SetDelegate();
        window.Load(sort_type);
        window.Open();
        return window;
    }

    /// <summary>戦歴画面の読み込み</summary>
    /// <param name="sort_type">ソートタイプ</param>
    public void Load(int sort_type)
    {
        m_select_sort_type = sort_type;
        OpenCellIndex = 0;
        m_resp_caches = new Dictionary<int, GameGuildChainGetBattleLogResponse>();
        m_cell_caches = new Dictionary<int, GuildChainBattleLogCell>();
        // One below the sort button panel, so expanded cells draw under the popup.
        m_cell_panel_depth = m_sort_button_panel.depth - 1;
        m_sort_button.CreateSortList(OnSortChange, GetSortNameList(), m_select_sort_type);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        SetActiveFullWindow(true);
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    private void OnDestroy()
    {
        if (m_Connector.IsConnecting)
        {
            m_Connector.Abort();
        }
    }

    private void GetGuildChainBattleLog()
    {
        m_Connector.Request(
            GameGuildChainGetBattleLogRequest.Create(m_select_sort_type),
            (on_success, response_content) =>
            {
                // Unity reports a destroyed component as equal to null, so a reply that arrives
                // after the window is gone is ignored.
                if (this == null)
                {
                    return;
                }

                if (on_success)
                {
                    GameGuildChainGetBattleLogResponse res = response_content as GameGuildChainGetBattleLogResponse;
                    // Dictionary.Add throws on an existing key, so this relies on OnSortChange
                    // requesting only sort types that are not yet cached.
                    m_resp_caches.Add(m_select_sort_type, res);
                    CreateBattleLogList();
                }
            },
            false,
            true,
            errmsgHandler: (response) =>
            {
                switch (response.res_code)
                {
                    case 2206: // ギルチェン開催期間外
                        OpenErrorDialog(response.exception.Message);
                        return true;
                }
                // Any other response code is left unhandled here by returning false.
                return false;
            }
        );
    }

    /// <summary>ダイナミックリストを呼び出します</summary>
    private void CreateBattleLogList()
    {
        HideNoLogMsg();
        m_cell_caches.Clear();
        // Initialising with zero first clears the previous sort's rows before the new count is
        // applied.
        m_dynamic_content.Initialize(0);
        int cnt = BattleLogs.Length;
        if (cnt > 0)
        {
            m_dynamic_content.Initialize(cnt, ScrollInEvent, ScrollOutEvent);
        }
        else
        {
            SetNoLogMsg();
        }
    }

    private void ScrollInEvent(int index, Transform go)
    {
        GuildChainBattleLogCell battle_cell = go.GetComponent<GuildChainBattleLogCell>();
        battle_cell.Setup(this, index, BattleLogs[index]);
        // Add throws if the index is already cached, so a row must scroll out before the same
        // index scrolls in again.
        m_cell_caches.Add(index, battle_cell);
        UpdateCellAnchor();
    }

    private void ScrollOutEvent(int index, Transform go)
    {
        GuildChainBattleLogCell battle_cell = go.GetComponent<GuildChainBattleLogCell>();
        battle_cell.Dispose();
        m_cell_caches.Remove(index);
        UpdateCellAnchor();
    }

    private void UpdateCellAnchor()
    {
        Transform next_cell_anchor = null;
        // Chains the visible cells in index order: the lowest index gets no anchor, and each later
        // cell anchors to the previous cell's m_next_anchor. With cells 3, 4 and 5 visible, 4
        // follows 3 and 5 follows 4, so an expanded cell pushes the cells below it down.
        var sort_cell_list = from cell in m_cell_caches
                             orderby cell.Key
                             select cell;
        foreach (var pair in sort_cell_list)
        {
            pair.Value.SetAnchor(next_cell_anchor);
            next_cell_anchor = pair.Value.m_next_anchor;
        }
    }

    public void CloseCell()
    {
        // Closes every visible cell, not just the open one; each Close resets OpenCellIndex to -1.
        if (OpenCellIndex >= 0)
        {
            foreach (GuildChainBattleLogCell cell in m_cell_caches.Values)
            {
                cell.Close();
            }
        }
    }

    private string[] GetSortNameList()
    {
        return new string[] { Localization.Get("GUILD_CHAIN_BATTLE_LOG_SORT_TIME"), Localization.Get("GUILD_CHAIN_BATTLE_LOG_SORT_POINT") };
    }

    private void HideNoLogMsg()
    {
        m_label_no_log_msg.gameObject.SetActive(false);
    }

    private void SetNoLogMsg()
    {
        m_label_no_log_msg.gameObject.SetActive(true);
        m_label_no_log_msg.SetTagText(Localization.Get("GUILD_CHAIN_BATTLE_LOG_NOT_EXIST"));
    }

    private void OpenErrorDialog(string context)
    {
        UIDialogData data = new UIDialogData(String.Empty, context, DialogBase.Type.Confirm, "DIALOG_BUTTON_YES", String.Empty);
        DialogMessage.Open(
            data,
            null,
            (reply) =>
            {
                // Dismissing the error dialog closes the window, whatever the reply.
                OnClose();
            });
    }

    private void OnSortChange(int sort_type)
    {
        m_select_sort_type = sort_type;

        if (m_resp_caches.ContainsKey(m_select_sort_type))
        {
            CreateBattleLogList();
        }
        else
        {
            GetGuildChainBattleLog();
        }
    }
}
