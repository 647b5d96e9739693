/*
 * Shows the Grand Arena battle log list in a two-tab full window, with defence logs on tab 0 and
 * attack logs on tab 1. CreateAndOpen closes any earlier instance, adds this component to a new
 * tab list window, loads it, opens it and stores it in Instance. Opening the window requests the
 * logs from the server. The reply stores both log arrays, builds one GrandArenaLogCell per entry
 * for the selected tab, counts unread defence logs for the tab mark and selects the requested tab.
 * Cells call back into UpdateNewLog and SendFriendRequest. Closing marks new defence logs read,
 * aborts any pending request and destroys the window.
 */
using System;
using UnityEngine;

/// <summary>
/// グランドアリーナのログウインドウ
/// </summary>
public class GrandArenaLogWindow : MonoBehaviour
{
    /// <summary>
    /// The values double as the toggle indices of the tab window.
    /// </summary>
    public class TabType
    {
        public const int Defence = 0;
        public const int Attack = 1;
    }
    
	/*==========================================================================
	 * Field
	 *==========================================================================*/
	private ScrollListWithTabWindow m_window;
	/// <summary>
	/// Shared by the log fetch and friend requests, and aborted when the window closes.
	/// </summary>
	private ConnectBase m_Connector = new ConnectBase();
	private SvGABattleAttackLog[] m_logs_attack;
	private SvGABattleDefenceLog[] m_logs_defence;
	private GameObject m_log_cell_prefab;

	/// <summary>
	/// Number of defence logs flagged new in the last fetch; only the defence tab shows a mark.
	/// </summary>
	private int m_defense_new_count;
    
    /// <summary>
    /// Hidden panel that exists only so UIManager assigns it a depth, which is then copied into
    /// m_cell_panel_depth.
    /// </summary>
    private GameObject m_dymmyobj_for_calc_cell_depth;
    // ログのセルに設定するパネルに深度
	private int m_cell_panel_depth;

	/// <summary>
	/// Tab to select once the logs arrive; set by CreateAndOpen.
	/// </summary>
	private int m_tab_type;

	public System.Action eventClose;

	/*==========================================================================
	 * Property
	 *==========================================================================*/
	// 公開
	public static GrandArenaLogWindow Instance;
	public int CellPanelDepth { get { return m_cell_panel_depth; } }

