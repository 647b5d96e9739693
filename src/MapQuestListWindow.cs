/*
 * Quest list window. Open creates the prefab anchored top-right, keeps the opened and closed
 * callbacks, and Setup builds one cell per quest with each cell anchored to the previous one. Each
 * cell's start button is collected into map_quest_info, so a click reports StartRTS with that
 * cell's index. Opening a cell shows its conditions box, and closing that same cell resets the box
 * to -1. OnClosed reports m_reply and then destroys the window.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapQuestWindowResponse
{
	public enum Reply
	{
		Close,
		StartRTS,
		ItemDetail,
	}

	/// <summary>
	/// No-op defaults let the window call these without null checks. Open replaces only the
	/// callbacks that are not null.
	/// </summary>
	public System.Action eventOpend = () => { };
	public System.Action<Reply> eventClosed = (Reply rep) => { };
}


public class MapQuestListWindow : WindowContentBase
{
	[SerializeField] GameObject m_cell_prefab;

	[SerializeField] GameObject m_scroll_list;

	abstract public class MapQuestWindowDetail
	{
		protected System.Action<MapQuestWindowResponse.Reply, int> eventReply;

		abstract public void Initialize(System.Action<MapQuestWindowResponse.Reply, int> callback);
		
		abstract protected void OnClicked(GameObject go);
	}
	[System.Serializable]
	public class MapQuestInfo : MapQuestWindowDetail
	{
		public UIEventListener[] m_button_start;
		public override void Initialize(System.Action<MapQuestWindowResponse.Reply, int> callback)
		{
			eventReply = callback;

			foreach (var button in m_button_start)
			{
				button.onClick = OnClicked;
			}
		}
		protected override void OnClicked(GameObject go)
		{
			// i is the button's position in m_button_start, which follows the order of quest_list.
			int i = 0;
			foreach (var button in m_button_start)
			{
				if (go.GetInstanceID() == button.gameObject.GetInstanceID())
				{
					SeManager.PlaySelect();
					eventReply(
						MapQuestWindowResponse.Reply.StartRTS,
						i
					);
				}
				i++;
			}
		}
	}

	protected MapQuestWindowResponse.Reply m_reply;
	protected MapQuestWindowResponse m_response = new MapQuestWindowResponse();

	public MapQuestInfo map_quest_info;



	private int m_selected_quest_id;

	private MapQuestListWindowConditionBox m_condition;

	private List<MapQuestListWindowCell> m_quest_cells;

	public List<MapQuestListWindowCell> QuestCells
	{
		get { return m_quest_cells; }
	}

	public static MapQuestListWindow Open(string title, SvQuestAllData[] quest_list, 
		System.Action<MapQuestWindowResponse.Reply, int> selected, 
		System.Action cell_open,
		System.Action opend,
		System.Action<MapQuestWindowResponse.Reply> closed)
	{
		MapQuestListWindow instance = Create<MapQuestListWindow>(
			"Assets/Resources/Prefabs/Interfaces/Map/map_quest_window02.prefab",
			PANEL_TYPE.UI_DIALOG,
			UIAnchor.Side.TopRight
		);

		// Callbacks are set before instance.Open so they are in place for OnOpend.
		if (opend != null) instance.m_response.eventOpend = opend;
		if (closed != null) instance.m_response.eventClosed = closed;

		instance.Open();
		instance.Setup(title, quest_list, selected);

		//マルチボタンが開いていたら、このタイミングで強制的に消しておく
		if (MultiButtonManager.Instance != null)
		{
			MultiButtonManager.Instance.CloseAll();
		}

		return instance;
	}

	protected override void OnOpend()
	{
		base.OnOpend();
		m_response.eventOpend();
	}

	protected override void OnClosed()
	{
		base.OnClosed();
		m_response.eventClosed(m_reply);
		DestroyWindow();
	}

	public void Setup(string title, SvQuestAllData[] quest_list, System.Action<MapQuestWindowResponse.Reply, int> selected)
	{
		SetTitle(title);
		SetQuests(quest_list);
		SetConditions(-1);
		map_quest_info.Initialize(selected);
	}

	private void SetQuests(SvQuestAllData[] quest_list)
	{
		m_quest_cells = new List<MapQuestListWindowCell>();

		int max = quest_list.Length;
		// The array is sized to the quest count and replaced on every Setup.
		map_quest_info.m_button_start = new UIEventListener[max];

		var anchor = null as Transform;

		for (int i = 0; i < max; i++)
		{
			GameObject go = Instantiate(m_cell_prefab);
			go.SetActive(true);
			go.transform.parent = m_scroll_list.transform;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = Vector3.zero;
			var cell = go.GetComponent<MapQuestListWindowCell>();
			cell.Setup(quest_list[i], OnCellOpen, OnCellClose);
			map_quest_info.m_button_start[i] = cell.StartButton.GetComponent<UIEventListener>();
			// The first cell gets a null anchor, and each later cell is anchored to the previous
			// cell's m_next_anchor.
			cell.SetAnchor(anchor);
			anchor = cell.m_next_anchor;
			m_quest_cells.Add(cell);
		}
	}

	private void OnCellOpen(int quest_id)
	{
		SetConditions(quest_id);
		m_selected_quest_id = quest_id;
	}

	private void OnCellClose(int quest_id)
	{
		// Resets only if the closing cell is the one most recently opened.
		if (quest_id == m_selected_quest_id)
		{
			SetConditions(-1);
			m_selected_quest_id = -1;
		}
	}

	/// <summary>
	/// Closes the current box before opening a new one parented to this window. A quest_id of -1
	/// means no quest is selected.
	/// </summary>
	private void SetConditions(int quest_id)
	{
		if (m_condition != null)
		{
			m_condition.Close();
		}
		
		m_condition = MapQuestListWindowConditionBox.Open(quest_id);
		m_condition.transform.parent = this.transform;
		m_condition.transform.localPosition = Vector3.zero;
		m_condition.transform.localScale = Vector3.one;
	}
}
