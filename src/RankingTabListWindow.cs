/*
 * Scroll list window with several lists, of which only one root is shown at a time.
 * ChangeScrollList activates the chosen root and points the base class's scroll view, scrollbar
 * and grid at it. OnOpen selects list 0 before the base opening runs, so the base works on that
 * list.
 */
using UnityEngine;

public class RankingTabListWindow : ScrollListWithTabWindow {

	public UIEventListener m_point_shop_button;
	public GameObject[] m_root_list;
	public UIScrollView[] m_view_list;
	public UIScrollBar[] m_bar_list;
	public UIGrid[] m_grid_list;

	int m_selcet_list_idx;

	protected override void OnOpen()
	{
		ChangeScrollList(0);

		base.OnOpen();
	}

	public override void RemoveChildAll()
	{
		// Clears the grids of every list, not only the selected one.
		foreach(var grid in m_grid_list)
		{
			if(!grid) continue;
			foreach(Transform t in grid.transform)
			{
				grid.RemoveChild(t);
				Destroy(t.gameObject);
			}
		}
	}


	public int SelectListIndex
	{
		get{ return m_selcet_list_idx; }
	}

	public UIScrollView CurrentScrollView
	{
		get{ return m_view_list[m_selcet_list_idx]; }
	}

	public void ChangeScrollList(int scroll)
	{
		for(int i = 0 ; i < m_root_list.Length; i++)
		{
			if(scroll == i)
			{
				m_root_list[i].SetActive(true);
				m_scroll_view = m_view_list[i];
				m_scroll_bar = m_bar_list[i];
				m_ui_grid = m_grid_list[i];
				SetDisableDragIfFits(true);
			}
			else
			{
				m_root_list[i].SetActive(false);
			}
		}

		// The index is stored after the loop, so SelectListIndex and CurrentScrollView reflect the
		// new list.
		m_selcet_list_idx = scroll;
	}

}
