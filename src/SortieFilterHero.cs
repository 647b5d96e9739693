/*
 * Keeps the hero list filters as Filter_t arrays for colour, unit type and rarity, plus one crew
 * flag. ScreeningHero passes a hero only if all four checks pass. Within a category, if any
 * enabled flag is checked, a hero matching an enabled but unchecked flag is rejected; if none is
 * checked, the whole category passes. The checked states can be toggled, set, read and stored in
 * PlayerPrefs under a caller-given key.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// value is the checked state, and enable decides whether that state takes part in filtering.
/// </summary>
public struct Filter_t
{
	public bool value;
	public bool enable;
	/// <summary>
	/// Clears the checked state whenever the flag is switched on or off.
	/// </summary>
	public void set_enable(bool val)
	{
		value = false;
		enable = val;
	}
	/// <summary>
	/// True when no enabled flag is checked, including for an empty array; a checked flag that is
	/// not enabled does not count.
	/// </summary>
	static public bool IsAllFalse(Filter_t[] list)
	{
		foreach (Filter_t i in list)
		{
			if (i.enable)
			{
				if (i.value)
				{
					return false;
				}
			}
		}
		return true;
	}
	
}


public class SortieFilterHero
{
	/// <summary>
	/// There are seven rarity slots: slot i matches rarity i + 1, except slot 6, which matches 101.
	/// </summary>
	public const int RARITY_MAX = 7;

	[SerializeField]
	public Filter_t[] m_filter_color;

	[SerializeField]
	public Filter_t[] m_filter_type;

	[SerializeField]
	public Filter_t m_filter_crew;

	[SerializeField]
	public Filter_t[] m_filter_rarity;


	/// <summary>
	/// Allocates every array and resets the used flags to unchecked and disabled. Colour slot 0 and
	/// type NONE keep default structs, which are also unchecked and disabled. Colour arrays have 6
	/// slots, but only slots 1 to 5 are used anywhere.
	/// </summary>
	public void Init()
	{
		m_filter_color		= new Filter_t[6];
		m_filter_type		= new Filter_t[(int)FilterCategoryHeroType.MAX];
		m_filter_rarity		= new Filter_t[RARITY_MAX];

		for (int i = 1; i < 6; i++)
		{
			m_filter_color[i].set_enable(false);
		}

		for (int i = (int)FilterCategoryHeroType.SWORD; i < (int)FilterCategoryHeroType.MAX; i++)
		{
			m_filter_type[i].set_enable(false);
		}

		for (int i = 0; i < RARITY_MAX; i++)
		{
			m_filter_rarity[i].set_enable(false);
		}
		m_filter_crew.set_enable(false);
	}
	/// <summary>
	/// True when any enabled flag in any category, including the crew flag, is checked.
	/// </summary>
	public bool IsActiveFilter()
	{
		
		for (int i = 1; i < 6; i++)
		{
			if (m_filter_color[i].enable)
			{
				if (m_filter_color[i].value)
				{
					return true;
				}
			}
		}
		for (int i = (int)FilterCategoryHeroType.SWORD; i < (int)FilterCategoryHeroType.MAX; i++)
		{
			if (m_filter_type[i].enable)
			{
				if (m_filter_type[i].value)
				{
					return true;
				}
			}
		}

		for (int i = 0; i < RARITY_MAX; i++)
		{
			if (m_filter_rarity[i].enable)
			{
				if (m_filter_rarity[i].value)
				{
					return true;
				}
			}
		}

		if (m_filter_crew.enable)
		{
			if (m_filter_crew.value)
			{
				return true;
			}
		}
		return false;
	}








	/// <summary>
	/// Counts the heroes that pass ScreeningHero; an empty list gives 0.
	/// </summary>
	public int ScreeningHeroNum(List<SvUserHeroData> list)
	{
		int num = 0;
		foreach (SvUserHeroData hero in list)
		{
			if (ScreeningHero(hero))
			{
				num++;
			}
		}
		return num;
	}
	/// <summary>
	/// Checks run in the order colour, type, crew, rarity and stop at the first failure.
	/// </summary>
	public bool ScreeningHero(SvUserHeroData hero)
	{
		if (!ScreeningHeroColor(hero))
		{
			return false;
		}
		if (!ScreeningHeroType(hero))
		{
			return false;
		}
		if (!ScreeningCrew(hero))
		{
			return false;
		}
		if (!ScreeningHeroRarity(hero))
		{
			return false;
		}

		return true;
	}


	/// <summary>
	/// Example: with green and blue enabled and only blue checked, a hero with colour 1 (the GREEN
	/// case) is rejected and a blue one passes. A colour value other than 1, 2, 3 or 5 is never
	/// rejected here.
	/// </summary>
	private bool ScreeningHeroColor(SvUserHeroData hero)
	{
		if (Filter_t.IsAllFalse(m_filter_color))
		{
			return true;
		}
		for (int i = 1; i < 6; i++)
		{
			if (m_filter_color[i].enable)
			{
				if (!m_filter_color[i].value)
				{
					switch ((FilterCategoryColor)i)
					{
						case FilterCategoryColor.GREEN:
							if (BaseDataManager.GetBaseData().heroList[hero.hero_id].color == 1)
							{
								return false;
							}
							break;
						case FilterCategoryColor.BLUE:
							if (BaseDataManager.GetBaseData().heroList[hero.hero_id].color == 2)
							{
								return false;
							}
							break;
						case FilterCategoryColor.RED:
							if (BaseDataManager.GetBaseData().heroList[hero.hero_id].color == 3)
							{
								return false;
							}
							break;
						case FilterCategoryColor.WHIHT:
							if (BaseDataManager.GetBaseData().heroList[hero.hero_id].color == 5)
							{
								return false;
							}
							break;
					}
				}
			}
		}
		return true;
	}

	private bool ScreeningHeroType(SvUserHeroData hero)
	{
		// The base data and unit type entry are read even when no type filter is checked.
		SvHeroData herodata = BaseDataManager.GetBaseData().heroList[hero.hero_id];
		ClUnitTypeData data = DataTableManager.GetData<ClUnitTypeData>(herodata.unit_type);
		if (Filter_t.IsAllFalse(m_filter_type))
		{
			return true;
		}
		for (int i = (int)FilterCategoryHeroType.SWORD; i < (int)FilterCategoryHeroType.MAX; i++)
		{
			if (m_filter_type[i].enable)
			{
				if (!m_filter_type[i].value)
				{
					switch ((FilterCategoryHeroType)i)
					{
						case FilterCategoryHeroType.SWORD:
							if (data.unit_type == 0)
							{
								return false;
							}
							break;
						case FilterCategoryHeroType.GUNNER:
							if (data.unit_type == UNIT_TYPE.GUNNER)
							{
								return false;
							}
							break;
						case FilterCategoryHeroType.HAMMER:
							if (data.unit_type == UNIT_TYPE.GIANT)
							{
								return false;
							}
							break;
						case FilterCategoryHeroType.DAGGER:
							if (data.unit_type == UNIT_TYPE.THIEF)
							{
								return false;
							}
							break;
						case FilterCategoryHeroType.FLY:
							if (data.unit_type == UNIT_TYPE.FLY)
							{
								return false;
							}
							break;
						case FilterCategoryHeroType.MAGIC:
							if (data.unit_type == UNIT_TYPE.CASTER)
							{
								return false;
							}
							break;
						case FilterCategoryHeroType.HEAL:
							if (data.unit_type == UNIT_TYPE.HEALER)
							{
								return false;
							}
							break;
						case FilterCategoryHeroType.SPEAR:
							if (data.unit_type == UNIT_TYPE.KNIGHT)
							{
								return false;
							}
							break;
						case FilterCategoryHeroType.SHIELD:
							if (data.unit_type == UNIT_TYPE.SHIELD)
							{
								return false;
							}
							break;
						// CANNON covers two unit types.
						case FilterCategoryHeroType.CANNON:
							if (data.unit_type == UNIT_TYPE.CANNONEER
								|| data.unit_type == UNIT_TYPE.SUPPORT)
							{
								return false;
							}
							break;
						case FilterCategoryHeroType.FIST:
							if (data.unit_type == UNIT_TYPE.BOXER)
							{
								return false;
							}
							break;
					}
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Crew has no all-unchecked shortcut. Whenever the crew flag is enabled but unchecked, heroes
	/// whose crew count is 0 are rejected; when it is checked, all heroes pass this check.
	/// </summary>
	private bool ScreeningCrew(SvUserHeroData hero)
	{
		if (m_filter_crew.enable)
		{
			if (!m_filter_crew.value)
			{
				if (HeroUtil.GetCrewNum(hero.user_hero_id) == 0)
				{
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Example: with every slot enabled and only slot 4 checked, a rarity 3 hero (slot 2) is
	/// rejected and a rarity 5 hero passes. Slot 6 is compared with 101 instead of 7.
	/// </summary>
	private bool ScreeningHeroRarity(SvUserHeroData hero)
	{
		if (Filter_t.IsAllFalse(m_filter_rarity))
		{
			return true;
		}
		int hero_rarity = hero.rarity;
		
		for (int i = 0; i < RARITY_MAX; i++)
		{
			if (m_filter_rarity[i].enable)
			{
				if (!m_filter_rarity[i].value)
				{
					if (i == 6)
					{
						if (hero_rarity == 101)
						{
							return false;
						}
					} else if (hero_rarity == (i + 1))
					{
						return false;
					}
				}
			}
		}
		return true;
	}














	public enum FilterCategoryHeroType
	{
		NONE,
		SWORD,
		GUNNER,
		HAMMER,
		DAGGER,
		FLY,
		MAGIC,
		HEAL,
		SPEAR,
		SHIELD,
		CANNON,
		FIST,
		MAX
	}

	/// <summary>
	/// Each Toggle, Set and Get method casts the enum value or rarity number to an array index and
	/// only changes or reads the checked state.
	/// </summary>
	public void ToggleFilterColor(FilterCategoryColor num)
	{
		m_filter_color[(int)num].value = !m_filter_color[(int)num].value;
	}

	public void ToggleFilterType(FilterCategoryHeroType num)
	{
		m_filter_type[(int)num].value = !m_filter_type[(int)num].value;
	}

	public void ToggleFilterCrew()
	{
		m_filter_crew.value = !m_filter_crew.value;
	}

	public void ToggleFilterRarity(int num)
	{
		m_filter_rarity[num].value = !m_filter_rarity[num].value;
	}

	public void SetFilterColor(FilterCategoryColor num, bool value)
	{
		m_filter_color[(int)num].value = value;
	}

	public void SetFilterType(FilterCategoryHeroType num, bool value)
	{
		m_filter_type[(int)num].value = value;
	}

	public void SetFilterCrew(bool value)
	{
		m_filter_crew.value = value;
	}

	public void SetFilterRarity(int num, bool value)
	{
		m_filter_rarity[num].value = value;
	}

	public bool GetFilterColor(FilterCategoryColor num)
	{
		return m_filter_color[(int)num].value;
	}

	public bool GetFilterType(FilterCategoryHeroType num)
	{
		return m_filter_type[(int)num].value;
	}

	public bool GetFilterCrew()
	{
		return m_filter_crew.value;
	}

	public bool GetFilterRarity(int num)
	{
		return m_filter_rarity[num].value;
	}

	/// <summary>
	/// Sets every used slot's checked state and leaves the enable flags, colour slot 0 and type
	/// NONE untouched.
	/// </summary>
	public void SetAllFilter(bool value)
	{
		for (int i = 1; i < 6; i++)
		{
			m_filter_color[i].value = value;
		}
		for (int i = (int)FilterCategoryHeroType.SWORD; i < (int)FilterCategoryHeroType.MAX; i++)
		{
			m_filter_type[i].value = value;
		}
		m_filter_crew.value = value;
		for (int i = 0; i < RARITY_MAX; i++)
		{
			m_filter_rarity[i].value = value;
		}
	}

	/// <summary>
	/// Each key appends a category and slot number to the caller's key; for example, key "A" gives
	/// "A_HERO_FILTER_COLOR1". Values are stored as 1 or 0 and flushed with PlayerPrefs.Save.
	/// </summary>
	public void SaveConditionList(string key)
	{
		for (int i = 1; i < 6; i++)
		{
			PlayerPrefs.SetInt(key + "_HERO_FILTER_COLOR" + i, m_filter_color[i].value ? 1 : 0);
		}
		for (int i = (int)FilterCategoryHeroType.SWORD; i < (int)FilterCategoryHeroType.MAX; i++)
		{
			PlayerPrefs.SetInt(key + "_HERO_FILTER_TYPE" + i, m_filter_type[i].value ? 1 : 0);
		}
		for (int i = 0; i < RARITY_MAX; i++)
		{
			PlayerPrefs.SetInt(key + "_HERO_FILTER_RARITY" + i, m_filter_rarity[i].value ? 1 : 0);
		}
		PlayerPrefs.SetInt(key + "_HERO_FILTER_CREW", m_filter_crew.value ? 1 : 0);
		PlayerPrefs.Save();
	}

	public void LoadConditionList(string key)
	{
		// COLOR1 serves as the marker that a save exists; without it, all current values stay as
		// they are. Any stored value other than 1 loads as unchecked.
		if (PlayerPrefs.HasKey(key + "_HERO_FILTER_COLOR1") == false)
		{
			return;
		}
		for (int i = 1; i < 6; i++)
		{
			m_filter_color[i].value = PlayerPrefs.GetInt(key + "_HERO_FILTER_COLOR" + i) == 1 ? true : false;
		}
		for (int i = (int)FilterCategoryHeroType.SWORD; i < (int)FilterCategoryHeroType.MAX; i++)
		{
			m_filter_type[i].value = PlayerPrefs.GetInt(key + "_HERO_FILTER_TYPE" + i) == 1 ? true : false;
		}
		for (int i = 0; i < RARITY_MAX; i++)
		{
			m_filter_rarity[i].value = PlayerPrefs.GetInt(key + "_HERO_FILTER_RARITY" + i) == 1 ? true : false;
		}
		m_filter_crew.value = PlayerPrefs.GetInt(key + "_HERO_FILTER_CREW") == 1 ? true : false;
	}

}
