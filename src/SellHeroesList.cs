/*
 * Lists the user's heroes so some can be picked to sell, up to 50 at a time. Awake builds the sort
 * and filter objects, enables ranges of colour, type and rarity filters, and then loads the saved
 * conditions over them. Setup stores the click callback, and Reset rebuilds the filtered list,
 * clears the selection and sets the selection limit once RestHeroManager has loaded.
 * SelectOptionSellHeroes keeps the selection in order and numbers the icons from 1. ReNumberHero
 * points the selection at the rebuilt list entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SellHeroesList : HeroList
{
	/// <summary>
	/// The selection limit passed to SetSelectOpt and the total shown in the count label.
	/// </summary>
	private const int MAXIMUM_NUMBER_OF_SOLD_AT_ONECE = 50;

	[Serializable]
	public class SelectOptionSellHeroes : HeroList.SelectOption
	{
		public Action ActiveSellButtonAction;

		/// <summary>
		/// Finds the list entry for a clicked icon by user_hero_id and toggles it.
		/// </summary>
		public bool OnIconClicked(HeroIcon icon)
		{
			HeroList.HeroListIcon target = m_heros.Find((HeroList.HeroListIcon a) => a.UserData.user_hero_id == icon.UserData.user_hero_id);
			return this.OnIconClicked(target);
		}

		/// <summary>
		/// Toggles a hero in the ordered selection and returns true only when it gets added.
		/// Removing one renumbers the rest; for example, A1 B2 C3 minus B becomes A1 C2. When the
		/// selection is full, the last selected hero is dropped to make room. A limit of 0 blocks
		/// all selection.
		/// </summary>
		public bool OnIconClicked(HeroList.HeroListIcon hero)
		{
			if (this.m_select_max == 0)
			{
				return false;
			}
			if (0 < hero.SelectedNum)
			{
				hero.SelectedNum = 0;
				this.m_selected_heros.Remove(hero);
				for (int i = 0; i < this.m_selected_heros.Count; i++)
				{
					this.m_selected_heros[i].SelectedNum = i + 1;
				}
				return false;
			}
			if (this.m_select_max <= this.m_selected_heros.Count)
			{
				HeroList.HeroListIcon last_hero = this.m_selected_heros[this.m_selected_heros.Count - 1];
				last_hero.SelectedNum = 0;
				this.m_selected_heros.RemoveAt(this.m_selected_heros.Count - 1);
			}
			this.m_selected_heros.Add(hero);
			hero.SelectedNum = this.m_selected_heros.Count;
			if (this.m_selected_heros.Count > 0 && this.ActiveSellButtonAction != null)
			{
				this.ActiveSellButtonAction();
			}
			return true;
		}

		/// <summary>
		/// Zeroes every selected icon's number before emptying the list, so no icon keeps a stale
		/// badge.
		/// </summary>
		public void OnClearClicked(GameObject go)
		{
			for (int i = 0; i < this.m_selected_heros.Count; i++)
			{
				HeroList.HeroListIcon selected_hero = this.m_selected_heros[i];
				selected_hero.SelectedNum = 0;
			}
			this.m_selected_heros.Clear();
		}
	}

	private SellHeroesList.SelectOptionSellHeroes selectOptionSellHeroes;

	private Action<HeroIcon> IconClicked;

	private int maximumNumberOfSold;

	private bool is_setuped;

	public int MaximumNumberOfSold
	{
		get
		{
			return this.maximumNumberOfSold;
		}
	}

	public SellHeroesList.SelectOptionSellHeroes SelectOpt
	{
		get
		{
			return this.selectOptionSellHeroes;
		}
	}

	protected override void Awake()
	{
		this.m_sort_list = new SortListHero();
		this.m_sort_hero = new SortHero();
		this.m_sorthero_condition = new SortHero.SortHeroCondition[HeroList.SORT_CONDITION_NUM];
		this.m_filter = new SortieFilterHero();
		this.selectOptionSellHeroes = new SellHeroesList.SelectOptionSellHeroes();
		this.selectOptionSellHeroes.OnAwake();
		this.Initialize();
		base.UnableSelectRentalHero = false;
		// Stays -1 until Reset runs with RestHeroManager loaded.
		this.maximumNumberOfSold = -1;
		SortHero.LoadConditionList(this.m_key, ref this.m_sorthero_condition);
		this.m_filter.Init();
		for (int i = 1; i < 5; i++)
		{
			this.m_filter.m_filter_color[i].set_enable(true);
		}
		for (int j = 1; j < 12; j++)
		{
			this.m_filter.m_filter_type[j].set_enable(true);
		}
		for (int k = 0; k < 7; k++)
		{
			this.m_filter.m_filter_rarity[k].set_enable(true);
		}
		// Loaded after the enable loops, so the saved conditions take precedence over those
		// defaults.
		this.m_filter.LoadConditionList(this.m_key);
		this.is_setuped = false;
	}

	public void Initialize()
	{
		this.selectOptionSellHeroes.Initialize();
		this.m_sort_condition = -1;
	}

	public void Setup(Action<HeroIcon> icon_clicked)
	{
		this.Initialize();
		this.m_sort_list = new SortListHero();
		// A null callback keeps any previously set IconClicked.
		if (icon_clicked != null)
		{
			this.IconClicked = icon_clicked;
		}
		this.Reset(false);
		this.is_setuped = true;
	}

	/// <summary>
	/// With is_keep_select true, the selection and the limit are left as they are and only the list
	/// and count are rebuilt.
	/// </summary>
	public void Reset(bool is_keep_select = false)
	{
		this.SetHeroCount();
		this.ListHero();
		if (!is_keep_select)
		{
			this.selectOptionSellHeroes.OnClearClicked(base.gameObject);
		}
		if (RestHeroManager.is_loaded && !is_keep_select)
		{
			this.maximumNumberOfSold = MAXIMUM_NUMBER_OF_SOLD_AT_ONECE;
			this.SetSendButtonText();
			this.selectOptionSellHeroes.SetSelectOpt(this.m_heros, this.maximumNumberOfSold);
		}
	}

	public void SetSendButtonText()
	{
		string format = Localization.Get("SELL_HEROES_LIST_HERO_COUNT");
		this.m_hero_count.text = string.Format(format, this.selectOptionSellHeroes.m_selected_heros.Count, MAXIMUM_NUMBER_OF_SOLD_AT_ONECE);
	}

	protected override void SetHeroCount()
	{
		string format = Localization.Get("SELL_HEROES_LIST_HERO_COUNT");
		this.m_hero_count.text = string.Format(format, this.selectOptionSellHeroes.m_selected_heros.Count, MAXIMUM_NUMBER_OF_SOLD_AT_ONECE);
	}

	/// <summary>
	/// Reuses or creates m_heros and keeps only heroes that pass the filter. It then sorts them and
	/// restarts the dynamic scroll with the new count.
	/// </summary>
	protected override void ListHero()
	{
		if (this.m_heros == null)
		{
			this.m_heros = new List<HeroList.HeroListIcon>();
		}
		else
		{
			this.m_heros.Clear();
		}
		foreach (SvUserHeroData user_hero in UserDataManager.Heroes.Values)
		{
			HeroList.HeroListIcon heroListIcon = new HeroList.HeroListIcon();
			heroListIcon.UserData = user_hero;
			if (this.m_filter.ScreeningHero(user_hero))
			{
				heroListIcon.eventClicked = new Action<HeroList.HeroListIcon>(this.OnHeroClicked);
				heroListIcon.SelectMode = HeroIcon.Marker.Multi;
				this.m_heros.Add(heroListIcon);
			}
		}
		this.Sort();
		this.DynamicScroll.Initialize(this.m_heros.Count, new Action<int, Transform>(this.ScrollInEvent), new Action<int, Transform>(this.ScrollOutEvent), 0, new Action<int, Transform>(this.ScrollInEvent));
	}

	protected override void ScrollInEvent(int index, Transform parent)
	{
		// Cleared first so an entry points to an icon only while a visible slot is bound to it.
		this.m_heros[index].icon = null;
		if (parent.childCount > 0)
		{
			HeroIcon hero_icon = parent.GetComponent<HeroIcon>();
			if (hero_icon != null)
			{
				hero_icon.RentalVisible = true;
				hero_icon.gameObject.SetActive(false);
				hero_icon.gameObject.SetActive(true);

				hero_icon.SetHero(this.m_heros[index].UserData, this.m_heros[index].IsAwoken,
					HeroUtil.GetEventEffectValue_ItemDrop(this.m_heros[index].UserData.hero_id, false),
					HeroUtil.GetEventEffectValue_Exp(this.m_heros[index].UserData.hero_id, false));
				hero_icon.SelectMode = this.m_heros[index].SelectMode;
				hero_icon.SelectedNum = this.m_heros[index].SelectedNum;
				hero_icon.eventClicked = new Action<IconBase>(this.OnIconClicked);
				hero_icon.Extend_UnableSelect(HeroIconExtend_UnableSelect.Situation.SellHeroes);
				this.m_heros[index].icon = hero_icon;
			}
		}
	}

	/// <summary>
	/// Plays the select sound for an unselected hero and the cancel sound otherwise. The callback
	/// runs only when an icon is currently bound.
	/// </summary>
	protected override void OnHeroClicked(HeroList.HeroListIcon hero)
	{
		if (hero.SelectedNum == 0)
		{
			SeManager.PlaySelect();
		}
		else
		{
			SeManager.PlayCancel();
		}
		if (this.IconClicked != null && hero.icon != null)
		{
			this.IconClicked(hero.icon);
			this.SetSendButtonText();
		}
	}

	private void OnEnable()
	{
		// Before Setup there is no list to refresh.
		if (this.is_setuped)
		{
			this.DynamicScroll.RefreshItem();
		}
	}

	/// <summary>
	/// Replaces each selected entry with the m_heros entry whose UserData compares equal, and sets
	/// its number to its selection position plus 1. Returns the list index of the last match, or -1
	/// when nothing matches. Selected entries with no match are kept unchanged.
	/// </summary>
	public int ReNumberHero()
	{
		int result = -1;
		for (int i = 0; i < this.selectOptionSellHeroes.m_selected_heros.Count; i++)
		{
			HeroList.HeroListIcon selected_hero = this.selectOptionSellHeroes.m_selected_heros[i];
			for (int j = 0; j < this.m_heros.Count; j++)
			{
				HeroList.HeroListIcon hero = this.m_heros[j];
				if (hero.UserData == selected_hero.UserData)
				{
					hero.SelectMode = HeroIcon.Marker.Multi;
					hero.SelectedNum = i + 1;
					this.selectOptionSellHeroes.m_selected_heros[i] = this.m_heros[j];
					result = j;
					break;
				}
			}
		}
		string format = Localization.Get("SELL_HEROES_LIST_HERO_COUNT");
		this.m_hero_count.text = string.Format(format, this.selectOptionSellHeroes.m_selected_heros.Count, MAXIMUM_NUMBER_OF_SOLD_AT_ONECE);
		return result;
	}
}
