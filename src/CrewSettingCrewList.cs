/*
 * Builds a filtered, sorted list of per-crew entries from UserDataManager.Crews, shows it through
 * a recycling dynamic scroll, and a nested helper tracks the picked entries in selection order.
 * Sort rebuilds the list and hands its count and the scroll-in and scroll-out handlers to the
 * scroll, which binds a reused CrewIcon to an entry only while that entry is visible. A click
 * travels from the bound icon through OnIconClicked to the entry's eventClicked and on to
 * OnCrewClicked. From there it reaches the selection helper and then the callback given to Setup.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class CrewSettingCrewList : MonoBehaviour {

	/// <summary>
	/// Keeps a crew's display state apart from any widget; each setter stores the value and
	/// forwards it only while an icon is bound, and ScrollInEvent reapplies it after recycling.
	/// </summary>
	public class CrewListIcon
	{
		public Action<CrewListIcon>	eventClicked; 
		public SvUserCrewData		UserData;
		public CrewIcon				icon;

		private CrewIcon.Marker	_select_mode;
		public CrewIcon.Marker	SelectMode
		{
			get { return _select_mode; }
			set
			{
				_select_mode = value;
				if ( icon != null ){
					icon.SelectMode = _select_mode;
				}
			}
		}

		/// <summary>
		/// 0 means unselected; any other value is the 1-based place in selection order.
		/// </summary>
		private int _selected_num;
		public int SelectedNum
		{
			get { return _selected_num; }
			set
			{
				_selected_num = value;
				if ( icon != null ){
					icon.SelectedNum = _selected_num;
				}
			}
		}

		private bool _selected_frame;
		public bool SelectedFrame
		{
			get { return _selected_frame; }
			set
			{
				_selected_frame = value;
				if ( icon != null ){
					icon.SetSelectFrame(_selected_frame);
				}
			}
		}
	}
	
	[SerializeField] CrewSelectOption m_select_opt;
	[SerializeField] UIScrollView m_scroll;
	[SerializeField] UIDynamicContent m_dynamic_scroll;

	Action<CrewListIcon>	IconClicked;

	List<CrewListIcon>	m_crews;

	SortListCrew		m_sort_list;
	SortieFilterCrew	m_filter;
	int[] 				m_sort_condition;
	int[]				m_sort_order;

	int[]	m_filter_condition;
	CrewSettingCrewPart.CrewFilterType	m_hero_set_filter;

	public List<CrewListIcon> Crews { get { return m_crews; } }
	public CrewSelectOption SelectOpt { get { return m_select_opt;}}
	public UIScrollView ScrollView { get { return m_scroll; } }

	/// <summary>
	/// OnAwake must come first, because Initialize clears the lists that OnAwake creates.
	/// </summary>
	void Awake()
	{
		m_select_opt.OnAwake();
		m_filter = new SortieFilterCrew ();
		m_filter.Init();
		
		Initialize();
	}


	public void Initialize()
	{
		m_select_opt.Initialize();
	}

	void RemoveItem( CrewIcon icon )
	{
		icon.SelectedNum = 0;
		icon.gameObject.SetActive(false);
		icon.transform.parent = m_scroll.transform;
	}

	/// <summary>
	/// A null callback keeps the one registered earlier. Once Sort has built m_crews, the helper
	/// shares that same list and every entry gets single-select markers.
	/// </summary>
	public void Setup( Action<CrewListIcon> icon_clicked = null )
	{
		Initialize();

		if ( m_crews == null ) { m_crews = m_select_opt.m_crews; }
		m_select_opt.SetSelectOpt( m_crews, 1 );

		// クリックイベント登録
		if ( icon_clicked != null ) {
			this.IconClicked = icon_clicked ;
		}
	}

	/// <summary>
	/// Initialize empties the helper's list, which after Setup is m_crews itself; Sort then refills
	/// it using the cached filter, sort and hero-set settings.
	/// </summary>
	public void ResetCrewList()
	{
		Initialize();
		
		Sort( m_filter_condition, m_sort_condition, m_sort_order, m_hero_set_filter );
	}

	/// <summary>
	/// The entry is unbound first so that it stays unbound when the slot holds no CrewIcon;
	/// otherwise the stored mode, number and frame are copied onto the reused widget before it is
	/// bound.
	/// </summary>
	void ScrollInEvent(int index, Transform parent)
	{
		m_crews[index].icon = null;
		
		if(parent.childCount > 0){
			CrewIcon icon = parent.GetComponent<CrewIcon>();
			if(icon != null){
				icon.SetCrew( m_crews[index].UserData, true );
				icon.SelectMode = m_crews[index].SelectMode;
				icon.SelectedNum = m_crews[index].SelectedNum;
				icon.SetSelectFrame(m_crews[index].SelectedFrame);
				icon.eventClicked = OnIconClicked;
				m_crews[index].icon = icon;
			}
		}
	}
	
	/// <summary>
	/// Stops later setter calls on this entry from writing into a widget that now shows another
	/// crew.
	/// </summary>
	void ScrollOutEvent(int index, Transform parent)
	{
		m_crews[index].icon = null;
	}

	/// <summary>
	/// The current selection is dropped because it may exceed the new limit.
	/// </summary>
	public void ChangeSelectMax(bool is_max){
		if(is_max){
			int select_max = (int)BaseDataManager.GetDefineData (DefineDataType.CREW_SELLING_MAX);
			m_select_opt.SetSelectOpt(m_crews, select_max);
		}
		else{
			m_select_opt.SetSelectOpt(m_crews, 1);
		}
		m_select_opt.OnClearClicked(null);
	}
	/// <summary>
	/// Matches by user_crew_id rather than by widget, since widgets move between entries as the
	/// list scrolls.
	/// </summary>
	private void OnIconClicked(IconBase icon)
	{
		var crew_icon = (CrewIcon)icon;
		var icons = m_crews.Find(a => a.UserData.user_crew_id == crew_icon.UserData.user_crew_id);
		if (icons != null && icons.eventClicked != null) {
			icons.eventClicked(icons);
		}
	}

	/// <summary>
	/// In sell mode, a crew whose user_hero_id is a key of UserDataManager.Heroes is refused with a
	/// message, and neither the helper nor the Setup callback sees the click.
	/// </summary>
	void OnCrewClicked( CrewListIcon crew )
	{
		SeManager.PlaySelect();

		// 作戦設定中から設定された場合、選択不能
		bool can_select = true;
		if(CrewSettingWindow.Instance.CrewPart.SellPart.m_select_mode == CrewSellPart.SelectMode.Sell)
		{
			if(UserDataManager.Heroes.ContainsKey(crew.UserData.user_hero_id))
			{
				can_select = false;
				SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("CREW_SELL_CANT_SELECT_IN_SET_CREW"));
			}
		}

		if(can_select)
		{
			m_select_opt.OnIconClicked(crew);
			
			if ( IconClicked != null ) {
				IconClicked(crew);
			}
		}
	}

	
	/// <summary>
	/// The order matters: rebuild m_crews from the crews that pass both filters, drop the old
	/// selection, size the scroll, then sort and reset the scroll so it redraws in sorted order.
	/// With a null sort condition the list keeps the order of UserDataManager.Crews.Values and no
	/// reset happens.
	/// </summary>
	public void Sort( int[] filter_condition, int[] sort_condition, int[] sort_order, CrewSettingCrewPart.CrewFilterType hero_set_filter)
	{
		// フィルター検索条件の設定・変更
		m_filter_condition = filter_condition;
		m_filter.SetFilter(m_filter_condition);
		m_hero_set_filter = hero_set_filter;

		// 表示する艦隊リストの作成（フィルタリング）
		if ( m_crews == null ) {
			m_crews = new List<CrewListIcon>();
		} else {
			m_crews.Clear();
		}

		foreach(SvUserCrewData crew in UserDataManager.Crews.Values)
		{
			// 男装要素フィルター以外で除外判定
			if(HeroSetFilter(crew, hero_set_filter) == false) {
				continue;
			}

			var crew_param = new CrewListIcon();
			crew_param.UserData  = crew; 
			crew_param.eventClicked = OnCrewClicked;

			if(m_filter.ScreeningCrew(crew)) {
				m_crews.Add( crew_param );
			}
		}

		// 選択情報をリセット
		foreach ( CrewListIcon icon in m_select_opt.m_selected_crews ) {
			// Zeroing also clears the number on any icon that is still bound to an old entry.
			icon.SelectedNum = 0;
		}
		m_select_opt.m_selected_crews.Clear();

		// スクロール
		m_dynamic_scroll.Initialize(m_crews.Count, ScrollInEvent, ScrollOutEvent );

		// ソート
		if(m_sort_condition != sort_condition){
			m_sort_condition = sort_condition;
		}
		if(m_sort_order != sort_order){
			m_sort_order = sort_order;
		}

		if(m_sort_condition != null) {
			if(m_sort_list == null){
				m_sort_list = new SortListCrew();
			}
			
			// The conditions are handed to the comparer object before CompareFunc orders the
			// entries by their user data.
			m_sort_list.Sort(m_sort_condition, m_sort_order);

			m_crews.Sort(
				(CrewListIcon a,CrewListIcon b)=>{
					return m_sort_list.CompareFunc(a.UserData, b.UserData);
				}
			);
			
			m_dynamic_scroll.Reset(m_crews.Count);
		}
	}

	// 男装要素フィルター
	private bool HeroSetFilter(SvUserCrewData crew, CrewSettingCrewPart.CrewFilterType type)
	{
		// Unset keeps crews with user_hero_id 0 and Set keeps the rest; any other value keeps
		// none.
		switch(type)
		{
		case CrewSettingCrewPart.CrewFilterType.Unset:
			if(crew.user_hero_id == 0) {
				return true;
			}
			break;
		case CrewSettingCrewPart.CrewFilterType.Set:
			if(crew.user_hero_id != 0) {
				return true;
			}
			break;
		}
		return false;
	}
	
	[Serializable] public class CrewSelectOption
	{
		public Action				eventAccept;
		[HideInInspector] public List<CrewListIcon>	m_crews;
		[HideInInspector] public List<CrewListIcon>	m_selected_crews;
		Vector3						m_btn_center;
		public int					m_select_max;

		public void OnAwake()
		{
			m_crews = new List<CrewListIcon>();
			m_selected_crews = new List<CrewListIcon>();
		}

		public void Initialize()
		{
			m_crews.Clear();
		}
		
		/// <summary>
		/// A limit of 1 gives single markers; any other limit, 0 included, gives multi markers.
		/// </summary>
		public void SetSelectOpt( List<CrewListIcon>crews, int select_max )
		{
			m_crews = crews;

			m_select_max = select_max;
			foreach ( CrewListIcon crew in m_crews ) {
				if ( select_max == 1 ) {
					crew.SelectMode = CrewIcon.Marker.Single;
				} else {
					crew.SelectMode = CrewIcon.Marker.Multi;
				}
			}
		}

		public void OnClearClicked( GameObject go )
		{
			if(m_selected_crews != null && m_selected_crews.Count > 0){
				SeManager.PlayCancel();
			}

			foreach( CrewListIcon crew in m_selected_crews ) {
				crew.SelectedNum = 0;
			}
			m_selected_crews.Clear();
		}

		public void OnOkClicked( GameObject go ) {
			if ( eventAccept != null ) {
				SeManager.PlaySelect();
				eventAccept();
			}
		}

		public void OnIconClicked( CrewListIcon crew )
		{
			// 選択不可の時は処理しない
			if ( m_select_max == 0 ) {
				return;
			}

			// Deselecting renumbers the remaining picks: with A=1, B=2, C=3, clicking B leaves A=1
			// and C=2.
			if ( 0 < crew.SelectedNum ) {
				// 選択済みをクリックしたら選択解除
				crew.SelectedNum = 0;
				m_selected_crews.Remove( crew );
				
				// 削除した間を埋めるように、番号を再設置
				for ( int i = 0; i < m_selected_crews.Count; i++ ) {
					m_selected_crews[i].SelectedNum = i+1;
				}
				
			} else {
				// 未選択状態のものを選択
				
				if ( m_select_max <= m_selected_crews.Count ) {
					// 最大を超える場合は、一つ解除
					CrewListIcon icon = m_selected_crews[m_selected_crews.Count-1];
					// Example: with a limit of 3 and A, B, C chosen, clicking D unselects C and D
					// becomes 3; with a limit of 1 the click simply replaces the old pick.
					icon.SelectedNum = 0;
					m_selected_crews.RemoveAt(m_selected_crews.Count-1);
				}

				// 新しいものを詰める
				m_selected_crews.Add( crew );
				crew.SelectedNum = m_selected_crews.Count;
			}
		}
		
		/// <summary>指定された艦娘が選択済か検索する</summary>
		public int ConteinCrew( SvUserCrewData crew )
		{
			// Returns the 0-based place in selection order, or -1 when no selected entry has this
			// user_crew_id.
			for ( int i = 0; i < m_selected_crews.Count; i++ ) {
				if ( m_selected_crews[i].UserData.user_crew_id == crew.user_crew_id ) {
					return i;
				}
			}
			return -1;
		}
	}
}
