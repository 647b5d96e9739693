/*
 * Shows the player's owned heroes in a recycling scroll list, filtered and sorted by conditions
 * that can be loaded under m_key. ListHero turns every owned hero that passes the filter into a
 * HeroListIcon entry, sorts the entries and sizes the dynamic scroll. ScrollInEvent and
 * ScrollOutEvent bind and unbind HeroIcon objects as rows come into view. Icon clicks are mapped
 * back to their entry by user_hero_id and end in the optional callback given to Setup.
 * SelectOption shares the entry list and keeps a numbered selection of at most m_select_max
 * heroes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HeroList : MonoBehaviour
{
	/// <summary>
	/// Data entry for one listed hero; icon is non-null only while the dynamic scroll has a
	/// HeroIcon bound to this row.
	/// </summary>
	public class HeroListIcon
	{
		public Action<HeroList.HeroListIcon> eventClicked;

		public SvUserHeroData UserData;

		public HeroIcon icon;

		private HeroIcon.Marker _select_mode;

		private int _selected_num;

		public bool IsAwoken
		{
			get
			{
				return this.UserData != null && HeroUtil.IsAwoken(this.UserData.hero_id);
			}
		}

		public HeroIcon.Marker SelectMode
		{
			get
			{
				return this._select_mode;
			}
			// Selection state lives on the entry and is pushed to the bound icon, so it survives
			// icons being recycled.
			set
			{
				this._select_mode = value;
				if (this.icon != null)
				{
					this.icon.SelectMode = this._select_mode;
				}
			}
		}

		public int SelectedNum
		{
			get
			{
				return this._selected_num;
			}
			set
			{
				this._selected_num = value;
				if (this.icon != null)
				{
					this.icon.SelectedNum = this._selected_num;
				}
			}
		}
	}

	[Serializable]
	public class SelectOption
	{
		public Action eventAccept;

		[HideInInspector]
		public List<HeroList.HeroListIcon> m_heros;

		[HideInInspector]
		public List<HeroList.HeroListIcon> m_selected_heros;

		private Vector3 m_btn_center;

		/// <summary>
		/// At 0, clicks do not change the selection. At 1 the Single marker is used; any other
		/// value uses Multi.
		/// </summary>
		protected int m_select_max;

		public enum Filter
		{
			None,
			Lock
		}

		public void OnAwake()
		{
			this.m_heros = new List<HeroList.HeroListIcon>();
			this.m_selected_heros = new List<HeroList.HeroListIcon>();
		}

		public void Initialize()
		{
			// After SetSelectOpt this is the same List instance the owner passed in, so clearing
			// it also empties the owner's list.
			this.m_heros.Clear();
		}

		public void SetSelectOpt(List<HeroList.HeroListIcon> heros, int select_max)
		{
			this.m_heros = heros;
			this.m_select_max = select_max;
			foreach (HeroList.HeroListIcon hero in this.m_heros)
			{
				if (select_max == 1)
				{
					hero.SelectMode = HeroIcon.Marker.Single;
				}
				else
				{
					hero.SelectMode = HeroIcon.Marker.Multi;
				}
			}
		}

		public void OnClearClicked(GameObject go)
		{
			SeManager.PlayCancel();
			foreach (HeroList.HeroListIcon hero in this.m_selected_heros)
			{
				hero.SelectedNum = 0;
			}
			this.m_selected_heros.Clear();
		}

		public void OnOkClicked(GameObject go)
		{
			if (this.eventAccept != null)
			{
				SeManager.PlaySelect();
				this.eventAccept();
			}
		}

		public void OnIconClicked(HeroIcon icon)
		{
			HeroList.HeroListIcon hero = this.m_heros.Find((HeroList.HeroListIcon a) => a.UserData.user_hero_id == icon.UserData.user_hero_id);
			this.OnIconClicked(hero);
		}

		/// <summary>
		/// Selection numbers are 1-based positions in m_selected_heros, with 0 meaning unselected.
		/// </summary>
		public void OnIconClicked(HeroList.HeroListIcon hero)
		{
			if (this.m_select_max == 0)
			{
				return;
			}
			// Deselecting renumbers the rest, so removing A from [A1, B2, C3] leaves [B1, C2].
			if (0 < hero.SelectedNum)
			{
				hero.SelectedNum = 0;
				this.m_selected_heros.Remove(hero);
				for (int i = 0; i < this.m_selected_heros.Count; i++)
				{
					this.m_selected_heros[i].SelectedNum = i + 1;
				}
			}
			else
			{
				// When the selection is full, the most recently selected hero is dropped. For
				// example, with max 2 and [A1, B2], a click on C gives [A1, C2].
				if (this.m_select_max <= this.m_selected_heros.Count)
				{
					HeroList.HeroListIcon heroListIcon = this.m_selected_heros[this.m_selected_heros.Count - 1];
					heroListIcon.SelectedNum = 0;
					this.m_selected_heros.RemoveAt(this.m_selected_heros.Count - 1);
				}
				this.m_selected_heros.Add(hero);
				hero.SelectedNum = this.m_selected_heros.Count;
			}
		}

		/// <summary>
		/// Returns the zero-based index of the matching user_hero_id, or -1 when that hero is not
		/// selected. A null selection list gives 0.
		/// </summary>
		public int ConteinHero(HeroList.HeroListIcon icon)
		{
			if (this.m_selected_heros == null)
			{
				return 0;
			}
			for (int i = 0; i < this.m_selected_heros.Count; i++)
			{
				if (this.m_selected_heros[i].UserData.user_hero_id == icon.UserData.user_hero_id)
				{
					return i;
				}
			}
			return -1;
		}
	}

	[SerializeField]
	protected HeroList.SelectOption m_select_opt;

	[SerializeField]
	protected UIDynamicContent m_dynamic_scroll;

	[SerializeField]
	public UILabel m_hero_count;

	[SerializeField]
	private GameObject m_select_frame;

	[SerializeField]
	protected List<HeroList.HeroListIcon> m_heros;

	protected SortListHero m_sort_list;

	protected const int SORT_CONDITION_NUM = 3;

	protected int m_sort_condition = -1;

	protected Action<HeroIcon> m_icon_clicked_event;

	public SortHero.SortHeroCondition[] m_sorthero_condition;

	public SortieFilterHero m_filter;

	public SortHero m_sort_hero;

	public string m_key;

	public List<HeroList.HeroListIcon> ListingIcons
	{
		get
		{
			return this.m_heros;
		}
	}

	public HeroList.SelectOption SelectOpt
	{
		get
		{
			return this.m_select_opt;
		}
	}

	public GameObject SelectFrame
	{
		get
		{
			return this.m_select_frame;
		}
	}

	public UIDynamicContent DynamicScroll
	{
		get
		{
			return this.m_dynamic_scroll;
		}
	}

	public bool UnableSelectRentalHero
	{
		private get;
		set;
	}

	protected virtual void Awake()
	{
		this.m_sort_list = new SortListHero();
		this.m_sort_hero = new SortHero();
		// Default sort is acquisition order ascending, with the other two conditions unset.
		this.m_sorthero_condition = new SortHero.SortHeroCondition[HeroList.SORT_CONDITION_NUM];
		this.m_filter = new SortieFilterHero();
		this.m_filter.Init();
		this.m_sorthero_condition[0] = new SortHero.SortHeroCondition(SortHero.SortHeroCategory.GET, SortOrder.ASCEND);
		this.m_sorthero_condition[1] = new SortHero.SortHeroCondition(SortHero.SortHeroCategory.NONE, SortOrder.DESCEND);
		this.m_sorthero_condition[2] = new SortHero.SortHeroCondition(SortHero.SortHeroCategory.NONE, SortOrder.DESCEND);
		// Enables color filters 1 to 4, type filters 1 to 11 and rarity filters 0 to 6; index 0 of
		// the color and type arrays is left as Init set it.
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
		// OnAwake must create the selection lists before Initialize clears m_heros through them.
		this.m_select_opt.OnAwake();
		this.Initialize();
		this.UnableSelectRentalHero = false;
	}

	public void Initialize()
	{
		this.m_select_opt.Initialize();
	}

	public void Setup(Action<HeroIcon> icon_clicked = null)
	{
		this.Initialize();
		// Passing null keeps any callback from an earlier Setup.
		if (icon_clicked != null)
		{
			this.m_icon_clicked_event = icon_clicked;
		}
		// During tutorials the saved sort and filter conditions are not loaded, so the Awake
		// defaults apply.
		if (!TutorialManager.IsTutorial)
		{
			SortHero.LoadConditionList(this.m_key, ref this.m_sorthero_condition);
			this.m_filter.LoadConditionList(this.m_key);
		}
		this.SetHeroCount();
		this.ListHero();
		this.m_select_opt.SetSelectOpt(this.m_heros, 1);
	}

	public void Reset(bool countreset = true)
	{
		if (countreset)
		{
			this.SetHeroCount();
		}
		this.ListHero();
		this.m_select_opt.SetSelectOpt(this.m_heros, 1);
	}

	/// <summary>
	/// Returns the first entry that currently has a bound icon, skipping rentals when they are
	/// unselectable, or null if there is none.
	/// </summary>
	public HeroList.HeroListIcon GetFirstHero()
	{
		foreach (HeroList.HeroListIcon hero in this.m_heros)
		{
			if (hero.icon != null)
			{
				if (this.UnableSelectRentalHero && HeroUtil.IsRental(hero.UserData))
				{
					continue;
				}
				return hero;
			}
		}
		return null;
	}

	protected virtual void ListHero()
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
				this.m_heros.Add(heroListIcon);
			}
		}
		this.Sort();
		// Sort has already reset the scroll with this count; this call sizes the scroll and
		// registers the bind callbacks.
		this.m_dynamic_scroll.Initialize(this.m_heros.Count, new Action<int, Transform>(this.ScrollInEvent), new Action<int, Transform>(this.ScrollOutEvent), 0, null);
	}

	protected virtual void ScrollInEvent(int index, Transform parent)
	{
		// The entry is unbound first, so it stays null when the row holds no HeroIcon.
		this.m_heros[index].icon = null;
		if (parent.childCount > 0)
		{
			HeroIcon hero_icon = parent.GetComponent<HeroIcon>();
			if (hero_icon != null)
			{
				hero_icon.RentalVisible = true;
				// Turning the object off and on reruns its disable and enable handlers before new
				// data is set.
				hero_icon.gameObject.SetActive(false);
				hero_icon.gameObject.SetActive(true);
				int eventEffectValue_ItemDrop = HeroUtil.GetEventEffectValue_ItemDrop(this.m_heros[index].UserData.hero_id, false);
				float eventEffectValue_Exp = HeroUtil.GetEventEffectValue_Exp(this.m_heros[index].UserData.hero_id, false);
				float hp_rate;
				float atk_rate;
				float cannon_skill_rate;
				float cannon_interval_rate;
				float eventEffectValue_Param_IgnoreArea = HeroUtil.GetEventEffectValue_Param_IgnoreArea(out hp_rate, out atk_rate, out cannon_skill_rate, out cannon_interval_rate, this.m_heros[index].UserData.hero_id);
				hero_icon.SetHero(this.m_heros[index].UserData, this.m_heros[index].IsAwoken, eventEffectValue_ItemDrop, eventEffectValue_Exp, eventEffectValue_Param_IgnoreArea, true);
				hero_icon.SelectMode = this.m_heros[index].SelectMode;
				hero_icon.SelectedNum = this.m_heros[index].SelectedNum;
				hero_icon.eventClicked = new Action<IconBase>(this.OnIconClicked);
				// Unselectable rentals get a message handler in place of the normal click handler.
				if (this.UnableSelectRentalHero && HeroUtil.IsRental(this.m_heros[index].UserData))
				{
					hero_icon.Extend_UnableSelect(HeroIconExtend_UnableSelect.Situation.Rental);
					hero_icon.eventClicked = delegate(IconBase _icon)
					{
						SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("RENTAL_UNABLE_SELECT_REASON"));
					};
				}
				this.m_heros[index].icon = hero_icon;
			}
		}
	}

	protected void ScrollOutEvent(int index, Transform parent)
	{
		// Unbinding keeps later selection changes from reaching an icon that another row now uses.
		this.m_heros[index].icon = null;
	}

	protected virtual void SetHeroCount()
	{
		string format = Localization.Get("HERO_LIST_HERO_COUNT_FOR_DORMITORY");
		this.m_hero_count.text = string.Format(format, UserDataManager.Heroes.Count, UserDataManager.Param.hero_max);
	}

	protected void OnIconClicked(IconBase icon_base)
	{
		HeroIcon hero_icon = (HeroIcon)icon_base;
		// Maps the clicked icon back to its entry by user_hero_id and forwards the click to
		// eventClicked, which ListHero sets to OnHeroClicked.
		HeroList.HeroListIcon heroListIcon = this.m_heros.Find((HeroList.HeroListIcon a) => a.UserData.user_hero_id == hero_icon.UserData.user_hero_id);
		if (heroListIcon != null && heroListIcon.eventClicked != null)
		{
			heroListIcon.eventClicked(heroListIcon);
		}
	}

	protected void ScrollToAnyHero(long user_hero_id)
	{
		int line = this.m_heros.FindIndex((HeroList.HeroListIcon h) => h.UserData.user_hero_id == user_hero_id);
		this.m_dynamic_scroll.ScrollToAnyLine(line);
	}

	protected virtual void OnHeroClicked(HeroList.HeroListIcon hero)
	{
		// During the treat-crew tutorials, clicks go through whatever the selection, and an
		// unbound entry is first scrolled to. The callback still needs a bound icon.
		if (TutorialManager.IsIngameTutorialPlaying(TutorialIngameDef.SIM_TreatCrew) || TutorialManager.IsIngameTutorialPlaying(TutorialIngameDef.SIM_TreatCrew2))
		{
			SeManager.PlaySelect();
			if (hero.icon == null)
			{
				this.ScrollToAnyHero(hero.UserData.user_hero_id);
			}
			if (this.m_icon_clicked_event != null && hero.icon != null)
			{
				this.m_icon_clicked_event(hero.icon);
			}
		}
		else if (hero.SelectedNum == 0)
		{
			// Outside those tutorials only unselected entries reach the callback.
			SeManager.PlaySelect();
			if (this.m_icon_clicked_event != null && hero.icon != null)
			{
				this.m_icon_clicked_event(hero.icon);
			}
		}
	}

	public void Sort()
	{
		// Sorts the entries in place and resets the scroll, so rows rebind in the new order.
		this.m_sort_hero.Sort(this.m_heros, this.m_sorthero_condition);
		this.m_dynamic_scroll.Reset(this.m_heros.Count, 0, false);
	}
}
