/*
 * Orders hero icons in a UIGrid. Sort records the chosen condition, and the base class then
 * installs CompareFunc on the grid. CompareFunc puts icons flagged unselectable last, applies the
 * chosen key, and breaks ties by color rank from COLOR_TYPE_ORDER and finally by ascending
 * user_hero_id. GetUserHeroData is virtual so subclasses can pull the hero from other components.
 */
using UnityEngine;

public class SortWorkHero : SortWorkBase
{

	//乗組員リストでのソートの種類
	public enum HeroSortCondition
	{
		SORT_CONDITION_HERO_GOT        	     	= 0,   // 入手順
			SORT_CONDITION_HERO_ID			= 1,	//	ID順
			SORT_CONDITION_HERO_TYPE           	= 2, 	// タイプ順
		
		SORT_CONDITION_HERO_LEVEL        	= 3, 	// レベル順
		SORT_CONDITION_HERO_RARITY         	= 4,	// レアリティ順

		SORT_CONDITION_HERO_HP			        = 5,	// HP
		SORT_CONDITION_HERO_ATTACK		        = 6,	// 攻撃力
		SORT_CONDITION_HERO_FIRE_SKILL		    = 7,	// 砲撃力
		SORT_CONDITION_HERO_FIRE_INTERVAL	    = 8,	// 砲撃間隔
	};

	public HeroSortCondition m_hero_sort_condition;
	/// <summary>
	/// On by default; when true, icons whose IconExtend_UnableSelect component is enabled go after
	/// all others.
	/// </summary>
	public bool UnableSelect = true;
	
	public SortWorkHero(UIGrid grid) : base(grid)
	{

	}

	public override void Sort(int condition)
	{
		m_hero_sort_condition = (HeroSortCondition)condition;
		base.Sort( condition );
	}

	//ソート関数	
	protected override int CompareFunc(Transform a, Transform b)
	{		
		if(UnableSelect)
		{
			bool a_ignore = GetUnableSelect(a);
			bool b_ignore = GetUnableSelect(b);
			if(a_ignore && b_ignore){ return 0; }
			else if(a_ignore){	return 1; }
			else if(b_ignore){	return -1;}
		}

		// Each icon must yield hero data: GetUserHeroData returns null without a HeroIcon, and the
		// field reads below would then throw.
		SvUserHeroData a_hero = GetUserHeroData(a);
		SvUserHeroData b_hero = GetUserHeroData(b);
		
		switch(m_hero_sort_condition)
		{
		case HeroSortCondition.SORT_CONDITION_HERO_LEVEL:
			if(a_hero.level != b_hero.level)
			{
				return b_hero.level - a_hero.level;
			}
			break;
		
		// ID is the only stat key sorted ascending; TYPE has no case, so it goes straight to the
		// color ordering.
		case HeroSortCondition.SORT_CONDITION_HERO_ID:
			if(a_hero.hero_id != b_hero.hero_id)
			{
				return a_hero.hero_id - b_hero.hero_id;
			}
			break;

		case HeroSortCondition.SORT_CONDITION_HERO_RARITY:
			if(a_hero.rarity != b_hero.rarity)
			{
				return b_hero.rarity - a_hero.rarity;
			}
			break;
		case HeroSortCondition.SORT_CONDITION_HERO_HP:
			if(a_hero.hp != b_hero.hp)
			{
				return b_hero.hp - a_hero.hp;
			}
			break;
		case HeroSortCondition.SORT_CONDITION_HERO_ATTACK:
			if(a_hero.atk != b_hero.atk)
			{
				return b_hero.atk - a_hero.atk;
			}
			break;

		case HeroSortCondition.SORT_CONDITION_HERO_FIRE_SKILL:
			if(a_hero.cannon_skill != b_hero.cannon_skill)
			{
				return b_hero.cannon_skill - a_hero.cannon_skill;
			}
			break;
		case HeroSortCondition.SORT_CONDITION_HERO_FIRE_INTERVAL:
			if(a_hero.cannon_interval != b_hero.cannon_interval)
			{
				return b_hero.cannon_interval - a_hero.cannon_interval;
			}
			break;
		// Returns directly, so getting order ignores color; the lower user_hero_id comes first.
		case HeroSortCondition.SORT_CONDITION_HERO_GOT:
			
			
			if(a_hero.user_hero_id > b_hero.user_hero_id)
			{
				return 1;
			}
			else if(a_hero.user_hero_id == b_hero.user_hero_id)
			{
				return 0;
			}
			else
			{
				return -1;
			}
		}
		
		// The hero's color indexes COLOR_TYPE_ORDER, so it must lie in 0 to 5, and the smaller
		// rank comes first: color 4 maps to 1 and color 0 maps to 6, so a color-4 hero leads a
		// color-0 one.
		int a_color = COLOR_TYPE_ORDER[BaseDataManager.GetBaseData().heroList[a_hero.hero_id].color];
		int b_color = COLOR_TYPE_ORDER[BaseDataManager.GetBaseData().heroList[b_hero.hero_id].color];
		
		// 色が異なる場合は色でソート
		if( a_color != b_color)	{	return a_color - b_color;				}
		
		// 色が同じ場合はデフォルト順(入手順)でソート
		if(a_hero.user_hero_id > b_hero.user_hero_id)
		{
			return 1;
		}
		else if(a_hero.user_hero_id == b_hero.user_hero_id)
		{
			return 0;
		}
		else
		{
			return -1;
		}
		
	}

	protected virtual SvUserHeroData GetUserHeroData(UnityEngine.Transform t)
    {
        HeroIcon icon = t.GetComponent<HeroIcon>();
        if(icon != null)
        {
            return icon.UserData;
        }
        return null;
	}	

	protected bool GetUnableSelect(UnityEngine.Transform t)
	{
		IconExtend_UnableSelect icon = t.GetComponent<IconExtend_UnableSelect>();
		return icon != null && icon.enabled;
	}
}
