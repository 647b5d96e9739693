/*
 * Makes every UIWidget under this object's transform, searched recursively and excluding the
 * target, follow the color of a target widget. OnEnable builds the child list once, recording each
 * widget's starting color and any UILabel effect color, then applies the target color at once.
 * Update applies it again only when the target color differs from the last value seen. Three modes
 * exist: copy alpha only, scale the recorded colors by the target's gray level, or copy the full
 * color. OnDisable writes the recorded colors back.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("NGUI/Custom/ColorInheritance")]
public class NGUIColorInheritance : MonoBehaviour
{
	/// <summary>
	/// Widget whose color is followed; when null, OnEnable returns before collecting anything.
	/// </summary>
	public UIWidget target;
	public bool inheritOnlyAlpha;
	public bool inheritGrayScale;
	/// <summary>
	/// OnDisable restores colors only once this is set; ForceUpdateColor clears it before running
	/// OnEnable again.
	/// </summary>
	bool initialized;

	class ChildWidget
	{
		public UIWidget _widget;
		public UILabel _label;
		/// <summary>
		/// Color captured at collection; it is the base for grayscale mode and the value restored
		/// on disable.
		/// </summary>
		public Color _defaultCol;
		public Color _labelCol;

		public ChildWidget(UIWidget widget, Color defaultCol)
		{
			_widget = widget;
			_defaultCol = defaultCol;
			_label = widget.gameObject.GetComponent<UILabel>();
			if (_label != null)
			{
				_labelCol = _label.effectColor;
			}
			else
			{
				_labelCol = Color.white;
			}
		}
	}

	/// <summary>
	/// Built only in the first OnEnable that finds children, so ForceUpdateColor reuses it rather
	/// than rescanning the hierarchy.
	/// </summary>
	System.Collections.Generic.List<ChildWidget> _children;

	bool _updateColor;
	Color _lastTargetCol;

	void OnEnable()
	{
		if (target == null) { return; }

		int transCount = transform.childCount;
		_updateColor = false;

		// With no child transforms the component disables itself and _children stays null, so
		// Update and OnDisable do nothing.
		if (transCount == 0)
		{
			enabled = false;
			initialized = true;
			return;
		}

		if (_children == null)
		{
			_children = new System.Collections.Generic.List<ChildWidget>(transCount);

			for (int i = 0; i < transCount; ++i)
			{
				AddChild(transform.GetChild(i));
			}
		}

		_updateColor = true;
		enabled = true;

		_lastTargetCol = target.color;
		UpdateColor(true);

		initialized = true;
	}

	void OnDisable()
	{
		if (!initialized) { return; }
		if (_children == null) { return; }

		for (int i = 0; i < _children.Count; ++i)
		{
			if (_children[i]._widget != null)
			{
				_children[i]._widget.color = _children[i]._defaultCol;
			}

			if (_children[i]._label != null)
			{
				_children[i]._label.effectColor = _children[i]._labelCol;
			}
		}
	}

	void Update()
	{
		if (!_updateColor) { return; }
		if (target == null) { return; }
		// While the target is disabled _lastTargetCol is not refreshed, so a change made meanwhile
		// is applied once it is enabled again.
		if (!target.enabled) { return; }
		if (_children == null) { return; }

		UpdateColor(false);
		_lastTargetCol = target.color;
	}

	public void ForceUpdateColor()
	{
		initialized = false;
		OnEnable();
	}

	void UpdateColor(bool force)
	{
		if (!force && target.color == _lastTargetCol) { return; }
		for (int i = 0; i < _children.Count; ++i)
		{
			// Destroyed or disabled children are skipped and keep their current color.
			if (_children[i]._widget == null || !_children[i]._widget.enabled) { continue; }
			if (inheritOnlyAlpha)
			{
				// Only alpha is copied; the child's RGB is left as is.
				_children[i]._widget.alpha = target.alpha;
			}
			else
			if (inheritGrayScale)
			{
				// Example: a target of (0.5,0.5,0.5) gives grayscale 0.5, so a default of
				// (1,0.8,0.4,1) becomes (0.5,0.4,0.2,1); alpha keeps the default's value.
				float grayscale = target.color.grayscale;
				Color setCol = _children[i]._defaultCol;
				setCol.r *= grayscale;
				setCol.g *= grayscale;
				setCol.b *= grayscale;
				_children[i]._widget.color = setCol;

				if (_children[i]._label != null)
				{
					setCol = _children[i]._labelCol;
					setCol.r *= grayscale;
					setCol.g *= grayscale;
					setCol.b *= grayscale;
					_children[i]._label.effectColor = setCol;
				}
			}
			else
			{
				_children[i]._widget.color = target.color;
			}
		}
	}

	public void AddChild(Transform child)
	{
		UIWidget childWidget = child.GetComponent<UIWidget>();
		if (childWidget != null)
		{
			// Recursion below still runs whether or not this node has a widget.
			if (childWidget != target)
			{
				if (_children != null)
				{
					_children.Add(new ChildWidget(childWidget, childWidget.color));
				}
			}
		}

		int transCount = child.childCount;
		for (int i = 0; i < transCount; ++i)
		{
			AddChild(child.GetChild(i));
		}
	}

	public void UpdateChild(UIWidget widget)
	{
		if (_children != null)
		{
			System.Collections.Generic.List<ChildWidget> updateWidget = _children.FindAll((ChildWidget a) => { return a._widget == widget; });
			foreach (var uw in updateWidget)
			{
				// With a white default, grayscale mode yields the target's gray level directly,
				// and OnDisable restores white.
				uw._defaultCol = Color.white;
			}
		}
	}

	public void UpdateChildNowColor(UIWidget widget)
	{
		if( _children != null)
		{
			System.Collections.Generic.List<ChildWidget> updateWidget = _children.FindAll((ChildWidget a) => { return a._widget == widget;});
			foreach (var uw in updateWidget)
			{
				uw._defaultCol = widget.color;
			}
		}
	}

	public void UpdateEffectColor(UILabel label)
	{
		if (_children != null)
		{
			foreach (var child in _children)
			{
				if (child._label != null && child._label == label)
				{
					child._labelCol = label.effectColor;
				}
			}
		}
	}
}
