/*
 * HeroListRest is a HeroList whose mode is fixed by m_type. In DORMITORY it lists the player's
 * heroes and picks some to send to rest, and in REST it lists the resting heroes and picks some to
 * bring back. Awake builds the sort, filter and selection objects and loads saved conditions.
 * Setup stores the send and icon callbacks and calls Reset, which rebuilds the filtered, sorted
 * list and sets select_max from the free space on the receiving side. SelectOptionRest numbers the
 * picks in click order, and every accepted click refreshes the send label to "selected/max".
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class HeroListRest : HeroList
{
	[SerializeField]
	HeroListWindowNewRest.RestState m_type;

	[SerializeField]
	UIEventListener m_send_button;

	[SerializeField]
	UILabel m_send_button_text;

	[SerializeField]
	HeroListRest m_partner;

	[SerializeField]
	GameObject m_spinner;

	[SerializeField]
	private UILabel m_sort_button_label;

	[SerializeField]
	private UIButton m_sort_button;

	SelectOptionRest m_select_opt_rest;

	Action<HeroIcon, HeroListWindowNewRest.RestState> IconClicked;

	Action SendClicked;

	/// <summary>
	/// select_max is -1 from Awake until Reset computes it.
	/// </summary>
	int select_max;

	bool is_setuped;

	public int SelectMax
	{
		get{ return select_max; }
		set{ select_max = value; }
	}

	public UIEventListener SendButton
	{
		get{ return m_send_button; }
		set{ m_send_button = value; }
	}

	public UILabel SendButtonText
	{
		get{ return m_send_button_text; }
		set{ m_send_button_text = value; }
	}

	public SelectOptionRest SelectOpt
	{
		get{ return m_select_opt_rest; }
	}

	protected override void Awake()
	{
        m_sort_list = new SortListHero();
        m_sort_hero = new SortHero();
        m_sorthero_condition = new SortHero.SortHeroCondition[3];
        m_filter = new SortieFilterHero();
        m_select_opt_rest = new SelectOptionRest();
        m_select_opt_rest.OnAwake();
        Initialize();

        UnableSelectRentalHero = false;

		select_max = -1;

		m_send_button.gameObject.GetComponent<UIButton>().isEnabled = false;
		m_send_button.onClick = OnClicked_Send;

		switch(m_type)
		{
		case HeroListWindowNewRest.RestState.DORMITORY:
			// The label starts as the title plus a newline; SetSendButtonText later replaces it
			// with the title and the count.
			m_send_button_text.text = Localization.Get("REST_SEND_TITLE")+"\n";
			break;
		case HeroListWindowNewRest.RestState.REST:
			m_send_button_text.text = Localization.Get("REST_DORMITORY_SEND_TITLE")+"\n";
			break;
		}

        //Sort&filter 初期化

        //ソート,フィルタのロード
        SortHero.LoadConditionList(m_key, ref m_sorthero_condition);
        m_filter.Init();
        // Colour entries 1 to 4, type entries 1 to 11 and rarity entries 0 to 6 are enabled before
        // the saved filter is loaded; index 0 of colour and type keeps whatever Init set.
        for (int i = 1; i < 5; ++i)
        {
            m_filter.m_filter_color[i].set_enable(true);
        }
        for (int i = 1; i < 12; ++i)
        {
            m_filter.m_filter_type[i].set_enable(true);
        }
        for (int i = 0; i < 7; ++i)
        {
            m_filter.m_filter_rarity[i].set_enable(true);
        }
        m_filter.LoadConditionList(m_key);

        // is_setuped stays false until Setup, so OnEnable doesn't refresh a scroll that has no
        // list yet.
        is_setuped = false;
	}

	public void Initialize()
	{
		m_select_opt_rest.Initialize();
		m_sort_condition = -1;
	}

	public void Setup(Action send_clicked, Action<HeroIcon, HeroListWindowNewRest.RestState> icon_clicked=null)
	{
		//Item Initialize
		Initialize();

		m_sort_list = new SortListHero();

		// A null icon_clicked keeps the callback stored earlier instead of clearing it.
		if(icon_clicked!=null) IconClicked = icon_clicked;
		SendClicked = send_clicked;

		//Setup
		Reset();

		is_setuped = true;
	}

	public void Reset(bool is_keep_select = false)
	{
        SetHeroCount();

        ListHero();

		// Reset(true) keeps the current selection and select_max; only the count and the list are
		// rebuilt.
		if(!is_keep_select)
		{
			m_select_opt_rest.OnClearClicked(gameObject);
		}

		switch(m_type)
		{
		case HeroListWindowNewRest.RestState.DORMITORY:
			if(RestHeroManager.is_loaded)
			{
				m_send_button.gameObject.SetActive(true);

				if(!is_keep_select)
				{
					// DORMITORY caps picks by free rest slots: with rest_max 10, 7 resting and a
					// define limit of 5, this gives 3; with 12 resting, -2 clamps to 0. Nothing
					// here runs until RestHeroManager.is_loaded.
					select_max = (int)Mathf.Clamp((float)(UserDataManager.Param.rest_max - RestHeroManager.m_solder_list.Count),0,BaseDataManager.GetDefineData(DefineDataType.REST_SELECTING_MAX));
					SetSendButtonText();
					m_select_opt_rest.SetSelectOpt(m_heros, select_max);
				}
			}
			break;
		case HeroListWindowNewRest.RestState.REST:
			m_send_button.gameObject.SetActive(true);

			if(!is_keep_select)
			{
				// REST caps picks by free roster space: with hero_max 100 and 98 heroes the result
				// is 2, if the define limit allows it.
				select_max = (int)Mathf.Clamp((float)(UserDataManager.Param.hero_max - UserDataManager.Heroes.Count),0,BaseDataManager.GetDefineData(DefineDataType.REST_SELECTING_MAX));
				SetSendButtonText();
				m_select_opt_rest.SetSelectOpt(m_heros, select_max);
			}
			break;
		}
	}

	void OnClicked_Send(GameObject obj)
	{
		// Setup must have stored a send callback before this button is clicked.
		SendClicked();
	}

	public void SetSendButtonText()
	{
		switch(m_type)
		{
		case HeroListWindowNewRest.RestState.DORMITORY:
			m_send_button_text.text = Localization.Get("REST_SEND_TITLE");
			break;
		case HeroListWindowNewRest.RestState.REST:
			m_send_button_text.text = Localization.Get("REST_DORMITORY_SEND_TITLE");
			break;
		}

		// The count line reads, for example, "2/3": picks so far over select_max.
		m_send_button_text.text += "\n"+m_select_opt_rest.m_selected_heros.Count+"/"+select_max;
	}

	protected override void SetHeroCount()
	{
		string format = Localization.Get("HERO_LIST_HERO_COUNT");

        // DORMITORY shows the roster against hero_max, and REST shows the resting heroes against
        // rest_max.
        if (m_type == HeroListWindowNewRest.RestState.DORMITORY)
        {
            m_hero_count.text = string.Format(format, UserDataManager.Heroes.Count,
                                              UserDataManager.Param.hero_max);
        }
        else
        {
            m_hero_count.text = string.Format(format, RestHeroManager.m_solder_list.Count,
                                              UserDataManager.Param.rest_max);
        }

        m_hero_count.gameObject.SetActive(true);
	}

	/// <summary>
	/// The list is rebuilt and the selection always cleared, as in Reset, but select_max, the label
	/// and the send button's visibility are left unchanged.
	/// </summary>
	public void SetSendButton()
	{
		SetHeroCount();

		ListHero();
		m_select_opt_rest.OnClearClicked(gameObject);

		switch(m_type)
		{
		case HeroListWindowNewRest.RestState.DORMITORY:
			if(RestHeroManager.is_loaded)
			{
				m_select_opt_rest.SetSelectOpt(m_heros, (int)Mathf.Clamp((float)(UserDataManager.Param.rest_max - RestHeroManager.m_solder_list.Count),0,BaseDataManager.GetDefineData(DefineDataType.REST_SELECTING_MAX)));
			}
			break;
		case HeroListWindowNewRest.RestState.REST:
			m_select_opt_rest.SetSelectOpt(m_heros, (int)Mathf.Clamp((float)(UserDataManager.Param.hero_max - UserDataManager.Heroes.Count),0,BaseDataManager.GetDefineData(DefineDataType.REST_SELECTING_MAX)));
			break;
		}
	}

	protected override void ListHero()
	{
		// The existing list object is reused, so other holders of m_heros see the new contents.
		if(m_heros==null) m_heros = new List<HeroList.HeroListIcon>();
		else m_heros.Clear();

		IEnumerable<SvUserHeroData> hero_list;

		if(m_type == HeroListWindowNewRest.RestState.REST)
		{
			// REST copies the resting heroes into a new list and hides the spinner.
			List<SvUserHeroData> list = new List<SvUserHeroData>();

			foreach(var d in RestHeroManager.Get_UserHeroDatas())
			{
				list.Add(d);
			}
			hero_list = list;
			m_spinner.SetActive(false);
		}
		else if(m_type == HeroListWindowNewRest.RestState.DORMITORY)
		{
			hero_list = UserDataManager.Heroes.Values;
		}
		else
		{
			// Any other m_type has no source list and throws.
			throw new System.InvalidOperationException("m_typeが" +m_type +"の時にこの関数は使えません。");
		}

		foreach(var hero in hero_list)
		{

			//リストに追加
			var icon = new HeroListIcon();
            icon.UserData = hero;
            //Sort&Filter適用
            if (!m_filter.ScreeningHero(hero))
            {
                continue;
            }
            icon.eventClicked = OnHeroClicked;
            icon.SelectMode = HeroIcon.Marker.Multi;
            m_heros.Add(icon);

		}

		Sort ();
		DynamicScroll.Initialize(m_heros.Count, ScrollInEvent, ScrollOutEvent, 0, ScrollInEvent);
	}

	protected override void ScrollInEvent(int index, Transform parent)
	{
		// The link is cleared first, so a slot whose parent has no HeroIcon leaves the entry with
		// no icon.
		m_heros[index].icon = null;

		if(parent.childCount > 0)
		{
			var icon = parent.GetComponent<HeroIcon>();
			if(icon != null)
			{
				icon.RentalVisible = true;

                icon.gameObject.SetActive(false);
                icon.gameObject.SetActive(true);

                icon.SetHero(
                    m_heros[index].UserData,
                    m_heros[index].IsAwoken,
                    HeroUtil.GetEventEffectValue_ItemDrop(m_heros[index].UserData.hero_id),
                    HeroUtil.GetEventEffectValue_Exp(m_heros[index].UserData.hero_id)
                );
				// Selection mode and number are copied from the entry into the recycled icon, so
				// reused icons show the current numbering.
				icon.SelectMode = m_heros[index].SelectMode;
				icon.SelectedNum = m_heros[index].SelectedNum;
				icon.eventClicked = OnIconClicked;

				//出稼ぎ状態を反映
				if(m_type == HeroListWindowNewRest.RestState.DORMITORY)
				{
					// In DORMITORY the icon gets the HeroRest unable-select extension.
					icon.Extend_UnableSelect(HeroIconExtend_UnableSelect.Situation.HeroRest);
				}

				m_heros[index].icon = icon;
			}
		}
	}

	protected override void OnHeroClicked(HeroListIcon hero)
	{
		// The select sound plays for an unselected hero and the cancel sound for a selected one.
		// The callback and the label refresh run only when a callback is set and the entry has a
		// visible icon.
		if(hero.SelectedNum == 0)
		{
			SeManager.PlaySelect();
		}
		else
		{
			SeManager.PlayCancel();
		}
		if(IconClicked != null && hero.icon != null)
		{
			IconClicked.Invoke(hero.icon, m_type);
			SetSendButtonText();
		}
	}

	void OnEnable()
	{
		if(is_setuped)
		{
			DynamicScroll.RefreshItem();
		}
	}

	public void SetSortButtonLabel()
	{
		m_sort_button_label.text = Localization.Get("SORT_SETTING_SORT") + "\n";
		if(m_filter.IsActiveFilter())
		{
			m_sort_button_label.text += Localization.Get("FILTER_ON");
			m_sort_button.normalSprite = "common_button_28";
		}
		else
		{
			m_sort_button_label.text += Localization.Get("FILTER_OFF");
			m_sort_button.normalSprite = "common_button_27";
		}
	}

	/// <summary>
	/// After a rebuild the selection still holds the old entry objects. Each one is matched to the
	/// new list by UserData with ==, numbered by its place in the selection, and replaced by the
	/// new entry. The result is the m_heros index of the last matched pick, or -1 if none matched.
	/// For example, with picks [A,B] and B at index 5, B becomes 2 and the result is 5.
	/// </summary>
	public int ReNumberHero()
	{
		int last_index = -1;
		for(int i = 0; i < m_select_opt_rest.m_selected_heros.Count; ++i)
		{
			HeroListIcon selected = m_select_opt_rest.m_selected_heros[i];
			for(int j = 0; j < m_heros.Count; ++j)
			{
				HeroListIcon hero = m_heros[j];
				if(hero.UserData == selected.UserData)
				{
					hero.SelectMode = HeroIcon.Marker.Multi;
					hero.SelectedNum = i + 1;
					m_select_opt_rest.m_selected_heros[i] = m_heros[j];
					last_index = j;
					break;
				}
			}
		}
		return last_index;
	}

	[Serializable]
	public class SelectOptionRest : HeroList.SelectOption
	{
		public bool OnIconClicked(HeroIcon icon)
		{
			HeroListIcon hero = m_heros.Find((item)=>{
				return item.UserData.user_hero_id == icon.UserData.user_hero_id;
			});
			return OnIconClicked(hero);
		}

		public bool OnIconClicked(HeroListIcon hero)
		{
			// A limit of 0 refuses every click.
			if(m_select_max == 0)
			{
				return false;
			}

			// Clicking a picked hero unpicks it and renumbers the rest: [A1,B2,C3] minus B gives
			// A1,C2.
			if(0 < hero.SelectedNum)
			{
				hero.SelectedNum = 0;
				m_selected_heros.Remove(hero);
				for(int i = 0; i < m_selected_heros.Count; ++i)
				{
					m_selected_heros[i].SelectedNum = i + 1;
				}
				return false;
			}

			// When the selection is full, the newest pick is dropped to make room: with a limit of
			// 2 and [A,B], clicking C gives [A,C], and C gets number 2.
			if(m_select_max <= m_selected_heros.Count)
			{
				HeroListIcon last = m_selected_heros[m_selected_heros.Count - 1];
				last.SelectedNum = 0;
				m_selected_heros.RemoveAt(m_selected_heros.Count - 1);
			}

			m_selected_heros.Add(hero);
			hero.SelectedNum = m_selected_heros.Count;
			return true;
		}

		public void OnClearClicked(GameObject go)
		{
			// Numbers are reset before the list is emptied, so no entry keeps a stale badge.
			foreach(var hero in m_selected_heros)
			{
				hero.SelectedNum = 0;
			}
			m_selected_heros.Clear();
		}
	}
}
