/*
 * Mailbox window that lists presents not yet received, sorted into All, Stamina, Heroes and Items
 * tabs by the category of each present's first reward. CreateAndOpen builds the window, Load wires
 * the tabs and the bulk button, and opening starts a fetch. The fetch response fills m_sv_present,
 * and SetPresentCellList derives from it the draw list for the selected tab, the per-tab new-badge
 * counts and the count label. A dynamic scroll list binds cells to draw-list entries as they
 * scroll into view. A single button switches between receive-all, delete-all and disabled to match
 * the current data. On close, presents whose is_new equals IS_NEW_FLAG_OFF are reported to the
 * server as read.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class PresentBoxWindow : ScrollListWithTabWindow
{
	public const int IS_NEW_FLAG_OFF		= 2;	// メールを既読状態にする際のIs_new値

	[SerializeField]
	private UILabel m_page_title;

	[SerializeField]
	private UIButton m_page_back;

	[SerializeField]
	private UIButton m_page_forward;

	[SerializeField]
	private UIButton m_all_recieve_btn;

	[SerializeField]
	private UILabel m_all_recieve_label;

	[SerializeField]
	private UIDynamicContent m_dynamic_list;

	[SerializeField]
	private UILabel m_mail_count_label;
	
	[SerializeField]
	private UILabel m_no_present_label;

	private ConnectBase m_Connector = new ConnectBase();
	/// <summary>
	/// Starts true and is cleared by CallbackUserPresent whether the fetch succeeds or fails.
	/// GetUserPresentRequest polls it.
	/// </summary>
	private bool m_waiting = true;
	private List<PresentCell>	m_presentCell = new List<PresentCell>();

	/// <summary>
	/// The server's latest list. It is replaced by the fetch and receive responses and set to an
	/// empty array by delete-all.
	/// </summary>
	private SvPresent[] m_sv_present;

	private GameObject m_present_cell_prefab;
	/// <summary>
	/// Static, so it is shared by every PresentBoxWindow instance. SetPresentReadList appends to it
	/// at close.
	/// </summary>
	public static List<long> m_present_read_list = new List<long>(); // 既読にするメール

	/// <summary>
	/// Holds the current mode of the bulk button. SetAllRecieveType sets it, and OnClickAllRecieve
	/// reads it.
	/// </summary>
	private int 							m_all_pager;
	private ALL_RECIEVE_TYPE				m_all_recieve_type;
	private enum ALL_RECIEVE_TYPE
	{
		ALL_RECIEVE,
		ALL_DELETE,
		NO_PRESENT,
	}

	/// <summary>
	/// The unreceived presents for the selected tab. Its indexes are the ones the scroll list
	/// passes to PresentScrollInEvent.
	/// </summary>
	private List<SvPresent>		m_sv_present_draw_messages	= new List<SvPresent>();
	private DialogBase			m_currentOpenDialog;

	/// <summary>
	/// New-badge counts per tab. SetPresentCellList rebuilds them, and OnClickPresentCell
	/// decrements them.
	/// </summary>
	private Dictionary<int, int> tab_new_count;

	private float m_panel_root_org_y;

	public static class TabType
	{
		public const int ALL = 0;
		public const int STAMINA = 1;
		public const int HEROES = 2;
		public const int ITEMS = 3;
		public const int MAX = 4;

		public static readonly int[] CATEGORY_HERO = new[] { ItemDef.HERO, ItemDef.RECOVERY_HERO, ItemDef.RENTAL_HERO, ItemDef.PRESENT_HERO };
		public static readonly int[] CATEGORY_STAMINA = new []{ ItemDef.STAMINA_RECOVERY };
		public static readonly Dictionary<int, string> tab_name = new Dictionary<int, string> {
			{ ALL , "MAIL_BOX_TAB_ALL" },
			{ STAMINA , "MAIL_BOX_TAB_STAMINA" },
			{ HEROES , "MAIL_BOX_TAB_HEROES" },
			{ ITEMS , "MAIL_BOX_TAB_ITEMS" },
		};

		public static readonly Dictionary<int, string> tab_no_present_msg = new Dictionary<int, string> {
			{ ALL , "MAIL_BOX_NO_PRESENT_MSG" },
			{ STAMINA , "MAIL_BOX_NO_STAMINA_MSG" },
			{ HEROES , "MAIL_BOX_NO_HERO_MSG" },
			{ ITEMS , "MAIL_BOX_NO_ITEM_MSG" },
		};

		/// <summary>
		/// This works together with GetDontRecieveTypes. ALL sends no category filter, STAMINA and
		/// HEROES send an include list, and ITEMS uses the exclude list of hero plus stamina
		/// categories.
		/// </summary>
		public static int[] GetRecieveTypes(int tab_type)
		{
			switch (tab_type)
			{
				case ALL:		return null; // 全て受取の場合はcategoryを絞り込まずにリクエスト
				case STAMINA:	return CATEGORY_STAMINA; // このCATEGORYのみ受け取る
				case HEROES:	return CATEGORY_HERO;
				case ITEMS:		return null; // このCATEGORY以外を受け取る
				default:		return null;
			}
		}

		public static int[] GetDontRecieveTypes(int tab_type)
		{
			switch (tab_type)
			{
				case ALL:		return null; // 全て受取の場合はcategoryを絞り込まずにリクエスト
				case STAMINA:	return null; // このCATEGORYのみ受け取る
				case HEROES:	return null;
				case ITEMS:		return CATEGORY_HERO.Concat(CATEGORY_STAMINA).ToArray(); // このCATEGORY以外を受け取る
				default:		return null;
			}
		}

		/// <summary>
		/// Stamina is checked before hero. Every other category maps to ITEMS. Example:
		/// ItemDef.RENTAL_HERO maps to HEROES.
		/// </summary>
		public static int GetTabType(int item_category)
		{
			if (IsStamina(item_category)) // スタミナタブ
			{
				return STAMINA;
			}
			if (IsHero(item_category)) // ヒーロータブ
			{
				return HEROES;
			}
			if (IsItem(item_category)) // アイテムタブ
			{
				return ITEMS;
			}
			return ALL;
		}

		public static bool IsStamina(int item_category)
		{
			return System.Array.Exists(CATEGORY_STAMINA, i => (i == item_category));
		}

		public static bool IsHero(int item_category)
		{
			return System.Array.Exists(CATEGORY_HERO, i => (i == item_category));
		}
		
		public static bool IsItem(int item_category)
		{
			return !(IsStamina(item_category) || IsHero(item_category));
		}
	}

	// --------------------------------------------------

	public static PresentBoxWindow CreateAndOpen()
	{
		string filepath = "Assets/Resources/Prefabs/Interfaces/Sim/present_box_list.prefab";
		PresentBoxWindow box_list_win = (PresentBoxWindow)FullWindowBase.CreateContentAndFullWindow(filepath);
		// The delegate and the tab setup are done before Open, because OnOpen wraps ClosedDelegate
		// and starts the fetch.
		box_list_win.SetDelegate();
		box_list_win.Load();
		box_list_win.m_full_window.gameObject.SetActive(true);
		box_list_win.Open();

		// If the fetch has not answered yet, m_sv_present is still null and this sets the disabled
		// state. CallbackUserPresent runs it again once data arrives.
		box_list_win.SetAllRecieveType();

		return box_list_win;
	}
	
	public bool GetActive()
	{
		return gameObject.activeSelf;
	}

	// データの読み込み
	public void Load()
	{
		// イベントリスナー登録
		UIEventListener.Get(m_all_recieve_btn.gameObject).onClick += OnClickAllRecieve;

		// メール要素作成用のプレハブ読み込み
		m_present_cell_prefab = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Sim/present_cell.prefab") as GameObject;

		// Every tab gets its label, a zero badge and the same change handler.
		foreach (var kvp in TabType.tab_name)
		{
			SetToggleText(kvp.Key, Localization.Get(kvp.Value));
			SetToggleMarkNum(kvp.Key, 0);
			SetToggleChangeEvent(kvp.Key, OnClickTab);
		}

		SelectToggle(TabType.ALL);
		SelectReserve(TabType.ALL);
	}

	protected override void OnOpen()
	{
		base.OnOpen();

		this.m_mail_count_label.text = string.Empty;

		StartCoroutine(GetUserPresentRequest());

		// 終了時のデリゲートをいじる
		System.Action close_delegate = ClosedDelegate;
		System.Action new_close_delegate = () =>
		{
			SetPresentReadList();
			// The read request is sent only when at least one ID is collected.
			if (m_present_read_list.Count > 0)
			{
				OpenPresentRequest(m_present_read_list.ToArray());
			}
			if (close_delegate != null)
			{
				close_delegate();
			}
		};
		ClosedDelegate = new_close_delegate;
	}

	protected override void OnClosed()
	{
		// 完全に消す
		m_full_window.gameObject.SetActive(false);
		UIManager.DestroyUIObject(m_full_window.gameObject);
	}

	protected override void OnClose()
	{
		// The mailbox badge is cleared only when no present in the current draw list still has
		// is_new 1. Presents outside the selected tab are not checked.
		var new_list = m_sv_present_draw_messages.FindAll(i => i.is_new == 1);
		if (0 == new_list.Count && SingletonBase<SimNewBadgeManager>.Instance != null)
		{
			SingletonBase<SimNewBadgeManager>.Instance.InvalidateBadge(GameDef.BADGE_MAIL_BOX);
		}

		base.OnClose();
	}

	// ギフトボックス要素作成
	private void CreatePresentCell()
	{
		// メール要素作成
		SetPresentCellList();

		CreatePresentCellList();

		m_page_title.text = Localization.Get("SIM_UI_MAIL_BOX");

		if (m_sv_present_draw_messages.Count <= 0)
		{
			m_no_present_label.gameObject.SetActive(true);
		}
	}
	
	// 要素リストにサーバーから持ってきたデータを設定
	private void SetPresentCellList()
	{
		if (m_sv_present == null)	return;

		m_sv_present_draw_messages.Clear();

		// Both count tables are rebuilt from zero on every call, so repeated calls do not
		// accumulate.
		tab_new_count = new Dictionary<int, int>{{TabType.ALL, 0}, {TabType.HEROES, 0}, {TabType.ITEMS, 0}, {TabType.STAMINA, 0}};

		Dictionary<int, int> tab_count = new Dictionary<int, int>{{TabType.ALL, 0}, {TabType.HEROES, 0}, {TabType.ITEMS, 0}, {TabType.STAMINA, 0}};

		int selected_tab_type = GetSelectedToggleIndex();

		for (int i = 0; i < m_sv_present.Length; i++)
		{
			int tab_type = TabType.ALL;
			// A present with no rewards keeps the ALL tab type, so it is drawn only under the All
			// tab.
			if (m_sv_present[i].reward_list != null && 0 < m_sv_present[i].reward_list.Length)
			{
				SvItemData reward = m_sv_present[i].reward_list[0];
				tab_type = TabType.GetTabType(reward.category);
			}
			// Presents already received are neither counted nor drawn.
			if (m_sv_present[i].is_received == 0)
			{
				tab_count[TabType.ALL]++;
				tab_count[tab_type]++;

				if (m_sv_present[i].is_new == 1)
				{
					tab_new_count[TabType.ALL]++;
					tab_new_count[tab_type]++;
				}

				// Counting happens before this filter, so badges cover all tabs while only the
				// selected tab's presents are drawn. Example: with Heroes selected, a stamina
				// present raises the Stamina badge but "continue" skips adding it.
				switch (selected_tab_type)
				{
					case TabType.ALL:
						break;
					case TabType.STAMINA:
					case TabType.HEROES:
					case TabType.ITEMS:
						if (tab_type != selected_tab_type)
						{
							continue;
						}
						break;
				}
				
				m_sv_present_draw_messages.Add(m_sv_present[i]);
			}
		}

		foreach (var kvp in tab_new_count)
		{
			SetToggleMarkNum(kvp.Key, kvp.Value);
		}
		string mail_count_str = Localization.Get("MAIL_BOX_MAIL_COUNT");
		// The format receives the selected tab's localized name and that tab's unreceived count.
		mail_count_str = string.Format(mail_count_str, Localization.Get(TabType.tab_name[selected_tab_type]), tab_count[selected_tab_type]);
		m_mail_count_label.text = mail_count_str;
	}

	// 一つの要素にデータ設置
	private void SetPresentCellOne(PresentCell lmc, SvPresent message)
	{
		// 該当idのデータが無ければ、処理を抜ける
		if (lmc == null)	return;

		lmc.SetMessage(message);
		lmc.m_owner = this;
	}

	// サーバーからデータ取得
	private IEnumerator GetUserPresentRequest()
	{
		m_Connector.Request(GameGetUserPresentRequest.Create(), CallbackUserPresent);
		while (m_waiting)	{ yield return null; }
	}

	// 受け取ったデータを格納して、要素取得
	private void CallbackUserPresent(bool success, ServerWebResponse response)
	{
		// Unity's overloaded == treats a destroyed component as null, so a response that arrives
		// after the window is gone is ignored.
		if (this == null)	return;

		// 成功時の処理
		// 引数１(bool) : 処理が成功したか
		// 引数２(Response) : 返ってきたレスポンス
		if (success)
		{
			GameGetUserPresentResponse Res = response as GameGetUserPresentResponse;
			m_sv_present = Res.presents;
			CreatePresentCell();
			// The bulk button mode is recomputed from the newly fetched list.
			SetAllRecieveType();
		}

		m_waiting = false;
	}

	private void OpenPresentRequest(long[] read_ids)
	{
		m_Connector.Request(GameOpenPresentRequest.Create(read_ids), CallbackOpenPresent);
	}

	private void CallbackOpenPresent(bool success, ServerWebResponse response)
	{
		if (success) {}
	}

	private void SetPresentReadList()
	{
		if (m_sv_present == null)	return;

		for (int i = 0; i < m_sv_present.Length; i++)
		{
			// Only entries whose is_new equals IS_NEW_FLAG_OFF are collected; null entries are
			// skipped.
			if (m_sv_present[i] != null && m_sv_present[i].is_new == IS_NEW_FLAG_OFF)
			{
				m_present_read_list.Add(m_sv_present[i].user_present_id);
			}
		}
	}

	public void SetDeleteMessage()
	{
		// The draw list is recomputed and the scroll list is reset to the new count, without
		// rebinding click handlers.
		SetPresentCellList();

		ResetPresentCellList();

		if (m_sv_present_draw_messages.Count <= 0)
		{
			m_no_present_label.gameObject.SetActive(true);
		}
	}

	public void SetAllRecieveType()
	{
		// Receive-all wins when any unreceived present has rewards. Otherwise delete-all applies
		// when unreceived presents exist that have no rewards. Otherwise the button is disabled.
		// Example: one unreceived present with an empty reward_list gives ALL_DELETE.
		if (CheckRecievePresent())
		{
			m_all_recieve_type = ALL_RECIEVE_TYPE.ALL_RECIEVE;
			m_all_recieve_label.text = Localization.Get("MAIL_BOX_ALL_RECEIVE");
			m_all_recieve_btn.isEnabled = true;
		}
		else if (CheckDrawPresent())
		{
			m_all_recieve_type = ALL_RECIEVE_TYPE.ALL_DELETE;
			m_all_recieve_label.text = Localization.Get("MAIL_BOX_ALL_DELETE");
			m_all_recieve_btn.isEnabled = true;
		}
		else
		{
			m_all_recieve_type = ALL_RECIEVE_TYPE.NO_PRESENT;
			m_all_recieve_label.text = Localization.Get("MAIL_BOX_ALL_RECEIVE");
			m_all_recieve_btn.isEnabled = false;
		}
	}

	public bool CheckRecievePresent()
	{
		if (m_sv_present == null)	return false;

		for (int i = 0; i < m_sv_present.Length; i++)
		{
			if (m_sv_present[i].is_received != 1 && m_sv_present[i].reward_list != null && m_sv_present[i].reward_list.Length > 0)
			{
				return true;
			}
		}
		return false;
	}

	public bool CheckDrawPresent()
	{
		if (m_sv_present == null)	return false;

		for (int i = 0; i < m_sv_present.Length; i++)
		{
			if (m_sv_present[i].is_received == 0)
			{
				return true;
			}
		}
		return false;
	}

	// 一括受け取り、的なイベント
	private void OnClickAllRecieve(GameObject go)
	{
		switch (m_all_recieve_type)
		{
		case ALL_RECIEVE_TYPE.ALL_RECIEVE:
			// 一括受け取り確認
			OpenAllReceiveDialog();
			break;
		case ALL_RECIEVE_TYPE.ALL_DELETE:
			// 一括削除確認
			OpenAllDeleteDialog();
			break;
		case ALL_RECIEVE_TYPE.NO_PRESENT:
			// no operation
			break;
		}
	}

	private void ReceivePresentRequest()
	{
		if (m_sv_present == null)	return;
		if (m_sv_present.Length <= 0)	return;

		int tab_type = GetSelectedToggleIndex();
		int[] reward_types = TabType.GetRecieveTypes(tab_type);
		// The Items tab sends the exclude list in place of the include list. The last argument is
		// 1 for the All and Items tabs and 0 for the others.
		if (tab_type == TabType.ITEMS)
		{
			reward_types = TabType.GetDontRecieveTypes(tab_type);
		}
		m_Connector.Request(GameReceivePresentRequest.Create(0, 1, reward_types, (tab_type == TabType.ITEMS || tab_type == TabType.ALL) ? 1 : 0), CallbackReceivePresent);
	}

	private void CallbackReceivePresent(bool success, ServerWebResponse response)
	{
		if (this == null) return;
		if (success)
		{
			GameReceivePresentResponse res = response as GameReceivePresentResponse;
			// The response's list replaces the local one, and the draw list and button are rebuilt
			// from it.
			m_sv_present = res.presents;
			SetDeleteMessage();
			SetAllRecieveType();
		}
	}

	private void DeletePresentRequest()
	{
		if (m_sv_present == null)	return;
		if (m_sv_present.Length <= 0)	return;

		m_Connector.Request(GameDeletePresentRequest.Create(new long[1] { 0 }), this.CallbackDeletePresent);
		// The local list is emptied right after sending, before any response, so the UI shows an
		// empty mailbox at once.
		m_sv_present = new SvPresent[0];
		SetDeleteMessage();
		SetAllRecieveType();
	}
	
	private void CallbackDeletePresent(bool success, ServerWebResponse response)
	{
		if (success) {}
	}

	private void OpenAllReceiveDialog()
	{
		// Only one confirmation dialog may be open. The callback clears the reference on any
		// reply, which allows the next dialog.
		if (m_currentOpenDialog == null)
		{
			Action<WindowResponse.Reply> callback = (rep) =>
			{
				if (rep == WindowResponse.Reply.YES)
				{
					this.ReceivePresentRequest();
				}
				
				m_currentOpenDialog = null;
			};
			m_currentOpenDialog = DialogMessage.Open(DIALOG_KIND.PRESENT_BOX_ALL_RECEIVE, null, callback);
		}
	}

	private void OpenAllDeleteDialog()
	{
		if (m_currentOpenDialog == null)
		{
			Action<WindowResponse.Reply> callback = (rep) =>
			{
				if (rep == WindowResponse.Reply.YES)
				{
					this.DeletePresentRequest();
				}
				
				m_currentOpenDialog = null;
			};
			m_currentOpenDialog = DialogMessage.Open(DIALOG_KIND.PRESENT_BOX_ALL_DELETE, null, callback);
		}
	}

	private void OnClickTab(bool onoff)
	{
		// The toggle handler also fires for the tab being turned off. Only the newly selected tab
		// rebuilds the list.
		if (onoff)
		{
			int selected_tab_type = GetSelectedToggleIndex();
			SetCenterLabelText(Localization.Get(TabType.tab_no_present_msg[selected_tab_type]));
			SetPresentCellList();
			CreatePresentCellList();
		}
	}

	private void CreatePresentCellList()
	{
		if (m_sv_present_draw_messages.Count <= 0)
		{
			// An empty draw list goes through SetDeleteMessage, which shows the no-present label.
			SetDeleteMessage();
		}
		else
		{
			m_no_present_label.gameObject.SetActive(false);
		}

		// The scroll list is sized to the draw list, and each child cell's click event is routed
		// to OnClickPresentCell.
		m_dynamic_list.Initialize(m_sv_present_draw_messages.Count, PresentScrollInEvent, PresentScrollOutEvent);
		foreach (UIDynamicContent.Child child in m_dynamic_list.GetChildren())
		{
			PresentCell cell = child.transform.gameObject.GetComponent<PresentCell>();
			cell.eventCellSelected += this.OnClickPresentCell;
		}
		ResetPostion();
	}

	private void OnClickPresentCell(SvPresent data)
	{
		// Only presents with is_new 1 lower the badges. The All badge and the present's own tab
		// badge each drop by one.
		if (data.is_new == 1)
		{
			int tab_type = TabType.ALL;
			if (data.reward_list != null && 0 < data.reward_list.Length)
			{
				SvItemData reward = data.reward_list[0];
				tab_type = TabType.GetTabType(reward.category);
			}

			tab_new_count[TabType.ALL]--;
			tab_new_count[tab_type]--;
			SetToggleMarkNum(TabType.ALL, tab_new_count[TabType.ALL]);
			SetToggleMarkNum(tab_type, tab_new_count[tab_type]);
		}
	}

	private void ResetPresentCellList()
	{
		m_dynamic_list.Reset(m_sv_present_draw_messages.Count, 0);
	}

	private void PresentScrollInEvent(int index, Transform go)
	{
		PresentCell lmc								= go.GetComponent<PresentCell>();
		// The index from the scroll list selects the entry in m_sv_present_draw_messages bound to
		// the cell coming into view.
		SetPresentCellOne(lmc, m_sv_present_draw_messages[index]);
	}

	private void PresentScrollOutEvent(int index, Transform go)
	{
		PresentCell lmc								= go.GetComponent<PresentCell>();
		// Cells leaving the view release their content through Dispose.
		lmc.Dispose();
	}
}
