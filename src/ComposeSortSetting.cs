/*
 * Runs a popup that edits up to three hero sort conditions and switches to a filter panel. Init
 * builds the category button grid and wires every button, and it has to run before OpenWindow.
 * OpenWindow binds the caller's condition array and filter, refreshes the labels and button
 * states, and plays the opening tweens. Picking a slot sets m_position. OnClickedSetCondition and
 * the order buttons then write into that slot, refresh its label and the buttons, and re-sort
 * m_hero_list. Closing plays the tweens backward, saves the conditions and filter, and calls the
 * closed callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ComposeSortSetting : MonoBehaviour
{
	/// <summary>
	/// Number of condition slots; the slot buttons, the labels and m_sorthero_condition are read at
	/// indexes 0 to 2.
	/// </summary>
	private const int SORT_CONDITION_NUM	= 3;

	[SerializeField]
	public	TweenAlpha			m_tween_alpha;
	[SerializeField]
	public	TweenScale			m_tween_scale;
	[SerializeField]
	public	UIEventListener		m_btn_close;
	[SerializeField]
	public	UIEventListener		m_wall;

	[SerializeField]
	public	UIEventListener[]	m_btn_sort_condition;
	[SerializeField]
	public	UILabel[]			m_txt_sort_condition;

	[SerializeField]
	public	UIEventListener[]	m_btn_sort_order;

	[SerializeField]
	public	UIEventListener		m_btn_filter_condition;
	[SerializeField]
	public	UILabel				m_txt_filter_condition;

	[SerializeField]
	GameObject		m_sort_condition_tmp;

	[SerializeField]
	public	GameObject			m_tab;
	[SerializeField]
	public	GameObject			m_filter_window;
	[SerializeField]
	public	GameObject			m_sort_window;

	// ------------------------------------------------------------
	public	SortHero.SortHeroCondition[]	m_sorthero_condition;

	// ------------------------------------------------------------
	public	int					m_position;

	// ------------------------------------------------------------
	public	List<SortCategoryButton>			m_btn_list;

	// ------------------------------------------------------------
	SortOrFILTER			m_sortorfilter;

	// ------------------------------------------------------------
	HeroSortFilter			m_filter;
	/// <summary>
	/// Set in Init from the ComposeSelect; sorted after each condition change and used as the save
	/// key on close.
	/// </summary>
	ComposeHeroList			m_hero_list;

	public	string			m_key;

	// ------------------------------------------------------------
	Action					m_sorted_act;
	Action					m_closed_act;

	// ------------------------------------------------------------

	public Action SortedAct
	{
		set{m_sorted_act = value;}
	}

	public Action ClosedAct
	{
		set{m_closed_act = value;}
	}

	/// <summary>
	/// Writes straight into the HeroSortFilter that Init looks up, so it needs Init to have run
	/// first.
	/// </summary>
	public Action FilteredAct
	{
		set
		{
			m_filter.FilteredAct	= value;
		}
	}

	// ------------------------------------------------------------
	public void Init(ComposeSelect compose_select)
	{
		// Everything later depends on the hero list, the filter component and the button list
		// resolved here.
		m_hero_list		= compose_select.m_hero_list;
		m_filter		= m_filter_window.transform.GetComponent<HeroSortFilter>();

		// Has the tab grid order its children by name when it lays them out.
		m_tab.GetComponent<UIGrid>().sorting	= UIGrid.Sorting.Alphabetic;

		m_btn_list	= new List<SortCategoryButton>();

		m_position	= 0;
		m_sortorfilter	= SortOrFILTER.FILTER;

		// The template object becomes the button for category 0, and the clones for the other
		// categories are copied from it.
		m_sort_condition_tmp.GetComponent<SortCategoryButton>().Initialize(0);
		m_btn_list.Add(m_sort_condition_tmp.GetComponent<SortCategoryButton>());

		// max ends at 11, so the loop makes 10 clones for categories 1 to 10 and the list holds 11
		// buttons.
		int						max = 6;

		if ( 11 > max)
		{
			max = 11;
		}

		for (int i=1; i<max; ++i)
		{
			var	tmp				= UnityEngine.Object.Instantiate(m_sort_condition_tmp);
			tmp.transform.parent= m_tab.transform;

			tmp.GetComponent<SortCategoryButton>().Initialize(i);

			m_btn_list.Add(tmp.GetComponent<SortCategoryButton>());
		}

		// Orders the list by ascending m_category, whatever order the objects were created in.
		m_btn_list.Sort((SortCategoryButton a, SortCategoryButton b) => {return a.m_category-b.m_category;});

		// Each slot button moves to the sort panel and selects its slot, and that refreshes the
		// category buttons for it.
		m_btn_sort_condition[0].onClick	= (go) =>
		{
			OnClickedSwichSF(SortOrFILTER.SORT);
			OnClickedSwichPosition(0);
		};
		m_btn_sort_condition[1].onClick	= (go) =>
		{
			OnClickedSwichSF(SortOrFILTER.SORT);
			OnClickedSwichPosition(1);
		};
		m_btn_sort_condition[2].onClick	= (go) =>
		{
			OnClickedSwichSF(SortOrFILTER.SORT);
			OnClickedSwichPosition(2);
		};

		// Order button 0 means descending and button 1 ascending; both act on whichever slot
		// m_position holds when clicked.
		m_btn_sort_order[0].onClick	= (go) =>
		{
			OnClickedSwithOrder(SortOrder.DESCEND, m_position);
		};
		m_btn_sort_order[1].onClick	= (go) =>
		{
			OnClickedSwithOrder(SortOrder.ASCEND, m_position);
		};

		// The close button and the background wall both close the window the same way.
		m_btn_close.onClick	= OnClicked_Close;
		m_wall.onClick		= OnClicked_Close;

		m_btn_filter_condition.onClick	= (go) =>
		{
			OnClickedSwichSF(SortOrFILTER.FILTER);
		};

		// The window starts on the filter panel with its toggle checked.
		OnClickedSwichSF(SortOrFILTER.FILTER);
		m_btn_filter_condition.gameObject.GetComponent<UIToggle>().value	= true;

		m_filter.Init();

		SetSortCategoryButton();
	}

	// ------------------------------------------------------------
	public void OpenWindow(string key, ref SortHero.SortHeroCondition[] cond, SortieFilterHero filter, Action sorted, Action filtered, Action closed=null)
	{
		m_key	= key;

		// Keeps the caller's array reference, not a copy, so every category and order edit made
		// here changes the caller's conditions.
		m_sorthero_condition	= cond;
		m_filter.Setup(filter);

		SortedAct	= sorted;

		// A null closed callback leaves in place any callback set by an earlier open.
		if ( closed != null)
		{
			ClosedAct	= closed;
		}

		FilteredAct	= filtered;

		SetSortCategoryButton();

		for (int i=0; i<SORT_CONDITION_NUM; ++i)
		{
			OnClickedSetText(i);
		}

		// Reads m_sorthero_condition, so it has to come after the array is bound above.
		ResetSortCategory();

		gameObject.SetActive(true);

		m_tween_scale.tweenFactor	= 0.0f;
		m_tween_alpha.tweenFactor	= 0.0f;

		// Removes the hide handler that a previous close attached, so the window is not
		// deactivated when this opening tween finishes.
		m_tween_alpha.onFinished.Clear();

		m_tween_scale.Play(true);
		m_tween_alpha.Play(true);

		// Reopens on the panel that was shown last, because m_sortorfilter keeps the last choice.
		OnClickedSwichSF(m_sortorfilter);
	}

	private void OnClicked_Close(GameObject btn)
	{
		// Starts from fully shown and plays backward; the window is hidden only when the alpha
		// tween finishes.
		m_tween_scale.tweenFactor	= 1.0f;
		m_tween_alpha.tweenFactor	= 1.0f;

		EventDelegate.Set(m_tween_alpha.onFinished, ()=>
		{
			gameObject.SetActive(false);
		});

		m_tween_scale.Play(false);
		m_tween_alpha.Play(false);

		// The conditions and the hero list's filter are saved under the hero list's key before the
		// closed callback runs.
		SortHero.SaveConditionList(m_hero_list.m_key, m_sorthero_condition);
		m_hero_list.m_filter.SaveConditionList(m_hero_list.m_key);

		if ( m_closed_act != null)
		{
			m_closed_act();
		}
	}

	public void SetSortCategoryButton()
	{
		// This equals the 11 buttons Init creates, so each one is shown with hero category text,
		// and any further entry would be hidden.
		int max	= 11;

		for (int i=0; i<m_btn_list.Count; ++i)
		{
			SortCategoryButton	scb	= m_btn_list[i];

			if ( i < max)
			{
				scb.gameObject.SetActive(true);
				scb.SetText(SortObject.HERO);
			}
			else
			{
				scb.gameObject.SetActive(false);
			}
		}

		m_tab.GetComponent<UIGrid>().repositionNow	= true;
	}

	private void OnClickedSwichPosition(int pos)
	{
		// Changing the slot only moves the selection; the stored conditions stay as they are.
		m_position	= pos;
		ResetSortCategory();
	}

	private void OnClickedSwichSF(SortOrFILTER value)
	{
		if (value == SortOrFILTER.SORT)
		{
			m_filter_window.SetActive(false);
			m_sort_window.SetActive(true);

			m_sortorfilter	= SortOrFILTER.SORT;
		}
		else
		{
			m_filter_window.SetActive(true);
			m_sort_window.SetActive(false);

			m_sortorfilter	= SortOrFILTER.FILTER;
		}
	}

	/// <summary>
	/// Every button is first reset to enabled and white, then its state is chosen by the first rule
	/// that matches.
	/// </summary>
	private	void ResetSortCategory()
	{
		foreach (var item in m_btn_list)
		{
			item.Button_Enable(true);
			item.SetTextColor(Color.white);

			// The button for the category of the slot being edited is marked selected.
			if ( (int)m_sorthero_condition[m_position].category == item.m_category)
			{
				item.Button_Active(true);
				continue;
			}

			// A category used by another slot is disabled so it can't be picked twice, but
			// category 0 is exempt. Example: categories [3,5,0] with m_position 1 leave 5
			// selected, 3 disabled, and 0 plain inactive.
			if ( (int)m_sorthero_condition[0].category == item.m_category
				|| (int)m_sorthero_condition[1].category == item.m_category
				|| (int)m_sorthero_condition[2].category == item.m_category)
			{
				if ( item.m_category > 0)
				{
					item.Button_Enable(false);
					continue;
				}
			}

			// Slot 0 can't take category 0, so that button is disabled and grayed.
			if ( m_position == 0 && item.m_category == 0)
			{
				item.Button_Enable(false);
				item.SetTextColor(Color.gray);
				continue;
			}

			item.Button_Active(false);
		}

		SortOrder	so	= SortOrder.ASCEND;

		so	= m_sorthero_condition[m_position].order;

		// Copies the slot's stored order onto the two toggles, with toggle 1 checked for
		// ascending.
		if ( so == SortOrder.ASCEND)
		{
			m_btn_sort_order[0].gameObject.GetComponent<UIToggle>().value	= false;
			m_btn_sort_order[1].gameObject.GetComponent<UIToggle>().value	= true;
		}
		else
		{
			m_btn_sort_order[0].gameObject.GetComponent<UIToggle>().value	= true;
			m_btn_sort_order[1].gameObject.GetComponent<UIToggle>().value	= false;
		}
	}

	public void OnClickedSetCondition(int cond, int pos)
	{
		// cond is cast straight to the category enum. Then the label, the button states and the
		// hero list order are refreshed in that order.
		m_sorthero_condition[pos].category	= (SortHero.SortHeroCategory)cond;

		OnClickedSetText(pos);
		ResetSortCategory();

		m_hero_list.Sort();
	}

	private	void OnClickedSetText(int pos)
	{
		m_txt_sort_condition[pos].text	= SortHero.SortCategoryToKey(m_sorthero_condition[pos].category);

		// The NONE category shows no up or down suffix.
		if ( m_sorthero_condition[pos].category != SortHero.SortHeroCategory.NONE)
		{
			// For example, an ascending condition shows the category key text, a colon, and the
			// localized SORT_SETTING_ORDER_UP text.
			m_txt_sort_condition[pos].text	+= ":" + Localization.Get( m_sorthero_condition[pos].order == SortOrder.ASCEND ? "SORT_SETTING_ORDER_UP" : "SORT_SETTING_ORDER_DOWN");
		}
	}

	private	void OnClickedSwithOrder(SortOrder order, int pos)
	{
		// Only the order of the given slot changes; its category stays.
		m_sorthero_condition[pos].order	= order;

		OnClickedSetText(pos);

		ResetSortCategory();

		m_hero_list.Sort();
	}
}
