/*
 * Wraps one sort-category tab: Initialize stores its category, names the object and routes clicks
 * to whichever sort setting is assigned, and the remaining methods set its label, toggle and
 * button state.
 */
using UnityEngine;

public class SortCategoryButton : MonoBehaviour
{
	[SerializeField]
	public int			m_category;

	[SerializeField]
	private UILabel		m_uilabel;
	[SerializeField]
	private GameObject	m_btn;

	[SerializeField]
	private SortSetting m_sort_setting;

	[SerializeField]
	private ComposeSortSetting m_comp_sort_setting;

	private void Awake()
	{
		// Any serialized category is reset to 0 until Initialize sets the real one.
		m_category = 0;
	}

	public bool ToggleValue
	{
		get
		{
			UIToggle toggle = m_btn.GetComponent<UIToggle>();
			if(toggle != null)
			{
				return toggle.value;
			}

			return false;
		}
		set
		{
			UIToggle toggle = m_btn.GetComponent<UIToggle>();
			if(toggle != null)
			{
				toggle.value = value;
			}
		}
	}

	public GameObject Button
	{
		get
		{
			return m_btn;
		}
	}

	public void Initialize(int cate)
	{
		m_category = cate;

		// Single digits are padded, so category 5 names the object 05category_tab while 12 gives
		// 12category_tab.
		if (cate < 10)
		{
			this.name = "0" + cate + "category_tab";
		}
		else
		{
			this.name = cate + "category_tab";
		}

		if (m_sort_setting != null)
		{
			// SortSetting wins when both settings are assigned, and with neither no click handler
			// is set; the lambda reads m_category at click time.
			m_btn.GetComponent<UIEventListener>().onClick = (GameObject go) => {
				m_sort_setting.OnClickedSetCondition(m_category, m_sort_setting.m_position, m_sort_setting.m_sortobject);
			};
		}
		else
		if (m_comp_sort_setting != null)
		{
			m_btn.GetComponent<UIEventListener>().onClick = (GameObject go) => {
				m_comp_sort_setting.OnClickedSetCondition(m_category, m_comp_sort_setting.m_position);
			};

		}
	}

	public void SetText(SortObject obj)
	{
		switch (obj)
		{
			case SortObject.SHIP:
				m_uilabel.text = SortShip.SortCategoryToKey((SortShip.SortShipCategory)m_category);
				break;
			case SortObject.HERO:
				m_uilabel.text = SortHero.SortCategoryToKey((SortHero.SortHeroCategory)m_category);
				break;
		}

	}

	public void SetText(string text)
	{
		m_uilabel.text = text;
	}

	public void Button_Active(bool flag)
	{
		m_btn.GetComponent<UIToggle>().value = flag;
	}

	public void Button_Enable(bool flag)
	{
		m_btn.GetComponent<UIButton>().isEnabled = flag;
	}

	public void SetSelectMultiple()
	{
		// In NGUI, a group of 0 takes the toggle out of its radio group, so several tabs can be on
		// at once.
		m_btn.GetComponent<UIToggle>().group = 0;
	}

	public void SetTextColor(Color color)
	{
		m_uilabel.color = color;
	}

}