	/*==========================================================================
	 * Normal Method
	 *==========================================================================*/
	/// <summary>
	/// 生成して開く
	/// </summary>
	public static GrandArenaLogWindow CreateAndOpen(int tab_type = TabType.Defence)
	{
		// 既に存在してた場合は閉じる
		if(Instance != null)
		{
			// Only one log window is kept; the old window's Close clears Instance before the new
			// one is assigned.
			Instance.Close();
		}
	    
		ScrollListWithTabWindow svm = (ScrollListWithTabWindow)FullWindowBase.CreateContentAndFullWindow(UIPrefabPath.common_tab_list, PANEL_TYPE.UI_DIALOG);
		svm.SetDelegate();

	    // Load must run before SetActive and Open, because both use m_window, which Load fetches.
	    var window = svm.gameObject.AddComponent<GrandArenaLogWindow>();
		window.m_tab_type = tab_type;
	    window.Load();
	    window.SetActive(true);
		window.Open();
		Instance = window;

		return window;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Load()
	{
		m_window = GetComponent<ScrollListWithTabWindow>();
		// OnOpen starts the log fetch and OnClose tears everything down, so these must be
		// registered before Open.
		m_window.OpenedDelegate += this.OnOpen;
		m_window.ClosedDelegate += this.OnClose;
		m_window.SetDisableDragIfFits(true);
		
		// 最初の１回はURL規定など関係なくタブを全設定する必要がある
		m_window.SetTabLayout(ScrollListWithTabWindow.TabLayout.Two);

		// リストの初期化
		m_window.SelectToggle(TabType.Defence);
		
		// タブ切り替えイベントの登録
		m_window.SetToggleText(TabType.Defence, Localization.Get("LOG_TAB_DEFENCE"));
		m_window.SetToggleText(TabType.Attack, Localization.Get("LOG_TAB_ATTACK"));
		m_window.SetToggleChangeEvent(TabType.Defence, this.OnClickDefenceLog);
		m_window.SetToggleChangeEvent(TabType.Attack, this.OnClickAttackLog);
		
		// 新着マークを設定
		m_window.SetToggleMarkNum(TabType.Defence, 0);
		m_window.SetToggleMarkNum(TabType.Attack, 0);

		// 中央ラベルは最初は隠しておく
		m_window.HideCenterLabel();

		// ログセル
		m_log_cell_prefab = ResourceLoader.Load(UIPrefabPath.log_party_cell) as GameObject;

        // ログのセル用深度計算
        m_dymmyobj_for_calc_cell_depth = new GameObject("dymmyobj_for_calc_cell_depth");
        // The panel is parented under the window, hidden, then handed to UIManager; the depth read
        // after that call becomes the depth given to log cells.
        m_dymmyobj_for_calc_cell_depth.AddComponent<UIPanel>();
        m_dymmyobj_for_calc_cell_depth.transform.parent = m_window.transform;
        m_dymmyobj_for_calc_cell_depth.SetActive(false);
        UIManager.Manage(m_dymmyobj_for_calc_cell_depth, true);
        m_cell_panel_depth = m_dymmyobj_for_calc_cell_depth.GetComponent<UIPanel>().depth;
	}

	/// <summary>
	/// アクティブ
	/// </summary>
	public void SetActive(bool is_active)
	{
		// Toggles the full window's object, not the object this component sits on.
		m_window.m_full_window.gameObject.SetActive(is_active);
	}

	/// <summary>
	/// 開く
	/// </summary>
	public void Open()
	{
		SetActive(true);
		m_window.Open();
	}

	/// <summary>
	/// 閉じる
	/// </summary>
	public void Close()
	{
		if(m_window)
		{
			m_window.Close();
		}

		// Instance is cleared even when m_window is already gone.
		Instance = null;
	}

    // 新規ログの開封処理
    public void UpdateNewLog()
    {
        // 防御ログ
        if (m_logs_defence != null)
        {
            // Only defence logs with is_new equal to 1 are sent as read, and null entries are
            // skipped. Example: is_new values [1, 0, 1] send the ids of the first and third logs.
            // No request goes out when none are new.
            SvGABattleDefenceLog[] defenceLogs = System.Array.FindAll(m_logs_defence, i => i != null && i.is_new == 1);
            long[] readLogIDs = System.Array.ConvertAll(defenceLogs, i => i.defence_log_id);
            if (0 < readLogIDs.Length)
            {
                ReadLogRequest(readLogIDs);
            }
        }

		// サブメニュー未読マークの更新
		if(SingletonBase<SimNewBadgeManager>.Instance != null) {
            // The badge is refreshed even when nothing new was sent.
            SingletonBase<SimNewBadgeManager>.Instance.InvalidateBadge(GameDef.BADGE_GA_LOG);
        }
    }
    
	/// <summary>
	/// 開いた直後
	/// </summary>
	private void OnOpen()
	{
        // ログの選択
        GetGALogRequest();
	}
    
	/// <summary>
	/// 閉じた直後
	/// </summary>
	private void OnClose()
	{
		// Marking logs read comes first, while the log arrays are still held.
		UpdateNewLog();

		// 通信中の場合は強制終了
		if(m_Connector.IsConnecting)
		{
			// A pending fetch or friend request on m_Connector is aborted before the window
			// objects are destroyed.
			m_Connector.Abort();
		}

		// The depth dummy is unregistered from UIManager before it is destroyed.
		UIManager.Unmanage(m_dymmyobj_for_calc_cell_depth);
		Destroy(m_dymmyobj_for_calc_cell_depth);
		UIManager.DestroyUIObject(m_window.m_full_window.gameObject);
		
		if(eventClose != null) {
			eventClose();
		}
	}
    
    // 統合バトルログの取得
    void GetGALogRequest()
    {
        // The reply is handled by CallbackGALog.
        m_Connector.Request(GameGetGALogRequest.Create(), this.CallbackGALog);
    }
    
	/// <summary>
	/// ログ情報の受け取り
	/// </summary>
	private void CallbackGALog(bool success, ServerWebResponse response)
	{
		// On failure nothing changes: the list stays empty and no tab is reselected.
		if(success)
		{
			GameGetGALogResponse res = (response as GameGetGALogResponse);

			// ログを保存して、表示を更新する
			m_logs_attack  = res.logs_attack;
			m_logs_defence = res.logs_defence;
			// SetList builds the list for the tab selected now, before the requested tab is
			// selected below.
			SetList();

            // GetしたログからNEWマーク数を計算
            CalcNewMarkNum();
            SetNewMarkNum();
			
			m_window.SelectToggle(m_tab_type);
		}
	}

	/// <summary>
	/// 防衛ログを開く
	/// </summary>
	private void OnClickDefenceLog(bool is_selected)
	{
		// Calls with is_selected false are ignored.
		if(is_selected)
		{
			m_window.HideCenterLabel();
			
			// Old cells are removed before the new list is built, so cells from the other tab are
			// not kept.
			m_window.RemoveChildAll();
			
			SetDefenceLog();
			
			// 新着マークを設定
			m_window.SetToggleMarkNum(TabType.Defence, 0);
			// Both tab marks are cleared when a tab is selected, so the new count set after the
			// fetch lasts only until then.
			m_window.SetToggleMarkNum(TabType.Attack, 0);
		}
	}
	
	/// <summary>
	/// 攻撃ログを開く
	/// </summary>
	private void OnClickAttackLog(bool is_selected)
	{
		if(is_selected)
		{
			m_window.HideCenterLabel();
			
			m_window.RemoveChildAll();
			
			SetAttackLog();
			
			// 新着マークを設定
			m_window.SetToggleMarkNum(TabType.Defence, 0);
			m_window.SetToggleMarkNum(TabType.Attack, 0);
		}
	}
	
	/// <summary>
	/// 初回のリスト生成
	/// </summary>
	private void SetList()
	{
		int index = m_window.GetSelectedToggleIndex();
		switch(index)
		{
        // Any index other than Attack falls back to the defence list.
        default:
		case TabType.Defence:
			SetDefenceLog();
			break;
		case TabType.Attack:
			SetAttackLog();
			break;
		}
	}
	
	/// <summary>
	/// 防御ログ生成
	/// </summary>
	private void SetDefenceLog()
	{
		// With no fetched data (null), nothing is built and no label is shown; an empty array
		// shows the no-log message instead.
		if(m_logs_defence != null)
		{
			if(m_logs_defence.Length <= 0)
			{
				m_window.SetCenterLabelText(Localization.Get("GA_LOG_NO_DEF_LOG_MSG"));
			}
			else
			{
				Transform anchor = null;
				
				for(int i = 0; i < m_logs_defence.Length; i++)
				{
					// A null entry gets no cell.
					if(m_logs_defence[i] == null)
						continue;
					// プレハブ化
					GameObject instance_gobj = SceneManager.Instantiate(m_log_cell_prefab) as GameObject;
					m_window.AddChild(instance_gobj.transform);
					
					// テキスト系設定
					GrandArenaLogCell cell = instance_gobj.GetComponent<GrandArenaLogCell>();
					// Each cell is anchored to the previous cell's next anchor, and the first cell
					// gets null.
					cell.SetAnchor(anchor);
					anchor = cell.m_next_anchor;
					cell.SetDefenceLogData(m_logs_defence[i], this);
				}

				// The grid is repositioned after all cells are added, and its reposition callback
				// resets the scroll position.
				m_window.SetRepositionNow();

				//最後にリポジション検査して一番上ぐらいで止める
				m_window.m_ui_grid.onReposition = () => { m_window.ResetPostion(); };
			}
		}
	}

	/// <summary>
	/// 攻撃ログ生成
	/// </summary>
	private void SetAttackLog()
	{
		if(m_logs_attack != null)
		{	
			if(m_logs_attack.Length <= 0)
			{
				m_window.SetCenterLabelText(Localization.Get("GA_LOG_NO_ATK_LOG_MSG"));
			}
			else
			{
				Transform anchor = null;
				
				for(int i = 0; i < m_logs_attack.Length; i++)
				{
					// プレハブ化
					GameObject instance_gobj = SceneManager.Instantiate(m_log_cell_prefab) as GameObject;
					m_window.AddChild(instance_gobj.transform);
					
					// テキスト系設定
					GrandArenaLogCell cell = instance_gobj.GetComponent<GrandArenaLogCell>();
					cell.SetAnchor(anchor);
					anchor = cell.m_next_anchor;
					cell.SetAttackLogData(m_logs_attack[i], this);
				}
				
				m_window.SetRepositionNow();

				//最後にリポジション検査して一番上ぐらいで止める
				m_window.m_ui_grid.onReposition = () => { m_window.ResetPostion(); };
			}
		}
	}
	
	/// <summary>
	/// 通信：ログ
	/// </summary>
	/// <param name="read_ids">Read identifiers.</param>
    private static void ReadLogRequest(long[] read_ids)
    {
        // A separate connector is used, so this request is not the one OnClose aborts through
        // m_Connector; the reply is ignored.
        var connecter = new ConnectBase();
        
        connecter.Request(GameOpenGALogRequest.Create(read_ids),
                          (success, response) => 
                          {
            if (success)
            {
            	//終了時の処理は特にない模様
            }
        },
                          false, false);
    }
    
    /// <summary>
	/// フレンド申請リクエスト
	/// </summary>
	public void SendFriendRequest(int user_id, string name, int gameDefFriendReq)
	{	
		// Uses m_Connector, so closing the window aborts a pending request; on success a
		// completion dialog shows the target's name.
		FriendUtil.CreateRequestFriend(m_Connector, (success, response) => 
		{
			if(success)
			{
				FriendUtil.OpenRequestedCompleteDialog(name);
			}
		}).SendRequest(user_id, gameDefFriendReq);
	}

    /// <summary>
    /// 履歴のNEWマーク計算
    /// </summary>
    private void CalcNewMarkNum()
    {
		// A null logs_defence in the response, or a null entry in it, counts as no new log.
		m_defense_new_count = 0;
    	// 防御ログ
    	if(m_logs_defence == null)
    		return;
    	// Example: is_new values [1, 0, 1] plus one null entry give a count of 2.
    	foreach(SvGABattleDefenceLog log in m_logs_defence)
        {
            if(log != null && log.is_new == 1)
				++m_defense_new_count;
        }
    }

    /// <summary>
    /// 新着マーク設定
    /// </summary>
    private void SetNewMarkNum()
    {
    	// Attack logs get no new mark.
    	m_window.SetToggleMarkNum(TabType.Defence, m_defense_new_count);
    }
}
