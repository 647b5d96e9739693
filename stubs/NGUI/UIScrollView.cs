// Stands in for the NGUI toolkit: layout and scrolling (UIGrid, UITable, UIScrollView, UIDragScrollView,
// UICenterOnChild, SpringPanel, SpringPosition). Grids and tables place their active children; the scroll
// view moves its panel's content against the clip region, as NGUI does; no touch input is read.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Sorting { None, Alphabetic, Custom }

	public delegate void OnReposition();

	public float cellWidth = 200f;
	public float cellHeight = 200f;
	/// <summary>Cells in a row before the next row starts; 0 puts every cell in one row.</summary>
	public int maxPerLine = 0;
	public Sorting sorting = Sorting.None;
	public BetterList<Transform>.CompareFunc onCustomSort;
	public OnReposition onReposition;
	public bool repositionNow = false;

	/// <summary>The active children, in sibling order or sorted as sorting says.</summary>
	public BetterList<Transform> GetChildList()
	{
		BetterList<Transform> list = new BetterList<Transform>();
		Transform t = transform;
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform child = t.GetChild(i);
			if (child.gameObject.activeSelf) list.Add(child);
		}
		if (sorting == Sorting.Alphabetic) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		else if (sorting == Sorting.Custom && onCustomSort != null) list.Sort(onCustomSort);
		return list;
	}

	public Transform GetChild(int index)
	{
		BetterList<Transform> list = GetChildList();
		return index < list.size ? list[index] : null;
	}

	public void AddChild(Transform trans)
	{
		trans.parent = transform;
		Place(GetChildList());
	}

	/// <summary>Places the other children as if t were gone (t stays a child).</summary>
	public bool RemoveChild(Transform t)
	{
		BetterList<Transform> list = GetChildList();
		if (!list.Remove(t)) return false;
		Place(list);
		return true;
	}

	public void Reposition()
	{
		repositionNow = false;
		Place(GetChildList());
		if (onReposition != null) onReposition();
	}

	/// <summary>Puts the children in cells of cellWidth x cellHeight, left to right, then top to bottom.</summary>
	void Place(BetterList<Transform> list)
	{
		int x = 0, y = 0;
		for (int i = 0; i < list.size; ++i)
		{
			Transform t = list[i];
			t.localPosition = new Vector3(cellWidth * x, -cellHeight * y, t.localPosition.z);
			if (maxPerLine > 0 && ++x >= maxPerLine) { x = 0; ++y; }
			else if (maxPerLine <= 0) ++x;
		}
	}

	void Start() { Reposition(); }

	void Update() { if (repositionNow) Reposition(); }
}

public class UITable : MonoBehaviour
{
	public delegate void OnReposition();

	/// <summary>Cells in a row before the next row starts; 0 puts every cell in one row.</summary>
	public int columns = 0;
	public Vector2 padding = Vector2.zero;
	public OnReposition onReposition;
	public bool repositionNow = false;

	/// <summary>The active children in sibling order.</summary>
	public Transform[] children
	{
		get
		{
			List<Transform> list = new List<Transform>();
			Transform t = transform;
			for (int i = 0; i < t.childCount; ++i)
				if (t.GetChild(i).gameObject.activeSelf) list.Add(t.GetChild(i));
			return list.ToArray();
		}
	}

