/*
 * A PvP battle log window with a defence tab and an attack tab, added as a component to a
 * full-screen tab list window. CreateAndOpen closes any window held in Instance, builds the new
 * one, wires its open, close and tab events in Load and then opens it. The fetch reply stores both
 * log lists, fills the list and selects the requested tab. Closing marks the unread defence logs
 * as read over a separate connection, aborts a running fetch and destroys the window.
 */
using System;
using UnityEngine;

/// <summary>
/// PvPのログウインドウ (defence and attack tabs; the regulation battle keeps its own logs)
/// </summary>
public class PvPLogWindow : MonoBehaviour
{
	/// <summary>
	/// The values double as the toggle indices of the tab window.
	/// </summary>
	public enum TYPE
	{
		DEFENCE = 0,
		ATTACK = 1,
	}

	private const string LOG_CELL_PATH = "Assets/Resources/Prefabs/Interfaces/Common/pvp_log_cell.prefab";

	/*==========================================================================
	 * Field
	 *==========================================================================*/
	private ScrollListWithTabWindow m_window;
	/// <summary>
	/// Carries the log fetch and friend requests, and OnClose aborts it; the read marking in
	/// ReadLogRequest uses a connection of its own.
	/// </summary>
	private ConnectBase m_Connector = new ConnectBase();
	private SvPvPBattleAttackLog[] m_logs_attack;
	private SvPvPBattleDefenceLog[] m_logs_defence;
	private GameObject m_log_cell_prefab;
	/// <summary>
	/// The tab to select once the logs arrive; Load selects defence until then.
	/// </summary>
	private TYPE m_tab_type;
	/// <summary>
	/// Chooses the regulation requests instead of the normal ones, both for fetching the logs and
	/// for marking them read.
	/// </summary>
	private bool m_is_regulated;

	public System.Action eventClose;

	/*==========================================================================
	 * Property
	 *==========================================================================*/
	public static PvPLogWindow Instance;
	public bool IsRegulated { get { return m_is_regulated; } }

	/*==========================================================================
	 * Normal Method
	 *==========================================================================*/
	public static PvPLogWindow CreateAndOpen(int tab_type, bool is_regulated)
	{
		// 0 opens on the defence tab and 1 on the attack tab.
		return CreateAndOpen((TYPE)tab_type, is_regulated);
	}

	/// <summary>
	/// 生成して開く; the tab is selected once the logs arrive.
	/// </summary>
	public static PvPLogWindow CreateAndOpen(TYPE tab_type, bool is_regulated)
	{
		// 既に存在してた場合は閉じる
		if (Instance != null)
		{
			// Close clears Instance, so only the newest window stays registered.
			Instance.Close();
		}

		ScrollListWithTabWindow svm = (ScrollListWithTabWindow)FullWindowBase.CreateContentAndFullWindow(UIPrefabPath.common_tab_list, PANEL_TYPE.UI_DIALOG);
		svm.SetDelegate();

		// The component goes onto the created window's object, so GetComponent in Load finds that
		// ScrollListWithTabWindow.
		var window = svm.gameObject.AddComponent<PvPLogWindow>();
		window.m_tab_type = tab_type;
		window.m_is_regulated = is_regulated;
		// Load has to come before Open, because Load sets m_window, which Open uses.
		window.Load();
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
		m_window.OpenedDelegate += this.OnOpen;
		m_window.ClosedDelegate += this.OnClose;
		m_window.SetDisableDragIfFits(true);

		m_window.SetTabLayout(ScrollListWithTabWindow.TabLayout.Two);
		// Defence is selected first; SetLogs switches to m_tab_type when the logs arrive.
		m_window.SelectToggle((int)TYPE.DEFENCE);

		// タブ切り替えイベントの登録
		m_window.SetToggleText((int)TYPE.DEFENCE, Localization.Get("LOG_TAB_DEFENCE"));
		m_window.SetToggleText((int)TYPE.ATTACK, Localization.Get("LOG_TAB_ATTACK"));
		m_window.SetToggleChangeEvent((int)TYPE.DEFENCE, this.OnClickDefenceLog);
		m_window.SetToggleChangeEvent((int)TYPE.ATTACK, this.OnClickAttackLog);

		// 新着マークを設定
		m_window.SetToggleMarkNum((int)TYPE.DEFENCE, 0);
		m_window.SetToggleMarkNum((int)TYPE.ATTACK, 0);

		m_window.HideCenterLabel();

		// Loaded once per window and then copied for every cell.
		m_log_cell_prefab = ResourceLoader.Load(LOG_CELL_PATH) as GameObject;
	}

