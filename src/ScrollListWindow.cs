/*
 * Full-screen window around an NGUI scroll view whose items sit under a UIGrid, plus fixed anchors
 * for items that should not scroll. Opening removes every grid item and resets the scroll position
 * before the base open runs. The Android back key goes to eventAndroidBackKey when anything is
 * subscribed, otherwise to the base behaviour.
 */
using UnityEngine;
using System;


public class ScrollListWindow : FullWindowBase
{
	public enum Anchor : int
	{
		TOP = 0,
		Center,
		Bottom,
		Max,
	}
	[SerializeField]
	protected Transform[] m_anchors;
	[SerializeField]
	public UIScrollView m_scroll_view;
	[SerializeField]
	public UIScrollBar m_scroll_bar;
	[SerializeField]
	public UIGrid m_ui_grid;

	public event Action eventAndroidBackKey;

	public void AddAnchorChild(Transform child, Anchor anchor)
	{
		// Local position, scale and rotation are reset after reparenting, so the child sits
		// exactly on the anchor wherever it came from.
		child.parent         = m_anchors[(int)anchor];
		child.localPosition  = Vector3.zero;
		child.localScale     = Vector3.one;
		child.localRotation  = Quaternion.identity;
	}

	public virtual void AddChild(Transform child)
	{
		m_ui_grid.AddChild(child);
		child.localPosition  = Vector3.zero;
		child.localScale     = Vector3.one;
		child.localRotation  = Quaternion.identity;
	}

	public virtual void RemoveChild(Transform child)
	{
		if (!m_ui_grid)
		{
			return;
		}
		m_ui_grid.RemoveChild(child);
		// Removal also destroys the child's GameObject, so callers must not use the transform
		// afterwards.
		UnityEngine.Object.Destroy(child.gameObject);
	}

	public virtual void RemoveChildAll()
	{
		if (!m_ui_grid)
		{
			return;
		}
		foreach (Transform child in m_ui_grid.GetChildList())
		{
			RemoveChild(child);
		}
	}

	public virtual int GetChildCount()
	{
		return m_ui_grid.transform.childCount;
	}

	public virtual void SetCustomSort(BetterList<Transform>.CompareFunc func)
	{
		m_ui_grid.sorting = UIGrid.Sorting.Custom;
		m_ui_grid.onCustomSort = func;

	}

	public virtual void ResetPostion()
	{
		SpringPanel spring=m_scroll_view.GetComponent<SpringPanel>();
		if(spring != null)
		{
			// A running SpringPanel would keep pulling the view toward its old target after the
			// reset, so it is stopped first.
			spring.enabled=false;
		}
		m_scroll_view.ResetPosition();
		m_scroll_view.UpdateScrollbars();
	}
	public virtual void SetScrollBarValue(float val)
	{
		m_scroll_bar.value = val;
	}
	public virtual void SetScrollBarEnable(bool enable)
	{
		m_scroll_bar.gameObject.SetActive(enable);
	}
	public void SetDisableDragIfFits(bool is_enable)
	{
		m_scroll_view.disableDragIfFits = is_enable;
	}
	public void SetRepositionNow()
	{
		m_ui_grid.repositionNow = true;
	}
	public Transform GetListNode()
	{
		return m_ui_grid.transform;
	}
	protected override void OnOpen()
	{
		RemoveChildAll();
		ResetPostion();
		base.OnOpen();
	}

	protected override void OnClosed()
	{
		base.OnClose();
	}

	protected override void OnAndroidBackKey_DefaultAction()
	{
		if (eventAndroidBackKey != null)
		{
			eventAndroidBackKey();
		}
		else
		{
			base.OnAndroidBackKey_DefaultAction();
		}
	}
}