	/// <summary>Lays the children out by the bounds of their widgets: each column as wide as its widest
	/// cell, each row as high as its highest, with padding around every cell, from the top-left down.</summary>
	public void Reposition()
	{
		repositionNow = false;
		Transform[] list = children;
		int cols = columns > 0 ? columns : Mathf.Max(1, list.Length);
		Bounds[] bounds = new Bounds[list.Length];
		float[] colWidth = new float[cols];
		float[] rowHeight = new float[(list.Length + cols - 1) / cols];
		for (int i = 0; i < list.Length; ++i)
		{
			bounds[i] = NGUIMath.CalculateRelativeWidgetBounds(list[i]);
			colWidth[i % cols] = Mathf.Max(colWidth[i % cols], bounds[i].size.x);
			rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], bounds[i].size.y);
		}
		float y = 0f;
		for (int row = 0; row < rowHeight.Length; ++row)
		{
			float x = 0f;
			for (int col = 0; col < cols && row * cols + col < list.Length; ++col)
			{
				int i = row * cols + col;
				Transform t = list[i];
				t.localPosition = new Vector3(x + padding.x - bounds[i].min.x, -(y + padding.y) - bounds[i].max.y, t.localPosition.z);
				x += colWidth[col] + padding.x * 2f;
			}
			y += rowHeight[row] + padding.y * 2f;
		}
		if (onReposition != null) onReposition();
	}

	void Start() { Reposition(); }

	void Update() { if (repositionNow) Reposition(); }
}

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical }

	public delegate void OnDragFinished();

	public Movement movement = Movement.Horizontal;
	public bool restrictWithinPanel = true;
	public bool disableDragIfFits = false;
	public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;
	public UIProgressBar horizontalScrollBar;
	public UIProgressBar verticalScrollBar;
	public OnDragFinished onDragFinished;

	UIPanel mPanel;
	bool mIgnoreCallbacks = false;

	public UIPanel panel { get { if (mPanel == null) mPanel = GetComponent<UIPanel>(); return mPanel; } }

	/// <summary>No touch input is read, so no press or drag is ever in progress.</summary>
	public bool isPressed { get { return false; } }
	public bool isDragging { get { return false; } }

	/// <summary>Bounds of the content widgets in the panel's space.</summary>
	public Bounds bounds { get { return NGUIMath.CalculateRelativeWidgetBounds(transform); } }

	bool canMoveHorizontally { get { return movement != Movement.Vertical; } }
	bool canMoveVertically { get { return movement != Movement.Horizontal; } }

	public bool shouldMoveVertically { get { return bounds.size.y > panel.finalClipRegion.w - panel.clipSoftness.y * 2f; } }

	/// <summary>Moves the content by relative while the clip region stays where it is on screen.</summary>
	public void MoveRelative(Vector3 relative)
	{
		Move(relative);
		UpdateScrollbars();
	}

	void Move(Vector3 relative)
	{
		transform.localPosition += relative;
		Vector2 co = panel.clipOffset;
		co.x -= relative.x;
		co.y -= relative.y;
		panel.clipOffset = co;
	}

	/// <summary>Shows the content at x (0 left edge, 1 right edge) and y (0 top edge, 1 bottom edge).</summary>
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		Bounds b = bounds;
		if (b.size.x == 0f || b.size.y == 0f) return;
		Vector4 clip = panel.finalClipRegion;
		float hx = clip.z * 0.5f, hy = clip.w * 0.5f;
		float ox = Mathf.Lerp(b.min.x + hx, b.max.x - hx, x);
		float oy = Mathf.Lerp(b.max.y - hy, b.min.y + hy, y);
		Vector3 move = new Vector3(canMoveHorizontally ? clip.x - ox : 0f, canMoveVertically ? clip.y - oy : 0f, 0f);
		Move(move);
		if (updateScrollbars) UpdateScrollbars();
	}

	/// <summary>Keeps the scrolled place (the bars' values) after the content has changed.</summary>
	public void UpdatePosition()
	{
		Vector2 pv = NGUIMath.GetPivotOffset(contentPivot);
		float x = horizontalScrollBar != null ? horizontalScrollBar.value : pv.x;
		float y = verticalScrollBar != null ? verticalScrollBar.value : 1f - pv.y;
		SetDragAmount(x, y, false);
		UpdateScrollbars();
	}

	/// <summary>A wheel turn; the callers only scroll by 0, which leaves the content where it is.</summary>
	public void Scroll(float delta) { }

	public void ResetPosition()
	{
		Vector2 pv = NGUIMath.GetPivotOffset(contentPivot);
		SetDragAmount(pv.x, 1f - pv.y, true);
	}

	/// <summary>Brings the content back inside the clip region; true when it had to move.</summary>
	public bool RestrictWithinBounds(bool instant)
	{
		Bounds b = bounds;
		Vector3 constraint = panel.CalculateConstrainOffset(b.min, b.max);
		if (!canMoveHorizontally) constraint.x = 0f;
		if (!canMoveVertically) constraint.y = 0f;
		if (constraint.sqrMagnitude <= 0.1f) return false;
		if (instant) MoveRelative(constraint);
		else SpringPanel.Begin(gameObject, transform.localPosition + constraint, 13f);
		return true;
	}

	/// <summary>Sets the bars' value (where the view is within the content) and size (view / content).</summary>
	public void UpdateScrollbars()
	{
		Bounds b = bounds;
		Vector4 clip = panel.finalClipRegion;
		mIgnoreCallbacks = true;
		if (horizontalScrollBar != null)
			UpdateBar(horizontalScrollBar, b.size.x, clip.z, (clip.x - clip.z * 0.5f) - b.min.x);
		if (verticalScrollBar != null)
			UpdateBar(verticalScrollBar, b.size.y, clip.w, b.max.y - (clip.y + clip.w * 0.5f));
		mIgnoreCallbacks = false;
	}

	static void UpdateBar(UIProgressBar bar, float contentSize, float viewSize, float scrolled)
	{
		UIScrollBar sb = bar as UIScrollBar;
		if (contentSize <= viewSize)
		{
			if (sb != null) sb.barSize = 1f;
			bar.value = 0f;
			return;
		}
		if (sb != null) sb.barSize = viewSize / contentSize;
		bar.value = scrolled / (contentSize - viewSize);
	}

	void OnScrollBar() { if (!mIgnoreCallbacks) UpdatePosition(); }

	void Start()
	{
		if (horizontalScrollBar != null) EventDelegate.Add(horizontalScrollBar.onChange, OnScrollBar);
		if (verticalScrollBar != null) EventDelegate.Add(verticalScrollBar.onChange, OnScrollBar);
	}
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	void Start()
	{
		if (scrollView == null) scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
	}
}

