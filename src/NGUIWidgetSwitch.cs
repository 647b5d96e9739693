/*
 * Switches a group of NGUI widgets between their enabled colours and dimmed colours, and turns an
 * optional collider on or off to match. SetActive records the wanted state even while the object
 * is inactive. OnEnable replays it, so a state set on a hidden object takes effect when the object
 * is shown. Until SetActive is first called, OnEnable changes nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Velrenia/Common/NGUIWidgetSwitch")]
public class NGUIWidgetSwitch : MonoBehaviour
{
	[Serializable]
	public class ColoredWidget
	{
		[SerializeField] private UIWidget _widget;
		[SerializeField] private Color _enabledColor;
		[SerializeField] private Color _disabledColor;
		
		public UIWidget widget {
			get { return _widget; }
			set {
				if (_widget != value)
				{
					// Only the first widget assigned seeds the colours. The enabled colour is its
					// current colour, and the disabled colour keeps alpha but cuts RGB to a
					// quarter, so (0.8, 0.4, 1, 1) becomes (0.2, 0.1, 0.25, 1).
					if (_widget == null)
					{
						enabledColor = value.color;
						Color color = value.color;
						color.r *= 0.25f;
						color.g *= 0.25f;
						color.b *= 0.25f;
						disabledColor = color;
					}

					_widget = value;
				}
			}
		}
		
		public Color enabledColor {
			get { return _enabledColor; }
			set { _enabledColor = value; }
		}
		
		public Color disabledColor {
			get { return _disabledColor; }
			set { _disabledColor = value; }
		}
	}

	[SerializeField] private List<ColoredWidget> m_Widgets;
	[SerializeField] private BoxCollider m_Collider;

	private enum Masked
	{
		None,
		On,
		Off
	}

	private Masked m_Masked;

	public List<ColoredWidget> Widgets
	{
		get { return m_Widgets; }
		set { m_Widgets = value; }
	}
	
	public BoxCollider Collider
	{
		get { return m_Collider; }
		set { m_Collider = value; }
	}

	void OnEnable()
	{
		if (m_Masked == Masked.On)
		{
			SetActive(false);
		}
		else if (m_Masked == Masked.Off)
		{
			SetActive(true);
		}
	}

	void OnDisable()
	{
	}

	public void SetActive(bool tf)
	{
		if (tf)
		{
			m_Masked = Masked.Off;
		}
		else
		{
			m_Masked = Masked.On;
		}

		// While the object is inactive, only the state is recorded; OnEnable applies it later.
		if (!gameObject.activeInHierarchy) return;

		if (tf)
		{
			foreach (ColoredWidget widget in m_Widgets)
			{
				if (widget.widget == null) continue;

				widget.widget.color = widget.enabledColor;
			}

			if (m_Collider != null)
			{
				m_Collider.enabled = true;
				UIButtonColor bc = m_Collider.GetComponent<UIButtonColor>();
				if (bc != null)
				{
					foreach (ColoredWidget widget in m_Widgets)
					{
						if (widget.widget == null) continue;

						// Only the widget that the UIButtonColor tweens gets its default colour
						// reset, so the button's idle tint matches the enabled colour.
						if(bc.tweenTarget != widget.widget.gameObject) continue;

						bc.defaultColor = widget.enabledColor;
						break;
					}
				}
			}
		}
		else
		{
			foreach (ColoredWidget widget in m_Widgets)
			{
				if (widget.widget == null) continue;

				widget.widget.color = widget.disabledColor;
			}
			
			if (m_Collider != null)
			{
				m_Collider.enabled = false;
			}
		}
	}
}
