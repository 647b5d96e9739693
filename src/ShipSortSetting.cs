/*
 * Runs a sort-and-filter popup for ship lists. Init must run once first: it builds six category
 * buttons from a template and binds the sort-key, order, close and filter controls. OpenWindow
 * takes the caller's condition array, filter and callbacks, refreshes labels and buttons, and
 * plays an opening tween. Each later edit writes into that array and calls the sorted callback.
 * Closing plays the tweens backwards, hides the object when the fade ends, saves the filter under
 * the key and calls any closed callback.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class ShipSortSetting : MonoBehaviour
{
	public enum Position{
		LEFT,
		RIGHT
	};
	
	/// <summary>
	/// This is the number of sort keys; the condition array, its labels and m_btn_sort_condition
	/// are each indexed 0 to 2.
	/// </summary>
	private const int SORT_CONDITION_NUM = 3;
	[SerializeField]
	public TweenAlpha m_tween_alpha;
	[SerializeField]
	public TweenScale m_tween_scale;
	[SerializeField]
	public UIEventListener m_btn_close;
	[SerializeField]
	public UIEventListener m_wall;
	[SerializeField]
	public UIEventListener[] m_btn_sort_condition;
	[SerializeField]
	public UILabel[] m_txt_sort_condition;
	[SerializeField]
	public UIEventListener[] m_btn_sort_order;
	[SerializeField]
	public UIEventListener m_btn_filter_condition;
	[SerializeField]
	public UILabel m_txt_filter_condition;
	[SerializeField]
	public GameObject m_tab;
	[SerializeField]
	public GameObject m_window;
	[SerializeField]
	public GameObject m_filter_window;
	[SerializeField]
	public GameObject m_sort_window;
	[SerializeField]
	private GameObject m_sort_condition_tmp;
	
	public SortShip.SortShipCondition[] m_sortship_condition;
	/// <summary>
	/// Index (0 to 2) of the sort key being edited; category and order clicks apply to this key.
	/// </summary>
	public int m_position;
	public List<HeroCategoryButton> m_btn_list;
	
	/// <summary>
	/// Init sets this to FILTER. OpenWindow reapplies it instead of resetting it, so the last tab
	/// shown persists between openings.
	/// </summary>
	private SortOrFILTER m_sortorfilter;
	
	private ShipSortFilter m_filter;
	
	private string m_key;

	private Action m_sorted_act;
	private Action m_closed_act;
	public Action SortedAct{
		set{ m_sorted_act = value; }
	}
	
	public Action ClosedAct{
		set{ m_closed_act = value; }
	}
	public Action FilteredAct{
		set{ m_filter.FilteredAct = value; }
	}
	
	// Use this for initialization
	public void Init()
	{
		m_filter = m_filter_window.transform.GetComponent<ShipSortFilter>();
		
		m_tab.GetComponent<UIGrid>().sorting = UIGrid.Sorting.Alphabetic;
		
		// The template button becomes the NONE category, so only categories 1 to 5 are cloned.
		m_sort_condition_tmp.GetComponent<HeroCategoryButton>().Initialize(
			(int)SortShip.SortShipCategory.NONE,
			OnClickedSetCondition);
		m_position = 0;
		
		m_sortorfilter = SortOrFILTER.FILTER;
		
		m_btn_list = new List<HeroCategoryButton>();
		m_btn_list.Add(m_sort_condition_tmp.GetComponent<HeroCategoryButton>());
		int SORT_SHIP_CATEGORY_MAX_NUM = 6;
		for(int i = 1; i < SORT_SHIP_CATEGORY_MAX_NUM; i++){
			var go =  GameObject.Instantiate(m_sort_condition_tmp);
			go.transform.SetParent(m_tab.transform , false );
			go.GetComponent<HeroCategoryButton>().Initialize(i, OnClickedSetCondition );
			m_btn_list.Add(go.GetComponent<HeroCategoryButton>());
		}
		
		// Keeps the buttons in ascending category order, from NONE through 5.
		m_btn_list.Sort((a, b) => {return a.m_category - b.m_category;});
		
		m_btn_sort_condition[0].onClick = (go) => {
				OnClickedSwichSF(SortOrFILTER.SORT);
				OnClickedSwichPosition(0);
			};
		m_btn_sort_condition[1].onClick = (go) => {
				OnClickedSwichSF(SortOrFILTER.SORT);
				OnClickedSwichPosition(1);
			};
		m_btn_sort_condition[2].onClick = (go) => {
				OnClickedSwichSF(SortOrFILTER.SORT);
				OnClickedSwichPosition(2);
			};
		// These read m_position at click time, so they act on whichever key is selected then.
		// Button 0 is descending and button 1 is ascending.
		m_btn_sort_order[0].onClick = (go) => {	OnClickedSwithOrder(SortOrder.DESCEND, m_position);	};
		m_btn_sort_order[1].onClick = (go) => {	OnClickedSwithOrder(SortOrder.ASCEND, m_position);	};
		m_btn_close.onClick = OnClicked_Close;
		m_wall.onClick = OnClicked_Close;
		
		m_btn_filter_condition.onClick = (go) => {
			OnClickedSwichSF(SortOrFILTER.FILTER);
		};
		
		m_btn_filter_condition.gameObject.GetComponent<UIToggle>().value = true;
		m_filter.Init();
	}
	
	public void SetPosition(Position pos)
	{
		if(pos == Position.LEFT){
			m_window.transform.localPosition = new Vector3(-(225-5), 0, 0);
		}else{
			m_window.transform.localPosition = new Vector3((225-5), 0, 0);
		}
	}

	/// <summary>
	/// The array is kept in m_sortship_condition, so every edit here changes the caller's array
	/// directly; it needs at least three entries.
	/// </summary>
	public void OpenWindow(string key, ref SortShip.SortShipCondition[] cond, SortieFilterShip filter,Action sorted, Action filtered, Action closed = null){

		m_key = key;
		// 条件リストにポインタセット
		m_sortship_condition = cond;
		
		// フィルターの詳細はタブが管理しているので、こちらにポインタをセットおk
		m_filter.Setup(filter);
		
		// 更新コールバックをセット
		this.SortedAct = sorted;
		
		// Passing a null closed keeps the callback from an earlier opening rather than clearing
		// it.
		if( closed != null ){
			this.ClosedAct = closed;
		}
		
		this.FilteredAct = filtered;
		
		SetSortCategoryButton();
		// Refreshes the text for every sort key.
		for(int i = 0; i < SORT_CONDITION_NUM; i++){
			OnClickedSetText(i);
		}
		ResetSortCategory();
		//Open時アクション
		this.gameObject.SetActive(true);
		// Both tweens restart from 0, and onFinished is cleared, so a deactivation queued by a
		// previous close cannot hide the window when this open tween ends.
		m_tween_scale.tweenFactor = 0.0f;
		m_tween_alpha.tweenFactor = 0.0f;
		m_tween_alpha.onFinished.Clear();
		m_tween_scale.Play(true);
		m_tween_alpha.Play(true);
		
		OnClickedSwichSF(m_sortorfilter);
	}
	
	private void OnClicked_Close(GameObject btn)
	{
		//Destory時アクション
		m_tween_scale.tweenFactor = 1.0f;
		m_tween_alpha.tweenFactor = 1.0f;
		// Finished Event Process
		EventDelegate.Set(m_tween_alpha.onFinished, ()=>{	this.gameObject.SetActive(false);	});
		m_tween_scale.Play(false);
		m_tween_alpha.Play(false);
		
		//フィルター情報の保存
		m_filter.m_filter_ship.SaveConditionList( m_key );
		
		if( m_closed_act != null ){
			m_closed_act();
		}
	}
	
	public void SetSortCategoryButton()
	{
		int activeNum = 0;
		// Six matches the buttons built in Init, so every button is shown with ship labels.
		activeNum = 6;
		for(int i = 0;i < m_btn_list.Count;i++)
		{
			var btn = m_btn_list[i];
			if(i < activeNum)
			{
				btn.gameObject.SetActive(true);
				btn.SetText(SortObject.SHIP);
			}else{
				btn.gameObject.SetActive(false);
			}
		}
		m_tab.GetComponent<UIGrid>().repositionNow = true;
	}

	private void OnClickedSwichPosition(int pos)
	{
		m_position = pos;
		ResetSortCategory();
	}
	
	private void OnClickedSwichSF(SortOrFILTER value)
	{
		if(value == SortOrFILTER.SORT){
			m_filter_window.SetActive(false);
			m_sort_window.SetActive(true);
			m_sortorfilter = SortOrFILTER.SORT;
		}
		else{
			m_filter_window.SetActive(true);
			m_sort_window.SetActive(false);
			m_sortorfilter = SortOrFILTER.FILTER;
		}
	}
	
	private void ResetSortCategory()
	{
		foreach(var btn in m_btn_list)
		{
			btn.Button_Enable(true);
			btn.SetTextColor(Color.white);
			// The category of the edited key is marked active. A category used by another key is
			// disabled, except NONE (0), which may repeat. For example, conditions [2,4,0] with
			// position 1 leave 4 active, 2 disabled, and 0 and the rest inactive.
			if(m_sortship_condition[m_position].category == (SortShip.SortShipCategory)btn.m_category){
				btn.Button_Active(true);
			}else{
				if(m_sortship_condition[0].category == (SortShip.SortShipCategory)btn.m_category
				 || m_sortship_condition[1].category == (SortShip.SortShipCategory)btn.m_category
				 || m_sortship_condition[2].category == (SortShip.SortShipCategory)btn.m_category){
					if(btn.m_category > 0){
						btn.Button_Enable(false);
						continue;
					}
				}
				// NONE cannot be chosen for the first key, so its button is disabled and greyed
				// there.
				if(m_position == 0 && btn.m_category == 0){
					btn.Button_Enable(false);
					btn.SetTextColor(Color.gray);
				}else{
					btn.Button_Active(false);
				}
			}
		}
		
		// 昇降順のセット
		SortOrder ord = SortOrder.ASCEND;
		// The order toggles mirror the edited key: ascending turns on button 1, and any other
		// order turns on button 0.
		ord = m_sortship_condition[m_position].order;
		if(ord == SortOrder.ASCEND){
			m_btn_sort_order[0].gameObject.GetComponent<UIToggle>().value = false;
			m_btn_sort_order[1].gameObject.GetComponent<UIToggle>().value = true;
		}else{
			m_btn_sort_order[0].gameObject.GetComponent<UIToggle>().value = true;
			m_btn_sort_order[1].gameObject.GetComponent<UIToggle>().value = false;
		}
	}
	
	public void OnClickedSetCondition( int cond, int pos = -1 )
	{
		int index;
		if(pos == -1){
			index = m_position;
		}else{
			index = pos;
		}
		
		m_sortship_condition[index].category = (SortShip.SortShipCategory)cond;
		OnClickedSetText(index);
		ResetSortCategory();
		// The callback is called without a null check, so OpenWindow must have set it.
		m_sorted_act();
	}
	
	private void OnClickedSetText( int pos )
	{
		// The label shows the category key, plus an order suffix unless the category is NONE. An
		// order equal to 0 picks SORT_SETTING_ORDER_UP; any other value picks the down text.
		m_txt_sort_condition[pos].text = SortShip.SortCategoryToKey( m_sortship_condition[pos].category );
		if(m_sortship_condition[pos].category != SortShip.SortShipCategory.NONE){
			m_txt_sort_condition[pos].text += ":" + Localization.Get(m_sortship_condition[pos].order == 0? "SORT_SETTING_ORDER_UP" : "SORT_SETTING_ORDER_DOWN" );
		}
	}
	
	private void OnClickedSwithOrder( SortOrder order, int pos)
	{
		m_sortship_condition[pos].order = order;
		OnClickedSetText( pos );
		ResetSortCategory();
		m_sorted_act();
	}
}
