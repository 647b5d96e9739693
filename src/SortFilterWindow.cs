/*
 * Runs an item sort-and-filter window with a row of tab toggles that switch between one filter
 * page and three sort-slot pages; each tap updates the stored conditions and reports them to the
 * callback given to Open. SetConditions must run before Open, because it loads the saved filter
 * flags, sort indices and sort orders from PlayerPrefs under keys built from the subclass's
 * KeyName. Open plays the opening tweens, wires the buttons and selects the filter tab. Update
 * pumps a Procedure that waits for the tweens before OnOpened or OnClosed runs, and closing writes
 * all three dictionaries back to PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Drama;

/// <summary>
/// 画面のUI
/// アイテム整理ウィンドウ
/// </summary>
public abstract class SortFilterWindow : MonoBehaviour 
{
	[SerializeField] private GameObject m_root ;
	[SerializeField] private UIEventListener m_close_button ;
	[SerializeField] private UIEventListener m_wall ;
	[SerializeField] private UITweener[] m_tween ;
	[SerializeField] private FilterToggle[] m_toggles;

	[SerializeField] private GameObject m_filter_root;
	[SerializeField] private UIEventListener m_all_select_butotn;
	[SerializeField] private UIEventListener m_all_release_button;
	[SerializeField] private UIGrid m_filter_grid;
	[SerializeField] private SortCategoryButton m_filter_button_tmp;

	[SerializeField] private GameObject m_sort_root;
	[SerializeField] private UIToggle m_up_order_toggle;
	[SerializeField] private UIToggle m_dowon_order_toggle;
	[SerializeField] private UIGrid m_sort_grid;
	[SerializeField] private SortCategoryButton m_sort_button_tmp;

	/// <summary>
	/// Assigned by Open and invoked by RearrangeList with the selected filter indices, the sort
	/// indices per slot and the sort orders per slot.
	/// </summary>
	protected System.Action<int[],int[],int[]> ConditionChangeEvent;
	/// <summary>
	/// Holds one display/lookup key per filter button; a button's index in the grid is also its
	/// index in m_filter_condition_dic.
	/// </summary>
	private string[] m_filter_condition_key;
	/// <summary>
	/// Index 0 is the "not set" entry that SetConditions prepends, so stored sort indices are
	/// shifted by one from the caller's keys: for the input ["A","B"], index 2 means "B".
	/// </summary>
	private string[] m_sort_condition_key;

	protected SortCategoryButton[] FilterButtons{ get { return m_filter_buttons; } }
	private SortCategoryButton[] m_filter_buttons;
	private SortCategoryButton[] m_sort_buttons;

	/// <summary>
	/// Keys are only Sort1, Sort2 and Sort3, and each value indexes m_sort_condition_key. Filter is
	/// never a key, which is why SetSortTitle skips the filter tab.
	/// </summary>
	private Dictionary<SelectType,int> m_sort_condition_dic;
	/// <summary>
	/// Maps each sort slot to its order: 0 means ascending and 1 means descending.
	/// </summary>
	private Dictionary<SelectType,int> m_sort_order_dic;
	private Dictionary<int,bool> m_filter_condition_dic;
	/// <summary>
	/// Holds the tab that is showing now, which decides whether OnConditionChange updates the
	/// filter flags or a sort slot.
	/// </summary>
	private SelectType m_now_content_type;

	protected abstract string KeyName { get;}

	/// <summary>
	/// Returns one entry per sort slot in enum order (Sort1, Sort2, Sort3) and skips Filter,
	/// because the dictionary has no Filter key.
	/// </summary>
	public int[] SortConditionList
	{
		get
		{
			var list = new List<int>();
			for( int i=0;i<System.Enum.GetValues(typeof(SelectType)).Length;i++)
			{
				if( (SelectType)i == SelectType.Filter ) continue;
				list.Add(m_sort_condition_dic[(SelectType)i]);
			}
			return list.ToArray();
		}
	}
	public int[] SortOrderList
	{
		get
		{
			var list = new List<int>();
			for( int i=0;i<System.Enum.GetValues(typeof(SelectType)).Length;i++)
			{
				if( (SelectType)i == SelectType.Filter ) continue;
				list.Add(m_sort_order_dic[(SelectType)i]);
			}
			return list.ToArray();
		}
	}
	/// <summary>
	/// Returns the indices whose flag is on, in ascending order: the flags {0:true, 1:false,
	/// 2:true} give [0, 2]. The loop relies on the keys being 0..Count-1, as
	/// LoadFilterConditionList builds them.
	/// </summary>
	public int[] FilterConditionList
	{
		get
		{
			var list = new List<int>();
			for( int i=0;i<m_filter_condition_dic.Keys.Count;i++)
			{
				if( m_filter_condition_dic[i] )
				{
					list.Add(i);
				}
			}
			return list.ToArray();
		}
	}

	/// <summary>
	/// Executed every frame by Update; its Func is switched between WaitOpen, WaitClose and null,
	/// which makes it a one-step state machine.
	/// </summary>
	Procedure m_proc = new Procedure();

	/// <summary>
	/// Represents one tab toggle. The callback fires only when the toggle turns on, so switching
	/// tabs reports just the newly selected tab and not the one being turned off.
	/// </summary>
	[System.Serializable]
	public class FilterToggle{
		public UIToggle m_toggle;
		public UILabel m_sort_condition_label;
		public SelectType m_type;

		private System.Action<FilterToggle> m_callback;

		public void Setup(SelectType type,System.Action<FilterToggle> callback )
		{
			m_type = type;
			SetEventDelegate(callback);
		}
		void SetEventDelegate( System.Action<FilterToggle> callback )
		{
			m_callback = callback;
			EventDelegate.Add(m_toggle.onChange,OnChange);
		}

		void OnChange()
		{
			if( m_toggle.value )
			{
				m_callback(this);
			}
		}
	}

	public enum SelectType{
		Filter,
		Sort1,
		Sort2,
		Sort3,
	}

	/// <summary>
	/// m_toggles is indexed by the enum value, so it needs at least one entry per SelectType, in
	/// enum order. The templates are hidden because they serve only as clone sources.
	/// </summary>
	void Awake()
	{
		for( int i=0;i<System.Enum.GetValues(typeof(SelectType)).Length;i++)
		{
			m_toggles[i].Setup((SelectType)i, OnSelectChange);
		}
		if( m_filter_button_tmp != null ) m_filter_button_tmp.gameObject.SetActive(false);
		if( m_sort_button_tmp != null ) m_sort_button_tmp.gameObject.SetActive(false);
	}

	void Update()
	{
		m_proc.Execute();
	}

	/// <summary>
	/// 保存キーとボタンの表記を登録
	/// </summary>
	public void SetConditions( string[] filter_condition_key, string[] sort_condition_key)
	{
		m_filter_condition_key = filter_condition_key;
		// The filter flags are sized by the number of keys; missing or short saved data fills with
		// false.
		m_filter_condition_dic = LoadFilterConditionList(filter_condition_key.Length);

		// Prepends a placeholder key so that sort index 0 can mean "no sort" for the Sort2 and
		// Sort3 slots.
		var sort_list = new List<string>();
		sort_list.Add("SORT_FILTER_WINDOW_NOT_SET");
		foreach(var key in sort_condition_key)
		{
			sort_list.Add(key);
		}
		m_sort_condition_key = sort_list.ToArray();
		m_sort_condition_dic = LoadSortConditionList();
		m_sort_order_dic = LoadSortOrderList();
	}

	/// <summary>
	/// Needs SetConditions to have run already, because SetToggle(Filter) builds the filter buttons
	/// from its keys and SetSortTitle reads its dictionaries.
	/// </summary>
	public void Open( System.Action<int[],int[],int[]> on_condition_change )
	{
		m_root.SetActive(true);
		for( int i=0;i<m_tween.Length;i++)
		{
			m_tween[i].PlayForward();
		}

		ConditionChangeEvent = on_condition_change;

		m_close_button.onClick = OnClose;
		m_wall.onClick = OnClose;

		// From here, WaitOpen is polled each frame until every opening tween has stopped.
		m_proc.Func = WaitOpen;


		// Turning on the filter toggle goes through FilterToggle.OnChange to OnSelectChange, and
		// then to SetContent, which builds the filter buttons.
		SetToggle( SelectType.Filter );

		m_all_select_butotn.onClick = OnAllSelectButton;
		m_all_release_button.onClick = OnAllReleaseButton;

		UIEventListener.Get(m_up_order_toggle.gameObject).onClick = (GameObject go)=>{OnConditionChange();};
		UIEventListener.Get(m_dowon_order_toggle.gameObject).onClick = (GameObject go)=>{OnConditionChange();};

		SetSortTitle();
	}
	
	/// <summary>
	/// NGUI tweens disable themselves when they finish, so a single tween that is still enabled
	/// keeps the wait going into the next frame.
	/// </summary>
	void WaitOpen()
	{
		//Tweenがまってる
		foreach(var tween in m_tween)
		{
			if(tween.enabled)return;
		}
		//Funcから外す
		m_proc.Func = null;
		OnOpened();
	}
	/// <summary>
	/// Opens the function.
	/// </summary>
	protected virtual void OnOpened(){
	}

	/// <summary>
	/// The close tween starts before saving, and the save reads FilterButtons, which exist once the
	/// filter tab has been built during Open.
	/// </summary>
	protected virtual void OnClose(GameObject go)
	{
		Close();
		SaveConditionList();
	}

	void Close()
	{
		for( int i=0;i<m_tween.Length;i++)
		{
			m_tween[i].PlayReverse();
		}
		m_proc.Func = WaitClose;
	}
	
	void WaitClose()
	{
		//Tweenがまってる
		foreach(var tween in m_tween)
		{
			if(tween.enabled)return;
		}
		//Funcから外す
		m_proc.Func = null;
		OnClosed();
	}

	/// <summary>
	/// The root is hidden only after the reverse tweens have finished, so that the closing
	/// animation stays visible.
	/// </summary>
	protected virtual void OnClosed()
	{
		m_root.SetActive(false);
	}
	/// <summary>
	/// Only sets the toggle value; the content switch happens through the toggle's change callback.
	/// </summary>
	protected void SetToggle(SelectType type )
	{
		m_toggles[(int)type].m_toggle.value = true;
	}

	protected virtual void OnSelectChange(FilterToggle toggle)
	{
		SetContent(toggle.m_type);
	}

	/// <summary>
	/// The filter tab has no sort-dictionary entry and keeps its label. Each sort tab shows its
	/// chosen key, plus the order when a key is set: index 2 with order 1 gives GetSortText(key[2])
	/// + ":" + the localized SORT_SETTING_ORDER_DOWN text.
	/// </summary>
	private void SetSortTitle()
	{
		foreach(var info in m_toggles)
		{
			if(m_sort_condition_dic.ContainsKey(info.m_type))
			{
				string text = string.Empty;
				var cond = m_sort_condition_dic[info.m_type];
				if(cond == 0)//何もなしの時だけはソートの仕方は関係ない
				{
					text = GetSortText(m_sort_condition_key[cond]);
				}else{
					var info_order = m_sort_order_dic[info.m_type];
					string sort_order = Localization.Get(info_order==0?"SORT_SETTING_ORDER_UP":"SORT_SETTING_ORDER_DOWN");
					text = GetSortText(m_sort_condition_key[cond]) + ":" + sort_order;
				}

				info.m_sort_condition_label.text = text;
			}
		}
	}

	/// <summary>
	/// 条件を変更しリストを並び替える
	/// </summary>
	protected virtual void OnConditionChange()
	{
		// Updates the dictionary for the tab on screen, then refreshes the sort titles, then
		// reports the full condition set through RearrangeList.
		if(m_now_content_type == SelectType.Filter)
		{
			OnFilterConditionChange();
		}else{
			OnSortConditionChange();
		}
		//タイトル変更
		SetSortTitle();
		//リスト再編成
		RearrangeList(FilterConditionList, SortConditionList,SortOrderList);
	}

	private void OnFilterConditionChange()
	{
		// Copies each button's toggle state into the flag with the same index.
		for( int i=0,l=FilterButtons.Length;i<l;i++ )
		{
			if(m_filter_condition_dic[i] != FilterButtons[i].ToggleValue)
			{
				m_filter_condition_dic[i] = FilterButtons[i].ToggleValue;
			}
		}
	}

	private void OnSortConditionChange()
	{
		// Picks the first visible button that is toggled on; when none is on, the slot falls back
		// to 0, which is "not set".
		int select_button_index = 0;
		for( int i = 0; i<m_sort_buttons.Length; i++ )
		{
			if(m_sort_buttons[i] != null && m_sort_buttons[i].gameObject.activeSelf && m_sort_buttons[i].ToggleValue)
			{
				select_button_index = i;
				break;
			}
		}
		if(m_sort_condition_dic[m_now_content_type] != select_button_index)
		{
			m_sort_condition_dic[m_now_content_type] = select_button_index;
		}
		OnSortOrderChange();
	}
	
	/// <summary>
	/// Records 0 for ascending or 1 for descending for the current slot.
	/// </summary>
	private void OnSortOrderChange()
	{
		if(m_up_order_toggle.value == true)
		{
			m_sort_order_dic[m_now_content_type] = 0;//昇順
			return ;
		}
		if(m_dowon_order_toggle.value == true)
		{
			m_sort_order_dic[m_now_content_type] = 1;//降順
			return;
		}

		// When neither order toggle is on, this forces ascending and runs again so that 0 is
		// recorded.
		m_up_order_toggle.value = true;
		OnSortOrderChange();
	}

	protected virtual void RearrangeList(int[] filter_list,int[] sort_list,int[] order_list)
	{
		ConditionChangeEvent(filter_list,sort_list,order_list);
	}

	/// <summary>
	/// セレクトで項目を切り替える
	/// </summary>
	/// <param name="type">Type.</param>
	protected void SetContent(SelectType type)
	{
		// Shows either the filter page or the sort page; every sort slot shares the same sort page
		// and button set, which is refreshed for the chosen slot.
		m_now_content_type = type;
		m_filter_root.SetActive(type == SelectType.Filter);
		m_sort_root.SetActive(type != SelectType.Filter);

		if(type == SelectType.Filter)
		{
			SetFilterButtonList();
		}else{
			SetSortButtonList(type);
		}
	}

	/// <summary>
	/// ボタンの表記を再編成
	/// </summary>
	protected virtual void SetFilterButtonList()
	{
		var n=m_filter_condition_key.Length;
		// Buttons are created once and reused on later visits; only their text and click handler
		// are set again on each call.
		if(m_filter_buttons == null)
		{
			m_filter_buttons = new SortCategoryButton[n];
		}

		for( var i=0;i<n;i++)
		{
			if(m_filter_buttons[i] == null)
			{
				var obj = GameObject.Instantiate(m_filter_button_tmp.gameObject);
				obj.SetActive(true);
				obj.transform.parent = m_filter_grid.transform;
				obj.transform.localScale = Vector3.one;
				obj.transform.localPosition = Vector3.zero;
				m_filter_buttons[i] = obj.GetComponent<SortCategoryButton>();
				m_filter_buttons[i].SetSelectMultiple();
				// The saved flag is applied only when the button is created; after that, the
				// button keeps its own toggle state between tab switches.
				m_filter_buttons[i].ToggleValue = m_filter_condition_dic[i];
			}
			m_filter_buttons[i].SetText(GetFilterText( m_filter_condition_key[i]));
			// Assigning onClick replaces the earlier handler, so rebuilding the list does not
			// stack handlers.
			UIEventListener.Get(m_filter_buttons[i].Button).onClick = (GameObject go)=>{OnConditionChange();};
		}
		m_filter_grid.repositionNow = true;
	}

	protected virtual string GetFilterText(string key)
	{
		return key;
	}
	
	/// <summary>
	/// Flips every filter button, then lets OnConditionChange copy the states into the flags while
	/// the filter tab is current.
	/// </summary>
	protected virtual void OnAllSelectButton(GameObject go)
	{
		if(m_filter_buttons != null)
		{
			foreach(var button in m_filter_buttons)
			{
				button.ToggleValue = true;
			}
		}
		OnConditionChange();
	}
	protected virtual void OnAllReleaseButton(GameObject go)
	{
		if(m_filter_buttons != null)
		{
			foreach(var button in m_filter_buttons)
			{
				button.ToggleValue = false;
			}
		}
		OnConditionChange();
	}

	protected virtual void SetSortButtonList(SelectType type )
	{
		// Sized one larger than the key list; the loop below fills only the first
		// m_sort_condition_key.Length slots.
		var n = m_sort_condition_key.Length + 1;//素ッポのひと1個追加

		if(m_sort_buttons == null)
		{
			m_sort_buttons = new SortCategoryButton[n];
		}

		var select_index = m_sort_condition_dic[type];

		for( var i=0;i<m_sort_condition_key.Length;i++)
		{
			if(m_sort_buttons[i] == null)
			{
				var obj = GameObject.Instantiate(m_sort_button_tmp.gameObject);
				m_sort_buttons[i] = obj.GetComponent<SortCategoryButton>();
				obj.SetActive(true);
				obj.transform.parent = m_sort_grid.transform;
				obj.transform.localScale = Vector3.one;
				obj.transform.localPosition = Vector3.zero;
			}
			m_sort_buttons[i].SetText(GetSortText(m_sort_condition_key[i]));
			// The toggles are set again on each rebuild, so the button for the slot's stored index
			// is shown as selected.
			m_sort_buttons[i].ToggleValue = (i == select_index);
			UIEventListener.Get(m_sort_buttons[i].Button).onClick = (GameObject go)=>{OnConditionChange();};

			//一部はタップできない項目もある
			SetSortButtonEnable(m_sort_buttons[i],type ,i);
		}
		m_sort_grid.repositionNow = true;
		SetSortOrder(type);
	}

	/// <summary>
	/// Sets the sort button enable.
	/// </summary>
	/// <param name="button">Button.</param>
	/// <param name="type">Type.</param>
	/// <param name="index">Index.</param>
	protected virtual void SetSortButtonEnable(SortCategoryButton button,SelectType type,int index)
	{
		//１番目のソートの素ッポだけは使えなくする
		if(type == SelectType.Sort1)
		{
			// Sort1's "not set" entry is greyed out and disabled, so the first slot always keeps a
			// real category.
			if(index == 0)
			{
				button.Button_Enable(false);
				button.SetTextColor( Color.gray );
				return;
			}
		}

		//2番目以降の素ッポは使える
		if(type == SelectType.Sort2 || type == SelectType.Sort3)
		{
			if(index == 0)
			{
				button.Button_Enable(true);
				button.SetTextColor( Color.white );
				return;
			}
		}
		//ソートのカテゴリに被りがあれば使用不可
		foreach(var key in m_sort_condition_dic.Keys)
		{
			// Disables a category that another slot already uses: if Sort1 holds 3, then button 3
			// is disabled while Sort2 or Sort3 is being edited.
			if(key == type)continue;
			if( m_sort_condition_dic[key] == index )
			{
				button.Button_Enable(false);
				return;
			}
		}
		button.Button_Enable(true);
	}

	private void SetSortOrder(SelectType type)
	{
		// Order values other than 0 or 1 leave both toggles as they are.
		var order = m_sort_order_dic[type];
		if(order == 0)//昇順
		{
			m_up_order_toggle.value = true;
		}else if(order == 1)//降順
		{
			m_dowon_order_toggle.value = true;
		}
	}

	protected virtual string GetSortText(string key)
	{
		return key;
	}

	/// <summary>
	/// 条件を保存
	/// </summary>
	protected virtual void SaveConditionList()
	{
		// Writes the filter flags, the sort indices and the orders, then flushes PlayerPrefs to
		// disk.
		SaveFilterCondition();
		SaveSortCondition();
		SaveSortOrder();
		PlayerPrefs.Save();
	}

	/// <summary>
	/// These build the keys KeyName + "Filter", KeyName + "Sort1" and so on, and KeyName +
	/// "_SORT_ORDER" + the slot name, so each subclass stores its settings separately.
	/// </summary>
	private string FilterKey()
	{
		return KeyName + SelectType.Filter.ToString();
	}
	private string SortKey(SelectType type)
	{
		return KeyName + type.ToString();
	}
	private string SortOrderKey(SelectType type)
	{
		return KeyName + "_SORT_ORDER" + type.ToString();
	}

	private void SaveFilterCondition()
	{
		// Saves one character per button: buttons that are on, off, on give "101".
		var num = FilterButtons.Length;
		string strSave = string.Empty;
		for( var i=0;i<num;i++)
		{
			strSave += FilterButtons[i].ToggleValue ? "1" : "0";
		}
		var keyFilter = FilterKey();
		PlayerPrefs.SetString(keyFilter, strSave);
	}
	private void SaveSortCondition()
	{
		foreach(var type in m_sort_condition_dic.Keys)
		{
			var key = SortKey(type);
			PlayerPrefs.SetInt(key, m_sort_condition_dic[type]);
		}
	}

	private void SaveSortOrder()
	{
		foreach(var type in m_sort_order_dic.Keys)
		{
			var key = SortOrderKey(type);
			PlayerPrefs.SetInt(key, m_sort_order_dic[type]);
		}
	}

	/// <summary>
	/// 条件を読み込む
	/// </summary>
	/// <returns>The condition list.</returns>
	protected Dictionary<int,bool> LoadFilterConditionList(int length)
	{
		// Reads the string written by SaveFilterCondition: the saved "10" with length 3 gives
		// {0:true, 1:false, 2:false}.
		string condition_string = string.Empty;
		var keyFilter = FilterKey();
		if(PlayerPrefs.HasKey(keyFilter))
		{
			condition_string = PlayerPrefs.GetString(keyFilter);
		}

		Dictionary<int,bool> dic = new Dictionary<int, bool>();

		// During the tutorial, the saved flags are ignored and every filter starts off.
		bool is_tutorial = TutorialManager.IsTutorial;

		for(var i = 0; i < length; i++)
		{
			if(is_tutorial){
				dic.Add(i,false);
			}else{
				if(i < condition_string.Length)
				{
					dic.Add(i,condition_string.Substring(i,1) == "1");
				}else{
					dic.Add(i,false);
				}
			}
		}
		return dic;
	}

	protected Dictionary<SelectType,int>LoadSortConditionList()
	{
		Dictionary<SelectType,int> result_dic = new Dictionary<SelectType, int>();
		for( int i=0;i<System.Enum.GetValues(typeof(SelectType)).Length;i++)
		{
			if( (SelectType)i == SelectType.Filter ) continue;
			result_dic.Add((SelectType)i,LoadSortCondition((SelectType)i));
		}
		return result_dic;
	}
	/// <summary>
	/// Without a saved value, Sort1 starts at index 1, the first real key, and the other slots
	/// start at 0, which is "not set".
	/// </summary>
	protected int LoadSortCondition(SelectType type)
	{
		var key_sort = SortKey(type);
		if(PlayerPrefs.HasKey(key_sort))
		{
			return PlayerPrefs.GetInt(key_sort);
		}else{
			if(type == SelectType.Sort1)
			{
				return 1;
			}
		}
		return 0;
	}

	protected Dictionary<SelectType,int>LoadSortOrderList()
	{
		Dictionary<SelectType,int> result_dic = new Dictionary<SelectType, int>();
		for( int i=0;i<System.Enum.GetValues(typeof(SelectType)).Length;i++)
		{
			if( (SelectType)i == SelectType.Filter ) continue;
			result_dic.Add((SelectType)i,LoadSortOrder((SelectType)i));
		}
		return result_dic;
	}
	/// <summary>
	/// Without a saved value, the order defaults to 0, which is ascending.
	/// </summary>
	protected int LoadSortOrder(SelectType type)
	{
		var key_sort_order = SortOrderKey(type);
		if(PlayerPrefs.HasKey(key_sort_order))
		{
			return PlayerPrefs.GetInt(key_sort_order);
		}
		return 0;
	}

	/// <summary>
	/// Searches upward from 1 for a toggle group number that no UIToggle uses yet: if groups 1 and
	/// 2 are in use, it returns 3.
	/// </summary>
	private int GetUnusedToggleGroup()
	{
		int group_index = 1;//すでに使われるんでは
		while(true)
		{
			bool is_toggle_exists = false;
			foreach(var toggle in UIToggle.list)
			{
				if(toggle.group == group_index)
				{
					is_toggle_exists = true;
					break;
				}
			}
			if(is_toggle_exists)
			{
				group_index++;
			}else{
				break;
			}
		}
		return group_index;
	}
}
