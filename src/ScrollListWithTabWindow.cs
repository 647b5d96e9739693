/*
 * Adds a tab bar to the scroll list window. m_tabs holds one Tab per TabLayout value, indexed by
 * the enum's number; SetTabLayout shows only that Tab, and every toggle method acts on it, so it
 * should be called before the others. The shown Tab's toggles get a UIToggle group number that no
 * other toggle uses, which makes them one exclusive set. A selection requested with SelectReserve
 * is applied once OnOpened runs.
 */
using UnityEngine;
using System;

public class ScrollListWithTabWindow : ScrollListWindow 
{
	[Serializable]
	public class Tab
	{
		[SerializeField]
		private GameObject  m_root;
		[SerializeField]
		private Toggle[]  m_toggles;

		public void SetActice(bool is_active)
		{
			m_root.SetActive(is_active);
		}
		
		public Toggle GetToggle(int index)
		{
			// An index past the end gives null, which every caller below treats as "do nothing".
			if(m_toggles.Length > index)
			{
				return m_toggles[index];
			}
			return null;
		}
		public int GetSelectedToggleIndex()
		{
			for(int i = 0;i < m_toggles.Length;i++)
			{
				if(m_toggles[i].IsSelected())
				{
					return i;
				}
			}
			// With nothing selected this returns 0, the same result as when the first toggle is
			// selected.
			return 0;
		}
		public void SetGroup(int group)
		{
			for(int i = 0 ;i < m_toggles.Length ;i++)
			{
				m_toggles[i].SetGroup(group);
			}
		}
	}

	[Serializable]
	public class Toggle
	{
		[SerializeField]
		private UIToggle m_toggle;
		[SerializeField]
		private UILabel	 m_label;
		[SerializeField]
		private GameObject	 m_mark_root;
		[SerializeField]
		private UILabel	 m_marl_label;
		[SerializeField]
		private GameObject	 m_new;

		public void Select()
		{
			m_toggle.value = true;
		}
		
		public bool IsSelected()
		{
			return m_toggle.value;
		}
		public void SetLabelText(string label_text)
		{
			m_label.text = label_text;
		}
		public string GetLabelText()
		{
			return m_label.text;
		}
		public void SetChangeEvent(System.Action<bool> change_event)
		{

			// Plays the select sound only when the toggle turns on, but calls change_event for
			// both on and off; each call adds another handler rather than replacing the earlier
			// one.
			EventDelegate.Add(m_toggle.onChange, ()=>
			{
				if(m_toggle.value)
				{
					SeManager.PlaySelect();
				}
				change_event(m_toggle.value);
			});
		}
		public void SetMarkLabelNum(int num)
		{
			// While the "new" marker shows, the count badge is left as it is, so the marker takes
			// precedence.
			if(m_new && m_new.activeSelf)
			{
				return;
			}

			if(m_mark_root)
			{
				// A count of zero or less hides the badge, but the label still gets the number.
				m_mark_root.SetActive(num > 0);
			}
			if(m_marl_label)
			{
				m_marl_label.text = num.ToString();
			}
		}
		public void SetNew(bool is_new)
		{
			if(m_new)
			{
				m_mark_root.SetActive(false);
				m_new.SetActive(is_new);
			}
		}
		public void SetEnable(bool is_enable)
		{
			UIButton[] buttons = m_toggle.GetComponentsInChildren<UIButton>(true);
			if(buttons != null)
			{
				for(int i = 0 ; i < buttons.Length ; i++)
				{
					buttons[i].isEnabled = is_enable;
				}
				// The label colour follows the first button found under the toggle, using that
				// button's normal or disabled colour.
				m_label.color = is_enable ? buttons[0].defaultColor : buttons[0].disabledColor;
			}
			m_toggle.enabled = is_enable;
		}
		public void SetGroup(int group)
		{
			m_toggle.group = group;
		}
	}

	public enum TabLayout
	{
		Two,
		Three,
		Four,
	}
	/// <summary>
	/// Stays at Two (index 0) until SetTabLayout is called.
	/// </summary>
	private TabLayout m_current_layout;

	[SerializeField]
	protected Tab[]  m_tabs;

	[SerializeField]
	protected UICustomLabel m_center_label;

