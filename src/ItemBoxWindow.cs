/*
 * Creates the item box as a full-screen window from a prefab and drives four tabs whose indices in
 * TabType match the order of m_tabs and of the empty texts. Selecting a tab disables the others,
 * reloads its items, builds its cells, shows the tab's empty text when CreateCell returns false,
 * and hands the tab callbacks to reload the current tab or close the window. Closing destroys the
 * whole window object.
 */
using UnityEngine;

public class ItemBoxWindow : MonoBehaviour
{
	public UILabel m_title;

	public UIDynamicContent m_dynamic_content;

	public ItemBoxCell m_cell;

	private ScrollListWithTabWindow m_window;

	/// <summary>
	/// The array order must match the TabType constants, since both index the same toggles.
	/// </summary>
	private ItemBoxTab[] m_tabs = new ItemBoxTab[] { new ItemBoxTabItem(), new ItemBoxTabWantedPoster(), new ItemBoxTabDrawing(), new ItemBoxTabJobChange() };

	private struct TabType
	{
		public const int Item = 0;

		public const int WantedPoster = 1;

		public const int Drawing = 2;

		public const int Job = 3;
	}

	public static ItemBoxWindow CreateAndOpen()
	{
		ScrollListWithTabWindow window = (ScrollListWithTabWindow)FullWindowBase.CreateContentAndFullWindow("Assets/Resources/Prefabs/Interfaces/Sim/item_box_list.prefab", PANEL_TYPE.UI_DIALOG);
		window.SetDelegate();
		window.SetTabLayout(ScrollListWithTabWindow.TabLayout.Four);
		ItemBoxWindow itemBox = window.gameObject.GetComponent<ItemBoxWindow>();
		itemBox.Load();
		itemBox.SetActive(true);
		itemBox.Open();
		return itemBox;
	}

	public void Load()
	{
		m_window = GetComponent<ScrollListWithTabWindow>();
		m_window.OpenedDelegate += OnOpen;
		m_window.ClosedDelegate += OnClose;
		m_window.SetToggleText(TabType.WantedPoster, Localization.Get("ITEM_BOX_CAPTION_WANTED_POSTER"));
		m_window.SetToggleText(TabType.Drawing, Localization.Get("ITEM_BOX_CAPTION_DRAWING"));
		m_window.SetToggleText(TabType.Item, Localization.Get("ITEM_BOX_CAPTION_ITEM"));
		m_window.SetToggleText(TabType.Job, Localization.Get("ITEM_BOX_CAPTION_JOB"));
		m_window.SetToggleMarkNum(TabType.WantedPoster, 0);
		m_window.SetToggleMarkNum(TabType.Drawing, 0);
		m_window.SetToggleMarkNum(TabType.Item, 0);
		m_window.SetToggleMarkNum(TabType.Job, 0);
		m_window.SetToggleChangeEvent(TabType.WantedPoster, OnClickTab);
		m_window.SetToggleChangeEvent(TabType.Drawing, OnClickTab);
		m_window.SetToggleChangeEvent(TabType.Item, OnClickTab);
		m_window.SetToggleChangeEvent(TabType.Job, OnClickTab);
		m_window.SelectToggle(TabType.Item);
		m_window.SelectReserve(TabType.Item);
	}

	public void SetActive(bool is_active)
	{
		m_window.m_full_window.gameObject.SetActive(is_active);
	}

	public void Open()
	{
		SetActive(true);
		m_window.Open();
	}

	private void OnOpen()
	{
	}

	private void OnClose()
	{
		UIManager.DestroyUIObject(m_window.m_full_window.gameObject);
	}

	private void OnClickTab(bool b)
	{
		if (b)
		{
			int index = m_window.GetSelectedToggleIndex();
			// The loop bound of 4 matches the number of tabs and of entries in emptyTexts.
			for (int i = 0; i < 4; i++)
			{
				if (i != index)
				{
					m_tabs[i].DisableTab();
				}
			}
			m_title.text = m_window.GetToggleText(index);
			m_tabs[index].LoadItemData();
			if (!m_tabs[index].CreateCell(m_cell, m_dynamic_content.transform))
			{
				string[] emptyTexts = new string[] { "ITEM_BOX_EMPTY_TEXT_ITEM", "ITEM_BOX_EMPTY_TEXT_WANTED_POSTER", "ITEM_BOX_EMPTY_TEXT_DRAWING", "ITEM_BOX_EMPTY_TEXT_JOB" };
				m_window.SetCenterLabelText(Localization.Get(emptyTexts[index]));
			}
			else
			{
				m_window.HideCenterLabel();
			}
			// Callbacks are set after the cells are built; they are only invoked later, from
			// clicks and server replies.
			m_tabs[index].m_refesh_callback = ListRefreshCallback;
			m_tabs[index].m_close_callback = CloseRequestCallback;
		}
	}

	private void ListRefreshCallback()
	{
		int index = m_window.GetSelectedToggleIndex();
		m_tabs[index].DisableTab();
		// Reloading reuses OnClickTab for the current index, after disabling that tab too.
		OnClickTab(true);
	}

	private void CloseRequestCallback()
	{
		m_window.Close();
	}
}