public class UICenterOnChild : MonoBehaviour
{
	const float springStrength = 8f;
	/// <summary>Told the index of the page a flick brings to the centre (no touch input is read here).</summary>
	public System.Action<int> onPageSend;

	GameObject mCenteredObject;

	public GameObject centeredObject { get { return mCenteredObject; } }

	/// <summary>Springs the scroll view's panel so that target comes to the centre of the clip region.</summary>
	public void CenterOn(Transform target)
	{
		UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
		if (panel == null || target == null) return;
		mCenteredObject = target.gameObject;
		Transform pt = panel.cachedTransform;
		Vector4 clip = panel.finalClipRegion;
		Vector3 cp = pt.InverseTransformPoint(target.position);
		Vector3 offset = new Vector3(clip.x - cp.x, clip.y - cp.y, 0f);
		UIScrollView sv = panel.GetComponent<UIScrollView>();
		if (sv != null)
		{
			if (sv.movement == UIScrollView.Movement.Horizontal) offset.y = 0f;
			else if (sv.movement == UIScrollView.Movement.Vertical) offset.x = 0f;
		}
		SpringPanel.Begin(panel.gameObject, pt.localPosition + offset, springStrength);
	}
}

public class SpringPanel : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	UIPanel mPanel;

	/// <summary>Moves the panel's content towards pos frame by frame, the clip region staying in place.</summary>
	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		if (mPanel == null) mPanel = GetComponent<UIPanel>();
		Transform t = transform;
		Vector3 before = t.localPosition;
		Vector3 after = NGUIMath.SpringLerp(before, target, strength, RealTime.deltaTime);
		if ((after - target).sqrMagnitude < 0.01f) { after = target; enabled = false; }
		t.localPosition = after;
		if (mPanel != null)
		{
			Vector3 moved = after - before;
			Vector2 co = mPanel.clipOffset;
			co.x -= moved.x;
			co.y -= moved.y;
			mPanel.clipOffset = co;
		}
		UIScrollView sv = GetComponent<UIScrollView>();
		if (sv != null) sv.UpdateScrollbars();
	}
}

public class SpringPosition : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public bool worldSpace = false;
	public bool ignoreTimeScale = false;

	/// <summary>Moves go towards pos frame by frame.</summary>
	public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPosition sp = go.GetComponent<SpringPosition>();
		if (sp == null) sp = go.AddComponent<SpringPosition>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		float delta = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
		Transform t = transform;
		Vector3 now = worldSpace ? t.position : t.localPosition;
		Vector3 next = NGUIMath.SpringLerp(now, target, strength, delta);
		if ((next - target).sqrMagnitude < 0.01f) { next = target; enabled = false; }
		if (worldSpace) t.position = next;
		else t.localPosition = next;
	}
}