	public virtual void SetTabLayout(TabLayout tab_layout)
	{
		m_current_layout = tab_layout;
		
		foreach(Tab tab in m_tabs)
		{
			tab.SetActice(false);
		}
		m_tabs[(int)m_current_layout].SetActice(true);
		SetToggleGroup();
	}
	
	public virtual void SelectToggle(int toggle_index)
	{
		Toggle toggle = m_tabs[(int)m_current_layout].GetToggle(toggle_index);
		if(toggle != null)
		{
			toggle.Select();
		}
	}
	/// <summary>
	/// -1 means no reserved selection.
	/// </summary>
	private int m_select_toggle_reserve = -1;
	public virtual void SelectReserve(int toggle_index)
	{
		m_select_toggle_reserve = toggle_index;
	}

	public virtual void SetToggleText(int toggle_index, string toggle_text)
	{
		Toggle toggle = m_tabs[(int)m_current_layout].GetToggle(toggle_index);
		if(toggle != null)
		{
			toggle.SetLabelText(toggle_text);
		}
	}

	public virtual string GetToggleText(int toggle_index)
	{
		Toggle toggle = m_tabs[(int)m_current_layout].GetToggle(toggle_index);
		if(toggle != null)
		{
			return toggle.GetLabelText();
		}
		return null;
	}
	
	public virtual void SetToggleChangeEvent(int toggle_index, System.Action<bool> toggle_event)
	{
		Toggle toggle = m_tabs[(int)m_current_layout].GetToggle(toggle_index);
		if(toggle != null)
		{
			toggle.SetChangeEvent(toggle_event);
		}
	}
	
	public virtual void SetToggleNew(int toggle_index, bool is_new)
	{
		Toggle toggle = m_tabs[(int)m_current_layout].GetToggle(toggle_index);
		if(toggle != null)
		{
			toggle.SetNew(is_new);
		}
	}	

	public virtual void SetToggleMarkNum(int toggle_index, int num)
	{
		Toggle toggle = m_tabs[(int)m_current_layout].GetToggle(toggle_index);
		if(toggle != null)
		{
			toggle.SetMarkLabelNum(num);
		}
	}

	public virtual int GetSelectedToggleIndex()
	{
		return m_tabs[(int)m_current_layout].GetSelectedToggleIndex();
	}

	public virtual void SetToggleEnable(int toggle_index, bool is_enable)
	{
		Toggle toggle = m_tabs[(int)m_current_layout].GetToggle(toggle_index);
		if(toggle != null)
		{
			toggle.SetEnable(is_enable);
		}
	}

	public virtual void SetToggleGroup()
	{
		int unused_group = GetUnusedToggleGroup();
		m_tabs[(int)m_current_layout].SetGroup(unused_group);
	}


	/// <summary>
	/// Scans all live UIToggles for each candidate group, starting at 1, and returns the first
	/// number no toggle uses; with groups 1 and 2 taken, it returns 3. Group 0 is skipped because
	/// NGUI treats it as ungrouped.
	/// </summary>
	private int GetUnusedToggleGroup()
	{
		int index = 1;

		while(true)
		{
			bool is_findedUseGroup = false;
			foreach (UIToggle toggleitem in UIToggle.list)
			{
				if(toggleitem.group == index)
				{
					is_findedUseGroup = true;
					break;
				}
			}
			if(is_findedUseGroup)
			{
				index++;
			}
			else
			{
				break;
			}
		}
		return index;
	}

	public virtual void SetCenterLabelText(string text)
	{
		if(m_center_label != null)
		{
			// Null or empty text hides the label; the text is still passed on so the label does
			// not keep its old string.
			if(string.IsNullOrEmpty(text))
			{
				m_center_label.gameObject.SetActive(false);
				m_center_label.SetTagText(text);
			}
			else
			{
				m_center_label.gameObject.SetActive(true);
				m_center_label.SetTagText(text);
			}
		}
	}
	public virtual void HideCenterLabel()
	{
		SetCenterLabelText(string.Empty);
	}

	protected override void OnOpen()
	{
		HideCenterLabel();
		base.OnOpen();
	}
	
	protected override void OnClosed()
	{
		base.OnClose();
	}

	protected override void OnOpened()
	{
		base.OnOpened();

		if(m_select_toggle_reserve != -1)
		{
			SelectToggle(m_select_toggle_reserve);
			m_select_toggle_reserve = -1;
		}
	}
}