	/// <summary>
	/// 開く
	/// </summary>
	public void Open()
	{
		m_window.m_full_window.gameObject.SetActive(true);
		m_window.Open();
	}

	/// <summary>
	/// 閉じる
	/// </summary>
	public void Close()
	{
		// Uses Unity's object test, which is false once the window has been destroyed.
		if (m_window)
		{
			m_window.Close();
		}

		Instance = null;
	}

	/// <summary>
	/// 新規ログの開封処理: unread defence logs are sent as read.
	/// </summary>
	public void UpdateNewLog()
	{
		if (m_logs_defence != null)
		{
			// Skips null entries and treats only is_new equal to 1 as unread: three logs with
			// is_new 1, 0, 1 send two ids.
			SvPvPBattleDefenceLog[] defenceLogs = System.Array.FindAll(m_logs_defence, i => i != null && i.is_new == 1);
			long[] readLogIDs = System.Array.ConvertAll(defenceLogs, i => i.defence_log_id);
			if (0 < readLogIDs.Length)
			{
				ReadLogRequest(readLogIDs, m_is_regulated);
			}
		}

		// サブメニュー未読マークの更新
		if (SingletonBase<SimNewBadgeManager>.Instance != null)
		{
			// The badge is invalidated even when nothing was unread.
			SingletonBase<SimNewBadgeManager>.Instance.InvalidateBadge(GameDef.BADGE_PVP_LOG);
		}
	}

	private void OnOpen()
	{
		GetPvPLogRequest();
	}

	private void OnClose()
	{
		// Runs before the abort and the destruction; its request is on its own connection, so the
		// abort below does not cancel it.
		UpdateNewLog();

		// 通信中の場合は強制終了
		if (m_Connector.IsConnecting)
		{
			m_Connector.Abort();
		}

		UIManager.DestroyUIObject(m_window.m_full_window.gameObject);

		if (eventClose != null)
		{
			eventClose();
		}
	}

	void GetPvPLogRequest()
	{
		// The flag picks both the request and its callback, and the two callbacks store the lists
		// the same way.
		if (m_is_regulated)
		{
			m_Connector.Request(GameGetRegulationPvPLogRequest.Create(), this.CallbackRegulationPvPLog);
		}
		else
		{
			m_Connector.Request(GameGetPvPLogRequest.Create(), this.CallbackPvPLog);
		}
	}

	private void CallbackPvPLog(bool success, ServerWebResponse response)
	{
		// A failed fetch leaves both lists unset, and the window shows nothing.
		if (success)
		{
			GameGetPvPLogResponse res = (response as GameGetPvPLogResponse);
			SetLogs(res.logs_attack, res.logs_defence);
		}
	}

	private void CallbackRegulationPvPLog(bool success, ServerWebResponse response)
	{
		if (success)
		{
			GameGetRegulationPvPLogResponse res = (response as GameGetRegulationPvPLogResponse);
			SetLogs(res.logs_attack, res.logs_defence);
		}
	}

	/// <summary>
	/// ログを保存して、表示を更新する
	/// </summary>
	private void SetLogs(SvPvPBattleAttackLog[] logs_attack, SvPvPBattleDefenceLog[] logs_defence)
	{
		m_logs_attack = logs_attack;
		m_logs_defence = logs_defence;
		// Fills the list for the tab selected now, which is still defence on the first reply.
		SetList();

		int new_count = 0;
		foreach (SvPvPBattleDefenceLog log in m_logs_defence)
		{
			if (log.is_new == 1) ++new_count;
		}
		// The defence tab shows the number of logs with is_new 1; the attack tab gets no count.
		m_window.SetToggleMarkNum((int)TYPE.DEFENCE, new_count);

		// Switches to the tab asked for in CreateAndOpen, now that both lists are stored.
		m_window.SelectToggle((int)m_tab_type);
	}

