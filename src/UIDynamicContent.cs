using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A recycling list inside a UIScrollView: it keeps itemLines lines of itemsParLine cells made
/// from prefab and hands them to the items that the scroll position shows. A cell that takes an
/// item is passed to the scroll-in event with the item's index, and to the scroll-out event when
/// it gives the item up. Line n lies itemHeight * n below the top of the list.
/// </summary>
public class UIDynamicContent : MonoBehaviour
{
	public class Child
	{
		public Transform transform;

		/// <summary>
		/// Index of the item the cell shows; -1 while it shows none.
		/// </summary>
		public int index = -1;
	}

	public GameObject prefab = null;

	public float itemHeight = 100f;

	public int itemsParLine = 1;

	/// <summary>
	/// Number of lines of cells kept; it should cover the view plus one line.
	/// </summary>
	public int itemLines = 1;

	[SerializeField]
	private float m_item_width = 100f;

	private List<Child> m_children = new List<Child>();

	private UIScrollView m_scroll_view = null;

	/// <summary>
	/// Scroll view position with the top line at the top of the view.
	/// </summary>
	private Vector3 m_origin;

	private int m_count = 0;

	private int m_first_line = -1;

	private Action<int, Transform> m_scroll_in_event = null;

	private Action<int, Transform> m_scroll_out_event = null;

	private Action<int, Transform> m_refresh_event = null;

	public float ScrollBarValue
	{
		get
		{
			float max = MaxScroll();
			return (max > 0f) ? Mathf.Clamp01(Scrolled() / max) : 1f;
		}
	}

	public Vector3 ScrollViewLocallPosition
	{
		get { return m_scroll_view.transform.localPosition; }
	}

	// ----------------------------------------------------------------
	/// <summary>
	/// Starts the list over with count items, start_line at the top of the view.
	/// </summary>
	public void Initialize(int count, Action<int, Transform> scroll_in_event = null, Action<int, Transform> scroll_out_event = null, int start_line = 0, Action<int, Transform> refresh_event = null)
	{
		if (m_scroll_view == null)
		{
			m_scroll_view = NGUITools.FindInParents<UIScrollView>(gameObject);
			m_origin = m_scroll_view.transform.localPosition;
		}
		// Cells still showing items give them up to the events they were given with.
		ReleaseAll();
		m_scroll_in_event = scroll_in_event;
		m_scroll_out_event = scroll_out_event;
		m_refresh_event = refresh_event;

		int cells = itemLines * itemsParLine;
		while (m_children.Count < cells)
		{
			GameObject go = NGUITools.AddChild(gameObject, prefab);
			go.SetActive(false);
			Child child = new Child();
			child.transform = go.transform;
			m_children.Add(child);
		}
		Reset(count, start_line, false);
	}

	/// <summary>
	/// Changes the item count and shows the items again; with resumePosition the view stays where
	/// it is (within the new list), otherwise start_line goes to the top of the view.
	/// </summary>
	public void Reset(int count, int start_line = 0, bool resumePosition = true)
	{
		ReleaseAll();
		m_count = count;
		if (resumePosition)
		{
			MoveTo(Mathf.Min(Scrolled(), MaxScroll()));
		}
		else
		{
			MoveTo(Mathf.Min(start_line * itemHeight, MaxScroll()));
		}
		Layout(true);
	}

	/// <summary>
	/// Passes every cell showing an item to the refresh event again.
	/// </summary>
	public void RefreshItem()
	{
		foreach (Child child in GetChildren())
		{
			m_refresh_event(child.index, child.transform);
		}
	}

	/// <summary>
	/// Cells showing items, in item order.
	/// </summary>
	public List<Child> GetChildren()
	{
		List<Child> list = m_children.FindAll((Child c) => c.index >= 0);
		list.Sort((Child a, Child b) => a.index - b.index);
		return list;
	}

	public bool CanScroll()
	{
		return ContentHeight() > ViewHeight();
	}

	/// <summary>
	/// Scrolls so the last line is at the bottom of the view.
	/// </summary>
	public void ScrollToEndLine()
	{
		MoveTo(MaxScroll());
		Layout(false);
	}

	/// <summary>
	/// Scrolls so the bottom of the view is at the top of line (line - 1 is the last line seen
	/// whole).
	/// </summary>
	public void ScrollToAnyLine(int line)
	{
		MoveTo(Mathf.Clamp(line * itemHeight - ViewHeight(), 0f, MaxScroll()));
		Layout(false);
	}

	public void MoveRelative(Vector3 relative)
	{
		m_scroll_view.MoveRelative(relative);
		Layout(false);
	}

	// ----------------------------------------------------------------
	void LateUpdate()
	{
		if (m_scroll_view == null) return;
		Layout(false);
	}

	private float Scrolled()
	{
		return m_scroll_view.transform.localPosition.y - m_origin.y;
	}

	private float ViewHeight()
	{
		return m_scroll_view.panel.height;
	}

	private float ContentHeight()
	{
		int lines = (m_count + itemsParLine - 1) / itemsParLine;
		return lines * itemHeight;
	}

	private float MaxScroll()
	{
		return Mathf.Max(0f, ContentHeight() - ViewHeight());
	}

	private void MoveTo(float scrolled)
	{
		m_scroll_view.MoveRelative(new Vector3(0f, scrolled - Scrolled(), 0f));
	}

	private void ReleaseAll()
	{
		foreach (Child child in m_children)
		{
			Release(child);
		}
		m_first_line = -1;
	}

	private void Release(Child child)
	{
		if (child.index < 0) return;
		if (m_scroll_out_event != null) m_scroll_out_event(child.index, child.transform);
		child.index = -1;
		child.transform.gameObject.SetActive(false);
	}

	/// <summary>
	/// Hands the cells to the items of the lines from the first line in view; cells whose item is
	/// still in that range keep it.
	/// </summary>
	private void Layout(bool force)
	{
		int first_line = Mathf.Max(0, Mathf.FloorToInt(Scrolled() / itemHeight));
		if (!force && first_line == m_first_line) return;
		m_first_line = first_line;

		int begin = first_line * itemsParLine;
		int end = Mathf.Min(m_count, begin + m_children.Count);
		List<int> shown = new List<int>();
		foreach (Child child in m_children)
		{
			if (child.index < begin || child.index >= end)
			{
				Release(child);
			}
			else
			{
				shown.Add(child.index);
			}
		}
		int next = 0;
		for (int index = begin; index < end; ++index)
		{
			if (shown.Contains(index)) continue;
			while (m_children[next].index >= 0) ++next;
			Child child = m_children[next];
			child.index = index;
			child.transform.localPosition = new Vector3((index % itemsParLine) * m_item_width, -(index / itemsParLine) * itemHeight, 0f);
			child.transform.gameObject.SetActive(true);
			if (m_scroll_in_event != null) m_scroll_in_event(index, child.transform);
		}
	}
}
