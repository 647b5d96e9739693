/*
 * Dialog that lists tower quests as TowerQuestListCell rows in a scroll view and reports which
 * start button was tapped. Open creates the window, stores the open and close callbacks and the
 * initial scroll index, then fills the list through Setup. SetQuests builds one cell per quest,
 * chains each cell's anchor to the previous cell, and gives the start-button listeners to
 * TowerQuestInfo in list order. On close, the stored reply goes to the close callback before the
 * window is destroyed.
 */
#region reference
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

#endregion 

public class TowerQuestListWindow : WindowContentBase {

	#region member variable
	/// <summary>インスペクタの設定は必ず必要</summary>
	[SerializeField]
	GameObject m_cell_prefab;
	[SerializeField] 
	GameObject m_scroll_list;
	[SerializeField]
	UIScrollView m_scroll_view;

	/// <summary>クエストのリスト</summary>
	List<SvQuestData> m_bases;

	Dictionary<int, TowerQuestListCell> m_cells;
	Dictionary<int, SvItemData[]> m_crews;

	/// <summary>
	/// Kept static so the coroutine started during Setup scrolls to the index passed to Open.
	/// </summary>
	static int m_quest_index = 0;
	protected TowerQuestWindowResponse.Reply m_reply;

	/// <summary>詳細へ移動する際のボタン追加</summary>
	[SerializeField]
	public TowerQuestInfo map_quest_info;

	int m_selected_quest_id;
	List<TowerQuestListCell> m_quest_cells;

	protected TowerQuestWindowResponse m_response = new TowerQuestWindowResponse();
	#endregion

	#region accessor
	public List<TowerQuestListCell> QuestCells {
		get { return m_quest_cells; }
	}
	#endregion

	#region create method
	public static TowerQuestListWindow Open(string title, SvQuestData[] quest_list, System.Action<TowerQuestWindowResponse.Reply, int> selected, System.Action cell_open, System.Action opend, System.Action<TowerQuestWindowResponse.Reply> closed, int quest_index = 0)
	{
		TowerQuestListWindow result_wnd = TowerQuestListWindow.Create<TowerQuestListWindow> ("Assets/Resources/Prefabs/Interfaces/Tower/tower_quest_list_window.prefab", PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center);
		m_quest_index = quest_index;

		if(opend != null)
		{
			result_wnd.m_response.eventOpend = opend;
		}

		if(closed != null)
		{
			result_wnd.m_response.eventClosed = closed;
		}
		// The window is opened before Setup, so the cells are created in an opened window.
		result_wnd.Open();
		result_wnd.Setup(title, quest_list, selected);

		if (MultiButtonManager.Instance != null) {
			MultiButtonManager.Instance.CloseAll();
		}

		return result_wnd;
	}
	#endregion

	#region inherit from WindwoContentBase
	protected override void OnOpend()
	{
		base.OnOpend();
		m_response.eventOpend();
	}

	protected override void OnClosed()
	{
		base.OnClosed();

		// m_reply is reported as it stands; nothing in this class assigns it.
		m_response.eventClosed(m_reply);
		DestroyWindow();
	}
	#endregion

	/// <summary>
	/// タイトル、リスト、コールバックのセット.
	/// </summary>
	public void Setup(string title, SvQuestData[] quest_list, System.Action<TowerQuestWindowResponse.Reply,int> selected)
	{
		SetTitle(title);
		SetQuests(quest_list);
		map_quest_info.Initialize(selected);
	}

	#region private methods
	/// <summary>
	/// クエストリストを作成する
	/// </summary>
	void SetQuests(SvQuestData[] quest_list)
	{
		m_quest_cells = new List<TowerQuestListCell>();

		int num = quest_list.Length;
		// Slot i holds the start button of quest_list[i], so the index reported on a click maps
		// straight back to the quest array.
		map_quest_info.m_button_start = new UIEventListener[num];

		Transform prev_anchor = null;
		for(int index = 0; index < num; index++)
		{
			GameObject obj = Instantiate(m_cell_prefab);
			obj.SetActive(true);
			obj.transform.parent = m_scroll_list.transform;
			obj.transform.localScale = Vector3.one;
			obj.transform.localPosition = Vector3.zero;

			TowerQuestListCell cell = obj.GetComponent<TowerQuestListCell>();
			// The cell gets this player's entry for the quest and the listed quest data, plus
			// callbacks that track the open cell.
			cell.Setup(QuestUtil.GetUserQuestByID(quest_list[index].id), quest_list[index], OnCellOpen, OnCellClose);
			map_quest_info.m_button_start[index] = cell.StartButton.GetComponent<UIEventListener>();
			// Each cell is anchored to the previous cell's next anchor, and the first one to null,
			// which stacks the rows in list order.
			cell.SetAnchor(prev_anchor);
			prev_anchor = cell.m_next_anchor;
			m_quest_cells.Add(cell);
		}

		StartCoroutine(MoveToIndex(m_quest_index));
	}

	IEnumerator MoveToIndex(int selected)
	{
		// Waiting one frame lets the anchored cells settle into their positions before they are
		// measured.
		yield return null;

		// The scroll offset is the height between the first cell and the selected one, e.g. y 0
		// and y −300 give 300. The index must lie inside the cell list.
		float position = m_quest_cells[0].transform.localPosition.y - m_quest_cells[selected].transform.localPosition.y;
		m_scroll_view.MoveRelative(new Vector3(0f,position,0f));
	}

	/// <summary>
	/// セルが開いたとき
	/// </summary>
	void OnCellOpen(int quest_id)
	{
		m_selected_quest_id = quest_id;
	}

	/// <summary>
	/// セルが閉じたとき
	/// </summary>
	void OnCellClose(int quest_id)
	{
		// Only a close of the currently selected cell clears it, so closing an older cell after
		// opening a new one keeps the new selection. −1 means none.
		if(quest_id == m_selected_quest_id)
		{
			m_selected_quest_id = -1;
		}
	}
	#endregion
	#region inner class
	public abstract class TowerQuestWindowDetail {
		protected System.Action<TowerQuestWindowResponse.Reply, int> eventReply;
		public abstract void Initialize(System.Action<TowerQuestWindowResponse.Reply, int> callback);
		protected abstract void OnClicked(GameObject go);
	}

	[System.Serializable]
	public class TowerQuestInfo : TowerQuestWindowDetail {
		public UIEventListener[] m_button_start;
		public override void Initialize(System.Action<TowerQuestWindowResponse.Reply, int> callback) {
			eventReply = callback;
		}

		protected override void OnClicked(GameObject go)
		{
			int num = 0;
			foreach(var elem in m_button_start)
			{
				// The tapped object is matched by instance id, and the reply carries the button's
				// position, which is the quest's index in the list.
				if(go.GetInstanceID() == elem.gameObject.GetInstanceID())
				{
					SeManager.PlaySelect();
					eventReply(TowerQuestWindowResponse.Reply.StartRTS, num);
				}
				num++;
			}
		}
	}

	#endregion

}