	private void OnClickDefenceLog(bool is_selected)
	{
		// Only the tab being selected rebuilds the list, and the old cells are removed first.
		if (is_selected)
		{
			m_window.HideCenterLabel();
			m_window.RemoveChildAll();
			SetLog(PVP_LOG_TYPE.DEFENCE);
			// Viewing either tab clears both new marks.
			m_window.SetToggleMarkNum((int)TYPE.DEFENCE, 0);
			m_window.SetToggleMarkNum((int)TYPE.ATTACK, 0);
		}
	}

	private void OnClickAttackLog(bool is_selected)
	{
		if (is_selected)
		{
			m_window.HideCenterLabel();
			m_window.RemoveChildAll();
			SetLog(PVP_LOG_TYPE.ATTACK);
			m_window.SetToggleMarkNum((int)TYPE.DEFENCE, 0);
			m_window.SetToggleMarkNum((int)TYPE.ATTACK, 0);
		}
	}

	private void SetList()
	{
		if (m_window.GetSelectedToggleIndex() == (int)TYPE.ATTACK)
		{
			SetLog(PVP_LOG_TYPE.ATTACK);
		}
		else
		{
			SetLog(PVP_LOG_TYPE.DEFENCE);
		}
	}

	/// <summary>
	/// ログ生成
	/// </summary>
	private void SetLog(PVP_LOG_TYPE log_type)
	{
		bool defence = (log_type == PVP_LOG_TYPE.DEFENCE);
		// count is -1 while that list has not arrived, which draws nothing; 0 shows the empty
		// message instead.
		int count = defence ? (m_logs_defence != null ? m_logs_defence.Length : -1) : (m_logs_attack != null ? m_logs_attack.Length : -1);
		if (count < 0) return;
		if (count == 0)
		{
			m_window.SetCenterLabelText(Localization.Get(defence ? "PVP_LOG_NO_DEF_LOG_MSG" : "PVP_LOG_NO_ATK_LOG_MSG"));
			return;
		}

		Transform anchor = null;
		for (int i = 0; i < count; i++)
		{
			GameObject instance_gobj = SceneManager.Instantiate(m_log_cell_prefab) as GameObject;
			m_window.AddChild(instance_gobj.transform);

			PvPLogCell cell = instance_gobj.GetComponent<PvPLogCell>();
			// Each cell anchors to the previous cell's m_next_anchor, which chains the rows; the
			// first cell gets null.
			cell.SetAnchor(anchor);
			anchor = cell.m_next_anchor;
			// Only the array that matches the tab is passed, and the other argument is null.
			cell.SetLogData(log_type, defence ? m_logs_defence[i] : null, defence ? null : m_logs_attack[i], this);
			cell.SetText();
		}

		m_window.SetRepositionNow();
		// After this, every later reposition of the grid also calls ResetPostion.
		m_window.m_ui_grid.onReposition = () => { m_window.ResetPostion(); };
	}

	private static void ReadLogRequest(long[] read_ids, bool is_regulated)
	{
		// Its own connector, so closing the window does not abort it.
		var connecter = new ConnectBase();
		if (is_regulated)
		{
			// The reply is ignored, so a failure to mark the logs read is not reported here.
			connecter.Request(GameOpenRegulationPvPLogRequest.Create(read_ids), (success, response) => { }, false, false);
		}
		else
		{
			connecter.Request(GameOpenPvPLogRequest.Create(read_ids), (success, response) => { }, false, false);
		}
	}

	/// <summary>
	/// フレンド申請リクエスト
	/// </summary>
	public void SendFriendRequest(int user_id, string name, int gameDefFriendReq)
	{
		// Uses m_Connector, so closing the window aborts a request still in flight.
		FriendUtil.CreateRequestFriend(m_Connector, (success, response) =>
		{
			if (success)
			{
				FriendUtil.OpenRequestedCompleteDialog(name);
			}
		}).SendRequest(user_id, gameDefFriendReq);
	}
}
